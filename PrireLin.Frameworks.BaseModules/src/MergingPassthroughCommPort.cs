/*
 * Serves as a pass-through communication port that does not handle device model or transaction
 * requests itself but hands clients the main port's merging parent communication for those two
 * services, leaving every other service to the base class. Activation and deactivation run as
 * resumable sequences: each public Sequence_ method binds a proxy to a SequenceContext and starts
 * CoRoutine.ExecuteSequence, and the proxy calls the implementation. The implementation uses
 * context.ExecutionPosition to pick its step, starts one child sequence, yields, and returns while
 * a response is pending. Activation registers the port with MainPort; deactivation first waits
 * until this port's sequence domain is empty and only then removes the port from MainPort.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PrireLin.Frameworks.BaseModules;
namespace PrireLin.Frameworks.BaseModules
{
	/// Communication port which represents an additional layer of Device Model Communication.
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedService(typeof(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer),typeof(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient))]
	[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedService(typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer),typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient))]
	public sealed  class MergingPassthroughCommPort: DeviceModelDynamicPortBase{
		
		/// Default C'tor.
		public MergingPassthroughCommPort():base(false)
		{
		}
		
		/// Provides the default protected initialization method
		protected override void Initialize()
		{
			BrinoLin.Infrastructure.Logging.Log.Debug(this,"Initialize",null);
		}
		
		/// Initializes communication services
		protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
		{
			BrinoLin.Infrastructure.Logging.Log.Debug(this,"InitializeServicesRequest",null);
			// Answers at once without reading requiredServices, so initialization finishes in the
			// same call.
			InitializeServicesResponse(  );
		}
		
		/// Gets a service instance for the requested service name
		/// This implementation detects the known transaction and device model communication services
		/// and passes them to the next HW-Level. All other services are processed by the default
		/// implementation of the base class.
		public override BrinoLin.Services.AbstractService.IAbstractServer GetService(System.Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
		{
			// Runs before the type checks, so a disposed port fails for every service name,
			// including the base-class ones.
			BrinoLin.Infrastructure.DesignByContract.DbC.RequireNotDisposed(this,IsDisposed);
			if (serviceName == typeof(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer))
			{
				// The as cast gives null when the client is not a device model client, and that
				// null is passed on to MainPort unchanged.
				return MainPort.GetMergingDeviceModelParentCommunication(client as PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient);
			}
			if (serviceName == typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer))
			{
				return MainPort.GetMergingTransactionParentCommunication(client as BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient);
			}
			// Any service type other than the two matched above falls through to the base
			// implementation.
			return base.GetService(serviceName, client);
		}

		/// See base class for documentation.
		protected internal override void Sequence_ActivatePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivatePort_Proxy_CBF77489);
			// A null context starts a fresh sequence, so callers may pass null instead of building
			// a context.
			if (context == null)
			{
				context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
			}
			// A context whose sequence has already finished and been disposed cannot be reused, so
			// the call fails here instead of running.
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			// Binds the proxy as the function the coroutine runs; ExecuteSequence below then
			// drives it through the context.
			context.ContextInformation.SequenceFunction = sequenceFunction;
			// The sequence takes no parameters, so an empty array is passed.
			object[] sequenceParameters = new object[0];
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
		}

		/// Real implementation of the Sequence function.
		private void Sequence_ActivatePort_Impl_CBF77489(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			// A negative position means ExecuteSequence has not started this context yet.
			if (context.ExecutionPosition < 0)
			{
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			}
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
			// Position 1 means registration already completed, so only the finishing step remains;
			// positions above 1 mean the sequence has already finished.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
				{
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
				}
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				BrinoLin.Infrastructure.Logging.Log.Debug(this, "Sequence_ActivatePort", null);
				// Registration runs as a child sequence so that its completion can be awaited
				// through this context.
				MainPort.Sequence_AddCommunicationPort(context.NewChild(), this);
				context.Yield();
				// When WaitForResponse(1) returns true the method returns, and a later run at
				// position 1 skips straight to the finishing step; when it returns false execution
				// carries on to the end in this same call.
				if (context.WaitForResponse(1))
				{
					return;
				}
				context.BreakAfterYield = true;
			}
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			// Marks the sequence finished; a further run at a position above 1 throws
			// ExecutionFinishedException.
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
		}
		
		/// Proxy method for the real implementation of the Sequence function.
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
		private void Sequence_ActivatePort_Proxy_CBF77489(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			object[] localParameters = context.SequenceParameters;
			Sequence_ActivatePort_Impl_CBF77489(context);
		}

		/// See base class for documentation.
		protected internal override void Sequence_DeactivatePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivatePort_Proxy_674E851C);
			if (context == null)
			{
				context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] sequenceParameters = new object[0];
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
		}

		/// Real implementation of the Sequence function.
		private void Sequence_DeactivatePort_Impl_674E851C(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			if (context.ExecutionPosition < 0)
			{
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			}
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
			// Steps by position: 0 waits for the domain to empty, 1 removes the port, 2 only
			// finishes, and anything above 2 throws. For example, resuming at 1 skips the wait and
			// goes straight to removal.
			if (context.ExecutionPosition != 2)
			{
				if (context.ExecutionPosition != 1)
				{
					if (context.ExecutionPosition > 2)
					{
						throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
					}
					if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						System.Diagnostics.Debugger.Break();
					}
					BrinoLin.Infrastructure.Logging.Log.Debug(this, "Sequence_DeactivatePort", null);
					// Removal must wait until no sequences remain in this port's sequence domain,
					// so work still running on the port is not cut off when it leaves MainPort.
					Sequence_WaitSequenceDomainEmpty(context.NewChild(), this.SequenceDomain);
					context.Yield();
					// Returning here leaves the removal step for a later run at position 1;
					// otherwise removal follows at once.
					if (context.WaitForResponse(1))
					{
						return;
					}
					context.BreakAfterYield = true;
				}
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				// Unregisters the port from MainPort, the reverse of the registration in
				// Sequence_ActivatePort.
				MainPort.Sequence_RemoveCommunicationPort(context.NewChild(), this);
				context.Yield();
				// Returning here leaves only the finishing step for a run at position 2.
				if (context.WaitForResponse(2))
				{
					return;
				}
				context.BreakAfterYield = true;
			}
			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
		}
	 	
		/// Proxy method for the real implementation of the Sequence function.
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
		private void Sequence_DeactivatePort_Proxy_674E851C(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			object[] localParameters = context.SequenceParameters;
			Sequence_DeactivatePort_Impl_674E851C(context);
		}
	}
}
