/*
 * Keeps a published list of functions whose enabled state reflects what is running right now, the
 * user's capabilities and whether online use is allowed. Every trigger (construction, function
 * start or stop, online-state, language or capability changes, and the hooks' OnFunctionsChanged
 * event) ends in InternalChecks. InternalChecks takes fresh descriptors from the hooks, copies
 * them, disables the copies that fail a check and writes them with the hooks' menus into the
 * Dataset. The hooks own the source list, and the Dataset holds only the adjusted copies.
 */
namespace PrireLin.Frameworks.FunctionManager
{
    using System;
    using System.Collections;
    using BrinoLin.Services.Application.UserInteraction;
    using FunctionExecutionService = BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using PrireLin;
    using PrireLin.DataTypes;
    

	/// <summary>
	/// Summary description for FunctionManager.
	/// </summary>
	internal sealed class FunctionManager : IDisposable
	{
		public FunctionManager(string moduleName, IFunctionManagerHooks hooks, FunctionExecutionServer functionExecutionServer, IDictionary moduleConfig)
		{
			_hooks = hooks;
			_hooks.OnFunctionsChanged += new OnFunctionsChangedDelegate(OnFunctionsChanged);

			_functionExecutionServer = functionExecutionServer;

			_dataset = new Dataset();
			_dataset.Initialize(moduleName, "FunctionManager", moduleConfig);

			// Publishes an initial state computed as if no function were running.
			InternalChecks(new RunningFunctionDescriptor[]{});
		}
		
		public void FunctionStarted(FunctionExecutionService.FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
		{
			_hooks.FunctionStarted(handle, descriptor, runningFunctions);
			InternalChecks(runningFunctions);
		}

		public void FunctionStopped(FunctionExecutionService.FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
		{
			_hooks.FunctionTerminated(handle, descriptor, runningFunctions);
			InternalChecks(runningFunctions);
		}

		public void OnlineAllowedStateChanged(bool onlineAllowed)
		{
			RunningFunctionDescriptor[] runningFunctions = _functionExecutionServer.RunningFunctions;

			// Stored before the hook and the recompute so that InternalChecks already sees the new
			// value.
			_onlineAllowed = onlineAllowed;
			
			_hooks.OnlineAllowedStateChangedEvent(onlineAllowed, runningFunctions);

			InternalChecks(runningFunctions);
		}

		public void LanguageChanged()
		{
			this.OnFunctionsChanged();
		}

		public void UserCapabilitiesChanged(EUserCapabilities userCapabilities)
		{
			// Stored first because CheckUserCapabilities reads this field during the recompute.
			_userCapabilities = userCapabilities;

			this.OnFunctionsChanged();
		}

		internal Dataset Dataset
		{
			get { return _dataset; }
		}

		private void OnFunctionsChanged()
		{
			this.InternalChecks(_functionExecutionServer.RunningFunctions);
		}

		private void UpdateDataset(PrireLinFunctionDescriptor[] functions)
		{
			_dataset.Container.Functions.Value = functions;
			_dataset.Container.Menus.Value = _hooks.GetMenus();
            // Closes the transaction only after both functions and menus are set, so the two
            // values are finished together.
            _dataset.Container.ToplevelTreenode.TransactionFinished();
		}

		public void InternalChecks(RunningFunctionDescriptor[] runningFunctions)
		{
			PrireLinFunctionDescriptor[] functions = _hooks.GetFunctions();

			PrireLinFunctionDescriptor[] newFunctions = new PrireLinFunctionDescriptor[functions.Length];

			// Iterate through all functions
			for(int i = 0; i < functions.Length; i++)
			{				
				// Get a copy of this descriptor
				newFunctions[i] = functions[i].CloneAs();
				// Only the copy is modified, so the descriptors the hooks hold keep their original
				// state.
				PrireLinFunctionDescriptor descriptor = newFunctions[i];

				if(descriptor.Enabled)
				{
					// Check MaxInstance running functions
					if(!CheckMaxInstance(descriptor, runningFunctions))
						descriptor.SetEnabledState(FunctionState.NOT_ENABLED_MAXINSTANCERUNNING);
					
						// Check for Up- and Download conflicts
					else if(!CheckUpDownloadCategory(descriptor, runningFunctions))
						descriptor.SetEnabledState(FunctionState.NOT_ENABLED_FUNCTIONRUNNING);

						// Check for user capabilities
					else if(!CheckUserCapabilities(descriptor))
						descriptor.SetEnabledState(FunctionState.NOT_ENABLED_CAPABILITIES);

						// Check for online functions
					else if(descriptor.EnabledInMenus && descriptor.IsOnlineFunction && !_onlineAllowed)
						descriptor.SetEnabledInMenusState(FunctionState.NOT_ENABLED_ONLINESTATE);
				}
			}

			this.UpdateDataset(newFunctions);
		}

		private bool CheckUserCapabilities(PrireLinFunctionDescriptor descriptor)
		{
			// Relies on the ordering of EUserCapabilities values: any level at or below the
			// current one passes.
			return (descriptor.RequiredUserCapabilities <= _userCapabilities);
		}

		private bool CheckMaxInstance(PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
		{
			uint counter = 0;
			foreach(RunningFunctionDescriptor runningFunctionDescriptor in runningFunctions)
				if(runningFunctionDescriptor.Descriptor.InternalName == descriptor.InternalName)
					counter++;

			// Matches on InternalName. For example, with MaxInstances 2 and two matching instances
			// running, the counter is 2, 2 < 2 fails, and the function is disabled; with
			// MaxInstances 0 it is always disabled.
			return counter < descriptor.MaxInstances;
		}

		private bool CheckUpDownloadCategory(PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
		{
			// Only one "UpDownload" function may run at a time: any running one blocks every other
			// function of that category, including another instance of itself.
			if(descriptor.Category == "UpDownload")
			{
				foreach(RunningFunctionDescriptor runningFunctionDescriptor in runningFunctions)
					if(runningFunctionDescriptor.Descriptor.Category == "UpDownload")
						return false;
			}

			return true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if(disposing)
				_dataset.Dispose();
		}

		private IFunctionManagerHooks _hooks;
		private Dataset _dataset;
		private FunctionExecutionServer _functionExecutionServer;
		/// <summary>
		/// Starts false, so online functions are disabled in menus until
		/// OnlineAllowedStateChanged(true) arrives.
		/// </summary>
		private bool _onlineAllowed;
		/// <summary>
		/// Applies until UserCapabilitiesChanged supplies the real value.
		/// </summary>
		private EUserCapabilities _userCapabilities = EUserCapabilities.USER_CAPABILITY_SIMPLE_OPERATOR;
	}
}
