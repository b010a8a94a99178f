/*
 * Hosts a device GUI as one layout: a message area, an identification area, a toolbar strip, a
 * scrolling content panel, an action area and a status bar, plus a set of manager components
 * created alongside them. The constructor builds the controls, subscribes to manager and panel
 * events and sets up a help observer. ActivateServices (moved onto the UI thread when needed)
 * applies module attributes, hands over the resource manager and starts the managers. Handing over
 * the resource manager raises the provider's Initialize event, whose handler loads icons and texts
 * and hooks the GuiManager state events that keep the status bar labels current. A dictionary of
 * progress entries feeds a combined progress bar, DeactivateServices chains GuiManager shutdown to
 * the shutdown of both services before calling back, and the accessibility store with its command
 * objects is built lazily on first use.
 */
namespace PrireLin.Frameworks.GUIBase.BaseControls {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Localization;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application;
    using BrinoLin.Services.Application.DataAccess;
    using PrireLin;
    using PrireLin.Frameworks.GUIBase.ServiceSupport;
    using PrireLin.Infrastructure;
    using PrireLin.Infrastructure.Helper;
    using PrireLin.Infrastructure.PersistentSettings;
    using PrireLin.Infrastructure.Threading;
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
    using PrireLin.Components.GUI.NativeControls.InteractiveUiDesign;
    using PrireLin.Components.GUI.NativeControls.MessageArea;
    using PrireLin.Components.GUI.NativeControls.MsaaFramework;
    using PrireLin.DataTypes;
    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.StandardControls.Components;
    using PrireLin.Services.Infrastructure;
    using Win32API = System.Win32API;

    /// <summary>
    /// Besides being the visual host, the form acts as the progress provider that the constructor
    /// registers with interactionManager. It also answers accessibility queries through
    /// GetAccessibleObjects and GetAccessibleObject.
    /// </summary>
    [ToolboxItem(false)]
    public class BaseForm : ModalDialogSafeInvokableControl, IGuiBaseControl, IProgressInformationProvider, IAccessibilityStoreControl, ICustomAccessibleObjectProvider {
        // Fields
        private AccessibilityStore accessibilityStore;
        /// <summary>
        /// A 16x16 fully transparent bitmap shared by several status labels as their "no icon"
        /// image. GuiManager_SessionStateChanged compares the data source image against this exact
        /// instance to detect that no real icon has been set yet.
        /// </summary>
        private Bitmap transparentImage;
        /// <summary>
        /// Watches two data paths for the help location. It is added to dataAccessManager when
        /// guiManager raises Initialized and released when guiManager raises Release.
        /// </summary>
        private Observer helpObserver;
        /// <summary>
        /// The last received value is kept because one observer update may carry only the path or
        /// only the file name, and both are needed to build the full file name.
        /// </summary>
        private string helpPath;
        /// <summary>
        /// Holds the file name after it has been looked up through the resource manager, not the
        /// raw subscription value.
        /// </summary>
        private string helpFile;
        /// <summary>
        /// Starts true to match the DefaultValue attribute on the property below, so the designer
        /// does not serialize the default.
        /// </summary>
        private bool identificationAreaAvailable = true;
        /// <summary>
        /// Stored by SetExecutionEnvironment and only read later, by ActivateServices (passed to
        /// guiManager.Activate) and, for technicalFrameName, by CustomBeginInvoke.
        /// </summary>
        private string applicationFrameName;
        private string technicalFrameName;
        private bool toolbarsVisible = true;
        private bool statusbarVisible = true;
        /// <summary>
        /// The device diagnosis label is shown only when both this flag and statusbarVisible are
        /// true.
        /// </summary>
        private bool statusbarDeviceDiagnosisVisible;
        /// <summary>
        /// Keyed by the caller's reference object; CreateProgressInformation refuses a key that is
        /// already present, so each caller has at most one entry.
        /// </summary>
        private Dictionary<object, ProgressInformation> progressInfos = new Dictionary<object, ProgressInformation>();
        /// <summary>
        /// The last value seen by GuiManager_UserCapabilitiesChanged. SetStatusBarVisibility, the
        /// user role right-click handler and the default-mode menu item all read it.
        /// </summary>
        private EUserCapabilities userCapabilities;
        /// <summary>
        /// Kept from DeactivateServices until ServicesDeactivated finds both services terminated
        /// and calls it.
        /// </summary>
        private DeactivateServiceFinishedDelegate deactivationFinishedDelegate;
        /// <summary>
        /// Not null while a tab order dialog is open, which blocks a second dialog from being
        /// started.
        /// </summary>
        private TabIndexer tabIndexer;
        /// <summary>
        /// Created together with the accessibility store; its state switches tooltips on and off.
        /// </summary>
        private AccessibleBoolCommandObject showTooltipsAccessibleObject;

        private PrireLin.Components.GUI.NativeControls.OwnerDrawPanel panelToolbars;
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelStandardToolbar;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenu contextmenuUserCapabilities;
        private System.Windows.Forms.MenuItem menuitemDefaultUserCapabilities;
        private System.Windows.Forms.ToolStrip toolbarStandard;
        private System.Windows.Forms.ToolStripButton toolbuttonToggleIdentificationArea;
        private System.Windows.Forms.ToolStripSeparator toolseparatorStdToolbar;
        private System.Windows.Forms.ToolStripButton toolbuttonContextHelp;
        private System.Windows.Forms.ToolStripButton toolbuttonHelp;
        private System.Windows.Forms.StatusStrip statusbar;
        private PrireLin.Components.GUI.NativeControls.AnimatedToolStripStatusLabel statuslabelConnectionState;
        private System.Windows.Forms.ToolStripSeparator statusseparatorConnectionState;
        private PrireLin.Components.GUI.NativeControls.APNGToolStripStatusLabel statuslabelCommInProgress;
        private System.Windows.Forms.ToolStripSeparator statusseparatorCommInProgress;
        private System.Windows.Forms.ToolStripStatusLabel statuslabelDataSource;
        private System.Windows.Forms.ToolStripSeparator statusseparatorDataSource;
        private System.Windows.Forms.ToolStripStatusLabel statuslabelInstanceDataSetState;
        private System.Windows.Forms.ToolStripSeparator statusseparatorInstanceDataSetState;
        private System.Windows.Forms.ToolStripStatusLabel statuslabelDataState;
        private System.Windows.Forms.ToolStripSeparator statusseparatorDataState;
        private System.Windows.Forms.ToolStripStatusLabel statuslabelDirectMode;
        private System.Windows.Forms.ToolStripSeparator statusseparatorDirectMode;
        private System.Windows.Forms.ToolStripStatusLabel statuslabelDeviceDiagnosis;
        private System.Windows.Forms.ToolStripSeparator statusseparatorDeviceDiagnosis;
        private System.Windows.Forms.ToolStripStatusLabel statuslabelUserRole;
        private System.Windows.Forms.ToolStripSeparator statusseparatorUserRole;
        private System.Windows.Forms.ToolStripProgressBar statusProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel statuslabelProgressStep;
        protected PrireLin.Frameworks.GUIBase.StandardControls.Components.ResourceManagerProvider resourceManagerProvider;
        /// <summary>
        /// All manager components are created in InitializeComponent and set to null in Dispose, so
        /// derived classes must not touch them after disposal.
        /// </summary>
        protected PrireLin.Frameworks.GUIBase.GuiManager guiManager;
        protected PrireLin.Frameworks.GUIBase.InteractionManager interactionManager;
        protected PrireLin.Frameworks.GUIBase.DataAccessManager dataAccessManager;
        protected PrireLin.Frameworks.GUIBase.StandardControls.Components.CommandExecuter commandExecuter;
        protected PrireLin.Components.GUI.NativeControls.AdvancedTooltip.AdvancedTooltip codiaTooltip;
        protected PrireLin.Components.GUI.NativeControls.MessageArea.HeaderMessageArea messageArea;
        protected PrireLin.Components.GUI.NativeControls.AdvancedPanel panelIdentificationArea;
        protected PrireLin.Components.GUI.NativeControls.AdvancedPanel panelUserToolbar;
        protected PrireLin.Components.GUI.NativeControls.AdvancedPanel panelContent;
        protected PrireLin.Components.GUI.NativeControls.AdvancedPanel panelActionArea;

        // Methods
        public BaseForm() {
            // Goes through the overriding property below, which throws for any other value outside
            // design mode.
            this.AutoScaleMode = AutoScaleMode.None;
            // The menu font is applied only at runtime, so the designer keeps working with its
            // default font.
            if (!DotNetEnvironment.IsInDesignMode) {
                this.Font = SystemInformation.MenuFont;
            }

            // Every control and manager field is created here, so the event hookups and status bar
            // setup below must come after this call.
            this.InitializeComponent();

            // The context menu is not created with the components container, so it is added here
            // so that components.Dispose also releases it.
            this.components.Add(this.contextmenuUserCapabilities);
            // Initialize fires once the resource manager is set during ActivateServices, and
            // OnResourceManagerProviderInitialization then loads all images and texts.
            this.resourceManagerProvider.Initialize += new EventHandler(this.OnResourceManagerProviderInitialization);
            // The help observer is registered and released in step with the GuiManager lifecycle
            // rather than at construction time.
            this.guiManager.Initialized += new EventHandler(this.GuiManager_Initialized);
            this.guiManager.Release += new EventHandler(this.GuiManager_Release);
            // Each user toolbar control added or removed changes the toolbar panel height, so both
            // events re-run the height calculation.
            this.panelUserToolbar.ControlAdded += new ControlEventHandler(this.UserToolbarControl_Added);
            this.panelUserToolbar.ControlRemoved += new ControlEventHandler(this.UserToolbarControl_Removed);

            // Routes progress requests from the interaction manager into CreateProgressInformation
            // and its companions on this form.
            this.interactionManager.ProgressInformationProvider = this;

            // Needs the status labels created by InitializeComponent; it gives them the
            // placeholder image and their accessible names.
            this.InitializeStatusBar();

            // The enum values cast to int come back as ClientReference in HelpObserver_Update,
            // which is how the two subscriptions are told apart.
            this.helpObserver = new Observer(this);
            this.helpObserver.AddSubscription((int)SubscriptionId.HelpPath, new DataPath("EnvironmentInformation.SharedDataPath"));
            this.helpObserver.AddSubscription((int)SubscriptionId.HelpFile, new DataPath("EnvironmentInformation.HelpFileName"));
            this.helpObserver.Update += new ObserverUpdateEventHandler(this.HelpObserver_Update);
            // Enabled only after both subscriptions and the update handler are in place.
            this.helpObserver.Enabled = true;
        }

