/*
 * Gives the lifetime client a named module state machine. Initialize stores the module name, which
 * InstanceName then reports, and StatemachineMethods exposes EventId values under the names the
 * client uses. Every action override is empty, so the class adds a name and event constants but no
 * work of its own on any transition.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine;

namespace BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient.DAMStatemachine
{
	public class CAppModuleStatemachine : BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine.CAbstractAppModuleStatemachine
	{
		/// <summary>
		/// Stays null until Initialize runs, so InstanceName returns null if it is called first.
		/// </summary>
		string _moduleName;

		/// <summary>
		/// The module's events under the names the lifetime client sends them by, each after the
		/// request it has sent to the module.
		/// </summary>
		public struct StatemachineMethods
		{
			public const int InitializeModule = EventId.InitializeModuleRequest;
			public const int InitializeEnd = EventId.InitializeRequest;
			/// <summary>
			/// Unlike the other constants, ConfigureComplete is bound to EventId.success rather
			/// than to a request id.
			/// </summary>
			public const int ConfigureComplete = EventId.success;
			public const int PreInactiveEnd = EventId.SetDefaultDataRequest;
			public const int GoneToInactive = EventId.SetPersistentDataRequest;
			public const int Activate = EventId.ActivateRequest;
			public const int Deactivate = EventId.DeactivateRequest;
			public const int ReleasePorts = EventId.ReleasePortsRequest;
			public const int Release = EventId.ReleaseRequest;
			public const int FatalError = EventId.SetErrorState;
			public const int AssignPortAdded = EventId.OpenPortRequest;
			public const int ProvidingPortRemoved = EventId.ClosePortRequest;
			public const int RequiredPortAdded = EventId.GetServiceRequest;
			public const int RequiredPortRemoved = EventId.ReleaseServiceRequest;
			public const int GetPersistencyData = EventId.GetPersistentDataRequest;
		}

		/// <summary>
		/// Stores the name as given, with no check for null, empty or a repeated call; a later call
		/// replaces the earlier name. The result is always CoDIAException.Success.
		/// </summary>
		public CoDIAException Initialize(string moduleName)
		{
			_moduleName = moduleName;
			return CoDIAException.Success;
		}

		public override string InstanceName()
		{
			return _moduleName;
		}

		/// <summary>
		/// Each action override from here to the end has an empty body, so reaching any of these
		/// actions has no effect in this class.
		/// </summary>
		protected override void ActionInitializeModule(object[] args){}
		protected override void ActionInitialize(object[] args){}
		protected override void ActionInitializeResponse_fail(object[] args){}
		protected override void ActionInitializeResponse_success(object[] args){}
		protected override void ActionStopResponse(object[] args){}
		protected override void ActionActivateResponse(object[] args){}
		protected override void ActionDeactivateResponse(object[] args){}
		protected override void ActionClosePortResponse(object[] args){}
		protected override void ActionOpenPortResponse(object[] args){}
		protected override void ActionOpenControlPort(object[] args){}
		protected override void ActionGetServiceResponse(object[] args){}
		protected override void ActionReleaseServiceResponse(object[] args){}
		protected override void ActionReleasePortsResponse(object[] args){}
		protected override void ActionReleaseResponse(object[] args){}
		protected override void ActionGetPersistentDataResponse(object[] args){}
		protected override void ActionSetPersistentDataResponse(object[] args){}
		protected override void ActionSetDefaultDataResponse(object[] args){}
		protected override void ActionFatalErrorNotification(object[] args){}
	}
}
