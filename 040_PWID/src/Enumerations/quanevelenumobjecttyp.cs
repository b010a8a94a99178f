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
    }
}
