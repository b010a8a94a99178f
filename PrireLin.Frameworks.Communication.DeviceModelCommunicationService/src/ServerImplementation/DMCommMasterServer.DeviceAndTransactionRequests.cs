/*
 * Handles client requests on the master server as resumable sequences. Each public Sequence_
 * method stores a proxy delegate in a SequenceContext and passes its arguments to
 * CoRoutine.ExecuteSequence, which calls the proxy; the proxy unpacks
 * SequenceContext.SequenceParameters into the matching _Impl method. Write and transaction
 * requests check the connection and handle, hand the work on (to the write queue or to
 * _commServer), yield, and on resumption turn the value in ExecutionResult into a client response
 * addressed with the caller's handle. The connection state query answers in one step without
 * yielding. The rest gathers monitored parameters for debugging, asserts on disposal that all
 * transaction queues are empty, and reports instance information.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using System.IO.Compression;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    public abstract partial class DMCommMasterServer
          : IDeviceModelCommunicationMultiClientServer
          , ITransactionManagementMasterServer
          , ICommunicationManagementMasterServer
          , IDeviceParameterMonitoringMultiClientServer
                , IFilteringClientProxy,
        IDisposable,
        IInstanceInfo
    {

        private static readonly Dictionary<string, DeviceCommunication> _configs = new Dictionary<string, DeviceCommunication>();

        [SequenceImplementationFound]
        private void Sequence_ReadDeviceParametersRequest_Proxy_2676FBF1(SequenceContext context)
        {
            object[] args = context.SequenceParameters;
            // The casts expect SequenceParameters in the order
            // Sequence_ReadDeviceParametersRequest passes them to ExecuteSequence: client, handle,
            // clientRef, then the parameter array. A change to one side must be matched on the
            // other.
            Sequence_ReadDeviceParametersRequest_Impl_2676FBF1(context, (IDeviceModelCommunicationClient)args[0], (ConnectionHandle)args[1], (int)args[2], (DeviceParameterDescription[])args[3]);
        }

        public virtual void Sequence_ReadDeviceParametersRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
        {
            SequenceFunction seqFun = new SequenceFunction(Sequence_ReadDeviceParametersRequest_Proxy_2676FBF1);
            // A null context starts a fresh sequence. A disposed context belongs to a run that has
            // ended and is rejected rather than reused.
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // ExecuteSequence runs the delegate stored here, so it has to be set before the call.
            context.ContextInformation.SequenceFunction = seqFun;
            CoRoutine.ExecuteSequence(context, client, handle, clientRef, deviceParameters);
        }

        /// <summary>
        /// Runs in two steps. Position 0 validates the request, filters and queues the write, then
        /// yields. Position 1 takes the inner response from ExecutionResult, filters it and replies
        /// to the caller.
        /// </summary>
        private void Sequence_WriteDeviceParametersRequest_Impl_AB51FBDE(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
        {
            // A negative position means ExecuteSequence never started this context.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            DeviceModelCommunicationClientData.WriteDeviceParametersResponse response = default(DeviceModelCommunicationClientData.WriteDeviceParametersResponse);
            CoDIAException internalError;
            object[] localVariables;
            // On resumption the saved values are popped in reverse of the push order below
            // (internalError, response, localVariables), because the context keeps them as a
            // stack. Both orders must change together.
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                response = (DeviceModelCommunicationClientData.WriteDeviceParametersResponse)context.PopObject();
                internalError = (CoDIAException)context.PopObject();
            }
            // Position 0 runs the request half, position 1 skips straight to response handling,
            // and any higher position means the sequence has already ended.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                localVariables = new object[] { context, client, handle, clientRef, deviceParameters };
                LogTrace.Method.Enter(this, "Sequence_WriteDeviceParametersRequest", localVariables);
                LogDebug("WriteDeviceParametersRequest", context, handle, deviceParameters);
                // If either check fails, internalError is filled and returned in a response with
                // no parameters, and the sequence ends without yielding.
                if (!CheckConnection(out internalError) || !CheckConnectionHandle(handle, out internalError))
                {
                    context.SetSequenceResult(new DeviceModelCommunicationClientData.WriteDeviceParametersResponse(-1, internalError, handle, clientRef, null));
                    LogTrace.Method.TerminateNormally(this, "Sequence_WriteDeviceParametersRequest", "wrong handle or connection not open");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Zombie;
                    return;
                }
                // The filter is optional. When present it sees the request parameters before
                // context switching and queuing.
                if (_filter != null)
                {
                    _filter.FilterWriteRequest(deviceParameters);
                }
                // SwitchToKnownContexts takes the array by ref and can replace it. Whatever array
                // results is the one queued and the one saved into args on yield.
                SwitchToKnownContexts(ref deviceParameters);
                // The description stores the request identifier, client, handle and clientRef
                // together with the parameters.
                AddWriteParameters(deviceParameters, new WriteParameterRequestDescription(deviceParameters, client, context.RequestIdentifier, handle, clientRef));
                Log.Debug(this, "WriteDeviceParametersRequest (" + context.RequestIdentifier + ") succeeded");
                Work();
                context.Yield();
                // If WaitForResponse(1) returns true, the state is saved and the method returns;
                // the next call arrives with position 1 and resumes after this block. Otherwise
                // BreakAfterYield is set and the response is handled in this same call.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(internalError);
                    context.PushObject(response);
                    context.PushObject(localVariables);
                    // The proxy rereads these slots when the sequence resumes, so they are
                    // rewritten with the current values, including the array from
                    // SwitchToKnownContexts.
                    object[] args = context.SequenceParameters;
                    args[0] = client;
                    args[1] = handle;
                    args[2] = clientRef;
                    args[3] = deviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // The assertion fails through DbC if the result is not a write response, and the cast
            // below relies on that.
            DbC.AssertResponseType(this, context, typeof(DeviceModelCommunicationClientData.WriteDeviceParametersResponse));
            response = (DeviceModelCommunicationClientData.WriteDeviceParametersResponse)context.ExecutionResult.Result;
            if (_filter != null)
            {
                // The response parameters go through the same optional filter as the request did,
                // before they reach the client.
                _filter.FilterWriteResponse(response.DeviceParameters);
            }
            // The reply keeps only the response code and parameters from the inner result. The
            // handle and clientRef come from the caller's original request.
            context.SetSequenceResult(new DeviceModelCommunicationClientData.WriteDeviceParametersResponse(-1, response.ResponseCode, handle, clientRef, response.DeviceParameters));
            LogTrace.Method.TerminateNormally(this, "Sequence_WriteDeviceParametersRequest");
            // Zombie is set on both return paths of this method, the early failure and the normal
            // end.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Zombie;
        }

        [SequenceImplementationFound]
        private void Sequence_WriteDeviceParametersRequest_Proxy_AB51FBDE(SequenceContext context)
        {
            object[] args = context.SequenceParameters;
            Sequence_WriteDeviceParametersRequest_Impl_AB51FBDE(context, (IDeviceModelCommunicationClient)args[0], (ConnectionHandle)args[1], (int)args[2], (DeviceParameterValue[])args[3]);
        }

        public virtual void Sequence_WriteDeviceParametersRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
        {
            SequenceFunction seqFun = new SequenceFunction(Sequence_WriteDeviceParametersRequest_Proxy_AB51FBDE);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFun;
            CoRoutine.ExecuteSequence(context, client, handle, clientRef, deviceParameters);
        }

        /// <summary>
        /// Answers in a single step. Position 0 reads the state for the handle and sets the result
        /// without yielding, so there is no later position to resume at.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetConnectionStateRequest_Impl_B47CE787(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            EGetConnectionState internalState = default(EGetConnectionState);
            object[] localVariables;
            if (context.ExecutionPosition != 0)
            {
                localVariables = (object[])context.PopObject();
                internalState = (EGetConnectionState)context.PopObject();
            }
            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();
                        LogTrace.Method.Enter(this, "Sequence_GetConnectionStateRequest", context, client, handle);
                        internalState = GetConnectionState(handle);
                        // The response code is always Success here; the answer itself is carried
                        // in the state value.
                        context.SetSequenceResult(new DeviceModelCommunicationClientData.GetConnectionStateResponse(-1, CoDIAException.Success, internalState));
                    }
                    break;
                default:
                    // A positive position means the single step has already run.
                    if (context.ExecutionPosition > 0)
                        throw new ExecutionFinishedException();
                    break;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Zombie;
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_GetConnectionStateRequest_Proxy_B47CE787(SequenceContext context)
        {
            object[] args = context.SequenceParameters;
            // The casts rely on the order client, handle that Sequence_GetConnectionStateRequest
            // passes to ExecuteSequence.
            Sequence_GetConnectionStateRequest_Impl_B47CE787(context, (IDeviceModelCommunicationClient)args[0], (ConnectionHandle)args[1]);
        }

        public virtual void Sequence_GetConnectionStateRequest(SequenceContext context, IDeviceModelCommunicationClient client, ConnectionHandle handle)
        {
            SequenceFunction seqFun = new SequenceFunction(Sequence_GetConnectionStateRequest_Proxy_B47CE787);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFun;
            CoRoutine.ExecuteSequence(context, client, handle);
        }

        #region Testing

        #region DebugRegion

        /// <summary>
        /// Only MonitorTransactionEntry items contribute, and from those only active parameters
        /// whose context refresh type is not OneShot. Every other entry type is skipped.
        /// </summary>
        private void DebugAddMonitoredParameters(List<DeviceParameterDescription> parameterList, TransactionList transactionList)
        {
            foreach (var item in transactionList)
            {
                MonitorTransactionEntry monitor = item as MonitorTransactionEntry;
                if (monitor != null)
                {
                    DeviceParameterDescription[] parameters = monitor.GetActiveParameters();
                    foreach (DeviceParameterDescription desc in parameters)
                    {
                        if (ContextRefreshType(desc.Context) != CommunicationContext.RefreshType.OneShot)
                        {
                            parameterList.Add(desc);
                        }
                    }
                }
            }
        }

        #endregion

        public DeviceParameterDescription[] DebugGetMonitoredParameters()
        {
            // Starts from a copy of the one-shot monitored parameters, then adds the non-one-shot
            // ones from the normal, low-priority and pending lists. Nothing is removed, so a
            // parameter found in two lists appears twice.
            List<DeviceParameterDescription> parameterList = new List<DeviceParameterDescription>(_oneShotMonitoredParameters.ToArray());
            DebugAddMonitoredParameters(parameterList, _transactions);
            DebugAddMonitoredParameters(parameterList, _transactionsLowPrio);
            DebugAddMonitoredParameters(parameterList, _transactionsPending);

            // The order comes from an overridable comparer, so a subclass can change the sort
            // without touching this method.
            parameterList.Sort(GetDeviceParameterDescriptionComparer());

            return parameterList.ToArray();
        }

        protected virtual IComparer<DeviceParameterDescription> GetDeviceParameterDescriptionComparer()
        {
            return new DeviceParameterDescription.DeviceParameterComparer();
        }

        #endregion

        #region dispose

        public void Dispose()
        {
            // SuppressFinalize follows the explicit dispose, so the object is not finalized as
            // well.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The queue checks run only when disposing is true. A call with false does nothing.
            if (disposing)
            {
                AssertAllQueuesAreEmpty("Dispose");
            }
        }

        #region Queue states

        protected void AssertPendingQueuesAreEmpty(string state)
        {
            // Both pending collections, transactions and transaction requests, must be empty. Each
            // failure is reported through DbC with the caller's state text.
            DbC.Assert(this, _transactionsPending.Count == 0, state + ": Transaction list is not empty");
            DbC.Assert(this, _transactionRequestsPending.Count == 0, state + ": Transaction list is not empty");
        }

        protected void AssertAllQueuesAreEmpty(string state)
        {
            // A non-null _lastSequenceContext is taken to mean Sequence_Work is still running. The
            // pending and then the normal and low-priority lists are checked after it.
            DbC.Assert(this, _lastSequenceContext == null, state + ": Sequence_Work is still running!");
            AssertPendingQueuesAreEmpty(state);
            DbC.Assert(this, _transactions.Count == 0, state + ": Transaction list is not empty");
            DbC.Assert(this, _transactionsLowPrio.Count == 0, state + ": Transaction list is not empty");
        }

        #endregion

        #endregion

        #region IInstanceInfo Members

        public virtual string InstanceName()
        {
            // The sequence domain name serves as this instance's name.
            return SequenceDomainName;
        }

        public virtual string ContextInfo()
        {
            // Reports only whether the connection is open, based on _connectionOpen.
            if (!_connectionOpen)
                return "ConnectionClosed";
            return "ConnectionOpen";
        }

        #endregion

        /// <summary>
        /// Two steps like the write request. Position 0 validates the request and forwards the
        /// transactions to _commServer, then yields. Position 1 wraps the inner result into a reply
        /// for the caller.
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest_Impl_BF560EE0(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            TransactionManagementClientData.ExecuteTransactionsResponse response = default(TransactionManagementClientData.ExecuteTransactionsResponse);
            CoDIAException internalError;
            object[] localVariables;
            if (context.ExecutionPosition != 0)
            {
                // The pop order mirrors the push order below in reverse: localVariables, then
                // response, then internalError.
                localVariables = (object[])context.PopObject();
                response = (TransactionManagementClientData.ExecuteTransactionsResponse)context.PopObject();
                internalError = (CoDIAException)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                localVariables = new object[] { context, client, handle, lockKey, transactions };
                LogTrace.Method.Enter(this, "Sequence_ExecuteTransactionsRequest", localVariables);
                // If either check fails, the reply carries internalError and no transaction
                // responses, and no request reaches _commServer.
                if (!CheckConnection(out internalError) || !CheckConnectionHandle(handle, out internalError))
                {
                    context.SetSequenceResult(new TransactionManagementClientData.ExecuteTransactionsResponse(-1, internalError, handle, null));
                    LogTrace.Method.TerminateNormally(this, "Sequence_ExecuteTransactionsRequest", "wrong handle or connection not open");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Zombie;
                    return;
                }
                // The request goes out under this server's own _connectionHandle with the caller's
                // lockKey. The caller's handle is used only in the reply.
                _commServer.ExecuteTransactionsRequest(context.RequestIdentifier, _connectionHandle, lockKey, transactions);
                context.Yield();
                // Same resume rule as the write request: if WaitForResponse(1) returns true, state
                // is saved and the method returns; otherwise response handling continues in this
                // call.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(internalError);
                    context.PushObject(response);
                    context.PushObject(localVariables);
                    // The proxy rereads these four slots on resumption in the order client,
                    // handle, lockKey, transactions.
                    object[] args = context.SequenceParameters;
                    args[0] = client;
                    args[1] = handle;
                    args[2] = lockKey;
                    args[3] = transactions;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // DbC fails if the result is not an ExecuteTransactionsResponse, and the cast below
            // relies on that.
            DbC.AssertResponseType(this, context, typeof(TransactionManagementClientData.ExecuteTransactionsResponse));
            response = (TransactionManagementClientData.ExecuteTransactionsResponse)context.ExecutionResult.Result;
            // Only the response code and transaction responses are taken from the inner result;
            // the handle is the caller's.
            context.SetSequenceResult(new TransactionManagementClientData.ExecuteTransactionsResponse(-1, response.ResponseCode, handle, response.TransactionResponses));
            LogTrace.Method.TerminateNormally(this, "Sequence_ExecuteTransactionsRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Zombie;
        }

        [SequenceImplementationFound]
        private void Sequence_ExecuteTransactionsRequest_Proxy_BF560EE0(SequenceContext context)
        {
            object[] args = context.SequenceParameters;
            // The casts rely on the order client, handle, lockKey, transactions that
            // Sequence_ExecuteTransactionsRequest passes to ExecuteSequence.
            Sequence_ExecuteTransactionsRequest_Impl_BF560EE0(context, (ITransactionManagementClient)args[0], (ConnectionHandle)args[1], (string)args[2], (TransactionRequestBase[])args[3]);
        }

        public void Sequence_ExecuteTransactionsRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            SequenceFunction seqFun = new SequenceFunction(Sequence_ExecuteTransactionsRequest_Proxy_BF560EE0);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFun;
            // The arguments are stored as sequence parameters in the order the proxy reads them
            // back.
            CoRoutine.ExecuteSequence(context, client, handle, lockKey, transactions);
        }

        private void Sequence_LockConnectionRequest_Impl_AFB54FEB(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();
                        DbC.Fail(this, "not implemented");
                    }
                    break;
                default:
                    if (context.ExecutionPosition > 0)
                        throw new ExecutionFinishedException();
                    break;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Zombie;
        }

        [SequenceImplementationFound]
        private void Sequence_LockConnectionRequest_Proxy_AFB54FEB(SequenceContext context)
        {
            object[] args = context.SequenceParameters;
            // The casts rely on the order client, handle that Sequence_LockConnectionRequest
            // passes to ExecuteSequence.
            Sequence_LockConnectionRequest_Impl_AFB54FEB(context, (ITransactionManagementClient)args[0], (ConnectionHandle)args[1]);
        }

        public void Sequence_LockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            SequenceFunction seqFun = new SequenceFunction(Sequence_LockConnectionRequest_Proxy_AFB54FEB);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFun;
            // Only client and handle become sequence parameters for this request.
            CoRoutine.ExecuteSequence(context, client, handle);
        }


        private void Sequence_UnlockConnectionRequest_Impl_6191A811(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();
                        DbC.Fail(this, "not implemented");
                    }
                    break;
                default:
                    if (context.ExecutionPosition > 0)
                        throw new ExecutionFinishedException();
                    break;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Zombie;
        }

        [SequenceImplementationFound]
        private void Sequence_UnlockConnectionRequest_Proxy_6191A811(SequenceContext context)
        {
            object[] args = context.SequenceParameters;
            // lockContext is the third sequence parameter, cast back to string here.
            Sequence_UnlockConnectionRequest_Impl_6191A811(context, (ITransactionManagementClient)args[0], (ConnectionHandle)args[1], (string)args[2]);
        }

        public void Sequence_UnlockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            SequenceFunction seqFun = new SequenceFunction(Sequence_UnlockConnectionRequest_Proxy_6191A811);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqFun;
            // The argument order here must match the casts in the unlock proxy.
            CoRoutine.ExecuteSequence(context, client, handle, lockContext);
        }
    }
}
