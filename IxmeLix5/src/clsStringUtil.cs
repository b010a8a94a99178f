using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace IxmeLix5
{
    /// <summary>
    /// Static string helpers in VB runtime style, so positions are 1-based where Strings functions
    /// are used.
    /// </summary>
    public class clsStringUtil
    {
        public clsStringUtil()
        {
         
        }

        #region Misc

        /// <summary>
        /// Strips at most one leading "{" and one trailing "}", each independently, e.g. "{abc"
        /// gives "abc".
        /// </summary>
        public static string RemoveBraces(string id)
        {
            string str = id;
            if (Operators.CompareString(str, "", false) != 0)
            {
                if (Operators.CompareString(Strings.Left(str, 1), "{", false) == 0)
                {
                    str = Strings.Mid(str, 2);
                }
                if (Operators.CompareString(Strings.Right(str, 1), "}", false) == 0)
                {
                    str = Strings.Left(str, checked(str.Length - 1));
                }
            }
            return str;
        }

        /// <summary>
        /// Adds only the braces that are missing, e.g. "abc}" gives "{abc}"; an empty id gives
        /// "{}".
        /// </summary>
        public static string AddBraces(string id)
        {
            string str = id;
            if (Operators.CompareString(Strings.Left(str, 1), "{", false) != 0)
            {
                str = "{" + str;
            }
            if (Operators.CompareString(Strings.Right(str, 1), "}", false) != 0)
            {
                str = str + "}";
            }
            return str;
        }
        #endregion

        #region String
        public static string NextString(ref string a, string lsign)
        {
            string endsign = "";
            return NextString(ref a, lsign, ref endsign, false);
        }
        /// <summary>
        /// Splits off the text before the first lsign (default ","), leaving the rest in a; e.g.
        /// a="x,y,z" returns "x" and leaves "y,z". Without a match the whole of a is returned and a
        /// becomes empty.
        /// </summary>
        public static string NextString(ref string a, [Optional, DefaultParameterValue("")] string lsign, [Optional, DefaultParameterValue("")] ref string endsign, bool trimflag = false)
        {
            string str;
            if (Operators.CompareString(lsign, "", false) == 0)
            {
                lsign = ",";
            }
            int num = Strings.InStr(a, lsign, CompareMethod.Binary);
            if (num > 0)
            {
                str = Strings.Left(a, num - 1);
                // Count of characters after the separator; zero when the separator ends the
                // string, e.g. "x," leaves a empty.
                int num2 = checked((Strings.Len(a) - num) - Strings.Len(lsign)) + 1;
                if (num2 > 0)
                {
                    a = Strings.Right(a, num2);
                }
                else
                {
                    a = "";
                }
                // endsign tells the caller whether a separator was found, which distinguishes "x,"
                // from "x" at the end.
                endsign = lsign;
            }
            else
            {
                str = a;
                a = "";
                endsign = "";
            }
            if (trimflag)
            {
                str = Strings.Trim(str);
            }
            return str;
        }

        /// <summary>
        /// Zero-based variant; with reverse it takes the text after the last separator, e.g.
        /// "a.b.c" with "." returns "c" and leaves "a.b". Both the result and the remainder are
        /// trimmed.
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
        /// Replaces each "%s" in turn with the next "|"-separated part of fuelltext, e.g. "%s-%s"
        /// with "a|b" gives "a-b"; missing parts become empty.
        /// </summary>
        public static string FillString(string text, string fuelltext)
        {
            string str;
            // Positions are held in short with checked conversion, so text longer than 32767
            // characters throws OverflowException.
            short num = checked((short)Strings.InStr(text, "%s", CompareMethod.Binary));
            if (num > 0)
            {
                str = "";
                string left = fuelltext;
                short num2 = 1;
                while (num > 0)
                {
                    str = str + Strings.Mid(text, num2, checked((short)unchecked(num - num2)));
                    num2 = checked((short)(num + 2));
                    short num3 = checked((short)Strings.InStr(left, "|", CompareMethod.Binary));
                    if (num3 <= 0)
                    {
                        num3 = checked((short)(Strings.Len(left) + 1));
                    }
                    str = str + Strings.Left(left, checked(num3 - 1));
                    left = Strings.Mid(left, checked(num3 + 1));
                    num = checked((short)Strings.InStr(num2, text, "%s", CompareMethod.Binary));
                }
                str = str + Strings.Mid(text, num2);
            }
            else
            {
                str = text;
            }
            return str;
        }

        
        /// <summary>
        /// Left-pads the hex digits with the leading characters of formatstr up to its length, e.g.
        /// 255 with "0000" gives "00FF"; longer results are never truncated.
        /// </summary>
        public static string FormatHexString(long number, string formatstr)
        {
            short num = checked((short)Strings.Len(formatstr));
            string str2 = Conversion.Hex(number);
            if (Strings.Len(str2) < num)
            {
                str2 = Strings.Left(formatstr, checked(num - Strings.Len(str2))) + str2;
            }
            return str2;
        }

        public static string FormatString(string text)
        {
            return ResolveString(text, @"\n", "\r\n");
        }
        /// <summary>
        /// Replaces every occurrence, restarting after the inserted text so a NewStr that contains
        /// oldstr cannot loop forever.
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
        public static string AnsiToHtml(string text)
        {
            int code;
            // The ampersand is escaped first so the entities added next are not escaped again.
            text = Strings.Replace(text, "&", "&amp;", 1, -1, CompareMethod.Binary);
            text = Strings.Replace(text, "\"", "&quot;", 1, -1, CompareMethod.Binary);
            text = Strings.Replace(text, "<", "&lt;", 1, -1, CompareMethod.Binary);
            text = Strings.Replace(text, ">", "&gt;", 1, -1, CompareMethod.Binary);
            int num = Strings.Len(text);
            int num2 = 1;
            // The length is taken again after each entity replacement grows text, and characters
            // inside inserted entities are never above 0x7f or below 0x20.
            while (num2 <= num)
            {
                // Asc returns the ANSI code page value, so the numeric entity reflects that code
                // rather than the Unicode code point.
                code = Strings.Asc(Strings.Mid(text, num2, 1));
                if (code > 0x7f)
                {
                    text = Strings.Replace(text, Conversions.ToString(Strings.Chr(code)), "&#" + Strings.Trim(Conversion.Str(code)) + ";", 1, -1, CompareMethod.Binary);
                    num = Strings.Len(text);
                }
                else if (code < 0x20)
                {
                    text = Strings.Replace(text, Conversions.ToString(Strings.Chr(code)), " ", 1, -1, CompareMethod.Binary);
                }
                num2++;
            }
            return text;
        }

        /// <summary>
        /// Quotes are kept in the output and only suppress splitting; empty fields are dropped, so
        /// "a,,b" gives two items, and an unbalanced quote keeps the rest in one item.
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
