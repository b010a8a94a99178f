/*
 * Read-only holder for one command-line entry: its name, its value and its raw value text. The
 * internal constructor sets all three once.
 */
using PWID.Interfaces;


namespace QuaneVel
{
	public class clsCmdLineEntry
	{
		private string m_Name;
		private string m_Value;
		private string m_RawValue;

		internal clsCmdLineEntry(string name, string value, string rawvalue)
		{
			m_Name = "";
			m_Value = "";
			m_RawValue = "";
			m_Name = name;
			m_Value = value;
			m_RawValue = rawvalue;
		}
		public string Name
		{
			get
			{
				return m_Name;
			}
		}
		public string Value
		{
			get
			{
				return m_Value;
			}
		}
		public string RawValue
		{
			get
			{
				return m_RawValue;
			}
		}
	}
}
