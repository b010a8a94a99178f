namespace PWID.Enumerations
{
    /// <summary>
    /// Possible classification types on QuaneVel-Update-Objects
    /// </summary>
    public enum QuaneVelEnumUpdateInfoType
    {
        ID_OTHER,
        ID_MANUFACTURER,
        ID_DTM,

        // The same values under the names the callers use.
        InfoOther = ID_OTHER,
        QUANEVELDEVICETYPENODE = ID_DTM,

        // Types whose value the code does not show get values of their own (the update list
        // labels InfoManufacturer "DTM" and InfoProductOwner "Vendor", so neither name settles
        // on ID_MANUFACTURER or ID_DTM).
        ID_SYSTEM_FILE = ID_DTM + 1,
        InfoManufacturer,
        InfoProductOwner,
        QuaneVelUpdateInfo
    }
}
