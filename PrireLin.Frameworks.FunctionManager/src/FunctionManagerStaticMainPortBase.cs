/*
 * Main port of the function manager module. It owns one FunctionExecutionServer and one
 * FunctionManager, which subclasses customise through GetHooks, and it links them by events in
 * Initialize. During service setup it gets the host data, messaging, host function and progress
 * servers, initializes and activates the execution server, and subscribes to the module's activate
 * and deactivate requests. Activation runs a resumable sequence that subscribes to three host data
 * items. Deactivation runs another that unsubscribes, terminates running functions, waits until
 * the running count reaches zero, synchronizes with the application server and then deactivates
 * the module.
 */
using System;
using System.Diagnostics;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;

namespace PrireLin.Frameworks.FunctionManager
{
	public abstract partial class FunctionManagerStaticMainPortBase : BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules.MainPortBase
	{
		#region Constants

		/// <summary>
		/// Alias of the progress information server; it is requested as optional, so the module can
		/// run without it.
		/// </summary>
		public const string ProgressPortAlias = "HostProgress";
		public const string HostFunctionServerAlias = "HostFunctionExecution";

		/// <summary>
		/// Reference numbers tag each subscribed host data item, so published values can be matched
		/// to the item they belong to.
		/// </summary>
		private const int OnlineFunctionsEnabledReference = 1;
		private const int LanguageIdReference = 2;
		private const int UserCapabilitiesReference = 3;

		#endregion

		#region Member variables

		private FunctionManager _functionManager;
		private FunctionExecutionServer _functionExecutionServer;

		private BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer _hostInformationServer;
		BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer _messaging;

		/// <summary>
		/// Set from the subscribe response during activation, then passed to UnsubscribeRequest
		/// during deactivation; it stays -1 until activation completes.
		/// </summary>
		private int _subscriptionId = -1;

		#endregion

		#region Interface member variables

		/// <summary>
		/// Request identifier of the deactivation sequence while it waits for running functions to
		/// end, and -1 at all other times; the running-count handler resumes that sequence only
		/// when this is set.
		/// </summary>
		private int _waitAllFunctionsTerminatedSequenceIdentifier = -1;

		#endregion

		/// <summary>
		/// Called once in Initialize; the hooks it returns are given to the FunctionManager
		/// constructor.
		/// </summary>
		protected abstract IFunctionManagerHooks GetHooks();

		protected BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicDataObjectToplevelTreenode DatasetTreenode
		{
			get
			{
				return _functionManager.Dataset.DataObjectContainer.ToplevelTreenode;
			}
		}

		protected BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer Messaging
		{
			get
			{
				return _messaging;
			}
		}

		internal FunctionExecutionServer InternalFunctionExecutionServer
		{
			get
			{
				return _functionExecutionServer;
			}
		}

		/// <summary>
		/// Same instance as InternalFunctionExecutionServer, typed as the multi-client interface
		/// for subclasses.
		/// </summary>
		protected PrireLin.Services.Implementation.Application.UserInteraction.IFunctionExecutionMultiClientServer FunctionExecutionServer
		{
			get
			{
				return _functionExecutionServer;
			}
		}

		internal FunctionManager FunctionManager
		{
			get
			{
				return _functionManager;
			}
		}

		///////////////////////////////////////////////////////////////////////////////////////////////////
		/// Interface implementations

		#region MainPortBase


		protected override void Initialize()
		{
			// The server has to exist first because the FunctionManager constructor takes it.
			_functionExecutionServer = new FunctionExecutionServer();
			_functionManager = new FunctionManager(ModuleName, GetHooks(), _functionExecutionServer, ModuleConfig);
			// Start and stop notifications from the server are forwarded to the manager, and
			// changes in the running count go to the handler that can resume deactivation.
			_functionExecutionServer.FunctionStartedEvent += new FunctionExecutionServer.FunctionStartedStoppedDelegate(_functionManager.FunctionStarted);
			_functionExecutionServer.FunctionStoppedEvent += new FunctionExecutionServer.FunctionStartedStoppedDelegate(_functionManager.FunctionStopped);
			_functionExecutionServer.RunningFunctionsCountChangedEvent += new FunctionExecutionServer.RunningFunctionsCountChangedDelegate(_functionExecutionServer_RunningFunctionsChangedEvent);
		}

		protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
		{
			// The handlers are attached before InitializeServicesResponse, so an activate or
			// deactivate request after initialization reaches them.
			StatemachineContribution.ModuleActivateRequest += new BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.StateChangeRequestDelegate(StatemachineContribution_ModuleActivateRequest);
			StatemachineContribution.ModuleDeactivateRequest += new BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.StateChangeRequestDelegate(StatemachineContribution_ModuleDeactivateRequest);

			_hostInformationServer = requiredServices.GetService("HostData", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer)) as BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer;
			// Messaging is requested with the same true argument as the optional progress server
			// below, whereas HostData and the host function server are requested without it.
			_messaging = requiredServices.GetService("Messaging", typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer), true) as BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer;

