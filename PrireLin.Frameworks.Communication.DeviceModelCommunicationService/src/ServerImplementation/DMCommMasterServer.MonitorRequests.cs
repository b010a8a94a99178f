/*
 * Handles device-parameter monitoring requests on the master server: unmonitoring, re-reading
 * monitored one-shot parameters marked invalid, changing the context of monitored parameters, and
 * reading parameters. Each public Sequence_ method packs its arguments into an object array,
 * stores a proxy delegate on the SequenceContext and hands both to CoRoutine.ExecuteSequence. The
 * proxy casts context.SequenceParameters back by index and calls the matching Impl method, which
 * runs a switch on context.ExecutionPosition. The unmonitor, invalid and context-changed requests
 * finish in one step, while the read request queues work, yields, and resumes in a second step
 * that takes the response from the context. All of them share the optional _filter and the
 * _oneShotMonitoredParameters list, and call Work() after changing monitored or read state.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;

using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;
using System.Diagnostics;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    public abstract partial class DMCommMasterServer : IDeviceModelCommunicationMultiClientServer
    {
        #region 'Sequence' functions

        #region Sequence_MonitorDeviceParametersRequest()

        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_MonitorDeviceParametersRequest"/>.
        [SequenceImplementationFound]
        private void Sequence_MonitorDeviceParametersRequest_Proxy_58E06448(SequenceContext context)
        
        {
            // Reads the arguments back in the order the public method packed them: client at 0,
            // handle at 1, parameter array at 2. A change to that order in only one place makes
            // these casts throw InvalidCastException.
            object[] inputParams = context.SequenceParameters;
            Sequence_MonitorDeviceParametersRequest_Impl(
                context,
                (IDeviceParameterMonitoringClient)inputParams[0],
                (ConnectionHandle)inputParams[1],
                (DeviceParameterDescription[])inputParams[2]);
        }

        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_MonitorDeviceParametersRequest"/>.
        public virtual void Sequence_MonitorDeviceParametersRequest(
            SequenceContext context,
            IDeviceParameterMonitoringClient client,
            ConnectionHandle handle,
            DeviceParameterDescription[] deviceParameters)
        
        {
            // The delegate targets the proxy rather than an Impl method, because the stored
            // function takes only the context and must recover its typed arguments from
            // context.SequenceParameters.
            SequenceFunction sequenceFunction;

            sequenceFunction = new SequenceFunction(Sequence_MonitorDeviceParametersRequest_Proxy_58E06448);
            
            // A null context starts a fresh run. Because the parameter is reassigned locally, the
            // caller holds no reference to the new context.
            if (context == null)
                context = new SequenceContext();

            // A disposed context belongs to a run that has already finished, so it cannot carry a
            // new sequence. The caller must pass a new context or null, as the message states.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            // ExecuteSequence is given only the context and the argument array, so the function to
            // run has to be stored on the context before the call.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // The element order here must match the index reads in the proxy above.
            object[] parameters = new object[]{client,handle,deviceParameters};

            // The proxy expects to find these arguments in context.SequenceParameters when the
            // runner calls it.
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion // Sequence_MonitorDeviceParametersRequest()

        #region Sequence_UnmonitorDeviceParametersRequest()

        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_UnmonitorDeviceParametersRequest"/>.
        private void Sequence_UnmonitorDeviceParametersRequest_Impl_57BFFF75(
            SequenceContext context,
            IDeviceParameterMonitoringClient client,
            ConnectionHandle handle,
            DeviceParameterDescription[] deviceParameters)
        
        {
            // Filled by the connection checks through out parameters. On both the failure and the
            // success path it is the status placed in the response.
            CoDIAException connectionStatus;

            // A negative position means the runner never started this sequence, so running the
            // step is refused.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            // Executing is set before the switch and Finished after it, so the early break on a
            // bad connection also ends with the context marked Finished.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Only position 0 does work, because unmonitoring completes without waiting for a
            // device response.
            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        // Lets the coroutine diagnostics stop an attached debugger at the start of
                        // this step.
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();

                        LogTrace.Method.Enter(this, "Sequence_UnmonitorDeviceParametersRequest", context, client, handle, deviceParameters);
                        
                    #pragma warning disable 618 // Disable 'method is obsolete' warning
                        // Calls the obsolete LogDebug helper. Warning 618 is suppressed only
                        // around this line.
                        LogDebug("UnmonitorDeviceParametersRequest", context, handle, deviceParameters);
                    #pragma warning restore 618


                        // check input parameters
                        if ((!CheckConnection(out connectionStatus)) || (!CheckConnectionHandle(handle, out connectionStatus)))
                        {
                            // If the connection or handle check fails, the response carries that
                            // check's status, and the break skips filtering, removal and Work().
                            context.SetSequenceResult(new DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse(-1, connectionStatus, handle));
                            
                            LogTrace.Method.TerminateNormally(this, "Sequence_UnmonitorDeviceParametersRequest", "wrong handle or connection not open");
                            break;
                        }

                        // The filter is optional. When present, it sees the parameters as the
                        // client sent them, before SwitchToKnownContexts may replace the array.
                        if (_filter != null)
                            _filter.FilterUnmonitorRequest(deviceParameters);

                        // Passed by ref because it may replace the array, and the removal below
                        // then works on the replaced descriptions.
                        SwitchToKnownContexts(ref deviceParameters);


                        // remove parameter from monitored list
                        RemoveMonitoredParameters(client, deviceParameters);

                        // Logged after RemoveMonitoredParameters returns, and before monitor
                        // transactions are compacted.
                        Log.Debug(this, "UnmonitorDeviceParametersRequest (" + context.RequestIdentifier + ") succeeded");

                        // Compacts the monitor transactions after the removal, then calls Work()
                        // so the server processes the changed state.
                        CompactMonitorTransactions();
                        Work();
                        
                        // The first argument is -1 in every response built in this part. The
                        // outcome is carried by connectionStatus, whose value here is whatever
                        // CheckConnectionHandle set.
                        context.SetSequenceResult(new DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse(-1, connectionStatus, handle));
                        
                        LogTrace.Method.TerminateNormally(this, "Sequence_UnmonitorDeviceParametersRequest");

                    } break;

                // A position above 0 means the single step has already run, so resuming this
                // sequence throws ExecutionFinishedException.
                default:
                    if (context.ExecutionPosition > 0)
                        throw new ExecutionFinishedException();

                    break;
            }


            // prepare context for sequence finish
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        
        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_UnmonitorDeviceParametersRequest"/>.
        [SequenceImplementationFound]
        private void Sequence_UnmonitorDeviceParametersRequest_Proxy_57BFFF75(SequenceContext context)
        
        {
            object[] inputParams = context.SequenceParameters;
            Sequence_UnmonitorDeviceParametersRequest_Impl_57BFFF75(
                context,
                (IDeviceParameterMonitoringClient)inputParams[0],
                (ConnectionHandle)inputParams[1],
                (DeviceParameterDescription[])inputParams[2]);
        }


        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_UnmonitorDeviceParametersRequest"/>.
        public virtual void Sequence_UnmonitorDeviceParametersRequest(
            SequenceContext context,
            IDeviceParameterMonitoringClient client,
            ConnectionHandle handle,
            DeviceParameterDescription[] deviceParameters)
        
        {
            SequenceFunction sequenceFunction;

            sequenceFunction = new SequenceFunction(Sequence_UnmonitorDeviceParametersRequest_Proxy_57BFFF75);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = new object[]{client,handle,deviceParameters};

            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion // Sequence_UnmonitorDeviceParametersRequest()

        #region Sequence_MonitoredDeviceParametersInvalidRequest()

        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_MonitoredDeviceParametersInvalidRequest"/>.
        private void Sequence_MonitoredDeviceParametersInvalidRequest_Impl_C036CEDE(
            SequenceContext context,
            IDeviceParameterMonitoringClient client,
            ConnectionHandle handle,
            DeviceParameterDescription[] deviceParameters)
        
        {
            // On failure this holds the check result. On success it holds the status the checks
            // left, which is then passed into the response.
            CoDIAException connectionStatus;
            // Collects only the parameters that pass the one-shot filter below. Timer-based or
            // unknown descriptions are dropped.
            List<DeviceParameterDescription> oneshotMonitorParameters;
            DeviceParameterDescription deviceParameter;
            // Snapshot of the list, taken because AddMonitorOneshotParameters takes an array.
            DeviceParameterDescription[] oneshotMonitorParametersArray;

            // Same start guard as the other Impl methods: a negative position means the sequence
            // was never started.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        // Optional debugger stop at entry to the only step.
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();

                        LogTrace.Method.Enter(this, "Sequence_MonitoredDeviceParametersInvalidRequest", context, client, handle, deviceParameters);
                        
                    #pragma warning disable 618 // Disable 'method is obsolete' warning
                        LogDebug("MonitoredDeviceParametersInvalidRequest", context, handle, deviceParameters);
                    #pragma warning restore 618


                        // check input parameters
                        if ((!CheckConnection(out connectionStatus)) || (!CheckConnectionHandle(handle, out connectionStatus)))
                        {
                            // On a bad connection or handle, the response carries that status and
                            // nothing is re-monitored.
                            context.SetSequenceResult(new DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse(-1, connectionStatus, handle));

                            LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredDeviceParametersInvalidRequest", "wrong handle or connection not open");
                            break;
                        }

                        // The optional filter sees the client's array before SwitchToKnownContexts
                        // runs.
                        if (_filter != null)
                            _filter.FilterMonitoredInvalidRequest(deviceParameters);
                        
                        // By ref, so the loop below iterates the possibly replaced array.
                        SwitchToKnownContexts(ref deviceParameters);
                        

                        // compose array of parameters that need to be monitored
                        oneshotMonitorParameters = new List<DeviceParameterDescription>();

                        // adjust device parameter description objects to correct context
                        foreach (DeviceParameterDescription parameter in deviceParameters)
                        {
                            // Keeps a parameter only if its context refreshes OneShot and an equal
                            // description is already in _oneShotMonitoredParameters. For example,
                            // with A (one-shot, known), B (timer-based) and C (one-shot, not
                            // known), only A is re-added.
                            deviceParameter = parameter;

                            // only monitored valid parameters with context OneShot, and only if it is known already. Don't monitor non-oneshot parameters (timerbased) and unknown param
                            // this is correct according to Table 4-12 in DC_1_0_8_3_Interface_Specification.pdf
                            if ((ContextRefreshType(deviceParameter.Context) == CommunicationContext.RefreshType.OneShot) && OneshotMonitoredParameterKnown(deviceParameter))
                                oneshotMonitorParameters.Add(deviceParameter);
                        }

                        // read only monitored, oneshot parameters
                        if(oneshotMonitorParameters.Count > 0)
                        {
                            // Runs only when at least one parameter qualified. With none, no
                            // monitoring is added and Work() is not called, yet the response below
                            // still reports the connection status as on success.
                            oneshotMonitorParametersArray = oneshotMonitorParameters.ToArray();

                            // Passing false skips frequency handling, as the existing comment
                            // states. Work() then processes the newly added one-shot monitoring.
                            AddMonitorOneshotParameters(client, handle, oneshotMonitorParametersArray, false); // skip handling of frequencies, because only oneshot parameters monitored
                            Work();
                        }
                        
                        // Logged whether or not any parameter was re-added.
                        Log.Debug(this, "MonitoredDeviceParametersInvalidRequest (" + context.RequestIdentifier + ") succeeded");

                        // Built with the same shape as the failure response. Only connectionStatus
                        // separates the two.
                        context.SetSequenceResult(new DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse(-1, connectionStatus, handle));

                        LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredDeviceParametersInvalidRequest");

                    } break;

                default:
                    if (context.ExecutionPosition > 0)
                        throw new ExecutionFinishedException();

                    break;
            }


            // prepare context for sequence finish
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        
        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_MonitoredDeviceParametersInvalidRequest"/>.
        [SequenceImplementationFound]
        private void Sequence_MonitoredDeviceParametersInvalidRequest_Proxy_C036CEDE(SequenceContext context)
        
        {
            object[] inputParams = context.SequenceParameters;
            Sequence_MonitoredDeviceParametersInvalidRequest_Impl_C036CEDE(
                context,
                (IDeviceParameterMonitoringClient)inputParams[0],
                (ConnectionHandle)inputParams[1],
                (DeviceParameterDescription[])inputParams[2]);
        }

        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_MonitoredDeviceParametersInvalidRequest"/>.
        public virtual void Sequence_MonitoredDeviceParametersInvalidRequest(
            SequenceContext context,
            IDeviceParameterMonitoringClient client,
            ConnectionHandle handle,
            DeviceParameterDescription[] deviceParameters)
        
        {
            SequenceFunction sequenceFunction;

            sequenceFunction = new SequenceFunction(Sequence_MonitoredDeviceParametersInvalidRequest_Proxy_C036CEDE);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = new object[]{client,handle,deviceParameters};

            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion // Sequence_MonitoredDeviceParametersInvalidRequest()

        #region Sequence_MonitoredDeviceParametersContextChangedRequest()

        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_MonitoredDeviceParametersContextChangedRequest"/>.
        private void Sequence_MonitoredDeviceParametersContextChangedRequest_Impl_DB34CAF1(
            SequenceContext context,
            IDeviceParameterMonitoringClient client,
            ConnectionHandle handle,
            DeviceParameterDescription[] oldDeviceParameters,
            DeviceParameterDescription[] newDeviceParameters)
        
        {
            CoDIAException connectionStatus;
            // Becomes false if the arrays differ in length or any pair differs in name or
            // ClientId. No changes are made to monitoring unless it stays true.
            bool ok;
            int i;
            DeviceParameterDescription oldDeviceParameter, newDeviceParameter;

            // A negative position means the sequence never started, so the step is refused.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();

                        LogTrace.Method.Enter(this, "Sequence_MonitoredDeviceParametersContextChangedRequest", context, client, handle, oldDeviceParameters, newDeviceParameters);
                        
                    #pragma warning disable 618 // Disable 'method is obsolete' warning
                        // Only the old descriptions are passed to the debug log. The new ones
                        // appear in the trace entry above.
                        LogDebug("MonitoredDeviceParametersContextChangedRequest", context, handle, oldDeviceParameters);
                    #pragma warning restore 618


                        // check input parameters
                        if ((!CheckConnection(out connectionStatus)) || (!CheckConnectionHandle(handle, out connectionStatus)))
                        {
                            // On a bad connection or handle, the response carries that status and
                            // neither array is touched.
                            context.SetSequenceResult(new DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse(-1, connectionStatus, handle));

                            LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredDeviceParametersContextChangedRequest", "wrong handle or connection not open");
                            break;
                        }

                        // The filter receives both arrays before either is switched to known
                        // contexts.
                        if (_filter != null)
                            _filter.FilterMoitoredContextChangedRequest(oldDeviceParameters, newDeviceParameters);

                        // Both arrays are switched independently, so the name and ClientId
                        // comparison below works on the switched descriptions.
                        SwitchToKnownContexts(ref oldDeviceParameters);
                        SwitchToKnownContexts(ref newDeviceParameters);
                        
                        // array sizes must be the same
                        ok = oldDeviceParameters.Length == newDeviceParameters.Length;

                        // names and clientId must be the same
                        for (i = 0; i < oldDeviceParameters.Length && i < newDeviceParameters.Length; i++)
                        {
                            // The loop stops at the shorter array, so unequal lengths cannot index
                            // out of range, and ok is already false from the length check. For
                            // example, old [A/client 1, B/client 1] and new [A/client 1, B/client
                            // 2] fail at index 1 on ClientId.
                            oldDeviceParameter = oldDeviceParameters[i];
                            newDeviceParameter = newDeviceParameters[i];
                            if (oldDeviceParameter.DeviceParameterName != newDeviceParameter.DeviceParameterName || oldDeviceParameter.ClientId != newDeviceParameter.ClientId)
                                ok = false;
                        }

                        // handle data
                        if(ok)
                        {
                            // remove old parameters from monitored list
                            RemoveMonitoredParameters(client, oldDeviceParameters);

                            // add parameters as new ones to monitored list
                            AddMonitoredParameters(client, handle, newDeviceParameters);

                            // Reached only on a match, after the old descriptions are removed and
                            // the new ones added. Removal comes first, so the old entries are gone
                            // before the replacements are registered. Compaction and Work() then
                            // run once for both changes.
                            CompactMonitorTransactions();
                            Work();

                            Log.Debug(this, "MonitoredDeviceParametersContextChangedRequest (" + context.RequestIdentifier + ") succeeded");
                        }
                        else
                        {
                            // On a mismatch, the connection status is replaced with
                            // NoParametersGivenException. This exception goes into the response,
                            // and monitoring is left unchanged.
                            connectionStatus = new NoParametersGivenException("old and new array don't match");
                            Log.Debug(this, "MonitoredDeviceParametersContextChangedRequest (" + context.RequestIdentifier + ") failed.", connectionStatus);
                        }


                        // Carries either the status left by the connection checks or the mismatch
                        // exception set above.
                        context.SetSequenceResult(new DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse(-1, connectionStatus, handle));

                        LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredDeviceParametersContextChangedRequest");

                    } break;

                default:
                    if (context.ExecutionPosition > 0)
                        throw new ExecutionFinishedException();

                    break;
            }


            // prepare context for sequence finish
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_MonitoredDeviceParametersContextChangedRequest"/>.
        [SequenceImplementationFound]
        private void Sequence_MonitoredDeviceParametersContextChangedRequest_Proxy_DB34CAF1(SequenceContext context)
        
        {
            // This proxy reads four slots: the old array at index 2 and the new array at index 3,
            // matching the packing order in the public method.
            object[] inputParams = context.SequenceParameters;
            Sequence_MonitoredDeviceParametersContextChangedRequest_Impl_DB34CAF1(
                context,
                (IDeviceParameterMonitoringClient)inputParams[0],
                (ConnectionHandle)inputParams[1],
                (DeviceParameterDescription[])inputParams[2],
                (DeviceParameterDescription[])inputParams[3]);
        }


        /// <see cref="IDeviceParameterMonitoringMultiClientServer.Sequence_MonitoredDeviceParametersContextChangedRequest"/>.
        public virtual void Sequence_MonitoredDeviceParametersContextChangedRequest(
            SequenceContext context,
            IDeviceParameterMonitoringClient client,
            ConnectionHandle handle,
            DeviceParameterDescription[] oldDeviceParameters,
            DeviceParameterDescription[] newDeviceParameters)
        
        {
            SequenceFunction sequenceFunction;

            sequenceFunction = new SequenceFunction(Sequence_MonitoredDeviceParametersContextChangedRequest_Proxy_DB34CAF1);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Old descriptions go before new ones, matching the proxy's index 2 and index 3 reads.
            object[] parameters = new object[]{client,handle,oldDeviceParameters,newDeviceParameters};

            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion // Sequence_MonitoredDeviceParametersContextChangedRequest()

        #region One-Shot monitored device parameters handling

        /// <summary>
        /// Handler when new device parameters are monitored.
        /// </summary>
        /// <param name="parameters">The parameters added to the monitoring list.</param>
        private void OneshotMonitoredParametersAdded(IEnumerable<DeviceParameterDescription> parameters)
        {
            // Appends each description without a duplicate check, so the same description can be
            // listed more than once.
            LogTrace.Method.Enter(this, "OneshotMonitoredParametersAdded", parameters);

            foreach (DeviceParameterDescription parameter in parameters)
                _oneShotMonitoredParameters.Add(parameter);

            LogTrace.Method.TerminateNormally(this, "OneshotMonitoredParametersAdded");
        }

        /// <summary>
        /// Handler when monitored device parameter is removed from monitoring list.
        /// </summary>
        /// <param name="parameter">The parameter being removed from the monitoring.</param>
        private void OneshotMonitoredParameterRemoved(DeviceParameterDescription parameter)
        {
            LogTrace.Method.Enter(this, "OneshotMonitoredParameterRemoved", parameter);

            // Finds the first entry that matches both by name and by Equals. Only that one entry
            // is removed, so a duplicate added twice needs two removals.
            int index = GetOneshotMonitoredParameterIndex(parameter);

            if (index != -1)
            {
                _oneShotMonitoredParameters.RemoveAt(index);
            }
            else
            {
                // Built only when the parameter is not found. It is the count followed by each
                // entry, for example "2: X; Y; ", so the contract failure shows the whole list.
                string currentlyMonitored = _oneShotMonitoredParameters.Count + ": ";
                foreach (DeviceParameterDescription d in _oneShotMonitoredParameters)
                    currentlyMonitored += d + "; ";

                // Reports the failed lookup through DbC with the missing parameter and the current
                // list.
                DbC.Fail(this, "OneshotMonitoredParameterRemoved: Parameter not found: " + parameter + "; currently monitored parameters: " + currentlyMonitored);
            }

            LogTrace.Method.TerminateNormally(this, "OneshotMonitoredParameterRemoved");
        }

        /// <summary>
        /// Linear search over _oneShotMonitoredParameters. An entry matches only if its
        /// DeviceParameterName equals the given one and Equals returns true. Returns -1 when
        /// nothing matches, which both callers test for.
        /// </summary>
        private int GetOneshotMonitoredParameterIndex(DeviceParameterDescription parameter)
        {
            for (int i = 0; i < _oneShotMonitoredParameters.Count; i++)
            {
                DeviceParameterDescription p = _oneShotMonitoredParameters[i];
                if (p.DeviceParameterName == parameter.DeviceParameterName && p.Equals(parameter))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Checks whether the given parameter is known as monitored one-shot parameter.
        /// </summary>
        /// <param name="parameter">The monitored oneshot parameter description.</param>
        /// <returns>'true' if the given parameter description equals such a contained in the monitored oneshot parameter list.</returns>
        private bool OneshotMonitoredParameterKnown(DeviceParameterDescription parameter)
        {
            // Used by the invalid-request sequence to re-monitor only one-shot parameters that
            // were registered before.
            return GetOneshotMonitoredParameterIndex(parameter) != -1;
        }

        #endregion // One-Shot monitored device parameter handling

        #region Sequence_ReadDeviceParametersRequest()

        /// <see cref="IDeviceModelCommunicationMultiClientServer.Sequence_ReadDeviceParametersRequest"/>.
        private void Sequence_ReadDeviceParametersRequest_Impl_2676FBF1(
            SequenceContext context,
            IDeviceModelCommunicationClient client,
            ConnectionHandle handle,
            int clientRef,
            DeviceParameterDescription[] deviceParameters)
        
        {
            // Initialized to its default value so that it is definitely assigned when it is pushed
            // onto the context stack before the first yield.
            DeviceModelCommunicationClientData.ReadDeviceParametersResponse readResponseParameters = default(DeviceModelCommunicationClientData.ReadDeviceParametersResponse);
            CoDIAException connectionStatus;
            // Kept as a single array so that the trace arguments can be pushed onto the context
            // and survive a suspension.
            object[] traceParameters;

            // A negative position means the sequence was never started.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // restore the local state of a resumed sequence
            if (context.ExecutionPosition != 0)
            {
                // On resume, pops in the reverse of the push order below (connectionStatus, then
                // response, then trace), because the context stack returns the last pushed object
                // first.
                traceParameters = (object[])context.PopObject();
                readResponseParameters = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)context.PopObject();
                connectionStatus = (CoDIAException)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();

                        // Created once at position 0. A resumed run gets the array back from the
                        // context stack instead.
                        traceParameters = new object[] { context, client, handle, clientRef, deviceParameters };
                        LogTrace.Method.Enter(this, "Sequence_ReadDeviceParametersRequest", traceParameters);
                        
                    #pragma warning disable 618 // Disable 'method is obsolete' warning
                        LogDebug("ReadDeviceParametersRequest", context, handle, deviceParameters);
                    #pragma warning restore 618


                        // check input parameters
                        if ((!CheckConnection(out connectionStatus)) || (!CheckConnectionHandle(handle, out connectionStatus)))
                        {
                            // On a bad connection or handle, the response is set immediately and
                            // the break skips queuing and waiting, so no second step runs.
                            context.SetSequenceResult(new DeviceModelCommunicationClientData.ReadDeviceParametersResponse(-1, connectionStatus, handle, clientRef));
                            
                            LogTrace.Method.TerminateNormally(this, "Sequence_ReadDeviceParametersRequest", "wrong handle or connection not open");
                            break;
                        }

                        // The optional filter sees the requested parameters before
                        // SwitchToKnownContexts may replace the array.
                        if (_filter != null)
                            _filter.FilterReadRequest(deviceParameters);

                        SwitchToKnownContexts(ref deviceParameters);

                        // Queues the read together with a description that carries the parameters,
                        // client, request identifier, handle and clientRef. Work() then processes
                        // the queue.
                        AddReadParameters(deviceParameters, new ReadParameterRequestDescription(deviceParameters, client, context.RequestIdentifier, handle, clientRef));
                        Work();

                        // If WaitForResponse(1) is true, the sequence suspends: the locals go onto
                        // the context stack and the four arguments are written back into
                        // SequenceParameters. The method then returns without marking the context
                        // Finished. The 1 matches the label of the response step.
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            context.PushObject(connectionStatus);
                            context.PushObject(readResponseParameters);
                            context.PushObject(traceParameters);
                            // These slots must keep the order client, handle, clientRef,
                            // parameters so that the resumed call recovers the same arguments.
                            context.SequenceParameters[0] = client;
                            context.SequenceParameters[1] = handle;
                            context.SequenceParameters[2] = clientRef;
                            context.SequenceParameters[3] = deviceParameters;
                            return;
                        }
                        // When no wait is needed, goto case 1 handles the response in this same
                        // call. The locals are still in scope here, so nothing is popped.
                        context.BreakAfterYield = true;
                        goto case 1;
                    }

                case 1:
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();

                        // Checks the type of the stored result before the cast below, so a
                        // response of another type is caught by the contract check rather than by
                        // the cast.
                        DbC.AssertResponseType(this, context, typeof(DeviceModelCommunicationClientData.ReadDeviceParametersResponse));

                        readResponseParameters = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)context.ExecutionResult.Result;

                        // The filter may act on the returned parameter values before they are
                        // copied into the client's response.
                        if (_filter != null)
                            _filter.FilterReadResponse(readResponseParameters.DeviceParameters);

                        // Rebuilds the response with this request's handle and clientRef, taking
                        // ResponseCode and DeviceParameters from the received response.
                        context.SetSequenceResult(new DeviceModelCommunicationClientData.ReadDeviceParametersResponse(-1, readResponseParameters.ResponseCode, handle, clientRef, readResponseParameters.DeviceParameters));

                        LogTrace.Method.TerminateNormally(this, "Sequence_ReadDeviceParametersRequest");
                    } break;

                // A position above 1 means both steps have run, so resuming again throws
                // ExecutionFinishedException.
                default:
                    if (context.ExecutionPosition > 1)
                        throw new ExecutionFinishedException();

                    break;
            }


            // prepare context for sequence finish
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        
        #endregion // Sequence_ReadDeviceParametersRequest()
        #endregion
    }
}