        // Properties
        [DefaultValue(AutoScaleMode.None)]
        public new AutoScaleMode AutoScaleMode {
            get {
                return base.AutoScaleMode;
            }

            // In design mode any value is accepted, so the designer can still load and serialize
            // the property.
            set {
                // Disallow AutoScaley=true to get an always correctly scaled dialog!
                if (!this.DesignMode && value != AutoScaleMode.None) {
                    throw new ArgumentException("For objects derived from BaseForm, only AutoScaleMode.None is allowed!", "AutoScaleMode");
                }

                base.AutoScaleMode = value;
            }
        }

        [DefaultValue(true), Category("Codia Appearance")]
        public bool IdentificationAreaAvailable {
            get {
                return this.identificationAreaAvailable;
            }

            set {
                // Ignoring unchanged values avoids touching the controls on repeated sets. Turning
                // the area off hides the panel together with its toggle button and separator, so
                // the user cannot bring it back from the toolbar.
                if (value != this.identificationAreaAvailable) {
                    this.identificationAreaAvailable = value;

                    this.panelIdentificationArea.Visible = value;
                    this.toolbuttonToggleIdentificationArea.Visible = value;
                    this.toolseparatorStdToolbar.Visible = value;
                }
            }
        }

        [DefaultValue(true), Category("Codia Appearance")]
        public bool ToolbarsVisible {
            get {
                return this.toolbarsVisible;
            }

            set {
                if (value != this.toolbarsVisible) {
                    this.toolbarsVisible = value;
                    // The panel holds both the user toolbar and the standard toolbar, so both are
                    // hidden together.
                    this.panelToolbars.Visible = this.toolbarsVisible;
                }
            }
        }

        [DefaultValue(true), Category("Codia Appearance")]
        public bool StatusBarVisible {
            get {
                return this.statusbarVisible;
            }

            set {
                if (value != this.statusbarVisible) {
                    this.statusbarVisible = value;
                    // Re-applies visibility to every status item, because several labels depend on
                    // other flags as well as on this one.
                    this.SetStatusBarVisibility(value);
                }
            }
        }

        [DefaultValue(false), Category("Codia Settings")]
        public bool ShowDeviceDiagnosisInStatusBar {
            get {
                return this.statusbarDeviceDiagnosisVisible;
            }

            set {
                if (value != this.statusbarDeviceDiagnosisVisible) {
                    this.statusbarDeviceDiagnosisVisible = value;

                    // While the status bar is hidden only the flag changes; SetStatusBarVisibility
                    // applies it when the bar is shown again.
                    if (this.statusbarVisible) {
                        this.statuslabelDeviceDiagnosis.Visible = value;
                        this.statusseparatorDeviceDiagnosis.Visible = value;
                    }
                }
            }
        }

        [Browsable(false)]
        public IGuiBaseSubscriptionClient GuiBaseSubscriptionClient {
            get {
                // The same dataAccessManager instance backs both this property and
                // GuiDataAccessClient below, each exposed through a different interface.
                return this.dataAccessManager;
            }
        }

        [Browsable(false)]
        public IGuiDataAccessClient GuiDataAccessClient {
            get {
                return this.dataAccessManager;
            }
        }

        [Browsable(false)]
        public IGuiMessagingClient GuiMessagingClient {
            get {
                // Messaging requests go to the interactionManager that also drives the default and
                // cancel actions in ProcessDialogKey.
                return this.interactionManager;
            }
        }

        protected override Padding DefaultMargin {
            get {
                // An empty default margin lets the form sit flush inside its container.
                return Padding.Empty;
            }
        }

        public AccessibilityStore AccessibilityStore {
            // Return accessibility store in default state: Name of control is used or if no Name is set the name of the class
            get {
                // Built on first access, for example through CreateAccessibilityInstance, and then
                // reused. IsAccessibilityStoreCreated can check for it without triggering
                // creation.
                if (this.accessibilityStore == null) {
                    this.accessibilityStore = new AccessibilityStore();
                    this.accessibilityStore.AddCustomAccessibleObjectProvider(this);

                    // Add accessible command object to run the command for assignment of missing AccessibilityNames
                    AccessibleCommandObject completeAccessibleNamesCommand = new AccessibleCommandObject("CompleteAccessibleNames", "DoIt");
                    // The handler fills in missing accessible names for the whole control tree and
                    // marks the action as handled.
                    completeAccessibleNamesCommand.DoDefaultAction_ += new PrireLin.Components.GUI.NativeControls.EventHandledEventHandler(this.CompleteAccessibleNamesCommand_CommandExecuting);
                    this.accessibilityStore.Add(completeAccessibleNamesCommand);

                    // Starts in the true state, so tooltips stay active until the command is
                    // switched off through accessibility.
                    this.showTooltipsAccessibleObject = new AccessibleBoolCommandObject("ShowTooltips", true);
                    this.showTooltipsAccessibleObject.CommandStateChanged += new System.EventHandler(this.ShowTooltips_CommandStateChanged);
                    this.accessibilityStore.Add(this.showTooltipsAccessibleObject);

                    // Raised only on the access that creates the store; later accesses return the
                    // cached instance without raising it.
                    if (this.AccessibilityStoreCreated != null) {
                        // Launch the accessibility store created event
                        this.AccessibilityStoreCreated(this, EventArgs.Empty);
                    }
                }

                return this.accessibilityStore;
            }
        }

        public bool IsAccessibilityStoreCreated {
            get {
                return (this.accessibilityStore != null);
            }
        }

        // Events
        public event EventHandler AccessibilityStoreCreated;

