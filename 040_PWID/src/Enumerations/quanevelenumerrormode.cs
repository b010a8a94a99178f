namespace PWID.Enumerations
{
    /// <summary>
    /// How errors are handled: reported verbosely, thrown, or forced past.
    /// </summary>
    public enum QuaneVelEnumErrorMode
    {
        ID_VERBOSE,
        ID_THROW,
        ID_FORCE
    }
}
