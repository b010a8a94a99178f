using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using PrireLin.Infrastructure.Statemachine;
using System;
using BrinoLin.Infrastructure.DesignByContract;

using System.Collections;



namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
	/// <summary>
	/// This is a base for state machine objects. It shall provide required functionality in order to be able to synchronous 
	/// call state transitions.
	/// </summary>
	internal abstract class BaseDTMStateMachineBase : PrireLin.Infrastructure.Statemachine.PassiveStateMachine
	{

		protected override string Event2String(int eventId) { return eventId.ToString(System.Globalization.CultureInfo.InvariantCulture); }

		#region Constructor
		
		/// <summary>
		/// The stored event starts as null, so the first processing request enqueues a fresh event
		/// built from its own arguments.
		/// </summary>
		internal BaseDTMStateMachineBase(SignalSplitter splitter)
		{
			_runningQueue = new EventQueue();
			StoredStateMachineEvent = null;
			_signalSplitter = splitter;
		}

		#endregion
		#region DataTypes
	
	    /// <summary>
	    /// Immutable pair of an event id and its argument array; the array reference is kept as
	    /// passed and is not copied.
	    /// </summary>
	    protected class StateMachineEvent
	    {
		    private readonly int eventID;
		    private readonly object[] args;

		    public StateMachineEvent(int eventID, object[] args)
		    {
			    this.eventID = eventID;
			    this.args = args;
		    }

		    public object[] GetArgs()
		    {
			    return args;
		    }

		    public int EventID
		    {
			    get { return eventID; }
		    }
	    }

		#endregion
		
		#region Abstract methods

		/// <summary>
		/// A synchronous call to a method which is implemented by the derived class. When all of the not disabled actions 
		/// are being executed the possible result is returned.
		/// </summary>
		/// <param name="eventId">An event being passed to the SignalSplitter.</param>
		/// <param name="args">The argument list specific for single state machine. This list should contain first a call unique 
		/// identification value (is being checked) followed by a call runtime information.</param>
		protected internal abstract BrinoLin.Infrastructure.Exceptions.CoDIAException  SendAndExecute(int eventId, 
			params object[] args);

		#endregion

		#region Public methods

		/// <summary>
        /// Gets or sets normal automatic enqueue mode of state machine (default is true).
		/// </summary>
		public bool Normal
		{
			// Defaults to true; while false, InternalEnqueueSignalProcessing enqueues nothing at
			// all.
			get { return _normal; }
			set { _normal = value; }
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Extracts call identifier from arguments array. This method is the only available for states in child classes.
		/// The arguments array is taken from the state machine event.
		/// </summary>
		/// <param name="args">The arguments array.</param>
		/// <returns>A call identifier value.</returns>
		protected static int GetCallIdentifier(object[] args)
		{
			// The argument layout is fixed: index 0 holds the Int32 call identifier and index 1
			// holds the CallRuntimeInformation.
			DbC.Require(typeof(BaseDTMStateMachineBase), (args.Length >= 1), "Wrong arguments array length.");
			// A null array is not checked before args.Length is read, so it fails on that access
			// rather than on the contract.
			DbC.RequireParameterNotNull(typeof(BaseDTMStateMachineBase), args[CallIdentifierPosition]);
			DbC.Require(typeof(BaseDTMStateMachineBase), (args[CallIdentifierPosition] is Int32), "Wrong type of call identifier parameter.");
			return (Int32)args[CallIdentifierPosition];
		}

		/// <summary>
		/// Extracts the call runtime information from arguments array. This method is the only available for states in 
		/// child classes. The arguments array is taken from the state machine event.
		/// </summary>
		/// <param name="args">The arguments array.</param>
		/// <returns>The call runtime information.</returns>
		protected static CallRuntimeInformation GetCallRuntimeInformation(object[] args)
		{
			// The runtime information sits at index 1, so at least two arguments are required.
			DbC.Require(typeof(BaseDTMStateMachineBase), (args.Length >= 2), "Wrong arguments array length.");
			DbC.RequireParameterNotNull(typeof(BaseDTMStateMachineBase), args[CallRuntimeInformationPosition]);
			DbC.Require(typeof(BaseDTMStateMachineBase), (args[CallRuntimeInformationPosition] is CallRuntimeInformation), "Wrong type of call runtime information parameter.");
			// The type check above ensures that this 'as' cast never yields null.
			return args[CallRuntimeInformationPosition] as CallRuntimeInformation;
		}

		protected EventQueue RunningQueue
		{
			get { return _runningQueue; }
		}

		/// <summary>
		/// Once set, this event is enqueued again in place of new arguments on every processing
		/// request until it is cleared.
		/// </summary>
		protected StateMachineEvent StoredStateMachineEvent { set; get; }

		protected SignalSplitter SignalSplitter
		{
			get { return _signalSplitter; }
		}

		/// <summary>
		/// Defaults to true. It is only stored here; derived classes decide what it controls.
		/// </summary>
		protected bool ExecuteFlag
		{
			get { return _execute; }
			set { _execute = value; }
		}

		#endregion

		#region Private methods

		/// <summary>
		/// A stored event takes priority over the passed arguments, which are then ignored. Without
		/// a stored event, a Processing signal is queued carrying the args.
		/// </summary>
		protected void InternalEnqueueSignalProcessing(object[] args)
		{
			if (this.Normal == true)
			{
				if (StoredStateMachineEvent != null)
				{
					RunningQueue.Enqueue(StoredStateMachineEvent);
				}
				else
				{
					RunningQueue.Enqueue(new StateMachineEvent((Int32)Signals.InternalSignals.DTMStatemachine.Processing, args));
				}
			}
		}


		#endregion

	    #region Private variables

		private bool _normal = true;
		private bool _execute = true;
		private readonly SignalSplitter _signalSplitter;

		#endregion

		#region Constants

		/// <summary>
		/// These positions must match the order in which callers build the argument array that
		/// SendAndExecute receives.
		/// </summary>
		private const Int32 CallIdentifierPosition = 0;
		private const Int32 CallRuntimeInformationPosition = 1;

		#endregion

		private readonly EventQueue _runningQueue;

		/// <summary>
		/// Wraps a non-generic Queue. Dequeue on an empty queue throws InvalidOperationException,
		/// so check Count first.
		/// </summary>
		protected class EventQueue
		{
			private readonly Queue _queue = new Queue();
			
			public EventQueue()
			{
			}

			public void Enqueue(StateMachineEvent stmEvent)
			{
				_queue.Enqueue(stmEvent);
			}

			public StateMachineEvent Dequeue()
			{
				return (StateMachineEvent)_queue.Dequeue();
			}

			public int Count
			{
				get
				{
					return _queue.Count;
				}
			}
		}
	}
}
