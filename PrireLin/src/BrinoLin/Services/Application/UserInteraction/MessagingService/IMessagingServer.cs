using BrinoLin.BasicDataTypes;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.UserInteraction.MessagingService
{
    /// <summary>
    /// Server side of the messaging service: shows messages and dialogs to the user. Answers go to
    /// <see cref="IMessagingClient"/> under the request id once the user closed the message.
    /// </summary>
    public interface IMessagingServer : IAbstractServer
    {
        /// <summary>
        /// Shows an error message; answered by <see cref="IMessagingClient.ShowErrorMessageResponse"/>.
        /// </summary>
        void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description);

        /// <summary>
        /// Shows a dialog with the given icon and buttons; answered by
        /// <see cref="IMessagingClient.ShowInputDialogResponse"/> with the button the user chose.
        /// </summary>
        void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton);
    }
}
