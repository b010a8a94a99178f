using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace PWFdt12BaseDtm.Classes.ExtensionMethods
{
    public static class DatatypeStringExtension
    {
       
        /// <summary>
        /// A null on either side counts as empty, so null.Is("") is true; the comparison ignores
        /// case by ordinal rules, not by culture.
        /// </summary>
        public static bool Is(this string input, string other)
        {
            return string.Equals(input ?? string.Empty, other ?? string.Empty, StringComparison.OrdinalIgnoreCase);

        }
        /// <summary>
        /// Gets the substring starting from the left of the input string.
        /// </summary>
        /// <param name="str">The input string.</param>
        /// <param name="length">The length of the substring.</param>
        /// <returns>The substring starting from the left.</returns>
        /// <remarks>
        /// Release	History
        /// 9.0.1	added.
        /// </remarks>        
        public static string Left(this string str, int length)
        {
            str = (str ?? string.Empty);
            // Length is capped at the string length, so "abc".Left(5) gives "abc"; a negative
            // length makes Substring throw.
            return str.Substring(0, Math.Min(length, str.Length));

        }
        /// <summary>
        /// Gets the substring starting from the right of the input string.
        /// </summary>
        /// <param name="str">The input string.</param>
        /// <param name="length">The length of the substring.</param>
        /// <returns>The substring starting from the right.</returns>
        /// <remarks>
        /// Release	History
        /// 9.0.1	added.
        /// </remarks>        
        public static string Right(this string str, int length)
        {
            str = (str ?? string.Empty);
            // A length longer than the string returns the whole string, so "abc".Right(5) gives
            // "abc"; a negative length makes Substring throw.
            return (str.Length >= length)
                ? str.Substring(str.Length - length, length)
                : str;
        }
        /// <summary>
        /// Replace a part of string with ignore case (e.g AA overrided by aa)
        /// </summary>
        /// <example>
        ///     string text = "ABCaaefabcDzzz";
        ///     text.ReplaceInsensitive("ab" , "##");  ==> ##Caaef##cDzzz
        ///     
        /// </example>
        /// <param name="str">[THIS] indicates which target string source</param>
        /// <param name="oldvalue">find old string </param>
        /// <param name="newvalue">replace new string</param>
        /// <returns>string</returns>
        public static string ReplaceInsensitive(this string str, string oldvalue,string newvalue)
        {
            // The old value is escaped so it matches literally, and each "$" in the new value is
            // doubled so the regex does not read it as a group reference, so "a$1" is inserted as
            // typed. A null str or oldvalue throws.
            return Regex.Replace(str, Regex.Escape(oldvalue), newvalue.Replace("$", "$$"), RegexOptions.IgnoreCase);

        }
        /// <summary>
        /// get the value of given key from the dictionary if ket not avaliable, use the defvalue
        /// isntead (if defvalue is not set (null) then "" will be used)
        /// </summary>
        /// <param name="dict">dictionary to be parsed</param>
        /// <param name="key">key string</param>
        /// <param name="defvalue">Default </param>
        /// <returns>string</returns>
        public static string GetValue(this Dictionary<string,string> dict,string key,string defvalue = "")
        {

            // A null key makes ContainsKey throw, and the default value is returned as given, so
            // null stays null.
            if(dict.ContainsKey(key))
            {
                return dict[key];
            }

            return defvalue;
        }
    }
}
