/*
 * Converts between raw source text and editor-style information: GetPositionFromIndex turns a
 * character index into a one-based line and column, and UnescapeString expands backslash escape
 * sequences into the characters they stand for. Both are static and share no state, so they can be
 * called in any order. Malformed escapes are reported by throwing a plain Exception that carries
 * the failing position.
 */
using System;
using System.Text;

namespace PrireLin.Components.GUI.NativeControls
{
	#region Code util classes
	internal sealed class CodeUtils
	{
		// prevent this class from being instanciatied
		private CodeUtils()
		{
		}

		/// <summary>
		/// Line and column pair, both starting at 1, as filled in by GetPositionFromIndex.
		/// </summary>
		public struct CodePosition
		{
			public int Line;
			public int Column;
		}

		public static CodePosition GetPositionFromIndex(string multiLineString, int index)
		{
			CodePosition pos = new CodePosition();
			pos.Line = 1;
			pos.Column = 1;

			// The bound is inclusive, so index must be less than the string length. The column is
			// the one just after the character at index, so index 0 on a non-newline gives column
			// 2.
			for (int i = 0; i <= index; i++)
			{
				if (multiLineString[i] == '\n')
				{
					pos.Line++;
					pos.Column = 1;
				}
				else
				{
					pos.Column++;
				}
			}
			return pos;
		}

		public static string UnescapeString(string escapedString)
		{
			StringBuilder builder = new StringBuilder(escapedString.Length);
			for (int i = 0; i < escapedString.Length; i++)
			{
				if (escapedString[i] != '\\')
				{
					builder.Append(escapedString[i]);
					continue;
				}
				// The character after the backslash picks the escape kind. Every branch leaves i
				// on the last character it consumed, so the outer loop's i++ moves on to the first
				// unescaped character.
				char escapedChar = escapedString[++i];
				if (StringUtils.IsOctDigit(escapedChar))
				{
					// At least two more characters must follow the first octal digit, because
					// three octal digits are always read.
					if (i >= escapedString.Length - 2)
					{
						throw new Exception("Invalid escape sequence at the end of string (remaining length to short for octal escaping).");
					}
					int intVal = StringUtils.OctDigit(escapedChar);
					// The two remaining digits are folded in base 8. For "\101" the value is 1,
					// then 8, then 65, and 'A' is appended.
					for (int n = 2; n > 0; n--)
					{
						escapedChar = escapedString[++i];
						if (StringUtils.IsOctDigit(escapedChar))
						{
							intVal = (intVal * 8) + StringUtils.OctDigit(escapedChar);
						}
						else
						{
							throw new Exception("Invalid escape sequence at position " + i + " in string (at least three octal chars needed for octal escaping).");
						}
					}
					builder.Append(System.Convert.ToChar(intVal));
					continue;
				}
				switch (escapedChar)
				{
					case 'a':
						builder.Append('\a');
						break;

					case 'b':
						builder.Append('\b');
						break;

					case 'f':
						builder.Append('\f');
						break;

					case 'n':
						builder.Append('\n');
						break;

					case 'r':
						builder.Append('\r');
						break;

					case 't':
						builder.Append('\t');
						break;

					case 'v':
						builder.Append('\v');
						break;

					case '\'':
						builder.Append('\'');
						break;

					case '"':
						builder.Append('"');
						break;

					case '\\':
						builder.Append('\\');
						break;

					case 'u':
					{
						if (i >= escapedString.Length - 4)
						{
							throw new Exception("Invalid escape sequence at the end of string (remaining length to short for unicode escaping).");
						}
						int intVal = 0;
						for (int n = 4; n > 0; n--)
						{
							escapedChar = escapedString[++i];
							if (StringUtils.IsHexDigit(escapedChar))
							{
								intVal = (intVal * 16) + StringUtils.HexDigit(escapedChar);
							}
							else
							{
								throw new Exception("Invalid escape sequence at position " + i + " in string (at least four hexadecimal chars needed for unicode escaping).");
							}
						}
						builder.Append(System.Convert.ToChar(intVal));
						break;
					}
					case 'x':
					{
						// Exactly two hexadecimal digits are read, so "\x41" gives 4*16+1 = 65.
						if (i >= escapedString.Length - 2)
						{
							throw new Exception("Invalid escape sequence at the end of string (remaining length to short for hexadecimal escaping).");
						}
						int intVal = 0;
						for (int n = 2; n > 0; n--)
						{
							escapedChar = escapedString[++i];
							if (StringUtils.IsHexDigit(escapedChar))
							{
								intVal = (intVal * 16) + StringUtils.HexDigit(escapedChar);
							}
							else
							{
								throw new Exception("Invalid escape sequence at position " + i + " in string (at least two hexadecimal chars needed for hexadecimal escaping).");
							}
						}
						builder.Append(System.Convert.ToChar(intVal));
						break;
					}
					default:
						throw new Exception("Unknown escape sequence at position " + i + " in string.");
				}
			}
			return builder.ToString();
		}
	}
	#endregion
}
