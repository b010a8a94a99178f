namespace BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService
{
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.UserInteraction.MessagingService;
    using System.Windows.Forms;

    /// <summary>
    /// Implementation of the messaging service. <br/>
    /// A message must be determined outside a module. Mostly by a service, which is part of the core. 
    /// Such a service must create a <see cref="MessagingClientData.ShowInputDialogResponse"/> or 
    /// <see cref="MessagingClientData.ShowErrorMessageResponse"/>object. The message is given
    /// within the constructor of the object.
    /// </summary>
    public sealed class MessagingClient : StimulusServiceBase, IMessagingClient
    {
        #region IMessagingServerClient Members
        /// <summary>
        /// Completes the waiting sequence identified by requestId with the button the user chose,
        /// then signals that this stimulus is handled.
        /// </summary>
        public void ShowInputDialogResponse(int requestId, CoDIAException result, InputDialogButton messageBoxButton)
        {
            LogTrace.Method.Enter(this, "ShowInputDialogResponse", requestId, result, messageBoxButton);

            var response = new MessagingClientData.ShowInputDialogResponse(requestId, result, messageBoxButton);
            // The response must be delivered before StimulusFinished, so the waiting sequence sees
            // it when the clock advances.
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }
        #endregion

        #region IMessagingServerClient Members
        /// <summary>
        /// Delivers the outcome of an error message display to the sequence waiting on requestId.
        /// </summary>
        public void ShowErrorMessageResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "ShowErrorMessageResponse", requestId, result);

            var response = new MessagingClientData.ShowErrorMessageResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }
        #endregion
    }
}
