/*
 * Serves base subscriptions and data access over the top-level tree node of MainPort's online
 * device model, and registers itself with MainPort while active. Each GetService call for one of
 * the two provided services builds a new server on that tree node, binds the caller as its client
 * and records it in _servers, and Dispose later disposes every recorded server once. Activation
 * and deactivation run as resumable sequences. Activation adds this port to MainPort. Deactivation
 * first waits until this port's sequence domain is empty and only then removes the port, so no
 * running sequence loses its port halfway through.
 */
using System;
using System.Collections;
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
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
namespace PrireLin.Frameworks.BaseModules //f+
{
	[
	 	ProvidedService(typeof(IBaseSubscriptionServer), typeof(IBaseSubscriptionClient))
	, 	ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))
	]
	public class DirectOnlineDeviceModelPort : DeviceModelDynamicPortBase
	{
		
		#region Member Initialization
		
		/// <summary>
		/// Holds every server handed out by GetService so that Dispose can release them; entries
		/// are only added, one per call, and never removed.
		/// </summary>
		private readonly ArrayList _servers = new ArrayList();
		
		#endregion
		
		#region Frame Work and Class initialization, destruction
	
		public DirectOnlineDeviceModelPort()
		:	base(false)
		{
		}
		
		/// <summary>
		/// The _disposed flag makes a second call skip the servers, while base.Dispose still runs
		/// on every call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !_disposed)
			{
				Log.Debug(this, "Dispose", null);
				// The foreach casts each stored entry to IDisposable, which works for both server
				// types added in GetService.
				foreach (IDisposable serverBase in _servers)
				{
					serverBase.Dispose();
				}
				_disposed = true;
			}
			base.Dispose(disposing);
		}
		#endregion
	
		protected override void Initialize()
		{
		}
		
		/// <summary>
		/// Requires no other services, so it reports completion at once.
		/// </summary>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			InitializeServicesResponse();
		}
		
		/// <summary>
		/// Throws through DbC once the port is disposed; otherwise a new server is built for each
		/// call, even when the same client asks again.
		/// </summary>
		public override BrinoLin.Services.AbstractService.IAbstractServer GetService(System.Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
		{
			DbC.RequireNotDisposed(		this,
									IsDisposed
									);
			if (serviceName == typeof(IBaseSubscriptionServer))
			{
				SubscriptionServer result = new SubscriptionServer(
																MainPort.OnlineDeviceModel.ToplevelTreenode
																, null
																);
				// The as cast yields null when the client does not implement the matching client
				// interface, and that null is what gets bound.
				result.SetClient(
									client as IBaseSubscriptionClient
									);
				_servers.Add(
							result
							);
				return result;
			}
			if (serviceName == typeof(IDataAccessServer))
			{
				DataAccessServer result = new DataAccessServer(
																null
																, MainPort.OnlineDeviceModel.ToplevelTreenode
																, false
																, null
																);
				result.SetClient(
								client as IDataAccessClient
								);
				_servers.Add(
							result
							);
				return result;
			}
			// Service types other than the two provided here are left to the base class.
			return base.GetService(
						serviceName
						,	client
						);
		}
	
		/// <summary>
		/// Resumable body: ExecutionPosition records how far the sequence got. At 0 it asks
		/// MainPort to add this port and yields; if WaitForResponse(1) reports the child still
		/// pending, the method returns and is entered again later at position 1, where the add is
		/// skipped and the sequence finishes.
		/// </summary>
		private void Sequence_ActivatePort_Impl_4B259CD8(SequenceContext context)
		{
			// A negative position means ExecuteSequence has not started this context yet.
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
				// A position above 1 means this one-step sequence has already finished, so
				// entering it again is an error.
				if (context.ExecutionPosition > 1)
				{
					throw new ExecutionFinishedException();
				}
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				MainPort.Sequence_AddOnlineDeviceModelPort(
																 context.NewChild(
																						)
																 , this
																 );
				context.Yield();
				// Position 1 is recorded as the resume point for the add.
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
		/// <summary>
		/// The sequence framework calls this method through the delegate set up in
		/// Sequence_ActivatePort.
		/// </summary>
		[	SequenceImplementationFound
		]
		private void Sequence_ActivatePort_Proxy_4B259CD8(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ActivatePort_Impl_4B259CD8(	context
			);
		}
		/// <summary>
		/// Entry point: a null context is replaced by a new one, but a disposed one is rejected, so
		/// each context runs this sequence once.
		/// </summary>
		protected internal override void Sequence_ActivatePort(SequenceContext context)
		{
			SequenceFunction func = new SequenceFunction(Sequence_ActivatePort_Proxy_4B259CD8);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = func;
			// The sequence takes no parameters, so an empty array is passed.
			object[] sequenceParameters = new object[0];
			CoRoutine.ExecuteSequence(	context
										,	sequenceParameters
										);
		}
		
		/// <summary>
		/// Two-step version of the same pattern. At 0 it waits for the sequence domain to drain and
		/// yields with resume point 1. At 1 it skips the wait, asks MainPort to remove the port and
		/// yields with resume point 2. At 2 both steps are skipped and the sequence finishes, and
		/// above 2 it throws.
		/// </summary>
		private void Sequence_DeactivatePort_Impl_3193A012(SequenceContext context)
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
					Log.Debug(this, "WaitSequenceDomainEmpty", null);
					// Waiting first keeps the port registered until every sequence still running
					// in its domain has ended.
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
				// Removal is reached either straight after the wait, if the wait did not suspend,
				// or on re-entry at position 1.
				MainPort.Sequence_RemoveOnlineDeviceModelPort(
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
		private void Sequence_DeactivatePort_Proxy_3193A012(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_DeactivatePort_Impl_3193A012(	context
			);
		}
		protected internal override void Sequence_DeactivatePort(SequenceContext context)
		{
			SequenceFunction func = new SequenceFunction(Sequence_DeactivatePort_Proxy_3193A012);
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
	
	}
}
