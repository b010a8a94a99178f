/*
 * Builds the lifetime manager from three parts: a connector, an action layer that is given that
 * connector, and a state machine that drives the action layer. The constructor creates them in
 * that order and then hands the state machine back to the connector. Every manager action becomes
 * an internal signal executed on the connector. The connector's Deactivated and Released events
 * are forwarded as this factory's own events. All service-port overrides fail through DbC, because
 * this manager neither requires nor provides any service.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using System.Collections;
using BrinoLin.Services.Infrastructure.ApplicationService;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager.StateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager.StateMachine.ActionLayer;
using BrinoLin.Services.AbstractService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager
{
	internal class LifetimeManagerFactory : ManagerFactoryBase
	{
		/// <summary>
		/// Shared by the action layer and the state machine; it executes every manager signal and
		/// reports completion through its Deactivated and Released events.
		/// </summary>
		private readonly LifetimeManagerConnector _LifetimeManagerConnector;
		private readonly LifetimeManagerStateMachine _StateMachine;

		private readonly LifetimeManagerActionLayer _ActionLayer;

		public LifetimeManagerFactory(DTMBusinessObjectFactory managers, HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter) : base(managers, hostRuntimeInformation, fdtOutgoingCallAdapter)
		{
			this._LifetimeManagerConnector		= new LifetimeManagerConnector();
			// Subscribed before the state machine exists, so completion raised while the state
			// machine handles any later signal reaches this factory's listeners.
			this._LifetimeManagerConnector.Deactivated	+= new ManagerConnectorBase.DeactivatedHandler(_LifetimeManagerConnector_Deactivated);
			this._LifetimeManagerConnector.Released		+= new ManagerConnectorBase.ReleasedHandler(_LifetimeManagerConnector_Released);

			//Instantiate action layer
			this._ActionLayer					= new LifetimeManagerActionLayer(Managers, hostRuntimeInformation, FdtOutgoingCallAdapter, _LifetimeManagerConnector);

			//Instantiate state machine
			this._StateMachine					= new LifetimeManagerStateMachine(this._ActionLayer, hostRuntimeInformation);

			//set state machine
			this._LifetimeManagerConnector.SetStateMachine(this._StateMachine);
		}

		/// <summary>
		/// The unsubscriptions use new delegate instances, which still remove the handlers because
		/// delegate equality compares target and method.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			this._LifetimeManagerConnector.Deactivated	-= new ManagerConnectorBase.DeactivatedHandler(_LifetimeManagerConnector_Deactivated);
			this._LifetimeManagerConnector.Released		-= new ManagerConnectorBase.ReleasedHandler(_LifetimeManagerConnector_Released);
			base.Dispose(disposing);
		}

		#region Client
		
		/// <summary>
		/// The caller receives null only if DbC.Fail returns without throwing.
		/// </summary>
		protected internal sealed override BrinoLin.Services.AbstractService.IAbstractClient
			GetRequiredClient(string portName, Type serviceType)
		{
			DbC.Fail(this, "The service type is not supported.");
			return null;
		}

		#endregion
		
		#region Required Server

		protected internal sealed override void InitializeRequiredClient(string portName, Type serviceType, BrinoLin.Services.AbstractService.IAbstractServer server)
		{
			DbC.Fail(this, "The required client could not be initialized because of invalid service server instance.");
		}

		protected internal sealed override void ReleaseRequiredClient(string portName, Type serviceType)
		{
			DbC.Fail(this, "The required client could not be initialized because of invalid service server instance.");
		}

		#endregion
		
		#region Provided Server

		protected internal sealed override BrinoLin.Services.AbstractService.IAbstractServer
			GetProvidedServer(string portName, Type serviceType)
		{
			DbC.Fail(this, "The service type is not supported.");
			return null;
		}

		/// <summary>
		/// serverId is assigned after the failure because an out parameter must be set on every
		/// path that returns.
		/// </summary>
		protected internal sealed override void InitializeProvidedServer(string portName, Type serviceType, BrinoLin.Services.AbstractService.IAbstractServer server, BrinoLin.Services.AbstractService.IAbstractClient client, out int serverId)
		{
			DbC.Fail(this, "The service type is not supported.");
			serverId		= 0;
		}

		protected internal sealed override void ReleaseProvidedServer(int serverId)
		{
			DbC.Fail(this, "No provided server is supported, so no provided server could be released.");
		}

		#endregion
		
		#region Connector

		protected internal sealed override ISignalConnector GetSignalConnector()
		{
			return this._LifetimeManagerConnector;
		}

		#endregion

		#region Manager Actions

		/// <summary>
		/// Each manager action wraps one internal signal in a CallRuntimeInformation and executes
		/// it on the connector; the Activate signal goes out here.
		/// </summary>
		protected internal sealed override void Activate()
		{
			CallRuntimeInformation info = new CallRuntimeInformation(InternalSignals.Managers.Activate);
			this._LifetimeManagerConnector.Execute(0, info);
		}

		/// <summary>
		/// Only the Deactivate signal is sent here; the Deactivated event is raised later, through
		/// the connector handler.
		/// </summary>
		protected internal sealed override void DeactivateRequest()
		{
			CallRuntimeInformation info = new CallRuntimeInformation(InternalSignals.Managers.Deactivate);
			this._LifetimeManagerConnector.Execute(0, info);
		}

		/// <summary>
		/// Initialize is mapped to the Start signal.
		/// </summary>
		protected internal sealed override void Initialize()
		{
			CallRuntimeInformation info = new CallRuntimeInformation(InternalSignals.Managers.Start);
			this._LifetimeManagerConnector.Execute(0, info);
		}

		/// <summary>
		/// Release is requested with the Close signal, and the Released event follows through the
		/// connector handler.
		/// </summary>
		protected internal sealed override void ReleaseRequest()
		{
			CallRuntimeInformation info = new CallRuntimeInformation(InternalSignals.Managers.Close);
			this._LifetimeManagerConnector.Execute(0, info);
		}

		#endregion

		#region Deferred Requests
		/// <summary>
		/// The base implementation runs first, and then the action layer receives the dataset as
		/// well.
		/// </summary>
		protected internal override void SetModuleData(RootDataObject moduleDataset, IDictionary moduleAttributes, IApplicationServer applicationServer, string moduleName)
		{
			base.SetModuleData(moduleDataset, moduleAttributes, applicationServer, moduleName);
			this._ActionLayer.SetDataset(moduleDataset);
		}
		#endregion

	#region EventHandler
		/// <summary>
		/// Forwards the connector's completion to listeners of this factory.
		/// </summary>
		private void _LifetimeManagerConnector_Deactivated()
		{
			RaiseDeactivatedEvent();
		}

		private void _LifetimeManagerConnector_Released()
		{
			RaiseReleasedEvent();
		}
		#endregion
	}
}
