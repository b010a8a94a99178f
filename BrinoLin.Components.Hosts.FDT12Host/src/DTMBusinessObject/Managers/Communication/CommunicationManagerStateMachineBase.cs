/*
 * Wires the communication manager's hierarchical state machine from states, a transition table and
 * abstract hooks that the concrete subclass fills. An event is looked up by its int id among the
 * current state's transitions, and the super state's transitions stay reachable from every
 * substate, which carries sequence continuations through activation. Before NormalOperation the
 * listed request ids run Enqueue. Once GetDtmType's response moves the machine into
 * NormalOperation, EntryNormalOperation runs and the same ids reach their own actions. Four
 * connection requests of the parent port are registered twice, and the DTM-type guards choose
 * between the two.
 */
using PrireLin.Infrastructure.Statemachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    /// <summary>
    /// The state machine of the communication manager. Until the manager is activated and knows
    /// the DTM's type (device, gateway or communication DTM, from the configuration manager), the
    /// requests wait in the queue; NormalOperation replays them. In NormalOperation each request
    /// goes to its action: the FDT communication of the parent (set/release communication, the
    /// parent's answers), the connect, transaction and abort requests of child DTMs, and the
    /// connection requests of the DTM's own modules. A device or gateway DTM opens its connections
    /// through the parent; a communication DTM, which has no parent, answers them itself.
    /// Responses of running sequences arrive as ContinueSequenceExecution and continue them.
    /// </summary>
    internal abstract class CommunicationManagerStateMachineBase : ManagerStateMachineBase
    {
        #region States

        /// <summary>
        /// The members are cast to int for the State constructors, so the ids are 0 to 3 in
        /// declaration order. Reordering the members renumbers the states.
        /// </summary>
        internal enum StateID
        {
            SuperState,
            NotActivated,
            WaitForDtmType,
            NormalOperation
        }

        /// <summary>
        /// Created once in the constructor and wired into a fixed tree in which stateSuperState is
        /// the parent of the other three.
        /// </summary>
        private State stateSuperState;
        private State stateNotActivated;
        private State stateWaitForDtmType;
        private State stateNormalOperation;

        #endregion

        #region Methods to implement in the concrete class

        /// <summary>
        /// These are the guards for the four port requests that NormalOperation registers twice,
        /// once under each guard. CommDTM selects the Response action and DeviceDTM_or_GatewayDTM
        /// the FDT request action.
        /// </summary>
        protected abstract bool DeviceDTM_or_GatewayDTM(object[] args);
        protected abstract bool CommDTM(object[] args);

        /// <summary>
        /// Each action receives the event arguments as an object array. Several are bound to events
        /// of other names, for example OnAbort to ConnectionAbortedNotification and
        /// IDtm.SetCommunication to CommunicationEnabledNotification.
        /// </summary>
        protected abstract void CommunicationEnabledNotification(object[] args);
        protected abstract void CommunicationDisabledNotification(object[] args);
        protected abstract void AbortRequestRequest(object[] args);
        protected abstract void ConnectionAbortedNotification(object[] args);
        protected abstract void ConnectRequestRequest(object[] args);
        protected abstract void DisconnectRequestRequest(object[] args);
        protected abstract void TransactionRequestRequest(object[] args);
        protected abstract void OnConnectResponseRequest(object[] args);
        protected abstract void OnDisconnectResponseRequest(object[] args);
        protected abstract void CloseConnectionRequest(object[] args);
        protected abstract void ExecuteTransactionsRequest(object[] args);
        protected abstract void OpenConnectionRequest(object[] args);
        protected abstract void PrepareToReleaseCommunicationResponseSuccess(object[] args);
        protected abstract void UnprotectConnectionResponseFailed(object[] args);
        protected abstract void PrepareToReleaseCommunicationResponseFailed(object[] args);
        protected abstract void ProtectConnectionResponseFailed(object[] args);
        protected abstract void AbortConnectionRequest(object[] args);
        protected abstract void AbortConnectionResponse(object[] args);
        protected abstract void CloseConnectionResponse(object[] args);
        /// <summary>
        /// Apart from ActivateAction, GetDtmTypResponse and Enqueue, ContinueSequence is the only
        /// action that can run before NormalOperation, through the super state's transitions.
        /// </summary>
        protected abstract void ContinueSequence(object[] args);
        protected abstract void ExecuteTransactionResponse(object[] args);
        protected abstract void OnAbortRequest(object[] args);
        protected abstract void OnTransactionResponseRequest(object[] args);
        protected abstract void OpenConnectionResponse(object[] args);
        protected abstract void ActivateAction(object[] args);
        protected abstract void GetDtmTypResponse(object[] args);
        protected abstract void Enqueue(object[] args);
        /// <summary>
        /// Bound as the entry handler of stateNormalOperation, the only state that has one.
        /// </summary>
        protected abstract void EntryNormalOperation();

        #endregion

        #region Construction

        /// <summary>
        /// Builds the states, then the tree, then the transitions, and calls Initialize last, so
        /// the machine starts in NotActivated with its whole transition table already present.
        /// </summary>
        internal CommunicationManagerStateMachineBase()
        {
            stateSuperState = new State((int)StateID.SuperState);
            stateNotActivated = new State((int)StateID.NotActivated);
            stateWaitForDtmType = new State((int)StateID.WaitForDtmType);
            stateNormalOperation = new State((int)StateID.NormalOperation, new EntryHandler(EntryNormalOperation));

            stateSuperState.Substates.Add(stateNotActivated);
            stateSuperState.Substates.Add(stateWaitForDtmType);
            stateSuperState.Substates.Add(stateNormalOperation);
            stateSuperState.InitialState = stateNotActivated;

            // InitializeTransitions needs all four state fields set, so it must follow the state
            // creation above.
            InitializeTransitions();
            Initialize(stateSuperState);
        }

        /// <summary>
        /// Guard and target go to Transition unchanged, null included. Only a null action is left
        /// out, so Actions stays empty rather than holding a null entry. One state can receive
        /// several transitions for the same event id, which the guarded pairs in NormalOperation
        /// depend on.
        /// </summary>
        private static void Add(State state, int eventId, GuardHandler guard, State target, ActionHandler action)
        {
            Transition transition = new Transition(guard, target);
            if (action != null)
                transition.Actions.Add(action);
            state.Transitions.Add(eventId, transition);
        }

        /// <summary>
        /// The requests that NormalOperation handles; before it they are queued.
        /// </summary>
        private int[] QueuedUntilNormalOperation()
        {
            // Builds a new array on each call. ConnectionAbortedNotification is listed without
            // .Request, using the signal's own int value as its NormalOperation transition does.
            // Every id here also has a NormalOperation transition below, and a new NormalOperation
            // request left off this list gets no Enqueue transition before activation.
            return new int[]
            {
                FDTSignals.IDtm.SetCommunication.Request,
                FDTSignals.IDtm.ReleaseCommunication.Request,
                FDTSignals.IDtm.PrepareToReleaseCommunication.Request,
                FDTSignals.IFdtCommunication.Incoming.ConnectRequest.Request,
                FDTSignals.IFdtCommunication.Incoming.DisconnectRequest.Request,
                FDTSignals.IFdtCommunication.Incoming.TransactionRequest.Request,
                FDTSignals.IFdtCommunication.Incoming.Abort.Request,
                FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Request,
                FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Request,
                FDTSignals.IFdtCommunicationEvents.Incoming.OnTransactionResponse.Request,
                FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Request,
                CoDIASignals.ParentCommunicationPort.CommunicationManagementService.OpenConnection.Request,
                CoDIASignals.ParentCommunicationPort.CommunicationManagementService.CloseConnection.Request,
                CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ExecuteTransactions.Request,
                CoDIASignals.ParentCommunicationPort.CommunicationManagementService.AbortConnection.Request,
                CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ProtectConnection.Request,
                CoDIASignals.ParentCommunicationPort.CommunicationManagementService.UnprotectConnection.Request,
                CoDIASignals.MainPort.CommunicationManagementService.ConnectionAbortedNotification
            };
        }

        private void InitializeTransitions()
        {
            // Each delegate is made once and shared by every transition that uses it, including
            // the two Enqueue transitions per queued id.
            ActionHandler enqueue = new ActionHandler(Enqueue);
            GuardHandler deviceOrGateway = new GuardHandler(DeviceDTM_or_GatewayDTM);
            GuardHandler communicationDtm = new GuardHandler(CommDTM);

            // Responses of running sequences, in every state.
            Add(stateSuperState, InternalSignals.ContinueSequenceExecution, null, null, new ActionHandler(ContinueSequence));
            Add(stateSuperState, CoDIASignals.MainPort.FdtCommunicationTranslationService.Abort.Response, null, null, new ActionHandler(ContinueSequence));
            Add(stateSuperState, CoDIASignals.MainPort.CommunicationManagementService.ExecuteTransactions.Response, null, null, new ActionHandler(ContinueSequence));

            // Activation: the DTM type is asked for, then normal operation starts.
            Add(stateNotActivated, InternalSignals.Managers.Activate, null, stateWaitForDtmType, new ActionHandler(ActivateAction));
            // This is the only transition registered with a target out of WaitForDtmType. Every
            // transition registered on NormalOperation or the super state has a null target.
            Add(stateWaitForDtmType, InternalSignals.Configuration.GetDtmType.Response, null, stateNormalOperation, new ActionHandler(GetDtmTypResponse));
            // For example, a ConnectRequest arriving in NotActivated matches the Enqueue
            // transition, while the same id in NormalOperation matches OpenConnectionRequest
            // instead.
            foreach (int request in QueuedUntilNormalOperation())
            {
                Add(stateNotActivated, request, null, null, enqueue);
                Add(stateWaitForDtmType, request, null, null, enqueue);
            }

            // The parent's communication.
            Add(stateNormalOperation, FDTSignals.IDtm.SetCommunication.Request, null, null, new ActionHandler(CommunicationEnabledNotification));
            Add(stateNormalOperation, FDTSignals.IDtm.ReleaseCommunication.Request, null, null, new ActionHandler(CommunicationDisabledNotification));
            // There is no guard, so every PrepareToReleaseCommunication request in NormalOperation
            // takes the success action.
            Add(stateNormalOperation, FDTSignals.IDtm.PrepareToReleaseCommunication.Request, null, null, new ActionHandler(PrepareToReleaseCommunicationResponseSuccess));
            Add(stateNormalOperation, FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Request, null, null, new ActionHandler(OnConnectResponseRequest));
            Add(stateNormalOperation, FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Request, null, null, new ActionHandler(OnDisconnectResponseRequest));
            Add(stateNormalOperation, FDTSignals.IFdtCommunicationEvents.Incoming.OnTransactionResponse.Request, null, null, new ActionHandler(OnTransactionResponseRequest));
            // The parent's OnAbort maps to the ConnectionAbortedNotification action, while the
            // MainPort notification of that name maps to OnAbortRequest below, so the two names
            // cross over.
            Add(stateNormalOperation, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Request, null, null, new ActionHandler(ConnectionAbortedNotification));

            // The child DTMs' requests to this DTM's channels. The actions are named after the call
            // they make: a child's FDT connect opens a connection of the DTM's own communication.
            Add(stateNormalOperation, FDTSignals.IFdtCommunication.Incoming.ConnectRequest.Request, null, null, new ActionHandler(OpenConnectionRequest));
            Add(stateNormalOperation, FDTSignals.IFdtCommunication.Incoming.DisconnectRequest.Request, null, null, new ActionHandler(CloseConnectionRequest));
            Add(stateNormalOperation, FDTSignals.IFdtCommunication.Incoming.TransactionRequest.Request, null, null, new ActionHandler(ExecuteTransactionsRequest));
            Add(stateNormalOperation, FDTSignals.IFdtCommunication.Incoming.Abort.Request, null, null, new ActionHandler(AbortConnectionRequest));
            // A connection of the DTM's own modules that a child holds was aborted (a notification, sent as its
            // signal without request): the child hears of it through the channel's OnAbort.
            Add(stateNormalOperation, CoDIASignals.MainPort.CommunicationManagementService.ConnectionAbortedNotification, null, null, new ActionHandler(OnAbortRequest));

            // The connection requests of the DTM's own modules: a device or gateway DTM makes the
            // FDT calls (connect, disconnect, transaction, abort) on its parent's channel.
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.OpenConnection.Request, deviceOrGateway, null, new ActionHandler(ConnectRequestRequest));
            // This pairs with the guarded transition just above for the same id. For
            // OpenConnection.Request in a device DTM, DeviceDTM_or_GatewayDTM returns true and
            // ConnectRequestRequest runs. In a communication DTM, CommDTM returns true and
            // OpenConnectionResponse runs. The same split applies to the three request pairs that
            // follow.
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.OpenConnection.Request, communicationDtm, null, new ActionHandler(OpenConnectionResponse));
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.CloseConnection.Request, deviceOrGateway, null, new ActionHandler(DisconnectRequestRequest));
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.CloseConnection.Request, communicationDtm, null, new ActionHandler(CloseConnectionResponse));
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ExecuteTransactions.Request, deviceOrGateway, null, new ActionHandler(TransactionRequestRequest));
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ExecuteTransactions.Request, communicationDtm, null, new ActionHandler(ExecuteTransactionResponse));
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.AbortConnection.Request, deviceOrGateway, null, new ActionHandler(AbortRequestRequest));
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.AbortConnection.Request, communicationDtm, null, new ActionHandler(AbortConnectionResponse));
            // Protect and unprotect requests have no guard and always take the Failed action,
            // whatever the DTM type.
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ProtectConnection.Request, null, null, new ActionHandler(ProtectConnectionResponseFailed));
            Add(stateNormalOperation, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.UnprotectConnection.Request, null, null, new ActionHandler(UnprotectConnectionResponseFailed));
        }

        #endregion
    }
}
