namespace PWDCWPF.Classes.States
{
    /// <summary>
    /// result of an initialization
    /// </summary>
    public enum enumInitializeSuccess
    {
        /// <summary>
        /// Failed is 0, the default value, so an unset result reads as Failed.
        /// </summary>
        Failed = 0,
        SuccessStateChanged = 1,
        Success = 2,
        InProgress = 3
    }
}
