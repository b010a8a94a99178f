/*
 * Offers one function, DumpMonitoredParameters, through a function execution server. When it runs,
 * it writes the main port's monitored parameters to the log and shows them in an OK-only dialog
 * through the required messaging server. Initialize builds the server and registers the function,
 * and InitializeServicesRequest must store the messaging server before the function is started.
 * The function runs as a coroutine sequence: the Impl method saves its locals on the context stack
 * when WaitForResponse asks it to suspend, restores them when resumed, and finally reports success
 * to the function execution server.
 */
using System;
using System.Text;
using System.Diagnostics;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;

using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService
{
	/// <summary>
	/// Declares that this port provides the function execution server and client and needs a
	/// messaging server under the alias "Messaging", the same name InitializeServicesRequest and
	/// GetServiceClient use for the lookup.
	/// </summary>
	[ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
	[RequiredService("Messaging", typeof(IMessagingServer))]
	public class DebugSupportPort : DynamicPortBase
	{
		///////////////////////////////////////////////////////////    
		/// <summary>
		/// The FunctionExecutionServer
		/// </summary>
		private FunctionExecutionServer _functionExecutionServer;

		/// <summary>
		/// Set in InitializeServicesRequest and used by the dump sequence to show its dialog, so
		/// services must be initialized before the function is started.
		/// </summary>
		private IMessagingServer _messagingServer;

		#region CTOR
		#region generated CTOR
		/// <summary>
		/// 
		/// </summary>
		public DebugSupportPort() : base(false)
		{
		}
		#endregion generated CTOR

		#endregion CTOR

		/// <summary>
		/// Creates the server on the port's sequence domain and registers DumpMonitoredParameters
		/// with CancelFunction as its cancel handler; GetService and Dispose both use
		/// _functionExecutionServer, so this must run before them.
		/// </summary>
		protected override void Initialize()
		{
			_functionExecutionServer = new FunctionExecutionServer(base.SequenceDomain);
			FunctionDescriptor functionDescriptor = 
				new FunctionDescriptor("DumpMonitoredParameters", 
					new FunctionDescriptor.StartFunctionDelegate(DumpMonitoredParameters),
					new FunctionDescriptor.CancelFunctionDelegate(CancelFunction));

			_functionExecutionServer.AddFunctionDescriptor(functionDescriptor);
		}

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// The alias must match the RequiredService attribute; a missing or wrongly typed
			// service becomes null through the as cast and fails the assertion.
			_messagingServer = requiredServices.GetService("Messaging", typeof(IMessagingServer)) as IMessagingServer;
			DbC.Assert(this, _messagingServer!=null, "Didn't get messaging server");

			// Responds only after the messaging server has been stored.
			base.InitializeServicesResponse();
		}
		#region GetService implementation
		/// <summary>
		/// Provides the requested server instance, Is called when a client component calls the GetServer() method of its ServerHandle.
		/// </summary>
		/// <param name="serviceName"> Name of requested service. The name has to be the same as the name of the service in the ServerDescription that belongs to the server. </param>
		/// <param name="client"> Client instance of the client component that requests the server. This distinction may be used by a port implementation to dynamically choose the server instance matching the clients wishes. </param>
		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			// Each request rebinds the single server instance to the requesting client, and a
			// client that is not an IFunctionExecutionClient is passed in as null.
			if (serviceName == typeof(IFunctionExecutionServer))
			{
				_functionExecutionServer.SetClient(client as BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient);
				return _functionExecutionServer;
			}
			else
				return base.GetService(serviceName, client);
		}

		/// <summary>
		/// Provides a client to another port it is connected to.
		/// </summary>
		public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
		{
			// Only the "Messaging" alias paired with IMessagingServer gets a new MessagingClient;
			// every other pairing falls back to the base port.
			if (portAliasName == "Messaging" && requestedService == typeof(IMessagingServer))
				return new MessagingClient();
			else
				return base.GetServiceClient (portAliasName, requestedService);
		}
		#endregion

		/// <summary>
		/// Disposes the base first, then the server created in Initialize, which is disposed only
		/// on an explicit dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				_functionExecutionServer.Dispose();
			}
		}

		private bool CancelFunction(object reference)
		{
			// All functions will finish quickly, so that it doesn't make sense to cancel them.
			return false;
		}

		/// <summary>
		/// Starts the sequence in a fresh context on this port's sequence domain and returns null
		/// at once; the outcome is reported later through FunctionExecutionFinishedNotification at
		/// the sequence's end.
		/// </summary>
		private object DumpMonitoredParameters(FunctionInstanceHandle handle, FunctionParameters parameters)
		{
			Sequence_DumpMonitoredParameters(new SequenceContext(SequenceDomain), handle);
			return null;
		}

		/// <summary>
		/// Execution position 0 runs the dump and shows the dialog, position 1 is the resume point
		/// after a suspension, a negative position means the sequence was never started, and
		/// anything above 1 means it has already ended.
		/// </summary>
		private void Sequence_DumpMonitoredParameters_Impl(SequenceContext context, FunctionInstanceHandle fnHandle)
		{
			PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] monitoredParameters = null;
			StringBuilder stringBuilder = null;
			PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription monitoredParameter = null;
			PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription cyclicalPrimaryParameter = null;
			PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] parameters = null;
			int parametersIndex = 0;
			PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[] cyclicalSecondaryParameters = null;
			int cyclicalSecondaryParametersIndex = 0;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			#region Restore state if resuming
			// Pops in the exact reverse of the push order further down, so changing one list
			// without the other assigns the wrong locals or fails the casts.
			if (context.ExecutionPosition != 0)
			{
				cyclicalSecondaryParametersIndex = (int)context.PopObject();
				cyclicalSecondaryParameters = (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[])context.PopObject();
				parametersIndex = (int)context.PopObject();
				parameters = (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[])context.PopObject();
				cyclicalPrimaryParameter = (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription)context.PopObject();
				monitoredParameter = (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription)context.PopObject();
				stringBuilder = (StringBuilder)context.PopObject();
				monitoredParameters = (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterDescription[])context.PopObject();
			}
			#endregion Restore state if resuming

			// Position 0 enters this block, and position 1 skips straight to the completion step.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();

				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();


				// DebugGetMonitoredParameters is only available on
				// DeviceModelCommStaticMainPortBase, so the main port must be of that type.
				DbC.Require(this, this.MainPort is DeviceModelCommStaticMainPortBase, "Invalid StaticMainPort");

				monitoredParameters = (MainPort as DeviceModelCommStaticMainPortBase).DebugGetMonitoredParameters();

				// NOTE: this function will require run-time localization
				stringBuilder = new StringBuilder();
				stringBuilder.AppendLine("Currently monitored parameters:");
				stringBuilder.AppendLine("");
				
				#region Default refresh type
				stringBuilder.AppendLine("Default refresh type:");
				// Two passes over the same array split the list: entries whose Context does not
				// contain "RefreshType" go under the default heading, and the rest go under other
				// refresh types, each as "· name [context]".
				parameters = monitoredParameters;
				for (parametersIndex = 0; parametersIndex < parameters.Length; parametersIndex++)
				{
					monitoredParameter = parameters[parametersIndex];
					if (monitoredParameter.Context.Contains("RefreshType") == false) // this is the default refresh type
					{
						stringBuilder.AppendFormat("· {0} [{1}]", monitoredParameter.DeviceParameterName, monitoredParameter.Context);
						stringBuilder.AppendLine();
					}
				}
				stringBuilder.AppendLine("");
				#endregion Default refresh type

				#region Other refresh types
				stringBuilder.AppendLine("Other refresh types:");
				cyclicalSecondaryParameters = monitoredParameters;
				for (cyclicalSecondaryParametersIndex = 0; cyclicalSecondaryParametersIndex < cyclicalSecondaryParameters.Length; cyclicalSecondaryParametersIndex++)
				{
					cyclicalPrimaryParameter = cyclicalSecondaryParameters[cyclicalSecondaryParametersIndex];
					if (cyclicalPrimaryParameter.Context.Contains("RefreshType")) // the refresh type which is not the default
					{
						stringBuilder.AppendFormat("· {0} [{1}]", cyclicalPrimaryParameter.DeviceParameterName, cyclicalPrimaryParameter.Context);
						stringBuilder.AppendLine();
					}
				}
				#endregion Other refresh types

				// The same text is logged and then used as the dialog body, and the request is
				// tagged with the context's RequestIdentifier.
				Log.Info(this, stringBuilder.ToString());

				// NOTE: this function will require run-time localization
				_messagingServer.ShowInputDialogRequest(
					context.RequestIdentifier,
					new LocalizedStringValue(new UnlocalizedString("Currently monitored parameters", new object [] {})),
					new LocalizedStringValue(new UnlocalizedString(stringBuilder.ToString(), new object [] {})),
					InputDialogIcon.None,
					InputDialogButtons.OKButton,
					InputDialogButton.OKButton);

				context.Yield();
				// When WaitForResponse(1) returns true, the sequence suspends: every local is
				// pushed in a fixed order and the handle is put back into SequenceParameters so
				// the proxy can pass it to Impl again on resume.
				if (context.WaitForResponse(1))
				{
					context.PushObject(monitoredParameters);
					context.PushObject(stringBuilder);
					context.PushObject(monitoredParameter);
					context.PushObject(cyclicalPrimaryParameter);
					context.PushObject(parameters);
					context.PushObject(parametersIndex);
					context.PushObject(cyclicalSecondaryParameters);
					context.PushObject(cyclicalSecondaryParametersIndex);
					context.SequenceParameters[0] = fnHandle;
					return;
				}
				// Reached when no suspension is needed, so execution falls through to the
				// completion step.
				context.BreakAfterYield = true;
			}

			if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();


			// Reports success for this function instance and resets the context's state, which
			// ends the coroutine.
			_functionExecutionServer.FunctionExecutionFinishedNotification(fnHandle, CoDIAException.Success, null);
			context.ExecutionState = SequenceContext.SequenceExecutionState.NoSequenceRunning;
			return;
		}

		/// <summary>
		/// Coroutine entry point: it takes the handle from the first sequence parameter, which both
		/// the initial call and a suspended run store there.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_DumpMonitoredParameters_Proxy(SequenceContext context)
		{
			object[] seqParams = context.SequenceParameters;
			Sequence_DumpMonitoredParameters_Impl(context, (FunctionInstanceHandle)seqParams[0]);
		}

		/// <summary>
		/// Binds the proxy as this context's sequence function and runs it with the handle as the
		/// only parameter; a null context is replaced by a new one, and a disposed context is
		/// rejected because its run has already finished.
		/// </summary>
		private void Sequence_DumpMonitoredParameters(SequenceContext context, FunctionInstanceHandle fnHandle)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DumpMonitoredParameters_Proxy);

			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() == true )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] parameter = new object[] {fnHandle};
			CoRoutine.ExecuteSequence(context, parameter);
		}
	}
}
