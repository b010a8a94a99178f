using System;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation {
	/// <summary>
	/// Base class for implementing a CoDIA device model communication service.
	/// </summary>
	public abstract partial class DMCommMasterServer : IDeviceModelCommunicationMultiClientServer,
                                                       ITransactionManagementMasterServer,
                                                       ICommunicationManagementMasterServer,
                                                       IDeviceParameterMonitoringMultiClientServer,
                                                       IFilteringClientProxy,
                                                       IDisposable,
                                                       IInstanceInfo
	{
        /// <summary>
        /// Callback delegate that is called whenever a communications is aborted
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="parameters">Abort parameters</param>
        public delegate void OnAbortConnectionDelegate(ConnectionHandle handle, AbortResponseParameters parameters);

		#region implementation
        /// <summary>
        /// Used to remember the transaction request and the associated
        /// request id. The request is given to the individual derived
        /// device model communication service (the subclasses of
        /// DMCommMasterServer) while the request id is sent to the
        /// client to use as an identifier (used for matching transaction
        /// responses to transaction requests).
        /// </summary>
		protected class TransactionRequestResponsePacket
		{
            /// <summary>
            /// Transaction requests to be passed to the communication service
            /// </summary>
            public readonly TransactionRequestBase[] TransactionRequests;
            /// <summary>
            /// The request identifier
            /// </summary>
            public readonly int RequestIdentifier;

			/// <summary>
			/// Set once by ResponseReceived; null until then, so callers check Finished before
			/// reading them.
			/// </summary>
			private TransactionResponseBase[] _transactionResponses;
			private CoDIAException            _result;
			private bool                      _finished;

            /// <summary>
            /// Transaction responses from the communication service
            /// </summary>
			public TransactionResponseBase[] TransactionResponses
			{
				// Null until ResponseReceived has run; the array is handed out as is, not copied.
				get { return _transactionResponses; }
			}
            /// <summary>
            /// Result from the communication service (if not null the transactions
            /// could not be executed because of transport/communication errors)
            /// </summary>
			public CoDIAException Result
			{
				// Stays null on success; a non-null value means the transport failed and
				// TransactionResponses may not be usable.
				get { return _result; }
			}
            /// <summary>
            /// Returns true if the transactions were executed
            /// </summary>
			public bool Finished
			{
				// Becomes true only inside ResponseReceived and never goes back to false, so a
				// packet is single-use.
				get { return _finished; }
			}

            /// <summary>
            /// Create a packet for request and response exchange
            /// </summary>
            /// <param name="transactionRequests">transaction requests from the client</param>
            /// <param name="requestIdentifier">The request identifier</param>
            public TransactionRequestResponsePacket(TransactionRequestBase[] transactionRequests,
                                                    int requestIdentifier)
			{
				// The array is stored by reference; changing it afterwards changes what the
				// service sees.
				TransactionRequests = transactionRequests;
				RequestIdentifier   = requestIdentifier;
			}

            /// <summary>
            /// Assigns a response to a request
            /// </summary>
            /// <param name="result">transaction request result</param>
            /// <param name="transactionResponses">transaction responses</param>
			public void ResponseReceived(CoDIAException result,
				TransactionResponseBase[] transactionResponses)
			{
				// Guards against a second response for the same request. A first call with a null
				// response array leaves the field null, so this check would not catch a repeat in
				// that case.
				DbC.Assert(this,_transactionResponses==null,"_transactionResponses already set");
				_result               = result;
				_transactionResponses = transactionResponses;
				// Set last, after result and responses, so a reader that sees Finished also finds
				// the other two fields assigned on the same thread.
				_finished             = true;
			}
		}

        /// <summary>
        /// ProcessResponseResult is used internally to be able to transfer
        /// CoDIAExceptions from the execution context (the thread executing
        /// the transaction responses callback function) to an own thread.
        /// </summary>
		private class ProcessResponseResult : AsyncResult
		{
			/// <summary>
			/// The request id is passed as the async state so the exception can be matched back to
			/// its request on the other thread.
			/// </summary>
			public ProcessResponseResult(int requestId, CoDIAException result)
				: base(requestId, result)
			{}
		}
		#endregion
    }
} // end namespace
