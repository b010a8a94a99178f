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
        QUANEVELDEVICETYPENODE = ID_DTM
    }
}
