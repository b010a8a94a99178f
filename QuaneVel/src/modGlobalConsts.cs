/*
 * Shared string and integer constants: identifiers in brace-GUID form, registry section names,
 * names and values of add-in settings, language and help file names, and a caption separator.
 */
namespace QuaneVel
{
    public static class modGlobalConsts
    {
        public const string CSINGLEINSTANCEMUTEXID = "{FB2174FA-FDAF-45E6-93F9-28415343E698}";
        public const string CCLASSID_FILELOG = "{534F8A86-459D-4d24-BD9D-C498288590A1}";

        // registry
        public const string CSETTINGS = "Settings";
        public const string CREGPWPO = "PWPO";

        // QuaneVel static library
        public const string CPWADDIN = "PWADDIN";
        public const string CPWADDIN_SETTINGS = "PWADDIN_SETTINGS";
        public const string CPWADDIN_MANUFACTURER = "Manufacturer";
        public const string CPWADDIN_STATE = "State";
        public const string CPWADDIN_PROTECTED = "Protected";
        public const string CPWADDIN_CONTROLS = "Controls";
        public const string CPWADDIN_DOCKABLE = "Dockable";
        public const string CPWADDIN_POSITION = "Position";
        public const string CPWADDIN_RESIZABLE = "Resizable";
        public const string CPWADDIN_KEY = "Key";
        public const string CPWADDIN_VERSION = "QuaneVelVersion";
        /// <summary>
        /// Add-in state values: 1 enables, 0 disables and -1 is a third state named for a locked
        /// disable; the yes/no flags below reuse 1 and 0.
        /// </summary>
        public const int CPWADDIN_ENABLE = 1;
        public const int CPWADDIN_DISABLE = 0;
        public const int CPWADDIN_DISABLE_LOCK = -1;
        public const int CPWADDIN_YES = 1;
        public const int CPWADDIN_NO = 0;

        // modLanguages.bas
        public const string LANGDESFILE = "PWLNG";

        // modDTM.bas
        public const string STDHELPFILE = "PWHLPGER.CHM";

        // Sonstiges
        public const string CSEPARATOR_CAPTION = "-";
    }
}
