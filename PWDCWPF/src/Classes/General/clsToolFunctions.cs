/*
 * Static helpers shared across the add-in. The conversion methods never throw on bad input: they
 * return 0 or a caller-given default, and the string variants accept only plain digit runs.
 * NextString is the tokenizer behind clsCmdLine and the "Ultra" parsers, which read and write
 * numbers with at most two decimal places. The other helpers cover four-byte big-endian packing,
 * bit extraction, starting processes, Windows calls for a beep and a mapped drive's share,
 * recursive folder copy and delete, and XML and enum lookups.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Win32;

namespace PWDCWPF.Classes.General;

public class clsToolFunctions
{
	[DllImport("Kernel32.dll", EntryPoint = "Beep")]
	private static extern bool Beep(uint frequency, uint duration);

	[DllImport("mpr.dll", EntryPoint = "WNetGetConnection", CharSet = CharSet.Auto)]
	private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int remoteSize);

	public static byte[] StringToByte(string data)
	{
		return Encoding.ASCII.GetBytes(data);
	}

	/// <summary>
	/// Decodes as ASCII and cuts at the first NUL, so a zero-padded fixed-size buffer yields only
	/// its text. Null gives "".
	/// </summary>
	public static string ByteToString(byte[] data)
	{
		string result = "";
		if (data != null)
		{
			result = Encoding.ASCII.GetString(data);
			int nulIndex = result.IndexOf("\0");
			if (nulIndex >= 0)
			{
				result = result.Substring(0, nulIndex);
			}
		}
		return result;
	}

	internal static long ToLong(object data)
	{
		long result = 0L;
		// A string must be unsigned digits only, with no spaces or sign, so "-5" and " 7" give 0.
		// A digit run too large for a long also gives 0, through the catch.
		if (data is string)
		{
			if (Regex.IsMatch((string)data, "^[0-9]+$"))
			{
				try
				{
					result = Convert.ToInt64(data);
					return result;
				}
				catch
				{
					result = 0L;
					return result;
				}
			}
			return result;
		}
		try
		{
			result = Convert.ToInt64(data);
			return result;
		}
		catch
		{
			result = 0L;
			return result;
		}
	}

	public static double ToDouble(object data)
	{
		double result = 0.0;
		// An empty string is treated like null and gives 0. Other input goes to Convert, which
		// reads text with the current culture, and anything it cannot convert gives 0.
		if (data is string && (string)data == "")
		{
			data = null;
		}
		if (data != null)
		{
			try
			{
				result = Convert.ToDouble(data);
				return result;
			}
			catch
			{
				result = 0.0;
				return result;
			}
		}
		return result;
	}

	/// <summary>
	/// Reads a number with at most two decimals and drops the rest. "-3.456" strips the sign, takes
	/// 3 and "45", and returns -3.45, while "2.5" pads the fraction to "50" and gives 2.5. A part
	/// containing other characters counts as 0.
	/// </summary>
	internal static double ToUltraDouble(string data)
	{
		double result = 0.0;
		long fraction = 0L;
		bool negative = false;
		data = data.Trim();
		if (data != "")
		{
			try
			{
				if (data.Substring(0, 1) == "-")
				{
					data = data.Substring(1);
					negative = true;
				}
				long wholePart = ToLong(NextString(ref data, "."));
				if (data != "")
				{
					fraction = ((data.Length <= 1) ? ToLong($"{data}0") : ToLong(data.Substring(0, 2)));
				}
				result = (double)wholePart + (double)fraction / 100.0;
				if (negative)
				{
					result = 0.0 - result;
				}
				return result;
			}
			catch
			{
				result = 0.0;
				return result;
			}
		}
		return result;
	}

	public static int HexStringToInt(string data)
	{
		int result = 0;
		try
		{
			// Parses base-16 text, so "1A" gives 26. Text that is not hex gives 0.
			result = Convert.ToInt32(data, 16);
		}
		catch
		{
			result = 0;
		}
		return result;
	}

	public static int ToInt(object data, int defvalue)
	{
		int result = defvalue;
		if (data is string)
		{
			string trimmed = ((string)data).Trim();
			bool isInteger = false;
			if (trimmed != "")
			{
				// Only an optional leading "-" followed by digits counts. "+5", "1.0" or blank
				// text return defvalue without any conversion being tried.
				isInteger = ((!trimmed.StartsWith("-")) ? Regex.IsMatch(trimmed, "^[0-9]+$") : Regex.IsMatch(trimmed.Substring(1), "^[0-9]+$"));
			}
			if (isInteger)
			{
				try
				{
					// The original untrimmed string is converted, and Convert accepts surrounding
					// white space. An overflow such as "3000000000" falls back to defvalue.
					result = Convert.ToInt32(data);
					return result;
				}
				catch
				{
					result = defvalue;
					return result;
				}
			}
			return result;
		}
		try
		{
			result = Convert.ToInt32(data);
			return result;
		}
		catch
		{
			result = defvalue;
			return result;
		}
	}

	public static int ToInt(object data)
	{
		return ToInt(data, 0);
	}

	public static byte ToByte(object data)
	{
		byte result = 0;
		if (data is string)
		{
			// Only unsigned digits are accepted, and values above 255 overflow and give 0.
			if (Regex.IsMatch(((string)data).Trim(), "^[0-9]+$"))
			{
				try
				{
					result = Convert.ToByte(data);
					return result;
				}
				catch
				{
					result = 0;
					return result;
				}
			}
			return result;
		}
		try
		{
			result = Convert.ToByte(data);
			return result;
		}
		catch
		{
			result = 0;
			return result;
		}
	}

	public static float ToFloat(object data)
	{
		float result = 0f;
		if (data is string && (string)data == "")
		{
			data = null;
		}
		if (data != null)
		{
			try
			{
				result = Convert.ToSingle(data);
				return result;
			}
			catch
			{
				result = 0f;
				return result;
			}
		}
		return result;
	}

	/// <summary>
	/// Uses the same two-decimal reading as ToUltraDouble, so "12.345" gives 12.34, but the input
	/// is not trimmed first. Null fails inside NextString and returns 0 through the catch.
	/// </summary>
	public static float ToUltraFloat(string data)
	{
		float result = 0f;
		int fraction = 0;
		try
		{
			int wholePart = ToInt(NextString(ref data, "."));
			if (data != "")
			{
				fraction = ((data.Length <= 1) ? ToInt($"{data}0") : ToInt(data.Substring(0, 2)));
			}
			result = (float)wholePart + (float)fraction / 100f;
			return result;
		}
		catch
		{
			result = 0f;
			return result;
		}
	}

	/// <summary>
	/// Writes a float with up to two decimals and omits a zero fraction: 2.5 gives "2.50", 3 gives
	/// "3" and -1.25 gives "-1.25".
	/// </summary>
	internal static string FloatToUltraString(float data)
	{
		string result = "";
		int wholePart = 0;
		int hundredths = 0;
		try
		{
			wholePart = (int)data;
			hundredths = (int)((data - (float)wholePart) * 100f);
			result = Math.Abs(hundredths).ToString("00").Trim();
			if (result.Length > 1)
			{
				result = result.Substring(0, 2);
			}
			result = ((ToInt(result) != 0) ? $".{result}" : "");
			// The whole part carries its own sign, so "-" is added only when that part is 0: -0.25
			// gives "-0.25" rather than "0.25".
			result = $"{((hundredths < 0 && wholePart == 0) ? "-" : "")}{wholePart}{result}";
			return result;
		}
		catch
		{
			result = "";
			return result;
		}
	}

	/// <summary>
	/// Always writes exactly one decimal digit, even when it is zero, so 3 gives "3.0".
	/// </summary>
	internal static string FloatToUltraFailureAmpString(float data)
	{
		string result = "";
		try
		{
			int wholePart = (int)data;
			int hundredths = (int)((data - (float)wholePart) * 100f);
			result = Math.Abs(hundredths).ToString("00").Trim();
			// Keeps only the first digit of the hundredths value: 1.05 gives "1.0". The whole part
			// is written on its own.
			result = result.Substring(0, 1);
			result = $".{result}";
			result = $"{((hundredths < 0 && wholePart == 0) ? "-" : "")}{wholePart}{result}";
			return result;
		}
		catch
		{
			result = "";
			return result;
		}
	}

	/// <summary>
	/// Reads four bytes from startindex, most significant first, and reverses them for
	/// BitConverter, which assumes a little-endian host. The bytes 00 00 01 02 give 258, and a null
	/// or too-short array gives 0.
	/// </summary>
	internal static uint BigEndianBytesToUint(byte[] barray, int startindex)
	{
		uint result = 0u;
		if (barray != null && barray.Length >= startindex + 4)
		{
			byte[] value = new byte[4]
			{
				barray[3 + startindex],
				barray[2 + startindex],
				barray[1 + startindex],
				barray[startindex]
			};
			result = BitConverter.ToUInt32(value, 0);
		}
		return result;
	}

	/// <summary>
	/// The inverse of BigEndianBytesToUint: 258 gives the bytes 00 00 01 02.
	/// </summary>
	internal static byte[] BigEndianUintToByteArray(uint uidata)
	{
		byte[] bigEndian = new byte[4];
		byte[] bytes = BitConverter.GetBytes(uidata);
		bigEndian[0] = bytes[3];
		bigEndian[1] = bytes[2];
		bigEndian[2] = bytes[1];
		bigEndian[3] = bytes[0];
		return bigEndian;
	}

	/// <summary>
	/// The signed counterpart of BigEndianBytesToUint: the bytes FF FF FF FE give -2.
	/// </summary>
	internal static int BigEndianBytesToInt(byte[] barray, int startindex)
	{
		int result = 0;
		if (barray != null && barray.Length >= startindex + 4)
		{
			byte[] value = new byte[4]
			{
				barray[3 + startindex],
				barray[2 + startindex],
				barray[1 + startindex],
				barray[startindex]
			};
			result = BitConverter.ToInt32(value, 0);
		}
		return result;
	}

	internal static byte[] BigEndianIntToByteArray(int idata)
	{
		byte[] bigEndian = new byte[4];
		byte[] bytes = BitConverter.GetBytes(idata);
		bigEndian[0] = bytes[3];
		bigEndian[1] = bytes[2];
		bigEndian[2] = bytes[1];
		bigEndian[3] = bytes[0];
		return bigEndian;
	}

	public static string NextString(ref string txt, string sign)
	{
		return NextString(ref txt, sign, reverse: false);
	}

	/// <summary>
	/// Splits txt at the first occurrence of sign, or at the last when reverse is set. It returns
	/// the piece before the separator (the piece after it for reverse), leaves the other piece in
	/// txt, trims both and drops the separator. "a = b" with "=" returns "a" and leaves "b", and
	/// "x.y.z" reversed on "." returns "z" and leaves "x.y". If there is no match, the whole text
	/// is returned and txt becomes "".
	/// </summary>
	public static string NextString(ref string txt, string sign, bool reverse)
	{
		string result;
		if (reverse)
		{
			int index = txt.LastIndexOf(sign);
			if (index >= 0)
			{
				result = txt.Substring(index + sign.Length);
				txt = txt.Substring(0, index);
			}
			else
			{
				result = txt;
				txt = "";
			}
		}
		else
		{
			int index = txt.IndexOf(sign);
			if (index >= 0)
			{
				result = txt.Substring(0, index);
				txt = txt.Substring(index + sign.Length);
			}
			else
			{
				result = txt;
				txt = "";
			}
		}
		txt = txt.Trim();
		return result.Trim();
	}

	public static string WildCardToRegularExpression(string value)
	{
		// Escaping first turns "*" and "?" into "\*" and "\?", which are then swapped for ".*" and
		// ".". "*.txt" becomes "^.*\.txt$", which must match the whole string.
		return "^" + Regex.Escape(value).Replace("\\?", ".").Replace("\\*", ".*") + "$";
	}

	/// <summary>
	/// Opens the file through the shell without waiting for it, and returns false only when Start
	/// throws.
	/// </summary>
	public static bool RunShellExecute(string file)
	{
		bool result = false;
		Process process = new Process();
		process.StartInfo.ErrorDialog = true;
		process.StartInfo.FileName = file;
		process.StartInfo.UseShellExecute = true;
		try
		{
			process.Start();
			result = true;
			return result;
		}
		catch
		{
			return result;
		}
	}

	public static int SyncExecute(string file, string cmdline = null, CancelEventHandler cancelhandler = null, bool hide = false)
	{
		int result = 0;
		CancelEventArgs e = new CancelEventArgs();
		using (Process process = new Process())
		{
			if (hide)
			{
				process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				process.StartInfo.CreateNoWindow = true;
			}
			process.StartInfo.FileName = file;
			if (!string.IsNullOrEmpty(cmdline))
			{
				process.StartInfo.Arguments = cmdline;
			}
			process.Start();
			// Polls every 100 ms. While the process runs, the same CancelEventArgs goes to
			// cancelhandler with the process as sender, and setting Cancel ends the wait with
			// OperationCanceledException instead of an exit code.
			do
			{
				if (!process.HasExited && cancelhandler != null)
				{
					cancelhandler(process, e);
					if (e.Cancel)
					{
						throw new OperationCanceledException();
					}
				}
			}
			while (!process.WaitForExit(100));
			result = process.ExitCode;
		}
		return result;
	}

	public static byte GetBit(byte data, byte bitpos)
	{
		return (byte)((data >> (int)bitpos) & 1);
	}

	/// <summary>
	/// The mask has end - start + 1 low bits. For data 0b10110100 and positions 2 to 4, the shift
	/// gives 0b101101 and the mask 0b111, so the result is 5. If end is below start, the mask and
	/// the result are 0.
	/// </summary>
	public static byte GetBitRange(byte data, byte bitstartpos, byte bitendpos)
	{
		byte mask = 0;
		for (int i = 0; i <= bitendpos - bitstartpos; i++)
		{
			mask += (byte)(1 << i);
		}
		return (byte)((data >> (int)bitstartpos) & mask);
	}

	internal static void DoBeep()
	{
		Beep(1000u, 300u);
	}

	/// <summary>
	/// Removes every character of the control's text that is not in validtext, then reassigns the
	/// text and beeps once only if something was removed. It returns false in that case.
	/// </summary>
	public static bool ValidateControlText(System.Windows.Forms.Control ctrl, string validtext)
	{
		bool result = true;
		string currentText = ctrl.Text;
		string keptText = "";
		for (int i = 0; i < currentText.Length; i++)
		{
			if (validtext.IndexOf(currentText.Substring(i, 1)) < 0)
			{
				result = false;
				continue;
			}
			keptText += currentText.Substring(i, 1);
		}
		if (!result)
		{
			ctrl.Text = keptText;
			DoBeep();
		}
		return result;
	}

	/// <summary>
	/// An attribute that is present but empty returns "", not the default.
	/// </summary>
	public static string GetAttribute(XmlElement element, string attribute, string defaultvalue)
	{
		string result = defaultvalue;
		if (element.HasAttribute(attribute))
		{
			result = element.Attributes[attribute].Value;
		}
		return result;
	}

	public static string GetElementText(XmlElement element)
	{
		// Turns each two-character sequence backslash-n in the XML text into a real line break.
		return element.InnerText.Replace("\\n", "\n");
	}

	/// <summary>
	/// Copies recursively: subfolders go into same-named folders under Dst, and existing files are
	/// overwritten. Dst is first given a trailing separator so that names can be appended to it.
	/// </summary>
	public static void CopyDirectory(string Src, string Dst)
	{
		if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
		{
			Dst += Path.DirectorySeparatorChar;
		}
		if (!Directory.Exists(Dst))
		{
			Directory.CreateDirectory(Dst);
		}
		string[] fileSystemEntries = Directory.GetFileSystemEntries(Src);
		foreach (string entry in fileSystemEntries)
		{
			if (Directory.Exists(entry))
			{
				CopyDirectory(entry, Dst + Path.GetFileName(entry));
			}
			else
			{
				File.Copy(entry, Dst + Path.GetFileName(entry), overwrite: true);
			}
		}
	}

	/// <summary>
	/// Works depth-first, so each folder is already empty when Directory.Delete runs on it.
	/// Attributes are reset to Normal because File.Delete fails on read-only files.
	/// </summary>
	public static void DeleteDirectory(string pFolderPath)
	{
		foreach (string subFolderPath in Directory.GetDirectories(pFolderPath))
		{
			DeleteDirectory(subFolderPath);
		}
		foreach (string path in Directory.GetFiles(pFolderPath))
		{
			new FileInfo(path);
			File.SetAttributes(path, FileAttributes.Normal);
			File.Delete(path);
		}
		Directory.Delete(pFolderPath);
	}

	public static string ConvertToUNC(string path)
	{
		string result = path;
		// Only drive-letter paths are looked up. If WNetGetConnection reports that "Z:" maps to
		// "\\host\share", then "Z:\data" becomes "\\host\share\data". If no name comes back, path
		// is returned unchanged.
		if (!string.IsNullOrEmpty(path) && path.Substring(1, 1) == Path.VolumeSeparatorChar.ToString())
		{
			try
			{
				StringBuilder stringBuilder = new StringBuilder(1024);
				int capacity = stringBuilder.Capacity;
				WNetGetConnection(path.Substring(0, 2), stringBuilder, ref capacity);
				string remoteName = stringBuilder.ToString();
				if (remoteName.Length > 0)
				{
					result = remoteName + path.Substring(2);
				}
			}
			catch
			{
			}
		}
		return result;
	}

	public static T ParseEnum<T>(string value)
	{
		// Parses case-insensitively and throws for text that does not parse.
		return (T)Enum.Parse(typeof(T), value, ignoreCase: true);
	}

	public static T ParseEnum<T>(string value, T defvalue)
	{
		T result = defvalue;
		try
		{
			result = (T)Enum.Parse(typeof(T), value, ignoreCase: true);
			// Enum.IsDefined on a string requires a declared member name, so numeric text such as
			// "3" falls back to defvalue even when it parsed.
			if (!Enum.IsDefined(typeof(T), value))
			{
				result = defvalue;
			}
		}
		catch
		{
		}
		return result;
	}
}
