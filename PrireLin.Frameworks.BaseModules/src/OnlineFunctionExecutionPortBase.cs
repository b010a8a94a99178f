using System;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Provides a base implementation for the OnlinePort of a device application module.
    /// </summary>
    public abstract class OnlineFunctionExecutionPortBase : OnlinePortBase
    {
        /// <summary>
        /// Created in InitializeInternal and disposed in Dispose. GetService and the
        /// FunctionExecutionServer property hand it out as is, so both are meant to be used only
        /// after initialization.
        /// </summary>
        private FunctionExecutionServer _functionExecutionServer;
        /// <summary>
        /// Set by CancelFunctionExecution and cleared when Sequence_WaitOnline starts a new wait.
        /// Once a cancel has been requested during a wait, Cancel stays true until the next wait starts.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// Request identifier of the sequence parked in Sequence_WaitOnline; -1 means no sequence
        /// is waiting. The handlers and the cancel request resume a sequence only while this is not
        /// -1, and the sequence sets it back to -1 as soon as it resumes.
        /// </summary>
        private int _waitingConnectionStateChangedCoRoutine = -1;

        /// <summary>
        /// Initializes a new instance of the OnlineFunctionExecutionPortBase class.
        /// </summary>
        protected OnlineFunctionExecutionPortBase(OnlineSessionBase session) : base(session)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OnlineFunctionExecutionPortBase class with specified settings.
        /// </summary>
        /// <param name="lockDataset">Define if locking of the session is to be automatically enabled after
        /// initialization.</param>
        /// <param name="suppressOnlineOfflineSync">Define if automatic offline to online synchronization is
        /// applied when the port is activated online.</param>
        protected OnlineFunctionExecutionPortBase(bool lockDataset, bool suppressOnlineOfflineSync, OnlineSessionBase session) : base(lockDataset, suppressOnlineOfflineSync, session)
        {
        }


        #region overrides
        /// <summary>
        /// Carries out the initialization of the data port and its components.
        /// </summary>
        /// <remarks>
        /// Creates the function execution server and registers for connection state changes.
        /// </remarks>
        protected internal override void InitializeInternal()
        {
            base.InitializeInternal();
            _functionExecutionServer = new FunctionExecutionServer(SequenceDomain);

            // Both handlers only resume a waiting Sequence_WaitOnline. Dispose removes them with
            // new delegates for the same method and target, which delegate equality matches.
            this.MainPort.DeviceModelCommunicationManager.ConnectionStateChangedEvent += new EventHandler<ConnectionStateChangedEventArgs>(MainPort_ConnectionStateChangedEvent);
            this.MainPort.CommunicationAllowedChanged += new EventHandler<CommunicationAllowedChangedEventArgs>(MainPort_CommunicationAllowedChanged);
        }



        /// <summary>
        /// Releases the unmanaged and optionally the managed resources used by the object.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (!IsDisposed))
            {
                Log.Debug(this, "Dispose");
                this.MainPort.DeviceModelCommunicationManager.ConnectionStateChangedEvent -= new EventHandler<ConnectionStateChangedEventArgs>(MainPort_ConnectionStateChangedEvent);
                MainPort.CommunicationAllowedChanged -= new EventHandler<CommunicationAllowedChangedEventArgs>(MainPort_CommunicationAllowedChanged);
                _functionExecutionServer.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Returns an implementation of the requested service.
        /// </summary>
        /// <param name="serviceName">The type of the service interface to query.</param>
        /// <param name="client">The client using the service.</param>
        /// <returns>The service interface on success; otherwise null.</returns>
        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            DbC.RequireNotDisposed(this, IsDisposed);

            // Every client gets the same server instance. SetClient replaces the previous client,
            // so callbacks go to the latest requester, or to null if the client does not implement
            // IFunctionExecutionClient.
            if (serviceName == typeof(IFunctionExecutionServer))
            {
                _functionExecutionServer.SetClient(client as IFunctionExecutionClient);
                return _functionExecutionServer;
            }
            return base.GetService(serviceName, client);
        }
        #endregion


        protected FunctionExecutionServer FunctionExecutionServer
        {
            get { return _functionExecutionServer; }
        }

        #region Cancel
        /// <summary>
        /// Requests the cancellation of function execution.
        /// </summary>
        /// <remarks>The cancel request may be ignored by the function execution.<br/>
        /// Executing port classes should override this method to set necessary flags and it must call
        /// this implementation with higher priority than its own code.</remarks>
        /// <param name="reference">The reference that has been specified on requesting function execution.</param>
        protected virtual bool CancelFunctionExecution(object reference)
        {
            DbC.Require(this, reference == null, "Reference is not null");
            // Only a pending wait can be cancelled. The wait resumes with the current state and
            // the continue flag set to true; the sequence then sees Cancel and leaves its loop.
            if (_waitingConnectionStateChangedCoRoutine != -1)
            {
                _cancel = true;
                CoRoutine.ContinueSequence(_waitingConnectionStateChangedCoRoutine, CoDIAException.Success, ((OfflineSessionBase)SessionDataObjectContainer).CommunicationInformation.ConnectionState.Value, true);
                return (true);
            }
            return (false);
        }

        protected bool Cancel
        {
            get { return _cancel; }
        }
        #endregion



        #region connection state/communication allowed handling
        void MainPort_ConnectionStateChangedEvent(object sender, ConnectionStateChangedEventArgs e)
        {
            if (_waitingConnectionStateChangedCoRoutine != -1)
            {
                // The second response parameter is true, so any new state counts as progress and
                // the sequence keeps waiting until ConnectionEstablished or a drop in state.
                CoRoutine.ContinueSequence(_waitingConnectionStateChangedCoRoutine, CoDIAException.Success, e.ConnectionState, true);
            }
        }

        void MainPort_CommunicationAllowedChanged(object sender, CommunicationAllowedChangedEventArgs e)
        {
            if (_waitingConnectionStateChangedCoRoutine != -1)
            {
                // Forwards the current state with the new allowed flag. If the flag is false, any
                // state other than Initializing or ConnectionEstablished ends the wait.
                CoRoutine.ContinueSequence(_waitingConnectionStateChangedCoRoutine, CoDIAException.Success, MainPort.DeviceModelCommunicationManager.ConnectionState, e.CommunicationAllowed);
            }
        }
        #endregion


        #region Sequences

        //********* Sequence_WaitOnline **
        private void Sequence_WaitOnline_Impl_97752F4E(SequenceContext context)
        {
            EConnectionState connectionState = new EConnectionState();
            EConnectionState consideredConnectionState = new EConnectionState();
            bool alwaysContinueOnOkIndication = new bool();
            // Position 0 is a fresh start, 1 a resume after a connection event or cancel, and 2 a
            // resume after the timer response.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
                // Locals come back in the reverse of the push order used before each suspension.
                alwaysContinueOnOkIndication = (bool)context.PopObject();
                consideredConnectionState = (EConnectionState)context.PopObject();
                connectionState = (EConnectionState)context.PopObject();
            }
            int position = context.ExecutionPosition;
            if (position > 2) throw new ExecutionFinishedException();
            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                _cancel = false;
                connectionState = MainPort.DeviceModelCommunicationManager.ConnectionState;
                // If communication is disabled, the sequence fails at once instead of waiting for
                // a connection that cannot come.
                if (!Dataset.CommunicationInformation.CommunicationEnabled.Value)
                {
                    context.SetSequenceResult(new CoDIAException("No communication set"));
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
            }
            if (position != 2)
            {
                bool resumed = position == 1;
                while (resumed || connectionState != EConnectionState.ConnectionEstablished)
                {
                    if (!resumed)
                    {
                        Log.Info(this, "Waiting for connection to device");
                        // Register before yielding so an event raised from now on can resume this
                        // sequence.
                        _waitingConnectionStateChangedCoRoutine = context.RequestIdentifier;
                        context.Yield();
                        // True means the sequence is suspended. Its locals must be saved and the
                        // method must return; it re-enters at position 1.
                        if (context.WaitForResponse(1))
                        {
                            context.PushObject(connectionState);
                            context.PushObject(consideredConnectionState);
                            context.PushObject(alwaysContinueOnOkIndication);
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    resumed = false;
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                    _waitingConnectionStateChangedCoRoutine = -1;
                    // The response parameters are the (connection state, continue flag) pair
                    // passed to ContinueSequence.
                    consideredConnectionState = (EConnectionState)((object[])context.ExecutionResult.ResponseParameters)[0];
                    alwaysContinueOnOkIndication = (bool)((object[])context.ExecutionResult.ResponseParameters)[1];
                    // A drop to a lower state ends the wait, which relies on the ordering of the
                    // EConnectionState values.
                    if (Cancel || consideredConnectionState < connectionState) break;
                    if (consideredConnectionState != EConnectionState.Initializing) if (consideredConnectionState != EConnectionState.ConnectionEstablished) if (!alwaysContinueOnOkIndication) break;
                    connectionState = consideredConnectionState;
                }
                if (connectionState != EConnectionState.ConnectionEstablished)
                {
                    context.SetSequenceResult(new CoDIAException("No connection to device"));
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
                // Even once connected, success is reported from a later turn through the timer
                // response at position 2, not inside the event that resumed the wait.
                CreateTimer().SynchronizeRequest(context.RequestIdentifier);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.PushObject(connectionState);
                    context.PushObject(consideredConnectionState);
                    context.PushObject(alwaysContinueOnOkIndication);
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            context.SetSequenceResult(CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        [SequenceImplementationFound()]
        private void Sequence_WaitOnline_Proxy_97752F4E(SequenceContext context)
        {
            Sequence_WaitOnline_Impl_97752F4E(context);
        }

        protected void Sequence_WaitOnline(SequenceContext context)
        {
            SequenceFunction func = new SequenceFunction(Sequence_WaitOnline_Proxy_97752F4E);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = func;

            object[] parameters = new object[] {
			};
            CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion
    }
}
