using IxmeLix5;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

namespace PWDB
{
	/// <summary>
	/// The kernel interfaces and the language that clsPWDB.BeginInitialise sets and BeginTerminate
	/// clears; the loaders and the save use them without null checks.
	/// </summary>
	internal static class modGlobalVariables
	{
		// language file PWDBLNG
		public static clsLanguage MainLanguage;

		// system information of the UI kernel (language and template paths)
		public static IQuaneVelSystemInformation QuaneVel;

		// UI kernel: GUI thread invoker, progress window, message boxes
		public static IQuaneVelUIKernel2 PWPOUiKernel;

		// Main PW-Kernel
		public static IQuaneVelKernel2 SOLRIREL;

		// internal kernel interface (plant nodes from stored data)
		public static IQuaneVelKernelInt SOLRIRELInt;
	}
}
