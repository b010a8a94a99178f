/*
 * Offers device model communication and transaction management to its clients by passing each
 * request on to MainPort's non-merging parent communication, and registers itself with MainPort as
 * a communication port while active. It creates no servers itself; whatever MainPort returns is
 * handed back to the caller, so this port holds no server references and overrides no Dispose.
 * Activation adds the port to MainPort. Deactivation waits until the port's sequence domain is
 * empty and then removes it, using the same resumable ExecutionPosition steps as the other dynamic
 * ports.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
namespace PrireLin.Frameworks.BaseModules //f+
{
	[
	 	ProvidedService(typeof(IDeviceModelCommunicationServer), typeof(IDeviceModelCommunicationClient))
	, 	ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))
	]
	public sealed class NonMergingPassthroughCommPort : DeviceModelDynamicPortBase
	{
	
		public NonMergingPassthroughCommPort()
		:	base(false)
		{
		}
		
		protected override void Initialize()
		{
		}
		
		/// <summary>
		/// Depends on no other services and so completes its service setup at once.
		/// </summary>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			InitializeServicesResponse();
		}
		
		/// <summary>
		/// Fails through DbC when the port is disposed; the two provided service types are answered
		/// by MainPort, and any other type goes to the base class.
		/// </summary>
		public override BrinoLin.Services.AbstractService.IAbstractServer GetService(System.Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
		{
			DbC.RequireNotDisposed(		this,
									IsDisposed
									);
			if (serviceName == typeof(IDeviceModelCommunicationServer))
			{
				// The client is cast with as, so a client lacking the interface reaches MainPort
				// as null; the server MainPort returns is passed straight back and not recorded
				// here.
				return MainPort.GetNonMergingDeviceModelParentCommunication(client as PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient)
				;
			}
			if (serviceName == typeof(ITransactionManagementServer))
			{
				// Same passing on as above, for transaction management.
				return MainPort.GetNonMergingTransactionParentCommunication(client as BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient)
				;
			}
			return base.GetService(
						serviceName
						,	client
						);
		}
		
		/// <summary>
		/// At position 0 it registers the port with MainPort and yields with resume point 1; when
		/// entered again at 1 the registration is skipped and the sequence finishes. A negative
		/// position means the context was never started, and a position above 1 means it already
		/// finished.
		/// </summary>
		private void Sequence_ActivatePort_Impl_72A257D2(SequenceContext context)
		{
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition == 0)
			{
				//This call can be intended to be asynchron inside, so we do not have to wait visibly to get results synchron.
			}
			if (context.ExecutionPosition == 1)
			{
			}
			else
			{
				if (context.ExecutionPosition > 1)
				{
					throw new ExecutionFinishedException();
				}
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				// Registers as a communication port, not as an online device model port, which
				// selects a different list in MainPort.
				MainPort.Sequence_AddCommunicationPort(
																 context.NewChild(
																						)
																 , this
																 );
				context.Yield();
				if (context.WaitForResponse(1))
				{
					return;
				}
				context.BreakAfterYield = true;
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[	SequenceImplementationFound
		]
		private void Sequence_ActivatePort_Proxy_72A257D2(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ActivatePort_Impl_72A257D2(	context
			);
		}
		protected internal override void Sequence_ActivatePort(SequenceContext context)
		{
			SequenceFunction func = new SequenceFunction(Sequence_ActivatePort_Proxy_72A257D2);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = func;
			object[] sequenceParameters = new object[0];
			CoRoutine.ExecuteSequence(	context
										,	sequenceParameters
										);
		}
	
		/// <summary>
		/// Same two-step order as the other dynamic ports: at 0 it waits for the domain to drain,
		/// resuming at 1; at 1 it removes the port, resuming at 2; at 2 it goes straight to the
		/// finish.
		/// </summary>
		private void Sequence_DeactivatePort_Impl_4E7FDFAD(SequenceContext context)
		{
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition == 0)
			{
				//This call can be intended to be asynchron inside, so we do not have to wait visibly to get results synchron.
			}
			if (context.ExecutionPosition != 2)
			{
				if (context.ExecutionPosition == 1)
				{
				}
				else
				{
					if (context.ExecutionPosition > 2)
					{
						throw new ExecutionFinishedException();
					}
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						System.Diagnostics.Debugger.Break();
					}
					Log.Debug(this, "Sequence_DeactivatePort", null);
					// Unregistering only after the domain is empty keeps requests still in flight
					// from losing their port.
					this.Sequence_WaitSequenceDomainEmpty(context.NewChild(), SequenceDomain);
					context.Yield();
					if (context.WaitForResponse(1))
					{
						return;
					}
					context.BreakAfterYield = true;
				}
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				// Mirrors the add done during activation.
				MainPort.Sequence_RemoveCommunicationPort(
																	context.NewChild(
																							)
																	, this
																	);
				context.Yield();
				if (context.WaitForResponse(2))
				{
					return;
				}
				context.BreakAfterYield = true;
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[	SequenceImplementationFound
		]
		private void Sequence_DeactivatePort_Proxy_4E7FDFAD(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_DeactivatePort_Impl_4E7FDFAD(	context
			);
		}
		/// <summary>
		/// A null context is replaced by a new one, while a disposed context throws, because a
		/// finished sequence cannot be run again on the same context.
		/// </summary>
		protected internal override void Sequence_DeactivatePort(SequenceContext context)
		{
			SequenceFunction func = new SequenceFunction(Sequence_DeactivatePort_Proxy_4E7FDFAD);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = func;
			// Deactivation takes no sequence parameters.
			object[] sequenceParameters = new object[0];
			CoRoutine.ExecuteSequence(	context
										,	sequenceParameters
										);
		}
	
	}
}
