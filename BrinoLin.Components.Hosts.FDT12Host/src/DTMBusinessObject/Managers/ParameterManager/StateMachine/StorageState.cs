using PrireLin.Infrastructure.Statemachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine.ActionLayer;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine
{
	#region StorageState

	/// <remarks>
	/// The state machine works on the leafes to raise events, then lifts the event to the appropriate parent. 
	/// In this case all events are raised on the transient/persistent leaf and then lifted to the superstat because they 
	/// are defined there. 
	/// </remarks>
	internal class StorageState : AbstractStorageStateMachine
	{
		private readonly ParameterManagerActionLayer _ActionLayer;

		internal StorageState(ParameterManagerActionLayer actionLayer, HostRuntimeInformation hostRuntimeInformation)
		{
			DbC.RequireParameterNotNull(this, actionLayer);

			_ActionLayer = actionLayer;
			// Sequence domain named "StorageState" is what MakePersistent later wraps in a new
			// SequenceContext.
			SetSequenceDomain(hostRuntimeInformation, "StorageState");
		}

		protected override void RespondConnector(object[] args)
		{
			_ActionLayer.RespondConnector(GetCallIdentifier(args), GetCallRuntimeInformation(args));
		}

		protected override void Respond(object[] args)
		{
			_ActionLayer.Respond(GetCallIdentifier(args), GetCallRuntimeInformation(args));
		}

		protected override void MakePersistent(object[] args)
		{
			_ActionLayer.Sequence_MakePersistent(new SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
		}

		protected override void Persistent(object[] args)
		{
			_ActionLayer.SetStorageState("persistent");
		}

		protected override void Transient(object[] args)
		{
			_ActionLayer.SetStorageState("transient");
		}

		protected internal override string StateIdAsString(int stateId)
		{
			// Casts back to the StateID enum, so ids outside that enum print as plain numbers.
			return ((StateID) stateId).ToString();
		}
	}

	#endregion
}
