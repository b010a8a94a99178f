namespace BrinoLin.Services.Application.UserInteraction.MessagingService
{
    /// <summary>
    /// The set of buttons an input dialog shows.
    /// </summary>
    public enum InputDialogButtons
    {
        Ok,
        OkCancel,
        AbortRetryIgnore,
        YesNoCancel,
        YesNo,
        RetryCancel,

        /// <summary>
        /// Second name of <see cref="Ok"/>.
        /// </summary>
        OK = Ok,

        /// <summary>
        /// Second name of <see cref="Ok"/>.
        /// </summary>
        OKButton = Ok
    }
}
