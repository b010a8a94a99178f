using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Resources;
using System.Drawing;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	/// <summary>
	/// Button for trigger a CodiA command
	/// </summary>
	[ToolboxBitmap(typeof(Button))]
    [ToolboxItem(true)]
	public class CommandButton : ParameterControlBase, IButtonControl
	{

		#region Fields

		private static readonly object EventQueryCommandArgs = new object();
		private static readonly object EventButtonClick = new object();
		private static readonly object EventCommandExecutionFinished = new object();

		/// <summary>
		/// The client references are set next to int.MinValue so they can be told apart in
		/// ObserverValueChanged.
		/// </summary>
		private const int CommandObserverRef = int.MinValue + 1;
		private const int LabelObserverRef = int.MinValue + 2;

		private AdvancedButton buttonValue;
		private System.ComponentModel.IContainer components;

		private string parameterLabel = "";

		/// <summary>
		/// The value starts Ready with no arguments. ControlStateChanged enables the button only
		/// while the value is ready.
		/// </summary>
		private PrireLin.DataTypes.CommandValue currentValue = new PrireLin.DataTypes.CommandValue(ECommandState.Ready, new string[0]);

		private ButtonOptions buttonOptions = null;


        private SessionAction virtualSessionAction = SessionAction.None;

        private bool virtualSessionActionExecutable = true;

		private string commandArgument = null;

        private DateTime lostFocusTimeStamp = DateTime.MinValue;

		/// <summary>
		/// -1 marks that no focus handle is cached. It is distinct from IntPtr.Zero, which GetFocus
		/// returns when no window in the thread has focus.
		/// </summary>
		private IntPtr cachedFocusControl = new IntPtr(-1);

		#endregion Fields



		#region Constructors

		public CommandButton() : base()
		{
			InitializeComponent();

			this.buttonOptions = new ButtonOptions(this.buttonValue);
			this.buttonOptions.PropertiesChanged += new PropertyChangedEventHandler(ButtonOptions_PropertiesChanged);

			// add tooltip for button
			this.tooltipControlClient.AddTooltipControl(this.buttonValue);

			// set default state
			this.ValidationEnabled = false;
			// The button starts disabled and stays so until ControlStateChanged computes an
			// enabled state.
			this.buttonValue.Enabled = false;

			// handle focus events to allow tabbing
			this.buttonValue.LostFocus += new EventHandler(OnControlLeave);
			this.buttonValue.GotFocus += new EventHandler(OnControlEnter);
		}

		#endregion Constructors



		#region Properties

		#region Codia Appearance

		/// <summary>
		/// Itemize the appearance of the button Component
		/// </summary>
		[Category("Codia Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonOptions ButtonOptions
		{
			get  { return this.buttonOptions; }
			set  { this.buttonOptions = value; }
		}

		#endregion Codia Appearance

		#region Codia Settings

		/// <summary>
		/// Executes a given sessionAction
		/// </summary>
		[Category("Codia Settings")]
		[DefaultValue(SessionAction.None)]
        public SessionAction VirtualSessionAction
        {
            get { return virtualSessionAction; }
            // The handler is detached under the old value before it is replaced. Otherwise a
            // handler attached for an old action would stay registered, since detaching depends on
            // virtualSessionAction.
            set
            {
                // remove handler from previous value (if existing)
                if((virtualSessionAction != SessionAction.None) && (informationManager != null)) informationManager.SummarizedDataStateChanged -= new DataStateChangedEventHandler(this.InformationManager_SummarizedDataStateChanged);

                // store new value
                this.virtualSessionAction = value;

                // add handler if new value is set (feature is switched on)
                if((virtualSessionAction != SessionAction.None) && (informationManager != null)) informationManager.SummarizedDataStateChanged += new DataStateChangedEventHandler(this.InformationManager_SummarizedDataStateChanged);

                // update control state
                if(informationManager != null) InformationManager_SummarizedDataStateChanged(this, null);
            }
        } 

		/// <summary>
		/// Itemize the commandargument to hand over wit this button click event (whole path concatinated in a string)
		/// </summary>
		[Category("Codia Settings")]
		[DefaultValue(null)]
		public string CommandArgument
		{
			get
			{ 
				return this.commandArgument;
			}
			set 
			{
				this.commandArgument = value;
			}
		}

        #endregion CodiA Settings

		#region Codia Events

		/// <summary>
		/// is fired when a button click should be handled.
		/// </summary>
		[Category("Codia Events")]
		public event EventHandler ButtonClick
		{
			add		{ Events.AddHandler(EventButtonClick, value); }
			remove	{ Events.RemoveHandler(EventButtonClick, value); }
		}

		/// <summary>
		/// is fired after command execution was finished.
		/// </summary>
		[Category("Codia Events")]
		public event CommandExecutionFinishedEventHandler CommandExecutionFinished
		{
			add		{ Events.AddHandler(EventCommandExecutionFinished, value); }
			remove	{ Events.RemoveHandler(EventCommandExecutionFinished, value); }
		}

		/// <summary>
		/// is fired when command args are queried for button click events. There is no default behaviour for command args therefore multiple command args must always be queried from code.
		/// </summary>
		[Category("Codia Events")]
		public event QueryCommandArgsEventHandler QueryCommandArgs
		{
			add		{ Events.AddHandler(EventQueryCommandArgs, value); }
			remove	{ Events.RemoveHandler(EventQueryCommandArgs, value); }
		}
        #endregion Codia Events CodiA Events

        #region General Widget Property

        /// <summary>
        /// Gets or sets the value displayed in the control.
        /// </summary>
        override public object Value
		{
			get { return base.Value; }
			// A CommandButton's value only changes through clicks and observer updates, never by
			// assignment.
			set { DbC.Fail(this, "Setting the value of a CommandButton is not allowed!"); }
		}

		#endregion General Widget Property

		#endregion



		#region Methods and Eventhandler

        #region private helpers

		protected virtual void OnCommandExecutionFinished(CommandExecutionFinishedEventArgs e)
		{
			// invoke the event handler method
			CommandExecutionFinishedEventHandler del = (CommandExecutionFinishedEventHandler)Events[CommandButton.EventCommandExecutionFinished];
			if(del != null) del(this, e);
		}

		protected virtual void OnQueryCommandArgs(QueryCommandArgsEventArgs e)
		{
			// invoke the event handler method
			QueryCommandArgsEventHandler del = (QueryCommandArgsEventHandler)Events[CommandButton.EventQueryCommandArgs];
			if(del != null) del(this, e);
		}

		protected virtual void OnButtonClick(EventArgs e)
		{
			EventHandler eh = (EventHandler)Events[CommandButton.EventButtonClick];
			if (eh!=null) eh(this,e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// Applies the caption once the control is loaded, because DesignMode and the parameter
			// label are not known at construction.
			this.ButtonOptions_PropertiesChanged(this, new PropertyChangedEventArgs("Text"));
		}

		private void InitializeComponent()
		{ 
			this.buttonValue = new PrireLin.Components.GUI.NativeControls.AdvancedButton(); 
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();

			this.buttonValue.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal; 
			this.buttonValue.AutoSize = true; 
			this.buttonValue.Dock = System.Windows.Forms.DockStyle.Top; 
			this.buttonValue.Location = new System.Drawing.Point(0, 0); 
			this.buttonValue.MultiLine = false; 
			this.buttonValue.Margin = new Padding(0); 
			this.buttonValue.Name = "buttonValue"; 
			this.buttonValue.Size = new System.Drawing.Size(434, 23); 
			this.buttonValue.TabIndex = 0; 
			this.buttonValue.Click += new System.EventHandler(this.buttonValue_Click); 

			this.Controls.Add(this.buttonValue); 

			this.Name = "CommandButton";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		} 

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override Control GetEditControl()
		{
			return this.buttonValue;
		}

		protected override ParameterControlType GetEditControlType()
		{
			return ParameterControlType.UserChangeable;
		}

		protected override CoDIAValue GetCurrentValue()
        {
			// Returns a clone so the caller cannot change currentValue.
			return (CoDIAValue)this.currentValue.Clone();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			DbC.RequireMemberNotNull(this, informationManager);

            // add handler for sessionAction (if set)
            if(this.virtualSessionAction != SessionAction.None) informationManager.SummarizedDataStateChanged += new DataStateChangedEventHandler(this.InformationManager_SummarizedDataStateChanged);
		}

		protected override void OnRelease(ReleaseReason reason)
		{
			DbC.RequireMemberNotNull(this, informationManager);

            // remove handler on summarizedDataState (if set)
            if(this.virtualSessionAction != SessionAction.None) informationManager.SummarizedDataStateChanged -= new DataStateChangedEventHandler(this.InformationManager_SummarizedDataStateChanged);

			// base call at the end to allow removing handlers before background information are deleted
			base.OnRelease (reason);
		}

		protected override void ResetControl()
		{
			// check for command state changed to 'processing' - provisional solution (mabye a command is triggered by a session action from outside the GUI)
			if(this.currentValue.State == ECommandState.Processing)
			{
				// reset cursor holded in waiting state
				interactionManager.ResetCursor(this, System.Windows.Forms.Cursors.AppStarting);

				// reset command value (there are still operations in progress from the perspective of the observed command)
				this.currentValue = new PrireLin.DataTypes.CommandValue(ECommandState.Ready, new string[0]);
			}
		}

		protected override void ControlStateChanged(bool enabled, bool readOnly)
		{
			// calc target state
			bool newEnabledState = enabled && !readOnly && currentValue.IsReady && virtualSessionActionExecutable;

			// check for undesired focus handling
			bool killsFocus = ((this.buttonValue.Enabled == true) && (newEnabledState == false) && (this.buttonValue.Focused == true));
			bool setsFocus = ((this.buttonValue.Enabled == false) && (newEnabledState == true));

			// Focus is moved to the next control before disabling, because a disabled focused
			// button would leave focus stranded.
			if(killsFocus) DotNetEnvironment.SelectNextControl(this.buttonValue, true);

			// update control enabled state
			this.buttonValue.Enabled = newEnabledState;

			// handle focus after enable/disable
			if(killsFocus)
			{
				// store current timestamp and control with focus
				lostFocusTimeStamp = DateTime.Now;
				// Records where focus went after moving away from the button. When the button is
				// enabled again, focus comes back only if it is still there.
				cachedFocusControl = Win32API.GetFocus();
			}
			else if(setsFocus)
			{
				// check if no other control was set to focus by user
				if(Win32API.GetFocus() == this.cachedFocusControl)
				{
					// detect if timespan between lost and set was too long
					TimeSpan dt = DateTime.Now - lostFocusTimeStamp;

					// Focus is restored if no window had focus, or if the button was re-enabled
					// within one second. After a longer gap, the user's current focus is kept.
					if((this.cachedFocusControl == IntPtr.Zero) || (dt.TotalMilliseconds < 1000))
					{
						// set focus back to control
						Win32API.SetFocus(this.buttonValue.Handle);
					}
				}

				// reset cached values
				lostFocusTimeStamp = DateTime.MinValue;
				cachedFocusControl = new IntPtr(-1);
			}
		}

		protected override void ObserverValueChanged(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
			validationParamaterChanged = false;

			switch(updateEvent.ClientReference)
			{
				case CommandObserverRef:
					// Captured before the update so that only a change from not ready to ready
					// raises CommandExecutionFinished.
					bool wasReady = this.currentValue.Value.IsReady;

					if(updateEvent.Value is PrireLin.DataTypes.CommandValue) this.currentValue = (PrireLin.DataTypes.CommandValue)updateEvent.Value;
					else DbC.Fail(this, "Invalid datatype for CommandButton! Expected 'CommandValue'.");

					OnControlValueChanged(this, EventArgs.Empty);

					// immediately call validation evaluation for updated state
					this.ControlStateChanged(parameterState.IsEnabled, parameterState.IsReadOnly);

					// set cursor to waitstate if command is processing
					if(this.currentValue.Value.IsReady)
					{
						// set cursor state to default state
						this.interactionManager.ResetCursor(this, System.Windows.Forms.Cursors.AppStarting);

						// check for command proceseed event (change from not ready -> ready)
						if(wasReady == false)
						{
							// fire the command execution finished event
							OnCommandExecutionFinished(new CommandExecutionFinishedEventArgs(this.currentValue.Value.State, this.currentValue.Value.Arguments));
						}
					}
					break;

				case LabelObserverRef:
					// convert observer update into parameter label
					this.parameterLabel = this.resourceManager.GetString(((BrinoLin.BasicDataTypes.LocalizedStringValue)updateEvent.Value).Value);

					// check if the label needs to be updated
					if(this.buttonOptions.Text == CaptionStyle.ParameterLabel) this.buttonValue.Text = parameterLabel;
					break;
			}
		}

		protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
		{
			// reset validation state
			isDataTypeCompliant = isValid = true;
		}

        #endregion private helpers



        #region Eventhandler

        private void ButtonOptions_PropertiesChanged(object sender, PropertyChangedEventArgs e)
		{
			// check if text has changed
			if(e.PropertyName == "Text")
			{
				// check for enum value
				switch(this.buttonOptions.Text)
				{
					case CaptionStyle.FixedText:
						this.buttonValue.Text = this.buttonOptions.FixedText;
						break;

					case CaptionStyle.None:
						this.buttonValue.Text = "";
						break;

					case CaptionStyle.ParameterLabel:
						if (this.DesignMode)
						{
							this.buttonValue.Text = "{.Label}";
						}
						else
						{
							this.buttonValue.Text = this.parameterLabel;
						}
						break;
				}
			}
			// check for updated text if it should not be overwritten
			else if((e.PropertyName == "FixedText") && (this.buttonOptions.Text == CaptionStyle.FixedText))
			{
				// update control text
				this.buttonValue.Text = this.buttonOptions.FixedText;
			}
		}

		/// <summary>
		/// Handler for global session state update events. This method will evaluate the new state and update the controls with which this handler is registered.
		/// </summary>
		/// <param name="sender">No semantic.</param>
		/// <param name="e">No semantic.</param>
		private void InformationManager_SummarizedDataStateChanged(object sender, DataStateChangedEventArgs e)
		{
            // evaluate session action for order service .. if sessionaction is undefined the button is immediatly sensitiv
            if(this.virtualSessionAction == SessionAction.None)
            {
                this.virtualSessionActionExecutable = true;
            }
            else
            {
                // check for session action 
                this.virtualSessionActionExecutable = SessionStateHelper.IsSessionActionAllowed(informationManager.SessionState, informationManager.SummarizedDataState, this.virtualSessionAction);
            }

			// update button state
			this.ControlStateChanged(this.parameterState.IsEnabled, this.parameterState.IsReadOnly);
		}

		private void buttonValue_Click(object sender, EventArgs e)
		{
            // get arguments for the command
            QueryCommandArgsEventArgs queryCommandArgsEvent = new QueryCommandArgsEventArgs(this.commandArgument, false);
            // A handler can set Cancel or replace the arguments. The default is a single entry
            // holding CommandArgument, which may be null.
            this.OnQueryCommandArgs(queryCommandArgsEvent);

			if(queryCommandArgsEvent.Cancel == false)
			{
				// trigger command execution
				this.currentValue = new PrireLin.DataTypes.CommandValue(ECommandState.Execute, queryCommandArgsEvent.CommandArgsArray);
				OnControlValueChanged(sender, e);

				// set parameter state to 'not modified' (no automatic cancel should be performed for the command)
				this.parameterState.IsCurrentlyModified = false;

				// update control state
				this.ControlStateChanged(this.parameterState.IsEnabled, this.parameterState.IsReadOnly);

				// set cursor to waitstate
				this.interactionManager.SetCursor(this, System.Windows.Forms.Cursors.AppStarting);

				// fire the button click event
				OnButtonClick(e);
			}
		}

		#endregion Eventhandler



		public void PerformClick()
		{
			this.buttonValue.PerformClick();
		}



		#region Implementation of IButtonControl

		[Category("Behavior")]
		[DefaultValue(DialogResult.None)]
		public DialogResult DialogResult
		{
			get { return this.buttonValue.DialogResult; }
			set { this.buttonValue.DialogResult = value; }
		}
		public void NotifyDefault(bool value)
		{
			this.buttonValue.NotifyDefault(value);
		}
		#endregion

		#endregion


	}

	/// <summary>
	/// The args array starts with one entry, and CommandArgs reads and writes that entry. If a
	/// handler sets CommandArgsArray to an empty array, CommandArgs throws.
	/// </summary>
	public class QueryCommandArgsEventArgs : CancelEventArgs
	{
        private string[] args;

        public string CommandArgs
		{
			get { return this.args[0]; }
			set { this.args[0] = value; }
		}

        public string[] CommandArgsArray
        {
            get { return this.args; }
            set { this.args = value; }
        }

        public QueryCommandArgsEventArgs(string commandArgs, bool cancel) : base(cancel)
		{
            this.args = new string[]{commandArgs};
		}
    }
}
