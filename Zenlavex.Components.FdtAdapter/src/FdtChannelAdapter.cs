/*
 * Writes ADM tags into a child DTM in two situations: when the main port reports changed
 * parameters, and when a child DTM is added through the topology events service. The port builds
 * the adapter in Initialize, wires it to ParametersChanged, hands it its services and dataset in
 * InitializeServicesRequest, and returns it as the topology events server. Each sequence is a step
 * function re-entered at a saved position. Each step sends one asynchronous request and then
 * suspends, pushing its locals onto the context and popping them back on resume. Init must run
 * before any sequence starts, since it sets the dataset and the direct client factory that the
 * sequences read.
 */
using System;
using System.Collections;

using Adm2.Services.Application.Topology;
using Adm2.Services.Implementation.Application.Topology;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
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
		/// Passed as the first argument of every FcdAdmParameters built in Sequence_SetAdmTags.
		/// </summary>
		private static readonly Guid AdmBelowSk3Guid = new Guid("897fdd47-036f-49b1-89e4-79ac5eb618b8");

		/// <summary>
		/// Both fields stay null until Init runs.
		/// </summary>
		private DirectClientFactory _directClientFactory;
		private Sk3ParametersAdapterDataset _dataset;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sequenceDomain">Sequence domain delegated by the container class <see cref="Zenlavex.Components.FdtAdapter.FdtTopologyAdapterPort"/>.</param>
		public FdtTopologyAdapter(String sequenceDomain) : base(sequenceDomain)
		{
		}

		/// <summary>
		/// Besides the base services, this stores the dataset that supplies the tag values. It also
		/// builds a factory for direct proxies to child DTM instances, registering the assembly of
		/// FcdAdmParameters, the type later sent through SetPrivateParametersRequest.
		/// </summary>
		public void Init(ITopologyManagementServer topologyManagementServer, IMessagingServer messaging, Sk3ParametersAdapterDataset dataset, IDictionary moduleConfig)
		{
			base.Init(topologyManagementServer, messaging, moduleConfig);
			_dataset = dataset;
			_directClientFactory = new DirectClientFactory(_sequenceDomain, topologyManagementServer);
			_directClientFactory.RegisterAssemblyForSerialization(typeof(FcdAdmParameters).Assembly);
		}

		/// <summary>
		/// Each raised event starts an independent sequence on a fresh context; sender and event
		/// data are ignored.
		/// </summary>
		public void WriteAdmTags(object sender, EventArgs e)
		{
			Sequence_WriteAdmTags(new SequenceContext(_sequenceDomain));
		}

		private void Sequence_WriteAdmTags(SequenceContext context)
		{
			Start(context, Sequence_WriteAdmTags_Proxy);
		}

		[SequenceImplementationFoundAttribute]
		private void Sequence_WriteAdmTags_Proxy(SequenceContext context)
		{
			// These locals must survive suspension. They are popped in reverse of the order
			// Suspend pushes them: allocateResponse first, then childDtmsResponse.
			TopologyManagementClientData.AllocateDtmInstanceResponse allocateResponse = null;
			TopologyManagementClientData.GetChildDtmsResponse childDtmsResponse = null;
			// Steps run from 0 to 5; a saved position above 5 makes Resume throw.
			int position = Resume(context, 5);
			if (position != 0)
			{
				childDtmsResponse = (TopologyManagementClientData.GetChildDtmsResponse)context.PopObject();
				allocateResponse = (TopologyManagementClientData.AllocateDtmInstanceResponse)context.PopObject();
			}
			while (true)
			{
				switch (position)
				{
					case 0:
						// Allocates an instance of the current DTM itself, so its channels and
						// children can be queried.
						_topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, DtmReference.CurrentDtmReference);
						position = 1;
						break;
					case 1:
						DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.AllocateDtmInstanceResponse));
						allocateResponse = context.ExecutionResult.Result as TopologyManagementClientData.AllocateDtmInstanceResponse;
						// The type is asserted before success is checked. A failed allocation then
						// ends the sequence quietly, with nothing to release.
						if (!context.ExecutionResult.IsSuccessful())
						{
							context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
							return;
						}
						_topologyManagementServer.GetDtmChannelsRequest(context.RequestIdentifier, null, allocateResponse.DtmInstance);
						position = 2;
						break;
					case 2:
						DbC.AssertResponseSuccess(this, context);
						DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.GetDtmChannelsResponse));
						TopologyManagementClientData.GetDtmChannelsResponse channelsResponse = context.ExecutionResult.Result as TopologyManagementClientData.GetDtmChannelsResponse;
						// Only the first channel is examined for children.
						_topologyManagementServer.GetChildDtmsRequest(context.RequestIdentifier, null, channelsResponse.Channels[0]);
						position = 3;
						break;
					case 3:
						DbC.AssertResponseSuccess(this, context);
						DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.GetChildDtmsResponse));
						childDtmsResponse = context.ExecutionResult.Result as TopologyManagementClientData.GetChildDtmsResponse;
						// The instance is released before any tag is written. The child list is
						// kept in childDtmsResponse, which is pushed across the suspension.
						_topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, allocateResponse.DtmInstance);
						position = 4;
						break;
					case 4:
						DbC.AssertResponseSuccess(this, context);
						DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.ReleaseDtmInstanceResponse));
						// Tags are written only when exactly one child exists. With zero or, say,
						// two children, the sequence finishes without writing.
						if (childDtmsResponse.ChildDtms.Length != 1)
						{
							context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
							return;
						}
						// Runs the tag-writing sequence on a child context with the current
						// dataset values. Position 5 is reached once that child sequence has
						// completed.
						Sequence_SetAdmTags(context.NewChild(), null, childDtmsResponse.ChildDtms[0], _dataset.AdmTag.Value, _dataset.Segment1Tag.Value, _dataset.Segment2Tag.Value, _dataset.Segment3Tag.Value, _dataset.Segment4Tag.Value);
						position = 5;
						break;
					case 5:
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
				}
				// When the response is still pending, the locals are saved and control returns
				// until it arrives. Otherwise the loop goes straight on to the next position.
				if (Suspend(context, position, allocateResponse, childDtmsResponse))
					return;
			}
		}

		/// <summary>
		/// Shared by the parameters-changed path and the add-child path. The arguments land in
		/// SequenceParameters in this order: [0] handle, [1] child reference, [2] ADM tag, [3] to
		/// [6] segment tags 1 to 4.
		/// </summary>
		public void Sequence_SetAdmTags(SequenceContext context, NestedCallHandle nestedCallHandle, DtmReference childAdm, string admTag, string seg1Tag, string seg2Tag, string seg3Tag, string seg4Tag)
		{
			Start(context, Sequence_SetAdmTags_Proxy, nestedCallHandle, childAdm, admTag, seg1Tag, seg2Tag, seg3Tag, seg4Tag);
		}

		[SequenceImplementationFoundAttribute]
		private void Sequence_SetAdmTags_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			NestedCallHandle nestedCallHandle = (NestedCallHandle)parameters[0];
			DtmInstance childInstance = null;
			IFcdParametersServer parametersServer = null;
			// Steps run from 0 to 4, where 4 waits for the release response.
			int position = Resume(context, 4);
			if (position != 0)
			{
				parametersServer = (IFcdParametersServer)context.PopObject();
				childInstance = (DtmInstance)context.PopObject();
			}
			while (true)
			{
				// Reset on every pass. Steps 1 to 3 set it to route into the shared release block
				// below instead of going on.
				bool release = false;
				switch (position)
				{
					case 0:
						_topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, (DtmReference)parameters[1]);
						position = 1;
						break;
					case 1:
						DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.AllocateDtmInstanceResponse));
						TopologyManagementClientData.AllocateDtmInstanceResponse allocateResponse = context.ExecutionResult.Result as TopologyManagementClientData.AllocateDtmInstanceResponse;
						if (!context.ExecutionResult.IsSuccessful())
						{
							Log.Error(this, "Sequence_AddChildDtmRequest: AllocateDtmInstanceRequest failed - cannot set tags", null);
							release = true;
							break;
						}
						childInstance = allocateResponse.DtmInstance;
						// The proxy targets the allocated child instance under the same nested
						// call handle. It is kept as a local so steps 2 and 3 can reuse it after
						// resuming.
						parametersServer = _directClientFactory.CreateServerProxy(typeof(IFcdParametersServer), new FcdParametersClient(), allocateResponse.DtmInstance, nestedCallHandle) as IFcdParametersServer;
						// Only the success of this read is checked before writing; its content is
						// not used.
						parametersServer.GetPrivateParametersRequest(context.RequestIdentifier);
						position = 2;
						break;
					case 2:
						DbC.AssertResponseType(this, context, typeof(FcdParametersClientData.GetPrivateParametersResponse));
						if (!context.ExecutionResult.IsSuccessful())
						{
							Log.Error(this, "Sequence_AddChildDtmRequest: GetPrivateParametersRequest failed", null);
							release = true;
							break;
						}
						// The four segment tags go into the array in order: parameters[3] to [6]
						// map to segments 1 to 4.
						FcdAdmParameters admParameters = new FcdAdmParameters(AdmBelowSk3Guid, (string)parameters[2], new string[] { (string)parameters[3], (string)parameters[4], (string)parameters[5], (string)parameters[6] });
						parametersServer.SetPrivateParametersRequest(context.RequestIdentifier, admParameters);
						position = 3;
						break;
					case 3:
						DbC.AssertResponseType(this, context, typeof(FcdParametersClientData.SetPrivateParametersResponse));
						FcdParametersClientData.SetPrivateParametersResponse setResponse = context.ExecutionResult.Result as FcdParametersClientData.SetPrivateParametersResponse;
						// A failed write is only logged; the instance is released either way.
						if (!context.ExecutionResult.IsSuccessful() || !setResponse.ResponseCode.IsSuccess())
						{
							Log.Error(this, "Sequence_AddChildDtmRequest: SetPrivateParametersRequest failed", null);
						}
						release = true;
						break;
					case 4:
						DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.ReleaseDtmInstanceResponse));
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
				}
				if (release)
				{
					// childInstance is still null only when step 1 failed to allocate, so there is
					// nothing to release.
					if (childInstance == null)
					{
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					}
					// Position 4 then waits for the release response before finishing.
					_topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, childInstance);
					position = 4;
				}
				// Pushes childInstance then parametersServer, matching the pops at the top of the
				// method.
				if (Suspend(context, position, childInstance, parametersServer))
					return;
			}
		}

		/// <summary>
		/// Returns at once. The add-child response is sent later, from the sequence, once the tags
		/// have been handled.
		/// </summary>
		public override void AddChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
		{
			Log.Info(this, "AddChildDtmRequest on channel: " + dtmChannel + " for DTM with system tag: " + dtmReference.SystemTag, null);
			Sequence_AddChildDtmRequest(new SequenceContext(_sequenceDomain), requestId, nestedCallHandle, dtmReference);
		}

		private void Sequence_AddChildDtmRequest(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference)
		{
			Start(context, Sequence_AddChildDtmRequest_Proxy, requestId, nestedCallHandle, dtmReference);
		}

		[SequenceImplementationFoundAttribute]
		private void Sequence_AddChildDtmRequest_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// Position 0 starts the tag write as a child sequence. If that finishes without
			// suspending, execution falls through to the response right away; otherwise it resumes
			// here at position 1.
			if (Resume(context, 1) == 0)
			{
				Sequence_SetAdmTags(context.NewChild(), (NestedCallHandle)parameters[1], (DtmReference)parameters[2], _dataset.AdmTag.Value, _dataset.Segment1Tag.Value, _dataset.Segment2Tag.Value, _dataset.Segment3Tag.Value, _dataset.Segment4Tag.Value);
				if (Suspend(context, 1))
					return;
			}
			// Success is reported whatever the outcome of the tag write, since Sequence_SetAdmTags
			// only logs its failures.
			_topologyEventsClient.AddChildDtmResponse((int)parameters[0], CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>Sets the sequence function on the context and runs it with the parameters.</summary>
		private static void Start(SequenceContext context, SequenceFunction function, params object[] parameters)
		{
			// A finished sequence disposes its context, so each new run needs a new
			// SequenceContext.
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = function;
			// The parameters passed here are what the step function later reads from
			// context.SequenceParameters.
			CoRoutine.ExecuteSequence(context, parameters);
		}

		/// <summary>Enters a step of a sequence function: the position to go on at.</summary>
		private static int Resume(SequenceContext context, int lastPosition)
		{
			// Any position from 0 to lastPosition is valid. For example, Resume(context, 4) with a
			// saved position of 5 throws ExecutionFinishedException.
			int position = context.ExecutionPosition;
			if (position < 0)
				throw new ExecutionNotStartedException();
			if (position > lastPosition)
				throw new ExecutionFinishedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			return position;
		}

		/// <summary>
		/// Waits for the response of the request just sent: true when it is pending (the locals are
		/// saved and the sequence function must return), false when it is already there.
		/// </summary>
		private static bool Suspend(SequenceContext context, int position, params object[] locals)
		{
			// The context yields first and then checks for a pending response. When the response
			// is already there, BreakAfterYield is set and false tells the caller to carry on in
			// the same pass.
			context.Yield();
			if (context.WaitForResponse(position))
			{
				foreach (object local in locals)
					context.PushObject(local);
				return true;
			}
			context.BreakAfterYield = true;
			return false;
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
		/// <summary>
		/// This alias must match the one in the RequiredService attribute and the lookups in
		/// InitializeServicesRequest and GetServiceClient.
		/// </summary>
		public const string TopologyManagementPortAlias = "TopologyManagement";

		private FdtTopologyAdapter _adapter;

		public FdtTopologyAdapterPort() : base(false)
		{
		}

		protected override void Initialize()
		{
			// The adapter shares the port's SequenceDomain, and every parameter change on the main
			// port triggers a tag write.
			_adapter = new FdtTopologyAdapter(SequenceDomain);
			(MainPort as StaticMainPort).ParametersChanged += _adapter.WriteAdmTags;
		}

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// The dataset handed over is the module dataset's DataObjectContainer, which supplies
			// the ADM and segment tag values.
			_adapter.Init(
				requiredServices.GetService(TopologyManagementPortAlias, typeof(ITopologyManagementServer)) as ITopologyManagementServer,
				requiredServices.GetService("Messaging", typeof(IMessagingServer)) as IMessagingServer,
				(ModuleDataset as Dataset).DataObjectContainer,
				ModuleConfig);
			// The deactivate handler is attached before InitializeServicesResponse.
			PortConnectClient.PortDeactivateRequest += PortConnectClient_PortDeactivateRequest;
			InitializeServicesResponse();
		}

		/// <summary>
		/// The requesting client is stored on the adapter before it is returned. AddChildDtmRequest
		/// later sends its response through that client.
		/// </summary>
		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			if (serviceName == typeof(ITopologyEventsServer))
			{
				_adapter.SetTopologyEventsClient(client as ITopologyEventsClient);
				return _adapter;
			}
			return base.GetService(serviceName, client);
		}

		/// <summary>
		/// A new client object is created on each call.
		/// </summary>
		public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
		{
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
			// Forwards the deactivate request id to the base handler, which checks for running
			// coroutines.
			DeactivateWhenNoRunningCoRoutines(requestId);
		}
	}
}
