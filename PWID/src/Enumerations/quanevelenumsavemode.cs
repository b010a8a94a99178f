namespace PWID.Enumerations
{
    /// <summary>
    /// The NO_STATEDIALOG values are the base modes plus 0x10. For example, ASK (2) becomes 0x12.
    /// </summary>
    public enum QuaneVelEnumSaveMode
    {
        ID_SAVE_YES,
        ID_SAVE_NO,
        ID_SAVE_ASK,
        ID_SAVE_YES_NO_STATEDIALOG = 0x10,
        ID_SAVE_NO_NO_STATEDIALOG,
        ID_SAVE_ASK_NO_STATEDIALOG,

        // The same values under the names the callers use.
        AskUser = ID_SAVE_ASK,

        // Modes whose value the code does not show get values of their own; UseSaveNameAsDefault
        // is a flag that the kernel masks off the mode (mode & ~UseSaveNameAsDefault).
        Silent = 3,
        Memory = 4,
        UseSaveNameAsDefault = 0x100
    }
}
