/*
 * Static slots shared across this module for the language objects and kernel interfaces. They must
 * be assigned before the message and dialog code reads them.
 */
using PWID.Interfaces;
namespace PasswordUtilities
{

	internal static class modGlobalVariables
	{
		public static IxmeLix5.clsLanguage MainLanguage;

		public static IxmeLix.Language.Classes.Language MainWPFLanguage = null;

		#region 'GlobalVariables and Consts'

		// Main pwoodul-object (PO_Export)
		public static IQuaneVelSystemInformation QuaneVel;
		public static IQuaneVelUIKernel2 PWPOUiKernel;

		// Main PW-Kernel
		public static IQuaneVelKernel SOLRIREL;

		// for PO-error-handling
		public static IQuaneVelErrorHandler SOLRIRELError;

		#endregion

	}
}
