/*
 * Static string helpers, mostly built on the 1-based Visual Basic Strings functions. They cover
 * brace handling for ids, taking tokens from the front or back of a string passed by ref,
 * placeholder filling, hex padding, substring replacement, HTML escaping and quote-aware
 * splitting. The NextString overloads shorten the caller's string on each call, so repeated calls
 * walk through a list until it is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace IxmeLix5
{
    public class clsStringUtil
    {
        public clsStringUtil()
        {
         
        }

        #region Misc

        /// <summary>
        /// Strips at most one leading "{" and one trailing "}", each on its own, so "{abc" becomes
        /// "abc"; an empty string is returned unchanged.
        /// </summary>
        public static string RemoveBraces(string id)
        {
            string result = id;
            if (Operators.CompareString(result, "", false) != 0)
            {
                if (Operators.CompareString(Strings.Left(result, 1), "{", false) == 0)
                {
                    result = Strings.Mid(result, 2);
                }
                if (Operators.CompareString(Strings.Right(result, 1), "}", false) == 0)
                {
                    result = Strings.Left(result, checked(result.Length - 1));
                }
            }
            return result;
        }

        /// <summary>
        /// Adds each brace only where it is missing, so "abc}" becomes "{abc}" and an empty string
        /// becomes "{}".
        /// </summary>
        public static string AddBraces(string id)
        {
            string result = id;
            if (Operators.CompareString(Strings.Left(result, 1), "{", false) != 0)
            {
                result = "{" + result;
            }
            if (Operators.CompareString(Strings.Right(result, 1), "}", false) != 0)
            {
                result = result + "}";
            }
            return result;
        }
        #endregion

        #region String
        /// <summary>
        /// Splits at the first lsign, with "," used when lsign is empty, and does not trim.
        /// </summary>
        public static string NextString(ref string a, string lsign)
        {
            string endsign = "";
            return NextString(ref a, lsign, ref endsign, false);
        }
        /// <summary>
        /// Returns the text before the first lsign and leaves the rest after it in a, setting
        /// endsign to lsign. With no separator the whole text is returned and both a and endsign
        /// become empty. Example: a "x,y,z" returns "x" and leaves "y,z".
        /// </summary>
        public static string NextString(ref string a, [Optional, DefaultParameterValue("")] string lsign, [Optional, DefaultParameterValue("")] ref string endsign, bool trimflag = false)
        {
            string result;
            if (Operators.CompareString(lsign, "", false) == 0)
            {
                lsign = ",";
            }
            int separatorPos = Strings.InStr(a, lsign, CompareMethod.Binary);
            if (separatorPos > 0)
            {
                result = Strings.Left(a, separatorPos - 1);
                // Count of characters after the separator: for a "x,y,z" and lsign "," this is 5 -
                // 2 - 1 + 1 = 3, giving "y,z". A trailing separator gives 0 and empties a.
                int restLength = checked((Strings.Len(a) - separatorPos) - Strings.Len(lsign)) + 1;
                if (restLength > 0)
                {
                    a = Strings.Right(a, restLength);
                }
                else
                {
                    a = "";
                }
                endsign = lsign;
            }
            else
            {
                result = a;
                a = "";
                endsign = "";
            }
            if (trimflag)
            {
                result = Strings.Trim(result);
            }
            return result;
        }

        /// <summary>
        /// With reverse false this splits at the first sign. With reverse true it splits at the
        /// last one and returns the part after it. Both the result and the remaining txt are
        /// trimmed. Example: txt "a.b.c", sign "." and reverse true return "c" and leave "a.b".
        /// </summary>
        public static string NextString(ref string txt, string sign, bool reverse)
        {
            int idx;
            string ret;

            ret = "";
            if (reverse == true)
            {
                //last hit
                idx = txt.LastIndexOf(sign);
                if (idx >=0)
                {
                    ret = txt.Substring(idx + sign.Length);
                    txt = txt.Substring(0, idx);
                }
                else
                {
                    ret = txt;
                    txt = "";
                }
            }
            else
            {
                idx = txt.IndexOf(sign);
                if (idx >= 0)
                {
                    ret = txt.Substring(0,idx);
                    txt = txt.Substring(idx + sign.Length);
                }
                else
                {
                    ret=  txt;
                    txt = "";
                }
            }

            txt = txt.Trim();
            return ret.Trim();
        }
        /// <summary>
        /// Replaces each "%s" in text with the next "|"-separated part of fuelltext; once the parts
        /// run out, a placeholder becomes empty. Example: "%s=%s" with "a|b" gives "a=b". Positions
        /// are held in short, so a placeholder past position 32767 makes the checked casts throw
        /// OverflowException.
        /// </summary>
        public static string FillString(string text, string fuelltext)
        {
            string result;
            short placeholderPos = checked((short)Strings.InStr(text, "%s", CompareMethod.Binary));
            if (placeholderPos > 0)
            {
                result = "";
                string left = fuelltext;
                short copyStart = 1;
                while (placeholderPos > 0)
                {
                    result = result + Strings.Mid(text, copyStart, checked((short)unchecked(placeholderPos - copyStart)));
                    copyStart = checked((short)(placeholderPos + 2));
                    short partEnd = checked((short)Strings.InStr(left, "|", CompareMethod.Binary));
                    if (partEnd <= 0)
                    {
                        partEnd = checked((short)(Strings.Len(left) + 1));
                    }
                    result = result + Strings.Left(left, checked(partEnd - 1));
                    left = Strings.Mid(left, checked(partEnd + 1));
                    placeholderPos = checked((short)Strings.InStr(copyStart, text, "%s", CompareMethod.Binary));
                }
                result = result + Strings.Mid(text, copyStart);
            }
            else
            {
                result = text;
            }
            return result;
        }

        
        /// <summary>
        /// Pads the upper-case hex form of number on the left with the leading characters of
        /// formatstr, up to the length of formatstr; a longer hex string is kept whole. Example:
        /// 255 with "0000" gives "00FF".
        /// </summary>
        public static string FormatHexString(long number, string formatstr)
        {
            short width = checked((short)Strings.Len(formatstr));
            string hex = Conversion.Hex(number);
            if (Strings.Len(hex) < width)
            {
                hex = Strings.Left(formatstr, checked(width - Strings.Len(hex))) + hex;
            }
            return hex;
        }

        public static string FormatString(string text)
        {
            // Turns each two-character sequence of backslash and n into CR LF.
            return ResolveString(text, @"\n", "\r\n");
        }
        /// <summary>
        /// Scans left to right and resumes after each inserted NewStr, so a NewStr that contains
        /// oldstr is not replaced again.
        /// </summary>
        public static string ResolveString(string text, string oldstr, string NewStr)
        {
            int index;
            int start = 1;
            do
            {
                index = Strings.InStr(start, text, oldstr, CompareMethod.Binary);
                if (index > 0)
                {
                    text = checked(Strings.Left(text, index - 1) + NewStr + Strings.Mid(text, index + Strings.Len(oldstr)));
                    start = checked(index + Strings.Len(NewStr));
                }
            }
            while (index > 0);

            return text;
        }
        /// <summary>
        /// Escapes &amp;, double quote, &lt; and &gt; as named entities, with &amp; done first so
        /// the later entities are not escaped twice. Then each character whose Asc code is above
        /// 0x7f is replaced everywhere by its decimal entity, for example code 233 becomes
        /// "&amp;#233;". Each control character below 0x20 becomes a space.
        /// </summary>
        public static string AnsiToHtml(string text)
        {
            int code;
            text = Strings.Replace(text, "&", "&amp;", 1, -1, CompareMethod.Binary);
            text = Strings.Replace(text, "\"", "&quot;", 1, -1, CompareMethod.Binary);
            text = Strings.Replace(text, "<", "&lt;", 1, -1, CompareMethod.Binary);
            text = Strings.Replace(text, ">", "&gt;", 1, -1, CompareMethod.Binary);
            int length = Strings.Len(text);
            int pos = 1;
            // The length is taken again after each entity replacement grows text, and characters
            // inside inserted entities are never above 0x7f or below 0x20.
            while (pos <= length)
            {
                code = Strings.Asc(Strings.Mid(text, pos, 1));
                if (code > 0x7f)
                {
                    // Replace handles every occurrence at once, so later positions of the same
                    // character are no longer above 0x7f.
                    text = Strings.Replace(text, Conversions.ToString(Strings.Chr(code)), "&#" + Strings.Trim(Conversion.Str(code)) + ";", 1, -1, CompareMethod.Binary);
                    length = Strings.Len(text);
                }
                else if (code < 0x20)
                {
                    text = Strings.Replace(text, Conversions.ToString(Strings.Chr(code)), " ", 1, -1, CompareMethod.Binary);
                }
                pos++;
            }
            return text;
        }

        /// <summary>
        /// Splits input at separator only outside double quotes. Quotes stay in the items, and
        /// empty items from adjacent or edge separators are dropped. Example: a,"b,c",,d with ","
        /// gives a, "b,c" and d. An unmatched quote keeps the rest of input in one item.
        /// </summary>
        public static List<string> SplitRespectingQuotes(string input, char separator)
        {
            List<string> result = new List<string>();
            StringBuilder current = new StringBuilder();
            bool inQuotes = false;

            for (int i = 0; i < input.Length; i++)
            {
                char ch = input[i];

                if (ch == '"')
                {
                    // Toggle the quote state
                    inQuotes = !inQuotes;
                    current.Append(ch); // Append the quote for debugging or exact preservation
                }
                else if (ch == separator && !inQuotes)
                {
                    // If outside quotes and the separator is found, finalize the current item
                    if (current.Length > 0)
                    {
                        result.Add(current.ToString());
                        current.Clear();
                    }
                }
                else
                {
                    // Append characters to the current item
                    current.Append(ch);
                }
            }

            // Add the last accumulated item, if any
            if (current.Length > 0)
            {
                result.Add(current.ToString());
            }

            return result;
        }
        #endregion


      



    }

}
