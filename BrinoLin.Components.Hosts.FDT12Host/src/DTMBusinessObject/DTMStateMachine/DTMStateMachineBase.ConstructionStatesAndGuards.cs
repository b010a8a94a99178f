/*
 * Builds the fixed set of State objects and guard predicates that a DTM state machine runs on,
 * then hands the outermost state to the base machine. The constructor calls Initialize, which
 * fills the state fields, then the guard fields, then actions, transitions, relationships, history
 * types and initial states, and finally calls the base Initialize overload with stateSuperState.
 * The state and guard fields are shared by every later step, so the order of these calls matters.
 * Each State is built only from a StateID number and its own entry and exit callbacks; containment
 * between states is not set here.
 */
using PrireLin.Infrastructure.Statemachine;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
	/// <summary>Generated state machine.</summary>
	internal abstract partial class DTMStateMachineBase : BaseDTMStateMachineBase
	{
		#region · Constructor ·

		/// <summary>
		/// The splitter goes straight to the base constructor, so the base part is built before any
		/// state field here is assigned; Initialize then runs inside the constructor, and the
		/// object is fully set up once the constructor returns.
		/// </summary>
		internal DTMStateMachineBase(SignalSplitter splitter) : base(splitter)
		{
			// All setup happens during construction. A subclass constructor body therefore runs
			// only after every state, guard and transition here has been built.
			Initialize();
		}

		/// <summary>
		/// The sequence below is the required build order: each step fills fields that later steps
		/// read, and the final call passes in a state that only exists after InitializeStates.
		/// </summary>
		private void Initialize()
		{
			// This must come first. Until it runs, every state field such as stateSuperState or
			// stateZombie is null, and any step that reads them would get null.
			InitializeStates();
			// Guards are set up before actions and transitions, so any transition built later
			// finds its guard field already assigned.
			InitializeGuards();
			InitializeActions();
			// Transitions are built after states, guards and actions, so the state and guard
			// fields they use are filled by the time this runs.
			InitializeTransitions();
			// Relationships are set after all states exist, since the State constructors below
			// take no parent argument and set up no link between states.
			InitializeRelationships();
			InitializeHistoryTypes();
			// Initial states are chosen last, after relationships and history types, because a
			// starting sub-state only makes sense once the states it links are in place.
			InitializeInitialStates();

			// The base Initialize overload receives stateSuperState, the outermost state built
			// first in InitializeStates. Had it been called before InitializeStates, it would have
			// been given null.
			Initialize(stateSuperState);
		}

		#endregion

		#region · State initialization ·

		/// <summary>
		/// Creates each state object in turn: two delegates wrap the matching Entry and Exit
		/// methods, then a State is made from the StateID enum value cast to int plus those two
		/// delegates. Each state gets a different StateID member, so no two states carry the same
		/// number; if the enum members were renumbered, the states would take the new numbers with
		/// no change here.
		/// </summary>
		private void InitializeStates()
		{
			// The delegates bind to this instance's methods, so running a state's entry or exit
			// callback calls back into this machine object.
			EntryHandler entryHandlerStateSuperState = new EntryHandler(EntrySuperState);
			ExitHandler exitHandlerStateSuperState = new ExitHandler(ExitSuperState);

			// The numeric id comes from the enum. For example, if StateID.SuperState had the value
			// 0, this State would hold id 0 together with the two SuperState handlers.
			stateSuperState = new State((int)StateID.SuperState, entryHandlerStateSuperState,
				exitHandlerStateSuperState);

			// The Up states come next: Up, then Up_normal, Up_InitNew and Up_Load. Each has its
			// own pair of callbacks and its own id; the code here does not link them to one
			// another.
			EntryHandler entryHandlerStateUp = new EntryHandler(EntryUp);
			ExitHandler exitHandlerStateUp = new ExitHandler(ExitUp);

			stateUp = new State((int)StateID.Up, entryHandlerStateUp,
				exitHandlerStateUp);

			// Up_normal follows the same pattern. Its callbacks are EntryUp_normal and
			// ExitUp_normal, not the ones for Up, so entering this state does not rerun Up's
			// handlers through these delegates.
			EntryHandler entryHandlerStateUp_normal = new EntryHandler(EntryUp_normal);
			ExitHandler exitHandlerStateUp_normal = new ExitHandler(ExitUp_normal);

			stateUp_normal = new State((int)StateID.Up_normal, entryHandlerStateUp_normal,
				exitHandlerStateUp_normal);

			EntryHandler entryHandlerStateUp_InitNew = new EntryHandler(EntryUp_InitNew);
			ExitHandler exitHandlerStateUp_InitNew = new ExitHandler(ExitUp_InitNew);

			stateUp_InitNew = new State((int)StateID.Up_InitNew, entryHandlerStateUp_InitNew,
				exitHandlerStateUp_InitNew);

			EntryHandler entryHandlerStateUp_Load = new EntryHandler(EntryUp_Load);
			ExitHandler exitHandlerStateUp_Load = new ExitHandler(ExitUp_Load);

			stateUp_Load = new State((int)StateID.Up_Load, entryHandlerStateUp_Load,
				exitHandlerStateUp_Load);

			// The NewCreated group begins here. It covers NewCreated, new_created_normal,
			// Normal_new_created, Environment_new_created and EnvironmentProcessing_new_created,
			// all built the same way.
			EntryHandler entryHandlerStateNewCreated = new EntryHandler(EntryNewCreated);
			ExitHandler exitHandlerStateNewCreated = new ExitHandler(ExitNewCreated);

			stateNewCreated = new State((int)StateID.NewCreated, entryHandlerStateNewCreated,
				exitHandlerStateNewCreated);

			// The lowercase and mixed-case names, such as new_created_normal next to
			// Normal_new_created, are separate StateID members with separate handler methods. Each
			// one must match its own enum member and its own Entry and Exit methods exactly.
			EntryHandler entryHandlerStatenew_created_normal = new EntryHandler(Entrynew_created_normal);
			ExitHandler exitHandlerStatenew_created_normal = new ExitHandler(Exitnew_created_normal);

			statenew_created_normal = new State((int)StateID.new_created_normal, entryHandlerStatenew_created_normal,
				exitHandlerStatenew_created_normal);

			EntryHandler entryHandlerStateNormal_new_created = new EntryHandler(EntryNormal_new_created);
			ExitHandler exitHandlerStateNormal_new_created = new ExitHandler(ExitNormal_new_created);

			stateNormal_new_created = new State((int)StateID.Normal_new_created, entryHandlerStateNormal_new_created,
				exitHandlerStateNormal_new_created);

			// Environment_new_created and EnvironmentProcessing_new_created are two distinct
			// states with separate ids and callbacks. Which one follows the other is decided by
			// the transitions, not by their order here.
			EntryHandler entryHandlerStateEnvironment_new_created = new EntryHandler(EntryEnvironment_new_created);
			ExitHandler exitHandlerStateEnvironment_new_created = new ExitHandler(ExitEnvironment_new_created);

			stateEnvironment_new_created = new State((int)StateID.Environment_new_created, entryHandlerStateEnvironment_new_created,
				exitHandlerStateEnvironment_new_created);

			EntryHandler entryHandlerStateEnvironmentProcessing_new_created = new EntryHandler(EntryEnvironmentProcessing_new_created);
			ExitHandler exitHandlerStateEnvironmentProcessing_new_created = new ExitHandler(ExitEnvironmentProcessing_new_created);

			stateEnvironmentProcessing_new_created = new State((int)StateID.EnvironmentProcessing_new_created, entryHandlerStateEnvironmentProcessing_new_created,
				exitHandlerStateEnvironmentProcessing_new_created);

			// The ExistingCreated group mirrors the NewCreated group one for one: the same five
			// kinds of state, each with an _existing_created suffix and its own enum member and
			// handlers.
			EntryHandler entryHandlerStateExistingCreated = new EntryHandler(EntryExistingCreated);
			ExitHandler exitHandlerStateExistingCreated = new ExitHandler(ExitExistingCreated);

			stateExistingCreated = new State((int)StateID.ExistingCreated, entryHandlerStateExistingCreated,
				exitHandlerStateExistingCreated);

			EntryHandler entryHandlerStateexisting_created_normal = new EntryHandler(Entryexisting_created_normal);
			ExitHandler exitHandlerStateexisting_created_normal = new ExitHandler(Exitexisting_created_normal);

			stateexisting_created_normal = new State((int)StateID.existing_created_normal, entryHandlerStateexisting_created_normal,
				exitHandlerStateexisting_created_normal);

			EntryHandler entryHandlerStateNormal_existing_created = new EntryHandler(EntryNormal_existing_created);
			ExitHandler exitHandlerStateNormal_existing_created = new ExitHandler(ExitNormal_existing_created);

			stateNormal_existing_created = new State((int)StateID.Normal_existing_created, entryHandlerStateNormal_existing_created,
				exitHandlerStateNormal_existing_created);

			EntryHandler entryHandlerStateEnvironment_existing_created = new EntryHandler(EntryEnvironment_existing_created);
			ExitHandler exitHandlerStateEnvironment_existing_created = new ExitHandler(ExitEnvironment_existing_created);

			stateEnvironment_existing_created = new State((int)StateID.Environment_existing_created, entryHandlerStateEnvironment_existing_created,
				exitHandlerStateEnvironment_existing_created);

			EntryHandler entryHandlerStateEnvironmentProcessing_existing_created = new EntryHandler(EntryEnvironmentProcessing_existing_created);
			ExitHandler exitHandlerStateEnvironmentProcessing_existing_created = new ExitHandler(ExitEnvironmentProcessing_existing_created);

			stateEnvironmentProcessing_existing_created = new State((int)StateID.EnvironmentProcessing_existing_created, entryHandlerStateEnvironmentProcessing_existing_created,
				exitHandlerStateEnvironmentProcessing_existing_created);

			// The NewEnabled group has the most states so far: the base state, its normal
			// sub-states, InitNew, and the full set of prepare-to-release states from
			// PrepareToRelease through WaitForOnPreparedToReleaseResponse.
			EntryHandler entryHandlerStateNewEnabled = new EntryHandler(EntryNewEnabled);
			ExitHandler exitHandlerStateNewEnabled = new ExitHandler(ExitNewEnabled);

			stateNewEnabled = new State((int)StateID.NewEnabled, entryHandlerStateNewEnabled,
				exitHandlerStateNewEnabled);

			EntryHandler entryHandlerStatenew_enabled_normal = new EntryHandler(Entrynew_enabled_normal);
			ExitHandler exitHandlerStatenew_enabled_normal = new ExitHandler(Exitnew_enabled_normal);

			statenew_enabled_normal = new State((int)StateID.new_enabled_normal, entryHandlerStatenew_enabled_normal,
				exitHandlerStatenew_enabled_normal);

			EntryHandler entryHandlerStateNormal_new_enabled = new EntryHandler(EntryNormal_new_enabled);
			ExitHandler exitHandlerStateNormal_new_enabled = new ExitHandler(ExitNormal_new_enabled);

			stateNormal_new_enabled = new State((int)StateID.Normal_new_enabled, entryHandlerStateNormal_new_enabled,
				exitHandlerStateNormal_new_enabled);

			// InitNew_new_enabled gets its own id and callbacks, separate from Up_InitNew and
			// InitNew_Processing built elsewhere in this method.
			EntryHandler entryHandlerStateInitNew_new_enabled = new EntryHandler(EntryInitNew_new_enabled);
			ExitHandler exitHandlerStateInitNew_new_enabled = new ExitHandler(ExitInitNew_new_enabled);

			stateInitNew_new_enabled = new State((int)StateID.InitNew_new_enabled, entryHandlerStateInitNew_new_enabled,
				exitHandlerStateInitNew_new_enabled);

			// The prepare-to-release chain here has five states: PrepareToRelease,
			// SequencePrepareToRelease, PrepareToReleaseProcessing,
			// WaitForOnPreparedToReleaseRequest and WaitForOnPreparedToReleaseResponse. The same
			// names are built again below with _configured and _destroyed suffixes, and each copy
			// has separate ids and handlers.
			EntryHandler entryHandlerStatePrepareToRelease_new_enabled = new EntryHandler(EntryPrepareToRelease_new_enabled);
			ExitHandler exitHandlerStatePrepareToRelease_new_enabled = new ExitHandler(ExitPrepareToRelease_new_enabled);

			statePrepareToRelease_new_enabled = new State((int)StateID.PrepareToRelease_new_enabled, entryHandlerStatePrepareToRelease_new_enabled,
				exitHandlerStatePrepareToRelease_new_enabled);

			EntryHandler entryHandlerStateSequencePrepareToRelease_new_enabled = new EntryHandler(EntrySequencePrepareToRelease_new_enabled);
			ExitHandler exitHandlerStateSequencePrepareToRelease_new_enabled = new ExitHandler(ExitSequencePrepareToRelease_new_enabled);

			stateSequencePrepareToRelease_new_enabled = new State((int)StateID.SequencePrepareToRelease_new_enabled, entryHandlerStateSequencePrepareToRelease_new_enabled,
				exitHandlerStateSequencePrepareToRelease_new_enabled);

			EntryHandler entryHandlerStatePrepareToReleaseProcessing_new_enabled = new EntryHandler(EntryPrepareToReleaseProcessing_new_enabled);
			ExitHandler exitHandlerStatePrepareToReleaseProcessing_new_enabled = new ExitHandler(ExitPrepareToReleaseProcessing_new_enabled);

			statePrepareToReleaseProcessing_new_enabled = new State((int)StateID.PrepareToReleaseProcessing_new_enabled, entryHandlerStatePrepareToReleaseProcessing_new_enabled,
				exitHandlerStatePrepareToReleaseProcessing_new_enabled);

			// The Request and Response wait states are separate objects, so a change to the
			// handler of one does not affect the other.
			EntryHandler entryHandlerStateWaitForOnPreparedToReleaseRequest_new_enabled = new EntryHandler(EntryWaitForOnPreparedToReleaseRequest_new_enabled);
			ExitHandler exitHandlerStateWaitForOnPreparedToReleaseRequest_new_enabled = new ExitHandler(ExitWaitForOnPreparedToReleaseRequest_new_enabled);

			stateWaitForOnPreparedToReleaseRequest_new_enabled = new State((int)StateID.WaitForOnPreparedToReleaseRequest_new_enabled, entryHandlerStateWaitForOnPreparedToReleaseRequest_new_enabled,
				exitHandlerStateWaitForOnPreparedToReleaseRequest_new_enabled);

			EntryHandler entryHandlerStateWaitForOnPreparedToReleaseResponse_new_enabled = new EntryHandler(EntryWaitForOnPreparedToReleaseResponse_new_enabled);
			ExitHandler exitHandlerStateWaitForOnPreparedToReleaseResponse_new_enabled = new ExitHandler(ExitWaitForOnPreparedToReleaseResponse_new_enabled);

			stateWaitForOnPreparedToReleaseResponse_new_enabled = new State((int)StateID.WaitForOnPreparedToReleaseResponse_new_enabled, entryHandlerStateWaitForOnPreparedToReleaseResponse_new_enabled,
				exitHandlerStateWaitForOnPreparedToReleaseResponse_new_enabled);

			// InitNew_Processing carries no group suffix, unlike the states around it. It is still
			// one ordinary State with its own id and callbacks.
			EntryHandler entryHandlerStateInitNew_Processing = new EntryHandler(EntryInitNew_Processing);
			ExitHandler exitHandlerStateInitNew_Processing = new ExitHandler(ExitInitNew_Processing);

			stateInitNew_Processing = new State((int)StateID.InitNew_Processing, entryHandlerStateInitNew_Processing,
				exitHandlerStateInitNew_Processing);

			// The Running group starts here. It covers Running, running_normal, Normal_running,
			// Config_running and ConfigProcessing_running.
			EntryHandler entryHandlerStateRunning = new EntryHandler(EntryRunning);
			ExitHandler exitHandlerStateRunning = new ExitHandler(ExitRunning);

			stateRunning = new State((int)StateID.Running, entryHandlerStateRunning,
				exitHandlerStateRunning);

			EntryHandler entryHandlerStaterunning_normal = new EntryHandler(Entryrunning_normal);
			ExitHandler exitHandlerStaterunning_normal = new ExitHandler(Exitrunning_normal);

			staterunning_normal = new State((int)StateID.running_normal, entryHandlerStaterunning_normal,
				exitHandlerStaterunning_normal);

			EntryHandler entryHandlerStateNormal_running = new EntryHandler(EntryNormal_running);
			ExitHandler exitHandlerStateNormal_running = new ExitHandler(ExitNormal_running);

			stateNormal_running = new State((int)StateID.Normal_running, entryHandlerStateNormal_running,
				exitHandlerStateNormal_running);

			// Config_running and ConfigProcessing_running follow the same request-then-processing
			// naming as the Environment states above; their link is set only by the transitions.
			EntryHandler entryHandlerStateConfig_running = new EntryHandler(EntryConfig_running);
			ExitHandler exitHandlerStateConfig_running = new ExitHandler(ExitConfig_running);

			stateConfig_running = new State((int)StateID.Config_running, entryHandlerStateConfig_running,
				exitHandlerStateConfig_running);

			EntryHandler entryHandlerStateConfigProcessing_running = new EntryHandler(EntryConfigProcessing_running);
			ExitHandler exitHandlerStateConfigProcessing_running = new ExitHandler(ExitConfigProcessing_running);

			stateConfigProcessing_running = new State((int)StateID.ConfigProcessing_running, entryHandlerStateConfigProcessing_running,
				exitHandlerStateConfigProcessing_running);

			// The Configured group is the largest in this method. Besides its normal states, it
			// holds SetCommunication, PrepareToDelete and PrepareToRelease, each with a Processing
			// counterpart, and the sequence and wait states of the prepare-to-release chain.
			EntryHandler entryHandlerStateConfigured = new EntryHandler(EntryConfigured);
			ExitHandler exitHandlerStateConfigured = new ExitHandler(ExitConfigured);

			stateConfigured = new State((int)StateID.Configured, entryHandlerStateConfigured,
				exitHandlerStateConfigured);

			EntryHandler entryHandlerStateconfigured_normal = new EntryHandler(Entryconfigured_normal);
			ExitHandler exitHandlerStateconfigured_normal = new ExitHandler(Exitconfigured_normal);

			stateconfigured_normal = new State((int)StateID.configured_normal, entryHandlerStateconfigured_normal,
				exitHandlerStateconfigured_normal);

			EntryHandler entryHandlerStateNormal_configured = new EntryHandler(EntryNormal_configured);
			ExitHandler exitHandlerStateNormal_configured = new ExitHandler(ExitNormal_configured);

			stateNormal_configured = new State((int)StateID.Normal_configured, entryHandlerStateNormal_configured,
				exitHandlerStateNormal_configured);

			// SetCommunication_configured and SetCommunicationProcessing_configured are built
			// apart from each other, with the prepare states in between. That placement has no
			// effect on behaviour, since the State constructor takes no neighbour or parent.
			EntryHandler entryHandlerStateSetCommunication_configured = new EntryHandler(EntrySetCommunication_configured);
			ExitHandler exitHandlerStateSetCommunication_configured = new ExitHandler(ExitSetCommunication_configured);

			stateSetCommunication_configured = new State((int)StateID.SetCommunication_configured, entryHandlerStateSetCommunication_configured,
				exitHandlerStateSetCommunication_configured);

			// PrepareToDelete appears only in the Configured group. The prepare-to-release states,
			// by contrast, repeat across three groups.
			EntryHandler entryHandlerStatePrepareToDelete_configured = new EntryHandler(EntryPrepareToDelete_configured);
			ExitHandler exitHandlerStatePrepareToDelete_configured = new ExitHandler(ExitPrepareToDelete_configured);

			statePrepareToDelete_configured = new State((int)StateID.PrepareToDelete_configured, entryHandlerStatePrepareToDelete_configured,
				exitHandlerStatePrepareToDelete_configured);

			EntryHandler entryHandlerStatePrepareToRelease_configured = new EntryHandler(EntryPrepareToRelease_configured);
			ExitHandler exitHandlerStatePrepareToRelease_configured = new ExitHandler(ExitPrepareToRelease_configured);

			statePrepareToRelease_configured = new State((int)StateID.PrepareToRelease_configured, entryHandlerStatePrepareToRelease_configured,
				exitHandlerStatePrepareToRelease_configured);

			EntryHandler entryHandlerStateSetCommunicationProcessing_configured = new EntryHandler(EntrySetCommunicationProcessing_configured);
			ExitHandler exitHandlerStateSetCommunicationProcessing_configured = new ExitHandler(ExitSetCommunicationProcessing_configured);

			stateSetCommunicationProcessing_configured = new State((int)StateID.SetCommunicationProcessing_configured, entryHandlerStateSetCommunicationProcessing_configured,
				exitHandlerStateSetCommunicationProcessing_configured);

			EntryHandler entryHandlerStatePrepareToDeleteProcessing_configured = new EntryHandler(EntryPrepareToDeleteProcessing_configured);
			ExitHandler exitHandlerStatePrepareToDeleteProcessing_configured = new ExitHandler(ExitPrepareToDeleteProcessing_configured);

			statePrepareToDeleteProcessing_configured = new State((int)StateID.PrepareToDeleteProcessing_configured, entryHandlerStatePrepareToDeleteProcessing_configured,
				exitHandlerStatePrepareToDeleteProcessing_configured);

			EntryHandler entryHandlerStateSequencePrepareToRelease_configured = new EntryHandler(EntrySequencePrepareToRelease_configured);
			ExitHandler exitHandlerStateSequencePrepareToRelease_configured = new ExitHandler(ExitSequencePrepareToRelease_configured);

			stateSequencePrepareToRelease_configured = new State((int)StateID.SequencePrepareToRelease_configured, entryHandlerStateSequencePrepareToRelease_configured,
				exitHandlerStateSequencePrepareToRelease_configured);

			EntryHandler entryHandlerStatePrepareToReleaseProcessing_configured = new EntryHandler(EntryPrepareToReleaseProcessing_configured);
			ExitHandler exitHandlerStatePrepareToReleaseProcessing_configured = new ExitHandler(ExitPrepareToReleaseProcessing_configured);

			statePrepareToReleaseProcessing_configured = new State((int)StateID.PrepareToReleaseProcessing_configured, entryHandlerStatePrepareToReleaseProcessing_configured,
				exitHandlerStatePrepareToReleaseProcessing_configured);

			EntryHandler entryHandlerStateWaitForOnPreparedToReleaseRequest_configured = new EntryHandler(EntryWaitForOnPreparedToReleaseRequest_configured);
			ExitHandler exitHandlerStateWaitForOnPreparedToReleaseRequest_configured = new ExitHandler(ExitWaitForOnPreparedToReleaseRequest_configured);

			stateWaitForOnPreparedToReleaseRequest_configured = new State((int)StateID.WaitForOnPreparedToReleaseRequest_configured, entryHandlerStateWaitForOnPreparedToReleaseRequest_configured,
				exitHandlerStateWaitForOnPreparedToReleaseRequest_configured);

			EntryHandler entryHandlerStateWaitForOnPreparedToReleaseResponse_configured = new EntryHandler(EntryWaitForOnPreparedToReleaseResponse_configured);
			ExitHandler exitHandlerStateWaitForOnPreparedToReleaseResponse_configured = new ExitHandler(ExitWaitForOnPreparedToReleaseResponse_configured);

			stateWaitForOnPreparedToReleaseResponse_configured = new State((int)StateID.WaitForOnPreparedToReleaseResponse_configured, entryHandlerStateWaitForOnPreparedToReleaseResponse_configured,
				exitHandlerStateWaitForOnPreparedToReleaseResponse_configured);

			// The CommunicationSetAndAbove group covers the base state,
			// communicationSetAndAbove_normal, Normal_communication_set, Normal_online, and the
			// ReleaseCommunication pair.
			EntryHandler entryHandlerStateCommunicationSetAndAbove = new EntryHandler(EntryCommunicationSetAndAbove);
			ExitHandler exitHandlerStateCommunicationSetAndAbove = new ExitHandler(ExitCommunicationSetAndAbove);

			stateCommunicationSetAndAbove = new State((int)StateID.CommunicationSetAndAbove, entryHandlerStateCommunicationSetAndAbove,
				exitHandlerStateCommunicationSetAndAbove);

			EntryHandler entryHandlerStatecommunicationSetAndAbove_normal = new EntryHandler(EntrycommunicationSetAndAbove_normal);
			ExitHandler exitHandlerStatecommunicationSetAndAbove_normal = new ExitHandler(ExitcommunicationSetAndAbove_normal);

			statecommunicationSetAndAbove_normal = new State((int)StateID.communicationSetAndAbove_normal, entryHandlerStatecommunicationSetAndAbove_normal,
				exitHandlerStatecommunicationSetAndAbove_normal);

			EntryHandler entryHandlerStateNormal_communication_set = new EntryHandler(EntryNormal_communication_set);
			ExitHandler exitHandlerStateNormal_communication_set = new ExitHandler(ExitNormal_communication_set);

			stateNormal_communication_set = new State((int)StateID.Normal_communication_set, entryHandlerStateNormal_communication_set,
				exitHandlerStateNormal_communication_set);

			// Normal_online sits in the communication-set group and has its own id and callbacks,
			// like every other state.
			EntryHandler entryHandlerStateNormal_online = new EntryHandler(EntryNormal_online);
			ExitHandler exitHandlerStateNormal_online = new ExitHandler(ExitNormal_online);

			stateNormal_online = new State((int)StateID.Normal_online, entryHandlerStateNormal_online,
				exitHandlerStateNormal_online);

			// ReleaseCommunication and its Processing state are the only release-communication
			// states; their outcome guards are set up in InitializeGuards.
			EntryHandler entryHandlerStateReleaseCommunication_communication_set = new EntryHandler(EntryReleaseCommunication_communication_set);
			ExitHandler exitHandlerStateReleaseCommunication_communication_set = new ExitHandler(ExitReleaseCommunication_communication_set);

			stateReleaseCommunication_communication_set = new State((int)StateID.ReleaseCommunication_communication_set, entryHandlerStateReleaseCommunication_communication_set,
				exitHandlerStateReleaseCommunication_communication_set);

			EntryHandler entryHandlerStateReleaseCommunicationProcessing_communication_set = new EntryHandler(EntryReleaseCommunicationProcessing_communication_set);
			ExitHandler exitHandlerStateReleaseCommunicationProcessing_communication_set = new ExitHandler(ExitReleaseCommunicationProcessing_communication_set);

			stateReleaseCommunicationProcessing_communication_set = new State((int)StateID.ReleaseCommunicationProcessing_communication_set, entryHandlerStateReleaseCommunicationProcessing_communication_set,
				exitHandlerStateReleaseCommunicationProcessing_communication_set);

			// The Destroyed group repeats the prepare-to-release chain without the
			// PrepareToRelease state itself: destroyed_normal is followed directly by the
			// sequence, processing and two wait states.
			EntryHandler entryHandlerStateDestroyed = new EntryHandler(EntryDestroyed);
			ExitHandler exitHandlerStateDestroyed = new ExitHandler(ExitDestroyed);

			stateDestroyed = new State((int)StateID.Destroyed, entryHandlerStateDestroyed,
				exitHandlerStateDestroyed);

			EntryHandler entryHandlerStatedestroyed_normal = new EntryHandler(Entrydestroyed_normal);
			ExitHandler exitHandlerStatedestroyed_normal = new ExitHandler(Exitdestroyed_normal);

			statedestroyed_normal = new State((int)StateID.destroyed_normal, entryHandlerStatedestroyed_normal,
				exitHandlerStatedestroyed_normal);

			// These _destroyed copies carry their own StateID members, so their ids differ from
			// the _new_enabled and _configured states of the same name.
			EntryHandler entryHandlerStateSequencePrepareToRelease_destroyed = new EntryHandler(EntrySequencePrepareToRelease_destroyed);
			ExitHandler exitHandlerStateSequencePrepareToRelease_destroyed = new ExitHandler(ExitSequencePrepareToRelease_destroyed);

			stateSequencePrepareToRelease_destroyed = new State((int)StateID.SequencePrepareToRelease_destroyed, entryHandlerStateSequencePrepareToRelease_destroyed,
				exitHandlerStateSequencePrepareToRelease_destroyed);

			EntryHandler entryHandlerStatePrepareToReleaseProcessing_destroyed = new EntryHandler(EntryPrepareToReleaseProcessing_destroyed);
			ExitHandler exitHandlerStatePrepareToReleaseProcessing_destroyed = new ExitHandler(ExitPrepareToReleaseProcessing_destroyed);

			statePrepareToReleaseProcessing_destroyed = new State((int)StateID.PrepareToReleaseProcessing_destroyed, entryHandlerStatePrepareToReleaseProcessing_destroyed,
				exitHandlerStatePrepareToReleaseProcessing_destroyed);

			EntryHandler entryHandlerStateWaitForOnPreparedToReleaseRequest_destroyed = new EntryHandler(EntryWaitForOnPreparedToReleaseRequest_destroyed);
			ExitHandler exitHandlerStateWaitForOnPreparedToReleaseRequest_destroyed = new ExitHandler(ExitWaitForOnPreparedToReleaseRequest_destroyed);

			stateWaitForOnPreparedToReleaseRequest_destroyed = new State((int)StateID.WaitForOnPreparedToReleaseRequest_destroyed, entryHandlerStateWaitForOnPreparedToReleaseRequest_destroyed,
				exitHandlerStateWaitForOnPreparedToReleaseRequest_destroyed);

			EntryHandler entryHandlerStateWaitForOnPreparedToReleaseResponse_destroyed = new EntryHandler(EntryWaitForOnPreparedToReleaseResponse_destroyed);
			ExitHandler exitHandlerStateWaitForOnPreparedToReleaseResponse_destroyed = new ExitHandler(ExitWaitForOnPreparedToReleaseResponse_destroyed);

			stateWaitForOnPreparedToReleaseResponse_destroyed = new State((int)StateID.WaitForOnPreparedToReleaseResponse_destroyed, entryHandlerStateWaitForOnPreparedToReleaseResponse_destroyed,
				exitHandlerStateWaitForOnPreparedToReleaseResponse_destroyed);

			// Zombie is the last state built and stands alone, with no suffixed sub-states. Once
			// this line runs, every state field used by the later steps in Initialize has been
			// assigned.
			EntryHandler entryHandlerStateZombie = new EntryHandler(EntryZombie);
			ExitHandler exitHandlerStateZombie = new ExitHandler(ExitZombie);

			stateZombie = new State((int)StateID.Zombie, entryHandlerStateZombie,
				exitHandlerStateZombie);

		}

		#endregion

		#region · Guard initialization ·

		/// <summary>
		/// Wraps each predicate method in a GuardHandler delegate and keeps it in a field, so later
		/// setup steps can attach a guard to a transition. There are sixteen guards in eight
		/// opposing pairs: notNull and isNull, and Success and Fail for each of seven responses.
		/// </summary>
		private void InitializeGuards()
		{
			// The two SignalCounter guards form a pair, notNull and isNull. When both are set on
			// transitions from the same state and trigger, and the two methods are true exact
			// opposites, at most one of them can pass.
			guardSignalCounter_notNull = new GuardHandler(SignalCounter_notNull);
			guardSignalCounter_isNull = new GuardHandler(SignalCounter_isNull);
			// Each Success guard below has a matching Fail guard. The pair lets one response
			// signal lead to one of two transitions, depending on which predicate holds when it is
			// checked.
			guardEnvironmentResponseSuccess = new GuardHandler(EnvironmentResponseSuccess);
			guardEnvironmentResponseFail = new GuardHandler(EnvironmentResponseFail);
			guardPrepareToReleaseResponseSuccess = new GuardHandler(PrepareToReleaseResponseSuccess);
			guardPrepareToReleaseResponseFail = new GuardHandler(PrepareToReleaseResponseFail);
			// The InitNew and Config guard names use an underscore before Success or Fail, unlike
			// the others. The field names and method names must still match exactly as written
			// here.
			guardInitNewResponse_Success = new GuardHandler(InitNewResponse_Success);
			guardInitNewResponse_Fail = new GuardHandler(InitNewResponse_Fail);
			// The Config pair is the one whose names do not mention a response. It is wrapped and
			// stored the same way as the other pairs.
			guardConfig_Success = new GuardHandler(Config_Success);
			guardConfig_Fail = new GuardHandler(Config_Fail);
			// The SetCommunication and PrepareToDelete pairs match the SetCommunication and
			// PrepareToDelete states built in the Configured group.
			guardSetCommunicationResponseSuccess = new GuardHandler(SetCommunicationResponseSuccess);
			guardSetCommunicationResponseFail = new GuardHandler(SetCommunicationResponseFail);
			guardPrepareToDeleteResponseSuccess = new GuardHandler(PrepareToDeleteResponseSuccess);
			guardPrepareToDeleteResponseFail = new GuardHandler(PrepareToDeleteResponseFail);
			// ReleaseCommunication is the last pair. Its names leave out the word Response, and it
			// matches the ReleaseCommunication states in the communication-set group.
			guardReleaseCommunicationSuccess = new GuardHandler(ReleaseCommunicationSuccess);
			guardReleaseCommunicationFail = new GuardHandler(ReleaseCommunicationFail);
		}


		#endregion

	}

}