        public override Color ForeColor {
            get {
                // With the standard system back color the system text color is returned whatever
                // was assigned; the assigned value is still stored and used for any other back
                // color.
                if (this.BackColor == SystemColors.Control) {
                    return SystemColors.ControlText;
                } else {
                    return base.ForeColor;
                }
            }

            set {
                base.ForeColor = value;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData) {
            // Only keys without Ctrl or Alt are intercepted; Shift is allowed through this test.
            // For example, Ctrl+Enter goes straight to base processing, while a plain Enter
            // triggers the default action only when a default control is registered.
            if (((keyData & (Keys.Control | Keys.Alt)) == Keys.None)) {
                switch ((keyData & Keys.KeyCode)) {
                    case Keys.Return: {
                        if (this.interactionManager.DefaultControl != null) {
                            this.interactionManager.ExecuteDefaultAction();
                            return true;
                        }

                        break;
                    }

                    case Keys.Escape: {
                        if (this.interactionManager.CancelControl != null) {
                            this.interactionManager.ExecuteCancelAction();
                            return true;
                        }

                        break;
                    }
                }
            }

            // Reached for modified keys and for Enter or Escape when no default or cancel control
            // is set.
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // We do not check for ActionArea here, because this would recalculate the message area (SizeLimit!)
            // destroying all vertical "growing" controls!
            if (this.panelUserToolbar.Controls.Count == 0) {
                // With no user toolbar controls, UserToolbarControl_Added never runs, so this call
                // sizes the toolbar panel from the standard toolbar alone.
                this.UserToolbarControl_SizeChanged(this, EventArgs.Empty);
            }
        }

        protected override void Select(bool directed, bool forward) { // To properly support TAB navigation in the control!
            // If base selection leaves no window holding the Win32 focus, the code falls back to
            // focusing the deepest active child by hand.
            base.Select(directed, forward);
            if (Win32API.GetFocus() == IntPtr.Zero) {
                Control currentControl = this;
                try {
                    // Follows the ActiveControl chain down through nested container controls until
                    // it reaches one with no active child, possibly this form itself.
                    while (currentControl is IContainerControl && (((IContainerControl)currentControl).ActiveControl != null)) {
                        currentControl = ((IContainerControl)currentControl).ActiveControl; // Find deepest active child

                    }
                } finally {
                    // Sitting in finally, this focuses whichever control the walk had reached,
                    // even if the walk threw part way.
                    currentControl.Focus();
                }
            }
        }

        private void InitializeStatusBar() {
            // The 32-bit ARGB format keeps an alpha channel, so clearing to Transparent gives
            // fully see-through pixels. Only the Graphics object is disposed; the bitmap itself
            // lives as long as the form.
            this.transparentImage = new Bitmap(16, 16, PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(this.transparentImage);
            graphics.Clear(Color.Transparent);
            graphics.Dispose();

            this.statuslabelConnectionState.Image = this.transparentImage;
            this.statuslabelCommInProgress.Image = this.transparentImage;
            this.statuslabelDataSource.Image = this.transparentImage;
            this.statuslabelInstanceDataSetState.Image = this.transparentImage;
            this.statuslabelDataState.Image = this.transparentImage;
            this.statuslabelDirectMode.Image = this.transparentImage;
            this.statuslabelDeviceDiagnosis.Image = this.transparentImage;

            // Fixed accessible names identify each status item; the changing state is published
            // separately through AccessibleDescription by the state handlers.
            this.statuslabelConnectionState.AccessibleName = "ConnectionState";
            this.statuslabelCommInProgress.AccessibleName = "CommunicationInProgress";
            this.statuslabelDataSource.AccessibleName = "DataSource";
            this.statuslabelInstanceDataSetState.AccessibleName = "InstanceDataSetState";
            this.statuslabelDataState.AccessibleName = "DataState";
            this.statuslabelDirectMode.AccessibleName = "DirectModeActive";
            this.statuslabelDeviceDiagnosis.AccessibleName = "DeviceDiagnosis";
            this.statuslabelUserRole.AccessibleName = "UserRole";
            this.statusProgressBar.AccessibleName = "ProgressBar";
            this.statuslabelProgressStep.AccessibleName = "ProgressStep";

            // Set DataState default static state for filling Accessiblity logs
            this.statuslabelDataState.AccessibleDescription = DataState.None.ToString();
        }

        /// <summary>
        /// Switches every state label and separator in one layout pass. The progress bar and
        /// progress step label are not touched here because the progress methods manage them.
        /// </summary>
        private void SetStatusBarVisibility(bool value) {
            this.statusbar.SuspendLayout();
            this.statuslabelConnectionState.Visible = value;
            this.statuslabelCommInProgress.Visible = value;
            this.statuslabelDataSource.Visible = value;
            this.statuslabelInstanceDataSetState.Visible = value;
            this.statuslabelDataState.Visible = value;
            this.statuslabelDirectMode.Visible = value;
            this.statusseparatorConnectionState.Visible = value;
            this.statusseparatorCommInProgress.Visible = value;
            this.statusseparatorDataSource.Visible = value;
            this.statusseparatorInstanceDataSetState.Visible = value;
            this.statusseparatorDataState.Visible = value;
            this.statusseparatorDirectMode.Visible = value;

            // Device diagnosis also requires its own flag; for example, value true with the flag
            // false keeps it hidden.
            this.statuslabelDeviceDiagnosis.Visible = value && this.statusbarDeviceDiagnosisVisible;
            this.statusseparatorDeviceDiagnosis.Visible = value && this.statusbarDeviceDiagnosisVisible;

            // The user role item appears only in the two designer modes; any other capability
            // keeps it hidden even when the bar is shown.
            this.statuslabelUserRole.Visible = value && (this.userCapabilities == EUserCapabilities.DtmDesignerServiceMode || this.userCapabilities == EUserCapabilities.DtmDesignerObserverMode);
            this.statusseparatorUserRole.Visible = value && (this.userCapabilities == EUserCapabilities.DtmDesignerServiceMode || this.userCapabilities == EUserCapabilities.DtmDesignerObserverMode);

            // Follows the field rather than the parameter; both callers pass a value equal to the
            // field, so the bar itself matches the items.
            this.statusbar.Visible = this.statusbarVisible;
            this.statusbar.ResumeLayout(true);
        }

        protected virtual void OnResourceManagerProviderInitialization(object sender, EventArgs e) {
            // The handler unsubscribes itself, so a later Initialize cannot register the
            // GuiManager event handlers below a second time.
            this.resourceManagerProvider.Initialize -= new EventHandler(this.OnResourceManagerProviderInitialization);

            // Initialize standard images and strings
            IResourceManager resourceManager = this.resourceManagerProvider.ResourceManager;

            // Each image is looked up by resource group, key and id; the tooltips below also pass
            // a default text and a description.
            this.toolbuttonHelp.Image = resourceManager.GetImage("GUIBase.Icons", "StandardToolbar.HelpButton.Image", "e2f6d52d-3c8c-4a0f-b7ca-8202dd0e9988");
            this.toolbuttonContextHelp.Image = resourceManager.GetImage("GUIBase.Icons", "StandardToolbar.ContextHelpButton.Image", "85aa5d29-c8a0-41bd-ae13-ac3fb21315fe");
            this.toolbuttonToggleIdentificationArea.Image = resourceManager.GetImage("GUIBase.Icons", "StandardToolbar.ToogleIdentificationAreaButton.Image", "52fb4e37-9cf6-4379-bddd-6acce883e908");

            this.toolbuttonHelp.ToolTipText = resourceManager.GetString(
                "GUIBase.Strings",
                "StandardToolbar.HelpButton.TooltipText",
                "c0fa2505-4536-4727-8b8e-fe147bc3ac0a",
                "Open Help File",
                "Tooltiptext for Help button in Standard Toolbar");

            this.toolbuttonContextHelp.ToolTipText = resourceManager.GetString(
                "GUIBase.Strings",
                "StandardToolbar.ContextHelpButton.TooltipText",
                "5d93c807-00f6-4aee-b3a9-046f2f529140",
                "Starts the context sensitive help. After starting, click on the element to which help is requested.",
                "Tooltiptext for ContextHelp button in Standard Toolbar");

            this.toolbuttonToggleIdentificationArea.ToolTipText = resourceManager.GetString(
                "GUIBase.Strings",
                "StandardToolbar.ToogleIdentificationAreaButton.TooltipText",
                "f8dafb30-df14-486e-aeab-397ec1eb8212",
                "Toogle Identification Area Visibility",
                "Tooltiptext for the button of standard toolbar which toggles the visibility of Identification Area");

            // Set initial image for statusbar and register event handler for updating
            this.guiManager.SessionStateChanged += new SessionStateChangedEventHandler(this.GuiManager_SessionStateChanged);
            this.guiManager.ConnectionStateChanged += new ConnectionStateChangedEventHandler(this.GuiManager_ConnectionStateChanged);
            this.guiManager.InstanceDataSetStateChanged += new InstanceDataSetStateChangedEventHandler(this.GuiManager_InstanceDataSetStateChanged);
            this.guiManager.SummarizedDataStateChanged += new DataStateChangedEventHandler(this.GuiManager_SummarizedDataStateChanged);
            this.guiManager.UserCapabilitiesChanged += new UserCapabilitiesChangedEventHandler(this.GuiManager_UserCapabilitiesChanged);

            // ATTENTION: Call manually for initialization, because events are called before GUI is activated and wasn't able to update icons then!
            this.GuiManager_SessionStateChanged(this, new SessionStateChangedEventArgs(this.guiManager.SessionState));
            this.GuiManager_ConnectionStateChanged(this, new ConnectionStateChangedEventArgs(this.guiManager.ConnectionState, ConnectionState.Disconnected));
            this.GuiManager_InstanceDataSetStateChanged(this, new InstanceDataSetStateChangedEventArgs(this.guiManager.InstanceDataSetState));
            this.GuiManager_SummarizedDataStateChanged(this, new DataStateChangedEventArgs(this.guiManager.SummarizedDataState, DataState.None));
            this.GuiManager_UserCapabilitiesChanged(this, new UserCapabilitiesChangedEventArgs(this.guiManager.UserCapabilities, this.guiManager.UserCapabilities));

            this.statuslabelCommInProgress.ToolTipText = resourceManager.GetString(
                "FdtStrings",
                "Communication.Active",
                "e803c5a6-729c-4760-abf1-ed424ebe32a2",
                "Communication State",
                "Tooltip text for StatusBar icon Commuincation in Progress.");

            // The source of the instance data set can never change while client is running
            this.statuslabelDataSource.AccessibleDescription = this.guiManager.ApplicationType.ToString();

            // User Role is only checkened in Designer ID2
            this.statuslabelUserRole.Image = resourceManager.GetImage("GUIBase.Icons", "StatusBar.UserRole.Image", "b48635a3-e26f-4f0f-8561-572daa7fd6c0");


            // Direct Image is always initialized with Input Mode DirectMode in Designer (other values possible for OLE clients)
            if (this.guiManager.InputMode == InputMode.DirectMode) {
                this.statuslabelDirectMode.Image = resourceManager.GetImage("FdtIcons", "FdtStatus.DirectMode");
                this.statuslabelDirectMode.ToolTipText = resourceManager.GetString(
                    "FdtStrings",
                    "DirectMode.Active",
                    "8721bb07-2150-4c2d-805e-738ea12763d3",
                    "Direct Mode active",
                    "Tooltip text that is displayed for the Direct Mode icon in StatusBar.");
                // "True" and "False" published here match the strings GetAccessibleObject returns
                // for its identifiers.
                this.statuslabelDirectMode.AccessibleDescription = "True";
            } else {
                this.statuslabelDirectMode.ToolTipText = resourceManager.GetString(
                    "FdtStrings",
                    "DirectMode.NotActive",
                    "47df7971-7fc8-49cd-8a33-1139447bc489",
                    "Direct Mode not active",
                    "Tooltiptext for status bar, shown when Direct Mode is not active.");
                this.statuslabelDirectMode.AccessibleDescription = "False";
            }
        }

        private void panelIdentificationArea_VisibleChanged(object sender, EventArgs e) {
            // The toolbar panel draws its top separator line only while the identification area is
            // visible, so it must repaint whenever that visibility changes.
            this.panelToolbars.Refresh();
            // Uses the effective visibility from the helper, so the toggle button reflects whether
            // the area is actually shown.
            this.toolbuttonToggleIdentificationArea.Checked = DotNetEnvironment.IsControlVisible(this.panelIdentificationArea);
        }

        private void messageArea_VisibleChanged(object sender, EventArgs e) {
            // The message area takes its blend color from the panels beneath it, so the toolbar
            // panel is repainted when it appears or disappears.
            this.panelToolbars.Refresh();
        }

        private void UserToolbarControl_Added(object sender, ControlEventArgs e) {
            // Each newly added control is tracked for size changes; the handler is detached again
            // on removal so removed controls no longer resize the panel.
            e.Control.SizeChanged += new EventHandler(this.UserToolbarControl_SizeChanged);
            this.UserToolbarControl_SizeChanged(this, EventArgs.Empty);
        }

        private void UserToolbarControl_Removed(object sender, ControlEventArgs e) {
            e.Control.SizeChanged -= new EventHandler(this.UserToolbarControl_SizeChanged);
            this.UserToolbarControl_SizeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the toolbar panel height to fit the tallest user toolbar control or the standard
        /// toolbar, whichever is taller. Example: user controls of 20 and 32 pixels, standard
        /// toolbar 25 with no vertical padding, panel padding top 1 gives 1 + max(32, 25) = 33.
        /// </summary>
        protected void UserToolbarControl_SizeChanged(object sender, EventArgs e) {
            int userButtonPanelHeight = 0;
            foreach (Control userToolbarControl in this.panelUserToolbar.Controls) {
                if (userToolbarControl.Height > userButtonPanelHeight) {
                    userButtonPanelHeight = userToolbarControl.Height;
                }
            }

            int toolbarHeight = this.panelToolbars.Padding.Vertical + Math.Max(userButtonPanelHeight, this.toolbarStandard.Height + this.panelStandardToolbar.Padding.Vertical);
            // Without a handle the resize is skipped; OnLoad or a later control event runs the
            // calculation again. The resize is posted rather than applied at once, so it runs
            // after the current size or layout event has finished.
            if (this.IsHandleCreated) {
                this.CustomBeginInvoke(new SetBoundsDelegate(this.panelToolbars.SetBounds), new object[] { this.panelToolbars.Left, this.panelToolbars.Top, this.panelToolbars.Width, toolbarHeight, BoundsSpecified.Height });
            }
        }

        /// <summary>
        /// Picks the color of the first visible area above the content: the identification area
        /// (its first child's color if it has children), then the toolbar panel, otherwise the
        /// system control color.
        /// </summary>
        private void messageArea_RetrieveBlendColor(object sender, ColorEventArgs e) {
            // Identification Area should always have same color as ToolbarArea, so we can use only one source for BlendColor!
            if (this.panelIdentificationArea.Visible && (this.panelIdentificationArea.Height > 0)) {
                if (this.panelIdentificationArea.Controls.Count > 0) {
                    e.Color = this.panelIdentificationArea.Controls[0].BackColor;
                } else {
                    e.Color = this.panelIdentificationArea.BackColor;
                }
            } else if (this.panelToolbars.Visible && (this.panelToolbars.Height > 0)) {
                e.Color = this.panelToolbars.BackColor;
            } else { // Use frame color if no top area is visible!
                e.Color = SystemColors.Control;
            }
        }

        private void panelToolbars_Paint(object sender, PaintEventArgs e) {
            if (this.panelIdentificationArea.Visible) {
                // Draws a one-pixel dark gray line across the top of the toolbar panel to separate
                // it from the identification area above.
                e.Graphics.DrawLine(new Pen(Color.DarkGray), 0, 0, this.panelToolbars.Width, 0);
            }
        }

        private void toolbuttonToggleIdentificationArea_CheckedChanged(object sender, EventArgs e) {
            // The toggle button drives the panel directly; the message area is invalidated so it
            // asks for its blend color again, because messageArea_RetrieveBlendColor depends on
            // this panel's visibility.
            this.panelIdentificationArea.Visible = this.toolbuttonToggleIdentificationArea.Checked;
            this.messageArea.Invalidate();
            this.panelToolbars.Refresh();
        }

        private void toolbuttonContextHelp_Click(object sender, EventArgs e) {
            // Releasing the toolbar's mouse capture first keeps the strip from holding on to the
            // mouse input that follows once context help starts.
            this.toolbarStandard.Capture = false;
            Win32Environment.StartContextSensitiveHelp(this);
        }

        private void toolbuttonHelp_Click(object sender, EventArgs e) {
            // With no help file set the click does nothing; HelpObserver_Update also disables the
            // button in that case.
            if ((this.codiaTooltip.HelpFile != null) && (this.codiaTooltip.HelpFile.Length > 0)) {
                TooltipTemplate helpTemplate = TooltipTemplate.CreateOpenHelpFileTemplate(this.codiaTooltip.HelpFile);
                if (!this.codiaTooltip.ShowTooltip(helpTemplate)) {
                    // Error code 31 together with a name ending in "pdf" (in any letter case)
                    // selects the missing-viewer message; every other failure shows the generic
                    // message with the error code filled into the {0} placeholder.
                    if ((helpTemplate.ErrorCode == 31) && this.codiaTooltip.HelpFile.ToLower().EndsWith("pdf")) {
                        this.interactionManager.ShowFdtErrorMessage(
                            new LocalizedString(
                                "GUIBase.Strings",
                                "OpenHelpFile.ErrorMessage.Title",
                                "ebcbdc41-1d4d-4de7-8437-f660fd62827e",
                                "Opening help file failed",
                                "Title of the error message that is shown when opening of help file failed."),
                            new LocalizedString(
                                "GUIBase.Strings",
                                "OpenHelpFile.ErrorMessage.NoPdfViewerInstalled",
                                "00000000-0003-0000-0005-000000000005",
                                "A program for viewing PDF files is required for opening the help file (e.g. Adobe Reader).",
                                "Text that is shown when a pdf help file should be opened on a system without pdf viewer."));
                    } else {
                        this.interactionManager.ShowFdtErrorMessage(new LocalizedString("GUIBase.Strings", "OpenHelpFile.ErrorMessage.Title", "7d7949cb-7da8-4a25-9092-ab8ac0095464", "Opening help file failed", "Title of the error message that is shown when opening of help file failed."), new LocalizedString("GUIBase.Strings", "OpenHelpFile.ErrorMessage.OpenFailedGeneric", "00000000-0003-0000-0005-000000000006", "Opening of help file failed with error code: {0}.", "Text that is shown when opening of help file fails for unknown reason. The value in brackets is replaced by detail error code.", helpTemplate.ErrorCode));
                    }
                }
            }
        }

        private void GuiManager_Initialized(object sender, EventArgs e) {
            // The observer starts receiving data only after guiManager reports that it is
            // initialized.
            this.dataAccessManager.AddObserver(this.helpObserver);
        }

        private void GuiManager_Release(object sender, EventArgs e) {
            // Releases the observer's subscriptions when guiManager is released.
            this.helpObserver.Release();
        }

        private void GuiManager_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e) {
            // The image and label come from resources named by attributes on the enum value. The
            // tooltip reads "<description>: <label>", for example the description text followed by
            // ": " and the translated Connected label.
            this.statuslabelConnectionState.Image = this.resourceManagerProvider.ResourceManager.GetImage(EnumAttributeExtractor.GetEnumEntryImage(e.ConnectionState));
            this.statuslabelConnectionState.Text = this.resourceManagerProvider.ResourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(e.ConnectionState));
            this.statuslabelConnectionState.ToolTipText = this.resourceManagerProvider.ResourceManager.GetString(
                "FdtStrings",
                "ConnectionState.Description",
                "393d94b1-62d5-424c-ac25-453898082463",
                "DTM Connection State",
                "General description of ConnectionState info.") + ": " + this.statuslabelConnectionState.Text;

            // Necessary for initialization when InputMode state is changed first by Device Model
            this.statuslabelConnectionState.AccessibleDescription = e.ConnectionState.ToString();

            // When connected, the animation is loaded from a byte array resource wrapped in a
            // MemoryStream. In any other state the animation is removed and the placeholder image
            // restored, so no stale animation remains.
            if (e.ConnectionState == ConnectionState.Connected) {
                this.statuslabelCommInProgress.AnimationImage = new APNG(new MemoryStream((byte[])this.resourceManagerProvider.ResourceManager.GetObject("GUIBase.Icons", "ActionOngoing.Image")));

                // Necessary for initialization on startup
                this.statuslabelCommInProgress.AccessibleDescription = "True";
            } else {
                this.statuslabelCommInProgress.AnimationImage = null;
                this.statuslabelCommInProgress.Image = this.transparentImage;

                // Necessary for initialisation and closing (e.g. NetLimits connection revision)
                this.statuslabelCommInProgress.AccessibleDescription = "False";
            }
        }

        private void GuiManager_SummarizedDataStateChanged(object sender, DataStateChangedEventArgs e) {
            this.statuslabelDataState.AccessibleDescription = e.DataState.ToString();
            // The tooltip is reset to the plain description on every change before the label is
            // appended below; without this reset the += further down would pile up labels from
            // earlier states.
            this.statuslabelDataState.ToolTipText = this.resourceManagerProvider.ResourceManager.GetString(
                "FdtStrings",
                "DataState.Description",
                "78b586ed-de1a-4856-aa35-e3ae90db8540",
                "Data State",
                "General label for DataState enumeration.");

            // Only modified data states get an icon and a label suffix; any other state shows the
            // placeholder image and the bare description.
            if (DataStateHelper.IsDataStateModified(e.DataState)) {
                this.statuslabelDataState.Image = this.resourceManagerProvider.ResourceManager.GetImage(EnumAttributeExtractor.GetEnumEntryImage(e.DataState));
                string currentDataStateLabel = this.resourceManagerProvider.ResourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(e.DataState));
                this.statuslabelDataState.ToolTipText += ": " + currentDataStateLabel;
            } else {
                this.statuslabelDataState.Image = this.transparentImage;
            }
        }

