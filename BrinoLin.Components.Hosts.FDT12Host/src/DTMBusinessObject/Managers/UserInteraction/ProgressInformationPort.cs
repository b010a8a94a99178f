/*
 * Hands out a progress information server from the user interaction manager under the name
 * "ProgressInformationPort" and ties it to the requesting client. The factory stored by
 * InitializeServicesRequest is needed by both GetService and Dispose, so that call must come
 * first. The connection id from the last GetService call is what Dispose releases.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteraction
{
	[ProvidedService(typeof(IProgressInformationServer), typeof(IProgressInformationClient))]
	public class ProgressInformationPort : DynamicPortBase
	{
		private DTMBusinessObjectFactory _DTMBusinessObjectFactory;
		/// <summary>
		/// Starts at -1 and is set only through the out argument in GetService, so Dispose passes
		/// -1 if no progress server was ever requested.
		/// </summary>
		private int _ProgressConnectionID = -1;

		public ProgressInformationPort()
			: base(false)
		{
		}

		protected override void Initialize()
		{
		}

		protected override void Dispose(bool disposing)
		{
			_DTMBusinessObjectFactory.UserInteractionManager.ReleaseProvidedServer(_ProgressConnectionID);

			base.Dispose(disposing);
		}

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// If the module data is not a DTMBusinessObjectFactory, the field becomes null.
			_DTMBusinessObjectFactory = requiredServices.GetModuleData() as DTMBusinessObjectFactory;

			base.InitializeServicesResponse();
		}

		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			if (serviceName == typeof(IProgressInformationServer))
			{
				IProgressInformationServer server = _DTMBusinessObjectFactory.UserInteractionManager.GetProvidedServer("ProgressInformationPort", typeof(IProgressInformationServer)) as IProgressInformationServer;
				// The server is looked up first and then initialized with the client. The null
				// contract check on the server only runs after this call.
				_DTMBusinessObjectFactory.UserInteractionManager.InitializeProvidedServer("ProgressInformationPort", typeof(IProgressInformationServer), server, client as IProgressInformationClient, out _ProgressConnectionID);
				BrinoLin.Infrastructure.DesignByContract.DbC.RequireMemberNotNull(this, server);
				
				return server;
			}

			// Requests for other service types fall through to the base implementation.
			return base.GetService(serviceName, client);
		
		}
	}

}
