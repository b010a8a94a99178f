/*
 * Exposes three device commands, ForceSwitchover, Restart and RestartWithDefaults, as asynchronous
 * functions on a function execution server, and runs each one as a resumable sequence coroutine. A
 * registered function starts its sequence on a fresh SequenceContext and returns null at once. The
 * sequence later reports the outcome through FunctionExecutionFinishedNotification on the same
 * handle. Restart and RestartWithDefaults first ask the user to confirm, while ForceSwitchover
 * first reads the device information object; each then hands a command byte to the shared
 * ExecuteCommand sequence, which waits for the device to be online, writes the byte to the COMMAND
 * data object and shows a success or failure dialog. Every sequence has three parts: a starter, a
 * proxy that unpacks SequenceParameters, and an implementation whose ExecutionPosition selects the
 * step to resume at after each awaited response.
 */
using System;
using System.Diagnostics;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.BasicDataTypes;
using static BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService.MessagingClientData;
using Zenlavex.Components.DeviceModel.Structure;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;

namespace Zenlavex.Components.DeviceModel
{

	/// <summary>
	/// Declares the function execution server and client service types that this port offers.
	/// </summary>
	[ProvidedServiceAttribute(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
	public class CommandsPort : OnlineFunctionExecutionPortBase
	{

		/**
		 * constructor of class CommandsPort
		 */
		public CommandsPort()
			:base(false, true, new CommandOnlineSession())
		{
		}

		#region getters for aggregated objects
		/// <summary>
		/// Typed view of the session container that holds the Commands and Sk3DeviceInformation
		/// data objects; the as-cast yields null if the container is of another type.
		/// </summary>
		private CommandOnlineSession Session => SessionDataObjectContainer as CommandOnlineSession;
		#endregion
		#region INITIALIZE ROUTINE

		/**
		 * do local initialize work
		 */
		protected override void Initialize()
		{
			// register functions in function execution server
			FunctionExecutionServer.AddFunctionDescriptor(new FunctionDescriptor("ForceSwitchover", ForceSwitchover, CancelFunction));
			// Each name is bound to its starter method and to CancelFunction; the starter returns
			// null immediately and the real result arrives later through
			// FunctionExecutionFinishedNotification.
			FunctionExecutionServer.AddFunctionDescriptor(new FunctionDescriptor("Restart", Restart, CancelFunction));
			FunctionExecutionServer.AddFunctionDescriptor(new FunctionDescriptor("RestartWithDefaults", RestartWithDefaults, CancelFunction));
		} // EOM

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			// Answers the request at once; requiredServices is not read.
			InitializeServicesResponse();
		}

		#endregion

		#region IMPLEMENTATION OF SEQUENCE ROUTINES

		/// <summary>
		/// Starter pattern shared by every sequence here: a null context is replaced by a new one,
		/// a disposed one is rejected, the proxy is stored as the function the coroutine runtime
		/// calls, and the parameters are handed to CoRoutine.ExecuteSequence. Activation takes no
		/// parameters, so the array is empty.
		/// </summary>
		protected override void Sequence_ActivateOnlinePort(SequenceContext context)
		{
			SequenceFunction _proxySequence = Sequence_ActivateOnlinePort_Proxy_09FEE313;
			if (context == null)
			{
				context = new SequenceContext();
			}
			// A disposed context belongs to a finished run and cannot be reused; a caller must
			// pass a new context or null.
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = _proxySequence;
			object[] _parameters = new object[0];
			CoRoutine.ExecuteSequence(context, _parameters);
		}
		
		/// <summary>
		/// initial execution function to activate port
		/// <param name="context">sequence context</param>
		/// </summary>
		/// 
		private void Sequence_ActivateOnlinePort_Impl_09FEE313(SequenceContext context)
		{
			checked
			{
				// A negative position means the coroutine runtime has not started this sequence.
				if (context.ExecutionPosition < 0)
				{
					throw new ExecutionNotStartedException();
				}
				context.ExecutionState = SequenceContext.SequenceExecutionState.Active;
				// Activation has a single step: position 0 finishes at once without touching the
				// device, and any later position means the sequence was resumed after it had
				// already finished.
				switch (context.ExecutionPosition)
				{
					case 0:
						// Each step begins with this diagnostic check, which breaks into an
						// attached debugger when the coroutine diagnostics ask for it.
						if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						{
							Debugger.Break();
						}
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}

		/// <summary>
		/// Entry the runtime calls with the stored parameters; _params is read but activation takes
		/// none.
		/// </summary>
		[SequenceImplementationFound()]
		private void Sequence_ActivateOnlinePort_Proxy_09FEE313(SequenceContext context)
		{
    			object[] _params = context.SequenceParameters;
			Sequence_ActivateOnlinePort_Impl_09FEE313(context);
		}




		/// <summary>
		/// Same empty starter as activation, bound to its own proxy; deactivation also finishes at
		/// position 0 with no device traffic.
		/// </summary>
		protected override void Sequence_DeactivateOnlinePort(SequenceContext context)
		{
			SequenceFunction _proxySequence = Sequence_DeactivateOnlinePort_Proxy_4B76FB41;
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = _proxySequence;
			object[] _parameters = new object[0];
			CoRoutine.ExecuteSequence(context, _parameters);
		}
		
		/// <summary>
		/// initial execution function to deactivate port
		/// <param name="context">sequence context</param>
		/// </summary>
		/// 
		private void Sequence_DeactivateOnlinePort_Impl_4B76FB41(SequenceContext context)
		{
			checked
			{
				if (context.ExecutionPosition < 0)
				{
					throw new ExecutionNotStartedException();
				}
				context.ExecutionState = SequenceContext.SequenceExecutionState.Active;
				switch (context.ExecutionPosition)
				{
					case 0:
						if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						{
							Debugger.Break();
						}
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					default:
						throw new ExecutionFinishedException();
				}
			}
		}

		[SequenceImplementationFound()]
		private void Sequence_DeactivateOnlinePort_Proxy_4B76FB41(SequenceContext context)
		{
    			object[] _params = context.SequenceParameters;
			Sequence_DeactivateOnlinePort_Impl_4B76FB41(context);
		}
		
		#endregion
		
		#region implementation of asynchronous function invocation
		
		#region starting functions


		/// <summary>
		/// Starts the switchover sequence in a new context of this port's SequenceDomain and
		/// returns null, so the caller gets no result here; only the sequence sends the finished
		/// notification for handle.
		/// </summary>
		private object ForceSwitchover(FunctionInstanceHandle handle, FunctionParameters parameters)
		{
			Sequence_ForceSwitchover(new SequenceContext(SequenceDomain), handle);
			return null;
		}



		/// <summary>
		/// Same pattern as ForceSwitchover, starting the confirmed restart sequence.
		/// </summary>
		private object Restart(FunctionInstanceHandle handle, FunctionParameters parameters)
		{
			Sequence_Restart(new SequenceContext(SequenceDomain), handle);
			return null;
		}



		/// <summary>
		/// Same pattern again, starting the confirmed restart-with-defaults sequence.
		/// </summary>
		private object RestartWithDefaults(FunctionInstanceHandle handle, FunctionParameters parameters)
		{
			Sequence_RestartWithDefaults(new SequenceContext(SequenceDomain), handle);
			return null;
		}




		#endregion

		#region function cancellation

		// called if a function execution was cancelled
		private bool CancelFunction(object reference)
		{
			// Hands cancellation to the base class with the reference the execution server passes
			// in and returns its bool result unchanged.
			return CancelFunctionExecution(reference);
		}
		#endregion
		
		/**
		 * "Sequence_ForceSwitchover"
		 */
		private void Sequence_ForceSwitchover_Impl_B1078A35(SequenceContext context, FunctionInstanceHandle handle)
		{
			checked
			{
				if (context.ExecutionPosition < 0)
				{
					throw new ExecutionNotStartedException();
				}
				context.ExecutionState = SequenceContext.SequenceExecutionState.Active;
				int position = context.ExecutionPosition;
				// Valid resume positions are 0 to 4; anything higher means the sequence has
				// already finished.
				if (position > 4)
				{
					throw new ExecutionFinishedException();
				}
				if (position == 0)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					// Step 0 waits in a child sequence until the device is online. After Yield, a
					// true result from WaitForResponse(1) means the sequence suspends: handle is
					// stored in SequenceParameters so the proxy can pass it back on resume at
					// position 1. A false result lets it continue in the same call with
					// BreakAfterYield set.
					Sequence_WaitOnline(context.NewChild());
					context.Yield();
					if (context.WaitForResponse(1))
					{
						context.SequenceParameters[0] = handle;
						return;
					}
					context.BreakAfterYield = true;
					// Setting position lets the next if-block run the following step in this same
					// call.
					position = 1;
				}
				if (position == 1)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					// Step 1 reads the INFORMATION object from the device so that step 2 can test
					// the value the read leaves in the session.
					ExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(context.NewChild(), Session.Sk3DeviceInformation.INFORMATION);
					context.Yield();
					if (context.WaitForResponse(2))
					{
						context.SequenceParameters[0] = handle;
						return;
					}
					context.BreakAfterYield = true;
					position = 2;
				}
				if (position == 2)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					// A failed read ends the function with a Comm Error exception on the handle.
					if (!context.ExecutionResult.IsSuccessful())
					{
						FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, new CoDIAException("Comm Error"), null);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					}
					// Only the lowest three bits of INFORMATION are tested. When all three are
					// zero the command is refused with an error dialog; otherwise command byte 3
					// is sent. For example, 0x8 masks to 0 and is refused, while 0x9 masks to 1
					// and goes ahead.
					if ((Session.Sk3DeviceInformation.INFORMATION.Value & 0x7) == 0)
					{
						MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new LocalizedStringValue("Sk3DeviceModel.Strings", "ForceSwitchoverOnNonRedBoardTitle", "9ece6b66-5b07-4dcd-bc8e-20b25adda3ed", "Impossible command", "Error message shown when ForceRedundancySwitchover is tried on nonredundant board"), new LocalizedStringValue("Sk3DeviceModel.Strings", "ForceSwitchoverOnNonRedBoard", "dd22eea0-f68b-48cc-b244-c349e7aaf576", "Force Redundancy Switchover can only be executed on when device is running in redunant configuration", "Error message shown when ForceRedundancySwitchover is tried on nonredundant board"));
						context.Yield();
						if (context.WaitForResponse(4))
						{
							context.SequenceParameters[0] = handle;
							return;
						}
						context.BreakAfterYield = true;
						position = 4;
					}
					else
					{
						// ExecuteCommand runs as a child with the same handle and sends the
						// finished notification itself, so step 3 only marks this sequence
						// finished.
						Sequence_ExecuteCommand(context.NewChild(), handle, 3);
						context.Yield();
						if (context.WaitForResponse(3))
						{
							context.SequenceParameters[0] = handle;
							return;
						}
						context.BreakAfterYield = true;
						position = 3;
					}
				}
				// Reached either on resume at position 3 or by falling through from the command
				// branch of step 2.
				if (position == 3)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
				// Only position 4 gets here: after the refusal dialog closes, its response type is
				// asserted and the function ends with a Not possible exception.
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					Debugger.Break();
				}
				DbC.AssertResponseType(this, context, typeof(ShowErrorMessageResponse));
				FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, new CoDIAException("Not possible"), null);
				context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			}
		}

        [SequenceImplementationFound()]
        private void Sequence_ForceSwitchover_Proxy_B1078A35(SequenceContext context)
        {
    			object[] _params = context.SequenceParameters;
			// Index 0 holds the handle supplied by the starter and rewritten at each suspension
			// point.
			Sequence_ForceSwitchover_Impl_B1078A35(context, (FunctionInstanceHandle)_params[0]);
        }
        
		/**
		 * sequence "Sequence_ForceSwitchover"
		 */
		private void Sequence_ForceSwitchover(SequenceContext context, FunctionInstanceHandle handle)
		{
			// Starter for the switchover sequence; the handle is its only parameter and lands at
			// index 0, where the proxy expects it.
			SequenceFunction _proxySequence = Sequence_ForceSwitchover_Proxy_B1078A35;
            		if (context == null)
            		{
            		context = new SequenceContext();
            		}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = _proxySequence;
			object[] _parameters = new object[]
			{
				handle
			};
			CoRoutine.ExecuteSequence(context, _parameters);
		}
		/**
		 * "Sequence_Restart"
		 */
		private void Sequence_Restart_Impl_E4809E4A(SequenceContext context, FunctionInstanceHandle handle)
		{
			checked
			{
				// The dialog response is the one local that must survive a suspension. It is
				// pushed onto the context before each return and popped on every resume, so each
				// suspension has exactly one matching pop.
				ShowInputDialogResponse showInputDialogResponse = default(ShowInputDialogResponse);
				if (context.ExecutionPosition < 0)
				{
					throw new ExecutionNotStartedException();
				}
				context.ExecutionState = SequenceContext.SequenceExecutionState.Active;
				if (context.ExecutionPosition != 0)
				{
					// Pairs with the PushObject done just before the sequence suspended; at
					// position 1 the value is still the default, and at position 2 it is the
					// confirmed dialog response.
					showInputDialogResponse = (ShowInputDialogResponse)context.PopObject();
				}
				int position = context.ExecutionPosition;
				// Positions 0 to 2 are valid: 0 asks, 1 checks the answer and sends the command,
				// and 2 finishes.
				if (position > 2)
				{
					throw new ExecutionFinishedException();
				}
				if (position == 0)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					// Asks the user to confirm with Yes and No buttons, No preselected; nothing is
					// sent to the device before a Yes.
					MainPort.MessagingServer.ShowInputDialogRequest(context.RequestIdentifier, new LocalizedStringValue("Sk3DeviceModel.Strings", "COMMAND_RESTART_WARNING_TITLE", "99f1738c-a419-4a88-9b35-8065d7168da6", "Possible communication loss", "Warning shown before Restart command is executed on ZENLAVEX"), new LocalizedStringValue("Sk3DeviceModel.Strings", "COMMAND_RESTART_WARNING", "cf7710b3-af70-4919-90a9-c7e85a21305c", "Are you sure you want to restart the device? This will interrupt all communication to PA devices below this device!", "Warning shown before Restart command is executed on ZENLAVEX"), InputDialogIcon.Warning, InputDialogButtons.YesNo, InputDialogButton.No);
					context.Yield();
					if (context.WaitForResponse(1))
					{
						context.PushObject(showInputDialogResponse);
						context.SequenceParameters[0] = handle;
						return;
					}
					context.BreakAfterYield = true;
					position = 1;
				}
				if (position == 1)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					DbC.AssertResponseType(this, context, typeof(ShowInputDialogResponse));
					showInputDialogResponse = (context.ExecutionResult.Result as ShowInputDialogResponse);
					// A failed dialog request and any button other than Yes both end the function
					// with a User cancelled exception; only a successful Yes continues.
					if (!(((AsyncResult)showInputDialogResponse).IsSuccessful() && showInputDialogResponse.MessageBoxButton == InputDialogButton.Yes))
					{
						FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, new CoDIAException("User cancelled"), null);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					}
					// Command byte 1 is sent through ExecuteCommand, which reports the outcome on
					// handle itself.
					Sequence_ExecuteCommand(context.NewChild(), handle, 1);
					context.Yield();
					if (context.WaitForResponse(2))
					{
						context.PushObject(showInputDialogResponse);
						context.SequenceParameters[0] = handle;
						return;
					}
					context.BreakAfterYield = true;
				}
				// Reached on resume at position 2 or by falling through after ExecuteCommand
				// started; this sequence just ends without a notification of its own.
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					Debugger.Break();
				}
				context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			}
		}

        [SequenceImplementationFound()]
        private void Sequence_Restart_Proxy_E4809E4A(SequenceContext context)
        {
    			object[] _params = context.SequenceParameters;
			Sequence_Restart_Impl_E4809E4A(context, (FunctionInstanceHandle)_params[0]);
        }
        
		/**
		 * sequence "Sequence_Restart"
		 */
		private void Sequence_Restart(SequenceContext context, FunctionInstanceHandle handle)
		{
			SequenceFunction _proxySequence = Sequence_Restart_Proxy_E4809E4A;
            		if (context == null)
            		{
            		context = new SequenceContext();
            		}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = _proxySequence;
			object[] _parameters = new object[]
			{
				handle
			};
			CoRoutine.ExecuteSequence(context, _parameters);
		}
		/**
		 * "Sequence_RestartWithDefaults"
		 */
		private void Sequence_RestartWithDefaults_Impl_F784F539(SequenceContext context, FunctionInstanceHandle handle)
		{
			checked
			{
				// Same dialog-then-command flow as Restart, with its own warning text and command
				// byte 2; the dialog response is saved and restored across suspensions in the same
				// way.
				ShowInputDialogResponse showInputDialogResponse = default(ShowInputDialogResponse);
				if (context.ExecutionPosition < 0)
				{
					throw new ExecutionNotStartedException();
				}
				context.ExecutionState = SequenceContext.SequenceExecutionState.Active;
				if (context.ExecutionPosition != 0)
				{
					showInputDialogResponse = (ShowInputDialogResponse)context.PopObject();
				}
				int position = context.ExecutionPosition;
				if (position > 2)
				{
					throw new ExecutionFinishedException();
				}
				if (position == 0)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					MainPort.MessagingServer.ShowInputDialogRequest(context.RequestIdentifier, new LocalizedStringValue("Sk3DeviceModel.Strings", "COMMAND_RESTARTWITHDEFAULTS_WARNING_TITLE", "32d60747-15f4-4899-8bc2-e2129031ffd0", "Possible communication loss", "Warning shown before RestartWithDefaults command is executed on ZENLAVEX"), new LocalizedStringValue("Sk3DeviceModel.Strings", "COMMAND_RESTARTWITHDEFAULTS_WARNING", "ddf33955-1bcf-4b4f-afa7-60d5abf98b1b", "Are you sure you want to restart the device? This will interrupt all communication to PA devices below this device and reset the device to factory defaults!", "Warning shown before RestartWithDefaults command is executed on ZENLAVEX"), InputDialogIcon.Warning, InputDialogButtons.YesNo, InputDialogButton.No);
					context.Yield();
					if (context.WaitForResponse(1))
					{
						context.PushObject(showInputDialogResponse);
						context.SequenceParameters[0] = handle;
						return;
					}
					context.BreakAfterYield = true;
					position = 1;
				}
				if (position == 1)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					DbC.AssertResponseType(this, context, typeof(ShowInputDialogResponse));
					showInputDialogResponse = (context.ExecutionResult.Result as ShowInputDialogResponse);
					if (!(((AsyncResult)showInputDialogResponse).IsSuccessful() && showInputDialogResponse.MessageBoxButton == InputDialogButton.Yes))
					{
						FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, new CoDIAException("User cancelled"), null);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					}
					// Command byte 2 goes through the shared ExecuteCommand child, which sends the
					// finished notification for handle.
					Sequence_ExecuteCommand(context.NewChild(), handle, 2);
					context.Yield();
					if (context.WaitForResponse(2))
					{
						context.PushObject(showInputDialogResponse);
						context.SequenceParameters[0] = handle;
						return;
					}
					context.BreakAfterYield = true;
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					Debugger.Break();
				}
				context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			}
		}

        [SequenceImplementationFound()]
        private void Sequence_RestartWithDefaults_Proxy_F784F539(SequenceContext context)
        {
    			object[] _params = context.SequenceParameters;
			Sequence_RestartWithDefaults_Impl_F784F539(context, (FunctionInstanceHandle)_params[0]);
        }
        
		/**
		 * sequence "Sequence_RestartWithDefaults"
		 */
		private void Sequence_RestartWithDefaults(SequenceContext context, FunctionInstanceHandle handle)
		{
			SequenceFunction _proxySequence = Sequence_RestartWithDefaults_Proxy_F784F539;
            		if (context == null)
            		{
            		context = new SequenceContext();
            		}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = _proxySequence;
			object[] _parameters = new object[]
			{
				handle
			};
			CoRoutine.ExecuteSequence(context, _parameters);
		}
		/**
		 * "Sequence_ExecuteCommand"
		 */
		private void Sequence_ExecuteCommand_Impl_C1588771(SequenceContext context, FunctionInstanceHandle handle, byte commandValue)
		{
			checked
			{
				// parameters is filled only on the failure path, with the error message of the
				// write. It is pushed before each suspension and popped on resume, so step 4 can
				// still read that message after the dialog response has replaced ExecutionResult.
				object[] parameters = default(object[]);
				if (context.ExecutionPosition < 0)
				{
					throw new ExecutionNotStartedException();
				}
				context.ExecutionState = SequenceContext.SequenceExecutionState.Active;
				if (context.ExecutionPosition != 0)
				{
					parameters = (object[])context.PopObject();
				}
				int position = context.ExecutionPosition;
				// Positions 0 to 4 cover the online wait, the command write, the success dialog,
				// and the failure dialog with its notification.
				if (position > 4)
				{
					throw new ExecutionFinishedException();
				}
				// failed is a local that starts false on every call and is not kept across
				// suspensions; it only routes the current call from step 2 into the failure
				// dialog, so step 4 relies on its own position check.
				bool failed = false;
				if (position == 0)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					Sequence_WaitOnline(context.NewChild());
					context.Yield();
					if (context.WaitForResponse(1))
					{
						context.PushObject(parameters);
						context.SequenceParameters[0] = handle;
						// handle and commandValue are both written back because the proxy rebuilds
						// the arguments from SequenceParameters on resume; commandValue is boxed
						// as a byte, which the cast in the proxy requires.
						context.SequenceParameters[1] = commandValue;
						return;
					}
					context.BreakAfterYield = true;
					position = 1;
				}
				if (position == 1)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					if (!context.ExecutionResult.IsSuccessful())
					{
						// If the device could not be brought online, the function ends with that
						// step's response code and nothing is written.
						FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, context.ExecutionResult.Result.ResponseCode, null);
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					}
					// The byte is set on the session's COMMAND object before the write request
					// sends it to the device; for example, Restart stores 1 here.
					Session.Commands.COMMAND.Value = commandValue;
					ExplicitDataObjectCommunicationServer.Sequence_WriteDataObjectRequest(context.NewChild(), Session.Commands.COMMAND);
					context.Yield();
					if (context.WaitForResponse(2))
					{
						context.PushObject(parameters);
						context.SequenceParameters[0] = handle;
						context.SequenceParameters[1] = commandValue;
						return;
					}
					context.BreakAfterYield = true;
					position = 2;
				}
				if (position == 2)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					// A failed write sets failed and skips the success dialog, so control falls
					// past step 3 into the failure dialog in the same call.
					if (!context.ExecutionResult.IsSuccessful())
					{
						failed = true;
					}
					else
					{
						// Information dialog with an Ok button; step 3 checks the type of its
						// response.
						MainPort.MessagingServer.ShowInputDialogRequest(context.RequestIdentifier, new LocalizedStringValue("Sk3DeviceModel.Strings", "CommandSuccessfulTitle", "ad45b7f3-343e-4386-aeca-056944a0f4b4", "Success", "Device Command was executed successfully"), new LocalizedStringValue("Sk3DeviceModel.Strings", "CommandSuccessful", "4609daf2-1918-415e-a192-c40fb0c6a8cc", "Command executed successfully", "Device Command was executed successfully"), InputDialogIcon.Information, InputDialogButtons.Ok, InputDialogButton.Yes);
						context.Yield();
						if (context.WaitForResponse(3))
						{
							context.PushObject(parameters);
							context.SequenceParameters[0] = handle;
							context.SequenceParameters[1] = commandValue;
							return;
						}
						context.BreakAfterYield = true;
						position = 3;
					}
				}
				if (position == 3)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					// After the success dialog, control falls past the failed block, which is
					// false here, and past step 4, on to the final success notification.
					DbC.AssertResponseType(this, context, typeof(ShowInputDialogResponse));
				}
				if (failed)
				{
					IMessagingServer messagingServer = MainPort.MessagingServer;
					int requestIdentifier = context.RequestIdentifier;
					LocalizedStringValue title = new LocalizedStringValue("Sk3DeviceModel.Strings", "CommandFailedTitle", "5e195467-ffd3-4d20-a33f-37d06c1e530e", "Failure", "Device Command was NOT executed successfully");
					// The error message of the write is captured now, while ExecutionResult still
					// holds the write response; it fills the {0} slot of the dialog text and is
					// kept for the exception in step 4.
					parameters = new object[]
					{
						context.ExecutionResult.Result.ResponseCode.Message
					};
					messagingServer.ShowErrorMessageRequest(requestIdentifier, title, new LocalizedStringValue("Sk3DeviceModel.Strings", "CommandFailed", "076d1569-6bd7-413d-8dca-9c55aa72b66c", "Unable to execute command.\r\nReason: {0}", "Device Command was NOT executed successfully", parameters));
					context.Yield();
					if (context.WaitForResponse(4))
					{
						context.PushObject(parameters);
						context.SequenceParameters[0] = handle;
						context.SequenceParameters[1] = commandValue;
						return;
					}
					context.BreakAfterYield = true;
					position = 4;
				}
				if (position == 4)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						Debugger.Break();
					}
					DbC.AssertResponseType(this, context, typeof(ShowErrorMessageResponse));
					// parameters[0] is the message restored by PopObject, so the exception text
					// matches what the failure dialog showed.
					FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, new CoDIAException(Convert.ToString(parameters[0])), null);
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
				// The success path ends here. The finished notification carries the response
				// code of the success dialog request.
				FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, context.ExecutionResult.Result.ResponseCode, null);
				context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			}
		}

        [SequenceImplementationFound()]
        private void Sequence_ExecuteCommand_Proxy_C1588771(SequenceContext context)
        {
    			object[] _params = context.SequenceParameters;
			// Rebuilds typed arguments from SequenceParameters: index 0 must hold a
			// FunctionInstanceHandle and index 1 a boxed byte, otherwise the casts throw
			// InvalidCastException.
			Sequence_ExecuteCommand_Impl_C1588771(context, (FunctionInstanceHandle)_params[0], (byte)_params[1]);
        }
        
		/**
		 * sequence "Sequence_ExecuteCommand"
		 */
		private void Sequence_ExecuteCommand(SequenceContext context, FunctionInstanceHandle handle, byte commandValue)
		{
			SequenceFunction _proxySequence = Sequence_ExecuteCommand_Proxy_C1588771;
            		if (context == null)
            		{
            		context = new SequenceContext();
            		}
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = _proxySequence;
			// The parameter order, handle then commandValue, must match the indexes used by the
			// proxy and by every suspension point.
			object[] _parameters = new object[]
			{
				handle,
				commandValue
			};
			CoRoutine.ExecuteSequence(context, _parameters);
		}
		#endregion

	} // EOC

} // EON
