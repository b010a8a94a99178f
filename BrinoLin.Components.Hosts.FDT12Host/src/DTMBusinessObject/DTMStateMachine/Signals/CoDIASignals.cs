
/*
 * Defines the host's CoDIA signals as static AsyncHostSignal instances, nested by port and then by
 * service. Each is built from a call name and the port class that owns it. Other code reaches a
 * signal by its full path and uses its Request and Response event ids, as the communication
 * manager's state machine does for ParentCommunicationPort and MainPort. One notification is used
 * directly as an event id, so an AsyncHostSignal converts implicitly to int. Each nested class
 * builds its fields no later than their first access, in the order they are written, and nothing
 * in this file assigns them again.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    /// <summary>
    /// Signal definitions grouped by port and service. The Type argument records the owning port,
    /// and the name identifies the call.
    /// </summary>
    internal static class CoDIASignals
    {
        /// <summary>
        /// Names repeat across ports, so a signal is identified by name together with port.
        /// ExecuteTransactions here is a different instance from MainPort's.
        /// </summary>
        internal static class ParentCommunicationPort
        {
            /// <summary>
            /// The Request ids of OpenConnection, CloseConnection, ExecuteTransactions,
            /// AbortConnection, ProtectConnection and UnprotectConnection are the ones the
            /// communication manager's state machine queues before NormalOperation and then
            /// handles. The first four go to a different action for a communication DTM than for a
            /// device or gateway DTM.
            /// </summary>
            internal static class CommunicationManagementService
            {
                /// <summary>
                /// These fields are static but not readonly. Code compares signals by reference, so
                /// reassigning one would break those checks.
                /// </summary>
                internal static AsyncHostSignal ExecuteTransactions = new HostCoDIASignal("ExecuteTransactions", typeof(ParentCommunicationPort));

                /// <summary>
                /// LockConnection, UnlockConnection and the notifications below also pass
                /// typeof(ParentCommunicationPort). The service class is never recorded, so every
                /// name must stay unique within a port across all of its services.
                /// </summary>
                internal static AsyncHostSignal LockConnection = new HostCoDIASignal("LockConnection", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal UnlockConnection = new HostCoDIASignal("UnlockConnection", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal AbortConnection = new HostCoDIASignal("AbortConnection", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal CloseConnection = new HostCoDIASignal("CloseConnection", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal ProtectConnection = new HostCoDIASignal("ProtectConnection", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal UnprotectConnection = new HostCoDIASignal("UnprotectConnection", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal OpenConnection = new HostCoDIASignal("OpenConnection", typeof(ParentCommunicationPort));

                /// <summary>
                /// Notifications are AsyncHostSignal instances like the requests, so each has its
                /// own Request and Response ids.
                /// </summary>
                internal static AsyncHostSignal LockStateChangedNotification = new HostCoDIASignal("LockStateChangedNotification", typeof(ParentCommunicationPort));

                /// <summary>
                /// This is a different object from
                /// MainPort.CommunicationManagementService.ConnectionAbortedNotification, which the
                /// state machine uses directly as an event id. The two carry different port types.
                /// </summary>
                internal static AsyncHostSignal ConnectionAbortedNotification = new HostCoDIASignal("ConnectionAbortedNotification", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal ConnectionClosingNotification = new HostCoDIASignal("ConnectionClosingNotification", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal CommunicationEnabledNotification = new HostCoDIASignal("CommunicationEnabledNotification", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal CommunicationDisabledNotification = new HostCoDIASignal("CommunicationDisabledNotification", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal ProtectedStateChangedNotification = new HostCoDIASignal("ProtectedStateChangedNotification", typeof(ParentCommunicationPort));
            }

            /// <summary>
            /// These four names on ParentCommunicationPort are separate from MainPort's
            /// ConnectRequest, DisconnectRequest, TransactionRequest and Abort. The communication
            /// manager's state machine registers the FDTSignals events of these names, not these
            /// fields.
            /// </summary>
            internal static class FdtCommunicationTranslationService
            {
                internal static AsyncHostSignal OnConnectResponse = new HostCoDIASignal("OnConnectResponse", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal OnDisconnectResponse = new HostCoDIASignal("OnDisconnectResponse", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal OnTransactionResponse = new HostCoDIASignal("OnTransactionResponse", typeof(ParentCommunicationPort));

                internal static AsyncHostSignal OnAbort = new HostCoDIASignal("OnAbort", typeof(ParentCommunicationPort));

            }


        }
        /// <summary>
        /// The connector compares the Response of MainPort signals such as Abort and
        /// ExecuteTransactions by reference, so these instances must stay unique.
        /// </summary>
        internal static class MainPort
        {

            /// <summary>
            /// This service has a namesake under FDTParametersPort that holds only
            /// PublishNotification. The two PublishNotification fields are separate objects, told
            /// apart only by their port type.
            /// </summary>
            internal static class BaseSubscriptionService
            {
                internal static AsyncHostSignal PublishNotification = new HostCoDIASignal("PublishNotification", typeof(MainPort));

                internal static AsyncHostSignal Publish = new HostCoDIASignal("Publish", typeof(MainPort));

                internal static AsyncHostSignal Subscribe = new HostCoDIASignal("Subscribe", typeof(MainPort));

                internal static AsyncHostSignal Unsubscribe = new HostCoDIASignal("Unsubscribe", typeof(MainPort));

            }

            /// <summary>
            /// Five of ParentCommunicationPort's names recur here, each as a new object with
            /// typeof(MainPort). ExecuteTransactions.Response from this class continues a running
            /// sequence in every state of the communication manager.
            /// </summary>
            internal static class CommunicationManagementService
            {
                internal static AsyncHostSignal ExecuteTransactions = new HostCoDIASignal("ExecuteTransactions", typeof(MainPort));

                internal static AsyncHostSignal AbortConnection = new HostCoDIASignal("AbortConnection", typeof(MainPort));

                internal static AsyncHostSignal CloseConnection = new HostCoDIASignal("CloseConnection", typeof(MainPort));

                internal static AsyncHostSignal OpenConnection = new HostCoDIASignal("OpenConnection", typeof(MainPort));

                /// <summary>
                /// The communication manager uses this field without .Request, both in its
                /// pre-activation queue and in NormalOperation, so the signal's own int value is
                /// the event id.
                /// </summary>
                internal static AsyncHostSignal ConnectionAbortedNotification = new HostCoDIASignal("ConnectionAbortedNotification", typeof(MainPort));

            }

            /// <summary>
            /// Abort's response is excluded from sequence continuation in
            /// CommunicationManagerConnector.
            /// </summary>
            internal static class FdtCommunicationTranslationService
            {
                internal static AsyncHostSignal ConnectRequest = new HostCoDIASignal("ConnectRequest", typeof(MainPort));

                internal static AsyncHostSignal DisconnectRequest = new HostCoDIASignal("DisconnectRequest", typeof(MainPort));

                internal static AsyncHostSignal TransactionRequest = new HostCoDIASignal("TransactionRequest", typeof(MainPort));

                /// <summary>
                /// In the communication manager's state machine, Abort.Response from this field
                /// reaches ContinueSequence from any state.
                /// </summary>
                internal static AsyncHostSignal Abort = new HostCoDIASignal("Abort", typeof(MainPort));

            }

            /// <summary>
            /// Both fields here use typeof(MainPort). FunctionExecutionPort and the two
            /// UploadDownloadService classes declare same-named signals of their own, so pick the
            /// field by its full path.
            /// </summary>
            internal static class FunctionExecutionService
            {
                internal static AsyncHostSignal FunctionFinishedNotification = new HostCoDIASignal("FunctionFinishedNotification", typeof(MainPort));

                internal static AsyncHostSignal ProgressNotification = new HostCoDIASignal("ProgressNotification", typeof(MainPort));
            }
            /// <summary>
            /// These are the child topology events of MainPort. The separate calls that create,
            /// delete or list child DTMs sit under FDTTopologyManagementPort.
            /// </summary>
            internal static class TopologyEventsService
            {
                /// <summary>
                /// The field name and the name string are both spelled AddChilDtm. Change them
                /// together, since the string is what the signal is built with.
                /// </summary>
                internal static AsyncHostSignal AddChilDtm = new HostCoDIASignal("AddChilDtm", typeof(MainPort));

                internal static AsyncHostSignal ChildDtmParametersChanged = new HostCoDIASignal("ChildDtmParametersChanged", typeof(MainPort));

                internal static AsyncHostSignal RemoveChildDtm = new HostCoDIASignal("RemoveChildDtm", typeof(MainPort));

                internal static AsyncHostSignal ValidateAddChildDtm = new HostCoDIASignal("ValidateAddChildDtm", typeof(MainPort));

                internal static AsyncHostSignal ValidateRemoveChildDtm = new HostCoDIASignal("ValidateRemoveChildDtm", typeof(MainPort));

            }
            /// <summary>
            /// These are two calls with the same stem, one with the Async prefix. The similarly
            /// named pair ExecuteDirect and AsyncExecuteDirect is a separate set of objects under
            /// FDTTopologyManagementPort.DtmAccessService.
            /// </summary>
            internal static class DirectExecutionService
            {
                internal static AsyncHostSignal AsyncExecuteIncomingCall = new HostCoDIASignal("AsyncExecuteIncomingCall", typeof(MainPort));

                internal static AsyncHostSignal ExecuteIncomingCall = new HostCoDIASignal("ExecuteIncomingCall", typeof(MainPort));
            }
            /// <summary>
            /// None of these six names appears elsewhere in CoDIASignals, so each can be found by
            /// name alone within the class.
            /// </summary>
            internal static class DataAccessService
            {
                internal static AsyncHostSignal Commit = new HostCoDIASignal("Commit", typeof(MainPort));

                internal static AsyncHostSignal Freeze = new HostCoDIASignal("Freeze", typeof(MainPort));

                internal static AsyncHostSignal ReadDataObjects = new HostCoDIASignal("ReadDataObjects", typeof(MainPort));

                internal static AsyncHostSignal Rollback = new HostCoDIASignal("Rollback", typeof(MainPort));

                internal static AsyncHostSignal SetAccessMode = new HostCoDIASignal("SetAccessMode", typeof(MainPort));

                internal static AsyncHostSignal WriteDataObjects = new HostCoDIASignal("WriteDataObjects", typeof(MainPort));
            }


        }
        /// <summary>
        /// CreateProgress, UpdateProgress and CloseProgress are separate signals. Their order is
        /// left to the state machine.
        /// </summary>
        internal static class ProgressInformationPort
        {
            /// <summary>
            /// This is the only service of this port. All three fields pass
            /// typeof(ProgressInformationPort), so they differ only by name.
            /// </summary>
            internal static class ProgressInformationService
            {
                internal static AsyncHostSignal CreateProgress = new HostCoDIASignal("CreateProgress", typeof(ProgressInformationPort));

                internal static AsyncHostSignal UpdateProgress = new HostCoDIASignal("UpdateProgress", typeof(ProgressInformationPort));

                internal static AsyncHostSignal CloseProgress = new HostCoDIASignal("CloseProgress", typeof(ProgressInformationPort));

            }
        }

        /// <summary>
        /// This port's names overlap other ports heavily. LockDataset, UnlockDataset and the upload
        /// and download notifications recur in MessagingPort, Cancel recurs in
        /// FunctionExecutionPort, and PublishNotification recurs in MainPort.
        /// </summary>
        internal static class FDTParametersPort
        {

            internal static class DataSynchronizationService
            {
                internal static AsyncHostSignal LockDataset = new HostCoDIASignal("LockDataset", typeof(FDTParametersPort));

                internal static AsyncHostSignal UnlockDataset = new HostCoDIASignal("UnlockDataset", typeof(FDTParametersPort));
            }
            /// <summary>
            /// Unlike MessagingPort.UploadDownloadService, this service also has StartUpload,
            /// StartDownload and Cancel, so the two services are not interchangeable.
            /// </summary>
            internal static class UploadDownloadService
            {
                internal static AsyncHostSignal DownloadFinishedNotification = new HostCoDIASignal("DownloadFinishedNotification", typeof(FDTParametersPort));

                internal static AsyncHostSignal UploadFinishedNotification = new HostCoDIASignal("UploadFinishedNotification", typeof(FDTParametersPort));

                internal static AsyncHostSignal ProgressNotification = new HostCoDIASignal("ProgressNotification", typeof(FDTParametersPort));

                internal static AsyncHostSignal StartUpload = new HostCoDIASignal("StartUpload", typeof(FDTParametersPort));

                internal static AsyncHostSignal StartDownload = new HostCoDIASignal("StartDownload", typeof(FDTParametersPort));

                internal static AsyncHostSignal Cancel = new HostCoDIASignal("Cancel", typeof(FDTParametersPort));
            }

            internal static class BaseSubscriptionService
            {
                internal static AsyncHostSignal PublishNotification = new HostCoDIASignal("PublishNotification", typeof(FDTParametersPort));

            }

        }
        /// <summary>
        /// Shares the FunctionFinishedNotification name with MainPort but is a distinct instance
        /// owned by FunctionExecutionPort.
        /// </summary>
        internal static class FunctionExecutionPort
        {
            /// <summary>
            /// Cancel here is a different object from
            /// FDTParametersPort.UploadDownloadService.Cancel. Code that tests for one by reference
            /// never matches the other.
            /// </summary>
            internal static class FunctionExecutionService
            {
                internal static AsyncHostSignal InvokeFunction = new HostCoDIASignal("InvokeFunction", typeof(FunctionExecutionPort));

                internal static AsyncHostSignal Cancel = new HostCoDIASignal("Cancel", typeof(FunctionExecutionPort));

                internal static AsyncHostSignal FunctionFinishedNotification = new HostCoDIASignal("FunctionFinishedNotification", typeof(FunctionExecutionPort));
            }

        }

        /// <summary>
        /// MessagingPort carries three services, and only MessagingService has names found nowhere
        /// else in the class.
        /// </summary>
        internal static class MessagingPort
        {
            internal static class MessagingService
            {
                internal static AsyncHostSignal ShowErrorMessage = new HostCoDIASignal("ShowErrorMessage", typeof(MessagingPort));

                internal static AsyncHostSignal ShowInputDialog = new HostCoDIASignal("ShowInputDialog", typeof(MessagingPort));
            }

            /// <summary>
            /// These are three of the six names of FDTParametersPort.UploadDownloadService,
            /// repeated as new objects owned by MessagingPort.
            /// </summary>
            internal static class UploadDownloadService
            {
                internal static AsyncHostSignal DownloadFinishedNotification = new HostCoDIASignal("DownloadFinishedNotification", typeof(MessagingPort));

                internal static AsyncHostSignal UploadFinishedNotification = new HostCoDIASignal("UploadFinishedNotification", typeof(MessagingPort));

                internal static AsyncHostSignal ProgressNotification = new HostCoDIASignal("ProgressNotification", typeof(MessagingPort));

            }

            /// <summary>
            /// These are the same two names as in FDTParametersPort.DataSynchronizationService.
            /// Only the port type passed to the constructor separates them.
            /// </summary>
            internal static class DataSynchronizationService
            {
                internal static AsyncHostSignal LockDataset = new HostCoDIASignal("LockDataset", typeof(MessagingPort));

                internal static AsyncHostSignal UnlockDataset = new HostCoDIASignal("UnlockDataset", typeof(MessagingPort));
            }

        }

        /// <summary>
        /// The names in both services here are unique within CoDIASignals. Both services record
        /// typeof(FDTTopologyManagementPort), so no name may be reused between them.
        /// </summary>
        internal static class FDTTopologyManagementPort
        {
            internal static class TopologyManagementService
            {
                internal static AsyncHostSignal CreateChildDtm = new HostCoDIASignal("CreateChildDtm", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal DeleteChildDtm = new HostCoDIASignal("DeleteChildDtm", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal GetChildDtms = new HostCoDIASignal("GetChildDtms", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal GetCurrentDtm = new HostCoDIASignal("GetCurrentDtm", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal GetDtmTypes = new HostCoDIASignal("GetDtmTypes", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal GetParentDtms = new HostCoDIASignal("GetParentDtms", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal OnScanResponse = new HostCoDIASignal("OnScanResponse", typeof(FDTTopologyManagementPort));
            }

            internal static class DtmAccessService
            {
                internal static AsyncHostSignal AllocateDtmInstance = new HostCoDIASignal("AllocateDtmInstance", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal GetDtmChannels = new HostCoDIASignal("GetDtmChannels", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal AsyncExecuteDirect = new HostCoDIASignal("AsyncExecuteDirect", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal ExecuteDirect = new HostCoDIASignal("ExecuteDirect", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal GetDtmParameters = new HostCoDIASignal("GetDtmParameters", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal ReleaseDtmInstance = new HostCoDIASignal("ReleaseDtmInstance", typeof(FDTTopologyManagementPort));

                internal static AsyncHostSignal SetDtmParameters = new HostCoDIASignal("SetDtmParameters", typeof(FDTTopologyManagementPort));
            }


        }
    }
}
