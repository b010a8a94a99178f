/*
 * Defines the numeric state ids and builds a hierarchical state tree from the State fields
 * declared in the other part of this partial class. It also supplies an empty virtual entry hook
 * and exit hook for every state. InitializeRelationships attaches each child State to its parent's
 * Substates, InitializeHistoryTypes gives every state the same history type, and
 * InitializeInitialStates names the default child of each composite state. All three read the
 * State fields, so those fields must already hold objects when these methods run; a null field
 * throws NullReferenceException at its first member access. The StateID ids are grouped so that
 * each top-level state's id is followed directly by the ids of all its descendants, and
 * State2String turns an id back into its enum name.
 */
using PrireLin.Infrastructure.Statemachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
	internal abstract partial class DTMStateMachineBase : BaseDTMStateMachineBase
	{
		/// <summary>
		/// Casts the id to StateID and returns the member name, so 25 gives "Running" and 0 gives
		/// "SuperState". An id outside 0 to 54 matches no member, and Enum.ToString then returns
		/// its digits rather than throwing, so 99 gives "99".
		/// </summary>
		protected override string State2String(int stateId) { return ((StateID)stateId).ToString(); }

#region enums

		/// <summary>
		/// Numeric state IDs; the values are contiguous from 0 to 54 and each name matches a state
		/// field wired up below, so adding a state means adding it here, in the relationship,
		/// history and initial-state tables, and in both hook lists.
		/// </summary>
		internal enum StateID : int
		{
			/// <summary>
			/// Root of the hierarchy; every top-level state is added as its substate in
			/// InitializeRelationships.
			/// </summary>
			SuperState      = 0,
			/// <summary>
			/// Up begins the first top-level block: ids 1 to 4 are Up and its three children. Every
			/// later top-level state is likewise followed directly by the ids of all its
			/// descendants, so for example 15 to 24 all lie inside NewEnabled.
			/// </summary>
			Up              = 1,
			/// <summary>
			/// Up_normal (2) is Up's initial child. Up_InitNew (3) and Up_Load (4) are not on any
			/// InitialState chain and keep no history.
			/// </summary>
			Up_normal       = 2,
			Up_InitNew      = 3,
			Up_Load         = 4,
			/// <summary>
			/// The NewCreated block spans 5 to 9. EnvironmentProcessing_new_created (9) is a direct
			/// child of NewCreated, not of new_created_normal (6).
			/// </summary>
			NewCreated      = 5,
			/// <summary>
			/// Lower-case names mark grouping states that hold the "Normal_" state and the request
			/// states of one level, so requests stay inside that level.
			/// </summary>
			new_created_normal = 6,
			/// <summary>
			/// This is the default leaf of the NewCreated block: entering NewCreated goes to 6 and
			/// then to 7.
			/// </summary>
			Normal_new_created = 7,
			Environment_new_created = 8,
			EnvironmentProcessing_new_created = 9,
			/// <summary>
			/// The ExistingCreated block spans 10 to 14 and has the same shape as NewCreated
			/// shifted by five ids: 11 is the grouping state, 12 its default leaf, 13 the request
			/// leaf and 14 the Processing leaf directly under ExistingCreated.
			/// </summary>
			ExistingCreated = 10,
			existing_created_normal = 11,
			Normal_existing_created = 12,
			Environment_existing_created = 13,
			EnvironmentProcessing_existing_created = 14,
			/// <summary>
			/// The NewEnabled block spans 15 to 24. Besides the grouping state and its three
			/// leaves, it contains the whole new_enabled release sequence (20 to 23) and
			/// InitNew_Processing (24).
			/// </summary>
			NewEnabled = 15,
			new_enabled_normal = 16,
			Normal_new_enabled = 17,
			/// <summary>
			/// InitNew_new_enabled (18) lies inside new_enabled_normal, while InitNew_Processing
			/// (24) is a direct child of NewEnabled.
			/// </summary>
			InitNew_new_enabled = 18,
			/// <summary>
			/// The PrepareToRelease states exist in three variants (new_enabled, configured,
			/// destroyed), one per level from which a release can start.
			/// </summary>
			PrepareToRelease_new_enabled = 19,
			/// <summary>
			/// SequencePrepareToRelease_new_enabled (20) is a direct child of NewEnabled and sits
			/// outside new_enabled_normal. Ids 21 to 23 are its three children.
			/// </summary>
			SequencePrepareToRelease_new_enabled = 20,
			PrepareToReleaseProcessing_new_enabled = 21,
			/// <summary>
			/// Request and Response wait states are siblings under the level's
			/// SequencePrepareToRelease state; the sequence always enters at its Processing state.
			/// </summary>
			WaitForOnPreparedToReleaseRequest_new_enabled = 22,
			WaitForOnPreparedToReleaseResponse_new_enabled = 23,
			InitNew_Processing = 24,
			/// <summary>
			/// The Running block spans 25 to 29. running_normal (26) groups Normal_running (27) and
			/// Config_running (28), while ConfigProcessing_running (29) sits directly under
			/// Running.
			/// </summary>
			Running = 25,
			running_normal = 26,
			Normal_running = 27,
			Config_running = 28,
			ConfigProcessing_running = 29,
			/// <summary>
			/// The Configured block spans 30 to 41 and is the largest. configured_normal (31)
			/// groups Normal_configured and the request leaves 33 to 35. The Processing leaves 36
			/// and 37 and the release sequence 38 sit directly under Configured, with 38 holding 39
			/// to 41.
			/// </summary>
			Configured = 30,
			configured_normal = 31,
			Normal_configured = 32,
			SetCommunication_configured = 33,
			PrepareToDelete_configured = 34,
			PrepareToRelease_configured = 35,
			SetCommunicationProcessing_configured = 36,
			PrepareToDeleteProcessing_configured = 37,
			/// <summary>
			/// Zombie is a direct child of SuperState and has no substates.
			/// </summary>
			SequencePrepareToRelease_configured = 38,
			/// <summary>
			/// Ids 39 to 41 are the three children of 38, in the same order as 21 to 23 under 20.
			/// </summary>
			PrepareToReleaseProcessing_configured = 39,
			WaitForOnPreparedToReleaseRequest_configured = 40,
			WaitForOnPreparedToReleaseResponse_configured = 41,
			/// <summary>
			/// The CommunicationSetAndAbove block spans 42 to 47. Normal_communication_set (44) and
			/// Normal_online (45) are siblings under 43. Only 44 is on the default chain, so 45 is
			/// not reached through any InitialState.
			/// </summary>
			CommunicationSetAndAbove = 42,
			communicationSetAndAbove_normal = 43,
			Normal_communication_set = 44,
			Normal_online = 45,
			/// <summary>
			/// ReleaseCommunication_communication_set (46) sits in the grouping state 43, while its
			/// Processing leaf 47 hangs directly off CommunicationSetAndAbove (42).
			/// </summary>
			ReleaseCommunication_communication_set = 46,
			ReleaseCommunicationProcessing_communication_set = 47,
			/// <summary>
			/// The Destroyed block spans 48 to 53. destroyed_normal (49) has no children, and the
			/// release sequence 50 to 53 is the only other branch.
			/// </summary>
			Destroyed       = 48,
			destroyed_normal = 49,
			/// <summary>
			/// Ids 50 to 53 repeat the release-sequence shape a third time, after 20 to 23 and 38
			/// to 41.
			/// </summary>
			SequencePrepareToRelease_destroyed = 50,
			PrepareToReleaseProcessing_destroyed = 51,
			WaitForOnPreparedToReleaseRequest_destroyed = 52,
			WaitForOnPreparedToReleaseResponse_destroyed = 53,
			/// <summary>
			/// Zombie (54) is the highest id and the only top-level state whose block holds just
			/// itself.
			/// </summary>
			Zombie          = 54,
		}

#endregion

#region InitalizeRelationships

		/// <summary>
		/// Builds the state tree by adding each child to its parent. The order of the calls is not
		/// meaningful, but each state must get exactly one parent and every composite state needs
		/// an initial state in InitializeInitialStates.
		/// </summary>
		private void InitializeRelationships()
		{
			// CommunicationSetAndAbove holds both the communication-set and the online states, so
			// a transition defined on it applies to both.
			stateSuperState.Substates.Add(stateCommunicationSetAndAbove);
			stateCommunicationSetAndAbove.Substates.Add(statecommunicationSetAndAbove_normal);
			// Config_running sits under running_normal while ConfigProcessing_running sits
			// directly under Running, so the processing state is outside the group that holds
			// Normal_running.
			staterunning_normal.Substates.Add(stateConfig_running);
			stateRunning.Substates.Add(stateConfigProcessing_running);
			// Configured ends up with four direct children across this method: configured_normal
			// and the Processing leaves for SetCommunication and PrepareToDelete, plus
			// SequencePrepareToRelease_configured.
			stateSuperState.Substates.Add(stateConfigured);
			stateConfigured.Substates.Add(stateconfigured_normal);
			// Destroyed gets only destroyed_normal and its release sequence. destroyed_normal is
			// never given substates, so it stays a leaf.
			stateSuperState.Substates.Add(stateDestroyed);
			stateDestroyed.Substates.Add(statedestroyed_normal);
			// The same split applies at the other levels: the request state goes under the
			// lower-case "normal" group and its Processing state goes under the outer level state.
			stateexisting_created_normal.Substates.Add(stateEnvironment_existing_created);
			statenew_created_normal.Substates.Add(stateEnvironment_new_created);
			stateExistingCreated.Substates.Add(stateEnvironmentProcessing_existing_created);
			stateNewCreated.Substates.Add(stateEnvironmentProcessing_new_created);
			stateExistingCreated.Substates.Add(stateexisting_created_normal);
			// SuperState receives nine direct children across this method: Up, NewCreated,
			// ExistingCreated, NewEnabled, Running, Configured, CommunicationSetAndAbove,
			// Destroyed and Zombie.
			stateSuperState.Substates.Add(stateExistingCreated);
			// InitNew_new_enabled goes under the grouping state, while InitNew_Processing on the
			// next line goes directly under NewEnabled.
			statenew_enabled_normal.Substates.Add(stateInitNew_new_enabled);
			stateNewEnabled.Substates.Add(stateInitNew_Processing);
			stateNewCreated.Substates.Add(statenew_created_normal);
			stateNewEnabled.Substates.Add(statenew_enabled_normal);
			stateSuperState.Substates.Add(stateNewCreated);
			stateSuperState.Substates.Add(stateNewEnabled);
			statecommunicationSetAndAbove_normal.Substates.Add(stateNormal_communication_set);
			stateconfigured_normal.Substates.Add(stateNormal_configured);
			stateexisting_created_normal.Substates.Add(stateNormal_existing_created);
			statenew_created_normal.Substates.Add(stateNormal_new_created);
			statenew_enabled_normal.Substates.Add(stateNormal_new_enabled);
			statecommunicationSetAndAbove_normal.Substates.Add(stateNormal_online);
			staterunning_normal.Substates.Add(stateNormal_running);
			// PrepareToDelete_configured and PrepareToRelease_configured join Normal_configured
			// and SetCommunication_configured under configured_normal.
			stateconfigured_normal.Substates.Add(statePrepareToDelete_configured);
			stateConfigured.Substates.Add(statePrepareToDeleteProcessing_configured);
			stateconfigured_normal.Substates.Add(statePrepareToRelease_configured);
			// PrepareToRelease_new_enabled is a leaf of new_enabled_normal.
			// SequencePrepareToRelease_new_enabled, added further down, is attached one level
			// higher, directly to NewEnabled.
			statenew_enabled_normal.Substates.Add(statePrepareToRelease_new_enabled);
			// The three SequencePrepareToRelease states each own a Processing state and two wait
			// states.
			stateSequencePrepareToRelease_configured.Substates.Add(statePrepareToReleaseProcessing_configured);
			stateSequencePrepareToRelease_destroyed.Substates.Add(statePrepareToReleaseProcessing_destroyed);
			stateSequencePrepareToRelease_new_enabled.Substates.Add(statePrepareToReleaseProcessing_new_enabled);
			// ReleaseCommunication_communication_set becomes a sibling of Normal_communication_set
			// and Normal_online, while its Processing state on the next line sits outside that
			// group.
			statecommunicationSetAndAbove_normal.Substates.Add(stateReleaseCommunication_communication_set);
			stateCommunicationSetAndAbove.Substates.Add(stateReleaseCommunicationProcessing_communication_set);
			stateSuperState.Substates.Add(stateRunning);
			stateRunning.Substates.Add(staterunning_normal);
			stateConfigured.Substates.Add(stateSequencePrepareToRelease_configured);
			// Destroyed has a release sequence but no PrepareToRelease request leaf, unlike
			// NewEnabled and Configured.
			stateDestroyed.Substates.Add(stateSequencePrepareToRelease_destroyed);
			stateNewEnabled.Substates.Add(stateSequencePrepareToRelease_new_enabled);
			stateconfigured_normal.Substates.Add(stateSetCommunication_configured);
			stateConfigured.Substates.Add(stateSetCommunicationProcessing_configured);
			// Up and its three substates form the starting branch, because SuperState's initial
			// state is Up.
			stateSuperState.Substates.Add(stateUp);
			stateUp.Substates.Add(stateUp_InitNew);
			stateUp.Substates.Add(stateUp_Load);
			// Up_normal is added last of Up's three children, but it is still the default, because
			// the default child is set in InitializeInitialStates and not by Add order.
			stateUp.Substates.Add(stateUp_normal);
			// Each sequence gets its two wait leaves here, after its Processing leaf was added
			// above. Which of the three is entered by default is fixed separately by InitialState.
			stateSequencePrepareToRelease_configured.Substates.Add(stateWaitForOnPreparedToReleaseRequest_configured);
			stateSequencePrepareToRelease_destroyed.Substates.Add(stateWaitForOnPreparedToReleaseRequest_destroyed);
			stateSequencePrepareToRelease_new_enabled.Substates.Add(stateWaitForOnPreparedToReleaseRequest_new_enabled);
			stateSequencePrepareToRelease_configured.Substates.Add(stateWaitForOnPreparedToReleaseResponse_configured);
			stateSequencePrepareToRelease_destroyed.Substates.Add(stateWaitForOnPreparedToReleaseResponse_destroyed);
			stateSequencePrepareToRelease_new_enabled.Substates.Add(stateWaitForOnPreparedToReleaseResponse_new_enabled);
			// Zombie receives no substates here and no InitialState later, so it is a leaf
			// directly under the root.
			stateSuperState.Substates.Add(stateZombie);
		}

#endregion

#region InitalizeHistoryTypes

		/// <summary>
		/// Every state gets HistoryType.None, so re-entering a composite state always starts at its
		/// initial state and never at the substate last active.
		/// </summary>
		private void InitializeHistoryTypes()
		{
			stateCommunicationSetAndAbove.HistoryType = HistoryType.None;
			statecommunicationSetAndAbove_normal.HistoryType = HistoryType.None;
			stateConfig_running.HistoryType = HistoryType.None;
			stateConfigProcessing_running.HistoryType = HistoryType.None;
			// For example, if the machine leaves Configured while in PrepareToDelete_configured
			// and later enters Configured again, it goes to configured_normal and then
			// Normal_configured, not back to PrepareToDelete_configured.
			stateConfigured.HistoryType = HistoryType.None;
			stateconfigured_normal.HistoryType = HistoryType.None;
			stateDestroyed.HistoryType = HistoryType.None;
			statedestroyed_normal.HistoryType = HistoryType.None;
			stateEnvironment_existing_created.HistoryType = HistoryType.None;
			stateEnvironment_new_created.HistoryType = HistoryType.None;
			stateEnvironmentProcessing_existing_created.HistoryType = HistoryType.None;
			stateEnvironmentProcessing_new_created.HistoryType = HistoryType.None;
			stateexisting_created_normal.HistoryType = HistoryType.None;
			stateExistingCreated.HistoryType = HistoryType.None;
			stateInitNew_new_enabled.HistoryType = HistoryType.None;
			stateInitNew_Processing.HistoryType = HistoryType.None;
			statenew_created_normal.HistoryType = HistoryType.None;
			statenew_enabled_normal.HistoryType = HistoryType.None;
			stateNewCreated.HistoryType = HistoryType.None;
			stateNewEnabled.HistoryType = HistoryType.None;
			stateNormal_communication_set.HistoryType = HistoryType.None;
			stateNormal_configured.HistoryType = HistoryType.None;
			stateNormal_existing_created.HistoryType = HistoryType.None;
			stateNormal_new_created.HistoryType = HistoryType.None;
			stateNormal_new_enabled.HistoryType = HistoryType.None;
			stateNormal_online.HistoryType = HistoryType.None;
			stateNormal_running.HistoryType = HistoryType.None;
			statePrepareToDelete_configured.HistoryType = HistoryType.None;
			statePrepareToDeleteProcessing_configured.HistoryType = HistoryType.None;
			statePrepareToRelease_configured.HistoryType = HistoryType.None;
			statePrepareToRelease_new_enabled.HistoryType = HistoryType.None;
			statePrepareToReleaseProcessing_configured.HistoryType = HistoryType.None;
			statePrepareToReleaseProcessing_destroyed.HistoryType = HistoryType.None;
			statePrepareToReleaseProcessing_new_enabled.HistoryType = HistoryType.None;
			stateReleaseCommunication_communication_set.HistoryType = HistoryType.None;
			stateReleaseCommunicationProcessing_communication_set.HistoryType = HistoryType.None;
			stateRunning.HistoryType = HistoryType.None;
			staterunning_normal.HistoryType = HistoryType.None;
			// The three release sequences also keep no history, so entering a sequence a second
			// time starts again at its Processing leaf rather than at the wait leaf that was
			// active last.
			stateSequencePrepareToRelease_configured.HistoryType = HistoryType.None;
			stateSequencePrepareToRelease_destroyed.HistoryType = HistoryType.None;
			stateSequencePrepareToRelease_new_enabled.HistoryType = HistoryType.None;
			stateSetCommunication_configured.HistoryType = HistoryType.None;
			stateSetCommunicationProcessing_configured.HistoryType = HistoryType.None;
			stateSuperState.HistoryType = HistoryType.None;
			stateUp.HistoryType = HistoryType.None;
			stateUp_InitNew.HistoryType = HistoryType.None;
			stateUp_Load.HistoryType = HistoryType.None;
			stateUp_normal.HistoryType = HistoryType.None;
			stateWaitForOnPreparedToReleaseRequest_configured.HistoryType = HistoryType.None;
			stateWaitForOnPreparedToReleaseRequest_destroyed.HistoryType = HistoryType.None;
			stateWaitForOnPreparedToReleaseRequest_new_enabled.HistoryType = HistoryType.None;
			stateWaitForOnPreparedToReleaseResponse_configured.HistoryType = HistoryType.None;
			stateWaitForOnPreparedToReleaseResponse_destroyed.HistoryType = HistoryType.None;
			stateWaitForOnPreparedToReleaseResponse_new_enabled.HistoryType = HistoryType.None;
			stateZombie.HistoryType = HistoryType.None;
		}

#endregion

#region InitalizeInitalStates

		/// <summary>
		/// Sets the default child for each composite state. A composite state entered without a
		/// named target goes to this child, so each one in the tree must appear here.
		/// </summary>
		private void InitializeInitialStates()
		{
			// Entering CommunicationSetAndAbove goes two levels down to Normal_communication_set.
			// Normal_online is never a default.
			stateCommunicationSetAndAbove.InitialState = statecommunicationSetAndAbove_normal;
			statecommunicationSetAndAbove_normal.InitialState = stateNormal_communication_set;
			stateConfigured.InitialState = stateconfigured_normal;
			stateconfigured_normal.InitialState = stateNormal_configured;
			// destroyed_normal gets no InitialState because it has no substates, so the default
			// path into Destroyed stops there.
			stateDestroyed.InitialState = statedestroyed_normal;
			stateexisting_created_normal.InitialState = stateNormal_existing_created;
			stateExistingCreated.InitialState = stateexisting_created_normal;
			statenew_created_normal.InitialState = stateNormal_new_created;
			statenew_enabled_normal.InitialState = stateNormal_new_enabled;
			stateNewCreated.InitialState = statenew_created_normal;
			// NewEnabled's default chain ends in Normal_new_enabled (17). InitNew_new_enabled,
			// PrepareToRelease_new_enabled, InitNew_Processing and the release sequence are not on
			// it.
			stateNewEnabled.InitialState = statenew_enabled_normal;
			// The chain is Running, then running_normal, then Normal_running. Config_running is
			// not on it.
			stateRunning.InitialState = staterunning_normal;
			staterunning_normal.InitialState = stateNormal_running;
			// Entering a release sequence always starts at its Processing state and never directly
			// at a wait state.
			stateSequencePrepareToRelease_configured.InitialState = statePrepareToReleaseProcessing_configured;
			stateSequencePrepareToRelease_destroyed.InitialState = statePrepareToReleaseProcessing_destroyed;
			stateSequencePrepareToRelease_new_enabled.InitialState = statePrepareToReleaseProcessing_new_enabled;
			// The machine starts in SuperState, then Up, then Up_normal.
			stateSuperState.InitialState = stateUp;
			stateUp.InitialState = stateUp_normal;
		}

#endregion

#region Entry Hooks

		/// <summary>
		/// Entry hooks do nothing here; derived classes override only the states that need work on
		/// entry.
		/// </summary>
		protected virtual    void EntrySuperState() { }
		/// <summary>
		/// The base bodies are empty, so an override does not need to call the base method. The
		/// hooks follow StateID order from SuperState to Zombie, one per state, leaf or composite.
		/// </summary>
		protected virtual    void EntryUp() { }
		protected virtual    void EntryUp_normal() { }
		protected virtual    void EntryUp_InitNew() { }
		protected virtual    void EntryUp_Load() { }
		protected virtual    void EntryNewCreated() { }
		protected virtual    void Entrynew_created_normal() { }
		protected virtual    void EntryNormal_new_created() { }
		protected virtual    void EntryEnvironment_new_created() { }
		protected virtual    void EntryEnvironmentProcessing_new_created() { }
		protected virtual    void EntryExistingCreated() { }
		protected virtual    void Entryexisting_created_normal() { }
		protected virtual    void EntryNormal_existing_created() { }
		protected virtual    void EntryEnvironment_existing_created() { }
		protected virtual    void EntryEnvironmentProcessing_existing_created() { }
		protected virtual    void EntryNewEnabled() { }
		protected virtual    void Entrynew_enabled_normal() { }
		protected virtual    void EntryNormal_new_enabled() { }
		protected virtual    void EntryInitNew_new_enabled() { }
		protected virtual    void EntryPrepareToRelease_new_enabled() { }
		protected virtual    void EntrySequencePrepareToRelease_new_enabled() { }
		protected virtual    void EntryPrepareToReleaseProcessing_new_enabled() { }
		protected virtual    void EntryWaitForOnPreparedToReleaseRequest_new_enabled() { }
		protected virtual    void EntryWaitForOnPreparedToReleaseResponse_new_enabled() { }
		protected virtual    void EntryInitNew_Processing() { }
		protected virtual    void EntryRunning() { }
		protected virtual    void Entryrunning_normal() { }
		protected virtual    void EntryNormal_running() { }
		protected virtual    void EntryConfig_running() { }
		protected virtual    void EntryConfigProcessing_running() { }
		protected virtual    void EntryConfigured() { }
		protected virtual    void Entryconfigured_normal() { }
		protected virtual    void EntryNormal_configured() { }
		protected virtual    void EntrySetCommunication_configured() { }
		protected virtual    void EntryPrepareToDelete_configured() { }
		protected virtual    void EntryPrepareToRelease_configured() { }
		protected virtual    void EntrySetCommunicationProcessing_configured() { }
		protected virtual    void EntryPrepareToDeleteProcessing_configured() { }
		protected virtual    void EntrySequencePrepareToRelease_configured() { }
		protected virtual    void EntryPrepareToReleaseProcessing_configured() { }
		protected virtual    void EntryWaitForOnPreparedToReleaseRequest_configured() { }
		protected virtual    void EntryWaitForOnPreparedToReleaseResponse_configured() { }
		protected virtual    void EntryCommunicationSetAndAbove() { }
		protected virtual    void EntrycommunicationSetAndAbove_normal() { }
		protected virtual    void EntryNormal_communication_set() { }
		protected virtual    void EntryNormal_online() { }
		protected virtual    void EntryReleaseCommunication_communication_set() { }
		protected virtual    void EntryReleaseCommunicationProcessing_communication_set() { }
		protected virtual    void EntryDestroyed() { }
		/// <summary>
		/// destroyed_normal has no children, so on the default path into Destroyed this is the
		/// deepest entry hook reached.
		/// </summary>
		protected virtual    void Entrydestroyed_normal() { }
		protected virtual    void EntrySequencePrepareToRelease_destroyed() { }
		protected virtual    void EntryPrepareToReleaseProcessing_destroyed() { }
		protected virtual    void EntryWaitForOnPreparedToReleaseRequest_destroyed() { }
		protected virtual    void EntryWaitForOnPreparedToReleaseResponse_destroyed() { }
		/// <summary>
		/// Zombie has an entry hook even though it is a leaf with no substates, because every
		/// StateID member has its own pair of hooks.
		/// </summary>
		protected virtual    void EntryZombie() { }

#endregion

#region Exit Hooks

		/// <summary>
		/// Exit hooks mirror the entry hooks and are empty by default.
		/// </summary>
		protected virtual    void ExitSuperState() { }
		/// <summary>
		/// The exit hooks are in the same StateID order as the entry hooks, so matching overrides
		/// sit at the same position in both lists.
		/// </summary>
		protected virtual    void ExitUp() { }
		protected virtual    void ExitUp_normal() { }
		protected virtual    void ExitUp_InitNew() { }
		protected virtual    void ExitUp_Load() { }
		protected virtual    void ExitNewCreated() { }
		protected virtual    void Exitnew_created_normal() { }
		protected virtual    void ExitNormal_new_created() { }
		protected virtual    void ExitEnvironment_new_created() { }
		protected virtual    void ExitEnvironmentProcessing_new_created() { }
		protected virtual    void ExitExistingCreated() { }
		protected virtual    void Exitexisting_created_normal() { }
		protected virtual    void ExitNormal_existing_created() { }
		protected virtual    void ExitEnvironment_existing_created() { }
		protected virtual    void ExitEnvironmentProcessing_existing_created() { }
		protected virtual    void ExitNewEnabled() { }
		protected virtual    void Exitnew_enabled_normal() { }
		protected virtual    void ExitNormal_new_enabled() { }
		protected virtual    void ExitInitNew_new_enabled() { }
		protected virtual    void ExitPrepareToRelease_new_enabled() { }
		protected virtual    void ExitSequencePrepareToRelease_new_enabled() { }
		protected virtual    void ExitPrepareToReleaseProcessing_new_enabled() { }
		protected virtual    void ExitWaitForOnPreparedToReleaseRequest_new_enabled() { }
		protected virtual    void ExitWaitForOnPreparedToReleaseResponse_new_enabled() { }
		protected virtual    void ExitInitNew_Processing() { }
		protected virtual    void ExitRunning() { }
		protected virtual    void Exitrunning_normal() { }
		protected virtual    void ExitNormal_running() { }
		protected virtual    void ExitConfig_running() { }
		protected virtual    void ExitConfigProcessing_running() { }
		protected virtual    void ExitConfigured() { }
		protected virtual    void Exitconfigured_normal() { }
		protected virtual    void ExitNormal_configured() { }
		protected virtual    void ExitSetCommunication_configured() { }
		protected virtual    void ExitPrepareToDelete_configured() { }
		protected virtual    void ExitPrepareToRelease_configured() { }
		protected virtual    void ExitSetCommunicationProcessing_configured() { }
		protected virtual    void ExitPrepareToDeleteProcessing_configured() { }
		protected virtual    void ExitSequencePrepareToRelease_configured() { }
		protected virtual    void ExitPrepareToReleaseProcessing_configured() { }
		protected virtual    void ExitWaitForOnPreparedToReleaseRequest_configured() { }
		protected virtual    void ExitWaitForOnPreparedToReleaseResponse_configured() { }
		protected virtual    void ExitCommunicationSetAndAbove() { }
		protected virtual    void ExitcommunicationSetAndAbove_normal() { }
		protected virtual    void ExitNormal_communication_set() { }
		protected virtual    void ExitNormal_online() { }
		protected virtual    void ExitReleaseCommunication_communication_set() { }
		protected virtual    void ExitReleaseCommunicationProcessing_communication_set() { }
		protected virtual    void ExitDestroyed() { }
		protected virtual    void Exitdestroyed_normal() { }
		protected virtual    void ExitSequencePrepareToRelease_destroyed() { }
		protected virtual    void ExitPrepareToReleaseProcessing_destroyed() { }
		protected virtual    void ExitWaitForOnPreparedToReleaseRequest_destroyed() { }
		protected virtual    void ExitWaitForOnPreparedToReleaseResponse_destroyed() { }
		/// <summary>
		/// The exit list ends with Zombie, matching the entry list and the last StateID value, 54.
		/// </summary>
		protected virtual    void ExitZombie() { }

#endregion

	}
}
