/*
 * Parses a command line into name/value entries. It first drops the program path, which may be
 * quoted or not, then reads each option that begins with "-" or "/". A value comes from
 * "name=value", from the next token, or from a quoted run that spans spaces, and tokens that are
 * not options are skipped. Entries sit in one list whose names are unique ignoring case, and
 * AddEntry replaces an earlier entry of the same name, so the last occurrence wins.
 */
using System.Collections.Generic;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.General;

namespace PWDCWPF.Classes.CommandLine;

public class clsCmdLine : clsPWBaseClass
{
	private List<clsCmdLineEntry> m_List;

	public int Count => m_List.Count;

	public clsCmdLine()
		: this(System.Environment.CommandLine)
	{
	}

	public clsCmdLine(string cmdline)
	{
		string name = "";
		string value = "";
		// The command line must not be empty. A leading quote means the program path may contain
		// spaces, so it is cut at the closing quote rather than at the first space.
		if (cmdline.Substring(0, 1) == "\"")
		{
			cmdline = cmdline.Substring(1);
			clsToolFunctions.NextString(ref cmdline, "\"");
		}
		else
		{
			clsToolFunctions.NextString(ref cmdline, " ");
		}
		m_List = new List<clsCmdLineEntry>();
		cmdline = cmdline.Trim();
		while (cmdline != "")
		{
			cmdline = cmdline.Trim();
			name = clsToolFunctions.NextString(ref cmdline, " ");
			// A token without a leading "-" or "/" has already been consumed here, so it is simply
			// dropped.
			if (name.Substring(0, 1) != "-" && name.Substring(0, 1) != "/")
			{
				continue;
			}
			name = name.Substring(1);
			if (name == "")
			{
				continue;
			}
			if (name.Contains("="))
			{
				value = name;
				name = clsToolFunctions.NextString(ref value, "=");
			}
			else
			{
				// If the next token is itself an option, it is pushed back and the current option
				// gets an empty value: "-a -b x" gives a="" and b="x".
				value = clsToolFunctions.NextString(ref cmdline, " ");
				if (value != "" && (value.Substring(0, 1) == "-" || value.Substring(0, 1) == "/"))
				{
					cmdline = value + " " + cmdline;
					value = "";
				}
			}
			if (value != "" && value.Substring(0, 1) == "\"")
			{
				// For -path followed by a quoted C:\My Dir, the token read is the opening quote
				// plus C:\My. The text up to the closing quote and a closing quote are appended,
				// then both quotes are stripped, giving C:\My Dir.
				if (value.Length > 1 && value.Substring(value.Length - 1, 1) != "\"")
				{
					value = value + " " + clsToolFunctions.NextString(ref cmdline, "\"") + "\"";
				}
				value = value.Substring(1);
				if (value.Length > 0)
				{
					value = value.Substring(0, value.Length - 1);
				}
			}
			AddEntry(new clsCmdLineEntry(name, value));
		}
	}

	protected override bool Dispose(bool disposing)
	{
		m_List = null;
		return base.Dispose(disposing);
	}

	/// <summary>
	/// Returns the first entry whose name matches ignoring case, or null if none does.
	/// </summary>
	public clsCmdLineEntry GetCmdLineEntry(string name)
	{
		clsCmdLineEntry result = null;
		foreach (clsCmdLineEntry item in m_List)
		{
			if (item.Name.Equals(name, System.StringComparison.OrdinalIgnoreCase))
			{
				result = item;
				break;
			}
		}
		return result;
	}

	public void AddEntry(clsCmdLineEntry entry)
	{
		clsCmdLineEntry cmdLineEntry = GetCmdLineEntry(entry.Name);
		if (cmdLineEntry != null)
		{
			m_List.Remove(cmdLineEntry);
		}
		m_List.Add(entry);
	}

	public void AddEntry(string name, string value)
	{
		AddEntry(new clsCmdLineEntry(name, value));
	}
}
