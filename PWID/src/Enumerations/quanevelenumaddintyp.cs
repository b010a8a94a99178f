namespace PWID.Enumerations
{
    /// <summary>
    /// The kind of add-in: general, project-bound or catalogue-bound.
    /// </summary>
    public enum QuaneVelEnumAddinTyp
    {
        ID_ADDIN_GENERAL,
        ID_ADDIN_PROJECT,
        ID_ADDIN_CATALOGUE,

        // The same values under the names the callers use.
        ADDINTYP_PLAIN = ID_ADDIN_GENERAL,
        ADDINTYP_PROJECTNODE = ID_ADDIN_PROJECT
    }
}