        private void GuiManager_InstanceDataSetStateChanged(object sender, InstanceDataSetStateChangedEventArgs e) {
            Bitmap resourceImage = this.resourceManagerProvider.ResourceManager.GetImage(EnumAttributeExtractor.GetEnumEntryImage(e.InstanceDataSetState));
            // States without a resource image fall back to the placeholder, so the label always
            // has an image.
            if (resourceImage == null) {
                resourceImage = this.transparentImage;
            }

            this.statuslabelInstanceDataSetState.Image = resourceImage;

            string sourceName = this.resourceManagerProvider.ResourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(e.InstanceDataSetState));
            // The tooltip always has the form "<description>: <state label>".
            this.statuslabelInstanceDataSetState.ToolTipText = this.resourceManagerProvider.ResourceManager.GetString(
                "FdtStrings",
                "InstanceDataSetState.Description",
                "d51127dd-b7c4-41ee-b22a-8949e401d983",
                "State of Instance Data Set",
                "General description of InstanceDataSetState info.") + ": " + sourceName;

            // Necessary for initialization when InputMode state is changed first by Network Configurator (DTM handles are transmitted and GUI is estabkished)
            this.statuslabelInstanceDataSetState.AccessibleDescription = e.InstanceDataSetState.ToString();
        }

        private void GuiManager_UserCapabilitiesChanged(object sender, UserCapabilitiesChangedEventArgs e) {
            // Text is set only for the two designer modes; for any other value the old text stays,
            // but the label is hidden below.
            switch (e.UserCapabilities) {
                case EUserCapabilities.DtmDesignerServiceMode: {
                    this.statuslabelUserRole.Text = this.resourceManagerProvider.ResourceManager.GetString(
                        "FdtStrings",
                        "UserRole.OemService",
                        "2af4b990-2ef7-4428-8d44-06248ea0b419",
                        "OEM Service",
                        "text shown in statusbar when the fdt iser level is set to OEM Service");

                    break;
                }

                case EUserCapabilities.DtmDesignerObserverMode: {
                    this.statuslabelUserRole.Text = this.resourceManagerProvider.ResourceManager.GetString(
                        "FdtStrings",
                        "UserRole.Observer",
                        "d43cf85d-3cb8-4051-a6a6-c2bcf2183157",
                        "Observer",
                        "text shown in statusbar when the fdt iser level is set to observer");
                    break;
                }
            }

            // When the bar is hidden, only the field is updated; SetStatusBarVisibility later
            // reads it when the bar is shown.
            if (this.statusbarVisible) {
                this.statuslabelUserRole.Visible = ((e.UserCapabilities == EUserCapabilities.DtmDesignerServiceMode) || (e.UserCapabilities == EUserCapabilities.DtmDesignerObserverMode));
                this.statusseparatorUserRole.Visible = this.statuslabelUserRole.Visible;
            }

            // Stored after the visibility update, so the right-click and menu handlers see the new
            // capabilities.
            this.userCapabilities = e.UserCapabilities;
        }

