/*
 * Static helpers for lists and arrays: an element-wise equality check that recurses into nested
 * lists, a copy of part of an array, and a join of list elements into one string with nulls shown
 * as "<null>". Both range methods use the same bounds rules, and a negative length means "to the
 * end".
 */
using System;
using System.Collections;
using System.Text;

namespace PrireLin.Infrastructure.Helper
{
    public class ArrayUtils
    {
        private ArrayUtils()
        {
            // prevents instantiation
        }

        public static bool ArrayEquals(IList a1, IList a2)
        {
            // Two null lists count as equal, while a null list never equals a non-null one.
            if (a1 == null && a2 == null) return true;
            if (a1 == null || a2 == null) return false;
            if (a1.Count != a2.Count) return false;
            for (int i = 0; i < a1.Count; i++)
            {
                Object o1 = a1[i];
                Object o2 = a2[i];
                // Only o1 is checked for IList; if o2 is not a list, the as-cast gives null and
                // the recursive call returns false, while a non-list o1 goes to object.Equals.
                if (o1 is IList)
                {
                    if (ArrayEquals(o1 as IList, o2 as IList)) continue;
                    return false;
                }
                if(!Equals(o1, o2)) return false;
            }
            return true;
        }

        /// <summary>
        /// Example: with a source of length 5, index 2 and the default length of -1, length becomes
        /// 3 and elements 2 to 4 are copied; index 2 with length 4 throws because 6 &gt; 5.
        /// </summary>
        public static T[] GetSubArray<T>(T[] source, int index, int length = -1)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Index 0 is accepted on an empty array, which gives an empty array.
            if (index < 0 || (index >= source.Length && index > 0))
                throw new ArgumentOutOfRangeException("index", "'index' needs to be >= 0 and smaller than array size");
            if (length < 0)
                length = source.Length - index;
            if (index + length > source.Length)
                throw new ArgumentOutOfRangeException("'index'+'length' is larger than size of array");

            T[] r = new T[length];
            Array.Copy(source, index, r, 0, length);
            return r;
        }

        public static string ArrayToString(IList array, string separator)
        {
            return ArrayToString(array, 0, array.Count, separator);
        }

        public static string ArrayToString(IList array, int index = 0, int length = -1, string separator = ",")
        {
            if (array == null)
                throw new ArgumentNullException("array");
            // Index 0 is accepted on an empty list, which formats to an empty string.
            if (index < 0 || (index >= array.Count && index > 0))
                throw new ArgumentOutOfRangeException("index", "'index' needs to be >= 0 and smaller than array size");
            if (length < 0)
                length = array.Count - index;
            if (index + length > array.Count)
                throw new ArgumentOutOfRangeException("'index'+'length' is larger than size of array");
            // A null separator is treated as empty, so the elements are joined with nothing
            // between them.
            if (separator == null)
                separator = "";

            var sb = new StringBuilder();
            // Every element is followed by the separator, and the last one is cut off below; for
            // example [1, null, 3] with "," gives "1,<null>,3".
            for (int i = index; i < index + length; i++)
            {
                if(array[i] == null)
                    sb.Append("<null>");
                else sb.Append(array[i].ToString());
                sb.Append(separator);
            }
            // Skipped when nothing was written, which happens for a zero-length range.
            if (separator.Length > 0 && sb.Length > 0)
                sb.Length -= separator.Length; // remove the last separator
            return sb.ToString();
        }
    }

}
