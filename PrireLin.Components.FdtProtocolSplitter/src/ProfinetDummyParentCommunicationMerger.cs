/*
 * Lets several clients share one connection, opened under the name "DummyParent", on the
 * transaction management server that the main port receives through its
 * "MergedDummyParentCommunication" connection. FdtProtocolSplitterMainPort fetches that master
 * during its service initialization. ProfinetDummyParentCommunicationMergerPort, when asked for
 * ITransactionManagementServer, wraps the master in a new DummyParentCommunicationMerger inside a
 * TransactionManagementServer, so the main port must be initialized first. The merger counts opens
 * in _openCounter: only the open made while the count is 0 and the close made at count 1 reach the
 * master, and other opens get the cached _handle. Every request runs as a resumable sequence: an
 * interface method binds a proxy and calls CoRoutine.ExecuteSequence, the proxy unpacks
 * SequenceParameters, and an Impl method does the work across one or two entries.
 */
#region Using directives
using System.Diagnostics;
using System;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;

using PrireLin;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Profinet;
#endregion

#region Source code
namespace PrireLin.Components.FdtProtocolSplitter
{
    #region Public Classes

    /// <summary>
    /// Offers ITransactionManagementServer to other modules, bound through
    /// ITransactionManagementClient. The port requires no services and holds no state of its own;
    /// every server it hands out wraps the main port's master.
    /// </summary>
    [BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedServiceAttribute(typeof (ITransactionManagementServer), typeof (ITransactionManagementClient))]
    public class ProfinetDummyParentCommunicationMergerPort : BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules.DynamicPortBase
    {
        public ProfinetDummyParentCommunicationMergerPort()
            : base(false)
        {
        }

        protected override void Initialize()
        {
        }

        /// <summary>
        /// Nothing is required, so the response is signalled at once without reading
        /// requiredServices.
        /// </summary>
        protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
        {
            base.InitializeServicesResponse();
        }

        public override BrinoLin.Services.AbstractService.IAbstractServer GetService(Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
        {
            if (serviceName == typeof(ITransactionManagementServer))
            {
                // Each call builds its own merger, so the open count and cached handle are shared
                // only among users of the server returned here. The master comes from the main
                // port and is null until that port's InitializeServicesRequest has stored it; the
                // merger's constructor rejects a null master. The Profinet open parameters are
                // empty strings, zeros and null, and are sent unchanged with the master open.
                return new PrireLin.Services.Implementation.Application.Communication.TransactionManagementService.TransactionManagementServer(SequenceDomain, new DummyParentCommunicationMerger((MainPort as FdtProtocolSplitterMainPort).TransactionManagementServer, new ProfinetOpenRequestParameters(string.Empty, string.Empty, 0, 0, 0, string.Empty, null), new ProfinetCloseRequestParameters()), client as ITransactionManagementClient);
            }
            // Any other service type goes to the base port's lookup.
            return base.GetService(serviceName, client);
        }
    }

    /// <summary>
    /// Declares the optional required connection through which the main port receives the master
    /// shared by all mergers.
    /// </summary>
    [BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.OptionallyRequiredServiceAttribute("MergedDummyParentCommunication", typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer))]
    public class FdtProtocolSplitterMainPort : BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules.MainPortBase
    {
        #region Constants

        /// <summary>
        /// Must match the alias in the OptionallyRequiredService attribute above;
        /// InitializeServicesRequest and GetServiceClient both key on it.
        /// </summary>
        private const string TransactionManagementPortAlias = "MergedDummyParentCommunication";

        #endregion

        #region Private and Protected fields

        /// <summary>
        /// The server representing the linked communication DTM
        /// </summary>
        private BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer _transactionManagementServer;

        #endregion

        #region Public properties

        /// <summary>
        /// Null before InitializeServicesRequest runs; the as-cast there also yields null if the
        /// service returned is not an ITransactionManagementServer.
        /// </summary>
        public BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer TransactionManagementServer
        {
            get
            {
                return _transactionManagementServer;
            }
        }

        #endregion

        #region Public Methods

        protected override void Initialize()
        {
        }

        protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
        {
            // Fetched through the alias and kept for every merger the merger port creates.
            _transactionManagementServer = requiredServices.GetService(TransactionManagementPortAlias, typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer), true) as BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer;

