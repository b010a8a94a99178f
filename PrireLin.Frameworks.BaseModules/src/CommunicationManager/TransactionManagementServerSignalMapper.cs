using System.Collections.Generic;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

using BrinoLin.Services.Implementation;


using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

using PrireLin.Infrastructure.CoRoutineStatemachine;

using PrireLin.Services;
using PrireLin.Services.Application.Communication;

namespace PrireLin.Frameworks.BaseModules.CommunicationManager
{
    #region TransactionManagementServerSignalMapper class
    /// <summary>
    /// Turns transaction and connection requests into events on a PassiveStateMachine. Every
    /// request is queued with its own SequenceContext in the configured domain, so requests run
    /// serialized in that domain instead of on the caller's thread.
    /// </summary>
    internal class TransactionManagementServerSignalMapper : ServiceBase, ITransactionManagementServer
    {
        protected PassiveStateMachine _target;
        protected string _sequenceDomain;
        private ITransactionManagementClient _client;
        private int _eventIdExecuteTransaction;
        private int _eventIdOpenConnection;
        private int _eventIdCloseConnection;
        private int _eventIdAbortConnection;

        /// <summary>
        /// Event ids are chosen by the owner and must match the events the state machine defines;
        /// they are not checked here.
        /// </summary>
        public TransactionManagementServerSignalMapper(PassiveStateMachine target, string sequenceDomain, 
            ITransactionManagementClient client,
            int eventIdExecuteTransaction,
            int eventIdOpenConnection,
            int eventIdCloseConnection,
            int eventIdAbortConnection)
        {
            _target = target;
            _sequenceDomain = sequenceDomain;
            _client = client;
            _eventIdExecuteTransaction = eventIdExecuteTransaction;
            _eventIdOpenConnection = eventIdOpenConnection;
            _eventIdCloseConnection = eventIdCloseConnection;
            _eventIdAbortConnection = eventIdAbortConnection;
        }



        #region ITransactionManagementServer Members

