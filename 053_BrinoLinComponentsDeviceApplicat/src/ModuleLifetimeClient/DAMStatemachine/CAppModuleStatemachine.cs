using Sanford.DesignPatterns.StateMachine;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.XmlDocBuilder;
using BrinoLin.Infrastructure.Services.RemoteMessageService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Appinterface;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.AppBaseClass;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine.Client;

namespace BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient.DAMStatemachine
{
	/// <summary>
	/// Lifecycle state machine for one module that keeps only the module's name and adds no
	/// behaviour to any lifecycle event.
	/// </summary>
	public class CAppModuleStatemachine : BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine.CAbstractAppModuleStatemachine
	{
		string _moduleName;

		/// <summary>
		/// Always returns Success and stores the name unchecked, so null or empty names are kept as
		/// given; a later call overwrites the earlier name.
		/// </summary>
		public CoDIAException Initialize(string moduleName)
		{
			_moduleName = moduleName;
			return CoDIAException.Success;
		}

		/// <summary>
		/// Returns null until Initialize has been called.
		/// </summary>
		public override string InstanceName()
		{
			return _moduleName;
		}

		/// <summary>
		/// Every action override below is empty, so each event is accepted without side effects in
		/// this class.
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
