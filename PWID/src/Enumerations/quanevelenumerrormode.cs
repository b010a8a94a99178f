namespace PWID.Enumerations
{
    /// <summary>
    /// How errors are handled: reported verbosely, thrown, or forced past.
    /// </summary>
    public enum QuaneVelEnumErrorMode
    {
        ID_VERBOSE,
        ID_THROW,
        ID_FORCE,

        // The same values under the names the callers use.
        Ask = ID_VERBOSE,
        ThrowException = ID_THROW,
        Break = ID_THROW,
        Ignorce = ID_FORCE,
        // The kernel's project actions called without an error mode use ThrowException.
        Default = ID_THROW
    }
}
