/*
 * Collects registry key names, path fragments and class identifiers as compile-time constants. Key
 * paths are built by concatenation: CREG_QUANEVEL ends with a backslash, so appending CSETTINGS or
 * CPWADDIN forms a sub-key. The two grid paths join the add-in base id, the Controls sub-key and a
 * grid id.
 */
namespace PWDiagnosisDeviceStateManager
{
    internal struct GlobalConstants
    {

        public const string CREG_QUANEVEL = @"Software\QuaneVel\QuaneVel 4.0\";
        public const string CSETTINGS = @"Settings";
        public const string CWINDOWS = @"Windows";

        public const string CCLASSUUID_AddinBase = @"{90466FF6-06FC-4594-A9F2-7031560E49A3}";
        public const string CPWADDIN = "PWADDIN";

        public const string CCYCLE_TIME_KEYNAME = "CycleTime";

        public const string CCLASSUUID_ctrlAbout = @"{79A3E326-B38C-400c-979D-CE3CE140C1BC}";
        /// <summary>
        /// Separate from PWVersion.CVERSION; nothing links the two values.
        /// </summary>
        public const string CVERSION = "4.0";
        public const string CCLASSUUID_StateView_Addin = "{C8AC2041-0BCB-4268-84CE-E226F7734521}";

        public const string CUIDiagnosisSTATEVIEWLOAD = "###DiagnosisSTATEVIEWLOAD###";

        public const string CUUID_FlexGridProtocols = "{B5B44029-9F4A-432f-8D5A-92A09DB9520E}";
        public const string CUUID_FlexGridTree = "{DA61887A-D21F-4312-94F9-051AC421EABE}";

        /// <summary>
        /// Value names for column sort, sort order and widths, and for window position and size.
        /// </summary>
        public const string CREG_COL_SORT = "ColSort";
        public const string CREG_COL_SORT_ORDER = "ColSortOrder";
        public const string CREG_COLWIDTH = "ColWidth";
        public const string CREG_POSITION_X = "Position_X";
        public const string CREG_POSITION_Y = "Position_Y";
        public const string CREG_WIDTH = "Width";
        public const string CREG_HEIGHT = "Height";

        /// <summary>
        /// Example: CREG_QUANEVEL + CSETTINGS gives @"Software\QuaneVel\QuaneVel 4.0\Settings".
        /// </summary>
        public const string CREG_PATH_CURRENTUSER_SETTINGS = CREG_QUANEVEL + CSETTINGS;
        public const string CREG_PATH_HKEYLOCALMACHINE = CREG_QUANEVEL + CPWADDIN; // Application settings
        /// <summary>
        /// Relative path with no hive and no leading backslash, shaped like {add-in
        /// id}\Controls\{grid id}.
        /// </summary>
        public const string CREG_PATH_PROTOCOL_GRID_SETTINGS = CCLASSUUID_AddinBase + @"\Controls\" + CUUID_FlexGridProtocols;
        public const string CREG_PATH_DEVICESTATES_GRID_SETTINGS = CCLASSUUID_AddinBase + @"\Controls\" + CUUID_FlexGridTree;

        public const string CUUID_ctrlMainForm = @"{98987B39-E17C-417e-9EEA-BFE64EF0798D}";


    }

}
