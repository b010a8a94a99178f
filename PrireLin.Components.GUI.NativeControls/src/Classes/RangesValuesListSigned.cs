/*
 * Holds a set of signed 64-bit integers as a mix of single values and inclusive ranges, read from
 * text where values match an optional minus followed by digits, ".." marks a range and a space
 * separates entries. The constructors set these text patterns through InitData before any parsing,
 * and the static Parse lets callers swap in their own patterns and a value-creation handler.
 * Count, Contains, IsContinousList and GetValueList work from GetFlatList, which expands every
 * range into its members. Compact and Remove rewrite the shared values and ranges fields in place.
 */
using System;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    public class RangesValuesListSigned : RangesValuesListBase<long>
    {
        public RangesValuesListSigned()
        {
            InitData();
        }

        public RangesValuesListSigned(string list)
        {
            // The patterns must be set before parsing, or Parse would run with unset patterns.
            InitData();
            // Null or empty text leaves the list empty instead of failing.
            if (!string.IsNullOrEmpty(list))
            {
                this.Parse(list);
            }
        }

        /// <summary>
        /// The base constructor copies the template's data and text format settings.
        /// </summary>
        public RangesValuesListSigned(RangesValuesListSigned template)
            : base(template)
        {
        }

        private void InitData()
        {
            valueRegex = @"\-?\d+";
            rangeIndicatorRegex = @"\.\.";
            rangesValuesSeparatorRegex = " ";
            rangesValuesSeparator = " ";
            rangeIndicator = "..";
        }

        /// <summary>
        /// Adds each range's size (Maximum - Minimum + 1) to the number of single values, so ranges
        /// 1..3 plus value 7 give 3 + 1 = 4. Overlaps between values and ranges are not removed, so
        /// they count more than once.
        /// </summary>
        public override int Count
        {
            get
            {
                int res = 0;
                foreach (Range<long> range in Ranges)
                {
                    res += (int)(range.Maximum - range.Minimum + 1);
                }
                res += Values.Count;
                return res;
            }
        }

        /// <summary>
        /// True only if every member of the other list's expansion passes Contains(long), so an
        /// empty list always yields true.
        /// </summary>
        public bool Contains(RangesValuesListSigned list)
        {
            List<long> flatList = list.GetFlatList();
            foreach (long l in flatList)
            {
                if (!Contains(l))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool IsContinousList()
        {
            // long.MaxValue serves as the marker for "no required first value".
            return IsContinousList(long.MaxValue);
        }

        /// <summary>
        /// Sorts the expansion and requires each neighbour to be equal to or one more than the
        /// previous one, so 3,4,4,5 passes and 3,5 fails. An empty list counts as continuous.
        /// </summary>
        public override bool IsContinousList(long startOffset)
        {
            List<long> flatList = GetFlatList();

            if (flatList.Count >= 1)
            {
                flatList.Sort();

                // With a real start offset, the smallest member must equal it.
                if (startOffset != long.MaxValue && flatList[0] != startOffset)
                {
                    return false;
                }

                long prev = flatList[0];
                for (int i = 1; i < flatList.Count; i++)
                {
                    if (flatList[i] != prev && flatList[i] != (prev + 1))
                    {
                        return false;
                    }
                    prev = flatList[i];
                }
            }

            return true;
        }


        /// <summary>
        /// Handlers attached to the base event get the first chance. If none handled the text,
        /// long.Parse converts it and throws on text outside the long range.
        /// </summary>
        protected override void OnCreateValueInstance(CreateValueInstanceEventArgs<long> e)
        {
            base.OnCreateValueInstance(e);

            if (!e.Handled)
            {
                e.Value = long.Parse(e.ValueString);
                e.Handled = true;
            }

        }

        /// <summary>
        /// Runs in three stages: runs of consecutive values become ranges, leftover values are
        /// absorbed by ranges that contain or touch them, and finally overlapping or touching
        /// ranges are merged.
        /// </summary>
        public override void Compact()
        {
            if (values.Count > 0)
            {
                if (values.Count > 1)
                {
                    List<long> compactValues = new List<long>(values.Count);
                    // Sorting makes runs adjacent. For values 1,2,3,5 the loop closes 1..3 as a
                    // range when it reaches 5, then the tail step keeps 5 as a single value.
                    values.Sort();

                    long prev = values[0];
                    long start = values[0];
                    for (int i = 1; i < values.Count; i++)
                    {
                        long curr = values[i];

                        // A new run starts only when curr is neither equal to nor one more than
                        // prev.
                        if (curr != (prev + 1) && curr != prev) // in case duplication still exists when the list was not modified with the available methods
                        {
                            if (start < prev)
                            {
                                // first create ranges
                                ranges.Add(new Range<long>(start, prev));
                            }
                            else
                            {
                                compactValues.Add(prev);
                            }
                            start = curr;
                        }
                        prev = curr;
                    }
                    if (start < prev)
                    {
                        //very last ranges segment
                        ranges.Add(new Range<long>(start, prev));
                    }
                    else
                    {
                        compactValues.Add(prev);
                    }
                    values = compactValues;
                }

                // then try to squeeze some more values into ranges
                for (int vi = values.Count - 1; vi >= 0; vi--)
                {

                    foreach (Range<long> range in ranges)
                    {
                        if (range.ContainsValue(values[vi]))
                        {
                            values.RemoveAt(vi);
                            break;
                        }
                        else if (range.Minimum > long.MinValue && values[vi] == (range.Minimum - 1))
                        {
                            range.Minimum = values[vi];
                            values.RemoveAt(vi);
                            break;
                        }
                        else if (range.Maximum < long.MaxValue && values[vi] == (range.Maximum + 1))
                        {
                            range.Maximum = values[vi];
                            values.RemoveAt(vi);
                            break;
                        }
                    }
                }
            }

            if (ranges.Count > 1)
            {

                //now order by min
                ranges.Sort(delegate(Range<long> rangeA, Range<long> rangeB)
                {
                    return rangeA.Minimum.CompareTo(rangeB.Minimum);
                });

                List<Range<long>> compactRanges = new List<Range<long>>(ranges.Count);
                Range<long> pr = ranges[0];

                for (int ri = 1; ri < ranges.Count; ri++)
                {
                    if (ranges[ri].Minimum > (pr.Maximum + 1))
                    {
                        compactRanges.Add(pr);
                        pr = ranges[ri];
                    }
                    else
                    {
                        if (ranges[ri].Maximum > pr.Maximum)
                        {
                            // pr is the same range object held in ranges, so widening it changes
                            // that instance directly.
                            pr.Maximum = ranges[ri].Maximum;
                        }
                    }
                }
                compactRanges.Add(pr);
                ranges = compactRanges;
            }
        }

        /// <summary>
        /// Returns the expansion in ascending order with duplicates collapsed, so value 2 plus
        /// range 1..3 yields 1,2,3.
        /// </summary>
        public override List<long> GetValueList()
        {
            List<long> flatList = GetFlatList();
            List<long> res = new List<long>();

            if (flatList.Count >= 1)
            {
                flatList.Sort();
                long prev = flatList[0];

                res.Add(prev);

                for (int i = 1; i < flatList.Count; i++)
                {
                    if (flatList[i] != prev)
                    {
                        res.Add(flatList[i]);
                        prev = flatList[i];
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Expands each range member by member, so the cost grows with range width. Duplicates are
        /// kept, and the result is sorted.
        /// </summary>
        protected List<long> GetFlatList()
        {
            List<long> list = new List<long>();
            list.AddRange(Values);
            foreach (Range<long> r in Ranges)
            {
                for (long i = r.Minimum; i <= r.Maximum; i++)
                {
                    list.Add(i);
                }
            }
            list.Sort();
            return list;
        }

        /// <summary>
        /// A null argument adds nothing. Values go through AddValue and ranges through AddRange.
        /// </summary>
        public override void Add(RangesValuesListBase<long> rangeValueList)
        {
            if (rangeValueList != null)
            {
                foreach (long l in rangeValueList.Values)
                {
                    AddValue(l);
                }
                foreach (Range<long> r in rangeValueList.Ranges)
                {
                    AddRange(r);
                }
            }
        }

        public override bool Remove(long value)
        {
            // List.Remove takes out only the first matching single value. The result becomes true
            // if any value or range held the target.
            bool res = values.Remove(value);
            // Walking backwards means the split halves appended at the end are never revisited in
            // this pass.
            for (int ri = ranges.Count - 1; ri >= 0; ri--)
            {
                if (ranges[ri].ContainsValue(value))
                {
                    // A range of one member simply disappears. Otherwise the range shrinks at an
                    // end, or it is split around the value, so removing 3 from 1..5 leaves 1..2
                    // and 4..5.
                    if ((ranges[ri].Maximum - ranges[ri].Minimum) == 0)
                    {
                        ranges.RemoveAt(ri);
                    }
                    else if (value == ranges[ri].Minimum)
                    {
                        ranges[ri].Minimum = ranges[ri].Minimum + 1;
                    }
                    else if (value == ranges[ri].Maximum)
                    {
                        ranges[ri].Maximum = ranges[ri].Maximum - 1;
                    }
                    else
                    {
                        // min..(value -1) (value +1)..max
                        ranges.Add(new Range<long>(ranges[ri].Minimum, value - 1));
                        ranges.Add(new Range<long>(value + 1, ranges[ri].Maximum));
                        ranges.RemoveAt(ri);
                    }
                    res = true;
                }
            }
            return res;
        }

        public static RangesValuesListSigned Parse(string value, string valueRegex, string rangeIndicator, string rangeIndicatorRegex, string rangesValuesSeparator, string rangesValuesSeparatorRegex, EventHandler<CreateValueInstanceEventArgs<long>> createValueInstanceHandler = null)
        {
            // The new instance starts with the default patterns, which are then overwritten. The
            // handler is attached before parsing so it can create the values.
            RangesValuesListSigned rvl = new RangesValuesListSigned();

            rvl.valueRegex = valueRegex;
            rvl.rangeIndicator = rangeIndicator;
            rvl.rangeIndicatorRegex = rangeIndicatorRegex;
            rvl.rangesValuesSeparator = rangesValuesSeparator;
            rvl.rangesValuesSeparatorRegex = rangesValuesSeparatorRegex;
            if (createValueInstanceHandler != null)
            {
                rvl.CreateValueInstance += createValueInstanceHandler;
            }

            rvl.Parse(value);

            return rvl;
        }
    }
}
