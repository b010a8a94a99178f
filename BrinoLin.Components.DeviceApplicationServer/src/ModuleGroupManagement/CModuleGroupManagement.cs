/*
 * Drives every loaded module of the application through its lifetime states as one group, using
 * resumable sequences that can suspend while a child step is still pending. SetupApplication first
 * stores the border module's init data and creates a lifetime client for the host. It then makes
 * the host available, makes all loaded modules running, and repeats the active step until the
 * loaded-module count stops changing. ReleaseApplication walks the reverse path: inactive,
 * unavailable and released, always doing the non-host modules before the host. Each sequence is
 * split into an entry method, a proxy that unpacks parameters, and an Impl state machine that
 * saves its locals on the context stack whenever it suspends.
 */
namespace BrinoLin.Components.DeviceApplicationServer.ModuleGroupManagement
{
	using System;
	using System.Diagnostics;
	using System.ComponentModel;

	using BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient;
	using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
	using BrinoLin.Components.DeviceApplicationServer.LifetimeServer;
	using BrinoLin.Infrastructure.AsynchronousExecution;
	using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Exceptions;
	using BrinoLin.Infrastructure.Logging;

	/// <summary>
	/// AppServer Component to control the global state machine of the application
	/// </summary>
	public class CModuleGroupManagement : ModuleInformation.IDirtyNotification
	{
		// Collaborators
		private CModuleInformation				_ModuleInformation;
		/// <summary>
		/// Set once in PreInitSetRequiredParts; the explicit IDirtyNotification implementation
		/// forwards its calls here.
		/// </summary>
		private INotifications					_AppLifetimeServerNotifications;
		
		/// <summary>
		/// Must run before Initialize and before any sequence, because every sequence dereferences
		/// _ModuleInformation without a null check.
		/// </summary>
		internal void PreInitSetRequiredParts(CModuleInformation ModuleInformation, INotifications AppLifetimeServerNotifications)
		{
			// A second call fails this contract, since both collaborators may be set only once.
			DbC.Require(this, _ModuleInformation == null, "Collaborator ModuleInformation already initialised");

			DbC.Require(this, ModuleInformation != null, "ModuleInformation not set");
			DbC.Require(this, AppLifetimeServerNotifications != null, "AppLifetimeServerNotifications not set");

			_ModuleInformation = ModuleInformation;
			_AppLifetimeServerNotifications = AppLifetimeServerNotifications;
		}

		/// <summary>
		/// Intialisation of the component completed, collaborators can be used
		/// </summary>
		public void Initialize()
		{
			// Only verifies that PreInitSetRequiredParts ran earlier; it does no setup of its own.
			DbC.Require(this, _ModuleInformation != null, "collaborator not set");
		}

		/// <summary>
		/// Passes the notification from module information straight on to the lifetime server, with
		/// additionalInfo unchanged.
		/// </summary>
		void ModuleInformation.IDirtyNotification.DirtyNotification(String additionalInfo)
		{
			_AppLifetimeServerNotifications.DirtyNotification(additionalInfo);
		}

		/// <summary>
		/// Entry point shared in shape by every sequence here: bind the proxy as the sequence
		/// function, then let CoRoutine.ExecuteSequence run it with the parameters packed into an
		/// object array. The proxy later unpacks that array by position.
		/// </summary>
		internal void Sequence_SetupApplication(SequenceContext context, String BorderModuleName, Object BorderModuleInitializationData)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_SetupApplication_Proxy);

