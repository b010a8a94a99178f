namespace PWID.Enumerations
{
    /// <summary>
    /// Kind of object a descriptor represents. Menu items report ID_MENUITEM.
    /// </summary>
    public enum QuaneVelEnumObjectTyp
    {
        ID_OTHERS,
        ID_SOLRIREL,
        ID_PWPO,
        ID_PWDB,
        ID_PWUA,
        ID_PWADDIN,
        ID_PWDO,
        ID_PWPROJECTNODE,
        ID_PWCATALOGUENODE,
        ID_PWUSERINTERFACE,
        ID_PWWINDOW,
        ID_PLANTVIEWNODE,
        ID_PERSISTENTDATA,
        ID_UILAYOUT,
        ID_MENUITEM,
        ID_UPDATEMANAGER_PWCATALOGUENODE,

        // The same values under the names the callers use.
        QUANEVEL_OBJECT_UNKNOWN = ID_OTHERS,
        Database = ID_PWDB,
        SpecialProgram = ID_PWUA,
        SupportDevice = ID_PWDO,
        ProjectNode = ID_PWPROJECTNODE,
        Project = ID_PWPROJECTNODE,
        ProjectDevice = ID_PWPROJECTNODE,
        enProject = ID_PWPROJECTNODE,
        catnod = ID_PWCATALOGUENODE,
        Window = ID_PWWINDOW,
        Plant = ID_PLANTVIEWNODE,
        enNode = ID_PLANTVIEWNODE,
        ObjectTyp_CatalogueNode = ID_UPDATEMANAGER_PWCATALOGUENODE,
        Dtm = ID_UPDATEMANAGER_PWCATALOGUENODE,
        // Each component reports its own kind: the UI kernel clsPWPO says Kernel, the kernel
        // clsSOLRIREL says otCatalogNamespace.
        Kernel = ID_PWPO,
        otCatalogNamespace = ID_SOLRIREL,

        // Names whose value the code does not show; they get values of their own.
        COMPONENT_PWBASE = ID_UPDATEMANAGER_PWCATALOGUENODE + 1,
        DEVICE,
        ErrorUserinterface,
        GUI,
        Utility,
        frmMaintenanceProperty,
        Device = DEVICE,
    }
}
