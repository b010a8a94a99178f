using System;
using System.Collections.Generic;
using PWID.Enumerations;

namespace PWMonitor
{
	/// <summary>
	/// One row of the monitor: a kernel log entry as the monitor shows it. MsgClass is the shown
	/// (language dependent) name of MessageClass.
	/// </summary>
	internal class clsLogItem
	{
		private readonly Dictionary<modGlobalConsts.MESSAGE_CLASS, string> m_MsgClassNameList;
		private modGlobalConsts.MESSAGE_CLASS m_MessageClass;

		public clsLogItem(Dictionary<modGlobalConsts.MESSAGE_CLASS, string> msgclassnamelist)
		{
			m_MsgClassNameList = msgclassnamelist;
		}

		public int EntryNr { get; set; }

		public string Source { get; set; } = "";

		public QuaneVelEnumObjectTyp SourceType { get; set; }

		public string Destination { get; set; } = "";

		public QuaneVelEnumObjectTyp DestinationType { get; set; }

		public DateTime TimeStamp { get; set; }

		public modGlobalConsts.MESSAGE_CLASS MessageClass
		{
			get { return m_MessageClass; }
			set
			{
				m_MessageClass = value;
				UpdateMessageClassText(m_MsgClassNameList);
			}
		}

		public string MsgClass { get; private set; } = "";

		public string MsgText { get; set; } = "";

		/// <summary>
		/// Takes the class name from the given list (after a language change).
		/// </summary>
		public void UpdateMessageClassText(Dictionary<modGlobalConsts.MESSAGE_CLASS, string> msgclassnamelist)
		{
			string name;
			MsgClass = msgclassnamelist != null && msgclassnamelist.TryGetValue(m_MessageClass, out name) ? name : m_MessageClass.ToString();
		}
	}
}