        /// <summary>
        /// Executes a bunch of transactional requests in the given order.
        /// The order of the responses equals the order of the requests and finally the 
        /// return status provides the result of the whole bunch of requests.
        /// </summary>
        void ITransactionManagementServer.ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] transactions)
        {
            DbC.RequireParameterNotNull(this, handle);

            // Event arguments go in a fixed order: requestId, client, handle, lockReference,
            // transactions. State machine handlers depend on this order. The client is the one
            // given at construction; no per-call client is passed in.
            _target.Sequence_SendAndExecute( new SequenceContext(_sequenceDomain), _eventIdExecuteTransaction, requestId, _client, handle, lockReference, transactions );
        }

        /// <summary>
        /// Locks a specified connection (to be implemented only if a lock/unlock mechanism is needed.
        /// </summary>
        void ITransactionManagementServer.LockConnectionRequest(int requestId, ConnectionHandle handle)
        {
            // Locking is not supported; any call fails the contract check.
            DbC.Fail(this, "Not implemented");
        }

        /// <summary>
        /// Removes the lock from a specified connection (s.a. LockConnectionRequest)
        /// </summary>
        void ITransactionManagementServer.UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference)
        {
            DbC.Fail(this, "Not implemented");
        }

        #endregion

        #region ICommunicationManagementServer Members

        /// <summary>
        /// Abort a connection
        /// </summary>
        void ICommunicationManagementServer.AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            DbC.RequireParameterNotNull(this, handle);

            // Abort and close use the same argument order: requestId, client, handle, parameters.
            _target.Sequence_SendAndExecute( new SequenceContext(_sequenceDomain), _eventIdAbortConnection, requestId, _client, handle, parameters );
        }


        /// <summary>
        /// Close a connection
        /// </summary>
        void ICommunicationManagementServer.CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            DbC.RequireParameterNotNull(this, handle);

            _target.Sequence_SendAndExecute( new SequenceContext(_sequenceDomain), _eventIdCloseConnection, requestId, _client, handle, parameters );
        }


        /// <summary>
        /// Open the communication port to the device
        /// </summary>
        void ICommunicationManagementServer.OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            // No handle exists before a connection is opened, so there is no null check.
            // clientReference and connectionName take the handle's place in the arguments.
            _target.Sequence_SendAndExecute( new SequenceContext(_sequenceDomain), _eventIdOpenConnection, requestId, _client, clientReference, connectionName, parameters );
        }

        #endregion
    }
    #endregion // TransactionManagementServerSignalMapper class


    #region DeviceModelCommunicationServerSignalMapper class
    /// <summary>
    /// Extends the transaction mapper with device parameter requests. Inherited transaction and
    /// connection requests are also sent to the same state machine and domain.
    /// </summary>
    internal class DeviceModelCommunicationServerSignalMapper : TransactionManagementServerSignalMapper, IDeviceModelCommunicationServer
    {
        /// <summary>
        /// This field hides the base _client. Device model requests send this typed reference;
        /// inherited requests send the base one. Both are set from the same constructor argument.
        /// </summary>
        private readonly IDeviceModelCommunicationClient _client;
        private readonly int _eventIdWriteDeviceParameters;
        private readonly int _eventIdReadDeviceParameters;
        private readonly int _eventIdGetConnectionState;

        public DeviceModelCommunicationServerSignalMapper(
            PassiveStateMachine target, 
            string sequenceDomain, 
            IDeviceModelCommunicationClient client,
            int eventIdExecuteTransaction,
            int eventIdOpenConnection,
            int eventIdCloseConnection,
            int eventIdAbortConnection,
            int eventIdReadDeviceParameters,
            int eventIdWriteDeviceParameters,
            int eventIdGetConnectionState)
            :base(target, sequenceDomain, client,
            eventIdExecuteTransaction,
            eventIdOpenConnection,
            eventIdCloseConnection,
            eventIdAbortConnection)

        {
            // Repeats what the base constructor already assigned; these values are the same ones
            // passed to the base.
            _target = target;
            _sequenceDomain = sequenceDomain;
            _client = client;
            _eventIdReadDeviceParameters = eventIdReadDeviceParameters;
            _eventIdWriteDeviceParameters = eventIdWriteDeviceParameters;
            _eventIdGetConnectionState = eventIdGetConnectionState;
        }

        #region IDeviceModelCommunicationServer Members

        /// <summary>
        /// Reads out the requested device parameters from the device. Returns an array of device parameters with the according values.
        /// </summary>
        /// <param name="requestId">Arbitrary id of the request in the name of the client.</param>
        /// <param name="handle">Reference to an existing connection.</param>
        /// <param name="clientRef">Id for the caller</param>
        /// <param name="deviceParameters">List of device parameter descriptions containing the descriptions of the parameters to read.</param>
        void IDeviceModelCommunicationServer.ReadDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] deviceParameters)
        {
            DbC.RequireParameterNotNull(this, handle);
            
            // Read and write share the layout requestId, client, handle, clientRef, parameters;
            // the event id alone tells them apart.
            _target.Sequence_SendAndExecute( new SequenceContext(_sequenceDomain), _eventIdReadDeviceParameters, requestId, _client, handle, clientRef, deviceParameters );
        }

        /// <summary>
        /// Writes all parameters of the list and returns their write status.
        /// </summary>
        /// <param name="requestId">Arbitrary id of the request in the name of the client.</param>
        /// <param name="handle">Reference to an existing connection.</param>
        /// <param name="clientRef">Id for the caller</param>
        /// <param name="deviceParameters">List of device parameter descriptions containing the descriptions of the parameters to write.</param>
        void IDeviceModelCommunicationServer.WriteDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] deviceParameters)
        {
            DbC.RequireParameterNotNull(this, handle);

            _target.Sequence_SendAndExecute( new SequenceContext(_sequenceDomain), _eventIdWriteDeviceParameters, requestId, _client, handle, clientRef, deviceParameters );
        }

        /// <summary>
        /// Returns the current state of the connection
        /// </summary>
        void IDeviceModelCommunicationServer.GetConnectionStateRequest(int requestId, ConnectionHandle handle)
        {
            DbC.RequireParameterNotNull(this, handle);

            // The connection state request carries only requestId, client and handle.
            _target.Sequence_SendAndExecute( new SequenceContext(_sequenceDomain), _eventIdGetConnectionState, requestId, _client, handle );
        }
        #endregion
    }
    #endregion // DeviceModelCommunicationServerSignalMapper class
}
