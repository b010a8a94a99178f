using System;
using System.Collections;

using Adm2.Services.Application.Topology;
using Adm2.Services.Implementation.Application.Topology;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution;
using ParametersAdapter = PrireLin.Frameworks.FdtParametersAdapter;


namespace Zenlavex.Components.FdtAdapter
{
	/// <summary>
	/// Fdt 2.0 topology adapter that writes the ADM tags into the child DTM.
	/// </summary>
	internal class FdtTopologyAdapter : ParametersAdapter.Topology.BasicTopologyEventsServer
	{
		/// <summary>
		/// Passed as the first constructor argument of every FcdAdmParameters this adapter writes,
		/// so every child receives the same value.
		/// </summary>
		private static readonly Guid AdmBelowSk3Guid = new Guid("897fdd47-036f-49b1-89e4-79ac5eb618b8");

		private DirectClientFactory _directClientFactory;
		private Sk3ParametersAdapterDataset _dataset;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sequenceDomain">Sequence domain delegated by the container class <see cref="Zenlavex.Components.FdtAdapter.FdtTopologyAdapterPort"/>.</param>
		public FdtTopologyAdapter(String sequenceDomain) : base(sequenceDomain)
		{
		}

		public void Init(ITopologyManagementServer topologyManagementServer, IMessagingServer messaging, Sk3ParametersAdapterDataset dataset, IDictionary moduleConfig)
		{
			base.Init(topologyManagementServer, messaging, moduleConfig);
			_dataset = dataset;
			_directClientFactory = new DirectClientFactory(_sequenceDomain, topologyManagementServer);
			// The assembly holding FcdAdmParameters is registered so that the parameters object
			// can be serialized when sent through the direct-execution proxy.
			_directClientFactory.RegisterAssemblyForSerialization(typeof(FcdAdmParameters).Assembly);
		}

		public void WriteAdmTags(object sender, EventArgs e)
		{
			// Handler for the main port's ParametersChanged event. Each change starts a separate
			// sequence in this adapter's sequence domain.
			Sequence_WriteAdmTags(new SequenceContext(_sequenceDomain));
		}

