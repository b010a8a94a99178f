using System;

namespace PWBaseAddin.TopologyScan
{
	/// <summary>One entry of a topology node's error log: a message of a scan step with its class and time.</summary>
	/// <summary>The class of an error log entry.</summary>
	public enum enumErrorLogClass
	{
		Information = 0,
		Warning,
		Error
	}

	public class clsErrorLogEntry
	{
		public clsErrorLogEntry(enumErrorLogClass errorlogclass, string errortext)
		{
			ErrorLogClass = errorlogclass;
			ErrorText = errortext ?? "";
			TimeStamp = DateTime.Now;
		}

		public enumErrorLogClass ErrorLogClass { get; private set; }

		public string ErrorText { get; private set; }

		public DateTime TimeStamp { get; private set; }
	}
}
