using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// The kernel's global references: the kernel itself under its interfaces (set by the
    /// clsSOLRIREL constructor), the UI kernel and system information (set on initialise) and the
    /// components the kernel loads (PWDB, PWUA).
    /// </summary>
    internal static class modGlobalVariables
    {
        public static IQuaneVelKernel2 SOLRIREL;
        public static IQuaneVelKernelInt SOLRIRELInt;
        public static IQuaneVelErrorHandler SOLRIRELError;
        public static IQuaneVelAction SOLRIRELAction;
        public static clsSOLRIREL SOLRIRELPriv;
        public static IQuaneVelUIKernel2 PWPOUiKernel;
        public static IQuaneVelGUIThreadInvoker PWPOGuiInvoke;
        public static IQuaneVelSystemInformation QuaneVelSystemInformation;
        public static clsLanguage MainLanguage;
        public static IQuaneVelDatabase PWDB;
        public static IQuaneVelDatabaseInt PWDBInt;
        public static IQuaneVelUserAuthenticationInt PWUA;
    }
}