			// A null context starts a fresh top-level run. Callers that resume or nest a run pass
			// in an existing or child context.
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			// The function must be stored before ExecuteSequence so the coroutine runner knows
			// which proxy to call, both on the first run and when it resumes.
			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new Object[]{BorderModuleName, BorderModuleInitializationData});
		}

		/// <summary>
		/// Unpacks the object array built in Sequence_SetupApplication: index 0 is the border
		/// module name and index 1 its init data.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_SetupApplication_Proxy(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_SetupApplication_Impl(context, (String)parameters[0], parameters[1]);
		}

		/// <summary>
		/// Resumable state machine where context.ExecutionPosition selects the case to enter. The
		/// numbers passed to WaitForResponse match the case labels, so a suspended run re-enters
		/// right after the child step it was waiting on. The two int locals survive suspension only
		/// because they are pushed before returning and popped at entry.
		/// </summary>
		private void Sequence_SetupApplication_Impl(SequenceContext context, String BorderModuleName, Object BorderModuleInitializationData)
		{
			String[]		moduleGroup;
			int				endModuleGroupManagementIndexPlusOne = 0;
			int				startModuleGroupManagementIndex = 0;
			String[]		cachedLoadedModuleNames;
			int				resumePosition;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Begin;

			// Positions above 0 pop in reverse of the push order (end pushed first, then start),
			// because the context stack is last-in first-out.
			resumePosition = context.ExecutionPosition;
			if (resumePosition != 0)
			{
				startModuleGroupManagementIndex = (int)context.PopObject();
				endModuleGroupManagementIndexPlusOne = (int)context.PopObject();
			}
			
			switch(resumePosition)
			{
				case 0:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();

					// BEGIN INIT PROXY
					_ModuleInformation.ModuleInitData.SetModuleInitData(BorderModuleName, BorderModuleInitializationData);

					// Only the host module is made available at this point. All other modules are
					// reached later through GetAllLoadedModuleNames.
					moduleGroup = new String[]{_ModuleInformation.GetHostModuleName()};

					foreach (String mgModuleName in moduleGroup)
					{
						// A lifetime client must exist before the available step, because
						// Sequence_EnsureStateAvailable_Impl fetches it with
						// GetModuleLifetimeClient.
						_ModuleInformation.CreateModuleLifetimeClient(mgModuleName, null);
					}

					Sequence_EnsureStateAvailable(context.NewChild(), moduleGroup);
					context.Yield();
					// True means the child is still pending, so the method breaks out, pushes its
					// locals and returns, to be called again at position 1. Otherwise the child
					// finished in place, BreakAfterYield is set, and control falls into case 1
					// without suspending.
					if(context.WaitForResponse(1))
						break;
					context.BreakAfterYield = true;
					goto case 1;

				case 1:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					// Raises here any exception the child sequence recorded, so a failed host
					// setup stops the run before the running step.
					context.ExecutionResult.UnhandledExceptions.Rethrow();

					// END INIT_PROXY

					cachedLoadedModuleNames = _ModuleInformation.GetAllLoadedModuleNames();
					// The list is read again after the host step, so it includes any modules
					// loaded while the host became available.
					Sequence_EnsureStateRunning(context.NewChild(), cachedLoadedModuleNames);
					context.Yield();
					if(context.WaitForResponse(2))
						break;
					context.BreakAfterYield = true;
					goto case 2;

				case 2:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					context.ExecutionResult.UnhandledExceptions.Rethrow();

					// Starting at 0 forces at least one pass of the loop below. The first pass
					// sets end to 0 and start to the current count, which differ unless nothing is
					// loaded.
					startModuleGroupManagementIndex = 0;
					goto case 3;

				case 3:
					do
					{
						// Repeats the active step until the loaded-module count is the same on two
						// passes. Example: 3 loaded gives end 0 and start 3, so it loops;
						// activation loads 2 more, giving end 3 and start 5, so it loops; with no
						// new loads, end 5 and start 5 ends the loop. On resume at 3 the block is
						// skipped once, because the child for that pass already ran.
						if (resumePosition != 3)
						{
							// Holds the count from the previous pass despite the name; start is
							// about to receive the new count.
							endModuleGroupManagementIndexPlusOne = startModuleGroupManagementIndex;

							cachedLoadedModuleNames = _ModuleInformation.GetAllLoadedModuleNames();
							startModuleGroupManagementIndex = cachedLoadedModuleNames.Length;

							// Sequence_EnsureStateActive first runs the running step, which in
							// turn runs the available step. Modules newly loaded on this pass
							// therefore go through every earlier stage too.
							Sequence_EnsureStateActive(context.NewChild(), cachedLoadedModuleNames);
							context.Yield();
							if(context.WaitForResponse(3))
							{
								// The push order must be the mirror of the pops at the top of the
								// method.
								context.PushObject(endModuleGroupManagementIndexPlusOne);
								context.PushObject(startModuleGroupManagementIndex);
								return;
							}
							context.BreakAfterYield = true;
						}
						// Clearing the resume marker makes later passes of the do-loop start a new
						// child instead of skipping it again.
						resumePosition = 0;

						if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							Debugger.Break();
						context.ExecutionResult.UnhandledExceptions.Rethrow();
					}
					while (startModuleGroupManagementIndex != endModuleGroupManagementIndexPlusOne);

					// All servers are running
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					// Returning here skips the push at the method's end, so nothing is left on the
					// stack once the run has finished.
					return;

				// Any position other than 0 to 3 means the sequence already finished or was
				// entered wrongly.
				default:
					throw new ExecutionFinishedException();
			}

			// Reached only through a break in cases 0 to 2, meaning a child is still pending and
			// the method must be called again.
			context.PushObject(endModuleGroupManagementIndexPlusOne);
			context.PushObject(startModuleGroupManagementIndex);
		}

		/// <summary>
		/// Takes no parameters, so it passes an empty object array and its proxy reads nothing from
		/// SequenceParameters.
		/// </summary>
		internal void Sequence_ReleaseApplication(SequenceContext context)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ReleaseApplication_Proxy);

			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new Object[0]);
		}

		[SequenceImplementationFound]
		private void Sequence_ReleaseApplication_Proxy(SequenceContext context)
		{
			Sequence_ReleaseApplication_Impl(context);
		}
		
		/// <summary>
		/// Shutdown state machine with positions 0 to 6. Every step after the first handles the
		/// non-host modules and then the host alone, so the host changes state after all the
		/// others. The moduleGroup list and the flag are saved across suspension the same way as in
		/// the setup sequence.
		/// </summary>
		private void Sequence_ReleaseApplication_Impl(SequenceContext context)
		{
			String[]		moduleGroup = null;
			bool			moduleNotAliveF = false;
			CModuleLifetimeClient	modulelc;
			String[]		cachedLoadedModuleNames;
			int				resumePosition;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Begin;

			resumePosition = context.ExecutionPosition;
			if (resumePosition != 0)
			{
				// Popped in reverse of the pushes: moduleGroup first, then the flag on top.
				moduleNotAliveF = (bool)context.PopObject();
				moduleGroup = (String[])context.PopObject();
			}

			switch(resumePosition)
			{
				case 0:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();

					// b. bring all loaded servers into state inactive
					Log.Debug(this, "Sequence_ReleaseApplication: bring all loaded modules into state inactive", null);
					moduleGroup = _ModuleInformation.GetAllLoadedModuleNamesExceptHost();
					// With no non-host modules the flag is already true, so the while loop in case
					// 1 is skipped and only the host is processed.
					moduleNotAliveF = moduleGroup.Length == 0;
					goto case 1;

				case 1:
					// The resumePosition == 1 test lets a resumed run enter the loop body to read
					// its child's result, even though the saved flag would otherwise end the loop.
					while (resumePosition == 1 || !moduleNotAliveF) 
					{ 
						if (resumePosition != 1)
						{
							Sequence_EnsureStateInactiveIfActive(context.NewChild(), moduleGroup);
							context.Yield();
							if(context.WaitForResponse(1))
							{
								context.PushObject(moduleGroup);
								context.PushObject(moduleNotAliveF);
								return;
							}
							context.BreakAfterYield = true;
						}
						resumePosition = 0;

						if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
							Debugger.Break();
						context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (Active->Inactive) failed");

						// The list and the flag are rebuilt after each pass, because modules may
						// load or unload while the inactive step runs.
						moduleGroup = _ModuleInformation.GetAllLoadedModuleNamesExceptHost();
						moduleNotAliveF = true;
						if (moduleGroup.Length > 0)
						{
							foreach (String mgModuleName in moduleGroup)
							{
								modulelc = _ModuleInformation.GetModuleLifetimeClient(mgModuleName);
								// A module counts as still alive unless it is inactive,
								// unavailable or released. One alive module is enough to repeat
								// the pass, so the loop ends only when none is left alive.
								if (!modulelc.IsInStateInactive() && 
									!modulelc.IsInStateUnavailable() && 
									!modulelc.IsInStateReleased())
								{
									moduleNotAliveF = false;
									break;
								}
							}
						}
					}

					// The host is made inactive only after the loop above has found every other
					// loaded module no longer alive.
					Sequence_EnsureStateInactiveIfActive(context.NewChild(), new String[]{_ModuleInformation.GetHostModuleName()});
					context.Yield();
					if(context.WaitForResponse(2))
						break;
					context.BreakAfterYield = true;
					goto case 2;

				case 2:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (Active->Inactive) failed");

					// c. bring all servers into state unavailable (and offer servers to release application)
					Log.Debug(this, "Sequence_ReleaseApplication: Statechange to Unavailable", null);

					// Read again after the host step. The same list is saved across suspension and
					// reused in case 4 for the release step.
					moduleGroup = _ModuleInformation.GetAllLoadedModuleNamesExceptHost();

					// Each inactive module is first asked for persistency and then moved to
					// unavailable. Modules in any other state are skipped.
					Sequence_EnsureStateUnavailableIfInactive(context.NewChild(), moduleGroup);
					context.Yield();
					if(context.WaitForResponse(3))
						break;
					context.BreakAfterYield = true;
					goto case 3;

				case 3:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (Inactive->Unavailable) failed");

					// d. bring host server into state unavailable
					Sequence_EnsureStateUnavailableIfInactive(context.NewChild(), new String[]{_ModuleInformation.GetHostModuleName()});
					// Same suspend-or-fall-through pattern as the earlier steps, re-entering at
					// case 4.
					context.Yield();
					if(context.WaitForResponse(4))
						break;
					context.BreakAfterYield = true;
					goto case 4;

				case 4:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (Inactive->Unavailable) failed");

					// e. bring all servers into state released (like stop).
					Log.Debug(this, "Sequence_ReleaseApplication: release all Modules", null);

					// moduleGroup is the list captured in case 2, restored from the stack if the
					// run was suspended since then.
					Sequence_StateUnavailableToReleased(context.NewChild(), moduleGroup);
					context.Yield();
					if(context.WaitForResponse(5))
						break;
					context.BreakAfterYield = true;
					goto case 5;

				case 5:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (Unavailable->Released) failed");

					// f. bring host server into state released (like stop).
					Sequence_StateUnavailableToReleased(context.NewChild(), new String[]{_ModuleInformation.GetHostModuleName()});
					// The host is released last, after all other modules have been released.
					context.Yield();
					if(context.WaitForResponse(6))
						break;
					context.BreakAfterYield = true;
					goto case 6;

				case 6:
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (Unavailable->Released) failed");
					cachedLoadedModuleNames = _ModuleInformation.GetAllLoadedModuleNames();
					// Expects the release steps to have removed every module, host included. Any
					// remaining count is reported in the assertion message.
					DbC.Assert(this, cachedLoadedModuleNames.Length==0, "not all modules unloaded remaining: " + cachedLoadedModuleNames.Length, null);

					// All servers are released (with host!)
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;

				default:
					throw new ExecutionFinishedException();
			}

			context.PushObject(moduleGroup);
			context.PushObject(moduleNotAliveF);
		}

		/// <summary>
		/// Runs the available step for the given module names. Sequence_SetupApplication_Impl and
		/// Sequence_EnsureStateRunning_Impl both call it.
		/// </summary>
		internal void Sequence_EnsureStateAvailable(SequenceContext context, String[] ModuleGroup)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_EnsureStateAvailable_Proxy);

			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new Object[]{ModuleGroup});
		}

		[SequenceImplementationFound]
		private void Sequence_EnsureStateAvailable_Proxy(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateAvailable_Impl(context, (String[])parameters[0]);
		}

		/// <summary>
		/// Retries the whole group until one complete pass returns true for every module. Example:
		/// with three modules where the second returns false, everyServerOk is false after the
		/// pass, so all three are requested again. An exception from any module ends the sequence
		/// at once instead of retrying.
		/// </summary>
		private void Sequence_EnsureStateAvailable_Impl(SequenceContext context, String[] ModuleGroup)
		{
			bool									everyServerOk = true;
			int										moduleCounter = 0;
			String									moduleName = null;
			CModuleLifetimeClient	modulelc;
			bool									requestOk;
			int										resumePosition;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Begin;

			resumePosition = context.ExecutionPosition;
			if (resumePosition != 0)
			{
				moduleName = (String)context.PopObject();
				moduleCounter = (int)context.PopObject();
				everyServerOk = (bool)context.PopObject();
			}
			// Only position 1 exists, because this sequence has a single child call that can
			// suspend.
			if (resumePosition > 1)
				throw new ExecutionFinishedException();

			// The diagnostic break runs only on a fresh start, not on resume.
			if (resumePosition == 0 && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			do
			{
				// On resume, the restored counter and flag must survive into the for loop, so the
				// reset is skipped for that first pass.
				if (resumePosition != 1)
				{
					everyServerOk = true;
					moduleCounter = 0;
				}

				// The for loop has no initializer, so a resumed run continues at the saved module
				// index instead of starting again at index 0.
				for ( ; moduleCounter < ModuleGroup.Length ; moduleCounter++)
				{
					if (resumePosition != 1)
					{
						moduleName = ModuleGroup[moduleCounter];
						modulelc = _ModuleInformation.GetModuleLifetimeClient(moduleName);

						// The child is a per-module sequence on that module's lifetime client. The
						// true argument is passed through unchanged.
						modulelc.Sequence_EnsureStateAvailable(context.NewChild(), true);
						context.Yield();
						if(context.WaitForResponse(1))
						{
							// Pushed as flag, counter, name, so that the pops at entry read name
							// first.
							context.PushObject(everyServerOk);
							context.PushObject(moduleCounter);
							context.PushObject(moduleName);
							return;
						}
						context.BreakAfterYield = true;
					}
					// From here on, every module in this and later passes starts its own child.
					resumePosition = 0;

					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					// A failure is rethrown wrapped as ApplicationServerException, and the message
					// names the module where the group stopped.
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change to state available for group of Modules aborted at Module " + moduleName);

					// The child must have returned exactly one response parameter before it is
					// read as a boolean.
					context.ExecutionResult.Result.AssertResponseParameters(1);
					requestOk = context.ExecutionResult.ToBoolean();
					if (!requestOk)
						everyServerOk = false;
				}
			}
			while (!everyServerOk);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Moves loaded, running modules of the group to inactive. Names that are not loaded, or
		/// whose client is not running, are passed over.
		/// </summary>
		internal void Sequence_EnsureStateInactiveIfActive(SequenceContext context, String[] ModuleGroup)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_EnsureStateInactiveIfActive_Proxy);

			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new Object[]{ModuleGroup});
		}

		[SequenceImplementationFound]
		private void Sequence_EnsureStateInactiveIfActive_Proxy(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateInactiveIfActive_Impl(context, (String[])parameters[0]);
		}

		/// <summary>
		/// Follows the same resume and retry shape as Sequence_EnsureStateAvailable_Impl. The
		/// difference is that skipped modules never start a child.
		/// </summary>
		private void Sequence_EnsureStateInactiveIfActive_Impl(SequenceContext context, String[] ModuleGroup)
		{
			bool								everyServerOk = true;
			int									moduleCounter = 0;
			String								moduleName = null;
			CModuleLifetimeClient	modulelc;
			bool								requestOk;
			int									resumePosition;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Begin;

			resumePosition = context.ExecutionPosition;
			if (resumePosition != 0)
			{
				moduleName = (String)context.PopObject();
				moduleCounter = (int)context.PopObject();
				everyServerOk = (bool)context.PopObject();
			}
			if (resumePosition > 1)
				throw new ExecutionFinishedException();

			if (resumePosition == 0 && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			do
			{
				if (resumePosition != 1)
				{
					everyServerOk = true;
					moduleCounter = 0;
				}

				for ( ; moduleCounter < ModuleGroup.Length ; moduleCounter++)
				{
					if (resumePosition != 1)
					{
						moduleName = ModuleGroup[moduleCounter];
						// continue goes straight to the next index, so the result check below is
						// not run for a module that started no child.
						if (!_ModuleInformation.IsModuleLoaded(moduleName))
							continue;

						modulelc = _ModuleInformation.GetModuleLifetimeClient(moduleName);
						// Only modules reported as running are asked to change state. All other
						// states are left as they are.
						if (!modulelc.IsInStateRunning())
							continue;

						modulelc.Sequence_EnsureStateInactive(context.NewChild(), true);
						context.Yield();
						if(context.WaitForResponse(1))
						{
							context.PushObject(everyServerOk);
							context.PushObject(moduleCounter);
							context.PushObject(moduleName);
							return;
						}
						context.BreakAfterYield = true;
					}
					resumePosition = 0;

					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					// Reached only for modules that started a child, because the skips above
					// bypass this code.
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change to state inactive for group of Modules aborted at Module " + moduleName);

					context.ExecutionResult.Result.AssertResponseParameters(1);
					requestOk = context.ExecutionResult.ToBoolean();
					if (!requestOk)
						everyServerOk = false;
				}
			}
			while (!everyServerOk);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Runs the available step for the whole group first, then asks each module to reach
		/// running.
		/// </summary>
		private void Sequence_EnsureStateRunning(SequenceContext context, String[] ModuleGroup)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_EnsureStateRunning_Proxy);

			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new Object[]{ModuleGroup});
		}

		[SequenceImplementationFound]
		private void Sequence_EnsureStateRunning_Proxy(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateRunning_Impl(context, (String[])parameters[0]);
		}

		/// <summary>
		/// Has two suspension points: position 1 after the group-wide available step, and position
		/// 2 inside the per-module loop. The three locals are saved at both points.
		/// </summary>
		private void Sequence_EnsureStateRunning_Impl(SequenceContext context, String[] ModuleGroup)
		{
			bool								everyServerOk = true;
			int									moduleCounter = 0;
			String								moduleName = null;
			CModuleLifetimeClient	modulelc;
			bool								requestOk;
			int									resumePosition;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Begin;

			resumePosition = context.ExecutionPosition;
			if (resumePosition != 0)
			{
				moduleName = (String)context.PopObject();
				moduleCounter = (int)context.PopObject();
				everyServerOk = (bool)context.PopObject();
			}
			// Positions above 2 do not exist in this sequence, so they signal a finished or
			// misused run.
			if (resumePosition > 2)
				throw new ExecutionFinishedException();

			if (resumePosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				// The whole group goes through the available step, with its own retries, before
				// any module is asked to run.
				Sequence_EnsureStateAvailable(context.NewChild(), ModuleGroup);
				context.Yield();
				if(context.WaitForResponse(1))
				{
					context.PushObject(everyServerOk);
					context.PushObject(moduleCounter);
					context.PushObject(moduleName);
					return;
				}
				context.BreakAfterYield = true;
				// Moves on to position 1 so that the break and the loop below behave as they would
				// after a resume at 1.
				resumePosition = 1;
			}

			// This break fires both on a resume at 1 and after the available step finished in
			// place.
			if (resumePosition == 1 && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			do
			{
				// Only a resume at 2 keeps the restored counter. Positions 0 and 1 start a new
				// pass at index 0.
				if (resumePosition != 2)
				{
					everyServerOk = true;
					moduleCounter = 0;
				}

				for ( ; moduleCounter < ModuleGroup.Length ; moduleCounter++)
				{
					if (resumePosition != 2)
					{
						moduleName = ModuleGroup[moduleCounter];
						modulelc = _ModuleInformation.GetModuleLifetimeClient(moduleName);

						// Each module's client runs its own running sequence. A false result makes
						// the whole group run again in the next pass.
						modulelc.Sequence_EnsureStateRunning(context.NewChild(), true);
						context.Yield();
						if(context.WaitForResponse(2))
						{
							context.PushObject(everyServerOk);
							context.PushObject(moduleCounter);
							context.PushObject(moduleName);
							return;
						}
						context.BreakAfterYield = true;
					}
					resumePosition = 0;

					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change to state Running for group of Modules aborted at Module " + moduleName);

					// The boolean result decides whether another pass over the whole group is
					// needed.
					requestOk = context.ExecutionResult.ToBoolean();
					if (!requestOk)
						everyServerOk = false;
				}
			}
			while (!everyServerOk);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Called from the setup loop. The group is first brought to running and then to active.
		/// </summary>
		internal void Sequence_EnsureStateActive(SequenceContext context, String[] ModuleGroup)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_EnsureStateActive_Proxy);

			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new Object[]{ModuleGroup});
		}

		[SequenceImplementationFound]
		private void Sequence_EnsureStateActive_Proxy(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateActive_Impl(context, (String[])parameters[0]);
		}

		/// <summary>
		/// Same two-stage shape as Sequence_EnsureStateRunning_Impl, with the running sequence as
		/// its first stage.
		/// </summary>
		private void Sequence_EnsureStateActive_Impl(SequenceContext context, String[] ModuleGroup)
		{
			bool								everyServerOk = true;
			int									moduleCounter = 0;
			String								moduleName = null;
			CModuleLifetimeClient	modulelc;
			bool								requestOk;
			int									resumePosition;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Begin;

			resumePosition = context.ExecutionPosition;
			if (resumePosition != 0)
			{
				moduleName = (String)context.PopObject();
				moduleCounter = (int)context.PopObject();
				everyServerOk = (bool)context.PopObject();
			}
			if (resumePosition > 2)
				throw new ExecutionFinishedException();

			if (resumePosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				// Through Sequence_EnsureStateRunning this also covers the available step, so one
				// call takes a group from not yet available all the way to active.
				Sequence_EnsureStateRunning(context.NewChild(), ModuleGroup);
				context.Yield();
				if(context.WaitForResponse(1))
				{
					context.PushObject(everyServerOk);
					context.PushObject(moduleCounter);
					context.PushObject(moduleName);
					return;
				}
				context.BreakAfterYield = true;
				resumePosition = 1;
			}

			if (resumePosition == 1 && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			do
			{
				if (resumePosition != 2)
				{
					everyServerOk = true;
					moduleCounter = 0;
				}

				for ( ; moduleCounter < ModuleGroup.Length ; moduleCounter++)
				{
					if (resumePosition != 2)
					{
						moduleName = ModuleGroup[moduleCounter];
						modulelc = _ModuleInformation.GetModuleLifetimeClient(moduleName);

						// A false result from any module makes the whole group go through this
						// loop again.
						modulelc.Sequence_EnsureStateActive(context.NewChild(), true);
						context.Yield();
						if(context.WaitForResponse(2))
						{
							context.PushObject(everyServerOk);
							context.PushObject(moduleCounter);
							context.PushObject(moduleName);
							return;
						}
						context.BreakAfterYield = true;
					}
					resumePosition = 0;

					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change to state Active for group of Modules aborted at Module " + moduleName);

					context.ExecutionResult.Result.AssertResponseParameters(1);
					requestOk = context.ExecutionResult.ToBoolean();
					if (!requestOk)
						everyServerOk = false;
				}
			}
			while (!everyServerOk);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Makes inactive modules unavailable, asking each one for persistency first. It runs only
		/// a single pass with no retry.
		/// </summary>
		private void Sequence_EnsureStateUnavailableIfInactive(SequenceContext context, String[] ModuleGroup)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_EnsureStateUnavailableIfInactive_Proxy);

			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new Object[]{ModuleGroup});
		}

		[SequenceImplementationFound]
		private void Sequence_EnsureStateUnavailableIfInactive_Proxy(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateUnavailableIfInactive_Impl(context, (String[])parameters[0]);
		}

		/// <summary>
		/// Each module can suspend at two points: position 1 after the persistency request and
		/// position 2 after the state change. The lifetime client itself is saved, because the code
		/// after position 1 uses it without fetching it again.
		/// </summary>
		private void Sequence_EnsureStateUnavailableIfInactive_Impl(SequenceContext context, String[] ModuleGroup)
		{
			int									moduleCounter = 0;
			String								moduleName = null;
			CModuleLifetimeClient	modulelc = null;
			int									resumePosition;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Begin;

			resumePosition = context.ExecutionPosition;
			if (resumePosition != 0)
			{
				// Popped in reverse of the pushes: client, then name, then counter.
				modulelc = (CModuleLifetimeClient)context.PopObject();
				moduleName = (String)context.PopObject();
				moduleCounter = (int)context.PopObject();
			}
			// Only positions 0 to 2 are valid for this sequence.
			if (resumePosition > 2)
				throw new ExecutionFinishedException();

			if (resumePosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				// Only a fresh start resets the counter. A resumed run keeps the module index it
				// stopped at.
				moduleCounter = 0;
			}

			for ( ; moduleCounter < ModuleGroup.Length ; moduleCounter++)
			{
				if (resumePosition == 0)
				{
					moduleName = ModuleGroup[moduleCounter];
					if (!_ModuleInformation.IsModuleLoaded(moduleName))
						continue;

					modulelc = _ModuleInformation.GetModuleLifetimeClient(moduleName);
					// Modules that are not inactive are skipped, and their state is not checked
					// further.
					if (!modulelc.IsInStateInactive())
						continue;

					// inform module to finishing activity and go into persistant state
					_ModuleInformation.Sequence_RequestPersistencyFromModule(context.NewChild(), moduleName);
					context.Yield();
					if(context.WaitForResponse(1))
					{
						context.PushObject(moduleCounter);
						context.PushObject(moduleName);
						context.PushObject(modulelc);
						return;
					}
					context.BreakAfterYield = true;
					// The persistency child finished in place, so the next block runs directly for
					// the same module.
					resumePosition = 1;
				}

				// True both on a resume at 1 and straight after the persistency child, so the
				// module becomes unavailable only after persistency was requested.
				if (resumePosition == 1)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						Debugger.Break();
					// Any failure from the persistency request is raised unwrapped before the
					// state change is tried.
					context.ExecutionResult.UnhandledExceptions.Rethrow();

					// Module is in persistent
					modulelc.Sequence_EnsureStateUnavailable(context.NewChild(), false);
					context.Yield();
					// A resume at 2 skips both blocks and goes straight to the rethrow for this
					// module.
					if(context.WaitForResponse(2))
					{
						context.PushObject(moduleCounter);
						context.PushObject(moduleName);
						context.PushObject(modulelc);
						return;
					}
					context.BreakAfterYield = true;
				}
				// Cleared so the next module starts at the persistency request.
				resumePosition = 0;

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (Inactive->Unavailable) for group of Modules aborted at Module " + moduleName);
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Releases every loaded module in the given group. Names that are no longer loaded are
		/// skipped.
		/// </summary>
		private void Sequence_StateUnavailableToReleased(SequenceContext context, String[] ModuleGroup)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_StateUnavailableToReleased_Proxy);

			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new Object[]{ModuleGroup});
		}

		[SequenceImplementationFound]
		private void Sequence_StateUnavailableToReleased_Proxy(SequenceContext context)
		{
			Object[] parameters = context.SequenceParameters;
			Sequence_StateUnavailableToReleased_Impl(context, (String[])parameters[0]);
		}

		/// <summary>
		/// A single pass with one suspension point. Only the counter and name are saved, because
		/// the client is fetched again for each module.
		/// </summary>
		private void Sequence_StateUnavailableToReleased_Impl(SequenceContext context, String[] ModuleGroup)
		{
			int									moduleCounter = 0;
			String								moduleName = null;
			CModuleLifetimeClient	modulelc;
			int									resumePosition;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Begin;

			resumePosition = context.ExecutionPosition;
			if (resumePosition != 0)
			{
				moduleName = (String)context.PopObject();
				// Popped in reverse of the pushes: name first, then counter.
				moduleCounter = (int)context.PopObject();
			}
			if (resumePosition > 1)
				throw new ExecutionFinishedException();

			if (resumePosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				moduleCounter = 0;
			}

			for ( ; moduleCounter < ModuleGroup.Length ; moduleCounter++)
			{
				if (resumePosition != 1)
				{
					moduleName = ModuleGroup[moduleCounter];
					// The check prevents asking for a client of a module that was never loaded or
					// was already released.
					if (!_ModuleInformation.IsModuleLoaded(moduleName))
						continue;

					modulelc = _ModuleInformation.GetModuleLifetimeClient(moduleName);

					// The false argument is passed through to the client's released sequence
					// unchanged.
					modulelc.Sequence_EnsureStateReleased(context.NewChild(), false);
					context.Yield();
					if(context.WaitForResponse(1))
					{
						context.PushObject(moduleCounter);
						context.PushObject(moduleName);
						return;
					}
					context.BreakAfterYield = true;
				}
				resumePosition = 0;

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				// The module's lifetime client is released only after its own state change
				// succeeded. A failure leaves it in place and ends the sequence.
				context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (Unavailable->Released) for group of Modules aborted at Module " + moduleName);
			
				// delete component instance in application server
				_ModuleInformation.ReleaseModuleLifetimeClient(moduleName);
			}

			// The final assertion in ReleaseApplication expects no loaded modules to remain once
			// these release steps have run.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
	} // end class CModuleGroupManagement
} // end namespace CoDIA.Components.DeviceApplicationServer.ModuleGroupManagement
