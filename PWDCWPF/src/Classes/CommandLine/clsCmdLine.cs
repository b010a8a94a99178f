using System.Collections.Generic;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.General;

namespace PWDCWPF.Classes.CommandLine;

/// <summary>
/// Named command-line switches, either "-name value", "/name value" or "-name=value". Quoted values
/// may contain spaces. A later duplicate replaces an earlier one, compared case-insensitively.
/// </summary>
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
		string text = "";
		string text2 = "";
		// Skips the program path, which may be quoted. An empty cmdline throws here.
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
			text = clsToolFunctions.NextString(ref cmdline, " ");
			// Tokens without a leading - or / are ignored.
			if (text.Substring(0, 1) != "-" && text.Substring(0, 1) != "/")
			{
				continue;
			}
			text = text.Substring(1);
			if (text == "")
			{
				continue;
			}
			if (text.Contains("="))
			{
				text2 = text;
				text = clsToolFunctions.NextString(ref text2, "=");
			}
			else
			{
				text2 = clsToolFunctions.NextString(ref cmdline, " ");
				// If the next token is itself a switch, it is pushed back and this switch gets an
				// empty value.
				if (text2 != "" && (text2.Substring(0, 1) == "-" || text2.Substring(0, 1) == "/"))
				{
					cmdline = text2 + " " + cmdline;
					text2 = "";
				}
			}
			if (text2 != "" && text2.Substring(0, 1) == "\"")
			{
				// A quoted value that was split on spaces is rejoined up to the closing quote, and
				// then the quotes are removed.
				if (text2.Length > 1 && text2.Substring(text2.Length - 1, 1) != "\"")
				{
					text2 = text2 + " " + clsToolFunctions.NextString(ref cmdline, "\"") + "\"";
				}
				text2 = text2.Substring(1);
				if (text2.Length > 0)
				{
					text2 = text2.Substring(0, text2.Length - 1);
				}
			}
			AddEntry(new clsCmdLineEntry(text, text2));
		}
	}

	protected override bool Dispose(bool disposing)
	{
		m_List = null;
		return base.Dispose(disposing);
	}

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
