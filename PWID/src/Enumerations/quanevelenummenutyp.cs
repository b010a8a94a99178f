namespace PWID.Enumerations
{
    /// <summary>
    /// Values are set explicitly out of order. DEVICE_MAIN is implicitly 6 and 7 to 9 are unused,
    /// so keep the numbers when adding entries.
    /// </summary>
    public enum QuaneVelEnumMenuTyp
    {
        ID_MENU_FILE,
        ID_MENU_VIEW,
        ID_MENU_DEVICE,
        ID_MENU_PROJECT,
        ID_MENU_EXTRAS,
        ID_MENU_HELP,
        ID_MENU_DEVICE_MAIN,
        ID_MENU_DEVICE_ADDITIONAL = 11,
        ID_MENU_DEVICE_PRINT = 12,
        ID_TOOLBAR_PROJECT = 22,
        ID_TOOLBAR_DEVICE = 10,
        ID_TOOLBAR_VIEW = 23,
        ID_TOOLBAR_SPECIFIC = 21,
        ID_MENU_EPA = 24,
        ID_MENU_DIAGNOSIS = 25,
        ID_MENU_DEVICECATALOGUE_ADMIN = 26,

        // The same values under the names the callers use.
        MenuPWDevice = ID_MENU_DEVICE,
        Project = ID_MENU_PROJECT,
        Extras = ID_MENU_EXTRAS,
        PWID_MENU_ADVANCED = ID_MENU_DEVICE_ADDITIONAL,
        AdminDevicesCatalog = ID_MENU_DEVICECATALOGUE_ADMIN,
        // The frame asks add-ins for their device catalogue entries with AdminDevicesCatalog.
        IsInDeviceCatalogue = ID_MENU_DEVICECATALOGUE_ADMIN,

        // Menus whose value the code does not show get values of their own.
        BaseTreeView = 27,
        StartProject = 28,
        PWID_MENU_DEVICE_PARAMETER_CHANGE = 29
    }
}
