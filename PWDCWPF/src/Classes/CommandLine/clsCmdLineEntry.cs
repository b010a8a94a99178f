/*
 * Holds the name and value of one parsed command-line option, fixed at construction.
 */
using PWBaseAddin.BaseClasses;

namespace PWDCWPF.Classes.CommandLine;

public class clsCmdLineEntry : clsPWBaseClass
{
	private string m_Name = "";

	private string m_Value = "";

	public string Name => m_Name;

	public string Value => m_Value;

	public clsCmdLineEntry(string name, string value)
	{
		m_Name = name;
		m_Value = value;
	}
}