		/// <summary>
		/// Finds the only child DTM below this DTM and writes the current dataset tags into it. If
		/// this DTM cannot be allocated, or there is not exactly one child, nothing is written and
		/// nothing is logged.
		/// </summary>
		private void Sequence_WriteAdmTags(SequenceContext context)
		{
			_topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, DtmReference.CurrentDtmReference);
			context.Yield();
			DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.AllocateDtmInstanceResponse));
			TopologyManagementClientData.AllocateDtmInstanceResponse allocateResponse = context.ExecutionResult.Result as TopologyManagementClientData.AllocateDtmInstanceResponse;
			if (!context.ExecutionResult.IsSuccessful())
			{
				return;
			}

			_topologyManagementServer.GetDtmChannelsRequest(context.RequestIdentifier, null, allocateResponse.DtmInstance);
			context.Yield();
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.GetDtmChannelsResponse));
			TopologyManagementClientData.GetDtmChannelsResponse channelsResponse = context.ExecutionResult.Result as TopologyManagementClientData.GetDtmChannelsResponse;

			// Only the children of the first channel are looked at.
			_topologyManagementServer.GetChildDtmsRequest(context.RequestIdentifier, null, channelsResponse.Channels[0]);
			context.Yield();
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.GetChildDtmsResponse));
			TopologyManagementClientData.GetChildDtmsResponse childDtmsResponse = context.ExecutionResult.Result as TopologyManagementClientData.GetChildDtmsResponse;

			// The own instance is released before the child count is checked, so it is released
			// whether or not tags are written.
			_topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, allocateResponse.DtmInstance);
			context.Yield();
			DbC.AssertResponseSuccess(this, context);
			DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.ReleaseDtmInstanceResponse));

			// With zero children or with several, no tags are written.
			if (childDtmsResponse.ChildDtms.Length != 1)
			{
				return;
			}

			// There is no enclosing framework request here, so the nested call handle is null.
			Sequence_SetAdmTags(context.NewChild(), null, childDtmsResponse.ChildDtms[0], _dataset.AdmTag.Value, _dataset.Segment1Tag.Value, _dataset.Segment2Tag.Value, _dataset.Segment3Tag.Value, _dataset.Segment4Tag.Value);
			context.Yield();
		}

		/// <summary>
		/// Allocates the child DTM, reads its private parameters, then writes the ADM tag and the
		/// four segment tags. Failures are only logged, never thrown. The child instance is
		/// released only when allocation succeeded.
		/// </summary>
		public void Sequence_SetAdmTags(SequenceContext context, NestedCallHandle nestedCallHandle, DtmReference childAdm, string admTag, string seg1Tag, string seg2Tag, string seg3Tag, string seg4Tag)
		{
			DtmInstance childInstance = null;

			_topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, childAdm);
			context.Yield();
			DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.AllocateDtmInstanceResponse));
			TopologyManagementClientData.AllocateDtmInstanceResponse allocateResponse = context.ExecutionResult.Result as TopologyManagementClientData.AllocateDtmInstanceResponse;
			if (!context.ExecutionResult.IsSuccessful())
			{
				Log.Error(this, "Sequence_AddChildDtmRequest: AllocateDtmInstanceRequest failed - cannot set tags", null);
			}
			else
			{
				childInstance = allocateResponse.DtmInstance;
				IFcdParametersServer parametersServer = _directClientFactory.CreateServerProxy(typeof(IFcdParametersServer), new FcdParametersClient(), allocateResponse.DtmInstance, nestedCallHandle) as IFcdParametersServer;

				parametersServer.GetPrivateParametersRequest(context.RequestIdentifier);
				context.Yield();
				DbC.AssertResponseType(this, context, typeof(FcdParametersClientData.GetPrivateParametersResponse));
				// A failed read skips the write, but the child instance is still released.
				if (!context.ExecutionResult.IsSuccessful())
				{
					Log.Error(this, "Sequence_AddChildDtmRequest: GetPrivateParametersRequest failed", null);
				}
				else
				{
					// The segment tags keep their order: seg1Tag to seg4Tag become array entries 0
					// to 3.
					FcdAdmParameters admParameters = new FcdAdmParameters(AdmBelowSk3Guid, admTag, new string[] { seg1Tag, seg2Tag, seg3Tag, seg4Tag });
					parametersServer.SetPrivateParametersRequest(context.RequestIdentifier, admParameters);
					context.Yield();
					DbC.AssertResponseType(this, context, typeof(FcdParametersClientData.SetPrivateParametersResponse));
					FcdParametersClientData.SetPrivateParametersResponse setResponse = context.ExecutionResult.Result as FcdParametersClientData.SetPrivateParametersResponse;
					// The write counts as successful only when both the execution result and the
					// response code report success.
					if (!context.ExecutionResult.IsSuccessful() || !setResponse.ResponseCode.IsSuccess())
					{
						Log.Error(this, "Sequence_AddChildDtmRequest: SetPrivateParametersRequest failed", null);
					}
				}
			}

			// This runs after any read or write failure too, so an allocated child instance is
			// always released.
			if (childInstance != null)
			{
				_topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, childInstance);
				context.Yield();
				DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.ReleaseDtmInstanceResponse));
			}
		}

		public override void AddChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
		{
			Log.Info(this, "AddChildDtmRequest on channel: " + dtmChannel + " for DTM with system tag: " + dtmReference.SystemTag, null);
			Sequence_AddChildDtmRequest(new SequenceContext(_sequenceDomain), requestId, nestedCallHandle, dtmReference);
		}

		private void Sequence_AddChildDtmRequest(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference)
		{
			Sequence_SetAdmTags(context.NewChild(), nestedCallHandle, dtmReference, _dataset.AdmTag.Value, _dataset.Segment1Tag.Value, _dataset.Segment2Tag.Value, _dataset.Segment3Tag.Value, _dataset.Segment4Tag.Value);
			context.Yield();
			// This is sent only after the tag sequence has finished. It always reports success,
			// even when writing the tags failed.
			_topologyEventsClient.AddChildDtmResponse(requestId, CoDIAException.Success);
		}
	}
	
	
	/// <summary>
	/// A CoDIA port that setup the device owned ZENLAVEX topology adapter.
	/// </summary>
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedService(typeof(ITopologyEventsServer), typeof(ITopologyEventsClient))]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService(FdtTopologyAdapterPort.TopologyManagementPortAlias, typeof(ITopologyManagementServer))]
    [BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService("Messaging", typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer))]
	public class FdtTopologyAdapterPort : BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules.DynamicPortBase
	{
		public const string TopologyManagementPortAlias = "TopologyManagement";

		private FdtTopologyAdapter _adapter;

		public FdtTopologyAdapterPort() : base(false)
		{
		}

		protected override void Initialize()
		{
			// Created here so that the ParametersChanged handler can be attached. The adapter has
			// no services until InitializeServicesRequest calls Init.
			_adapter = new FdtTopologyAdapter(SequenceDomain);
			(MainPort as StaticMainPort).ParametersChanged += _adapter.WriteAdmTags;
		}

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			_adapter.Init(
				requiredServices.GetService(TopologyManagementPortAlias, typeof(ITopologyManagementServer)) as ITopologyManagementServer,
				requiredServices.GetService("Messaging", typeof(IMessagingServer)) as IMessagingServer,
				(ModuleDataset as Dataset).DataObjectContainer,
				ModuleConfig);
			// Deactivation goes through DeactivateWhenNoRunningCoRoutines, so tag sequences that
			// are still running can finish first.
			PortConnectClient.PortDeactivateRequest += PortConnectClient_PortDeactivateRequest;
			InitializeServicesResponse();
		}

		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			if (serviceName == typeof(ITopologyEventsServer))
			{
				// The events client is stored before the adapter is returned, so
				// AddChildDtmResponse reaches the client that requested this service.
				_adapter.SetTopologyEventsClient(client as ITopologyEventsClient);
				return _adapter;
			}
			return base.GetService(serviceName, client);
		}

		public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
		{
			// Both the alias and the service type must match the RequiredService declarations on
			// this class.
			if (portAliasName == TopologyManagementPortAlias && requestedService == typeof(ITopologyManagementServer))
			{
				return new TopologyManagementClient();
			}
			if (portAliasName == "Messaging" && requestedService == typeof(IMessagingServer))
			{
				return new MessagingClient();
			}
			return base.GetServiceClient(portAliasName, requestedService);
		}

		private void PortConnectClient_PortDeactivateRequest(int requestId)
		{
			DeactivateWhenNoRunningCoRoutines(requestId);
		}
	}
}
