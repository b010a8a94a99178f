/*
 * Builds a hierarchical state machine in fixed steps and leaves every entry handler, action and
 * guard to a subclass. The constructor creates the states, binds the abstract methods into
 * delegates, registers transitions per state and event id, nests the states, and starts at the
 * super state. A *_normal state forwards a request and usually moves to a processing state. In the
 * processing state, a guarded transition on the matching response picks the next *_normal state.
 * Transitions with a null target only run their actions and keep the current state.
 */
using PrireLin.Infrastructure.Statemachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
    /// <summary>
    /// The online state machine of the DTM: it runs beside the DTM state machine, which hands it
    /// every signal, and follows the connection of this DTM to its parent. It passes the
    /// communication requests of the communication manager to the parent (IFdtCommunication
    /// outgoing) and the parent's answers back (IFdtCommunicationEvents incoming); the responses
    /// continue the sequences that wait for them. Leaving NotOnline reports "online" to the DTM
    /// state machine, entering it "offline"; the communication manager decides (CommManagerOnline
    /// and CommManagerOffline) when the first connection stands and the last one has gone.
    /// While a request is processed, the requests of the same kind wait in the pending queue
    /// (Normal is false in the processing states), and the *_normal states replay them.
    /// </summary>
    internal abstract class DTMStateMachineBaseOnline : BaseDTMStateMachineBase
    {
        #region Construction

        /// <summary>
        /// The order of steps matters because the transitions read both the state fields and the
        /// handler fields. Built earlier, they would meet null states and store null actions. The
        /// relationships then nest the finished states, and Initialize comes last.
        /// </summary>
        internal DTMStateMachineBaseOnline(SignalSplitter splitter)
            : base(splitter)
        {
            InitializeStates();
            InitializeHandlers();
            InitializeTransitions();
            InitializeRelationships();
            // The initial states set in InitializeRelationships lead from here down the chain
            // SuperState, NotOnline, configured, configured_normal.
            Initialize(stateSuperState);
        }

        #endregion

        #region States

        /// <summary>
        /// The names match the state fields one to one, and each member's integer value is the id
        /// given to its State.
        /// </summary>
        internal enum StateID
        {
            SuperState,
            NotOnline,
            configured,
            configured_normal,
            SetCommunicationProcessing_configured,
            communication_set,
            communicationSet_normal,
            ConnectRequestProcessing_communication_set,
            ReleaseCommunicationProcessing_communication_set,
            going_online,
            going_online_normal,
            OnConnectResponseProcessing_going_online,
            online,
            online_normal,
            DisconnectRequestProcessing_online,
            OnAbortProcessing_online,
            AbortProcessing_online,
            going_offline,
            going_offline_normal,
            OnDisconnectResponseProcessing_going_offline
        }

        /// <summary>
        /// Casts the id back for text output; an id that is not a member of StateID prints as its
        /// number, since Enum.ToString falls back to the numeric value.
        /// </summary>
        protected override string State2String(int stateId) { return ((StateID)stateId).ToString(); }

        /// <summary>
        /// One State per StateID member. The composite states (SuperState, NotOnline, configured,
        /// communication_set, going_online, online, going_offline) only group the leaf states below
        /// them and carry no transitions.
        /// </summary>
        private State stateSuperState;
        private State stateNotOnline;
        private State stateconfigured;
        private State stateconfigured_normal;
        private State stateSetCommunicationProcessing_configured;
        private State statecommunication_set;
        private State statecommunicationSet_normal;
        private State stateConnectRequestProcessing_communication_set;
        private State stateReleaseCommunicationProcessing_communication_set;
        private State stategoing_online;
        private State stategoing_online_normal;
        private State stateOnConnectResponseProcessing_going_online;
        private State stateonline;
        private State stateonline_normal;
        private State stateDisconnectRequestProcessing_online;
        private State stateOnAbortProcessing_online;
        private State stateAbortProcessing_online;
        private State stategoing_offline;
        private State stategoing_offline_normal;
        private State stateOnDisconnectResponseProcessing_going_offline;

        /// <summary>
        /// Every leaf state gets an entry handler and NotOnline gets both entry and exit; the other
        /// composite states get no handler at all.
        /// </summary>
        private void InitializeStates()
        {
            stateSuperState = new State((int)StateID.SuperState);
            // Because configured, communication_set and going_online sit below NotOnline, moves
            // among them neither leave nor enter it. Its exit runs on the move from
            // going_online_normal to online_normal. Its entry runs on the moves from online or
            // going_offline back to communicationSet_normal.
            stateNotOnline = new State((int)StateID.NotOnline, new EntryHandler(EntryNotOnline), new ExitHandler(ExitNotOnline));
            stateconfigured = new State((int)StateID.configured);
            stateconfigured_normal = new State((int)StateID.configured_normal, new EntryHandler(Entryconfigured_normal));
            stateSetCommunicationProcessing_configured = new State((int)StateID.SetCommunicationProcessing_configured, new EntryHandler(EntrySetCommunicationProcessing_configured));
            statecommunication_set = new State((int)StateID.communication_set);
            statecommunicationSet_normal = new State((int)StateID.communicationSet_normal, new EntryHandler(EntrycommunicationSet_normal));
            stateConnectRequestProcessing_communication_set = new State((int)StateID.ConnectRequestProcessing_communication_set, new EntryHandler(EntryConnectRequestProcessing_communication_set));
            stateReleaseCommunicationProcessing_communication_set = new State((int)StateID.ReleaseCommunicationProcessing_communication_set, new EntryHandler(EntryReleaseCommunicationProcessing_communication_set));
            stategoing_online = new State((int)StateID.going_online);
            stategoing_online_normal = new State((int)StateID.going_online_normal, new EntryHandler(Entrygoing_online_normal));
            stateOnConnectResponseProcessing_going_online = new State((int)StateID.OnConnectResponseProcessing_going_online, new EntryHandler(EntryOnConnectResponseProcessing_going_online));
            stateonline = new State((int)StateID.online);
            stateonline_normal = new State((int)StateID.online_normal, new EntryHandler(Entryonline_normal));
            stateDisconnectRequestProcessing_online = new State((int)StateID.DisconnectRequestProcessing_online, new EntryHandler(EntryDisconnectRequestProcessing_online));
            stateOnAbortProcessing_online = new State((int)StateID.OnAbortProcessing_online, new EntryHandler(EntryOnAbortProcessing_online));
            stateAbortProcessing_online = new State((int)StateID.AbortProcessing_online, new EntryHandler(EntryAbortProcessing_online));
            stategoing_offline = new State((int)StateID.going_offline);
            stategoing_offline_normal = new State((int)StateID.going_offline_normal, new EntryHandler(Entrygoing_offline_normal));
            stateOnDisconnectResponseProcessing_going_offline = new State((int)StateID.OnDisconnectResponseProcessing_going_offline, new EntryHandler(EntryOnDisconnectResponseProcessing_going_offline));
        }

        /// <summary>
        /// SuperState holds NotOnline, online and going_offline, and NotOnline holds configured,
        /// communication_set and going_online. Each of these groups its *_normal state, which is
        /// its initial state, with its processing states.
        /// </summary>
        private void InitializeRelationships()
        {
            stateSuperState.Substates.Add(stateNotOnline);
            stateSuperState.Substates.Add(stateonline);
            stateSuperState.Substates.Add(stategoing_offline);
            stateSuperState.InitialState = stateNotOnline;

            stateNotOnline.Substates.Add(stateconfigured);
            stateNotOnline.Substates.Add(statecommunication_set);
            // Because going_online stays under NotOnline, an accepted connect and even a
            // successful OnConnectResponse do not yet count as online; only CommManagerOnline
            // moves out of it.
            stateNotOnline.Substates.Add(stategoing_online);
            stateNotOnline.InitialState = stateconfigured;

            stateconfigured.Substates.Add(stateconfigured_normal);
            stateconfigured.Substates.Add(stateSetCommunicationProcessing_configured);
            stateconfigured.InitialState = stateconfigured_normal;

            statecommunication_set.Substates.Add(statecommunicationSet_normal);
            statecommunication_set.Substates.Add(stateConnectRequestProcessing_communication_set);
            statecommunication_set.Substates.Add(stateReleaseCommunicationProcessing_communication_set);
            statecommunication_set.InitialState = statecommunicationSet_normal;

            stategoing_online.Substates.Add(stategoing_online_normal);
            stategoing_online.Substates.Add(stateOnConnectResponseProcessing_going_online);
            stategoing_online.InitialState = stategoing_online_normal;

            stateonline.Substates.Add(stateonline_normal);
            stateonline.Substates.Add(stateDisconnectRequestProcessing_online);
            stateonline.Substates.Add(stateOnAbortProcessing_online);
            stateonline.Substates.Add(stateAbortProcessing_online);
            stateonline.InitialState = stateonline_normal;

            stategoing_offline.Substates.Add(stategoing_offline_normal);
            stategoing_offline.Substates.Add(stateOnDisconnectResponseProcessing_going_offline);
            stategoing_offline.InitialState = stategoing_offline_normal;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// One delegate per bound action, created once and shared by every transition that uses it.
        /// </summary>
        private ActionHandler actionForwardConnectRequest;
        private ActionHandler actionForwardDisconnectRequest;
        private ActionHandler actionForwardAbort;
        private ActionHandler actionForwardTransactionRequest;
        private ActionHandler actionForwardOnConnectResponse;
        private ActionHandler actionForwardOnDisconnectResponse;
        private ActionHandler actionForwardOnTransactionResponse;
        private ActionHandler actionForwardOnAbort;
        private ActionHandler actionContinueResponse;
        private ActionHandler actionCommManagerOnlineResponse;
        private ActionHandler actionCommManagerOfflineResponse;
        private ActionHandler actionEnqueInPendingQueue;
        private ActionHandler actionIncrement;
        private ActionHandler actionDecrement;

        /// <summary>
        /// Most guards come in pairs (Success/Fail, isOne/greaterOne, primary/secondary). Both
        /// guards of a pair are registered on the same state and event, so the pair chooses between
        /// two targets for one signal.
        /// </summary>
        private GuardHandler guardSetCommunicationResponseSuccess;
        private GuardHandler guardSetCommunicationResponseFail;
        private GuardHandler guardReleaseCommunicationSuccess;
        private GuardHandler guardReleaseCommunicationFail;
        private GuardHandler guardConnectRequestSuccess;
        private GuardHandler guardConnectRequestFail;
        private GuardHandler guardOnConnectResponseSuccess;
        private GuardHandler guardOnConnectResponseFail;
        private GuardHandler guardDisconnectRequestSuccess;
        private GuardHandler guardDisconnectRequestFail;
        private GuardHandler guardOnDisconnectResponseSuccess;
        private GuardHandler guardOnDisconnectResponseFail;
        private GuardHandler guardConnectionCounter_isOne;
        private GuardHandler guardConnectionCounter_greaterOne;
        private GuardHandler guardAbort_primaryConnectionAndConnectionCounter_isOne;
        private GuardHandler guardOnAbort_primaryConnection;
        private GuardHandler guardOnAbort_secondaryConnection;

        /// <summary>
        /// Each delegate targets the subclass override, since every bound method is abstract here.
        /// </summary>
        private void InitializeHandlers()
        {
            actionForwardConnectRequest = new ActionHandler(IFdtCommunication_Outgoing_ConnectRequest_Request);
            actionForwardDisconnectRequest = new ActionHandler(IFdtCommunication_Outgoing_DisconnectRequest_Request);
            actionForwardAbort = new ActionHandler(IFdtCommunication_Outgoing_Abort_Request);
            actionForwardTransactionRequest = new ActionHandler(IFdtCommunication_Outgoing_TransactionRequest_Request);
            actionForwardOnConnectResponse = new ActionHandler(IFdtCommunicationEvents_Incoming_OnConnectResponse_Request);
            actionForwardOnDisconnectResponse = new ActionHandler(IFdtCommunicationEvents_Incoming_OnDisconnectResponse_Request);
            actionForwardOnTransactionResponse = new ActionHandler(IFdtCommunicationEvents_Incoming_OnTransactionResponse_Request);
            actionForwardOnAbort = new ActionHandler(IFdtCommunicationEvents_Incoming_OnAbort_Request);
            actionContinueResponse = new ActionHandler(InternalSignals_ContinueResponse);
            actionCommManagerOnlineResponse = new ActionHandler(CommManagerOnlineResponse);
            actionCommManagerOfflineResponse = new ActionHandler(CommManagerOfflineResponse);
            actionEnqueInPendingQueue = new ActionHandler(EnqueInPendingQueue);
            actionIncrement = new ActionHandler(Increment);
            actionDecrement = new ActionHandler(Decrement);

            guardSetCommunicationResponseSuccess = new GuardHandler(SetCommunicationResponseSuccess);
            guardSetCommunicationResponseFail = new GuardHandler(SetCommunicationResponseFail);
            guardReleaseCommunicationSuccess = new GuardHandler(ReleaseCommunicationSuccess);
            guardReleaseCommunicationFail = new GuardHandler(ReleaseCommunicationFail);
            guardConnectRequestSuccess = new GuardHandler(ConnectRequestSuccess);
            guardConnectRequestFail = new GuardHandler(ConnectRequestFail);
            guardOnConnectResponseSuccess = new GuardHandler(OnConnectResponseSuccess);
            guardOnConnectResponseFail = new GuardHandler(OnConnectResponseFail);
            guardDisconnectRequestSuccess = new GuardHandler(DisconnectRequestSuccess);
            guardDisconnectRequestFail = new GuardHandler(DisconnectRequestFail);
            guardOnDisconnectResponseSuccess = new GuardHandler(OnDisconnectResponseSuccess);
            guardOnDisconnectResponseFail = new GuardHandler(OnDisconnectResponseFail);
            guardConnectionCounter_isOne = new GuardHandler(ConnectionCounter_isOne);
            guardConnectionCounter_greaterOne = new GuardHandler(ConnectionCounter_greaterOne);
            guardAbort_primaryConnectionAndConnectionCounter_isOne = new GuardHandler(Abort_primaryConnectionAndConnectionCounter_isOne);
            guardOnAbort_primaryConnection = new GuardHandler(OnAbort_primaryConnection);
            guardOnAbort_secondaryConnection = new GuardHandler(OnAbort_secondaryConnection);
        }

        #endregion

        #region Transitions

        /// <summary>
        /// Registers one transition under eventId on the given state. A null guard makes it
        /// unconditional, and the actions run in the order given; for a transaction request,
        /// Increment runs before the forward. Several transitions may share one state and event,
        /// which the guarded pairs rely on. A null target is used for transitions that only run
        /// actions and keep the current state.
        /// </summary>
        private static void Add(State state, int eventId, GuardHandler guard, State target, params ActionHandler[] actions)
        {
            Transition transition = new Transition(guard, target);
            foreach (ActionHandler action in actions)
                transition.Actions.Add(action);
            state.Transitions.Add(eventId, transition);
        }

        /// <summary>
        /// The requests that a processing state defers: they wait in the pending queue until a
        /// *_normal state is entered again.
        /// </summary>
        private void AddDeferredRequests(State processingState)
        {
            // Each entry keeps the processing state (no guard, no target) and only queues the
            // signal. The response that ends the processing state is registered separately in
            // InitializeTransitions.
            Add(processingState, FDTSignals.IFdtCommunication.Outgoing.ConnectRequest.Request, null, null, actionEnqueInPendingQueue);
            Add(processingState, FDTSignals.IFdtCommunication.Outgoing.DisconnectRequest.Request, null, null, actionEnqueInPendingQueue);
            Add(processingState, FDTSignals.IFdtCommunication.Outgoing.TransactionRequest.Request, null, null, actionEnqueInPendingQueue);
            Add(processingState, InternalSignals.DTMStatemachine.CommManagerOnline.Request, null, null, actionEnqueInPendingQueue);
            Add(processingState, InternalSignals.DTMStatemachine.CommManagerOffline.Request, null, null, actionEnqueInPendingQueue);
        }

        /// <summary>
        /// The traffic of an existing connection, passed on in every state in which a connection
        /// may stand: transactions with their responses, further connections of the communication
        /// manager and their release, and the parent's answers to them.
        /// </summary>
        private void AddConnectionTraffic(State state)
        {
            // Increment and Decrement bracket a transaction. Increment runs on the outgoing
            // request and Decrement on the parent's response, each before the signal is forwarded.
            Add(state, FDTSignals.IFdtCommunication.Outgoing.TransactionRequest.Request, null, null, actionIncrement, actionForwardTransactionRequest);
            // Each *.Response signal is the return of a forwarded call; ContinueResponse hands it
            // to the waiting sequence without a state change.
            Add(state, FDTSignals.IFdtCommunication.Outgoing.TransactionRequest.Response, null, null, actionContinueResponse);
            Add(state, FDTSignals.IFdtCommunicationEvents.Incoming.OnTransactionResponse.Request, null, null, actionDecrement, actionForwardOnTransactionResponse);
            Add(state, FDTSignals.IFdtCommunicationEvents.Incoming.OnTransactionResponse.Response, null, null, actionContinueResponse);
            // A further ConnectRequest is forwarded without a move. DisconnectRequest.Request is
            // not in this list because online_normal registers it itself, with the connection
            // counter guards.
            Add(state, FDTSignals.IFdtCommunication.Outgoing.ConnectRequest.Request, null, null, actionForwardConnectRequest);
            Add(state, FDTSignals.IFdtCommunication.Outgoing.ConnectRequest.Response, null, null, actionContinueResponse);
            Add(state, FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Request, null, null, actionForwardOnConnectResponse);
            Add(state, FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Response, null, null, actionContinueResponse);
            Add(state, FDTSignals.IFdtCommunication.Outgoing.DisconnectRequest.Response, null, null, actionContinueResponse);
            Add(state, FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Request, null, null, actionForwardOnDisconnectResponse);
            Add(state, FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Response, null, null, actionContinueResponse);
            // Forwarded unconditionally. online_normal registers a guarded Abort.Request before
            // this helper runs, and that one moves to AbortProcessing_online.
            Add(state, FDTSignals.IFdtCommunication.Outgoing.Abort.Request, null, null, actionForwardAbort);
            Add(state, FDTSignals.IFdtCommunication.Outgoing.Abort.Response, null, null, actionContinueResponse);
            // OnAbort.Request is not part of this list: each state registers its own, and only
            // online_normal enters a processing state for it.
            Add(state, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Response, null, null, actionContinueResponse);
        }

        /// <summary>
        /// Each block covers one *_normal state and its processing states. A processing state is
        /// always left by the response to the request that entered it, mostly with a guard pair
        /// choosing the target.
        /// </summary>
        private void InitializeTransitions()
        {
            // configured: no communication yet.
            Add(stateconfigured_normal, FDTSignals.IDtm.SetCommunication.Request, null, stateSetCommunicationProcessing_configured);
            // The SetCommunication request, registered just above, enters processing without an
            // action. Its response picks the next state: success leads to communicationSet_normal,
            // failure back to configured_normal.
            Add(stateSetCommunicationProcessing_configured, FDTSignals.IDtm.SetCommunication.Response, guardSetCommunicationResponseSuccess, statecommunicationSet_normal);
            Add(stateSetCommunicationProcessing_configured, FDTSignals.IDtm.SetCommunication.Response, guardSetCommunicationResponseFail, stateconfigured_normal);
            // Manager requests arriving during SetCommunication wait until a *_normal state is
            // entered again.
            AddDeferredRequests(stateSetCommunicationProcessing_configured);

            // communication_set: the parent's communication is known, no connection stands.
            Add(statecommunicationSet_normal, FDTSignals.IDtm.ReleaseCommunication.Request, null, stateReleaseCommunicationProcessing_communication_set);
            // A successful release returns to configured_normal, where only SetCommunication has a
            // transition; a failed release returns to communicationSet_normal.
            Add(stateReleaseCommunicationProcessing_communication_set, FDTSignals.IDtm.ReleaseCommunication.Response, guardReleaseCommunicationSuccess, stateconfigured_normal);
            Add(stateReleaseCommunicationProcessing_communication_set, FDTSignals.IDtm.ReleaseCommunication.Response, guardReleaseCommunicationFail, statecommunicationSet_normal);
            AddDeferredRequests(stateReleaseCommunicationProcessing_communication_set);

            // The connect request is forwarded on the move into processing. A successful return
            // leads to going_online_normal rather than online, because OnConnectResponse and
            // CommManagerOnline still have to follow. A failed return goes back to
            // communicationSet_normal. Both outcomes continue the waiting sequence.
            Add(statecommunicationSet_normal, FDTSignals.IFdtCommunication.Outgoing.ConnectRequest.Request, null, stateConnectRequestProcessing_communication_set, actionForwardConnectRequest);
            Add(stateConnectRequestProcessing_communication_set, FDTSignals.IFdtCommunication.Outgoing.ConnectRequest.Response, guardConnectRequestSuccess, stategoing_online_normal, actionContinueResponse);
            Add(stateConnectRequestProcessing_communication_set, FDTSignals.IFdtCommunication.Outgoing.ConnectRequest.Response, guardConnectRequestFail, statecommunicationSet_normal, actionContinueResponse);
            AddDeferredRequests(stateConnectRequestProcessing_communication_set);
            // The parent's abort changes nothing here; it is forwarded and its response continued.
            Add(statecommunicationSet_normal, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Request, null, null, actionForwardOnAbort);
            Add(statecommunicationSet_normal, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Response, null, null, actionContinueResponse);
            // The parent's abort may overtake the return of a transaction call in the host's queue; the
            // communication manager's transaction still waits for that return after the abort.
            Add(statecommunicationSet_normal, FDTSignals.IFdtCommunication.Outgoing.TransactionRequest.Response, null, null, actionContinueResponse);
            // An offline decision arriving after the machine has already returned to
            // communicationSet_normal is still answered, without a move.
            Add(statecommunicationSet_normal, InternalSignals.DTMStatemachine.CommManagerOffline.Request, null, null, actionCommManagerOfflineResponse);

            // going_online: the parent accepted the connect request; its answer is awaited.
            Add(stategoing_online_normal, FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Request, null, stateOnConnectResponseProcessing_going_online, actionForwardOnConnectResponse);
            // A successful OnConnectResponse returns to going_online_normal, which then waits for
            // CommManagerOnline; a failed one falls back to communicationSet_normal.
            Add(stateOnConnectResponseProcessing_going_online, FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Response, guardOnConnectResponseSuccess, stategoing_online_normal, actionContinueResponse);
            Add(stateOnConnectResponseProcessing_going_online, FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Response, guardOnConnectResponseFail, statecommunicationSet_normal, actionContinueResponse);
            AddDeferredRequests(stateOnConnectResponseProcessing_going_online);
            // The manager's online decision is the only way from NotOnline into online_normal, so
            // ExitNotOnline runs on this transition.
            Add(stategoing_online_normal, InternalSignals.DTMStatemachine.CommManagerOnline.Request, null, stateonline_normal, actionCommManagerOnlineResponse);
            Add(stategoing_online_normal, InternalSignals.DTMStatemachine.CommManagerOffline.Request, null, statecommunicationSet_normal, actionCommManagerOfflineResponse);
            // The abort is forwarded without a move, and only its response ends the pending
            // connection by moving to communicationSet_normal. No processing state is entered, so
            // requests in between are not deferred.
            Add(stategoing_online_normal, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Request, null, null, actionForwardOnAbort);
            Add(stategoing_online_normal, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Response, null, statecommunicationSet_normal, actionContinueResponse);

            // online: at least one connection stands.
            Add(stateonline_normal, FDTSignals.IFdtCommunication.Outgoing.DisconnectRequest.Request, guardConnectionCounter_isOne, stateDisconnectRequestProcessing_online, actionForwardDisconnectRequest);
            // With the connection counter at 2, the disconnect is forwarded and online_normal
            // stays, since another connection remains. At 1, the transition above forwards it and
            // enters DisconnectRequestProcessing_online to wait for the call's return.
            Add(stateonline_normal, FDTSignals.IFdtCommunication.Outgoing.DisconnectRequest.Request, guardConnectionCounter_greaterOne, null, actionForwardDisconnectRequest);
            // A successful return leads to going_offline_normal, not NotOnline, because
            // OnDisconnectResponse and CommManagerOffline still follow; a failed return enters
            // online_normal again.
            Add(stateDisconnectRequestProcessing_online, FDTSignals.IFdtCommunication.Outgoing.DisconnectRequest.Response, guardDisconnectRequestSuccess, stategoing_offline_normal, actionContinueResponse);
            Add(stateDisconnectRequestProcessing_online, FDTSignals.IFdtCommunication.Outgoing.DisconnectRequest.Response, guardDisconnectRequestFail, stateonline_normal, actionContinueResponse);
            AddDeferredRequests(stateDisconnectRequestProcessing_online);

            // Only an abort of the primary connection while exactly one connection stands enters
            // AbortProcessing_online, whose response then moves to going_offline_normal
            // unconditionally. AddConnectionTraffic also adds an unguarded Abort.Request on
            // online_normal, which forwards and keeps the state.
            Add(stateonline_normal, FDTSignals.IFdtCommunication.Outgoing.Abort.Request, guardAbort_primaryConnectionAndConnectionCounter_isOne, stateAbortProcessing_online, actionForwardAbort);
            Add(stateAbortProcessing_online, FDTSignals.IFdtCommunication.Outgoing.Abort.Response, null, stategoing_offline_normal, actionContinueResponse);
            AddDeferredRequests(stateAbortProcessing_online);

            // Every OnAbort from the parent enters processing, and the response's guards decide
            // the outcome: the primary connection moves to going_offline_normal, a secondary one
            // returns to online_normal.
            Add(stateonline_normal, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Request, null, stateOnAbortProcessing_online, actionForwardOnAbort);
            Add(stateOnAbortProcessing_online, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Response, guardOnAbort_primaryConnection, stategoing_offline_normal, actionContinueResponse);
            Add(stateOnAbortProcessing_online, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Response, guardOnAbort_secondaryConnection, stateonline_normal, actionContinueResponse);
            AddDeferredRequests(stateOnAbortProcessing_online);

            // The manager's offline decision goes straight to communicationSet_normal and so
            // enters NotOnline; a repeated online decision is only answered.
            Add(stateonline_normal, InternalSignals.DTMStatemachine.CommManagerOffline.Request, null, statecommunicationSet_normal, actionCommManagerOfflineResponse);
            Add(stateonline_normal, InternalSignals.DTMStatemachine.CommManagerOnline.Request, null, null, actionCommManagerOnlineResponse);
            AddConnectionTraffic(stateonline_normal);

            // going_offline: the last connection is being released.
            Add(stategoing_offline_normal, FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Request, null, stateOnDisconnectResponseProcessing_going_offline, actionForwardOnDisconnectResponse);
            // A successful OnDisconnectResponse keeps going_offline_normal, which then waits for
            // CommManagerOffline; a failed one returns to online_normal.
            Add(stateOnDisconnectResponseProcessing_going_offline, FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Response, guardOnDisconnectResponseSuccess, stategoing_offline_normal, actionContinueResponse);
            Add(stateOnDisconnectResponseProcessing_going_offline, FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Response, guardOnDisconnectResponseFail, stateonline_normal, actionContinueResponse);
            AddDeferredRequests(stateOnDisconnectResponseProcessing_going_offline);
            Add(stategoing_offline_normal, InternalSignals.DTMStatemachine.CommManagerOffline.Request, null, statecommunicationSet_normal, actionCommManagerOfflineResponse);
            // An online decision arriving while going offline returns to online_normal without
            // entering NotOnline.
            Add(stategoing_offline_normal, InternalSignals.DTMStatemachine.CommManagerOnline.Request, null, stateonline_normal, actionCommManagerOnlineResponse);
            Add(stategoing_offline_normal, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Request, null, null, actionForwardOnAbort);
            // Connection traffic still flows while the last connection is released, so
            // transactions and new connects are forwarded here as well.
            AddConnectionTraffic(stategoing_offline_normal);
        }

        #endregion

        #region Entry and exit handlers

        /// <summary>
        /// Each override is bound as a delegate in InitializeStates, inside the base constructor.
        /// That constructor ends with Initialize on the super state, so an entry handler run by
        /// Initialize executes before the subclass constructor body.
        /// </summary>
        protected abstract void EntryNotOnline();
        protected abstract void ExitNotOnline();
        protected abstract void Entryconfigured_normal();
        protected abstract void EntrySetCommunicationProcessing_configured();
        protected abstract void EntrycommunicationSet_normal();
        protected abstract void EntryConnectRequestProcessing_communication_set();
        protected abstract void EntryReleaseCommunicationProcessing_communication_set();
        protected abstract void Entrygoing_online_normal();
        protected abstract void EntryOnConnectResponseProcessing_going_online();
        protected abstract void Entryonline_normal();
        protected abstract void EntryDisconnectRequestProcessing_online();
        protected abstract void EntryOnAbortProcessing_online();
        protected abstract void EntryAbortProcessing_online();
        protected abstract void Entrygoing_offline_normal();
        protected abstract void EntryOnDisconnectResponseProcessing_going_offline();

        #endregion

        #region Actions

        /// <summary>
        /// Bound to the action fields in InitializeHandlers; when a transition has several actions,
        /// they run in the order Add received them.
        /// </summary>
        protected abstract void CommManagerOfflineResponse(object[] args);
        protected abstract void CommManagerOnlineResponse(object[] args);
        protected abstract void IFdtCommunication_Outgoing_ConnectRequest_Request(object[] args);
        protected abstract void IFdtCommunication_Outgoing_DisconnectRequest_Request(object[] args);
        protected abstract void IFdtCommunication_Outgoing_Abort_Request(object[] args);
        protected abstract void IFdtCommunication_Outgoing_TransactionRequest_Request(object[] args);
        protected abstract void IFdtCommunicationEvents_Incoming_OnConnectResponse_Request(object[] args);
        protected abstract void IFdtCommunicationEvents_Incoming_OnDisconnectResponse_Request(object[] args);
        protected abstract void IFdtCommunicationEvents_Incoming_OnTransactionResponse_Request(object[] args);
        protected abstract void IFdtCommunicationEvents_Incoming_OnAbort_Request(object[] args);
        protected abstract void InternalSignals_ContinueResponse(object[] args);
        /// <summary>
        /// Paired on the transaction request and the parent's transaction response.
        /// </summary>
        protected abstract void Decrement(object[] args);
        protected abstract void Increment(object[] args);
        protected abstract void enque_signal_processing(object[] args);
        protected abstract void ExceptionFatalError(object[] args);
        /// <summary>
        /// Used by every processing state for the requests it defers.
        /// </summary>
        protected abstract void EnqueInPendingQueue(object[] args);
        protected abstract void StoreSignal(object[] args);
        protected abstract void RemoveSignal(object[] args);

        #endregion

        #region Guards

        /// <summary>
        /// Both guards of each pair are registered on the same state and event, so the pair alone
        /// decides between the success and the fail target. A response for which neither guard
        /// holds finds no transition on that state.
        /// </summary>
        protected abstract bool ReleaseCommunicationSuccess(object[] args);
        protected abstract bool ReleaseCommunicationFail(object[] args);
        protected abstract bool SetCommunicationResponseSuccess(object[] args);
        protected abstract bool SetCommunicationResponseFail(object[] args);
        protected abstract bool ConnectRequestSuccess(object[] args);
        protected abstract bool ConnectRequestFail(object[] args);
        protected abstract bool DisconnectRequestSuccess(object[] args);
        protected abstract bool DisconnectRequestFail(object[] args);
        protected abstract bool DisconnectRequestSuccessAndSignalCounterNull(object[] args);
        protected abstract bool DisconnectRequestFailAndSignalCounterNull(object[] args);
        protected abstract bool OnDisconnectResponseSuccess(object[] args);
        protected abstract bool OnDisconnectResponseFail(object[] args);
        protected abstract bool OnConnectResponseSuccess(object[] args);
        protected abstract bool OnConnectResponseFail(object[] args);
        protected abstract bool OnConnectResponseSuccessAndSignalCounterNull(object[] args);
        protected abstract bool OnConnectResponseFailAndSignalCounterNull(object[] args);
        /// <summary>
        /// Decide whether OnAbortProcessing_online moves to going_offline_normal (primary) or back
        /// to online_normal (secondary).
        /// </summary>
        protected abstract bool OnAbort_primaryConnection(object[] args);
        protected abstract bool OnAbort_secondaryConnection(object[] args);
        protected abstract bool Abort_primaryConnectionAndConnectionCounter_isOne(object[] args);
        protected abstract bool SignalCounter_isNull(object[] args);
        protected abstract bool SignalCounter_notNull(object[] args);
        /// <summary>
        /// Used only on the DisconnectRequest of online_normal, where a counter of one sends the
        /// disconnect through DisconnectRequestProcessing_online.
        /// </summary>
        protected abstract bool ConnectionCounter_isOne(object[] args);
        protected abstract bool ConnectionCounter_isOneAndSignalCounterNull(object[] args);
        protected abstract bool ConnectionCounter_greaterOne(object[] args);

        #endregion
    }
}
