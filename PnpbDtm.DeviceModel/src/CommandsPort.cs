/*
 * Exposes two device functions, Restart and RestartWithDefaults, through the function execution
 * server and runs each one as a resumable sequence. A call starts a sequence that first asks the
 * user to confirm in a warning dialog. On Yes, that sequence runs the shared ExecuteCommand
 * sequence as a child, which waits for the device to be online, writes a command code into
 * Session.Dap.Command, and then shows a success or error dialog. Each sequence is a state machine
 * keyed by context.ExecutionPosition: a step that must wait saves its local state and parameters
 * on the context and returns, and on re-entry that state is popped and the matching branch runs.
 * The outcome reaches the caller through FunctionExecutionFinishedNotification on the same handle,
 * not through the handler's return value.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using static BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService.MessagingClientData;
using PrireLin.Frameworks.BaseModules;
using PnpbDtm.DeviceModel.Structure;

namespace PnpbDtm.DeviceModel
{
	[ProvidedService(typeof(IFunctionExecutionServer),
		typeof(IFunctionExecutionClient))]
	public class CommandsPort : OnlineFunctionExecutionPortBase
	{
		/// <summary>
		/// Hands a new SystemOnlineSession to the base class as the session container, which the
		/// Session property reads back later.
		/// </summary>
		public CommandsPort() : base(false, true, new Structure.SystemOnlineSession())
		{
		}
		/// <summary>
		/// Gets typed SessionDataObjectContainer
		/// </summary>
		private Structure.SystemOnlineSession Session
		{
			// The as-cast yields null rather than throwing if the container is not a
			// SystemOnlineSession.
			get { return SessionDataObjectContainer as Structure.SystemOnlineSession; }
		}
		/// <summary>
		/// Communication port initialization logic.
		/// </summary>
		protected override void Initialize()
		{
			// Registers each function under a name with its start handler and the shared cancel
			// handler. The string is the name the function is registered under, so changing it
			// changes how the function is addressed.
			FunctionExecutionServer.AddFunctionDescriptor(
				new PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService.FunctionDescriptor(
					"Restart", Restart, CancelFunction));
			FunctionExecutionServer.AddFunctionDescriptor(
				new PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService.FunctionDescriptor(
					"RestartWithDefaults", RestartWithDefaults, CancelFunction));
		}
		/// <summary>
		/// Service initialization logic.
		/// </summary>
		/// <param name="requiredServices">The required services.</param>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// Answers the service request at once, without reading or requesting anything from
			// requiredServices.
			InitializeServicesResponse();
		}
		/// <summary>
		/// ActivateOnlinePort Sequence
		/// </summary>
		/// <param name="context">The SequenceContext</param>
		private void Sequence_ActivateOnlinePort_Impl_84EB4B29(SequenceContext context)
		{
			// Single-step sequence: only position 0 is valid, so a context resumed past 0 throws.
			// The sequence only moves from Running to Finished and touches no device data.
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
			// Breaks into an attached debugger when ProcessAtomaticBreak returns true for this
			// context; the same check is repeated before each step below.
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		/// <summary>
		/// Adapter with the SequenceFunction signature that the coroutine calls; this sequence
		/// takes no parameters.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_ActivateOnlinePort_Proxy_84EB4B29(SequenceContext context)
		{
			object[] parameterArray = context.SequenceParameters;
			Sequence_ActivateOnlinePort_Impl_84EB4B29(context);
		}
		protected override void Sequence_ActivateOnlinePort(SequenceContext context)
		{
			// Start pattern shared by every sequence here: a null context is replaced by a new
			// one, a disposed one is rejected, the proxy is attached as the function to run, and
			// CoRoutine.ExecuteSequence runs it with the parameter array.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ActivateOnlinePort_Proxy_84EB4B29);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] sequenceParameters = new object[] { };
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
		/// <summary>
		/// DeactivateOnlinePort Sequence
		/// </summary>
		/// <param name="context">The SequenceContext</param>
		private void Sequence_DeactivateOnlinePort_Impl_3A79BF86(SequenceContext context)
		{
			// Same single-step pattern as ActivateOnlinePort: position 0 only, no device access.
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[SequenceImplementationFound]
		private void Sequence_DeactivateOnlinePort_Proxy_3A79BF86(SequenceContext context)
		{
			object[] parameterArray = context.SequenceParameters;
			Sequence_DeactivateOnlinePort_Impl_3A79BF86(context);
		}
		protected override void Sequence_DeactivateOnlinePort(SequenceContext context)
		{
			// Same start pattern as ActivateOnlinePort, with an empty parameter array.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DeactivateOnlinePort_Proxy_3A79BF86);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] sequenceParameters = new object[] { };
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
		/// <summary>
		/// FunctionExecutionClient notification to execute the 'Restart' function
		/// </summary>
		/// <param name="handle">FunctionInstanceHandle</param>
		/// <param name="parameters">FunctionParameters containing function input values</param>
		/// <returns>
		/// - expected return: value type is undefined
		/// </returns>
		private object Restart(FunctionInstanceHandle handle, FunctionParameters parameters)
		{
			// Starts the sequence in a new context on SequenceDomain and returns null at once;
			// parameters is not read. The function's result is reported later on handle, either by
			// the sequence when the user declines or by the ExecuteCommand child.
			Sequence_Restart(new SequenceContext(SequenceDomain), handle);
			return null;
		}
		/// <summary>
		/// FunctionExecutionClient notification to execute the 'RestartWithDefaults' function
		/// </summary>
		/// <param name="handle">FunctionInstanceHandle</param>
		/// <param name="parameters">FunctionParameters containing function input values</param>
		/// <returns>
		/// - expected return: value type is undefined
		/// </returns>
		private object RestartWithDefaults(FunctionInstanceHandle handle, FunctionParameters parameters)
		{
			// Same as Restart, except that the sequence it starts sends the factory-reset command.
			Sequence_RestartWithDefaults(new SequenceContext(SequenceDomain), handle);
			return null;
		}
		private bool CancelFunction(object reference)
		{
			// Passes the cancel request to the base class and returns its answer unchanged.
			return CancelFunctionExecution(reference);
		}
		/// <summary>
		/// Saves the sequence state so that execution resumes once the pending response arrives.
		/// </summary>
		/// <param name="context">The SequenceContext</param>
		/// <param name="state">The local state to keep</param>
		/// <param name="parameters">The sequence parameters to keep</param>
		private static void SuspendSequence(SequenceContext context, object state, params object[] parameters)
		{
			// Pushes the local state that the next re-entry pops, then overwrites
			// SequenceParameters in place from index 0. Parameters must therefore come in the
			// starter's order and be no more than its array holds: one (handle) for Restart, two
			// (handle, commandValue) for ExecuteCommand.
			context.PushObject(state);
			object[] sequenceParameters = context.SequenceParameters;
			for (int index = 0; index < parameters.Length; index++) sequenceParameters[index] = parameters[index];
		}
		/// <summary>
		/// Restart Sequence
		/// </summary>
		/// <param name="context">The SequenceContext</param>
		/// <param name="handle">The FunctionInstanceHandle</param>
		private void Sequence_Restart_Impl_FD3EF39B(SequenceContext context, FunctionInstanceHandle handle)
		{
			// Local that must survive a suspension. SuspendSequence pushes it and every re-entry
			// pops it, so position 0 is the only entry that does not pop.
			ShowInputDialogResponse confirmationResponse = default(ShowInputDialogResponse);
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0) confirmationResponse = (ShowInputDialogResponse)context.PopObject();
			// Resume point: 0 on first entry, otherwise the number given to the WaitForResponse
			// call that suspended the sequence. A value above 2 means the sequence has already run
			// to its end.
			int executionPosition = context.ExecutionPosition;
			if (executionPosition > 2) throw new ExecutionFinishedException();
			if (executionPosition == 0)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// Asks for confirmation with Yes and No buttons, No as the default, tagged with
				// context.RequestIdentifier.
				MainPort.MessagingServer.ShowInputDialogRequest(context.RequestIdentifier, new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "COMMAND_RESTART_WARNING_TITLE", "ffc9cc71-6380-4487-8f03-a0eaf5eef4da", "Possible communication loss","Warning shown before Restart command is executed"), new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "COMMAND_RESTART_WARNING", "89abf857-3e81-4f23-aecc-27b136a867c7", "Are you sure you want to restart the device? This will interrupt all communication to PA devices below this device!","Warning shown before Restart command is executed"), InputDialogIcon.Warning, InputDialogButtons.YesNo, InputDialogButton.No);
				context.Yield();
				// If the answer is still pending, the state is saved and the method returns, to be
				// re-entered at position 1. Otherwise BreakAfterYield is set and execution falls
				// straight into the position 1 branch below.
				if (context.WaitForResponse(1))
				{
					SuspendSequence(context, confirmationResponse, handle);
					return;
				}
				context.BreakAfterYield = true;
				executionPosition = 1;
			}
			if (executionPosition == 1)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.AssertResponseType(this, context, typeof(ShowInputDialogResponse));
				confirmationResponse = context.ExecutionResult.Result as ShowInputDialogResponse;
				// A failed dialog request or any button other than Yes finishes the function with
				// a User cancelled exception, and no command is ever sent.
				if (!confirmationResponse.IsSuccessful() || confirmationResponse.MessageBoxButton != InputDialogButton.Yes)
				{
					FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, new CoDIAException("User cancelled"), null);
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
				// Runs ExecuteCommand in a child context on the same handle. That child reports
				// the function's final result, so this sequence only marks itself finished once
				// the child is done.
				Sequence_ExecuteCommand(context.NewChild(), handle, ECommand.COMMAND_RESTART);
				context.Yield();
				if (context.WaitForResponse(2))
				{
					SuspendSequence(context, confirmationResponse, handle);
					return;
				}
				context.BreakAfterYield = true;
			}
			// Position 2: the child has completed, and no separate notification is sent from here.
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[SequenceImplementationFound]
		private void Sequence_Restart_Proxy_FD3EF39B(SequenceContext context)
		{
			object[] parameterArray = context.SequenceParameters;
			// Unpacks the handle from index 0, the slot that both the starter and SuspendSequence
			// fill.
			Sequence_Restart_Impl_FD3EF39B(context, (FunctionInstanceHandle)parameterArray[0]);
		}
		private void Sequence_Restart(SequenceContext context, FunctionInstanceHandle handle)
		{
			// Same start pattern as ActivateOnlinePort, with the handle as the only sequence
			// parameter.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_Restart_Proxy_FD3EF39B);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			// Create parameter array
			object[] sequenceParameters = new object[] { handle };
			// Start coroutine
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
		/// <summary>
		/// RestartWithDefaults Sequence
		/// </summary>
		/// <param name="context">The SequenceContext</param>
		/// <param name="handle">The FunctionInstanceHandle</param>
		private void Sequence_RestartWithDefaults_Impl_8A75B4D5(SequenceContext context, FunctionInstanceHandle handle)
		{
			// Same step order as the Restart sequence; only the dialog texts and the command code
			// differ, so changes to the positions must be kept in step with it.
			ShowInputDialogResponse confirmationResponse = default(ShowInputDialogResponse);
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0) confirmationResponse = (ShowInputDialogResponse)context.PopObject();
			int executionPosition = context.ExecutionPosition;
			if (executionPosition > 2) throw new ExecutionFinishedException();
			if (executionPosition == 0)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// The warning text additionally mentions the reset to factory defaults.
				MainPort.MessagingServer.ShowInputDialogRequest(context.RequestIdentifier, new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "COMMAND_RESTARTWITHDEFAULTS_WARNING_TITLE", "a993095d-097a-4ee3-8e22-86e7db60cd03", "Possible communication loss","Warning shown before RestartWithDefaults command is executed"), new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "COMMAND_RESTARTWITHDEFAULTS_WARNING", "add3ea54-576a-487a-979f-118d0f572054", "Are you sure you want to restart the device? This will interrupt all communication to PA devices below this device and reset the device to factory defaults!","Warning shown before RestartWithDefaults command is executed"), InputDialogIcon.Warning, InputDialogButtons.YesNo, InputDialogButton.No);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					SuspendSequence(context, confirmationResponse, handle);
					return;
				}
				context.BreakAfterYield = true;
				executionPosition = 1;
			}
			if (executionPosition == 1)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.AssertResponseType(this, context, typeof(ShowInputDialogResponse));
				confirmationResponse = context.ExecutionResult.Result as ShowInputDialogResponse;
				if (!confirmationResponse.IsSuccessful() || confirmationResponse.MessageBoxButton != InputDialogButton.Yes)
				{
					FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, new CoDIAException("User cancelled"), null);
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
				// Sends ECommand.COMMAND_FACTORY_RESET where Restart sends COMMAND_RESTART.
				Sequence_ExecuteCommand(context.NewChild(), handle, ECommand.COMMAND_FACTORY_RESET);
				context.Yield();
				if (context.WaitForResponse(2))
				{
					SuspendSequence(context, confirmationResponse, handle);
					return;
				}
				context.BreakAfterYield = true;
			}
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[SequenceImplementationFound]
		private void Sequence_RestartWithDefaults_Proxy_8A75B4D5(SequenceContext context)
		{
			object[] parameterArray = context.SequenceParameters;
			// Unpacks the handle from index 0, as in the Restart proxy.
			Sequence_RestartWithDefaults_Impl_8A75B4D5(context, (FunctionInstanceHandle)parameterArray[0]);
		}
		private void Sequence_RestartWithDefaults(SequenceContext context, FunctionInstanceHandle handle)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_RestartWithDefaults_Proxy_8A75B4D5);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			// Create parameter array
			object[] sequenceParameters = new object[] { handle };
			// Start coroutine
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
		/// <summary>
		/// ExecuteCommand Sequence
		/// </summary>
		/// <param name="context">The SequenceContext</param>
		/// <param name="handle">The FunctionInstanceHandle</param>
		/// <param name="commandValue">The ECommand</param>
		private void Sequence_ExecuteCommand_Impl_25951C9E(SequenceContext context, FunctionInstanceHandle handle, ECommand commandValue)
		{
			// Holds the failure message as the {0} argument of the error text. It is the state
			// saved on each suspension, so the message is still available after re-entry at
			// position 4.
			object[] object_Array_1 = default(object[]);
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0) object_Array_1 = (object[])context.PopObject();
			int executionPosition = context.ExecutionPosition;
			// Positions: 0 wait online, 1 write the command, 2 show the success or error dialog, 3
			// success dialog answered, 4 error dialog answered.
			if (executionPosition > 4) throw new ExecutionFinishedException();
			if (executionPosition == 0)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// Runs WaitOnline as a child; its result is read at position 1.
				Sequence_WaitOnline(context.NewChild());
				context.Yield();
				if (context.WaitForResponse(1))
				{
					SuspendSequence(context, object_Array_1, handle, commandValue);
					return;
				}
				context.BreakAfterYield = true;
				executionPosition = 1;
			}
			if (executionPosition == 1)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// If the online wait fails, executionPosition stays 1, so positions 2 to 4 are
				// skipped and the final notification carries the failed response code.
				if (context.ExecutionResult.IsSuccessful())
				{
					// Stores the enum as its numeric uint code in the session's Command object,
					// then writes that data object through a child sequence whose result is
					// checked at position 2.
					Session.Dap.Command.Value = (uint)commandValue;
					ExplicitDataObjectCommunicationServer.Sequence_WriteDataObjectRequest(context.NewChild(), Session.Dap.Command);
					context.Yield();
					if (context.WaitForResponse(2))
					{
						SuspendSequence(context, object_Array_1, handle, commandValue);
						return;
					}
					context.BreakAfterYield = true;
					executionPosition = 2;
				}
			}
			if (executionPosition == 2)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// A successful write shows an information dialog with a single OK button and
				// continues at 3. A failed write shows an error dialog and continues at 4.
				if (context.ExecutionResult.IsSuccessful())
				{
					MainPort.MessagingServer.ShowInputDialogRequest(context.RequestIdentifier, new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "CommandSuccessfulTitle", "ceec2a80-ba87-421b-b5a5-ebadc5665512", "Success", "Device Command was executed successfully"), new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "CommandSuccessful", "d5356ef7-e415-4dda-b15d-5f6afc688395", "Command executed successfully", "Device Command was executed successfully"), InputDialogIcon.Information, InputDialogButtons.Ok, InputDialogButton.Yes);
					context.Yield();
					if (context.WaitForResponse(3))
					{
						SuspendSequence(context, object_Array_1, handle, commandValue);
						return;
					}
					context.BreakAfterYield = true;
					executionPosition = 3;
				}
				else
				{
					// Wraps the failure message in an array so it fills the {0} placeholder and
					// can be saved across the suspension. Example: a write failing with message M
					// shows "Unable to execute command. Reason: M" and later ends the function
					// with an exception carrying M.
					object_Array_1 = new object[] { context.ExecutionResult.Result.ResponseCode.Message };
					MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "CommandFailedTitle", "d9b1e32b-c467-4bea-9291-ebd26507f47a", "Failure", "Device Command was NOT executed successfully"), new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "CommandFailed", "0fb9c482-5689-49c6-8055-b40f3fee92c0", "Unable to execute command.\r\nReason: {0}", "Device Command was NOT executed successfully", object_Array_1));
					context.Yield();
					if (context.WaitForResponse(4))
					{
						SuspendSequence(context, object_Array_1, handle, commandValue);
						return;
					}
					context.BreakAfterYield = true;
					executionPosition = 4;
				}
			}
			// Position 3: after the success dialog, control falls through to the generic
			// notification below.
			if (executionPosition == 3)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.AssertResponseType(this, context, typeof(ShowInputDialogResponse));
			}
			else if (executionPosition == 4)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.AssertResponseType(this, context, typeof(ShowErrorMessageResponse));
				// Reads the message back from the array restored by PopObject and finishes the
				// function with it as an exception, returning before the generic notification.
				FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, new CoDIAException(Convert.ToString(object_Array_1[0])), null);
				context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
				return;
			}
			// Reports the response code of the last completed step, so a failed online wait reaches
			// the caller as the function's result, while after the success dialog it is the
			// dialog's response code.
			FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, context.ExecutionResult.Result.ResponseCode, null);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[SequenceImplementationFound]
		private void Sequence_ExecuteCommand_Proxy_25951C9E(SequenceContext context)
		{
			object[] parameterArray = context.SequenceParameters;
			// Casts index 0 to the handle and index 1 to the command; this order must match the
			// starter's array and the arguments given to SuspendSequence.
			Sequence_ExecuteCommand_Impl_25951C9E(context, (FunctionInstanceHandle)parameterArray[0], (ECommand)parameterArray[1]);
		}
		private void Sequence_ExecuteCommand(SequenceContext context, FunctionInstanceHandle handle, ECommand commandValue)
		{
			// Same start pattern as ActivateOnlinePort, with handle and commandValue as the two
			// sequence parameters.
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ExecuteCommand_Proxy_25951C9E);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			// Create parameter array
			object[] sequenceParameters = new object[] { handle, commandValue };
			// Start coroutine
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
	}
}
