using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace PrireLin.Components.GUI.NativeControls {
    /// <summary>
    /// Provides methods dealing with a strings.
    /// </summary>
    public sealed class StringUtils {
        /// <summary>
        /// All public members used from outside are static, so no instance is needed.
        /// </summary>
        private StringUtils() { }

        /// <summary>
        /// Splits an escaped string on every occurence of <paramref name="splitChar"/> not escaped with <paramref name="escapeChar"/> 
        /// and unescapes the chunks afterwards using the characters in <paramref name="escapedChars"/>.
        /// This function is the inverse function of <see cref="EscapeAndJoinStrings(String[], char, char, string)"/>.
        /// </summary>
        /// <param name="escapedString">The escaped string.</param>
        /// <param name="splitChar">The character on which to split the escaped string.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <param name="escapedChars">The characters to unescape. <paramref name="splitChar"/> has to be included in this string!</param>
        /// <returns>An array of strings containing the splitted and unescaped string.</returns>
        public static String[] SplitAndUnescapeString(String escapedString, char splitChar, char escapeChar, string escapedChars) {
            return StringUtils.SplitAndUnescapeString(escapedString, splitChar, escapeChar, escapedChars, null);
        }

        /// <summary>
        /// Splits an escaped string on every occurence of <paramref name="splitChar"/> not escaped with <paramref name="escapeChar"/> 
        /// and unescapes the chunks afterwards using the characters in <paramref name="escapedChars"/>.
        /// This function is the inverse function of <see cref="EscapeAndJoinStrings(String[], char, char, string, string)"/>.
        /// </summary>
        /// <param name="escapedString">The escaped string.</param>
        /// <param name="splitChar">The character on which to split the escaped string.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <param name="escapedChars">The characters to unescape. <paramref name="splitChar"/> has to be included in this string!</param>
        /// <param name="aliasChars">The alias characters which replace the escaped chars or null, if an identical mapping between
        /// <paramref name="escapedChars"/> and unescaped characters is desired. Has to have the same length as <paramref name="escapedChars"/>.</param>
        /// <returns>An array of strings containing the splitted and unescaped string.</returns>
        public static String[] SplitAndUnescapeString(String escapedString, char splitChar, char escapeChar, string escapedChars, string aliasChars) {
            // The splitter leaves an escaped split character inside its chunk. UnescapeString then
            // has to recognise it, or it throws on an unknown escape sequence.
            if (escapedChars.IndexOf(splitChar) < 0)
                throw new ArgumentException("The split character has to be included in the escaped characters!", "splitChar");
            // The split must come first. Unescaping first would turn escaped separators into real
            // ones.
            String[] chunks = SplitEscapedString(escapedString, splitChar, escapeChar);
            for (int i = 0; i < chunks.Length; ++i)
                chunks[i] = UnescapeString(chunks[i], escapeChar, escapedChars, aliasChars);
            return chunks;
        }

        /// <summary>
        /// Splits an escaped string on every occurence of <paramref name="splitChar"/> not escaped with <paramref name="escapeChar"/>.
        /// </summary>
        /// <param name="escapedString">The escaped string.</param>
        /// <param name="splitChar">The character on which to split the escaped string.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <returns>An array of strings containing the escaped strings.</returns>
        public static String[] SplitEscapedString(String escapedString, char splitChar, char escapeChar) {
            StringStack chunks = new StringStack();
            // Null or empty input pushes no chunk at all, not one empty chunk.
            if (escapedString != null && escapedString.Length > 0) {
                int lastPos = 0;
                for (int pos = escapedString.IndexOf(splitChar); pos >= 0; pos = escapedString.IndexOf(splitChar, pos + 1)) {
                    int escapeCount = 0;
                    // Counts the run of escape characters right before the separator, never
                    // looking past the current chunk start. An odd count means the separator is
                    // escaped. With '\': "a\,b" stays whole, while "a\\,b" splits into "a\\" and
                    // "b" because the two escapes pair up.
                    while (pos - 1 - escapeCount >= lastPos && escapedString[pos - 1 - escapeCount] == escapeChar)
                        ++escapeCount;
                    if (escapeCount % 2 == 0) {
                        chunks.Push(escapedString.Substring(lastPos, pos - lastPos));
                        lastPos = pos + 1;
                    }
                }
                // The last chunk is always pushed, so non-empty input with n real separators gives
                // n+1 chunks: "a," gives "a" and "".
                chunks.Push(escapedString.Substring(lastPos, escapedString.Length - lastPos));
            }
            return chunks.ToArray();
        }

        /// <summary>
        /// Unescapes an escaped string.
        /// </summary>
        /// <param name="escapedString">The escaped string.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <param name="escapedChars">The characters to unescape.</param>
        /// <returns>The unescaped string.</returns>
        public static String UnescapeString(String escapedString, char escapeChar, string escapedChars) {
            return StringUtils.UnescapeString(escapedString, escapeChar, escapedChars, null);
        }

        /// <summary>
        /// Unescapes an escaped string.
        /// </summary>
        /// <param name="escapedString">The escaped string.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <param name="escapedChars">The characters to unescape.</param>
        /// <param name="aliasChars">The alias characters which replace the escaped chars or null, if an identical mapping between
        /// <paramref name="escapedChars"/> and unescaped characters is desired. Has to have the same length as <paramref name="escapedChars"/>.</param>
        /// <returns>The unescaped string.</returns>
        public static String UnescapeString(String escapedString, char escapeChar, string escapedChars, string aliasChars) {
            // The escape character is appended to both tables, so a doubled escape decodes to one
            // escape character. The sequence escape + escapedChars[k] becomes aliases[k].
            // EscapeString maps charsToEscape[k] to escape + aliasChars[k], so an aliased round
            // trip needs the two strings swapped between the calls.
            StringBuilder unescapedString = new StringBuilder(escapedString.Length);
            string allEscapedChars = escapedChars + escapeChar;
            string aliases;
            if (aliasChars == null)
                aliases = allEscapedChars;
            else {
                if (aliasChars.Length != escapedChars.Length)
                    throw new ArgumentException("The length of alias characters has to be equal to the length of escapedCharacters or null!", "aliasChars");
                aliases = aliasChars + escapeChar;
            }
            if (escapedString != null && escapedString.Length > 0) {
                int lastPos = 0;
                // Scanning resumes two characters after each escape, so the character after an
                // escape is never itself read as an escape. With '\', "a\\b" gives "a\b".
                for (int pos = escapedString.IndexOf(escapeChar); pos >= 0; pos = escapedString.IndexOf(escapeChar, lastPos)) {
                    unescapedString.Append(escapedString.Substring(lastPos, pos - lastPos));
                    bool found = false;
                    // A lone escape at the end, or an escape followed by a character not in the
                    // table, throws. The message carries the escape's index.
                    if (pos < escapedString.Length - 1) {
                        int charPos = allEscapedChars.IndexOf(escapedString[pos + 1]);
                        if (charPos >= 0) {
                            unescapedString.Append(aliases[charPos]);
                            found = true;
                        }
                    }
                    if (!found) {
                        throw new Exception("Unknown escape sequence at position " + pos + " in string.");
                    }
                    lastPos = pos + 2;
                }
                unescapedString.Append(escapedString.Substring(lastPos, escapedString.Length - lastPos));
            }
            return unescapedString.ToString();
        }

        /// <summary>
        /// Escapes all given strings and joins them together using <paramref name="splitChar"/>.
        /// This function is the inverse function of <see cref="SplitAndUnescapeString(String, char, char, string)"/>.
        /// </summary>
        /// <param name="strings">The strings to escape and join.</param>
        /// <param name="splitChar">The character on which to split strings.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <param name="charsToEscape">The characters to escape. <paramref name="splitChar"/> has to be included in this string!</param>
        /// <returns>The joined escaped strings.</returns>
        public static string EscapeAndJoinStrings(String[] strings, char splitChar, char escapeChar, string charsToEscape) {
            return StringUtils.EscapeAndJoinStrings(strings, splitChar, escapeChar, charsToEscape, null);
        }

        /// <summary>
        /// Escapes all given strings and joins them together using <paramref name="splitChar"/>.
        /// This function is the inverse function of <see cref="SplitAndUnescapeString(String, char, char, string, string)"/>.
        /// </summary>
        /// <param name="strings">The strings to escape and join.</param>
        /// <param name="splitChar">The character on which to split strings.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <param name="charsToEscape">The characters to escape. <paramref name="splitChar"/> has to be included in this string!</param>
        /// <param name="aliasChars">The alias characters that are used in the result which replace the escaped occurencens in the original
        /// strings or null, if the same characters as in <paramref name="charsToEscape"/> are used as a replacement.</param>
        /// <returns>The joined escaped strings.</returns>
        public static string EscapeAndJoinStrings(String[] strings, char splitChar, char escapeChar, string charsToEscape, string aliasChars) {
            if (charsToEscape.IndexOf(splitChar) < 0)
                throw new ArgumentException("The split character has to be included in the characters to escape!", "splitChar");
            string[] escapedStrings = new string[strings.Length];
            for (int i = 0; i < strings.Length; ++i)
                escapedStrings[i] = EscapeString(strings[i], escapeChar, charsToEscape, aliasChars);
            // An empty array joins to "". An array holding one empty string also joins to "",
            // which SplitEscapedString turns into no chunks.
            return String.Join(new String(splitChar, 1), escapedStrings);
        }

        /// <summary>
        /// Escapes a given unescaped string.
        /// </summary>
        /// <param name="unescapedString">The unescaped string.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <param name="charsToEscape">The characters to escape.</param>
        /// <returns>The escaped string.</returns>
        public static string EscapeString(string unescapedString, char escapeChar, string charsToEscape) {
            return StringUtils.EscapeString(unescapedString, escapeChar, charsToEscape, null);
        }

        /// <summary>
        /// Escapes a given unescaped string.
        /// </summary>
        /// <param name="unescapedString">The unescaped string.</param>
        /// <param name="escapeChar">The escape character.</param>
        /// <param name="charsToEscape">The characters to escape.</param>
        /// <param name="aliasChars">The alias characters which replace the escaped chars or null, if an identical mapping between
        /// <paramref name="charsToEscape"/> and escaped characters is desired. Has to have the same length as <paramref name="charsToEscape"/>.</param>
        /// <returns>The escaped string.</returns>
        public static string EscapeString(string unescapedString, char escapeChar, string charsToEscape, string aliasChars) {
            StringBuilder escapedString = new StringBuilder(unescapedString.Length);
            string allEscapedChars = charsToEscape + escapeChar;
            string aliases;
            if (aliasChars == null)
                aliases = allEscapedChars;
            else {
                if (aliasChars.Length != charsToEscape.Length)
                    throw new ArgumentException("The length of alias characters has to be equal to the length of escapedCharacters or null!", "aliasChars");
                aliases = aliasChars + escapeChar;
            }

            // The escape character itself is always doubled, which keeps decoding unambiguous.
            // With '\' and ",", "a,b\c" becomes "a\,b\\c".
            for (int i = 0; i < unescapedString.Length; ++i) {
                int escapePos = allEscapedChars.IndexOf(unescapedString[i]);
                if (escapePos >= 0) {
                    escapedString.Append(escapeChar);
                    escapedString.Append(aliases[escapePos]);
                } else {
                    escapedString.Append(unescapedString[i]);
                }
            }
            return escapedString.ToString();
        }

        /// <summary>
        /// Checks, if a given character is an octal digit ('0'-'7').
        /// </summary>
        /// <param name="ch">The character to check.</param>
        /// <returns>True, if the character is an octal digit, false otherwise.</returns>
        public static bool IsOctDigit(char ch) {
            return StringUtils.OctDigit(ch) >= 0;
        }
        /// <summary>
        /// Returns the octal digit represented by a given character.
        /// </summary>
        /// <param name="ch">The character.</param>
        /// <returns>The octal digit the character represents or -1, if the character does not represent an octal digit.</returns>
        public static int OctDigit(char ch) {
            // '8' and '9' give -1.
            if (ch >= '0' && ch <= '7')
                return ch - '0';
            return -1;
        }

        /// <summary>
        /// Checks, if a given character is a hexadecimal digit ('0'-'9', 'a'-'f', 'A'-'F').
        /// </summary>
        /// <param name="ch">The character to check.</param>
        /// <returns>True, if the character is a hexadecimal digit, false otherwise.</returns>
        public static bool IsHexDigit(char ch) {
            return StringUtils.HexDigit(ch) >= 0;
        }

        /// <summary>
        /// Returns the hexadecimal digit represented by a given character.
        /// </summary>
        /// <param name="ch">The character.</param>
        /// <returns>The hexadecimal digit the character represents or -1, if the character does not represent a hexadecimal digit.</returns>
        public static int HexDigit(char ch) {
            if (ch >= '0' && ch <= '9')
                return ch - '0';
            if (ch >= 'a' && ch <= 'f')
                return ch - 'a' + 10;
            if (ch >= 'A' && ch <= 'F')
                return ch - 'A' + 10;
            return -1;
        }

        /// <summary>
        /// Returns a string from a given full string that could be displayed
        /// on a given control, i.e. it cuts the string at a given width of
        /// the control to not display more characters than would be able to
        /// appear within the visible region of the control.
        /// </summary>
        /// <param name="fullString">The string.</param>
        /// <param name="layoutControl">The control on which the string will be displayed.</param>
        /// <param name="useEllipses">True to append an ellipsis "..." to the
        /// return string if it is cut off so that there are still at least four
        /// characters visible of the string, false to not append an ellipsis.</param>
        /// <param name="singleLine">True, to format the string to only 
        /// appear in one line, false to enable line-breaking inside
        /// the string at a maximum of two lines.</param>
        /// <returns>A string that will fit into the visible region of a control of
        /// a given width when displayed.</returns>
        public static string GetSizedString(string fullString, Control layoutControl, bool useEllipses, bool singleLine) {
            return GetSizedString(fullString, layoutControl, new Size(layoutControl.Width, layoutControl.Height), useEllipses, singleLine);
        }

        /// <summary>
        /// Returns a string from a given full string that could be displayed
        /// on a given control, i.e. it cuts the string at a given width of
        /// the control to not display more characters than would be able to
        /// appear within the visible region of the control.
        /// </summary>
        /// <param name="fullString">The string.</param>
        /// <param name="layoutControl">The control where the string will be
        /// displayed in. Only its font, rtl and creation status of its handle
        /// is needed.</param>
        /// <param name="layoutDimension">The rectangle with the dimension
        /// the string should fit in when formatted according to
        /// <paramref name="singleLine"/>.</param>
        /// <param name="useEllipses">True to append an ellipsis "..." to the
        /// return string if it is cut off so that there are still at least four
        /// characters visible of the string, false to not append an ellipsis.</param>
        /// <param name="singleLine">True, to format the string to only 
        /// appear on one line, false to enable line-breaking inside
        /// the string at a maximum of two lines.</param>
        /// <returns>A string that will fit into the visible region of a control of
        /// a given width when displayed.</returns>
        public static string GetSizedString(string fullString, Control layoutControl, Size layoutDimension, bool useEllipses, bool singleLine) {
            return GetSizedString(fullString, layoutControl, layoutDimension, null, useEllipses, singleLine);
        }

        /// <summary>
        /// Returns a string from a given full string that could be displayed
        /// on a given control, i.e. it cuts the string at a given width of
        /// the control to not display more characters than would be able to
        /// appear within the visible region of the control.
        /// </summary>
        /// <param name="fullString">The string.</param>
        /// <param name="layoutControl">The control on which the string will be displayed.</param>
        /// <param name="stringFormat">The string format to use for sizing the string.</param>
        /// <param name="useEllipses">True to append an ellipsis "..." to the
        /// return string if it is cut off so that there are still at least four
        /// characters visible of the string, false to not append an ellipsis.</param>
        /// <param name="singleLine">True, to format the string to only 
        /// appear in one line, false to enable line-breaking inside
        /// the string at a maximum of two lines.</param>
        /// <returns>A string that will fit into the visible region of a control of
        /// a given width when displayed.</returns>
        public static string GetSizedString(string fullString, Control layoutControl, StringFormat stringFormat, bool useEllipses, bool singleLine) {
            return GetSizedString(fullString, layoutControl, new Size(layoutControl.Width, layoutControl.Height), stringFormat, useEllipses, singleLine);
        }

        /// <summary>
        /// Returns a string from a given full string that could be displayed
        /// on a given control, i.e. it cuts the string at a given width of
        /// the control to not display more characters than would be able to
        /// appear within the visible region of the control.
        /// </summary>
        /// <param name="fullString">The string.</param>
        /// <param name="layoutControl">The control where the string will be
        /// displayed in. Only its font, rtl and creation status of its handle
        /// is needed.</param>
        /// <param name="layoutDimension">The rectangle with the dimension
        /// the string should fit in when formatted according to
        /// <paramref name="singleLine"/>.</param>
        /// <param name="stringFormat">The string format to use for sizing the string.</param>
        /// <param name="useEllipses">True to append an ellipsis "..." to the
        /// return string if it is cut off so that there are still at least four
        /// characters visible of the string, false to not append an ellipsis.</param>
        /// <param name="singleLine">True, to format the string to only 
        /// appear on one line, false to enable line-breaking inside
        /// the string at a maximum of two lines.</param>
        /// <returns>A string that will fit into the visible region of a control of
        /// a given width when displayed.</returns>
        public static string GetSizedString(string fullString, Control layoutControl, Size layoutDimension, StringFormat stringFormat, bool useEllipses, bool singleLine) {
            // A disposing or disposed control returns the text unchanged, and null or empty text
            // is returned as is.
            if (layoutControl.Disposing || layoutControl.IsDisposed) {
                return fullString;
            }
            if (fullString == null || fullString.Length <= 0)
                return fullString;

            IntPtr dc = IntPtr.Zero;
            Graphics g = null;
            string result = null;
            try {
                // Without a handle, a screen DC is used for measuring, so the control's own handle
                // is not needed.
                if (!layoutControl.IsHandleCreated) {
                    dc = Win32API.GetDC(IntPtr.Zero);
                    g = Graphics.FromHdc(dc); // FromHdc: Mono's FromHdcInternal only takes over the X display and returns no Graphics
                } else
                    g = layoutControl.CreateGraphics();
                if (singleLine) {
                    // The height given with termFormat always specifies a maxium height
                    // so the string is cut, if it does not fit into the height. Since
                    // we do not want this, we set the height to the height of one row
                    // which will make the terms shorter, not the max. height of the
                    // control. 
                    layoutDimension.Height = layoutControl.Font.Height;
                }
                int charsFitted, linesFilled;
                SizeF sz = g.MeasureString(fullString, layoutControl.Font, new SizeF(layoutDimension.Width, layoutDimension.Height),
                  stringFormat, out charsFitted, out linesFilled);
                // charsFitted is the number of characters MeasureString placed inside the box.
                result = fullString.Substring(0, charsFitted);
                if (singleLine) {
                    if (charsFitted < fullString.Length) {
                        if (useEllipses) {
                            result = result + "...";
                            // Removes the character just before "..." until the whole result fits.
                            // Math.Max keeps the index at 0 once only the dots are left, and the
                            // dots are then eaten as well, so the result can end up empty.
                            // Example: if "Hello World" fits 8 characters, the steps are "Hello
                            // Wo...", "Hello W...", and so on.
                            do {
                                result = result.Remove(Math.Max(result.Length - 4, 0), 1);
                                g.MeasureString(result, layoutControl.Font, new SizeF(layoutDimension.Width, layoutDimension.Height),
                                  stringFormat, out charsFitted, out linesFilled);
                                if (charsFitted >= result.Length)
                                    break;
                            } while (result.Length > 0);
                        }
                    }
                } else {
                    // Trimming starts when the text filled the box exactly or was cut. The loop
                    // measures with height 0, which means unlimited, to get the full wrapped
                    // height. The offset keeps removal in front of the "...".
                    if (layoutDimension.Height > 0) {
                        if (sz.Height == layoutDimension.Height || result.Length < fullString.Length) {
                            int offset = 0;
                            if (useEllipses) {
                                result = result + "...";
                                offset = 3;
                            }
                            // The loop stops at three characters, so a too-small box can still
                            // return up to three characters, or a bare "...", that overflow.
                            while (result.Length > 3 && g.MeasureString(result, layoutControl.Font, new SizeF(layoutDimension.Width, 0),
                              stringFormat).Height > layoutDimension.Height) {
                                result = result.Remove(result.Length - 1 - offset, 1);
                            }
                        }
                    }
                }
            } finally {
                // The Graphics is disposed before its screen DC is released, because it draws on
                // that DC.
                if (g != null)
                    g.Dispose();
                if (dc != IntPtr.Zero)
                    Win32API.ReleaseDC(IntPtr.Zero, dc);
            }
            return result;
        }

        /// <summary>
        /// Gets the minimum size a string would require to be drawn using a given font assuming a single line.
        /// </summary>
        /// <param name="text">The text to measure.</param>
        /// <param name="font">The font used to draw the text.</param>
        /// <param name="useEllipses">True to enable that overly long strings are cut off with an ellipses character ("…").</param>
        /// <param name="singleLine">True, if the text should only be drawn in one line, False to enable drawin in multiple lines.</param>
        /// <returns>The size <paramref name="text"/> would require to be drawn with the font specified in
        /// <paramref name="font"/> assuming one line.</returns>
        public static Size GetStringSize(string text, Font font, bool useEllipses, bool singleLine) {
            // The shared Graphics is not disposed here; only the StringFormat is.
            Graphics graphics = PrireLin.Components.GUI.NativeControls.Classes.MeasurementGrahics.Graphics;
            using (StringFormat stringFormat = new StringFormat()) {
                if (singleLine)
                    stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
                if (useEllipses)
                    stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                // A layout width of Int32.MaxValue never forces a wrap, so lines break only at
                // explicit line breaks and trimming never takes effect.
                SizeF size = graphics.MeasureString(text, font, Int32.MaxValue, stringFormat);
                // Rounded up so the text is never clipped: 12.2 becomes 13.
                return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
            }
        }

        /// <summary>
        /// Creates an instance of TextFormatFlags according to the given parameters to simulate the same behavior as in .NET 2.0 for 
        /// Control.DefCtrlMeasureString.
        /// </summary>
        /// <param name="textAlign">Specifies the alignment of the text.</param>
        /// <param name="rightToLeft">True, to format the text for right to left environment, False otherwise.</param>
        /// <param name="useMnemonic">True, if the string should be parsed for mnemonics, False otherwise.</param>
        /// <param name="showKeyboardCues">True, if keyboard cues should be shown, false otherwise.</param>
        /// <param name="ellipsis">True, if the text should be cut off with an ellipsis if it is to long to fit in the place in which it should be drawn, false otherwise.</param>
        /// <param name="forceSingleLine">True, to make sure that the text will be drawn on one line, False to allow line breaks for overlong text.</param>
        /// <returns></returns>
        public static TextFormatFlags CreateTextFormatFlags(ContentAlignment textAlign, RightToLeft rightToLeft, bool useMnemonic, bool showKeyboardCues, AdvancedLabelEllipsis ellipsis, bool forceSingleLine) {
            TextFormatFlags result = TextFormatFlags.TextBoxControl;
            // Any left bit means Left, else any center bit means HorizontalCenter. Everything
            // else, including a zero value, falls to Right and Bottom.
            if ((textAlign & _LeftAlignment) != (ContentAlignment)0) {
                result |= TextFormatFlags.Left;
            }
            else if ((textAlign & _CenterAlignment) != (ContentAlignment)0) {
                result |= TextFormatFlags.HorizontalCenter;
            }
            else {
                result |= TextFormatFlags.Right;
            }
            if ((textAlign & _TopAlignment) != (ContentAlignment)0) {
                result |= TextFormatFlags.Top;
            }
            else if ((textAlign & _MiddleAlignment) != (ContentAlignment)0) {
                result |= TextFormatFlags.VerticalCenter;
            }
            else {
                result |= TextFormatFlags.Bottom;
            }
            // Only RightToLeft.Yes counts, so Inherit acts as No and must be resolved by the
            // caller.
            if (rightToLeft == RightToLeft.Yes) {
                result |= TextFormatFlags.RightToLeft;
            }
            // Without mnemonics the prefix character is drawn literally. With mnemonics but no
            // keyboard cues the underline is hidden, otherwise it is shown.
            if (!useMnemonic) {
                result |= TextFormatFlags.NoPrefix;
            }
            else if (!showKeyboardCues) {
                result |= TextFormatFlags.HidePrefix;
            }
            if (forceSingleLine) { // from Graphics.MeasureText
                result |= TextFormatFlags.SingleLine;
            } else {
                result |= TextFormatFlags.WordBreak;
            }
            // Any other ellipsis value adds no trimming flag.
            switch(ellipsis) {
            case AdvancedLabelEllipsis.Character:
                result |= TextFormatFlags.EndEllipsis; break;
            case AdvancedLabelEllipsis.Word:
                result |= TextFormatFlags.WordEllipsis; break;
            case AdvancedLabelEllipsis.Path:
                result |= TextFormatFlags.PathEllipsis; break;
            }
            return result;
        }

        /// <summary>
        /// Creates an instance of StringFormat according to the given parameters to simulate the same behavior as in <see cref="System.Windows.Forms.Design.ControlDesigner"/> for
        /// TextBoxBaseDesigner.
        /// </summary>
        /// <param name="textAlign">Specifies the alignment of the text.</param>
        /// <param name="rightToLeft">True, to format the text for right to left environment, False otherwise.</param>
        /// <param name="useMnemonic">True, if the string should be parsed for mnemonics, False otherwise.</param>
        /// <param name="showKeyboardCues">True, if keyboard cues should be shown, false otherwise.</param>
        /// <param name="ellipsis">True, if the text should be cut off with an ellipsis if it is to long to fit in the place in which it should be drawn, false otherwise.</param>
        /// <param name="forceSingleLine">True, to make sure that the text will be drawn on one line, False to allow line breaks for overlong text.</param>
        /// <returns></returns>
        private StringFormat CreateStringFormat(ContentAlignment textAlign, RightToLeft rightToLeft, bool useMnemonic, bool showKeyboardCues, AdvancedLabelEllipsis ellipsis, bool forceSingleLine) {
            // The returned StringFormat is IDisposable and belongs to the caller.
            StringFormat result = new StringFormat();
            // Trailing spaces are included in measured widths.
            result.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            if ((textAlign & _LeftAlignment) != (ContentAlignment)0) {
                result.Alignment = StringAlignment.Near;
            } else if ((textAlign & _CenterAlignment) != (ContentAlignment)0) {
                result.Alignment = StringAlignment.Center;
            } else {
                result.Alignment = StringAlignment.Far;
            }
            if ((textAlign & _TopAlignment) != (ContentAlignment)0) {
                result.LineAlignment = StringAlignment.Near;
            } else if ((textAlign & _MiddleAlignment) != (ContentAlignment)0) {
                result.LineAlignment = StringAlignment.Center;
            } else {
                result.LineAlignment = StringAlignment.Far;
            }
            if (rightToLeft == RightToLeft.Yes) {
                result.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            if (!useMnemonic) {
                result.HotkeyPrefix = HotkeyPrefix.None;
            } else if (showKeyboardCues) {
                result.HotkeyPrefix = HotkeyPrefix.Show;
            } else {
                result.HotkeyPrefix = HotkeyPrefix.Hide;
            }
            if (forceSingleLine) { // from Graphics.MeasureText
                result.FormatFlags |= StringFormatFlags.NoWrap;
            } else {
                // LineLimit shows only complete lines, never a clipped last one.
                result.FormatFlags |= StringFormatFlags.LineLimit;
            }
            switch(ellipsis) {
            case AdvancedLabelEllipsis.Character: 
                result.Trimming = StringTrimming.EllipsisCharacter; break;
            case AdvancedLabelEllipsis.Word:
                result.Trimming = StringTrimming.EllipsisWord; break;
            case AdvancedLabelEllipsis.Path:
                result.Trimming = StringTrimming.EllipsisPath; break;
            }
            return result;
        }

        /// <summary>
        /// ContentAlignment values are single-bit flags, so OR-ing a column or a row gives a mask
        /// testable with &amp;.
        /// </summary>
        private static ContentAlignment _LeftAlignment = ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft;
        private static ContentAlignment _CenterAlignment = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
        private static ContentAlignment _TopAlignment = ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;
        private static ContentAlignment _MiddleAlignment = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;

        /// <summary>
        /// Turns a composite format with one "{0...}" placeholder into a custom numeric format. The
        /// literal text is quoted, and "#" is used when no format is given. Example: "{0:N2} %"
        /// gives "N2' %'", and text without "{0" gives "'text'". Only index 0 is recognised.
        /// </summary>
        public static string FormatStringToFormatSpecifier(string formatString) {
            string result;
            // Doubled braces become two spaces in a same-length copy, so indices still line up
            // with formatString and escaped braces are not read as placeholders. Literal parts are
            // copied from formatString, so doubled braces stay doubled in the result.
            string formatStringTrigger = formatString.Replace("{{", "  ").Replace("}}", "  ");
            int pos = formatStringTrigger.IndexOf("{0");
            if (pos >= 0) {
                if (pos + 2 >= formatString.Length)
                    throw new System.FormatException("Closing curly brace is missing in placeholder inside 'formatString'!");
                // Any real '{' after the placeholder start is rejected.
                if (formatStringTrigger.IndexOf('{', pos + 2) > 0)
                    throw new System.FormatException("'formatString' must only contain one placeholder!");
                int closingCurlyBracePos = formatStringTrigger.IndexOf('}', pos + 2);
                if (closingCurlyBracePos < 0)
                    throw new System.FormatException("Closing curly brace is missing in placeholder inside 'formatString'!");
                string placeholderFormatString;
                // Between "{0" and "}" only ":" followed by at least one character is accepted.
                // "{0:}" and "{0,5}" throw.
                if (closingCurlyBracePos > pos + 2) {
                    if (formatString[pos + 2] != ':' || closingCurlyBracePos == pos + 3)
                        throw new System.FormatException("Invalid/unknown placeholder format inside 'formatString'!");
                    placeholderFormatString = formatString.Substring(pos + 3, closingCurlyBracePos - (pos + 3));
                } else
                    placeholderFormatString = "#";
                result = "";
                if (pos > 0)
                    result = "'" + formatString.Substring(0, pos) + "'";
                result += placeholderFormatString;
                if (closingCurlyBracePos < formatString.Length - 1) {
                    result = result + "'" + formatString.Substring(closingCurlyBracePos + 1) + "'";
                }
            } else {
                result = "'" + formatString + "'";
            }
            return result;
        }

        /// <summary>
        /// Converts an array of bytes to its hex string representation.
        /// </summary>
        public static string GetHexString(byte[] data, string separator = ", ", string hexFormatSpecifier = "x2") {
            if (data != null && data.Length > 0) {
                StringBuilder builder = new StringBuilder();
                if (separator == null)
                    separator = "";
                // Builds a pattern such as "{0:x2}, " and then drops the final separator. {0x0A,
                // 0xFF} gives "0a, ff". Null or empty data gives "".
                string format = String.Format(
                    "{{0:{0}}}{1}", hexFormatSpecifier, separator);
                foreach (byte b in data)
                    builder.AppendFormat(format, b);
                if (separator.Length > 0)
                    builder.Remove(builder.Length - separator.Length, separator.Length);
                return builder.ToString();
            }
            return "";
        }

        /// <summary>
        /// Concatenates the members of a collection, using the specified separator between each member.
        /// </summary>
        /// <param name="separator">The string to use as a separator. <paramref name="separator"/> is included in the returned string 
        /// only if value has more than one element.</param>
        /// <param name="strings">A collection string that contains the strings to concatenate.</param>
        /// <param name="omitEmptyStrings">True to not append empty strings contained in <paramref name="strings"/> to the
        /// result, false to a occurence of each string in <paramref name="strings"/> for each string in <paramref name="strings"/>.</param>
        /// <returns>A string that consists of the strings in <paramref name="strings"/> delimited by the <paramref name="separator"/> string.-or-
        ///Empty if <paramref name="strings"/> has no elements.</returns>
        /// <remarks>Attention: <see cref="String.Join(string, String[])"/> has the problem that it can not distinguish
        /// between null and empty strings. Both will not get separator characters appended and neither will
        /// one be appended to the preceding string. For example if string[2] is null and string[3] is empty,
        /// no separator will be appended to string[1]. <see cref="Join"/> appends a separator to null and empty strings.</remarks>
        public static string Join(string separator, IEnumerable<string> strings, bool omitEmptyStrings = false) {
            StringBuilder sb = new StringBuilder();
            separator = separator ?? "";
            foreach (string str in strings) {
                // Null entries are written as "" but still get a separator. omitEmptyStrings skips
                // both null and empty entries. Join(",", {"a", null, ""}) gives "a,,", or "a" when
                // omitting.
                if (!String.IsNullOrEmpty(str) || !omitEmptyStrings) {
                    sb.Append(str ?? "");
                    sb.Append(separator);
                }
            }
            // A separator follows every appended entry, so one trailing separator is removed. If
            // nothing was appended and the separator is non-empty, the length check leaves the
            // empty result alone.
            if (sb.Length >= separator.Length)
                sb.Length -= separator.Length;
            return sb.ToString();
        }
    }
}
