/*
 * Connects a device model by driving the DeviceModelCommunicationManagerStatemachine base class.
 * The desired and allowed flags are stored in fields and then sent as events, and the base class
 * answers through the overridden guards, which read those fields and the protect counter, and
 * through actions such as OpenConnection, CloseConnection, StartReconnect and IdleEntry. Opening
 * and closing run as two-step coroutine sequences: each calls the ConnectionManager with a child
 * context, yields, and on resume stores or clears the connection handle and sends the response
 * back as an event. After each transition the new state is mapped to an EConnectionState, which is
 * raised only when it changes. A caller of Sequence_WaitUntilIdle is parked until IdleEntry
 * resumes it.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
	
    internal class DeviceModelCommManager: DeviceModelCommunicationManagerStatemachine, IDeviceModelCommunicationManager, IConnectionManagerClient, IReconnectManagerClient
    {
        #region private data

        /// <summary>
        /// Domain given to every SequenceContext made by CreateSequenceContext, which is where
        /// OpenConnection and CloseConnection get their contexts.
        /// </summary>
        private readonly string _sequenceDomain;

        /// <summary>
        /// Both flags are written before their change event is sent, so the guards evaluated for
        /// that event already see the new values.
        /// </summary>
        private bool _commAllowed;
        private bool _commDesired = false;
        /// <summary>
        /// Set from the open-connection result and cleared to null after a close response or a
        /// matching abort notification; CloseConnection passes it to the ConnectionManager.
        /// </summary>
        private ConnectionHandle _handle;

        /// <summary>
        /// -1 means no sequence is waiting for idle; any other value is the request id of the
        /// Sequence_WaitUntilIdle call that IdleEntry will resume. Only one id is held, so a second
        /// waiting call replaces the first.
        /// </summary>
        private int _waitShutdownSequenceId = -1;

        /// <summary>
        /// Incremented by every ProtectConnection call whatever the state, so protection requested
        /// before going online is seen by the open-connection guards.
        /// </summary>
        private int _protectedCommunicationDesiredCounter = 0; //counts the protect set Calls

        #endregion

        #region constructor

        public DeviceModelCommManager(string sequenceDomain)
        {
            _sequenceDomain = sequenceDomain;
        }
        #endregion
        
        #region IDeviceModelCommunicationManager Members

        public event EventHandler ConnectionTryFailedEvent;

        public void TryConnect()
        {
            SendAndExecute(PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.EventID.ReconnectTrigger);
        }

		/// <summary>
		/// Both must be assigned before the state machine runs OpenConnection, CloseConnection,
		/// StartReconnect or StopReconnect, which use them without checks.
		/// </summary>
		public IConnectionManager ConnectionManager { get; set; }

		public IReconnectManager ReconnectManager { get; set; }

		public bool CommunicationDesired
		{
			get
			{
				return _commDesired;
			}
			set
			{
				// CommDesiredChanged is sent even when the value did not change, and the guards it
				// triggers read the value just stored.
				_commDesired = value;

            		SendAndExecute(PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.EventID.CommDesiredChanged);
			}
		}

		/// <summary>
		/// Null before the first open result and again after a close response or a matching abort.
		/// </summary>
		public ConnectionHandle ConnectionHandle
        {
            get
            {
                return _handle;
            }
        }

        #region public Sequence_WaitUntilIdle Command

        /// <summary>
        /// Finishes at once when the machine is in either idle state. Otherwise the request id is
        /// parked and IdleEntry resumes it. A null context is replaced by a new one, and a disposed
        /// one throws.
        /// </summary>
        public void Sequence_WaitUntilIdle(SequenceContext context)
        {
            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            }

            // The proxy is the function the coroutine runner calls with the context; the parameter
            // array is empty because the sequence takes none.
            context.ContextInformation.SequenceFunction = Sequence_WaitUntilIdle_Proxy;

            object[] sequenceParams = new object[]{};

            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParams);
        }

        //DO NOT ADAPT
        [SequenceImplementationFoundAttribute()]
        private void Sequence_WaitUntilIdle_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;

            Sequence_WaitUntilIdle_Impl(context);
        }

        /// <summary>
        /// Two-step coroutine body. At position 0 it runs up to the yield; when WaitForResponse(1)
        /// returns true it returns and is later re-entered at position 1, which skips the first
        /// block and marks the sequence finished. Positions below 0 or above 1 throw. The open and
        /// close sequences below use the same layout.
        /// </summary>
        private void Sequence_WaitUntilIdle_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition > 1)
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }

            if (context.ExecutionPosition == 0)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                if ((PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.StateID.Top_Idle_CommAllowed == CurrentState) ||
                    (PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.StateID.Top_Idle_CommNotAllowed == CurrentState))
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                // The id is stored before yielding so that IdleEntry can find it when the machine
                // next reaches idle.
                _waitShutdownSequenceId = context.RequestIdentifier;
                context.Yield();

                if (context.WaitForResponse(1))
                {
                    return;
                }
                // When WaitForResponse(1) returns false, no suspension happens and execution goes
                // straight on to the finishing step.
                context.BreakAfterYield = true;
            }

            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            //nothing special to do here

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        /// <summary>
        /// The field is reset before ContinueSequence, so the same id is never resumed twice by a
        /// later idle entry.
        /// </summary>
        protected override void IdleEntry()
        {
            if (_waitShutdownSequenceId != -1)
            {
                int requestId = _waitShutdownSequenceId;
                _waitShutdownSequenceId = -1;
                BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(requestId);
            }
        }

		/// <summary>
		/// Called by CommunicationAllowedSubscriber on each value change of the permission boolean;
		/// the field is stored before CommAllowedChanged is sent.
		/// </summary>
		public void SetCommunicationAllowedState(bool allowed)
		{
            _commAllowed = allowed;
            SendAndExecute(DeviceModelCommunicationManagerStatemachine.EventID.CommAllowedChanged);
		}

		/// <summary>
		/// Notifications for other handles are ignored. For a matching handle, the handle is
		/// cleared in any state, but the event is sent to the machine only from the two online
		/// states and CloseConnection.
		/// </summary>
		public void ConnectionAbortedNotification(ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters parameters)
		{
		    if (handle.Equals(_handle))
		    {
                    BrinoLin.Infrastructure.Logging.Log.Debug(this, "Connection aborted: " + handle);

                    _handle = null;
			    if (CurrentState == DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_Online_Protected ||
                    CurrentState == DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_Online_Unprotected ||
                    CurrentState == DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_CloseConnection)
			    {
				    SendAndExecute(DeviceModelCommunicationManagerStatemachine.EventID.ConnectionAbortedNotification);
			    }
		    }
		}

        /// <summary>
        /// Listeners of ConnectionTryFailedEvent hear of the failure before the reconnect manager
        /// is told that a reconnect is needed.
        /// </summary>
        protected override void StartReconnect()
        {
            BrinoLin.Infrastructure.Logging.Log.Debug(this, "Reconnect desired");

            if (ConnectionTryFailedEvent != null)
                ConnectionTryFailedEvent(this, System.EventArgs.Empty);

            ReconnectManager.ReconnectNecessary();
        }

        protected override void StopReconnect()
        {
            BrinoLin.Infrastructure.Logging.Log.Debug(this, "Reconnect not desired");

            ReconnectManager.NoReconnectNecessary();
		}

        /// <summary>
        /// Each open gets a fresh context from CreateSequenceContext, in the domain given to the
        /// constructor.
        /// </summary>
        protected override void OpenConnection()
        {
            SequenceContext context = CreateSequenceContext();
            Sequence_OpenConnection(context);
        }

        #region public Sequence_OpenConnection Command

        private void Sequence_OpenConnection(SequenceContext context)
        {
            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            }

            context.ContextInformation.SequenceFunction = Sequence_OpenConnection_Proxy;

            object[] sequenceParams = new object[]{};

            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParams);
        }

        //DO NOT ADAPT
        [SequenceImplementationFoundAttribute()]
        private void Sequence_OpenConnection_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;

            Sequence_OpenConnection_Impl(context);
        }

        private void Sequence_OpenConnection_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition > 1)
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }

            if (context.ExecutionPosition == 0)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                BrinoLin.Infrastructure.Logging.Log.Info(this, "Open connection");

                // The child context ties the ConnectionManager sequence to this one; its result is
                // read after the resume.
                ConnectionManager.Sequence_OpenConnection(context.NewChild());
                context.Yield();

                if (context.WaitForResponse(1))
                {
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // The open response is expected only while the machine is still in OpenConnection.
            DbC.Assert(this, CurrentState == PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_OpenConnection, "OpenConnectionResponse received in wrong state");
            // The result is taken as a handle even when the response code reports a failure; the
            // as cast gives null for any other object. The response code then becomes args[0] of
            // the OpenConnectionResponse guards, which read it as a CoDIAException.
            _handle = context.ExecutionResult.ToObject() as ConnectionHandle;

            BrinoLin.Infrastructure.Logging.Log.Debug(this, "Open connection result: " + context.ExecutionResult.ResponseCode + "; Handle: " + _handle);
            SendAndExecute(DeviceModelCommunicationManagerStatemachine.EventID.OpenConnectionResponse, context.ExecutionResult.ResponseCode);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        protected override void CloseConnection()
        {
            SequenceContext context = CreateSequenceContext();
            Sequence_CloseConnection(context);
        }

        #region public Sequence_CloseConnection Command

        private void Sequence_CloseConnection(SequenceContext context)
        {
            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            }

            context.ContextInformation.SequenceFunction = Sequence_CloseConnection_Proxy;

            object[] sequenceParams = new object[]{};

            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParams);
        }

        //DO NOT ADAPT
        [SequenceImplementationFoundAttribute()]
        private void Sequence_CloseConnection_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;

            Sequence_CloseConnection_Impl(context);
        }

        private void Sequence_CloseConnection_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition > 1)
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }

            if (context.ExecutionPosition == 0)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                BrinoLin.Infrastructure.Logging.Log.Info(this, "Close connection: " + _handle);

                // Closes whatever handle is current, possibly null if an abort already cleared it.
                ConnectionManager.Sequence_CloseConnection(context.NewChild(), _handle);
                context.Yield();

                if (context.WaitForResponse(1))
                {
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            BrinoLin.Infrastructure.Logging.Log.Debug(this, "Close connection result: " + context.ExecutionResult.ResponseCode);
            // The handle is cleared after the response whatever its code.
            _handle = null;
		
            // If the machine has left CloseConnection by the time the response arrives, the
            // response is not sent as an event.
            if (CurrentState == DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_CloseConnection)
            {
                SendAndExecute(DeviceModelCommunicationManagerStatemachine.EventID.CloseConnectionResponse, context.ExecutionResult.ResponseCode);
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        /// <summary>	
        /// Protect connection against release while communication is activ in operating state and call disconnect,
        /// find and connect.
        /// NOTE: the method must only be called in online state (Operating Online), else it is ignored.
        /// </summary>
        public void ProtectConnection()
        {
            // Every call is counted, but the ProtectConnection event is sent only from
            // Online_Unprotected. Calls made earlier take effect when an open succeeds, through
            // the guard that checks the counter.
            _protectedCommunicationDesiredCounter++;
            if (PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_Online_Unprotected == CurrentState)
            {
                BrinoLin.Infrastructure.Logging.Log.Info(this, "Protect connection");
                SendAndExecute(PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.EventID.ProtectConnection);
            }
        }

        /// <summary>
        /// Unprotect connection against release while communication is activ in operating state.
        /// NOTE: the method must only be called in online state (Operating Online), else it is ignored.
        /// </summary>
        public void UnprotectConnection()
        {
            // Example: two protects and then one unprotect leave the counter at 1 and the
            // connection protected. The second unprotect brings it to 0 and sends
            // UnprotectConnection if the machine is in Online_Protected.
            _protectedCommunicationDesiredCounter--;
            DbC.Assert(this,_protectedCommunicationDesiredCounter >=0,"ProtectedCommunicationDesiredCounter must not become negative");
            // Protection is left only when the last open protect call is released.
            if (_protectedCommunicationDesiredCounter == 0 &&
                PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.StateID.Top_CommDesired_Online_Protected == CurrentState)
            {
                BrinoLin.Infrastructure.Logging.Log.Info(this, "Unprotect connection");
                SendAndExecute(PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceModelCommunicationManagerStatemachine.EventID.UnprotectConnection);
            }
        }

        #endregion

        #region called if Statemachine enters or leaves an state, e.g.connected, disconnected
        /// <summary>
        /// Raised from the machine's connected and disconnected notifications, with
        /// CommunicationAllowed or Disconnected. This is separate from ConnectionStateChangedEvent,
        /// which follows every mapped state.
        /// </summary>
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectedDisconnectedChangedEvent;
        
        protected override void ConnectedNotification()
        {
            if (ConnectedDisconnectedChangedEvent != null)
            {
                ConnectedDisconnectedChangedEvent(this, new ConnectionStateChangedEventArgs(EConnectionState.CommunicationAllowed));
            }
        }
        protected override void DisconnectedNotification()
        {
            if (ConnectedDisconnectedChangedEvent != null)
            {
                ConnectedDisconnectedChangedEvent(this, new ConnectionStateChangedEventArgs(EConnectionState.Disconnected));
            }
        }
        #endregion
        #region connection state handling part
        
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChangedEvent;

        /// <summary>
        /// Raises the event only when the value differs. For example, going from WaitReconnect to
        /// CommDesired_CommNotAllowed maps to Disconnected both times and raises nothing.
        /// </summary>
        private void SetConnectionState(EConnectionState state)
        {
            if (_connectionState != state)
            {
                _connectionState = state;
                if (ConnectionStateChangedEvent != null)
                {
                    ConnectionStateChangedEvent(this, new ConnectionStateChangedEventArgs(state));
                }
            }
        }

        /// <summary>
        /// Starts as Disconnected, so a first transition into any state mapped to Disconnected
        /// raises no event.
        /// </summary>
        private EConnectionState _connectionState = EConnectionState.Disconnected;
        public EConnectionState ConnectionState { get { return _connectionState; } }

        /// <summary>
        /// After the base handling, the state just entered is mapped to a connection state. Any
        /// state not listed fails a DbC check, so a new state of the machine must also be added
        /// here.
        /// </summary>
        protected override void OnTransitionCompleted(Infrastructure.Statemachine.TransitionCompletedEventArgs e)
        {
	        base.OnTransitionCompleted(e);

            switch(CurrentState)
            {
                case StateID.Uninitialized:
                case StateID.Top_Idle_CommNotAllowed:
                case StateID.Top_CommDesired_CommNotAllowed:
                case StateID.Top_CommDesired_WaitReconnect:
                    SetConnectionState(EConnectionState.Disconnected);
                    break;

                case StateID.Top_Idle_CommAllowed:
                    // Idle with communication allowed is reported as Connecting, not Disconnected.
                    SetConnectionState(EConnectionState.Connecting);
                    break;

                case StateID.Top_CommDesired_OpenConnection:
                    SetConnectionState(EConnectionState.Establishing);
                    break;

                case StateID.Top_CommDesired_Online_Protected:
                case StateID.Top_CommDesired_Online_Unprotected:
                    SetConnectionState(EConnectionState.CommunicationAllowed);
                    break;

                case StateID.Top_CommDesired_CloseConnection:
                    SetConnectionState(EConnectionState.Releasing);
                    break;

                default:
                    DbC.Fail(this, "Unknown state: " + CurrentState);
                    break;
            }
        }
        #endregion connection state handling part

        #region guards
        
        protected override bool CommAllowed(object[] args)
        {
            return _commAllowed;
        }
        
        protected override bool CommNotAllowed(object[] args)
        {
            return _commAllowed == false;
        }
        
        /// <summary>
        /// For any pair of flag values, exactly one of the four desired/allowed guards is true. For
        /// example, desired true and allowed false makes only this one true.
        /// </summary>
        protected override bool CommDesiredANDCommNotAllowed(object[] args)
        {
            if (_commDesired == true)
            {
                return _commAllowed == false;
            }
            return false;
        }
        
        protected override bool CommNotDesiredANDCommNotAllowed(object[] args)
        {
            if (_commDesired == false)
            {
                return _commAllowed == false;
            }
            return false;
        }
        
        /// <summary>
        /// The open-connection guards read args[0], the response code sent by
        /// Sequence_OpenConnection_Impl, as a CoDIAException. With a non-negative counter, exactly
        /// one of the eight is true. On failure, one guard covers each combination of desired and
        /// allowed. On success with not desired, one guard applies. With desired, a counter above 0
        /// selects the protected guard regardless of allowed, and a counter of 0 lets allowed
        /// choose between the two unprotected guards.
        /// </summary>
        protected override bool OpenConnectionFailANDCommNotDesiredANDCommAllowed(object[] args)
        {
            CoDIAException ex = args[0] as CoDIAException;

            if (!ex.IsSuccess() && _commAllowed)
            {
                return _commDesired == false;
            }
            return false;
        }
        
        protected override bool OpenConnectionFailANDCommNotDesiredANDCommNotAllowed(object[] args)
        {
            CoDIAException ex = args[0] as CoDIAException;

            if ((ex.IsSuccess() == false) && (_commAllowed == false))
            {
                return _commDesired == false;
            }
            return false;
        }

		protected override bool OpenConnectionSuccessfulANDCommNotDesired(object[] args)
		{
			CoDIAException ex = args[0] as CoDIAException;

			if (ex.IsSuccess())
			{
				return _commDesired == false;
			}
			return false;
		}

        
		protected override bool OpenConnectionFailANDCommDesiredANDCommAllowed(object[] args)
	        {
		        CoDIAException ex = args[0] as CoDIAException;
        		
		        if ((ex.IsSuccess() == false) && _commDesired)
		        {
			        return _commAllowed;
		        }
		        return false;
	
	        }
	
	        protected override bool OpenConnectionFailANDCommDesiredANDCommNotAllowed(object[] args)
	        {
		        CoDIAException ex = args[0] as CoDIAException;

		        if (ex.IsSuccess() == false && _commDesired)
		        {
			        return _commAllowed == false;
		        }
		        return false;
	        }

		/// <summary>
		/// Protection wins over the allowed flag: success, desired and a counter of 2 pass here
		/// even when _commAllowed is false.
		/// </summary>
		protected override bool OpenConnectionSuccessfulANDCommDesiredANDProtectedCommunicationDesired(object[] args)
		{
			if(OpenConnectionSuccessfulANDCommDesired(args))
				return (_protectedCommunicationDesiredCounter > 0);

			return false;
		}

		protected override bool OpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommAllowed(object[] args)
		{
			if(OpenConnectionSuccessfulANDCommDesired(args) && (_protectedCommunicationDesiredCounter == 0))
				return _commAllowed;

			return false;
		}

		protected override bool OpenConnectionSuccessfulANDCommDesiredANDUnprotectedCommunicationDesiredANDCommNotAllowed(object[] args)
		{
			if(OpenConnectionSuccessfulANDCommDesired(args) && (_protectedCommunicationDesiredCounter == 0))
				return !_commAllowed;

			return false;
		}

		/// <summary>
		/// Shared by the three success-and-desired guards; it tests only the response and the
		/// desired flag.
		/// </summary>
		private bool OpenConnectionSuccessfulANDCommDesired(object[] args)
		{
			CoDIAException ex = args[0] as CoDIAException;

			if (ex.IsSuccess())
			{
				return (_commDesired);
			}
			return false;
		}

	        protected override bool CommNotDesiredANDCommAllowed(object[] args)
	        {
		        if (_commDesired == false)
		        {
			        return _commAllowed;
		        }
		        return false;
	        }

	        protected override bool CommDesiredANDCommAllowed(object[] args)
	        {
		        if (_commDesired)
		        {
			        return _commAllowed;
		        }
		        return false;
	        }

	        protected override bool CommNotDesired(object[] args)
	        {
		        return _commDesired == false;
	        }

		#endregion


        #region actions

        /// <summary>
        /// Action for events the machine accepts without any effect.
        /// </summary>
        protected override void Ignore(object[] args)
        {
        }

        /// <summary>
        /// Action bound to events the current state does not expect; it reports a DbC failure.
        /// </summary>
        protected override void Error(object[] args)
        {
		    DbC.Fail(this, "Statemachine error (unexpected event)");
        }

        #endregion

        /// <summary>
        /// OpenConnection and CloseConnection get their contexts only here; because the method is
        /// protected virtual, a subclass can change how the contexts are made.
        /// </summary>
        protected virtual SequenceContext CreateSequenceContext()
        {
            return new SequenceContext(_sequenceDomain);
        }
    }
}
