/*
 * Dynamic port that gives one connecting client three services. Function execution requests get a
 * per-client wrapper around the main port's shared FunctionExecutionServer, and that client is
 * recorded so it can be deregistered on disposal. Subscription and data access requests are handed
 * to the dataset manager of the main port's FunctionManager, which creates a new server for each
 * client. Other service types fall through to the base port.
 */
using System;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.BasicDataTypes;

using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace PrireLin.Frameworks.FunctionManager
{
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedServiceAttribute(typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer), typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient))]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedServiceAttribute(typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer), typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessClient))]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedServiceAttribute(typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer), typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient))]
	public sealed class FunctionExecutionServerPort : BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules.DynamicPortBase
	{
		#region Member variables
		/// <summary>
		/// Set only when a function execution server is requested, and passed to ClientRemoved on
		/// disposal.
		/// </summary>
		private BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient _client;
		#endregion

		public FunctionExecutionServerPort() : base(false)
		{
		}

		#region Interface implementations
		#region DynamicPortBase
		protected override void Initialize()
		{
		}

		protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
		{
			// The port asks for no services of its own, so it reports initialization complete at
			// once.
			InitializeServicesResponse();
		}

		internal FunctionManagerStaticMainPortBase MainPort
		{
			get
			{
				// Null if the owning main port is not a FunctionManagerStaticMainPortBase, and
				// every member below that reads MainPort would then fail.
				return base.MainPort as FunctionManagerStaticMainPortBase;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(disposing)
			{
				// Deregisters this port's client from the shared server so it no longer receives
				// function execution traffic.
				MainPort.InternalFunctionExecutionServer.ClientRemoved(_client);
			}
		}

		#endregion

		#region BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.IDeviceApplicationModuleServiceProvider
		public override BrinoLin.Services.AbstractService.IAbstractServer GetService(System.Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
		{
			if(typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer) == serviceName)
			{
				_client = client as BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient;
				// The wrapper is named after the port's sequence domain plus "-FunctionServer" and
				// joins the requesting client to the single server owned by the main port.
				return new PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService.FunctionExecutionMultiClientWrapper(SequenceDomain + "-FunctionServer", _client, MainPort.InternalFunctionExecutionServer);
			}
			else if(typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer) == serviceName)
			{
				// The `as` cast passes null when the client does not implement the subscription
				// client interface.
				return MainPort.FunctionManager.Dataset.DatasetManager.CreateSubscriptionServer(client as IBaseSubscriptionClient);
			}
			else if(typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer) == serviceName)
			{
				return MainPort.FunctionManager.Dataset.DatasetManager.CreateDataAccessServer(client as IDataAccessClient);
			}
			else
				return base.GetService(serviceName, client);
		}
		#endregion
		#endregion
	}
}
