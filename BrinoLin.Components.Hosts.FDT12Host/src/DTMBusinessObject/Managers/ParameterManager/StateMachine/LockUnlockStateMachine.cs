using System;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine.ActionLayer;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine
{
    #region LockingState
    /// <summary>
    /// LockingState Impl.<BR></BR>
    /// </summary>
    /// <remarks></remarks>
    internal class LockingState : LockUnlockAbstractStateMachine
    {
        #region Class Members
        /// <summary>
        /// Actionlayer instance
        /// </summary>
        /// <remarks></remarks>
        private readonly ParameterManagerActionLayer _actionLayer;

        /// <summary>
        /// Reference to parameter manager connector
        /// </summary>
        /// <remarks></remarks>
        private readonly ParameterManagerConnector _parameterManagerConnector;

        /// <summary>
        /// Instance variable to store local lockings
        /// </summary>
        /// <remarks></remarks>
        private uint _locks;
        #endregion

        #region Other methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameterManagerConnector"></param>
        /// <param name="actionLayer"></param>
        /// <param name="hostRuntimeInformation"></param>
        /// <remarks></remarks>
        internal LockingState(ParameterManagerConnector parameterManagerConnector, ParameterManager.StateMachine.ActionLayer.ParameterManagerActionLayer actionLayer, HostRuntimeInformation hostRuntimeInformation)
        {
            // Both collaborators are required up front; hostRuntimeInformation is not checked here
            // and is passed straight to the sequence domain.
            DbC.RequireParameterNotNull(this, actionLayer);
            DbC.RequireParameterNotNull(this, parameterManagerConnector);

            _parameterManagerConnector = parameterManagerConnector;

            _actionLayer = actionLayer;

            this.SetSequenceDomain(hostRuntimeInformation, "LockingState");
        }

        /// <summary>
        /// Overridden response method from basestatemachine
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Respond(object[] args)
        {
            _actionLayer.Respond(GetCallIdentifier(args), GetCallRuntimeInformation(args), this.GetSender());
        }

        /// <summary>
        /// Overridden enqueue method from basestatemachine
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Enqueue(object[] args)
        {
            // Signals that cannot be handled in the current lock state are parked and replayed
            // later by Dequeue, EntryUnlocked or AbortLock.
            this.EnqueueSignal(args);
        }

        /// <summary>
        /// Overridden dequeue method from basestatemachine
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Dequeue(object[] args)
        {
            // process enqueued signals
            while (this.EnqueuedSignals.Count > 0)
            {
                // Drains the whole queue; a replayed signal may enqueue again, so this loop ends
                // only once processing stops adding signals.
                this.ProcessNextEnqueuedSignal();
            }
        }

        /// <summary>
        /// Overridden triggers actionlayer's forward method
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Forward(object[] args)
        {
            _actionLayer.Forward(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Overridden triggers actionlayer method actionlayer method continuesequence execution
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Yield(object[] args)
        {
            CoRoutine.ContinueSequence(GetCallIdentifier(args), GetCallRuntimeInformation(args).Exception, GetCallRuntimeInformation(args).DestinationMethodParameters);
        }

        /// <summary>
        /// Fatal error handling
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void FatalError(object[] args)
        {
            CallRuntimeInformation callinfo = GetCallRuntimeInformation(args);
            // Assumes at least one destination parameter; an empty array throws
            // IndexOutOfRangeException before the HostException is built.
            string callerinformation = callinfo.DestinationMethodParameters[0].ToString();
            throw new HostException("Dirty notification arrived in state unlocked. This is not allowed. Additional Info: " + callerinformation);
        }

        /// <summary>
        /// Returns sender
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private ManagerConnectorBase GetSender()
        {
            return _parameterManagerConnector;
        }

        /// <summary>
        /// Overridden trigger lock of actionlayer method
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Lock(object[] args)
        {
            _actionLayer.Sequence_Lock(new SequenceContext(_sequenceDomain), this.GetSender());
        }

        /// <summary>
        /// Overridden trigger unlock from actionlayer
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Unlock(object[] args)
        {
            // Unlocking clears all local lock counts at once, whatever their value, rather than
            // decrementing.
            _locks = 0;
            _actionLayer.Sequence_Unlock(new SequenceContext(_sequenceDomain), this.GetSender());
        }

        /// <summary>
        /// Overridden trigger save from actionlayer
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Save(object[] args)
        {
            // Saving also ends the lock, so the counter is reset before the save sequence starts.
            _locks = 0;
            _actionLayer.Sequence_Save(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Processes queued signals on state entry
        /// </summary>
        /// <remarks></remarks>
        protected override void EntryUnlocked()
        {
            // process all enqueued signals
            while (EnqueuedSignals.Count > 0)
            {
                ProcessNextEnqueuedSignal();
            }
        }

        /// <summary>
        /// Overridden trigger incremenlock of actionlayer actionlayer methods inc lock and respond connector
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void IncrementLock(object[] args)
        {
            _locks++;
            _actionLayer.RespondConnector(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Overridden trigger incremenlock of actionlayer actionlayer methods inc lock and respond connector
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void IncrementLockWithoutResponse(object[] args)
        {
            _locks++;
        }

        /// <summary>
        /// Overridden trigger declock from actionlayer
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void DecrementLock(object[] args)
        {
            // The counter is unsigned; decrementing at zero wraps to uint.MaxValue, which
            // SomeLocks would then report as many locks. Callers must check OneLock or SomeLocks
            // first.
            _locks--;
            _actionLayer.RespondConnector(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Returns true if alot of local locks
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        protected override bool SomeLocks(object[] args)
        {
            // Example: with 2 locks this is true and a decrement leaves 1; with exactly 1, OneLock
            // applies instead and the unlock path is taken.
            return _locks > 1;
        }

        /// <summary>
        /// Returns true if one local lock
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        protected override bool OneLock(object[] args)
        {
            return _locks == 1;
        }

        /// <summary>
        /// Trigger to actionlayer method respond unlock
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void RespondUnlock(object[] args)
        {
            _actionLayer.RespondUnlock(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Trigger to actionlayer method respond connector
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void RejectLock(object[] args)
        {
            _actionLayer.RespondConnector(GetCallIdentifier(args), GetCallRuntimeInformation(args), new CannotLockDatasetException());
        }

        /// <summary>
        /// Trigger to actionlayer method respond connector
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void RejectUnlock(object[] args)
        {
            _actionLayer.RespondConnector(GetCallIdentifier(args), GetCallRuntimeInformation(args), new CannotUnlockDatasetException());
        }

        /// <summary>
        /// Sends cannot lock exception for all locked calls
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void AbortLock(object[] args)
        {
            // Every waiting lock request receives CannotLockDatasetException, leaving the queue
            // empty.
            while (EnqueuedSignals.Count > 0)
            {
                object[] locked = DequeueSignal();

                _actionLayer.RespondConnector(GetCallIdentifier(locked), GetCallRuntimeInformation(locked), new CannotLockDatasetException());
            }
        }

        /// <summary>
        /// Sends lockstate chnage notification
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void NotifyLock(object[] args)
        {
            // Reports the transition from unlocked to locked; the first state argument is the new
            // state.
            _actionLayer.LockStateChangedNotification(GetCallIdentifier(args), DatasetLockState.DatasetIsLocked, DatasetLockState.DatasetIsUnlocked);
        }

        /// <summary>
        /// Sends respond of packets
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void RespondOnUnlock(object[] args)
        {
            _actionLayer.Respond(GetCallIdentifier(args), GetCallRuntimeInformation(args), false);
        }

        /// <summary>
        /// State to string id
        /// </summary>
        /// <param name="stateId"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        protected internal override String StateIdAsString(Int32 stateId)
        {
            var stateID = (StateID)stateId;
            return stateID.ToString();
        }

        /// <summary>
        /// Appends local_lock counter to contextinfo
        /// </summary>
        /// <returns></returns>
        public override string ContextInfo()
        {
            // Example output ends with " LockCount: 2" when two local locks are held.
            return base.ContextInfo() + " LockCount: " + _locks;
        }
        #endregion
    }
#endregion

    #region ParameterManagerStateMachine
    /// <summary>
    /// Parametermanager statemachine logic.<BR></BR>
    /// <BR></BR>
    /// PURPOSES OF THIS CLASS<BR></BR>
    /// 
    /// <LI>Provides the logic to manage managere state machies</LI>
    /// <HR></HR>
    /// </summary>
    /// <remarks>
    /// EXTERNAL EFFECTS : \n
    /// </remarks>
    internal class ParameterManagerStateMachine :
        ParameterManagerAbstractStateMachine
    {
        #region Class members
        /// <summary>
        /// Action layer reference
        /// </summary>
        /// <remarks></remarks>
        private readonly ParameterManagerActionLayer _actionLayer;
        #endregion


        #region Other Methods
        /// <summary>
        /// Contructor of ParameterManagerStateMachine
        /// </summary>
        /// <param name="actionLayer"></param>
        /// <param name="hostRuntimeInformation"></param>
        /// <remarks></remarks>
        internal ParameterManagerStateMachine(ParameterManager.StateMachine.ActionLayer.ParameterManagerActionLayer actionLayer, HostRuntimeInformation hostRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, actionLayer);

            _actionLayer = actionLayer;

            this.SetSequenceDomain(hostRuntimeInformation, "ParameterManagerStateMachine");
        }

        /// <summary>
        /// Triggers actionlayer continuesequence execution
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Yield(object[] args)
        {
            CoRoutine.ContinueSequence(GetCallIdentifier(args), GetCallRuntimeInformation(args).Exception, GetCallRuntimeInformation(args).DestinationMethodParameters);
        }

        /// <summary>
        /// Processes entry on activating
        /// </summary>
        /// <remarks></remarks>
        protected override void EntryActivating()
        {
            // Entry actions start sequences in this machine's own sequence domain, so their
            // continuations run in order with the other parameter sequences.
            _actionLayer.Sequence_Activate(new SequenceContext(_sequenceDomain));
        }

        /// <summary>
        /// Processes entry on fatal error
        /// </summary>
        /// <remarks></remarks>
        protected override void EntryFatalError()
        {
            _actionLayer.ProcessFatalError(GetCallIdentifier(EntryActionParameters), GetCallRuntimeInformation(EntryActionParameters));
        }

        /// <summary>
        /// Processes entry on idle
        /// </summary>
        /// <remarks></remarks>
        protected override void EntryIdle()
        {
            // Entering Idle or Inactive handles only one queued signal; the next one is taken when
            // that signal's processing returns the machine to this state.
            this.ProcessNextEnqueuedSignal();
        }

        /// <summary>
        /// Processes entry on deactivating
        /// </summary>
        /// <remarks></remarks>
        protected override void EntryDeactivating()
        {
            _actionLayer.Sequence_Deactivate(new SequenceContext(_sequenceDomain));
        }

        /// <summary>
        /// Processes entry on disposing
        /// </summary>
        /// <remarks></remarks>
        protected override void EntryDisposing()
        {
            // The still-queued signals are handed to the disposing sequence so it can answer them
            // before the machine goes away.
            _actionLayer.Sequence_Disposing(new SequenceContext(_sequenceDomain), this.EnqueuedSignals);
        }

        /// <summary>
        /// Processes entry on inactive
        /// </summary>
        /// <remarks></remarks>
        protected override void EntryInactive()
        {
            this.ProcessNextEnqueuedSignal();
        }

        /// <summary>
        /// Triggers actionlayer: getparameters
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void GetParameters(object[] args)
        {
            _actionLayer.Sequence_GetParameters(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Trigger actionlayer setparameters
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void SetParameters(object[] args)
        {
            _actionLayer.Sequence_SetParameters(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Trigger actionlayer: getdocumentation
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void GetDocumentation(object[] args)
        {
            _actionLayer.Sequence_GetDocumentation(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Trigger actionlayer: getchannelparams
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void GetChannelParameters(object[] args)
        {
            _actionLayer.Sequence_GetChannelParameters(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Trigger actionlayer: setchannelparams
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void SetChannelParameters(object[] args)
        {
            _actionLayer.Sequence_SetChannelParameters(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Triggers actionlayer to execute from activating continue upload
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void UploadNotification(object[] args)
        {
            var notification = (BrinoLin.Services.Implementation.Clients.Application.Communication.UploadDownloadService.UploadDownloadClientData.UploadFinishedNotification) GetCallRuntimeInformation(args).DestinationMethodParameters[0];
            // A notification whose handle maps to no waiting sequence is dropped without effect.
            var id = _actionLayer.UploadDownloadSequence[notification.Handle];

            if (id != null)
            {
                // The stored sequence id is boxed, so it is unboxed to int before the coroutine is
                // resumed.
                CoRoutine.ContinueSequence((int) id, notification);
            }
        }

        /// <summary>
        /// Triggers actionlayer to execute from activating continue download
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void DownloadNotification(object[] args)
        {
            var notification = (BrinoLin.Services.Implementation.Clients.Application.Communication.UploadDownloadService.UploadDownloadClientData.DownloadFinishedNotification)GetCallRuntimeInformation(args).DestinationMethodParameters[0];
            var id = _actionLayer.UploadDownloadSequence[notification.Handle];

            if (id != null)
            {
                CoRoutine.ContinueSequence((int) id, notification);
            }
        }

        /// <summary>
        /// Triggers actionlayer cancel action
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void CancelAction(object[] args)
        {
            _actionLayer.Sequence_CancelAction(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Triggers to actionlayer to request an upload
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void UploadRequest(object[] args)
        {
            // The boolean selects direction: false requests an upload, true a download.
            _actionLayer.Sequence_UpDownloadRequest(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args), false);
        }

        /// <summary>
        /// Triggers to actionlayer to request an download
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void DownloadRequest(object[] args)
        {
            _actionLayer.Sequence_UpDownloadRequest(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args), true);
        }

        /// <summary>
        /// Triggers to actionlayer to process the cannotexecute error
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void ProcessCannotExecuteError(object[] args)
        {
            _actionLayer.ProcessCannotExecuteError(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Triggers to actionlayer to process the critical error
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void ProcessCriticalError(object[] args)
        {
            _actionLayer.ProcessCriticalError(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Overridden enqueue method from state machine
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void Enqueue(object[] args)
        {
            this.EnqueueSignal(args);
        }

        /// <summary>
        /// Overridden save transition parameters method from state machine
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void SaveTransitionParameters(object[] args)
        {
            // Stored parameters are read back later by entry actions such as EntryFatalError
            // through EntryActionParameters.
            this.SaveEntryActionParameters(args);
        }

        /// <summary>
        /// Overridden process next signal method from state machine
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void ProcessNextSignal(object[] args)
        {
            this.ProcessNextEnqueuedSignal();
        }

        /// <summary>
        /// Triggers to actionlayer to continue processing of call
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void ContinueSequenceExecution(object[] args)
        {
            _actionLayer.ContinueSequenceExecution(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Overridden raise deactivated event method
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void RaiseDeactivatedEvent(object[] args)
        {
            _actionLayer.RaiseDeactivatedEvent();
        }

        /// <summary>
        /// Overridden raise released event method
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void RaiseReleasedEvent(object[] args)
        {
            _actionLayer.RaiseReleasedEvent();
        }

        /// <summary>
        /// Processes the default return value of method concerned
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void ProcessDefaultResponse(object[] args)
        {
            _actionLayer.ProcessDefaultResponse(GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        /// <summary>
        /// Triggers actionlayer
        /// </summary>
        /// <param name="args"></param>
        /// <remarks></remarks>
        protected override void IDtmSingleDeviceDataAccess_ItemListRequest_Request(object[] args)
        {
            _actionLayer.Sequence_IDtmSingleDeviceDataAccess_ItemListRequest_Request(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        protected override void IDtmSingleDeviceDataAccess_ReadRequest_Request(object[] args)
        {
            _actionLayer.Sequence_IDtmSingleDeviceDataAccess_ReadRequest_Request(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }

        protected override void IDtmSingleDeviceDataAccess_WriteRequest_Request(object[] args)
        {
            _actionLayer.Sequence_IDtmSingleDeviceDataAccess_WriteRequest_Request(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
        }



        /// <summary>
        /// Overridden stateid as string method from parameter manager state machine
        /// </summary>
        /// <param name="stateId"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        protected internal override String StateIdAsString(Int32 stateId)
        {
            var stateID = (StateID)stateId;
            return stateID.ToString();
        }
        #endregion

        #region Nested Classes
        #endregion
    }
#endregion
}
