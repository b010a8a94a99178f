/*
 * Describes what a wizard action does: which page to switch to, which session action to perform,
 * and an optional command addressed by a data path, with an execution mode and an argument. Every
 * setter raises PropertiesChanged only on a real change. Activate attaches a control manager;
 * while attached, a CommandAdapter built from CommandDataPath and CommandRootPathProvider is
 * registered with it and re-registered when the path changes. Deactivate unregisters the adapter
 * and detaches the manager. The constructor's defaults drive designer serialization and reset, and
 * its flag can lock the switch target.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Components.GUI.NativeControls.Design;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{	
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public class VirtualWizardAction : Component, ICloneable
	{
        #region events

		/// <summary>
		/// Raised by OnPropertiesChanged after each effective property change, carrying the
		/// property's name.
		/// </summary>
		[Browsable(false)]
		public event PropertyChangedEventHandler PropertiesChanged;

        /// <summary>
        /// Occurs after the command set in switch options was executed. The arguments contain the command exection result. This event is only called when CommandExecution is set to 'ExecuteAndSwitchWhenReady'.
        /// </summary>
        [Description("Occurs after the command set in switch options was executed. The arguments contain the command exection result. This event is only called when CommandExecution is set to 'ExecuteAndSwitchWhenReady'.")]
        [Browsable(true)]
        public event SwitchCommandExecutionFinishedEventHandler CommandExecutionFinished;
        #endregion

		#region fields

        private string commandArgument = "";
        private CommandBehavior commandExecution = CommandBehavior.NoExecute;
		/// <summary>
		/// Together with commandDataPath, this builds the CommandAdapter on activation.
		/// </summary>
		private IDataPathProvider commandRootPathProvider;

		private DataPath commandDataPath;
		private SessionAction sessionAction;
		private PageSelection switchTo;
		private int specifiedPage = 0;
        /// <summary>
        /// Fixed at construction; when false, the SwitchTo and SpecifiedPage setters throw.
        /// </summary>
        private bool isSwitchToChangeable = true;
        /// <summary>
        /// Per-instance defaults used by ShouldSerializeSwitchTo/ShouldSerializeSessionAction and
        /// their Reset methods.
        /// </summary>
        private PageSelection defaultSwitchTo;
        private SessionAction defaultSessionAction;
        private bool clearActionAreaMessage = true;
		#endregion

		#region

        /// <summary>
        /// A non-null value is what makes Activated true.
        /// </summary>
        protected IControlManager controlManager;
        /// <summary>
        /// The adapter registered with controlManager while activated; it is protected so
        /// subclasses can subscribe to its events.
        /// </summary>
        protected CommandAdapter commandObject;

		#endregion

        /// <summary>
        /// Current and default values start equal, so neither ShouldSerialize method asks for
        /// serialization until a property changes.
        /// </summary>
        public VirtualWizardAction(SessionAction defaultSessionAction, PageSelection defaultSwitchTo, bool isSwitchToChangeable)
        {
            this.defaultSessionAction = defaultSessionAction;
            this.sessionAction = defaultSessionAction;
            
            this.defaultSwitchTo = defaultSwitchTo;
            this.switchTo = defaultSwitchTo;
            this.isSwitchToChangeable = isSwitchToChangeable;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal CommandAdapter CommandObject
        {
            get
            {
                return commandObject;
            }
            set
            {
                commandObject = value;
            }
        }
		public PageSelection SwitchTo
		{
			get
			{
				return switchTo;
			}
			set
			{
                // The lock is checked before the equality test, so even re-assigning the current
                // value throws.
                if (!isSwitchToChangeable)
                {
                    throw new InvalidOperationException("This parameter is not writable for this action.");
                }
                
                if (value != switchTo)
				{
					switchTo = value;
					OnPropertiesChanged(new PropertyChangedEventArgs("SwitchTo"));		
				}
				
			}
		}
        /// <summary>
        /// Follows the designer's ShouldSerialize/Reset naming convention, used here instead of
        /// DefaultValue because the default differs per instance.
        /// </summary>
        private bool ShouldSerializeSwitchTo()
        {
            return !(this.switchTo == defaultSwitchTo);
        }
        private void ResetSwitchTo()
        {
            this.SwitchTo = defaultSwitchTo;
        }
        [DefaultValue(0)]
		public int SpecifiedPage
		{
			get
			{
				return specifiedPage;
			}
			set
			{
                if (!isSwitchToChangeable)
                {
                    throw new InvalidOperationException("This parameter is not writable for this action.");
                }
                
                if (value != specifiedPage)
				{
					specifiedPage = value;
					OnPropertiesChanged(new PropertyChangedEventArgs("SpecifiedPage"));		
				}
				
			}
		}

        [DefaultValue(null)]
        public virtual DataPath CommandDataPath
		{
			get
			{
				return commandDataPath;
			}
			set
			{
				// While activated, the old adapter is unregistered before the path is replaced,
				// and a new one is built from the new path and the current root provider. When not
				// activated, the path is only stored and Activate builds the adapter later.
				// Setting null while activated leaves no adapter.
				if (value != commandDataPath)
				{
                    if (this.Activated && commandObject != null)
                    {
                        controlManager.UnregisterManageableControl(commandObject);
                        commandObject = null;
                    }
					commandDataPath = value;
                    if (this.Activated && commandDataPath != null)
                    {
                        commandObject = new CommandAdapter(commandDataPath, commandRootPathProvider);
                        controlManager.RegisterManageableControl(commandObject);
                    }
					OnPropertiesChanged(new PropertyChangedEventArgs("CommandDataPath"));		
				}

			}
		}
		[DefaultValue(null)]
		public virtual IDataPathProvider CommandRootPathProvider
		{
			get
			{
				return commandRootPathProvider;
			}
			set
			{
				if (value != commandRootPathProvider)
				{
					commandRootPathProvider = value;
                    // A new provider is pushed into the existing adapter rather than rebuilding
                    // it.
                    if (commandObject != null)
                    {
                        commandObject.RootPathProvider = commandRootPathProvider;
                    }
                    OnPropertiesChanged(new PropertyChangedEventArgs("CommandRootPathProvider"));		
				}
			}		

		}
        [DefaultValue("")]
        public string CommandArgument
		{
			get
			{
                return commandArgument;
			}
			set
			{
                if (value != commandArgument)
				{
                    commandArgument = value;
					OnPropertiesChanged(new PropertyChangedEventArgs("CommandArgument"));		
				}
			}		
		}

        [DefaultValue(CommandBehavior.NoExecute)]
        public CommandBehavior CommandExecution
		{
			get
			{
				return commandExecution;
			}
			set
			{
				if (value != commandExecution)
				{
					commandExecution = value;
					OnPropertiesChanged(new PropertyChangedEventArgs("CommandExecution"));		
				}
				
			}
		}

        /// <summary>
        /// Virtual so that subclasses can react to changes of the session action.
        /// </summary>
        public virtual SessionAction SessionAction
		{
			get
			{
				return sessionAction;
			}
			set
			{
                if (value != sessionAction)
				{
					sessionAction = value;
					OnPropertiesChanged(new PropertyChangedEventArgs("SessionAction"));		
				}
				
			}
		}
        protected bool ShouldSerializeSessionAction()
        {
            return !(this.sessionAction == defaultSessionAction);
        }
        protected void ResetSessionAction()
        {
            this.SessionAction = defaultSessionAction;
        }
        [DefaultValue(true)]
        public bool ClearActionAreaMessage
        {
            get
            {
                return clearActionAreaMessage;
            }
            set
            {
                if (value != clearActionAreaMessage)
                {
                    clearActionAreaMessage = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("ClearActionAreaMessage"));		
                }
            }
        }
        /// <summary>
        /// Derived only from whether a control manager is attached.
        /// </summary>
        protected bool Activated
		{
			get
			{
				return this.controlManager != null;
			}
		}
		/// <summary>
		/// Activates the Control Set
		/// </summary>
		/// <param name="controlManager"></param>
		public virtual void Activate(IControlManager controlManager)
		{
            // Replaces any previous manager. The adapter is rebuilt from the current path, or
            // cleared when there is none.
            this.controlManager = controlManager;
			if (CommandDataPath != null)
			{
				commandObject = new CommandAdapter(CommandDataPath, CommandRootPathProvider);
				this.controlManager.RegisterManageableControl(commandObject);
			}
			else
			{
				commandObject = null;
			}

		}
        public virtual void Deactivate()
        {
            if (this.Activated)
            {
                if (commandObject != null)
                {
                    // commandObject is not cleared here; the next Activate reassigns it in both
                    // branches.
                    this.controlManager.UnregisterManageableControl(this.commandObject);
                }
                controlManager = null;
            }
        }
        protected virtual void OnPropertiesChanged(PropertyChangedEventArgs e)
		{
			if (this.PropertiesChanged != null)
			{
				this.PropertiesChanged(this, e);
			}
		}

        internal void RaiseCommandExecutionFinishedEvent(ExtActionPageSwitchEventArgs currentPageSwitchAction, PrireLin.DataTypes.ECommandState executionResult, params string[] executionResultMessages)
        {
            // Handlers may change e.NewIndex; it is written back afterwards, so if a handler turns
            // 3 into 1, the caller's switch arguments carry 1.
            SwitchCommandExecutionFinishedEventArgs e = new SwitchCommandExecutionFinishedEventArgs(currentPageSwitchAction.OldIndex, currentPageSwitchAction.NewIndex, executionResult, executionResultMessages);
            if (CommandExecutionFinished != null)
            {
                CommandExecutionFinished(this, e);
            }
            currentPageSwitchAction.NewIndex = e.NewIndex;
        }

        #region

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Fields are copied directly, bypassing the setters, so the clone raises no
            // PropertiesChanged and the SwitchTo lock cannot throw. controlManager and the event
            // subscriptions are not copied, so the clone starts out not activated.
            VirtualWizardAction result = new VirtualWizardAction(this.defaultSessionAction, this.defaultSwitchTo, this.isSwitchToChangeable);
            result.commandObject = this.commandObject;
            result.commandExecution = this.commandExecution;
            result.commandDataPath = this.commandDataPath;
            result.commandRootPathProvider = this.commandRootPathProvider;
            result.commandArgument = this.commandArgument;
            result.switchTo = this.switchTo;
            result.specifiedPage = this.specifiedPage;
            result.clearActionAreaMessage = this.clearActionAreaMessage;
            result.sessionAction = this.sessionAction;

            return result;
        }
        #endregion

    }
}
