namespace BrinoLin.Services.Application.UserInteraction.MessagingService
{
    /// <summary>
    /// A button of an input dialog: the default button of a request and the answer of the user.
    /// Callers name the buttons both with and without the "Button" suffix; both names stand for
    /// the same value. <see cref="NoButton"/> means "no button" (no answer), the "No" button is
    /// <see cref="NoButton2"/>.
    /// </summary>
    public enum InputDialogButton
    {
        NoButton,
        OkButton,
        CancelButton,
        AbortButton,
        RetryButton,
        IgnoreButton,
        YesButton,
        NoButton2,

        /// <summary>
        /// Placeholder answer when no button could be determined.
        /// </summary>
        Option1,

        None = NoButton,
        Ok = OkButton,
        OK = OkButton,
        OKButton = OkButton,
        Cancel = CancelButton,
        Abort = AbortButton,
        Retry = RetryButton,
        Ignore = IgnoreButton,
        Yes = YesButton,
        No = NoButton2
    }
}