        private void GuiManager_SessionStateChanged(object sender, SessionStateChangedEventArgs e) {
            // Refreshes the data source label when it has no real image yet, or when the
            // LockedDataset bit differs between the previous and current state. Example: previous
            // IsInitialized, current IsInitialized|LockedDataset switches to the locked icon;
            // other session changes leave the label alone.
            if ((this.statuslabelDataSource.Image == null) ||
                (this.statuslabelDataSource.Image == this.transparentImage) ||
                (((e.PreviousSessionState & SessionState.LockedDataset) != 0) != ((e.SessionState & SessionState.LockedDataset) != 0))) {
                if ((e.SessionState & SessionState.LockedDataset) != 0) {
                    this.statuslabelDataSource.Image = this.resourceManagerProvider.ResourceManager.GetImage("GUIBase.FdtIcons", "DataSource.Locked", "f8945b7c-4e6b-4e9e-a704-adf0849d3f1f");
                    this.statuslabelDataSource.Text = this.resourceManagerProvider.ResourceManager.GetString(
                        "FdtStrings",
                        "DataSource.Locked",
                        "0c1c2437-5501-424b-b271-3907f89ebfbe",
                        "Locked",
                        "Text shown in statusbar DataSource area when the dataset in devicemodel could not be locked (all controls become readonly)");
                    this.statuslabelDataSource.ToolTipText = this.resourceManagerProvider.ResourceManager.GetString(
                        "FdtStrings",
                        "DataSource.Description",
                        "4dd13b1b-ae31-4eea-aca2-2323c0b0c165",
                        "Data Source",
                        "General label for DataSource enumeration.") + ": " + this.resourceManagerProvider.ResourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(this.guiManager.ApplicationType)) + " " + this.statuslabelDataSource.Text;
                } else {
                    this.statuslabelDataSource.Image = this.resourceManagerProvider.ResourceManager.GetImage(EnumAttributeExtractor.GetEnumEntryImage(this.guiManager.ApplicationType));
                    this.statuslabelDataSource.Text = this.resourceManagerProvider.ResourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(this.guiManager.ApplicationType));
                    this.statuslabelDataSource.ToolTipText = this.resourceManagerProvider.ResourceManager.GetString(
                        "FdtStrings",
                        "DataSource.Description",
                        "82823a96-26ff-485d-b117-b9da4881ffb9",
                        "Data Source",
                        "General label for DataSource enumeration.") + ": " + this.statuslabelDataSource.Text;
                }
            }

            // The panels are enabled only while IsInitialized is set and IsDisabled is clear; for
            // example IsInitialized|IsDisabled disables them. All three start disabled in
            // InitializeComponent.
            bool enabled = ((e.SessionState & SessionState.IsInitialized) != 0) && ((e.SessionState & SessionState.IsDisabled) == 0);
            this.panelIdentificationArea.Enabled = enabled;
            this.panelToolbars.Enabled = enabled;
            this.panelContent.Enabled = enabled;
        }

        /// <summary>
        /// Attribute values are converted with ToString and compared in lower case with "false"; a
        /// missing value or any other text counts as not false.
        /// </summary>
        protected virtual void ProcessBasicAttributes(Hashtable moduleAttributes) {
            object identificationAreaAvailable = moduleAttributes["IdentificationAreaAvailable"];
            object identificationAreaVisible = moduleAttributes["ShowIdentificationArea"];
            object statusBarVisibility = moduleAttributes["ShowStatusBar"];

            // Precedence: "not available" hides the panel, button and separator; otherwise "do not
            // show" hides only the panel, leaving the toggle button usable; otherwise the panel is
            // shown if the area is available.
            if ((identificationAreaAvailable != null) && (identificationAreaAvailable.ToString().ToLower() == "false")) {
                this.IdentificationAreaAvailable = false;
            } else if ((identificationAreaVisible != null) && (identificationAreaVisible.ToString().ToLower() == "false")) {
                this.panelIdentificationArea.Visible = false;
            } else if (this.identificationAreaAvailable) {
                this.panelIdentificationArea.Visible = true;
            }

            if ((statusBarVisibility != null) && (statusBarVisibility.ToString().ToLower() == "false")) {
                this.StatusBarVisible = false;
            } else {
                // Re-applies item visibility even though the flag is unchanged, because the
                // StatusBarVisible setter does nothing when the value does not change.
                if (this.statusbarVisible) {
                    this.SetStatusBarVisibility(true);
                }
            }
        }

        private void statuslabelUserRole_MouseDown(object sender, MouseEventArgs e) {
            // The menu is offered only for capabilities ordered after DtmDesignerObserverMode in
            // the enum, so the comparison depends on the order of the enum members.
            if ((e.Button == MouseButtons.Right) && (this.userCapabilities > EUserCapabilities.DtmDesignerObserverMode)) {
                this.contextmenuUserCapabilities.Show(this.statusbar, new Point(e.X, e.Y));
            }
        }

        private void menuitemDefaultUserCapabilities_Click(object sender, EventArgs e) {
            if (this.userCapabilities == EUserCapabilities.DtmDesignerServiceMode) { // Only necessary if user is in enhanced capabilites
                // Requests the mode change by function name; the new capabilities come back
                // through GuiManager_UserCapabilitiesChanged.
                this.interactionManager.InvokeDtmFunction("ToggleServiceMode");
            }
        }

        private void HelpObserver_Update(object sender, ObserverUpdateEventArgs e) {
            // Only updates from helpObserver are expected here; the contract check reports any
            // other sender.
            DbC.Require(this, (sender == this.helpObserver), "Got an update from wrong observer!");

            foreach (BaseSubscriptionService.SubscriptionData data in e.Updates) {
                switch (data.ClientReference) {
                    case (int)SubscriptionId.HelpPath: {
                        // The path arrives as a plain string value and is stored as is.
                        this.helpPath = ((StringValue)data.Value).Value;
                        break;
                    }

                    case (int)SubscriptionId.HelpFile: {
                        // The file name arrives as a localized string and is resolved through the
                        // resource manager, so the stored name is already translated.
                        this.helpFile = this.resourceManagerProvider.ResourceManager.GetString(((LocalizedStringValue)data.Value).Value);
                        break;
                    }
                }
            }

            string fullHelpFileName = null;
            if (!string.IsNullOrEmpty(this.helpFile)) {
                try {
                    // A rooted name is used as is; a relative name needs a non-empty helpPath.
                    // Example: path "Docs" and file "Manual.pdf" give "Docs\Manual.pdf"; a
                    // relative file with an empty path yields null.
                    if (Path.IsPathRooted(this.helpFile)) {
                        fullHelpFileName = this.helpFile;
                    } else if (!string.IsNullOrEmpty(this.helpPath)) {
                        fullHelpFileName = Path.Combine(this.helpPath, this.helpFile);
                    }

                    // A name that points to no existing file is discarded, and so is a name for
                    // which the path calls throw.
                    if (!string.IsNullOrEmpty(fullHelpFileName) && !File.Exists(fullHelpFileName)) {
                        fullHelpFileName = null;
                    }
                } catch {
                    fullHelpFileName = null;
                }

                // Warns only when a help file was given but could not be resolved; with no help
                // file at all nothing is logged.
                if (string.IsNullOrEmpty(fullHelpFileName)) {
                    Log.Warn(this, "Passed help file from Device Model does not exist ('" + this.helpFile + "')! Deactivating help button!");
                }
            }

            // A null name disables the help button, so toolbuttonHelp_Click only runs with a
            // resolved file.
            this.codiaTooltip.HelpFile = fullHelpFileName;
            this.toolbuttonHelp.Enabled = (fullHelpFileName != null) && (fullHelpFileName.Length > 0);
        }

        public bool CreateProgressInformation(object clientReference, string progressCaption) {
            // A duplicate reference returns false and changes nothing; the caller keeps its
            // existing entry.
            if (this.progressInfos.ContainsKey(clientReference)) {
                return false;
            } else {
                // A new entry starts with percentage -1, meaning no percentage yet; with only such
                // entries the bar runs as a marquee.
                this.progressInfos.Add(clientReference, new ProgressInformation {
                    Caption = progressCaption,
                    Percentage = -1
                });

                this.CalculateSummarizedProgressValue();
                this.CalculateSummarizedProgressLabel();

                // The status bar is shown even when StatusBarVisible is false;
                // DestroyProgressInformation hides it again once the last entry is gone.
                this.statusbar.Visible = true;
                this.statusProgressBar.Visible = true;
                this.statuslabelProgressStep.Visible = true;

                return true;
            }
        }

        /// <summary>
        /// A new percentage changes only the bar value and the tooltip; the label text depends only
        /// on captions and the entry count.
        /// </summary>
        public void UpdateProgressInformation(object clientReference, int percentage) {
            ProgressInformation progressInfoValue = null;
            if (!this.progressInfos.TryGetValue(clientReference, out progressInfoValue)) {
                DbC.Fail(this, "UpdateProgressInformation: Unknown clientReference passed! Use CreateProgressInformation() to register a clientReference.");
            }

            progressInfoValue.Percentage = percentage;
            this.CalculateSummarizedProgressValue();
            this.CalculateSummarizedProgressTooltip();
        }

        public void UpdateProgressInformation(object clientReference, string caption) {
            // The contract check reports an unknown reference before the lookup below.
            DbC.Require(this, this.progressInfos.ContainsKey(clientReference), "Unknown clientReference passed! Use CreateProgressInformation() to register a clientReference.");

            ProgressInformation progressInfoValue = null;
            if (!this.progressInfos.TryGetValue(clientReference, out progressInfoValue)) {
                DbC.Fail(this, "UpdateProgressInformation: Unknown clientReference passed! Use CreateProgressInformation() to register a clientReference.");
            }

            // The label is recalculated, and through it the tooltip, since both show captions.
            progressInfoValue.Caption = caption;
            this.CalculateSummarizedProgressLabel();
        }

        public void DestroyProgressInformation(object clientReference) {
            // Remove returns false for an unknown reference, which is reported through the
            // contract failure.
            if (!this.progressInfos.Remove(clientReference)) {
                DbC.Fail(this, "DestroyProgressInformation: Unknown clientReference passed! Use CreateProgressInformation() to register a clientReference.");
            }

            // When the last entry goes, the bar is hidden only if it was shown just for progress,
            // and the progress items are hidden in every case.
            if (this.progressInfos.Count == 0) {
                if (!this.statusbarVisible) {
                    this.statusbar.Visible = false;
                }

                this.statusProgressBar.Visible = false;
                this.statuslabelProgressStep.Visible = false;
            } else {
                this.CalculateSummarizedProgressValue();
                this.CalculateSummarizedProgressLabel();
            }
        }

        /// <summary>
        /// Averages over all entries, counting entries without a percentage as 0 and clamping the
        /// others to 0..100. Example: 50, 100 and -1 give (50 + 100 + 0) / 3 = 50; a value of 130
        /// counts as 100.
        /// </summary>
        private void CalculateSummarizedProgressValue() {
            int progressValue = 0;
            bool indefiniteBar = true;
            foreach (ProgressInformation progressInfoValue in this.progressInfos.Values) {
                if (progressInfoValue.Percentage >= 0) {
                    indefiniteBar = false;
                    progressValue += Math.Max(0, Math.Min(100, progressInfoValue.Percentage));
                }
            }

            // Only when no entry has a percentage yet does the bar switch to marquee, and the
            // value is left untouched in that case.
            if (indefiniteBar) {
                this.statusProgressBar.Style = ProgressBarStyle.Marquee;
            } else {
                this.statusProgressBar.Style = ProgressBarStyle.Continuous;
                // Integer division truncates, so 100 + 0 over three entries gives 33.
                this.statusProgressBar.Value = (progressValue / this.progressInfos.Count);
            }
        }

        private void CalculateSummarizedProgressLabel() {
            // A single entry shows its own caption; otherwise the count is shown, for example "2
            // operation(s) in progress".
            if (this.progressInfos.Count == 1) {
                Dictionary<object, ProgressInformation>.Enumerator progressInfoEnumerator = this.progressInfos.GetEnumerator();
                progressInfoEnumerator.MoveNext();

                this.statuslabelProgressStep.Text = progressInfoEnumerator.Current.Value.Caption;
            } else {
                this.statuslabelProgressStep.Text = string.Format("{0} operation(s) in progress", this.progressInfos.Count);
            }

            this.CalculateSummarizedProgressTooltip();
        }

        /// <summary>
        /// Builds one line per entry, "Caption [NN%]", with the percentage only when it is 0 or
        /// more, and shows the same text on both progress items. Example: "Upload [40%]" followed
        /// by "Scan".
        /// </summary>
        private void CalculateSummarizedProgressTooltip() {
            if (this.progressInfos.Count > 0) {
                StringBuilder summarizedTooltip = new StringBuilder();
                foreach (ProgressInformation progressInfoValue in this.progressInfos.Values) {
                    summarizedTooltip.Append(progressInfoValue.Caption);
                    if (progressInfoValue.Percentage >= 0) {
                        summarizedTooltip.AppendFormat(" [{0}%]", progressInfoValue.Percentage);
                    }

                    summarizedTooltip.Append(Environment.NewLine);
                }

                // At least one entry means at least one newline was appended, so trimming the
                // trailing one never goes below zero length.
                summarizedTooltip.Length -= Environment.NewLine.Length;

                this.statuslabelProgressStep.ToolTipText = summarizedTooltip.ToString();
                this.statusProgressBar.ToolTipText = summarizedTooltip.ToString();
            } else {
                this.statuslabelProgressStep.ToolTipText = "";
                this.statusProgressBar.ToolTipText = "";
            }
        }

        [Browsable(false)]
        public void SetExecutionEnvironment(string applicationFrameName, string technicalFrameName) {
            this.applicationFrameName = applicationFrameName;
            this.technicalFrameName = technicalFrameName;
        }

        public void ActivateServices(IResourceManager resourceManager, Hashtable moduleAttributes, PersistentSettingsStorageBase dtmFamilySettings, string[] functionOpenParams, CloseControlRequestDelegate closeControlRequestDelegate, DeactivateServiceFinishedDelegate activationFinishedDelegate, IModuleFailureClient systemFailureClient) {
            LogTrace.Method.Enter(this, "ActivateServices", resourceManager, moduleAttributes, dtmFamilySettings, functionOpenParams, closeControlRequestDelegate);

            bool isInDisposing = false;
            // Walks from this control up through its parents; if any of them is disposing or
            // disposed, activation is skipped.
            for (System.Windows.Forms.Control currentControl = this; currentControl != null; currentControl = currentControl.Parent) {
                if (currentControl.Disposing || currentControl.IsDisposed) {
                    isInDisposing = true;
                    break;
                }
            }

            if (!isInDisposing) {
                // Off the UI thread, the call is posted back to this method with the same
                // arguments and returns here. The finished delegate is then called by the posted
                // call, not by this one.
                if (this.InvokeRequired) {
                    LogTrace.Method.Invoke(this, "ActivateServices", resourceManager, moduleAttributes, dtmFamilySettings, functionOpenParams, closeControlRequestDelegate);
                    this.CustomBeginInvoke(new ActivateServicesDelegate(this.ActivateServices), new object[] { resourceManager, moduleAttributes, dtmFamilySettings, functionOpenParams, closeControlRequestDelegate, activationFinishedDelegate, systemFailureClient });
                    return;
                } else {
                    // Order matters: attributes set visibility first; setting the resource manager
                    // raises Initialize, which loads images and hooks state events; the two
                    // services start next; guiManager.Activate runs last, once the services are
                    // running.
                    this.ProcessBasicAttributes(moduleAttributes);

                    this.resourceManagerProvider.SetResourceManager(resourceManager);
                    this.interactionManager.ActivateService(systemFailureClient);
                    this.dataAccessManager.ActivateService(systemFailureClient);

                    this.guiManager.Activate(this.applicationFrameName, this.technicalFrameName, moduleAttributes, dtmFamilySettings, functionOpenParams, closeControlRequestDelegate);
                }
            } else {
                // In this branch the form stays disabled, yet the finished delegate below still
                // reports success.
                Log.Warn(this, "Trying to activate GUI while Handle of BaseForm is not created yet! GUI stays in disabled until shutdown!");
                this.Enabled = false;
            }

            // Called with success on the UI thread path and on the disposing path; a null delegate
            // is allowed.
            if (activationFinishedDelegate != null) {
                activationFinishedDelegate(CoDIAException.Success);
            }
        }

        public void DeactivateServices(DeactivateServiceFinishedDelegate deactivationFinishedDelegate) {
            LogTrace.Method.Enter(this, "DeactivateServices");
            LogTrace.Trace(this, "Starting shutdown of all services...");

            // With neither service activated there is nothing to shut down, so completion is
            // reported at once.
            if (!this.interactionManager.ServiceActivated && !this.dataAccessManager.ServiceActivated) {
                deactivationFinishedDelegate(CoDIAException.Success);
            } else {
                DbC.Require(this, this.IsHandleCreated, "BaseForm already lost its handle (is already closed). Unable to perform controlled shutdown!");
                DbC.RequireParameterNotNull(this, deactivationFinishedDelegate);

                // Stored because completion arrives later through the ServicesDeactivated
                // callbacks.
                this.deactivationFinishedDelegate = deactivationFinishedDelegate;

                DeactivateServiceFinishedDelegate guiManagerDeactivationFinishedDelegate = new DeactivateServiceFinishedDelegate(this.GuiManagerDeactivated);
                // GuiManager deactivation is posted to the UI thread. Its callback starts the
                // shutdown of the two services, so GuiManager always stops before them.
                this.CustomBeginInvoke(new DeactivateServiceDelegate(this.guiManager.Deactivate), new object[] { guiManagerDeactivationFinishedDelegate });
            }
        }

        private void GuiManagerDeactivated(CoDIAException result) {
            LogTrace.Method.Enter(this, "GuiManagerDeactivated");

            if (result.IsSuccess()) {
                // Both services report to the same callback; it calls the caller only when it
                // finds both terminated.
                this.dataAccessManager.DeactivateService(new DeactivateServiceFinishedDelegate(this.ServicesDeactivated));
                this.interactionManager.DeactivateService(new DeactivateServiceFinishedDelegate(this.ServicesDeactivated));
            } else {
                DbC.Fail(this, "Error during GuiManager deactivation!", result);
            }
        }

        private void ServicesDeactivated(CoDIAException result) {
            LogTrace.Method.Enter(this, "ServicesDeactivated");

            if (result.IsSuccess()) {
                // A callback that arrives while the other service is still running does nothing,
                // so the stored delegate is called only after a callback sees both services
                // terminated.
                if (this.dataAccessManager.ServiceTerminated && this.interactionManager.ServiceTerminated) {
                    LogTrace.Trace(this, "Shutdown of all services finished.");

                    this.deactivationFinishedDelegate(result);
                }
            } else {
                DbC.Fail(this, "Error during service deactivation!", result);
            }
        }

        /// <summary>
        /// Creates every control and manager, adding the managers and the tooltip to the components
        /// container so Dispose releases them. The order of Controls.Add drives docking: the
        /// control added last docks first, which stacks message area, identification area and
        /// toolbars from the top, puts the status bar below the action area at the bottom, and
        /// gives the content panel the remaining space.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            
            this.panelStandardToolbar = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.toolbarStandard = new System.Windows.Forms.ToolStrip();
            this.toolbuttonToggleIdentificationArea = new System.Windows.Forms.ToolStripButton();
            this.toolseparatorStdToolbar = new System.Windows.Forms.ToolStripSeparator();
            this.toolbuttonContextHelp = new System.Windows.Forms.ToolStripButton();
            this.toolbuttonHelp = new System.Windows.Forms.ToolStripButton();
            this.codiaTooltip = new PrireLin.Components.GUI.NativeControls.AdvancedTooltip.AdvancedTooltip(this.components);
            this.messageArea = new PrireLin.Components.GUI.NativeControls.MessageArea.HeaderMessageArea();
            this.panelIdentificationArea = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.panelToolbars = new PrireLin.Components.GUI.NativeControls.OwnerDrawPanel();
            this.panelUserToolbar = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.panelContent = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.panelActionArea = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.contextmenuUserCapabilities = new System.Windows.Forms.ContextMenu();
            this.menuitemDefaultUserCapabilities = new System.Windows.Forms.MenuItem();
            this.statusbar = new System.Windows.Forms.StatusStrip();
            this.statuslabelConnectionState = new PrireLin.Components.GUI.NativeControls.AnimatedToolStripStatusLabel();
            this.statusseparatorConnectionState = new System.Windows.Forms.ToolStripSeparator();
            this.statuslabelCommInProgress = new PrireLin.Components.GUI.NativeControls.APNGToolStripStatusLabel();
            this.statusseparatorCommInProgress = new System.Windows.Forms.ToolStripSeparator();
            this.statuslabelDataSource = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusseparatorDataSource = new System.Windows.Forms.ToolStripSeparator();
            this.statuslabelInstanceDataSetState = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusseparatorInstanceDataSetState = new System.Windows.Forms.ToolStripSeparator();
            this.statuslabelDataState = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusseparatorDataState = new System.Windows.Forms.ToolStripSeparator();
            this.statuslabelDirectMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusseparatorDirectMode = new System.Windows.Forms.ToolStripSeparator();
            this.statuslabelDeviceDiagnosis = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusseparatorDeviceDiagnosis = new System.Windows.Forms.ToolStripSeparator();
            this.statuslabelUserRole = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusseparatorUserRole = new System.Windows.Forms.ToolStripSeparator();
            this.statusProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statuslabelProgressStep = new System.Windows.Forms.ToolStripStatusLabel();
            this.guiManager = new PrireLin.Frameworks.GUIBase.GuiManager(this.components);
            this.dataAccessManager = new PrireLin.Frameworks.GUIBase.DataAccessManager(this.components);
            this.interactionManager = new PrireLin.Frameworks.GUIBase.InteractionManager(this.components);
            this.resourceManagerProvider = new PrireLin.Frameworks.GUIBase.StandardControls.Components.ResourceManagerProvider(this.components);
            this.commandExecuter = new PrireLin.Frameworks.GUIBase.StandardControls.Components.CommandExecuter(this.components);
            this.panelStandardToolbar.SuspendLayout();
            this.toolbarStandard.SuspendLayout();
            this.panelToolbars.SuspendLayout();
            this.statusbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelStandardToolbar
            // 
            this.panelStandardToolbar.Controls.Add(this.toolbarStandard);
            this.panelStandardToolbar.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelStandardToolbar.Location = new System.Drawing.Point(935, 1);
            this.panelStandardToolbar.Name = "panelStandardToolbar";
            this.panelStandardToolbar.Size = new System.Drawing.Size(89, 29);
            this.panelStandardToolbar.TabIndex = 0;
            // 
            // toolbarStandard
            // 
            this.toolbarStandard.CanOverflow = false;
            this.toolbarStandard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbuttonToggleIdentificationArea,
            this.toolseparatorStdToolbar,
            this.toolbuttonContextHelp,
            this.toolbuttonHelp});
            this.toolbarStandard.Location = new System.Drawing.Point(0, 0);
            this.toolbarStandard.Name = "toolbarStandard";
            this.toolbarStandard.Padding = new System.Windows.Forms.Padding(0, 1, 1, 0);
            this.toolbarStandard.Size = new System.Drawing.Size(89, 25);
            this.toolbarStandard.TabIndex = 1;
            // 
            // toolbuttonToggleIdentificationArea
            // 
            this.toolbuttonToggleIdentificationArea.CheckOnClick = true;
            this.toolbuttonToggleIdentificationArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbuttonToggleIdentificationArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbuttonToggleIdentificationArea.Name = "toolbuttonToggleIdentificationArea";
            this.toolbuttonToggleIdentificationArea.Size = new System.Drawing.Size(23, 21);
            this.toolbuttonToggleIdentificationArea.CheckedChanged += new System.EventHandler(this.toolbuttonToggleIdentificationArea_CheckedChanged);
            // 
            // toolseparatorStdToolbar
            // 
            this.toolseparatorStdToolbar.Name = "toolseparatorStdToolbar";
            this.toolseparatorStdToolbar.Size = new System.Drawing.Size(6, 24);
            // 
            // toolbuttonContextHelp
            // 
            this.toolbuttonContextHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbuttonContextHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbuttonContextHelp.Name = "toolbuttonContextHelp";
            this.toolbuttonContextHelp.Size = new System.Drawing.Size(23, 21);
            this.toolbuttonContextHelp.Click += new System.EventHandler(this.toolbuttonContextHelp_Click);
            // 
            // toolbuttonHelp
            // 
            this.toolbuttonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbuttonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbuttonHelp.Name = "toolbuttonHelp";
            this.toolbuttonHelp.Size = new System.Drawing.Size(23, 21);
            this.toolbuttonHelp.Click += new System.EventHandler(this.toolbuttonHelp_Click);
            // 
            // messageArea
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageArea, true);
            this.messageArea.AutoSize = true;
            this.messageArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageArea.Location = new System.Drawing.Point(0, 0);
            this.messageArea.Name = "messageArea";
            this.messageArea.RetrieveBlendColor += new PrireLin.Components.GUI.NativeControls.ColorEventHandler(this.messageArea_RetrieveBlendColor);
            this.messageArea.Size = new System.Drawing.Size(1024, 9);
            this.messageArea.TabIndex = 0;
            this.messageArea.VisibleChanged += new System.EventHandler(this.messageArea_VisibleChanged);
            // 
            // panelIdentificationArea
            // 
            this.panelIdentificationArea.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.FillHorizontally;
            this.panelIdentificationArea.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelIdentificationArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelIdentificationArea.Enabled = false;
            this.panelIdentificationArea.Location = new System.Drawing.Point(0, 9);
            this.panelIdentificationArea.Name = "panelIdentificationArea";
            this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 0);
            this.panelIdentificationArea.TabIndex = 1;
            this.panelIdentificationArea.Visible = false;
            this.panelIdentificationArea.VisibleChanged += new System.EventHandler(this.panelIdentificationArea_VisibleChanged);
            // 
            // panelToolbars
            // 
            this.panelToolbars.Controls.Add(this.panelUserToolbar);
            this.panelToolbars.Controls.Add(this.panelStandardToolbar);
            this.panelToolbars.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolbars.Enabled = false;
            this.panelToolbars.Location = new System.Drawing.Point(0, 9);
            this.panelToolbars.Name = "panelToolbars";
            this.panelToolbars.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.panelToolbars.Size = new System.Drawing.Size(1024, 30);
            this.panelToolbars.TabIndex = 2;
            this.panelToolbars.Paint += new System.Windows.Forms.PaintEventHandler(this.panelToolbars_Paint);
            // 
            // panelUserToolbar
            // 
            this.panelUserToolbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUserToolbar.Location = new System.Drawing.Point(0, 1);
            this.panelUserToolbar.Name = "panelUserToolbar";
            this.panelUserToolbar.Size = new System.Drawing.Size(935, 29);
            this.panelUserToolbar.TabIndex = 1;
            // 
            // panelContent
            // 
            this.panelContent.AutoScroll = true;
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Enabled = false;
            this.panelContent.Location = new System.Drawing.Point(0, 39);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(1024, 666);
            this.panelContent.TabIndex = 3;
            // 
            // panelActionArea
            // 
            this.panelActionArea.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.FillHorizontally;
            this.panelActionArea.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelActionArea.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelActionArea.Location = new System.Drawing.Point(0, 705);
            this.panelActionArea.Name = "panelActionArea";
            this.panelActionArea.Size = new System.Drawing.Size(1024, 40);
            this.panelActionArea.TabIndex = 4;
            // 
            // contextmenuUserCapabilities
            // 
            this.contextmenuUserCapabilities.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuitemDefaultUserCapabilities});
            // 
            // menuitemDefaultUserCapabilities
            // 
            this.menuitemDefaultUserCapabilities.Index = 0;
            this.menuitemDefaultUserCapabilities.Text = "Switch back to Default Mode";
            this.menuitemDefaultUserCapabilities.Click += new System.EventHandler(this.menuitemDefaultUserCapabilities_Click);
            // 
            // statusbar
            // 
            this.statusbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statuslabelConnectionState,
            this.statusseparatorConnectionState,
            this.statuslabelCommInProgress,
            this.statusseparatorCommInProgress,
            this.statuslabelDataSource,
            this.statusseparatorDataSource,
            this.statuslabelInstanceDataSetState,
            this.statusseparatorInstanceDataSetState,
            this.statuslabelDataState,
            this.statusseparatorDataState,
            this.statuslabelDirectMode,
            this.statusseparatorDirectMode,
            this.statuslabelDeviceDiagnosis,
            this.statusseparatorDeviceDiagnosis,
            this.statuslabelUserRole,
            this.statusseparatorUserRole,
            this.statusProgressBar,
            this.statuslabelProgressStep});
            this.statusbar.Location = new System.Drawing.Point(0, 745);
            this.statusbar.Name = "statusbar";
            this.statusbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusbar.ShowItemToolTips = true;
            this.statusbar.Size = new System.Drawing.Size(1024, 23);
            this.statusbar.SizingGrip = false;
            this.statusbar.TabIndex = 6;
            this.statusbar.Visible = false;
            // 
            // statuslabelConnectionState
            // 
            this.statuslabelConnectionState.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.statuslabelConnectionState.Name = "statuslabelConnectionState";
            this.statuslabelConnectionState.Size = new System.Drawing.Size(1, 18);
            // 
            // statusseparatorConnectionState
            // 
            this.statusseparatorConnectionState.Name = "statusseparatorConnectionState";
            this.statusseparatorConnectionState.Size = new System.Drawing.Size(6, 23);
            // 
            // statuslabelCommInProgress
            // 
            this.statuslabelCommInProgress.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.statuslabelCommInProgress.Name = "statuslabelCommInProgress";
            this.statuslabelCommInProgress.Size = new System.Drawing.Size(0, 18);
            // 
            // statusseparatorCommInProgress
            // 
            this.statusseparatorCommInProgress.Name = "statusseparatorCommInProgress";
            this.statusseparatorCommInProgress.Size = new System.Drawing.Size(6, 23);
            // 
            // statuslabelDataSource
            // 
            this.statuslabelDataSource.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.statuslabelDataSource.Name = "statuslabelDataSource";
            this.statuslabelDataSource.Size = new System.Drawing.Size(0, 18);
            // 
            // statusseparatorDataSource
            // 
            this.statusseparatorDataSource.Name = "statusseparatorDataSource";
            this.statusseparatorDataSource.Size = new System.Drawing.Size(6, 23);
            // 
            // statuslabelInstanceDataSetState
            // 
            this.statuslabelInstanceDataSetState.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.statuslabelInstanceDataSetState.Name = "statuslabelInstanceDataSetState";
            this.statuslabelInstanceDataSetState.Size = new System.Drawing.Size(0, 18);
            // 
            // statusseparatorInstanceDataSetState
            // 
            this.statusseparatorInstanceDataSetState.Name = "statusseparatorInstanceDataSetState";
            this.statusseparatorInstanceDataSetState.Size = new System.Drawing.Size(6, 23);
            // 
            // statuslabelDataState
            // 
            this.statuslabelDataState.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.statuslabelDataState.Name = "statuslabelDataState";
            this.statuslabelDataState.Size = new System.Drawing.Size(0, 18);
            // 
            // statusseparatorDataState
            // 
            this.statusseparatorDataState.Name = "statusseparatorDataState";
            this.statusseparatorDataState.Size = new System.Drawing.Size(6, 23);
            // 
            // statuslabelDirectMode
            // 
            this.statuslabelDirectMode.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.statuslabelDirectMode.Name = "statuslabelDirectMode";
            this.statuslabelDirectMode.Size = new System.Drawing.Size(0, 18);
            // 
            // statusseparatorDirectMode
            // 
            this.statusseparatorDirectMode.Name = "statusseparatorDirectMode";
            this.statusseparatorDirectMode.Size = new System.Drawing.Size(6, 23);
            // 
            // statuslabelDeviceDiagnosis
            // 
            this.statuslabelDeviceDiagnosis.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.statuslabelDeviceDiagnosis.Name = "statuslabelDeviceDiagnosis";
            this.statuslabelDeviceDiagnosis.Size = new System.Drawing.Size(0, 18);
            this.statuslabelDeviceDiagnosis.Visible = false;
            // 
            // statusseparatorDeviceDiagnosis
            // 
            this.statusseparatorDeviceDiagnosis.Name = "statusseparatorDeviceDiagnosis";
            this.statusseparatorDeviceDiagnosis.Size = new System.Drawing.Size(6, 23);
            this.statusseparatorDeviceDiagnosis.Visible = false;
            // 
            // statuslabelUserRole
            // 
            this.statuslabelUserRole.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.statuslabelUserRole.Name = "statuslabelUserRole";
            this.statuslabelUserRole.Size = new System.Drawing.Size(0, 18);
            this.statuslabelUserRole.Visible = false;
            this.statuslabelUserRole.MouseDown += new System.Windows.Forms.MouseEventHandler(this.statuslabelUserRole_MouseDown);
            // 
            // statusseparatorUserRole
            // 
            this.statusseparatorUserRole.Name = "statusseparatorUserRole";
            this.statusseparatorUserRole.Size = new System.Drawing.Size(6, 23);
            this.statusseparatorUserRole.Visible = false;
            // 
            // statusProgressBar
            // 
            this.statusProgressBar.Name = "statusProgressBar";
            this.statusProgressBar.Size = new System.Drawing.Size(150, 17);
            this.statusProgressBar.Visible = false;
            // 
            // statuslabelProgressStep
            // 
            this.statuslabelProgressStep.Name = "statuslabelProgressStep";
            this.statuslabelProgressStep.Size = new System.Drawing.Size(729, 18);
            this.statuslabelProgressStep.Spring = true;
            this.statuslabelProgressStep.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statuslabelProgressStep.Visible = false;
            // 
            // guiManager
            // 
            this.guiManager.DataAccessManager = this.dataAccessManager;
            this.guiManager.InteractionManager = this.interactionManager;
            this.guiManager.ResourceManagerProvider = this.resourceManagerProvider;
            // 
            // dataAccessManager
            // 
            this.dataAccessManager.Parent = this;
            this.guiManager.SetManagedByGuiFramework(this.interactionManager, true);
            // 
            // interactionManager
            // 
            this.interactionManager.MessageAreaProvider = this.messageArea;
            this.interactionManager.ModalDialogsAllowed = true;
            this.interactionManager.Parent = this;
            this.interactionManager.TooltipProvider = this.codiaTooltip;
            // 
            // commandExecuter
            // 
            this.guiManager.SetManagedByGuiFramework(this.commandExecuter, true);
            // 
            // BaseForm
            // 
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelActionArea);
            this.Controls.Add(this.statusbar);
            this.Controls.Add(this.panelToolbars);
            this.Controls.Add(this.panelIdentificationArea);
            this.Controls.Add(this.messageArea);
            this.Name = "BaseForm";
            this.Size = new System.Drawing.Size(1024, 768);
            this.panelStandardToolbar.ResumeLayout(false);
            this.panelStandardToolbar.PerformLayout();
            this.toolbarStandard.ResumeLayout(false);
            this.toolbarStandard.PerformLayout();
            this.panelToolbars.ResumeLayout(false);
            this.statusbar.ResumeLayout(false);
            this.statusbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        ///  ATTENTION: Workaround for FDT DtmTests only (fix is still open for MS Feedback)!
        /// </summary>
        /// <param name="aDelegate">The delegate to call.</param>
        /// <param name="args">An array of method arguments to pass to the delegate for invocation.</param>
        public override void CustomBeginInvoke(Delegate aDelegate, object[] args) {
            // Only these two technical frame names use the base class's invoke path; every other
            // value, including null when SetExecutionEnvironment was never called, uses plain
            // BeginInvoke.
            if ((this.technicalFrameName == "DRAVEVIO800xA") || (this.technicalFrameName == "DRAVEVIOComposer")) {
                base.CustomBeginInvoke(aDelegate, args);
            } else {
                base.BeginInvoke(aDelegate, args);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Disposing the container also releases the managers, the tooltip and the context
                // menu added in the constructor.
                if (this.components != null) {
                    this.components.Dispose();
                }

                // The manager fields are cleared afterwards, so any handler that runs after
                // disposal and uses them throws a NullReferenceException.
                this.resourceManagerProvider = null;
                this.guiManager = null;
                this.interactionManager = null;
                this.dataAccessManager = null;
                this.commandExecuter = null;
            }

            base.Dispose(disposing);
        }

        private void ShowTooltips_CommandStateChanged(object sender, EventArgs e) {
            // Tooltips are suspended while the accessible command is off and resumed when it is
            // switched on.
            this.codiaTooltip.TooltipsSuspended = !this.showTooltipsAccessibleObject.CommandState;
        }

        private void statuslabelConnectionState_Click(object sender, EventArgs e) {
            // Opens a ControlTree dialog for this form through its Show method.
            ControlTree controlTreeDialog = new ControlTree(this);
            controlTreeDialog.Show(null);
        }

        private void statuslabelDataState_Click(object sender, EventArgs e) {
            // Passes the current summarized data state, and true when Ctrl is held during the
            // click.
            this.guiManager.DumpControlsWithDatastate(this.guiManager.SummarizedDataState, (Control.ModifierKeys & Keys.Control) != 0);
        }

        private void statuslabelCommInProgress_Click(object sender, EventArgs e) {
        }

        private void statuslabelDirectMode_Click(object sender, EventArgs e) {
            // A second click while the dialog is open is ignored, because the field is cleared
            // only in TabIndexerDialogClosed.
            if (this.tabIndexer == null) {
                this.tabIndexer = new TabIndexer(this);
                this.tabIndexer.Show(new DialogClosedEventHandler(this.TabIndexerDialogClosed));
            }
        }

        private void TabIndexerDialogClosed(object sender, DialogClosedEventArgs e) {
            // The tab order is assigned only when the dialog closes with OK; any other result
            // discards it, and the field is cleared in both cases.
            if (e.DialogResult == DialogResult.OK) {
                this.tabIndexer.AssignTabOrder(null, true);
            }

            this.tabIndexer = null;
        }

        protected override AccessibleObject CreateAccessibilityInstance() {
            // The accessible object comes from the store machinery with this form passed in,
            // rather than from the default Windows Forms implementation.
            return AccessibilityStore.GetAccessibilityInstance(this);
        }

        #region CodiaAccessibilityStore Support

        /// <summary>
        /// Derived forms can add identifiers, but each one must also be answered by
        /// GetAccessibleObject.
        /// </summary>
        public virtual void GetAccessibleObjects(System.Collections.Specialized.StringCollection objectIdentifiers) {
            // Add Identifiers for all objects, that are supported
            objectIdentifiers.Add("ApplicationState");
            objectIdentifiers.Add("StatusbarConnectionState");
            objectIdentifiers.Add("StatusbarCommunicationInProgress");
            objectIdentifiers.Add("StatusbarDataSource");
            objectIdentifiers.Add("StatusbarInstanceDataSetState");
            objectIdentifiers.Add("StatusbarDataState");
            objectIdentifiers.Add("StatusbarInputMode");
        }

        public virtual object GetAccessibleObject(string objectIdentifier) {
            // Return wanted properties and push it back later to calling control
            switch (objectIdentifier) {
                case "ApplicationState": {
                    // "Running" as soon as the IsInitialized bit is set, otherwise "Initializing".
                    if ((this.guiManager.SessionState & SessionState.IsInitialized) != 0) {
                        return ("Running");
                    }

                    return "Initializing";
                }

                case "StatusbarCommunicationInProgress": {
                    // Mirrors the status label logic: communication counts as in progress exactly
                    // when the state is Connected.
                    if (this.guiManager.ConnectionState == ConnectionState.Connected) {
                        return "True";
                    } else {
                        return "False";
                    }
                }

                case "StatusbarConnectionState": {
                    return this.guiManager.ConnectionState.ToString();
                }

                case "StatusbarDataSource": // State of Instance Data Set
                {
                    return this.guiManager.ApplicationType.ToString();
                }

                case "StatusbarInstanceDataSetState": {
                    return this.guiManager.InstanceDataSetState.ToString();
                }

                case "StatusbarDataState": {
                    return this.guiManager.SummarizedDataState.ToString();
                }

                case "StatusbarInputMode": {
                    return this.guiManager.InputMode.ToString();
                }
            }

            // Unknown identifiers return null.
            return null;
        }

        #endregion

        private void CompleteAccessibleNamesCommand_CommandExecuting(object sender, PrireLin.Components.GUI.NativeControls.EventHandledEventArgs e) {
            // Complete missing AccessibleNames
            this.CompleteAccessibleNames(this);

            // Set flag that no default action handling should be done
            e.Handled = true;
        }

        protected void CompleteAccessibleNames(Control ctrl) {
            // Only a null accessible name is filled from Name; an empty string already set is
            // kept, and so is a control without a name.
            if ((ctrl.AccessibleName == null) && (ctrl.Name != null) && (ctrl.Name.Length > 0)) {
                ctrl.AccessibleName = ctrl.Name;
            }

            // A ToolStrip is handled through its items and not through its child controls, so the
            // recursion stops at the strip.
            if (ctrl is ToolStrip) {
                this.CompleteToolStripNames((ToolStrip)ctrl);
                return;
            }

            // Complete AccessibleNames of child components
            foreach (Control childCtrl in ctrl.Controls) {
                this.CompleteAccessibleNames(childCtrl);
            }
        }

        private void CompleteToolStripNames(ToolStrip toolstripCtrl) {
            // Complete missing AccessibleNames
            foreach (ToolStripItem item in toolstripCtrl.Items) {
                // Only items without text take their Name, and items that already have an
                // accessible name keep it.
                if ((item.AccessibleName == null) && string.IsNullOrEmpty(item.Text) && (item.Name != null) && (item.Name.Length > 0)) {
                    item.AccessibleName = item.Name;
                }

                ToolStripDropDownItem dropdownItem = (item as ToolStripDropDownItem);
                // Drop-down items are followed into their drop-downs, so nested menu items are
                // covered as well.
                if (dropdownItem != null) {
                    this.CompleteToolStripNames(dropdownItem.DropDown);
                }
            }
        }

        // Private Types
        private delegate void SetBoundsDelegate(int x, int y, int width, int height, BoundsSpecified specified);

        /// <summary>
        /// The values are cast to int as observer client references and matched again in
        /// HelpObserver_Update.
        /// </summary>
        private enum SubscriptionId {
            HelpPath,
            HelpFile
        }

        private class ProgressInformation {
            // Properties
            public string Caption { get; set; }
            /// <summary>
            /// -1 means no percentage has been reported yet; other values are clamped to 0..100
            /// only when averaged.
            /// </summary>
            public int Percentage { get; set; }
        }
    }
}
