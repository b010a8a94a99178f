namespace BrinoLin.Services.Application.UserInteraction.MessagingService
{
    /// <summary>
    /// The icon of an input dialog.
    /// </summary>
    public enum InputDialogIcon
    {
        None,
        Information,
        Warning,
        Error,
        Question
    }
}
