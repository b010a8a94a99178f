using System;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    public class RangesValuesListUnsigned : RangesValuesListBase<ulong>
    {
        public RangesValuesListUnsigned()
        {
            InitData();
        }

        /// <summary>
        /// This does not chain to the parsing base constructor, so Parse runs after InitData. Null
        /// or empty text gives an empty list.
        /// </summary>
        public RangesValuesListUnsigned(string list)
        {
            InitData();

            if (!string.IsNullOrEmpty(list))
            {
                Parse(list);
            }
        }

        public RangesValuesListUnsigned(RangesValuesListUnsigned template) : base(template)
        {
        }

        /// <summary>
        /// Initializes the data and defines default values for the base
        /// </summary>
        protected virtual void InitData()
        {
            // override the default values here so that they are not being shared
            valueRegex = @"\d+";
            rangeIndicatorRegex = @"\.\.";
            rangesValuesSeparatorRegex = " ";
            rangesValuesSeparator = " ";
            rangeIndicator = "..";
        }

        /// <summary>
        /// Converts the string to a ulong (DWORD). This method
        /// can be overwritten to support 0x formatted values
        /// </summary>
        protected override void OnCreateValueInstance(CreateValueInstanceEventArgs<ulong> e)
        {
            // Handlers run first so they can convert other formats. If none sets Handled,
            // ulong.Parse is used. It throws OverflowException for digits above ulong.MaxValue,
            // and that exception leaves Parse.
            base.OnCreateValueInstance(e);

            if (!e.Handled)
            {
                e.Value = ulong.Parse(e.ValueString);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Counts all values in the list
        /// </summary>
        public override int Count
        {
            get
            {
                int count = 0;

                foreach (Range<ulong> r in ranges)
                {
                    // A range a..b adds b - a + 1, e.g. 3..7 adds 5. Duplicates and overlaps are
                    // counted each time, so Count can exceed GetValueList().Count.
                    count += (int)(r.Maximum - r.Minimum + 1);
                }

                count += values.Count;

                return count;
            }
        }

        public bool Contains(RangesValuesListUnsigned list)
        {
            // Expands every range into single values, so the cost grows with range width.
            List<ulong> requestedValues = list.GetFlatList();

            foreach (ulong value in requestedValues)
            {
                if (!Contains(value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if the List of Ranges and Values is continous (no list gaps between ranges and values). Any first value is accepted.
        /// </summary>
        /// <returns>True if the list is continous.</returns>
        public override bool IsContinousList()
        {
            // ulong.MaxValue means "no start given", so a start of exactly ulong.MaxValue cannot
            // be required.
            return IsContinousList(ulong.MaxValue);
        }

        /// <summary>
        /// Checks if the List of Ranges and Values is continous (no list gaps between ranges and values).
        /// </summary>
        /// <param name="startOffset">The expected first listItem in the list.</param>
        /// <returns>True if the list is continous.</returns> 
        public override bool IsContinousList(ulong startOffset)
        {
            List<ulong> flatList = GetFlatList();
            if (flatList.Count >= 1)
            {
                flatList.Sort();

                // Check startOffset, unless startOffset was not specified
                if (startOffset != ulong.MaxValue && flatList[0] != startOffset)
                {
                    return false;
                }

                ulong lastValue = flatList[0];

                for (int i = 1; i < flatList.Count; i++)
                {
                    // Check continuity
                    if (flatList[i] != lastValue && flatList[i] != lastValue + 1)
                    {
                        return false;
                    }

                    lastValue = flatList[i];
                }
            }

            return true;
        }

        /// <summary>
        /// Detects values that can be expressed as part of a range and moves them to the range list
        /// </summary>
        public override void Compact()
        {
            // Integrate values into ranges
            if (values.Count > 0)
            {
                // Create a range for tailing values
                if (values.Count > 1)
                {
                    // The first pass turns runs of consecutive sorted values into ranges, keeps
                    // lone values and drops repeats. For example, 1 2 3 5 5 7 8 gives ranges 1..3
                    // and 7..8 and the value 5.
                    List<ulong> compactedValues = new List<ulong>(values.Count);

                    values.Sort();

                    // Create default range
                    ulong lastValue = values[0];
                    ulong rangeStart = values[0];

                    for (int i = 1; i < values.Count; i++)
                    {
                        ulong value = values[i];
                        if (value != (lastValue + 1) && value != lastValue)
                        {
                            if (rangeStart < lastValue)
                            {
                                ranges.Add(new Range<ulong>(rangeStart, lastValue));
                            }
                            else
                            {
                                compactedValues.Add(lastValue);
                            }

                            rangeStart = value;
                        }

                        lastValue = value;
                    }

                    if (rangeStart < lastValue)
                    {
                        ranges.Add(new Range<ulong>(rangeStart, lastValue));
                    }
                    else
                    {
                        compactedValues.Add(lastValue);
                    }

                    // values now refers to a new list; references taken from Values earlier no
                    // longer see it.
                    values = compactedValues;
                }

                // Integrate the separated values into ranges
                for (int i = values.Count - 1; i >= 0; i--)
                {
                    foreach (Range<ulong> r in ranges)
                    {
                        if (r.ContainsValue(values[i]))
                        {
                            values.RemoveAt(i);
                            break;
                        }
                        else if (r.Minimum > 0 && values[i] == r.Minimum - 1)
                        {
                            r.Minimum = values[i];
                            values.RemoveAt(i);
                            break;
                        }
                        else if (r.Maximum < ulong.MaxValue && values[i] == r.Maximum + 1)
                        {
                            r.Maximum = values[i];
                            values.RemoveAt(i);
                            break;
                        }
                    }
                }
            }

            // Ranges that overlap or touch are merged after sorting by Minimum. This runs after
            // the value pass, so 1..3, value 4, 5..7 first becomes 1..4 and 5..7, then 1..7.
            if (ranges.Count > 1)
            {
                // Compact ranges if the list contains more than one range
                ranges.Sort(delegate(Range<ulong> rangeA, Range<ulong> rangeB)
                {
                    return rangeA.Minimum.CompareTo(rangeB.Minimum);
                });

                // Create a backup for the range
                List<Range<ulong>> ranges_BACKUP = new List<Range<ulong>>(ranges.Count);

                // Compact all ranges
                Range<ulong> currentRange = ranges[0];
                for (int i = 1; i < ranges.Count; i++)
                {
                    // Compact the values if one range stretches into the other one
                    if (ranges[i].Minimum > (currentRange.Maximum + 1))
                    {
                        // default case: detect gap in sorted ranges and compact them.
                        ranges_BACKUP.Add(currentRange);
                        currentRange = ranges[i];
                    }
                    else if (ranges[i].Maximum > currentRange.Maximum)
                    {
                        // ensure that the range with the higher maximum holds, e.g., after (3..5,4..7)
                        currentRange.Maximum = ranges[i].Maximum;
                    }
                }
                // Add the last one
                ranges_BACKUP.Add(currentRange);

                // Make the backup the new ranges
                ranges = ranges_BACKUP;
            }
        }

        public override List<ulong> GetValueList()
        {
            // The result is sorted and has no repeats: value 3 twice plus range 2..4 gives 2, 3,
            // 4.
            List<ulong> flatList = GetFlatList();
            List<ulong> resList = new List<ulong>();

            // Clear dups
            if (flatList.Count >= 1)
            {
                flatList.Sort();

                ulong lastValue = flatList[0];
                resList.Add(lastValue);

                for (int i = 1; i < flatList.Count; i++)
                {
                    if (flatList[i] != lastValue)
                    {
                        resList.Add(flatList[i]);
                        lastValue = flatList[i];
                    }
                }
            }

            return resList;
        }

        /// <summary>
        /// Sorted, with every range expanded and repeats kept.
        /// </summary>
        protected List<ulong> GetFlatList()
        {
            List<ulong> flatList = new List<ulong>();
            flatList.AddRange(Values);
            foreach (Range<ulong> range in Ranges)
            {
                for (ulong value = range.Minimum; value <= range.Maximum; value++)
                {
                    flatList.Add(value);
                }
            }
            flatList.Sort();

            return flatList;
        }

        /// <summary>
        /// adds all values and ranges from the specified object to this object
        /// </summary>
        /// <param name="rangeValueList"></param>
        public override void Add(RangesValuesListBase<ulong> rangeValueList)
        {
            if(rangeValueList != null)
            {
                // add the values individually
                foreach (ulong value in rangeValueList.Values) 
                {
                    this.AddValue(value);
                }

                // add the ranges individually
                foreach (Range<ulong> range in rangeValueList.Ranges)
                {
                    // Range objects are shared with the source list. Later in-place edits on
                    // either list, such as Compact or Remove, change both.
                    this.AddRange(range);
                }
            }
        }

        /// <summary>
        /// Patterns are set before parsing. The *Regex arguments are regex syntax; the others are
        /// literal text for ToString. The handler stays subscribed on the returned list. Unlike the
        /// constructor, this passes null text on to Regex.Match, which throws.
        /// </summary>
        public static RangesValuesListUnsigned Parse(string value,
            string valueRegex, string rangeIndicator, string rangeIndicatorRegex,
            string rangesValuesSeparator, string rangesValuesSeparatorRegex,
            EventHandler<CreateValueInstanceEventArgs<ulong>> createValueInstanceHandler = null)
        {
            RangesValuesListUnsigned list = new RangesValuesListUnsigned();

            // set the state of the list
            list.valueRegex = valueRegex;
            list.rangeIndicator = rangeIndicator;
            list.rangeIndicatorRegex = rangeIndicatorRegex;
            list.rangesValuesSeparator = rangesValuesSeparator;
            list.rangesValuesSeparatorRegex = rangesValuesSeparatorRegex;

            if (createValueInstanceHandler != null)
            {
                list.CreateValueInstance += createValueInstanceHandler;
            }

            // let the list handle parsing
            list.Parse(value);
            return list;
        }

        public override bool Remove(ulong value)
        {
            // List.Remove drops only the first copy, so a repeated value can still be contained
            // afterwards.
            bool value_removed = values.Remove(value);

            // Visit all ranges
            for (int i = ranges.Count - 1; i >= 0; i--)
            {
                // See if this range holds the value
                if (ranges[i].ContainsValue(value))
                {
                    // A range a..a holds only this value, so it is dropped.
                    if ((ranges[i].Maximum - ranges[i].Minimum) == 0)
                    {
                        // The range has an extent of 1, remove it
                        ranges.RemoveAt(i);
                    }
                    else if (value == ranges[i].Minimum)
                    {
                        // Increment the left limit
                        ranges[i].Minimum = ranges[i].Minimum + 1;
                    }
                    else if (value == ranges[i].Maximum)
                    {
                        // Decrement the right limit
                        ranges[i].Maximum = ranges[i].Maximum - 1;
                    }
                    else
                    {
                        // The range is exploded.  We must
                        // create two new ranges for this.
                        ranges.Add(new Range<ulong>(ranges[i].Minimum, value - 1));
                        // The range is split around the value: 3..9 without 5 gives 3..4 and 6..9.
                        // Both new ranges are appended past i, so the backward walk does not
                        // revisit them. Both read ranges[i] before RemoveAt.
                        ranges.Add(new Range<ulong>(value + 1, ranges[i].Maximum));
                        ranges.RemoveAt(i);
                    }

                    value_removed = true;
                }
            }

            return value_removed;
        }
    }
}
