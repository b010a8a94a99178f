/*
 * Two shared static references, null until some code assigns them.
 */
using Microsoft.VisualBasic;

namespace PWMonitor
{
	internal static class modGlobalVariables
	{

		public static PWID.Interfaces.IQuaneVelUIKernel2 PWPOUiKernel;

		public static PWID.Interfaces.IQuaneVelLog SOLRIRELLog;
	}
}
