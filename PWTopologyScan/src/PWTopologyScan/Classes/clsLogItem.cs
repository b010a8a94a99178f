using IxmeLix5;
using PWBaseAddin.TopologyScan;

namespace PWTopologyScan.Classes
{
	/// <summary>A row of the error log grid (ctrlErrorLog): the entry's text, class and time stamp under the grid's field names.</summary>
	public class clsLogItem
	{
		private readonly clsControlLanguageHelper m_Language;
		private readonly clsErrorLogEntry m_Entry;

		public clsLogItem(clsControlLanguageHelper language, clsErrorLogEntry entry)
		{
			m_Language = language;
			m_Entry = entry;
		}

		public string TEXT => m_Entry.ErrorText;

		/// <summary>The class in the current language (key "ErrorLogClass" plus the class name).</summary>
		public string CLASS => m_Language != null ? m_Language.GetString("ErrorLogClass" + m_Entry.ErrorLogClass, m_Entry.ErrorLogClass.ToString()) : m_Entry.ErrorLogClass.ToString();

		public string TIMESTAMP => m_Entry.TimeStamp.ToString("G");
	}
}
