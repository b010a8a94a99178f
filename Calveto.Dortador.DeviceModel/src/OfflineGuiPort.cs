/*
 * Offline port module that declares the services it provides and the DataSync and
 * TopologyManagement services it requires, and owns a SystemOfflineSession as its session
 * container. When services are initialized, it passes the required topology management server to
 * the session's topology container and then answers the framework. Its activation sequence runs
 * that container's activation as a child sequence and finishes only after the child responds.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using Calveto.Dortador.DeviceModel.Structure;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;


namespace Calveto.Dortador.DeviceModel
{
	
	/// <summary>
	/// The "TopologyManagement" alias here must match the constant used for lookup and client
	/// creation below.
	/// </summary>
	[ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
	[ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
	[RequiredService("DataSync", typeof(IDataSynchronizationServer))]
	[RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
	public class OfflineGuiPort : PrireLin.Frameworks.BaseModules.DataAccessServerOfflinePortBase
	{
		#region ***** Subcomponents *****
		#endregion ***** Subcomponents *****

		#region ***** Static Constructors *****
		#endregion ***** Static Constructors *****

		#region ***** Ctors and Dtor *****
		/// <summary>
		/// The session handed to the base is a SystemOfflineSession, so the typed property below
		/// resolves to it.
		/// </summary>
		public OfflineGuiPort(): base( true, new SystemOfflineSession())
		{
		}
		#endregion ***** Ctors and Dtor *****

		#region ***** Public Properties *****
		/// <summary>
		/// Hides the base property with a typed view; because of the 'as' cast, any other container
		/// type would yield null here.
		/// </summary>
		protected new SystemOfflineSession SessionDataObjectContainer { get { return base.SessionDataObjectContainer as SystemOfflineSession; } }
		#endregion ***** Public Properties *****

		#region ***** Protected Methods *****
		protected override void Initialize()
		{
		}
		#endregion ***** Protected Methods *****

		#region ***** Private Methods *****
		#endregion ***** Private Methods *****
		#region ***** Request Handlers *****
		#endregion ***** Request Handlers *****

		#region ***** InitializeServices *****
		private const string TopologyManagement = "TopologyManagement";
		/// <summary>
		/// Binds the topology container to its server before confirming initialization, so later
		/// activation finds it set up.
		/// </summary>
		protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
		{
			SessionDataObjectContainer.TopologyManagement.Init(requiredServices.GetService(TopologyManagement, typeof (BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer)) as BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer);

			InitializeServicesResponse();
		}

		protected override BrinoLin.Services.AbstractService.IAbstractClient InternalGetServiceClient(string portAliasName, System.Type requestedService)
		{
			// Only this alias-and-interface pair gets a new TopologyManagementClient; every other
			// request is left to the base class.
			if(portAliasName == TopologyManagement && requestedService == typeof(BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer))
				return new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClient();
			return base.InternalGetServiceClient(portAliasName, requestedService);
		}
		#endregion ***** InitializeServices *****

		#region ***** Sequences *****
		#region ***** ActivateOfflinePort *****
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
		private void Sequence_ActivateOfflinePort_Proxy_BB677B38(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			object[] sequenceParameters = context.SequenceParameters;
			this.Sequence_ActivateOfflinePort_Impl_BB677B38(context);
		}

		/// <summary>
		/// Resumable body: position 0 runs the topology activation step, and re-entry at position 1
		/// skips that step and marks the sequence finished.
		/// </summary>
		private void Sequence_ActivateOfflinePort_Impl_BB677B38(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			// A negative position means the framework has not started this sequence.
			if (context.ExecutionPosition < 0)
			{
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			}

			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition == 0)
			{
			}

			if (context.ExecutionPosition != 1)
			{
				// A position past the single wait point means the sequence already completed.
				if (context.ExecutionPosition > 1)
				{
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
				}

				// The debugger stops here only if the diagnostic check reports a break for this
				// context.
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// Topology activation runs in a child context so this sequence can wait on its
				// response.
				this.SessionDataObjectContainer.TopologyManagement.Sequence_Activate(context.NewChild());
				context.Yield();
				// When this returns true, the method exits here and does not fall through to
				// Finished.
				if (context.WaitForResponse(1)) return;
				context.BreakAfterYield = true;
			}

			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
		}

		protected override void Sequence_ActivateOfflinePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(this.Sequence_ActivateOfflinePort_Proxy_BB677B38);
			// A null context starts a fresh run.
			if (context == null)
			{
				context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
			}

			// A disposed context cannot be reused; the caller must pass a new context or null.
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}

			// The proxy bound here is what the coroutine runner calls, and the proxy forwards to
			// the step-by-step body.
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] sequenceParameters = new object[]{};
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
		#endregion ***** ActivateOfflinePort *****
		#endregion ***** Sequences *****
	}
}
