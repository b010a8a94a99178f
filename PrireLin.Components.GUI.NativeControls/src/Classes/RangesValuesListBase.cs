using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    /// <summary>
    /// A set of T kept as single values plus ranges with Minimum &lt;= Maximum. Entries may repeat
    /// or overlap until a derived Compact merges them. The text form is values and ranges joined by
    /// the separator, e.g. "1..3 7".
    /// </summary>
    public abstract class RangesValuesListBase<T> where T : IComparable<T>
    {
        protected List<Range<T>> ranges;
        protected List<T> values;

        /// <summary>
        /// this event is used for creating the relevant value instance
        /// </summary>
        public event EventHandler<CreateValueInstanceEventArgs<T>> CreateValueInstance;

        // default values that can be overwritten, e.g., by derived classes
        protected string valueRegex = @"\d+";
        /// <summary>
        /// The *Regex fields are regex syntax used only by Parse, so a literal dot must be escaped.
        /// rangesValuesSeparator and rangeIndicator are the literal text that ToString writes. Keep
        /// each pair in step so printed lists parse back.
        /// </summary>
        protected string rangeIndicatorRegex = @"\.\.";
        protected string rangesValuesSeparatorRegex = " ";
        protected string rangesValuesSeparator = " ";
        protected string rangeIndicator = "..";

        #region ctors
        protected RangesValuesListBase()
        {
            ranges = new List<Range<T>>();
            values = new List<T>();
        }

        /// <summary>
        /// Parse runs before any derived constructor body, so it uses the field defaults above, and
        /// no CreateValueInstance handler can be attached yet.
        /// </summary>
        protected RangesValuesListBase(string list) : this()
        {
            Parse(list);
        }

        /// <summary>
        /// Patterns and items are copied; CreateValueInstance subscribers are not.
        /// </summary>
        protected RangesValuesListBase(RangesValuesListBase<T> template)
        {
            // the logic only deep-copies ranges as they are mutable
            ranges = new List<Range<T>>(template.ranges.Count);
            for (int i = 0; i < template.ranges.Count; i++)
            {
                // Ranges are cloned because their bounds are changed in place, e.g. by
                // RemoveValuesSmallerThan.
                ranges.Add((Range<T>)template.ranges[i].Clone());
            }

            // shallow copy is sufficient for values
            values = new List<T>(template.values);
            
            // copy these too, just in case the regexIndicators have been modified for this type
            valueRegex = template.valueRegex;
            rangeIndicatorRegex = template.rangeIndicatorRegex;
            rangesValuesSeparatorRegex = template.rangesValuesSeparatorRegex;
            rangesValuesSeparator = template.rangesValuesSeparator;
            rangeIndicator = template.rangeIndicator;
        }
        #endregion

        /// <summary>
        /// Returns the live list, not a copy. A derived Compact may replace it, so a reference held
        /// from here can go stale.
        /// </summary>
        public List<Range<T>> Ranges
        {
            get
            {
                return ranges;
            }
        }

        public List<T> Values
        {
            get
            {
                return values;
            }
        }

        public abstract int Count { get; }

        /// <summary>
        /// Adds a new range to the list.
        /// </summary>
        /// <param name="range"></param>
        public void AddRange(Range<T> range)
        {
            // Stored by reference as given: bounds are not reordered, and in-place edits made here
            // also change the caller's object.
            ranges.Add(range);
        }

        public void AddRange(T minimum, T maximum)
        {
            // check if the min and max values given to us are swapped
            if (minimum.CompareTo(maximum) > 0)
            {
                ranges.Add(new Range<T>(maximum, minimum));
            }
            else
            {
                ranges.Add(new Range<T>(minimum, maximum));
            }
        }

        public abstract void Compact();

        public abstract bool IsContinousList();

        /// <summary>
        /// Checks if the List of Ranges and Values is continous (no list gaps between ranges and values).
        /// </summary>
        /// <param name="startOffset">The expected first listItem in the list.</param>
        /// <returns>True if the list is continous.</returns> 
        public abstract bool IsContinousList(T startOffset);

        /// <summary>
        /// Adds all values and ranges of the specified list to this list
        /// </summary>
        /// <param name="rangeValueList"></param>
        public abstract void Add(RangesValuesListBase<T> rangeValueList);

        /// <summary>
        /// Returns the sorted values of the list without duplicates
        /// </summary>
        public abstract List<T> GetValueList();

        /// <summary>
        /// Removes the value from the list
        /// </summary>
        /// <returns>true if the value was removed</returns>
        public abstract bool Remove(T value);

        /// <summary>
        /// Adds a new distinct value to the list
        /// </summary>
        /// <param name="value"></param>
        public void AddValue(T value)
        {
            // Appended without checks; duplicates and values inside ranges stay until Compact.
            values.Add(value);
        }

        public bool Contains(T value)
        {
            if (values.Contains(value))
            {
                return true;
            }

            foreach (Range<T> range in ranges)
            {
                if (range.ContainsValue(value))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IntersectsWith(T minimum, T maximum)
        {
            // Bounds are passed as given, not swapped as in AddRange.
            return IntersectsWith(new Range<T>(minimum, maximum));
        }

        public bool IntersectsWith(Range<T> range)
        {
            foreach (T value in values)
            {
                if (range.ContainsValue(value))
                {
                    return true;
                }
            }

            foreach (Range<T> r in ranges)
            {
                if (range.IntersectsWith(r))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes all values and limits them to the specified minimal value
        /// </summary>
        /// <param name="value"></param>
        public void RemoveValuesSmallerThan(T value)
        {
            // Walk backwards so RemoveAt does not shift entries still to be visited.
            for (int i = values.Count - 1; i >= 0; i--)
            {
                T listValue = values[i];
                if (listValue.CompareTo(value) < 0)
                {
                    values.RemoveAt(i);
                }
            }

            for (int i = ranges.Count - 1; i >= 0; i--)
            {
                T max = ranges[i].Maximum;
                if (max.CompareTo(value) < 0)
                {
                    ranges.RemoveAt(i);
                }
                else if (ranges[i].Minimum.CompareTo(value) < 0)
                {
                    // A range straddling the limit is clipped in place: 2..8 with limit 5 becomes
                    // 5..8.
                    ranges[i].Minimum = value;
                }
            }
        }

        public void RemoveValuesGreaterThan(T value)
        {
            for (int i = values.Count - 1; i >= 0; i--)
            {
                T listValue = values[i];
                if (listValue.CompareTo(value) > 0)
                {
                    values.RemoveAt(i);
                }
            }

            for (int i = ranges.Count - 1; i >= 0; i--)
            {
                T min = ranges[i].Minimum;
                if (min.CompareTo(value) > 0)
                {
                    ranges.RemoveAt(i);
                }
                else if (ranges[i].Maximum.CompareTo(value) > 0)
                {
                    // A range straddling the limit is clipped in place: 2..8 with limit 5 becomes
                    // 2..5.
                    ranges[i].Maximum = value;
                }
            }
        }

        /// <summary>
        /// checks if this list is empty
        /// </summary>
        /// <returns>true if both lists are empty</returns>
        public bool IsEmpty()
        {
            return ranges.Count == 0 && values.Count == 0;
        }

        public void Clear()
        {
            ranges.Clear();
            values.Clear();
        }

        public List<object> GetOrderedList()
        {
            // copy the lists
            List<Range<T>> listRanges = new List<Range<T>>(ranges);
            // Sorting the copies leaves the stored order untouched.
            listRanges.Sort();

            List<T> listValues = new List<T>(values);
            listValues.Sort();

            List<object> intermixedResults = new List<object>();
            int i = 0;
            int j = 0;
            // Merges the two sorted lists. On a tie, a value goes before the range starting there:
            // values 1 and 5 with range 3..4 give 1, 3..4, 5.
            while ((i < listValues.Count) || (j < listRanges.Count))
            {
                if (i >= listValues.Count)
                {
                    intermixedResults.Add(listRanges[j]);
                    j++;
                }
                else if (j >= listRanges.Count)
                {
                    intermixedResults.Add(listValues[i]);
                    i++;
                }
                else
                {
                    // Add the smaller value or range
                    if (listValues[i].CompareTo(listRanges[j].Minimum) <= 0)
                    {
                        intermixedResults.Add(listValues[i]);
                        i++;
                    }
                    else
                    {
                        intermixedResults.Add(listRanges[j]);
                        j++;
                    }
                }
            }

            return intermixedResults;
        }

        /// <summary>
        /// Concatenates the list into a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            // have the list ordered to get valid results
            List<object> intermixedResults = GetOrderedList();

            // loop over all results
            if (intermixedResults.Count >= 1)
            {
                for (int i = 0; i < intermixedResults.Count; i++)
                {
                    Range<T> r = intermixedResults[i] as Range<T>;
                    if (r != null)
                    {
                        // Every item is followed by the separator; the last separator is trimmed
                        // below.
                        result.AppendFormat("{0}{1}{2}{3}", r.Minimum, rangeIndicator, r.Maximum, rangesValuesSeparator);
                    }
                    else
                    {
                        result.AppendFormat("{0}{1}", intermixedResults[i], rangesValuesSeparator);
                    }

                }

                // remove the last separator
                if (result.Length > 0)
                {
                    result.Remove(result.Length - rangesValuesSeparator.Length, rangesValuesSeparator.Length);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Parses the given string and tries to extract ranges and values
        /// </summary>
        /// <param name="value">Examples: 1..3 4 30..32 56</param>
        protected virtual void Parse(string value)
        {
            // create the base regex for a values and a range
            string valueRegexGroup = string.Format(@"(?:(?<range>{0}{1}{0})|(?<value>{0}))", valueRegex, rangeIndicatorRegex);

            // create a full regex including the separator
            string fullRegex = string.Format(@"{0}(?:{1}{0})*", valueRegexGroup, rangesValuesSeparatorRegex);

            // get all values and ranges
            Regex regex = new Regex(fullRegex);
            // The pattern is not anchored, so the match has to cover the whole string; otherwise
            // nothing is added and no error is raised. "1..3 x" or a trailing separator yields an
            // empty list. The range alternative comes first so "1..3" is not read as the value 1.
            Match match = regex.Match(value);

            // check if our group contained matched something
            if (match.Success && match.Length == value.Length)
            {
                // process ranges
                Group rangeGroups = match.Groups["range"];
                if (rangeGroups != null)
                {
                    // create a regular expression for the inner values of a range
                    string innerRegexString = string.Format(@"(?<rangemin>{0}){1}(?<rangemax>{0})", valueRegex, rangeIndicatorRegex);
                    Regex innerRegex = new Regex(innerRegexString);

                    // Captures holds every repetition of the group, not only the last, so all
                    // ranges in the text are seen.
                    foreach (Capture cRange in rangeGroups.Captures)
                    {
                        // for each range, we have to split up the lower and upper border again and check it manually
                        Match matchRangeValues = innerRegex.Match(cRange.Value);

                        // make sure our values are also matching the inner regex (again, there might be string division with regexes that don't use the begin and end container)
                        if (matchRangeValues.Success && matchRangeValues.Length == cRange.Value.Length)
                        {
                            Group minGroup = matchRangeValues.Groups["rangemin"];
                            Group maxGroup = matchRangeValues.Groups["rangemax"];

                            // Each range must yield exactly one lower and one upper bound.
                            if (minGroup != null && minGroup.Captures.Count == 1 && maxGroup != null && maxGroup.Captures.Count == 1)
                            {
                                // Bounds are converted through OnCreateValueInstance; if nothing
                                // sets Value, it stays default(T).
                                CreateValueInstanceEventArgs<T> start = new CreateValueInstanceEventArgs<T>(minGroup.Captures[0].Value);
                                OnCreateValueInstance(start);
                                CreateValueInstanceEventArgs<T> end = new CreateValueInstanceEventArgs<T>(maxGroup.Captures[0].Value);
                                OnCreateValueInstance(end);

                                // AddRange swaps reversed bounds, so "5..2" is stored as 2..5.
                                AddRange(start.Value, end.Value);
                            }
                        }
                    }
                }

                // process single values
                Group valueGroups = match.Groups["value"];
                // Ranges are added before single values, so the stored order does not follow the
                // text.
                if (valueGroups != null)
                {
                    foreach (Capture cValue in valueGroups.Captures)
                    {
                        CreateValueInstanceEventArgs<T> valueArgs = new CreateValueInstanceEventArgs<T>(cValue.Value);
                        OnCreateValueInstance(valueArgs);
                        AddValue(valueArgs.Value);
                    }
                }
            }
        }

        protected virtual void OnCreateValueInstance(CreateValueInstanceEventArgs<T> e)
        {
            if (CreateValueInstance != null)
            {
                CreateValueInstance(this, e);
            }
        }

        #region CreateValueInstanceEventArgs<T>
        /// <summary>
        /// This class is used  within CreateValueInstance events 
        /// (OnCreateValueInstance)
        /// </summary>
        /// <typeparam name="TT">the desired type to be created 
        /// (such as ulong for e.g., hex)</typeparam>
        public class CreateValueInstanceEventArgs<TT> : EventArgs where TT : IComparable<TT>
        {
            public string ValueString
            {
                get;
                private set;
            }

            public TT Value
            {
                get;
                set;
            }

            /// <summary>
            /// A handler sets this after filling Value, so a derived default conversion is skipped.
            /// </summary>
            public bool Handled
            {
                get;
                set;
            }

            public CreateValueInstanceEventArgs(string valueString)
            {
                this.ValueString = valueString;
                this.Handled = false;
            }
        }
        #endregion
    }
}
