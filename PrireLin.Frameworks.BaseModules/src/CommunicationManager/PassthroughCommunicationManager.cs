/*
 * Relays device-model, transaction and connection-management requests from many clients to one
 * parent server, and can rewrite request payloads through ICommunicationManagerCallbacks before
 * forwarding them. The two factory methods wrap each client in a per-domain server object that
 * points back at this manager and shares a single DeviceModelCommunicationClient. Each Sequence_
 * method is a resumable step keyed on SequenceContext.ExecutionPosition. At position 0 it forwards
 * the request, yields and, if WaitForResponse(1) is true, saves its state and returns. Called
 * again at position 1, it restores that state and marks the sequence Finished. Every Sequence_
 * method uses _parent, so SetParent must be called before any request is relayed.
 */
using System;
using System.Diagnostics;
using System.Threading;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Logging;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;

using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

namespace PrireLin.Frameworks.BaseModules.CommunicationManager
{
    /// <summary>
    /// Serves as master for all three service families at once, so one instance can back
    /// device-model, transaction and communication-management wrappers alike; its only state is the
    /// three fields below.
    /// </summary>
    class PassthroughCommunicationManager :
        IDeviceModelCommunicationMultiClientServer,
        ITransactionManagementMasterServer,
        ICommunicationManagementMasterServer,
        IDisposable
    {
        /// <summary>
        /// Null until SetParent runs. Transaction methods cast it to ITransactionManagementServer
        /// and Sequence_AbortConnectionRequest casts it to ICommunicationManagementServer, so the
        /// object given to SetParent must implement those interfaces too.
        /// </summary>
        private IDeviceModelCommunicationServer _parent;
        /// <summary>
        /// Built together with the manager and handed to every wrapper the factory methods create,
        /// so all wrappers share this one client; Dispose releases it.
        /// </summary>
        private readonly DeviceModelCommunicationClient _client = new DeviceModelCommunicationClient();
        /// <summary>
        /// Supplies the payload transforms for execute, read and write requests and the open/close
        /// connection sequences; it is stored exactly as passed in.
        /// </summary>
        private readonly ICommunicationManagerCallbacks _commManagerCallbacks;

        public PassthroughCommunicationManager(ICommunicationManagerCallbacks commManagerCallbacks)
        {
            _commManagerCallbacks = commManagerCallbacks;
        }

        /// <summary>
        /// Builds a new wrapper on every call, bound to the given domain and client, with this
        /// manager as master and the shared _client; nothing is cached, so two calls yield two
        /// separate wrappers.
        /// </summary>
        public IDeviceModelCommunicationServer GetDeviceModelCommServer(string sequenceDomain, IDeviceModelCommunicationClient client)
        {
            return new DeviceModelCommunicationMultiClientServerWrapper(sequenceDomain, this, client, _client);
        }

        /// <summary>
        /// Uses the same pattern as GetDeviceModelCommServer: a fresh TransactionManagementServer
        /// per call, each backed by this manager and the shared _client.
        /// </summary>
        public ITransactionManagementServer GetTransactionManagementCommServer(string sequenceDomain, ITransactionManagementClient client)
        {
            return new TransactionManagementServer(sequenceDomain, this, client, _client);
        }

        /// <summary>
        /// Returns the shared instance itself, so anything done to it affects every wrapper built
        /// by this manager.
        /// </summary>
        public PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClient GetClient()
        {
            return _client;
        }
        #region ITransactionManagementMasterServer Members

        /// <summary>
        /// Runs in two entries. Trace: at position 0 nothing is popped, the requests are
        /// transformed and forwarded, and if WaitForResponse(1) is true the transformed array is
        /// pushed and the method returns. At position 1 that array is popped, the forwarding block
        /// is skipped, and the state becomes Finished. At position 2 or more, the pop still happens
        /// before the exception in the block.
        /// </summary>
        public void Sequence_ExecuteTransactionsRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            // A negative position means the sequence was never started, so nothing is forwarded.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            // Set on every entry, including the resuming one, so the state reads Running until the
            // Finished assignment at the end.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            TransactionRequestBase[] transformedTransactions = null;
            // Any entry past position 0 pops the array pushed before the earlier return, which
            // keeps the context's object stack balanced.
            if (context.ExecutionPosition != 0)
                transformedTransactions = (TransactionRequestBase[])context.PopObject();
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                // The parent receives the transformed array, not the caller's; the untransformed
                // array is what gets saved in parameter slot 3.
                transformedTransactions = _commManagerCallbacks.TransformTransactionRequests(
                    transactions, handle);
                (_parent as ITransactionManagementServer).ExecuteTransactionsRequest(context.RequestIdentifier, handle, lockKey, transformedTransactions);
                context.Yield();
                // When this is true, the method stops mid-sequence with the state still Running.
                // When it is false, BreakAfterYield is set and execution falls through to Finished
                // in the same call, with nothing pushed.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(transformedTransactions);
                    // The call's arguments are stored in SequenceParameters slots 0 to 3, in the
                    // order of this method's parameters after the context.
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = lockKey;
                    context.SequenceParameters[3] = transactions;
                    return;
                }
                else
                {
                    context.BreakAfterYield = true;
                }
            }

            // Reached either on the resuming entry at position 1 or on the first entry when
            // WaitForResponse(1) returned false.
            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Uses the same two-entry pattern as Sequence_ExecuteTransactionsRequest, but with no
        /// transform and no object stack, so only the arguments are saved.
        /// </summary>
        public void Sequence_LockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                Log.Debug(this, "Lock passthrough connection");
                (_parent as ITransactionManagementServer).LockConnectionRequest(context.RequestIdentifier, handle);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    return;
                }
                else context.BreakAfterYield = true;
            }
            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Passes lockContext to the parent unchanged and saves it in slot 2 alongside client and
        /// handle.
        /// </summary>
        public void Sequence_UnlockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                Log.Debug(this, "Unlock passthrough connection");
                (_parent as ITransactionManagementServer).UnlockConnectionRequest(context.RequestIdentifier, handle, lockContext);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = lockContext;
                    return;
                }
                else context.BreakAfterYield = true;
            }
            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #region ICommunicationManagementMasterServer Members

        public void AddClient(string clientSequenceDomain, ICommunicationManagementClient client)
        {
        }

        public void RemoveClient(ICommunicationManagementClient client)
        {
        }

        /// <summary>
        /// Unlike the transaction methods, this does not call the parent itself; it starts the
        /// callbacks' open-connection sequence. No handle exists yet, so clientReference identifies
        /// the request.
        /// </summary>
        public void Sequence_OpenConnectionRequest(SequenceContext context, ICommunicationManagementClient client, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                Log.Debug(this, "Open passthrough connection");
                // The callback gets a child context from NewChild together with _parent, so its
                // own sequence runs beneath this one while this method yields and waits.
                _commManagerCallbacks.Sequence_OpenConnection(context.NewChild(), clientReference, connectionName, parameters, _parent, false);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = clientReference;
                    context.SequenceParameters[2] = connectionName;
                    context.SequenceParameters[3] = parameters;
                    return;
                }
                else context.BreakAfterYield = true;
            }
            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Mirrors Sequence_OpenConnectionRequest, delegating to the callbacks' close sequence with
        /// a child context and the existing handle.
        /// </summary>
        public void Sequence_CloseConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                Log.Debug(this, "Close passthrough connection");
                _commManagerCallbacks.Sequence_CloseConnection(context.NewChild(), handle, parameters, _parent, false);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = parameters;
                    return;
                }
                else context.BreakAfterYield = true;
            }
            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Unlike open and close, abort skips the callbacks and goes straight to the parent, after
        /// casting it to ICommunicationManagementServer.
        /// </summary>
        public void Sequence_AbortConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                Log.Debug(this, "Abort passthrough connection");
                (_parent as ICommunicationManagementServer).AbortConnectionRequest(context.RequestIdentifier, handle, parameters);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = parameters;
                    return;
                }
                else context.BreakAfterYield = true;
            }
            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #region IDeviceModelCommunicationMultiClientServer implementation

        /// <summary>
        /// Replaces any earlier parent without checks. Requests forwarded after the change go to
        /// the new parent.
        /// </summary>
        public void SetParent(IDeviceModelCommunicationServer parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Follows the transform-then-forward pattern of Sequence_ExecuteTransactionsRequest, using
        /// TransformReadDeviceParametersRequest. clientRef reaches the parent unchanged.
        /// </summary>
        public void Sequence_ReadDeviceParametersRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            DeviceParameterDescription[] transformedDeviceParameters = null;
            if (context.ExecutionPosition != 0)
                transformedDeviceParameters = (DeviceParameterDescription[])context.PopObject();
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                transformedDeviceParameters = _commManagerCallbacks.TransformReadDeviceParametersRequest(
                    deviceParameters, handle);
                // The parent receives the transformed descriptions; the caller's original array is
                // saved in slot 3.
                _parent.ReadDeviceParametersRequest(context.RequestIdentifier, handle, clientRef, transformedDeviceParameters);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(transformedDeviceParameters);
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = clientRef;
                    context.SequenceParameters[3] = deviceParameters;
                    return;
                }
                else
                {
                    context.BreakAfterYield = true;
                }
            }

            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }


        /// <summary>
        /// Same shape as the read request, but transforms parameter values with
        /// TransformWriteDeviceParametersRequest before forwarding.
        /// </summary>
        public void Sequence_WriteDeviceParametersRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            DeviceParameterValue[] transformedDeviceParameters = null;
            if (context.ExecutionPosition != 0)
                transformedDeviceParameters = (DeviceParameterValue[])context.PopObject();
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                transformedDeviceParameters = _commManagerCallbacks.TransformWriteDeviceParametersRequest(
                    deviceParameters, handle);
                // Only the transformed values reach the parent; the original values stay in slot 3
                // for the resumed entry.
                _parent.WriteDeviceParametersRequest(context.RequestIdentifier, handle, clientRef, transformedDeviceParameters);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(transformedDeviceParameters);
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = clientRef;
                    context.SequenceParameters[3] = deviceParameters;
                    return;
                }
                else
                {
                    context.BreakAfterYield = true;
                }
            }

            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Forwards the state query unchanged. With no transform there is nothing to push or pop,
        /// so only client and handle are saved.
        /// </summary>
        public void Sequence_GetConnectionStateRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                _parent.GetConnectionStateRequest(context.RequestIdentifier, handle);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    return;
                }
                else context.BreakAfterYield = true;
            }
            if (Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        /// <summary>
        /// Releases the shared client that every wrapper from the factory methods still references,
        /// so those wrappers should not be used once the manager is disposed.
        /// </summary>
        public void Dispose()
        {
            _client.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
