using System;
using System.Text;

namespace BrinoLin.Infrastructure.Text
{
    /// <summary>
    /// Helper class for lazy evaluation of strings
    /// Used f.x. in <see cref="BrinoLin.Infrastructure.DesignByContract.DbC.Fail(Type,string,System.Exception)"/>
    /// </summary>
    /// <example>
    /// This sample shows how to use the LazyString class as a temporary
    /// string that is concatenated with other strings only when/if the
    /// ToString() function is called.
    /// <code>
    /// LazyString ls = new LazyString("first ", "second ", "third ");
    /// String thirdString = "third";
    /// String result;
    /// // "first second third" is built only when the line below is executed:
    /// result = ls == thirdString;
    /// Console.WriteLine(result);
    /// </code>
    /// <i>This sample produce the following output</i>
    /// <code>
    /// first second third
    /// </code>
    /// </example>
    public class LazyString
    {
        /// <summary>
        /// Parts are stored by reference and converted only in ToString, so changes to mutable
        /// parts before that call appear in the result.
        /// </summary>
        private readonly object[] _parts;

        /// <summary>
        /// Create a string that is built only when the 
        /// ToString() function is called. This allows
        /// passing multiple strings to a logger function and
        /// delaying building the output string until it
        /// is printed. If the logger function only have a 
        /// specific priority this may save a lot of processing.
        /// </summary>
        /// <param name="parts">The parts the string to build is made up of.</param>
        /// <returns>A LazyString object with all ToString() methods
        /// deferred until needed.</returns>
        public LazyString(params object[] parts)
        {
            // A null array passed here makes ToString throw, because _parts.Length is read without
            // a check.
            _parts = parts;
        }

        /// <summary>
        /// Create a string that is built only when the 
        /// ToString() function is called. This allows
        /// passing multiple strings to a logger function and
        /// delaying building the output string until it
        /// is printed. If the logger function only have a 
        /// specific priority this may save a lot of processing.
        /// </summary>
        /// <param name="parts">The parts the string to build is made up of.</param>
        /// <returns>A LazyString object with all ToString() methods
        /// deferred until needed.</returns>
        public LazyString(string[] parts)
        {
            _parts = parts;
        }

        /// <summary>
        /// Lazy evaluate the ToString() functions on all parts pasted in the constructor.
        /// </summary>
        /// <returns>All parts pasted in the constructor concatenated into one string.</returns>
        public override string ToString()
        {
            // The capacity is the number of parts, not characters; the builder grows as needed.
            StringBuilder ls = new StringBuilder(_parts.Length);
            for (int i = 0; i < _parts.Length; i++)
            {
                // Null parts are skipped, so new LazyString("a", null, "b") yields "ab". Each call
                // rebuilds the string and nothing is cached.
                if (_parts[i] != null)
                    ls.Append(_parts[i].ToString());
            }

            return ls.ToString();
        }
    }
}
