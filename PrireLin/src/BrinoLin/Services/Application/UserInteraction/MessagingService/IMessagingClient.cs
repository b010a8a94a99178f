using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.UserInteraction.MessagingService
{
    /// <summary>
    /// Client side of the messaging service.
    /// </summary>
    public interface IMessagingClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IMessagingServer.ShowErrorMessageRequest"/>.
        /// </summary>
        void ShowErrorMessageResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IMessagingServer.ShowInputDialogRequest"/>: the button the user pressed.
        /// </summary>
        void ShowInputDialogResponse(int requestId, CoDIAException result, InputDialogButton messageBoxButton);
    }
}
