using BrinoLin.Infrastructure.Text;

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
				TerminateNormally(o, (LazyString)null, methodName, results);
			}
		}
	}
}
