using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Infrastructure.Statemachine;
using System.Collections;
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers
{
	/// <summary>
	/// StateMachine base class.
	/// </summary>
	internal abstract class ManagerStateMachineBase : PassiveStateMachine, IManagerStateMachine, IInstanceInfo
	{
		/// <summary>
		/// SendAndExecute arguments always follow this layout: slot 0 holds the call identifier and
		/// slot 1 holds the CallRuntimeInformation.
		/// </summary>
		private const int CallIdentifierPosition = 0;
		private const int CallRuntimeInformationPosition = 1;

		private object[] _entryActionParameters;
		private readonly Queue _enqueuedSignals = new Queue();
		protected string _sequenceDomain;

		protected internal abstract string StateIdAsString(int stateId);

		protected override string Event2String(int eventId) { return eventId.ToString(System.Globalization.CultureInfo.InvariantCulture); }

		protected override string State2String(int stateId) { return StateIdAsString(stateId); }

		/// <summary>
		/// Gets execution parameters.
		/// </summary>
		protected object[] EntryActionParameters
		{
			get { return _entryActionParameters; }
		}

		/// <summary>
		/// Gets EnqueuedSignals.
		/// </summary>
		protected Queue EnqueuedSignals
		{
			get { return _enqueuedSignals; }
		}

		public void SetSequenceDomain(HostRuntimeInformation hostRuntimeInformation, string prefix)
		{
			_sequenceDomain = HostSequenceDomainName.GetName(hostRuntimeInformation, prefix);
		}

		/// <summary>
		/// Sends and executes the signal specified by the 'signalId' parameter.
		/// </summary>
		/// <param name="signal">Unique identifier of the signal.</param>
		/// <param name="args">Signal parameters to send.</param>
		/// <returns>true if the execution of the signal caused the state machine to make a transition; otherwise false.</returns>
		public bool SendAndExecute(int signal, params object[] args)
		{
			Send(signal, args);

			// Returns true only if the signal caused a transition. The connector relies on this to
			// decide whether a default response is needed.
			return Execute();
		}

		/// <summary>
		/// Retrieves call identifier from execution arguments.
		/// </summary>
		/// <param name="args">Signal parameters enterned into execution.</param>
		/// <returns>Call identifier.</returns>
		public static Int32 GetCallIdentifier(Object[] args)
		{
			// The "args.Length >= 0" check is always true, so an empty array fails only when it is
			// indexed.
			DbC.Require(typeof(ManagerStateMachineBase), args.Length >= 0, "Wrong arguments array length.");
			DbC.RequireParameterNotNull(typeof(ManagerStateMachineBase), args[CallIdentifierPosition]);
			DbC.Require(typeof(ManagerStateMachineBase), args[CallIdentifierPosition] is Int32, "Wrong type of call identifier parameter.");
			return ((Int32)args[CallIdentifierPosition]);
		}

		/// <summary>
		/// Retrieves call runtime information from execution arguments.
		/// </summary>
		/// <param name="args">Signal parameters enterned into execution.</param>
		/// <returns>Call runtime information.</returns>
		public static CallRuntimeInformation GetCallRuntimeInformation(Object[] args)
		{
			// Slot 1 is read, so args needs at least two elements, and a one-element array throws
			// on indexing instead.
			DbC.Require(typeof(ManagerStateMachineBase), args.Length >= 1, "Wrong arguments array length.");
			DbC.RequireParameterNotNull(typeof(ManagerStateMachineBase), args[CallRuntimeInformationPosition]);
			DbC.Require(typeof(ManagerStateMachineBase), args[CallRuntimeInformationPosition] is CallRuntimeInformation, "Wrong type of call runtime information parameter.");
			return (args[CallRuntimeInformationPosition] as CallRuntimeInformation);
		}

		protected bool SequenceDomainEmpty()
		{
			// The domain is empty when no sequence is running in it, so a signal that arrives
			// while a sequence is running can be queued with EnqueueSignal.
			return CoRoutine.SequenceDomains.IsEmptyDomain(_sequenceDomain);
		}

		/// <summary>
		/// Enqueue signal to the DTM that arrived from the Frame in case of executing sequence.
		/// </summary>
		/// <param name="args">argument from the call</param>
		protected void EnqueueSignal(Object[] args)
		{
			// Stored arrays must hold both the call identifier and the call information, because
			// the replay reads slot 1.
			DbC.RequireParameterNotNull(this,args);
			DbC.RequireParameterNotNull(this,args[CallRuntimeInformationPosition]);
			DbC.RequireParameterNotNull(this,args[CallIdentifierPosition]);

			Log.Debug(this, "EnqueueSignal: " + GetCallRuntimeInformation(args));
			_enqueuedSignals.Enqueue(args);
		}

		/// <summary>
		/// Dequeue signal to the DTM that arrived from the Frame in case of executing sequence.
		/// </summary>
		/// <returns>call argument</returns>
		protected object[] DequeueSignal()
		{
			object[] retVal = null;
			if (_enqueuedSignals.Count > 0)
				retVal = (object[])_enqueuedSignals.Dequeue();
			// An empty queue returns null without throwing.
			Log.Debug(this, "DequeueSignal: " + (retVal != null ? GetCallRuntimeInformation(retVal) : null));
			return retVal;
		}

		/// <summary>
		/// Process the next Enqueued signal.
		/// </summary>
		protected void ProcessNextEnqueuedSignal()
		{
			if (_enqueuedSignals.Count > 0)
			{
				Object[] callArgs = (object[]) _enqueuedSignals.Dequeue();
				CallRuntimeInformation callInfo = GetCallRuntimeInformation(callArgs);
				Log.Debug(this, "ProcessNextEnqueuedSignal: " + callInfo);
				// Replay only sends the signal. Callers must run Execute themselves for it to take
				// effect.
				Send((int)callInfo.DTMStateMachineSignal, callArgs);
			}
		}
		/// <summary>
		/// Process the all Enqueued signals.
		/// </summary>
		protected void ProcessEnqueuedSignals()
		{
			// Each pass removes one entry, so the loop always ends, and signals are re-sent in
			// arrival order.
			while (_enqueuedSignals.Count > 0)
				ProcessNextEnqueuedSignal();
		}

		/// <summary>
		/// State machine entry action handler.
		/// </summary>
		/// <param name="args">Method arguments.</param>
		protected void SaveEntryActionParameters(Object[] args)
		{
			_entryActionParameters = args;
		}
		#region - IInstanceInfo Members -
		/// <summary>
		/// Gets name of the state machine's current state.
		/// </summary>
		public string CurrentState
		{
			get { return StateIdAsString(CurrentStateID); }
		}

		public string InstanceName()
		{
			// Always returns null.
			return null;
		}

		public virtual string ContextInfo()
		{
			return "State: " + CurrentState;
		}
		#endregion
	}
}