            // The response comes after the assignment, so the field is already set when this port
            // reports its services as initialized.
            base.InitializeServicesResponse();
        }

        /// <summary>
        /// Supplies the client end for the required connection: a new TransactionManagementClient
        /// for the merged alias with the server type, anything else from the base port.
        /// </summary>
        public override BrinoLin.Services.AbstractService.IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            if ((portAliasName == TransactionManagementPortAlias) && (requestedService == typeof (ITransactionManagementServer)))
                return new TransactionManagementClient();

            return base.GetServiceClient(portAliasName, requestedService);
        }

        #endregion
    }

    public partial class DummyParentCommunicationMerger : BrinoLin.Services.Implementation.ServiceBase, PrireLin.Services.Implementation.Application.Communication.TransactionManagementService.ITransactionManagementMasterServer, PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService.ICommunicationManagementMasterServer
    {
        #region Private and Protected fields

        /// <summary>
        /// The server representing the linked communication DTM
        /// </summary>
        private readonly BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer _master;
        /// <summary>
        /// The channel which is open to the communication DTM
        /// </summary>
        private BrinoLin.Services.Application.Communication.ConnectionHandle _handle;
        /// <summary>
        /// Number of successful opens not yet matched by a close. The master connection is opened
        /// only when this is 0 and closed only by the close that brings it back to 0.
        /// </summary>
        private int _openCounter;
        /// <summary>
        /// Sent with the one master open; the parameters each client passes to its own open request
        /// are not forwarded.
        /// </summary>
        private readonly BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters _openRequestParameters;
        /// <summary>
        /// Sent with the master close in place of the parameters each client passes to its close
        /// request.
        /// </summary>
        private readonly BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters _closeRequestParameters;

        #endregion

        #region Public Methods

        /// <summary>
        /// Wraps a single master server; a null master fails the DbC precondition with a message
        /// naming the unconnected alias.
        /// </summary>
        public DummyParentCommunicationMerger(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer master,
                                              BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters openRequestParameters,
                                              BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters closeRequestParameters)
        {
            DbC.Require(this, master != null, "MergedDummyParentCommunication not connected");
            _master = master;
            _openRequestParameters = openRequestParameters;
            _closeRequestParameters = closeRequestParameters;
        }

        /// <summary>
        /// Clients are not recorded here; sharing depends only on _openCounter, and RemoveClient
        /// likewise leaves the count and handle untouched.
        /// </summary>
        void PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService.ICommunicationManagementMasterServer.AddClient(string clientSequenceDomain, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client)
        {
        }

        void PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService.ICommunicationManagementMasterServer.RemoveClient(BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client)
        {
        }

        /// <summary>
        /// Resumable body of an open. On first entry (position 0) with the count at 0 it asks the
        /// master to open and may suspend; the response entry (position 1) stores the master's
        /// handle and counts the open. With the count above 0 it counts the open and finishes at
        /// once with the cached handle. Example: three opens give one master call, _openCounter 3
        /// and one shared handle.
        /// </summary>
        private void Sequence_OpenConnectionRequest_Impl_B8FA3BC1(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, int clientReference, string connectionName, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters)
        {
            // Locals that must survive a suspension; they are pushed before returning and popped
            // on resume in reverse order.
            BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse openResponse = default (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse);
            object[] outputParameters = default (object[]);

            // A negative position means the coroutine runtime has not started this sequence.
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            // Set to Running on every entry, resumes included; each completing exit path sets
            // Finished.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

            // Any entry past the first is a resume: restore the locals, popping outputParameters
            // first because it was pushed last.
            if (context.ExecutionPosition != 0)
            {
                outputParameters = (object[]) context.PopObject();
                openResponse = (BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse) context.PopObject();
            }

            // Position 0 runs the request phase, position 1 skips to the response handling below,
            // and anything above 1 is a sequence that has already finished.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

                // Breaks into an attached debugger when AutomaticBreakpoints reports a break for
                // this context; the same check starts the response phase.
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                
                // The count only rises once the master has answered successfully, so while the
                // first open is pending the connection still counts as not open.
                if(_openCounter == 0)
                {
                    // Reference 0 and the fixed name "DummyParent" are used for the shared
                    // connection whatever reference and name the caller passed.
                    _master.OpenConnectionRequest(
                     	context.RequestIdentifier,
                     	0,
                     	"DummyParent",
                     	_openRequestParameters);
                
                context.Yield();
                
                // When the response must be awaited, the locals and all four call arguments are
                // stored in the context so the proxy can rebuild the call at position 1, and the
                // method returns. Otherwise BreakAfterYield is set and execution falls through to
                // the response handling in this same call.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(openResponse);
                    context.PushObject(outputParameters);
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = clientReference;
                    context.SequenceParameters[2] = connectionName;
                    context.SequenceParameters[3] = parameters;
                    return;
                }
                context.BreakAfterYield = true;}
                else
                {
                    // Connection already open: count this open and return the shared handle
                    // without a call to the master.
                    _openCounter++;
                    // The result carries the cached handle, so every merged client gets the same
                    // ConnectionHandle as the first opener.
                    context.SetSequenceResult(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, _handle, null);
                    context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
            }

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            // On failure the handle and count stay as they were, so the next open goes to the
            // master again.
            if (context.ExecutionResult.IsSuccessful())
            {
                // The as-cast assumes a successful result holds an OpenConnectionResponse; its
                // handle becomes the one shared by later opens.
                openResponse = context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse;
                _handle = openResponse.Handle;
                _openCounter++;
            }

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Entry point the coroutine runtime calls on the first run and on resume; it rebuilds
        /// typed arguments from SequenceParameters, which is why the Impl writes them back there
        /// before suspending.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_OpenConnectionRequest_Proxy_B8FA3BC1(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] @params = context.SequenceParameters;
            Sequence_OpenConnectionRequest_Impl_B8FA3BC1(
            	context,
            	(BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient) @params[0],
            	(int) @params[1],
            	(string) @params[2],
            	(BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters) @params[3]);
        }

        /// <summary>
        /// Starts an open: binds the proxy as the sequence function and passes the arguments to
        /// CoRoutine.ExecuteSequence in the order the proxy reads them (client, reference, name,
        /// parameters).
        /// </summary>
        void PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService.ICommunicationManagementMasterServer.Sequence_OpenConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, int clientReference, string connectionName, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_OpenConnectionRequest_Proxy_B8FA3BC1);

            // A null context starts a fresh sequence; a disposed context is rejected and cannot be
            // reused.
            if (context == null)
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(
            	context,
            	client,
            	clientReference,
            	connectionName,
            	parameters);
        }
        /// <summary>
        /// Resumable body of a close. Only the close made at count 1 reaches the master, using the
        /// shared _handle and stored close parameters rather than the caller's; the count is
        /// lowered and the handle released when that response arrives. Every other close finishes
        /// at once with Success.
        /// </summary>
        private void Sequence_CloseConnectionRequest_Impl_C8A0A94B(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters parameters)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

            // Position 0 runs the request phase, 1 the response phase, anything higher is a
            // sequence that has already finished.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                
                // Only the close matching the last outstanding open calls the master; any other
                // close lowers the counter if an open is recorded and succeeds at once.
                if (_openCounter == 1)
                {
                    _master.CloseConnectionRequest(context.RequestIdentifier, _handle, _closeRequestParameters);
                context.Yield();
                // When waiting is needed, the three arguments are stored for the proxy and the
                // call returns; otherwise execution continues into the response phase directly.
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = parameters;
                    return;
                }
                context.BreakAfterYield = true;}
                else
                {
                    // Example: with 3 opens counted, two closes take the count to 2 and then 1
                    // here; a close at count 0 leaves it at 0 and still reports Success.
                    if (_openCounter > 1)
                        _openCounter--;
                    context.SetSequenceResult(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, null);
                    context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
            }

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            
            // Normally takes the count from 1 to 0 and clears the handle, so the next open goes to
            // the master again. ExecutionResult is not read, so this happens whatever the master
            // replied. If further opens were counted while this close was pending, the count stays
            // above 0 and the handle is kept.
            _openCounter--;
            if (_openCounter == 0)
            {
                _handle = null;
            }

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Rebuilds client, handle and close parameters from SequenceParameters in the order the
        /// close starter passes them.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_CloseConnectionRequest_Proxy_C8A0A94B(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] @params = context.SequenceParameters;
            Sequence_CloseConnectionRequest_Impl_C8A0A94B(
            	context,
            	(BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient) @params[0],
            	(BrinoLin.Services.Application.Communication.ConnectionHandle) @params[1],
            	(BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters) @params[2]);
        }

        /// <summary>
        /// Starts a close the same way as an open: null context replaced, disposed context
        /// rejected, proxy bound, arguments passed to ExecuteSequence.
        /// </summary>
        void PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService.ICommunicationManagementMasterServer.Sequence_CloseConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_CloseConnectionRequest_Proxy_C8A0A94B);

            if (context == null)
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(
            	context,
            	client,
            	handle,
            	parameters);
        }

        /// <summary>
        /// Unpacks client, handle and abort parameters in the order the abort starter passes them
        /// and runs Sequence_AbortConnectionRequest_Impl_7E7652DC.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_AbortConnectionRequest_Proxy_7E7652DC(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] @params = context.SequenceParameters;
            Sequence_AbortConnectionRequest_Impl_7E7652DC(
            	context,
            	(BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient) @params[0],
            	(BrinoLin.Services.Application.Communication.ConnectionHandle) @params[1],
            	(BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters) @params[2]);
        }

        /// <summary>
        /// Starts an abort with the same context handling and proxy binding as the open and close
        /// starters.
        /// </summary>
        void PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService.ICommunicationManagementMasterServer.Sequence_AbortConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_AbortConnectionRequest_Proxy_7E7652DC);

            if (context == null)
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(
            	context,
            	client,
            	handle,
            	parameters);
        }

        /// <summary>
        /// Unpacks client, handle, lock key and the TransactionRequestBase array, in the starter's
        /// order, for Sequence_ExecuteTransactionsRequest_Impl_D3E234B0.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_ExecuteTransactionsRequest_Proxy_D3E234B0(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] @params = context.SequenceParameters;
            Sequence_ExecuteTransactionsRequest_Impl_D3E234B0(
            	context,
            	(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient) @params[0],
            	(BrinoLin.Services.Application.Communication.ConnectionHandle) @params[1],
            	(string) @params[2],
            	(PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[]) @params[3]);
        }

        /// <summary>
        /// Starts a transaction batch; the lock key travels as the third argument and the
        /// transactions array as the fourth.
        /// </summary>
        void PrireLin.Services.Implementation.Application.Communication.TransactionManagementService.ITransactionManagementMasterServer.Sequence_ExecuteTransactionsRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, string lockKey, PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase[] transactions)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ExecuteTransactionsRequest_Proxy_D3E234B0);

            if (context == null)
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(
            	context,
            	client,
            	handle,
            	lockKey,
            	transactions);
        }

        /// <summary>
        /// Lock requests carry only client and handle, so the proxy reads two slots.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_LockConnectionRequest_Proxy_56A69EF0(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] @params = context.SequenceParameters;
            Sequence_LockConnectionRequest_Impl_56A69EF0(
            	context,
            	(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient) @params[0],
            	(BrinoLin.Services.Application.Communication.ConnectionHandle) @params[1]);
        }

        /// <summary>
        /// Starts a lock request with the same context handling as the other starters.
        /// </summary>
        void PrireLin.Services.Implementation.Application.Communication.TransactionManagementService.ITransactionManagementMasterServer.Sequence_LockConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_LockConnectionRequest_Proxy_56A69EF0);

            if (context == null)
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(
            	context,
            	client,
            	handle);
        }

        /// <summary>
        /// The third slot holds the lock context string given to the unlock starter.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_UnlockConnectionRequest_Proxy_482E21D4(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] @params = context.SequenceParameters;
            Sequence_UnlockConnectionRequest_Impl_482E21D4(
            	context,
            	(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient) @params[0],
            	(BrinoLin.Services.Application.Communication.ConnectionHandle) @params[1],
            	(string) @params[2]);
        }

        /// <summary>
        /// Starts an unlock request; lockContext is passed after client and handle so the proxy
        /// finds it in the third slot.
        /// </summary>
        void PrireLin.Services.Implementation.Application.Communication.TransactionManagementService.ITransactionManagementMasterServer.Sequence_UnlockConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, string lockContext)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_UnlockConnectionRequest_Proxy_482E21D4);

            if (context == null)
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();

            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(
            	context,
            	client,
            	handle,
            	lockContext);
        }

        #endregion

        #region Nested Types

        #endregion
   }

    #endregion
}

#endregion