			// Runs after the FunctionManager exists, because it passes in the manager's dataset
			// container and the manager itself.
			_functionExecutionServer.Initialize(	_functionManager.Dataset.Container, 
													_functionManager, 
													ApplicationServer, 
													requiredServices.GetService(HostFunctionServerAlias, typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer)) as BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer,
														// we don't require the progress dialog being available
													requiredServices.GetService(ProgressPortAlias, typeof(BrinoLin.Services.Application.UserInteraction.ProgressInformationService.IProgressInformationServer), true) as BrinoLin.Services.Application.UserInteraction.ProgressInformationService.IProgressInformationServer,
													ModuleName,
													SequenceDomain);

			// The server is activated before initialization is reported complete, so it is ready
			// by the time any activation request runs.
			_functionExecutionServer.Activate();

			InitializeServicesResponse();
		}

		public override BrinoLin.Services.AbstractService.IAbstractClient GetServiceClient(string portAliasName, System.Type requestedService)
		{
			// Provides client objects for the services this port asks for, matched by alias and
			// service type together; a matching alias with another type falls through to the base.
			if (portAliasName == HostFunctionServerAlias && requestedService == typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))
				return _functionExecutionServer.GetClient();
			else if (portAliasName == ProgressPortAlias && requestedService == typeof(BrinoLin.Services.Application.UserInteraction.ProgressInformationService.IProgressInformationServer))
				return new BrinoLin.Services.Implementation.Clients.Application.UserInteraction.ProgressInformationService.ProgressInformationClient();
			else if(portAliasName == "Messaging" && requestedService == typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer))
				return new MessagingClient();
			else if(portAliasName == "HostData" && requestedService == typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))
			{
				BaseSubscriptionClient client = new BaseSubscriptionClient();
				// Host data publications for the subscribed references are delivered to
				// baseSubscriptionClient_Published.
				client.Published += new BaseSubscriptionClient.PublishedEventHandler(baseSubscriptionClient_Published);
				return client;
			}
			else
				return base.GetServiceClient(portAliasName, requestedService);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if(disposing)
			{
				// The server is deactivated before it is disposed, and the manager is disposed
				// after it.
				_functionExecutionServer.Deactivate();
				_functionExecutionServer.Dispose();
				_functionManager.Dispose();
			}
		}

		#endregion

		#region Sequences

		private void StatemachineContribution_ModuleActivateRequest(int RequestId)
		{
			Sequence_SubscribeMenuData(new SequenceContext(SequenceDomain), RequestId);
		}

		/// <summary>
		/// Resumable body of the activation sequence, with ExecutionPosition selecting where it
		/// continues. At 0 it sends the subscribe request and suspends at 1, pushing response then
		/// dataReferences. At 1 those are popped in reverse order, the response is checked, and the
		/// subscription id is stored. Any position above 1 throws.
		/// </summary>
		private void Sequence_SubscribeMenuData_Impl_B4371CC8(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId)
		{
			BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse response = default(BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse);
			if( context.ExecutionPosition < 0 )
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

			BrinoLin.Services.Application.DataAccess.DataReference[] dataReferences;
			if(context.ExecutionPosition != 0)
			{
				dataReferences = ((BrinoLin.Services.Application.DataAccess.DataReference[]) context.PopObject());
				response = ((BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse) context.PopObject());
			}

			if(context.ExecutionPosition != 1)
			{
				if(context.ExecutionPosition > 1)
				{
					throw new ExecutionFinishedException();
				}

				if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}

				// Three host items are subscribed: whether online functions are enabled, the
				// language id and the user capabilities, tagged 1, 2 and 3.
				dataReferences = new BrinoLin.Services.Application.DataAccess.DataReference[]
					{
						new BrinoLin.Services.Application.DataAccess.DataReference(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("DeviceFunctionsInformation.OnlineFunctionsEnabled"), OnlineFunctionsEnabledReference),
						new BrinoLin.Services.Application.DataAccess.DataReference(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("LanguageInformation.LanguageId"), LanguageIdReference),
						new BrinoLin.Services.Application.DataAccess.DataReference(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("UserInformation.UserCapabilities"), UserCapabilitiesReference),
					};
				_hostInformationServer.SubscribeRequest(context.RequestIdentifier, dataReferences);

				context.Yield();
				// True means the sequence is suspended; locals and requestId are saved, and the
				// call returns so the sequence re-enters at position 1 when the response arrives.
				// False continues inline with BreakAfterYield set.
				if(context.WaitForResponse(1))
				{
					context.PushObject(response);
					context.PushObject(dataReferences);
					context.SequenceParameters[0] = requestId;
					return ;
				}
				context.BreakAfterYield = true;
			}
			if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}

			DbC.AssertResponseSuccess(this, context, "SubscribeRequest failed");
			response = context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData.SubscribeResponse;
			// The id is kept so the deactivation sequence can unsubscribe the same subscription.
			_subscriptionId = response.SubscriptionId;

			// Activation is only reported successful after the subscription has succeeded; a
			// failed response stops at the assertion above.
			StatemachineContribution.ModuleActivateResponse(requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException.Success);
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
			return ;
		}

		[SequenceImplementationFound]
		private void Sequence_SubscribeMenuData_Proxy_B4371CC8(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_SubscribeMenuData_Impl_B4371CC8(context, (System.Int32)parameters[0]);
			return ;
		}

		/// <summary>
		/// Starts the activation sequence: a null context is replaced by a new one, a disposed
		/// context is rejected, and requestId is passed as the sequence's only parameter, which the
		/// proxy reads back on every resume.
		/// </summary>
		private void Sequence_SubscribeMenuData(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_SubscribeMenuData_Proxy_B4371CC8);
			if(context == null)
			{
				context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
			}

			if(context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[] {requestId});
		}

		private void StatemachineContribution_ModuleDeactivateRequest(int RequestId)
		{
			// Deactivation runs in the shutdown sequence domain, not the normal domain used for
			// activation.
			Sequence_ModuleDeactivateRequest(new SequenceContext(SequenceDomainShutdown), RequestId);
		}

		/// <summary>
		/// Resumable body of the deactivation sequence. Position 0 unsubscribes and waits at 1.
		/// Position 1 checks the result, terminates functions and, if any are still running, waits
		/// at 2. Position 2 logs, and positions 1 and 2 then synchronize and wait at 3. Position 3
		/// deactivates. Example: with no running functions after termination, a resume at 1 goes
		/// straight on to synchronize and suspends at 3.
		/// </summary>
		private void Sequence_ModuleDeactivateRequest_Impl_7FA6102A(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId)
		{
			if( context.ExecutionPosition < 0 )
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

			int position = context.ExecutionPosition;
			if(position > 3)
			{
				throw new ExecutionFinishedException();
			}

			// Re-entering at 2 means the running-functions wait has happened, which decides
			// whether the wait-finished message below is logged.
			bool waitedForRunningFunctions = position == 2;

			if(position < 2)
			{
				if(position != 1)
				{
					if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						System.Diagnostics.Debugger.Break();
					}

					_hostInformationServer.UnsubscribeRequest(context.RequestIdentifier, _subscriptionId);

					context.Yield();
					if(context.WaitForResponse(1))
					{
						context.SequenceParameters[0] = requestId;
						return ;
					}
					context.BreakAfterYield = true;
				}

				if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}

				DbC.AssertResponseSuccess(this, context, "UnsubscribeRequest failed");

				_functionExecutionServer.TerminateAllRunningFunctions();

				// The running count is checked after termination because some functions may not
				// stop at once; the request identifier is stored for the running-count handler to
				// resume this sequence at position 2.
				if(_functionExecutionServer.RunningFunctions.Length > 0)
				{
					Log.Debug(this, "There are running functions. Wait for them to terminate.");
					_waitAllFunctionsTerminatedSequenceIdentifier = context.RequestIdentifier;
					context.Yield();
					if(context.WaitForResponse(2))
					{
						context.SequenceParameters[0] = requestId;
						return ;
					}
					context.BreakAfterYield = true;
					// Covers the case where the wait completes inline, so the log step below still
					// runs without re-entry.
					waitedForRunningFunctions = true;
				}
			}

			if(position < 3)
			{
				if(waitedForRunningFunctions)
				{
					if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						System.Diagnostics.Debugger.Break();
					}

					Log.Debug(this, "No more running functions.");
				}

				// Synchronizing with the application server is the last step before deactivation,
				// whether or not a wait for functions took place.
				ApplicationServer.SynchronizeRequest(context.RequestIdentifier, ModuleName);
				context.Yield();
				if(context.WaitForResponse(3))
				{
					context.SequenceParameters[0] = requestId;
					return ;
				}
				context.BreakAfterYield = true;
			}

			if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}

			// Runs after all three awaited steps, so the subscription is gone and no functions are
			// running when the module deactivates.
			DeactivateWhenNoRunningCoRoutines(requestId);
			context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
			return ;
		}

		[SequenceImplementationFound]
		private void Sequence_ModuleDeactivateRequest_Proxy_7FA6102A(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ModuleDeactivateRequest_Impl_7FA6102A(context, (System.Int32)parameters[0]);
			return ;
		}

		/// <summary>
		/// Starts the deactivation sequence in the same way as the activation starter, passing
		/// requestId as its single parameter.
		/// </summary>
		private void Sequence_ModuleDeactivateRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ModuleDeactivateRequest_Proxy_7FA6102A);
			if(context == null)
			{
				context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
			}

			if(context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[] {requestId});
		}

		#endregion

		/// <summary>
		/// When the count reaches zero while the deactivation sequence is waiting, that sequence is
		/// continued and the stored identifier is cleared, so later zero counts continue nothing.
		/// </summary>
		private void _functionExecutionServer_RunningFunctionsChangedEvent(uint count)
		{
			if(count == 0 && _waitAllFunctionsTerminatedSequenceIdentifier != -1)
			{
				CoRoutine.ContinueSequence(_waitAllFunctionsTerminatedSequenceIdentifier);
				_waitAllFunctionsTerminatedSequenceIdentifier = -1;
			}
		}
	}
}
