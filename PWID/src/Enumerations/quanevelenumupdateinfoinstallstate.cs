namespace PWID.Enumerations
{
    /// <summary>
    /// How the installed version compares to an update.
    /// </summary>
    public enum QuaneVelEnumUpdateInfoInstallState
    {
        ID_UNKNOWN,
        ID_NOT_INSTALLED,
        ID_OLDER_VERSION_INSTALLED,
        ID_SAME_VERSION_INSTALLED,
        ID_NEWER_VERSION_INSTALLED,

        // The same values under the names the callers use.
        ID_INSTALLED = ID_SAME_VERSION_INSTALLED,
        ID_NEW_VERSION_AVAILABLE = ID_OLDER_VERSION_INSTALLED,

        // States whose value the code does not show get values of their own.
        ID_ERROR = ID_NEWER_VERSION_INSTALLED + 1,
        Never,
        UserDependent
    }
}
