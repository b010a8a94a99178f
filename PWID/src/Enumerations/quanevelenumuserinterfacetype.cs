namespace PWID.Enumerations
{
    /// <summary>
    /// SETVALUE is 9 and 10 is unused. DEVICEDEFINED is 0x14, so 18 and 19 are unused. Later
    /// entries count up from 20.
    /// </summary>
    public enum QuaneVelEnumUserinterfaceType
    {
        PW_FRM_USERDEFINED,
        PW_FRM_CONFIGURATION,
        PW_FRM_PARAMETER,
        PW_FRM_DIAGNOSIS,
        PW_FRM_SIMULATE,
        PW_FRM_ONLINE,
        PW_FRM_SERVICE,
        PW_FRM_MEASUREMENT,
        PW_FRM_TREND,
        PW_FRM_SETVALUE,
        PW_FRM_ASSET_MANAGEMENT = 11,
        PW_FRM_AUDIT_TRAIL,
        PW_FRM_MANAGEMENT,
        PW_FRM_OFFLINE_COMPARE,
        PW_FRM_ONLINE_COMPARE,
        PW_FRM_PROPERTIES,
        PW_FRM_EDIT,
        PW_FRM_DEVICEDEFINED = 0x14,
        PW_FRM_ABOUT,
        PW_FRM_OPTIONS,
        PW_FRM_PWPOWINDOW,
        PW_FRM_ADDIN_STANDARD,
        PW_FRM_CALIBRATION,
        PW_FRM_IDENTIFY,
        PW_FRM_MAINOPERATION,
        PW_FRM_NETWORKMANAGEMENT,
        PW_FRM_PRINT,

        // The same values under the names the callers use.
        Edit = PW_FRM_EDIT,
        VBShowPWIdEditWindow = PW_FRM_EDIT,
        VBShowPWIdProperties = PW_FRM_PROPERTIES,
        QuaneVel_NodeProperties = PW_FRM_PROPERTIES,
        about = PW_FRM_ABOUT,
        UserInterfaceType_AboutControl = PW_FRM_ABOUT,
        Options = PW_FRM_OPTIONS,
        GenericPrint = PW_FRM_PRINT,
        VBReport = PW_FRM_PRINT,
        PWUI_MdiChild_PrintSupport = PW_FRM_PRINT,
        // The default window of a node's parameter view is its edit window ("with no edit UI
        // there is no standard window to load").
        Standard = PW_FRM_EDIT,
        WINDOW_INTERN = PW_FRM_EDIT,
        // The topology scan opens its settings under these names and serves them as its options
        // window.
        TopologyScanOptionsUserinterface = PW_FRM_OPTIONS,
        AddInSetting = PW_FRM_OPTIONS,
        PWTopologyScan_SettingsWindow = PW_FRM_OPTIONS,

        // Types whose value the code does not show get values of their own.
        undefined = PW_FRM_PRINT + 1,
        None,
        Unknown,
        Userinterface,
        TopologyScanUserinterface,
        MainWindow,
        File,
        HelpMain,
        WinForms,
        WinFormSplash,
        AddinUI,
        Symbol,
        SubControl,
        PackageUi,
        NonModalProgress,
        utShowProgresBar,
        utWindowFormKontainer,
        TWB_xWindow_Add,
        NOTDEFINED = undefined
    }
}
