/*
 * Exposes a messaging server that the user interaction manager obtains under the name
 * "MessagingPort". InitializeServicesRequest must run first, because it stores the factory that
 * GetService and Dispose both use. GetService binds the calling client to the server and keeps the
 * connection id, and Dispose hands that id back.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteraction
{
	[ProvidedService(typeof(IMessagingServer), typeof(IMessagingClient))]
	public class MessagingPort : DynamicPortBase
	{
		private DTMBusinessObjectFactory _DTMBusinessObjectFactory;
		/// <summary>
		/// The id stays -1 until a messaging server is handed out. Each later call overwrites it,
		/// so Dispose releases only the id from the latest call.
		/// </summary>
		private int _MessagingConnectionID = -1;

		public MessagingPort()
			: base(false)
		{
		}

		protected override void Initialize()
		{
		}

		protected override void Dispose(bool disposing)
		{
			_DTMBusinessObjectFactory.UserInteractionManager.ReleaseProvidedServer(_MessagingConnectionID);

			base.Dispose(disposing);
		}

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// The `as` cast gives null if the module data is not a DTMBusinessObjectFactory.
			_DTMBusinessObjectFactory = requiredServices.GetModuleData() as DTMBusinessObjectFactory;

			base.InitializeServicesResponse();
		}

		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			if (serviceName == typeof(IMessagingServer))
			{
				IMessagingServer server = _DTMBusinessObjectFactory.UserInteractionManager.GetProvidedServer("MessagingPort", typeof(IMessagingServer)) as IMessagingServer;
				// The client is cast with `as`, so a client without IMessagingClient is passed on
				// as null.
				_DTMBusinessObjectFactory.UserInteractionManager.InitializeProvidedServer("MessagingPort", typeof(IMessagingServer), server, client as IMessagingClient, out _MessagingConnectionID);
				BrinoLin.Infrastructure.DesignByContract.DbC.RequireMemberNotNull(this, server);
				
				return server;
			}

			// Any other service type is left to the base port.
			return base.GetService(serviceName, client);
		
		}
	}

}
