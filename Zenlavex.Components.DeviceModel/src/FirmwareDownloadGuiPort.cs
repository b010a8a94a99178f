#region Using Directives
using System;
using System.Diagnostics;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using Zenlavex.Components.DeviceModel.Structure;
#endregion

namespace Zenlavex.Components.DeviceModel
{
	/// <summary>
	/// Serves data access and base subscriptions to the user interface and needs the "DataSync"
	/// server; on going online it starts the session's firmware-download function and on going
	/// offline it shuts it down.
	/// </summary>
	[ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
	[RequiredService("DataSync", typeof(IDataSynchronizationServer))]
	[ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
	public class FirmwareDownloadGuiPort : DataAccessServerOnlinePortBase 
	{ 
		#region Constructors
		/// <summary>
		/// The session object is created here once, so every sequence of this port works on the
		/// same firmware-download instance.
		/// </summary>
		public FirmwareDownloadGuiPort()
        	: base(true, true, new FirmwareDownloadSession()) 
		{ 
		}
		#endregion

		#region Implementation
		#region GetMembers
		/// <summary>
		/// Null if the base ever holds a container of another type; both sequences would then throw
		/// on dereference.
		/// </summary>
		private FirmwareDownloadSession Session { get { return SessionDataObjectContainer as FirmwareDownloadSession; } }
		#endregion

		protected override void Initialize() 
		{
		
		}

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// Nothing is bound from the required services; the response is sent at once so the
			// port initialization can continue.
			base.InitializeServicesResponse();
		}


		#region Sequence 'ActivateOnlinePort'
		// Auto-generated code
		// It is suggested that this source file be the recipient of any changes made by the Session Designer
		[SequenceImplementationFound]
		private void Sequence_ActivateOnlinePort_Proxy_F0A5EE73(SequenceContext context)
		{
			Object[] sequenceParameters = context.SequenceParameters;
			Sequence_ActivateOnlinePort_Impl_F0A5EE73(context);
		}

		/// <summary>
		/// Single-segment sequence: position 0 runs the call, a negative position means the
		/// sequence was never started and a positive one means it already finished.
		/// </summary>
		private void Sequence_ActivateOnlinePort_Impl_F0A5EE73(SequenceContext context)
		{
			// checks that the sequence is correctly started
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			// set semaphore to sequence is running
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// the sequence has only one segment
			if (context.ExecutionPosition > 0)
				throw new ExecutionFinishedException();

			// break if requested
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			// call user call
			Session.FirmwareDownload.Initialize(SequenceDomain, ExplicitDataObjectCommunicationServer, MainPort);
			// finished execution of sequence
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Passing null starts a fresh sequence; a disposed context is rejected rather than reused,
		/// so callers must recreate it after completion.
		/// </summary>
		protected override void Sequence_ActivateOnlinePort(SequenceContext context)
		{
			// fixup parameter
			SequenceFunction sequence = Sequence_ActivateOnlinePort_Proxy_F0A5EE73;
			// A missing context is replaced, so callers may start the sequence without one.
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequence;
			
			Object[] parameters = new Object[] 
			{
			};
			// The sequence takes no parameters, so the array stays empty.
			CoRoutine.ExecuteSequence(context, parameters);
		}
		#endregion
		#region Sequence 'DeactivateOnlinePort'
		// Auto-generated code
		// It is suggested that this source file be the recipient of any changes made by the Session Designer
		[SequenceImplementationFound]
		private void Sequence_DeactivateOnlinePort_Proxy_7774B039(SequenceContext context)
		{
			Object[] sequenceParameters = context.SequenceParameters;
			Sequence_DeactivateOnlinePort_Impl_7774B039(context);
		}

		/// <summary>
		/// Same single-segment pattern as activation; Shutdown runs only at position 0 and the
		/// state is set to Finished only if it returns without throwing.
		/// </summary>
		private void Sequence_DeactivateOnlinePort_Impl_7774B039(SequenceContext context)
		{
			// checks that the sequence is correctly started
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			// set semaphore to sequence is running
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// the sequence has only one segment
			if (context.ExecutionPosition > 0)
				throw new ExecutionFinishedException();

			// break if requested
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			// call user call
			Session.FirmwareDownload.Shutdown();
			// finished execution of sequence
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Mirrors Sequence_ActivateOnlinePort, with the deactivation proxy as the sequence
		/// function.
		/// </summary>
		protected override void Sequence_DeactivateOnlinePort(SequenceContext context)
		{
			// fixup parameter
			SequenceFunction sequence = Sequence_DeactivateOnlinePort_Proxy_7774B039;
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequence;
			
			Object[] parameters = new Object[] 
			{
			};
			CoRoutine.ExecuteSequence(context, parameters);
		}
		#endregion
		#endregion
	}
} // namespace Zenlavex.Components.DeviceModel
