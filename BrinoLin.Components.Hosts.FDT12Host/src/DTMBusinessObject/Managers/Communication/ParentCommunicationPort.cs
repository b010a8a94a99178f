/*
 * Exposes the parent device module's transaction management connection as a dynamic port that
 * offers ITransactionManagementServer and ITransactionManagementClient. InitializeServicesRequest
 * has to run first: it takes the DTMBusinessObjectFactory from the module data, starts the dynamic
 * services on the main port unless the device type is HostOnlySubregistryAllNodes, and answers the
 * framework. GetService then gets the provided server from the factory's communication manager,
 * binds it to the requesting client and keeps the connection ID. Dispose hands that ID back before
 * it releases the dynamic service and disposes the base.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Infrastructure.AsynchronousExecution;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	/// <summary>
	/// Class providing a port to the parent device module.
	/// </summary>
	[ProvidedService(typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer),
		typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient))]
	public class ParentCommunicationPort : DynamicPortBase
	{
		#region Data Members
		/// <summary>
		/// Set in InitializeServicesRequest; GetService and Dispose both reach the communication
		/// manager through it.
		/// </summary>
		private DTMBusinessObjectFactory _DTMBusinessObjectFactory;
		/// <summary>
		/// Filled by InitializeProvidedServer in GetService and passed back to
		/// ReleaseProvidedServer in Dispose.
		/// </summary>
		private int _TransactionManagementConnectionID;
		private ITransactionManagementServer _server;
		private ITransactionManagementClient _client;

		private DTMBusinessObjectMainPort BOMainPort
		{
			get
			{
				return (DTMBusinessObjectMainPort)this.MainPort;
			}
		}
		#endregion

		public ParentCommunicationPort() : base(false)
		{
		}

		protected override void Initialize()
		{
		}

		protected override void Dispose(bool disposing)
		{
			// The provided server is released first, then the dynamic service shutdown sequence
			// runs, and only then is the base port disposed.
			_DTMBusinessObjectFactory.CommunicationManager.ReleaseProvidedServer(_TransactionManagementConnectionID);
			BOMainPort.Sequence_ReleaseDynamicService(new SequenceContext(SequenceDomainShutdown));
			base.Dispose(disposing);
		}

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			this._DTMBusinessObjectFactory = requiredServices.GetModuleData() as DTMBusinessObjectFactory;
			// For HostOnlySubregistryAllNodes devices no dynamic services are started, but
			// InitializeServicesResponse is still sent.
			if (this._DTMBusinessObjectFactory.HostRuntimeInformation.DeviceTypeInformation.DTMType != DTMType.HostOnlySubregistryAllNodes)
				BOMainPort.Sequence_StartDynamicServices(new SequenceContext(SequenceDomain));
			InitializeServicesResponse();
		}

		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			if (serviceName == typeof(ITransactionManagementServer))
			{
				// Requests for any other service type fall through to the base port.
				_client = client as ITransactionManagementClient;

				// The server is looked up under the port name "ParentCommunicationPort" and must
				// not be null.
				_server = this._DTMBusinessObjectFactory.CommunicationManager.GetProvidedServer("ParentCommunicationPort", typeof(ITransactionManagementServer))
					as ITransactionManagementServer;
				DbC.RequireMemberNotNull(this, _server);

				// Connects the server to the caller's client and returns the ID that Dispose uses
				// to release it.
				_DTMBusinessObjectFactory.CommunicationManager.InitializeProvidedServer("ParentCommunicationPort", typeof(ITransactionManagementServer),
					_server, _client, out _TransactionManagementConnectionID);

				return _server;
			}
			else
			{
				return base.GetService(serviceName, client);
			}
		}
	}
}
