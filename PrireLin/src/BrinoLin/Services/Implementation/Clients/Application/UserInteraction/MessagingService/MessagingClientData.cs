namespace BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.Application.UserInteraction.MessagingService;

    /// <summary>
    /// This static class contains the data structures used by the <see cref="IMessagingClient"/>.
    /// <br/>
    /// A message must be determined outside a module. Mostly by a service, which is part of the core. 
    /// Such a service must create a <see cref="MessagingClientData.ShowInputDialogResponse"/> or 
    /// <see cref="MessagingClientData.ShowErrorMessageResponse"/>object. The message is given
    /// within the constructor of the object.'
    /// </summary>
    public static class MessagingClientData
    {
        #region Data structure for messaging service

        /// <summary>
        /// Type wich represents the response from a client of the messaging service.
        /// Partly set by the messaging service, partly set by the client, so for using this type see also
        /// <see cref="ServiceClientBaseData.SetResult"/>
        /// </summary>
        public sealed class ShowInputDialogResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Button the user pressed to close the input dialog.
            /// </summary>
            public readonly InputDialogButton MessageBoxButton;

            /// <summary>
            /// The requestId must be the one the waiting sequence is registered under, or
            /// ContinueSequence cannot match it.
            /// </summary>
            public ShowInputDialogResponse(
                int requestId,
                CoDIAException result,
                InputDialogButton messageBoxButton)
                : base(requestId, result)
            {
                MessageBoxButton = messageBoxButton;
            }
        }

        /// <summary>
        /// Type wich represents the response from a client of the messaging service.
        /// Partly set by the messaging service, partly set by the client, so for using this type see also
        /// <see cref="ServiceClientBaseData.SetResult"/>
        /// </summary>
        public sealed class ShowErrorMessageResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Carries only the request id and the result; no user choice is returned for an error
            /// message.
            /// </summary>
            public ShowErrorMessageResponse(int requestId, CoDIAException result)
                : base(requestId, result)
            {
            }
        }
        #endregion
    }
}
