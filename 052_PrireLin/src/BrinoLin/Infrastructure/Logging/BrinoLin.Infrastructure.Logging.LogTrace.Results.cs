using System.Text;
using log4net.Core;

namespace BrinoLin.Infrastructure.Logging
{
	public static partial class LogTrace
	{
		public static partial class Method
		{
			/// <summary>
			/// Logs the end of a method that gives several results (e.g. the converted parameters and the result code).
			/// </summary>
			public static void TerminateNormally(object o, string methodName, params object[] results)
			{
				if (_LogLevelTraceEnabled)
				{
					StringBuilder logEntry = new StringBuilder();
					logEntry.Append("Exiting method: ");
					logEntry.Append(methodName);
					logEntry.Append("; Results: ");
					if (results != null)
						logEntry.Append(string.Join(", ", results));
					Log.DoLog(Level.Trace, o, logEntry.ToString(), null);
				}
			}
		}
	}
}
