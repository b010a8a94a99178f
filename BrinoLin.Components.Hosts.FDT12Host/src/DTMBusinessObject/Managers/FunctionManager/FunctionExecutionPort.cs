/*
 * Exposes the function manager's function-execution server as a dynamic port.
 * InitializeServicesRequest takes the factory from the module data. GetService then fetches and
 * connects the server on demand, and Dispose disconnects it by the connection ID that GetService
 * recorded. GetService must therefore run after InitializeServicesRequest.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager
{
	[ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
	public class FunctionExecutionPort : DynamicPortBase
	{
		public FunctionExecutionPort() : base (false)
		{}
		
		protected override void Initialize()
		{}
		
		protected override void Dispose(bool disposing)
		{
			// Tell DTMBusinessObjectModule before any disposing's.
			_DTMBusinessObjectFactory.FunctionManager.ReleaseProvidedServer(_FunctionConnectionID);
			base.Dispose (disposing);
		}
		
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// Yields null when the module data is not a DTMBusinessObjectFactory; GetService and
			// Dispose both read this field.
			_DTMBusinessObjectFactory = requiredServices.GetModuleData() as DTMBusinessObjectFactory;
			base.InitializeServicesResponse();
		}
		
		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			if(serviceName == typeof(IFunctionExecutionServer))
			{
				ManagerFactoryBase factoryBase = _DTMBusinessObjectFactory.FunctionManager;
				IFunctionExecutionServer function = factoryBase.GetProvidedServer("FunctionExecutionPort", typeof(IFunctionExecutionServer)) as IFunctionExecutionServer;
				// Binds the server to the requesting client and writes the new connection ID into
				// the field that Dispose releases; a later call overwrites it.
				factoryBase.InitializeProvidedServer("FunctionExecutionPort", typeof(IFunctionExecutionServer), function, client as IFunctionExecutionClient, out _FunctionConnectionID);
				BrinoLin.Infrastructure.DesignByContract.DbC.RequireMemberNotNull(this, function);
				return function;
			}
			return base.GetService (serviceName, client);
		}
		
		private DTMBusinessObjectFactory _DTMBusinessObjectFactory;
		/// <summary>
		/// Stays -1 until GetService connects a client.
		/// </summary>
		private int _FunctionConnectionID = -1;
	}
}
