/*
 * Extends the wizard action with a UI control whose Enabled state and text the action drives.
 * Activate stores the managers, disables the control, sets its localized caption, and subscribes
 * to session, data-state and command-state events. Each of these events, and each change of
 * Enabled, SessionAction or CommandDataPath while activated, recomputes the state in
 * UpdateControlState. That method combines the Enabled override, the session-action check, the
 * adapter's enabled and visible flags, and masterEnabled. AssignedControlStateChanged fires only
 * when the result differs from the last state written. Deactivate unsubscribes, disables the
 * control and drops the references.
 */
using System;
using System.ComponentModel;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Infrastructure.Helper;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
    public class WizardAction : VirtualWizardAction
    {
        #region events

        /// <summary>
        /// Occurs when the state of the assigned control changed.
        /// </summary>
        [Description("Occurs when the state of the assigned control changed.")]
        [Browsable(true)]
        public event EventHandler AssignedControlStateChanged;
        #endregion

        #region fields

        /// <summary>
        /// An enum whose entry label is looked up as a resource key to give the control its text.
        /// </summary>
        private ActionCaption caption;
        /// <summary>
        /// Default means computed from the session and command state, False forces the control off,
        /// and any other setting skips those checks. masterEnabled still applies in every case.
        /// </summary>
        private BooleanSetting enabled = BooleanSetting.Default;
        private IInformationManager informationManager;
        private IResourceManager resourceManager;

        private Control assignedControl;
        /// <summary>
        /// The last state written to the control; comparing against it keeps UpdateControlState
        /// from raising events when nothing changed.
        /// </summary>
        private bool assignedControlEnabled = false;
        /// <summary>
        /// A false value keeps the control disabled whatever else holds; Deactivate resets it to
        /// true.
        /// </summary>
        private bool masterEnabled = true;//The master enabled determines whether the wizard action has responsability to change the control state or if someone else has

        #endregion

        public WizardAction(ActionCaption actionCaption, SessionAction defaultSessionAction, PageSelection defaultSwitchTo) : base (defaultSessionAction, defaultSwitchTo, true)
        {
            // Activated is false during construction, so the setter only stores the caption and
            // raises PropertiesChanged.
            Caption = actionCaption;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ActionCaption Caption
        {
            get
            {
                return caption;
            }
            set
            {
                if (value != caption)
                {
                    this.caption = value;
                    if (this.Activated)
                    {
                        // While activated, a new caption is translated and shown immediately.
                        this.assignedControl.Text = resourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(caption));
                    }
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Caption"));
                }

            }

        }

        /// <summary>
        /// Specify, when the wizard should disable or enable the control, the other states stay transparent. This setting overrides the SessionAction setting!
        /// </summary>
        [DefaultValue(BooleanSetting.Default)]
        public BooleanSetting Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                if (value != this.enabled)
                {
                    this.enabled = value;
                    if (this.Activated)
                    {
                        this.UpdateControlState();
                    }
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Enabled"));
                }
            }
        }
		public override DataPath CommandDataPath
		{
			get
			{
				return base.CommandDataPath;
			}
			set
			{
                // The base class may have replaced the adapter, and a new adapter needs this
                // class's state handler. The state is recomputed afterwards because the adapter's
                // flags feed into it, including when the path is cleared.
                base.CommandDataPath = value;

                if (this.Activated && base.CommandDataPath != null)
                {
                    commandObject.CommandStateChanged += new CommandStateChangedEventHandler(CommandObject_CommandStateChanged);
                }

                if(this.Activated)
                {
                    this.UpdateControlState();
                }
			}
        }

		public override SessionAction SessionAction
		{
			get
			{
				return base.SessionAction;
			}
			set
			{
                // The change is detected before the base assignment, so the state is recomputed
                // only when the value really differs.
                bool changedValue = !(value == base.SessionAction);
                base.SessionAction = value;
                if (changedValue && this.Activated)
                {
                    this.UpdateControlState();
                }
			}
		}

        /// <summary>
        /// Gets the control the action is related to. Use it for exact behaviour control of an wizard action.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control AssignedControl
        {
            get
            {
                return this.assignedControl;
            }
        }
        /// <summary>
        /// Returns whether the action itself would like to enable the assigned control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AssignedControlEnabled
        {
            get
            {
                return this.assignedControlEnabled;
            }
        }

		/// <summary>
		/// Activates the Control Set
		/// </summary>
		/// <param name="controlManager"></param>
        public virtual void Activate(Control assignedControl, IInformationManager informationManager, IControlManager controlManager, IResourceManager resourceManager, bool masterEnabled)
		{
            // These fields must be set before base.Activate and UpdateControlState, which read
            // them.
            this.informationManager = informationManager;
            this.resourceManager = resourceManager;
            this.assignedControl = assignedControl;
            this.masterEnabled = masterEnabled;

            base.Activate(controlManager);
            if (commandObject != null)
            {
                commandObject.CommandStateChanged += new CommandStateChangedEventHandler(CommandObject_CommandStateChanged);
            }
            // The control starts disabled. UpdateControlState at the end may then enable it: with
            // Default, NoChange and no command, the result is true, so the control is enabled and
            // the event fires a second time.
            this.assignedControlEnabled = false;
            this.assignedControl.Enabled = this.assignedControlEnabled;
            this.assignedControl.Text = this.resourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(caption));

            this.OnAssignedControlStateChanged(EventArgs.Empty);

            this.informationManager.SessionStateChanged += new SessionStateChangedEventHandler(InformationManager_SessionStateChanged);
            this.informationManager.SummarizedDataStateChanged += new DataStateChangedEventHandler(InformationManager_SummarizedDataStateChanged);
            
            this.UpdateControlState();
		}

        public override void Deactivate()
        {
            if (this.Activated)
            {
                // Cleared first so that a later Activate starts from the normal state unless it
                // passes false again.
                this.masterEnabled = true;
                if (commandObject != null)
                {
                    // Unsubscribing with a new delegate works because delegates compare by target
                    // and method.
                    this.commandObject.CommandStateChanged -= new CommandStateChangedEventHandler(this.CommandObject_CommandStateChanged);
                }
                base.Deactivate();

                this.informationManager.SessionStateChanged -= new SessionStateChangedEventHandler(this.InformationManager_SessionStateChanged);
                this.informationManager.SummarizedDataStateChanged -= new DataStateChangedEventHandler(this.InformationManager_SummarizedDataStateChanged);

                // The control is left disabled and all manager references are dropped, which makes
                // Activated false.
                this.assignedControl.Enabled = false;
                this.assignedControl = null;
                this.informationManager = null;
                this.resourceManager = null;
            }
        }
        private void InformationManager_SessionStateChanged(object sender, SessionStateChangedEventArgs e)
        {
            // Each handler recomputes only while activated, because UpdateControlState reads
            // informationManager and assignedControl, which Deactivate sets to null.
            if (this.Activated)
            {
                this.UpdateControlState();
            }
        }
        private void InformationManager_SummarizedDataStateChanged(object sender, DataStateChangedEventArgs e)
        {
            if (this.Activated)
            {
                this.UpdateControlState();
            }
        }
        private void CommandObject_CommandStateChanged(object sender, CommandStateChangedEventArgs e)
        {
            if (this.Activated)
            {
                this.UpdateControlState();
            }
        }
        private void UpdateControlState()
        {
            // Starts from true and ANDs in each condition. Example: with Default, NoChange, and an
            // adapter that is enabled but not visible, the result is false. With True and
            // masterEnabled false, the result is also false.
            bool newAssignedControlEnabled = true;
            if (this.enabled == BooleanSetting.Default)
            {
                if (this.SessionAction != SessionAction.NoChange)
                {
                    // The session and data state are consulted only for actions other than
                    // NoChange.
                    newAssignedControlEnabled = newAssignedControlEnabled && SessionStateHelper.IsSessionActionAllowed(informationManager.SessionState, informationManager.SummarizedDataState, this.SessionAction);
                }
                if (commandObject != null)
                {
                    // The command must be both enabled and visible.
                    newAssignedControlEnabled = newAssignedControlEnabled && commandObject.IsEnabled && commandObject.IsVisible;
                }
            }
            else if(this.enabled == BooleanSetting.False)
            {
                newAssignedControlEnabled = false;
            }
            // Applied last, so masterEnabled overrides even an explicit Enabled setting.
            newAssignedControlEnabled = newAssignedControlEnabled && this.masterEnabled;
            
            if (newAssignedControlEnabled != this.assignedControlEnabled)
            {
                this.assignedControlEnabled = newAssignedControlEnabled;
                this.assignedControl.Enabled = newAssignedControlEnabled;
                this.OnAssignedControlStateChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Calls control state changed.
        /// </summary>
        /// <param name="e">Not used</param>
        protected virtual void OnAssignedControlStateChanged(EventArgs e)
        {
            // Raised with this action as the sender.
            if (this.AssignedControlStateChanged != null)
            {
                this.AssignedControlStateChanged(this, e);
            }
        }
    }
}
