/*
 * Holds process-wide shared state as static fields: the main window, kernel and service
 * interfaces, temporary files, the language and the program parameters. LoadOptions creates the
 * parameter objects and both dictionaries and sets LastProject. The modOptionsBase methods walk
 * the dictionaries to load, save, restore and serialize the parameters. Every field except
 * SandboxMode keeps its default until code elsewhere assigns it.
 */
using System.Collections.Generic;
using IxmeLix5;
using System.Windows.Forms;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

namespace QuaneVel
{
    static class modGlobalVariables
    {
        public static IWin32Window MainForm;
        public static clsPWPO PWPO;
        public static IQuaneVelUIKernel2 PWPOUiKernel;
        public static IQuaneVelKernel2 SOLRIREL;
        public static IQuaneVelKernelInt SOLRIRELInt;
        public static IQuaneVelErrorHandler SOLRIRELError;
        public static IQuaneVelAction SOLRIRELAction;
        public static IQuaneVelUserAuthenticationInt PWUA;
        public static IQuaneVelDatabase PWDB;
        public static IQuaneVelSystemInformation QuaneVelSystemInformation;
        public static clsTempFile TempFiles;
        public static clsLanguage MainLanguage;

        /// <summary>
        /// Keyed by toolbar name. LoadOptions only creates it empty. SetXmlProgramParameter matches
        /// each ShowToolbar element's name attribute against these keys.
        /// </summary>
        public static Dictionary<string, clsProgramParameter> ProgramParameterToolbarList;

        /// <summary>
        /// Keyed by each parameter's Name. LoadOptions adds every named parameter field below to
        /// it, so two parameters with the same Name would make Add throw.
        /// </summary>
        public static Dictionary<string, clsProgramParameter> ProgramParameterList;
        public static clsProgramParameter ProgramParameterLanguage;
        public static clsProgramParameter ProgramParameterShowDTMErrorMessages;
        public static clsProgramParameter ProgramParameterSingleInstance;
        public static clsProgramParameterDockedWindowView ProgramParameterDockedWindowView;
        public static clsProgramParameterRepresentation ProgramParameterRepresentation;
        public static clsProgramParameter ProgramParameterUseExternalCatalogScanner;
        public static clsProgramParameter ProgramParameterUseUpdateService;
        public static clsProgramParameterProjectViewSort ProgramParameterProjectViewSort;
        /// <summary>
        /// LoadOptions reads this from the LastProject registry value. SaveOptions writes that
        /// registry value but does not update this field.
        /// </summary>
        public static string LastProject;

        /// <summary>
        /// While true, SaveOptions and SaveProgOptions write nothing to the registry.
        /// </summary>
        public static bool SandboxMode = false;
    }

}
