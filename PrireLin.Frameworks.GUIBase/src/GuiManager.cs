/*
 * Coordinates one Windows Forms GUI session. It registers managed controls and components and
 * watches framework data points through two observers. It turns their updates into connection,
 * license, user-level, dataset and session state, and it drives the freeze, apply, revert and
 * close workflow. Activate sets the data access mode and hands both observers to the data access
 * manager; ActivateManageableControls then initializes every registered item in a fixed order once
 * the first updates have arrived. Each state change goes through a Set helper that compares,
 * stores and raises an event kept in the component's event list, and SetSessionState also saves
 * and restores keyboard focus around locks. Deactivate suspends observer registration, releases
 * every managed item and resets the session before reporting success through its callback.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.DotNetClassExtensions;

using PrireLin;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase.ServiceSupport;
using PrireLin.Frameworks.GUIBase.StandardControls.Components;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Infrastructure.PersistentSettings;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.DataAccess;

namespace PrireLin.Frameworks.GUIBase
{
    #region GuiManager class
    /// <summary>
    /// A class that manages information for all contained controls and also holds general information about an active GUI.
    /// </summary>
    [ProvideProperty("ManagedByGuiFramework", typeof(IManageableControl))]
    [ToolboxItemFilter("System.Windows.Forms")]
    public class GuiManager : Component, IExtenderProvider, ISessionManager, IControlManager, IInformationManager
    {
        #region AdditionalEnums
        /// <summary>
        /// Enumeration of identifiers for attributes with 'None' observers to update internal process information
        /// </summary>
        private enum BasicParameterSIDs : int
        {
            /// <summary>
            /// Each member is the client reference of one basic-parameter subscription, and
            /// BasicParametersChanged switches on these integers, so the values must stay distinct.
            /// ConnectionState starts at 0 and the rest count up by one, so FunctionList is 12.
            /// ConnectionState's value is also used as the client reference when the reconnect
            /// commands are written.
            /// </summary>
            ConnectionState = 0,
            SessionFrozen,
            ModifiedInDevice,
            ModifiedInDataset,
            DatasetLocked,
            ModalDialogSetting,
            GuiLicensed,
            AutomaticReconnect,
            UserLevel,
            RunningInRestrictedHost,
            RunningInUnqualifiedHost,
            BetaVersion,
            FunctionList
        }
        #endregion

        #region Private instance variables (in code order)

        /// <summary>Event raised on change of the session state</summary>
        private static readonly object EventSessionStateChanged = new object();

        /// <summary>Event raised on change of the license state</summary>
        private static readonly object EventLicenseStateChanged = new object();

        /// <summary>Event raised on change of the user capabilities</summary>
        private static readonly object EventUserCapabilitiesChanged = new object();

        /// <summary>Event raised on change of the connection state</summary>
        private static readonly object EventConnectionStateChanged = new object();

        /// <summary>Event raised on change of the instance dataset state</summary>
        private static readonly object EventInstanceDataSetStateChanged = new object();

        /// <summary>Event raised on change of the summarized data state</summary>
        private static readonly object EventSummarizedDataStateChanged = new object();

        /// <summary>Event raised on change of the dtm function state</summary>
        private static readonly object EventDtmFunctionsChanged = new object();

        /// <summary>Event raised on initialization start</summary>
        private static readonly object EventInitializing = new object();

        /// <summary>Event raised on initialization end</summary>
        private static readonly object EventInitialized = new object();

        /// <summary>Event raised on apply action</summary>
        private static readonly object EventApply = new object();

        /// <summary>Event raised on revert action</summary>
        private static readonly object EventRevert = new object();

        /// <summary>Event raised on close action</summary>
        private static readonly object EventClose = new object();

        /// <summary>Event raised on release action</summary>
        private static readonly object EventRelease = new object();


        /// <summary>Contains container for child components</summary>
        private System.ComponentModel.Container components;


        /// <summary>
        /// Defaults to offline. Only an online application maintains the connection messages in
        /// SetConnectionState. It can be changed through ApplicationType_ only in design mode or
        /// before the session carries the initialized bit.
        /// </summary>
        private ApplicationType applicationType = ApplicationType.OfflineApplication;


        /// <summary>
        /// Chosen before activation. Activate maps it to the data access mode, and the freeze,
        /// apply, revert, OK and cancel actions in PerformSessionAction act only when it is
        /// BlockMode.
        /// </summary>
        private InputMode inputMode = InputMode.BlockMode;

        /// <summary>
        /// Aggregated data state of all managed data controls. DataStateHelper recomputes it when a
        /// control reports a relevant change or is unregistered. Apply is refused while it is
        /// InvalidModified, and the close question switches to the discard-only box when it is
        /// InvalidModified or Insecure.
        /// </summary>
        private DataState summarizedDataState;

        /// <summary>
        /// Derived from the datasetUnequalDevice bits: Default when no bit is set, UnequalToDevice
        /// otherwise.
        /// </summary>
        private InstanceDataSetState instanceDataSetState = InstanceDataSetState.Default;


        /// <summary>
        /// Mapped from the framework connection state by BasicParametersChanged, where Scanning and
        /// BusSearch both collapse to Connecting.
        /// </summary>
        private ConnectionState connectionState;

        /// <summary>
        /// Bit set that combines initialization, frozen and unfreezing flags, and several
        /// independent lock and disable reasons. Each reason is set or cleared on its own bit, so
        /// ending an up/download lock does not lift a user lock. Every change goes through
        /// SetSessionState, so the focus handling and the change event are never bypassed.
        /// </summary>
        private SessionState sessionState;

        /// <summary>
        /// NotLicensed and LimitedlyLicensed both set the disabled bit via
        /// UpdateSessionDisabledState, but only NotLicensed shows the not-licensed message.
        /// </summary>
        private LicenseState licenseState;

        /// <summary>
        /// Current user level. Any level other than the two configuration levels sets the
        /// user-capability lock bit in SetUserLevel.
        /// </summary>
        private EUserCapabilities userCapabilities;


        /// <summary>
        /// Two-bit flag word. Bit value 1 is set while the device reports a modification, and bit
        /// value 2 while the offline dataset has changed since the last up/download. Example:
        /// device true gives 1, then dataset true gives 3, then device false leaves 2, so the state
        /// stays UnequalToDevice; dataset false then gives 0 and the state returns to Default.
        /// </summary>
        private int datasetUnequalDevice = 0;


        /// <summary>
        /// Backs both ShowIconsForDynamicParameters properties; the underscored one is the settable
        /// form.
        /// </summary>
        private bool dynamicIconsVisible = false;


        /// <summary>
        /// Copied in Activate and exposed read-only; stays empty until activation, as does the
        /// technical variant below.
        /// </summary>
        private string executionEnvironment = "";

        private string technicalExecutionEnvironment = "";


        /// <summary>
        /// Control that held keyboard focus when the session became disabled or locked.
        /// SetSessionState gives focus back to it and clears the field once neither condition
        /// holds.
        /// </summary>
        private Control cachedFocusControl = null;


        /// <summary>
        /// Set when a Close action starts. It is cleared only when that close is cancelled, either
        /// at once or through PreCloseEventCompleted. While it is set, further Close actions are
        /// ignored, so a second request cannot start another event round or question box.
        /// </summary>
        private bool closeRequestPending = false;


        /// <summary>
        /// Watches the fixed set of framework data points registered in
        /// InitializeBasicParameterObserver; each update batch goes to BasicParametersChanged.
        /// </summary>
        private readonly Observer basicParameterObserver = new Observer("GuiManager");

        /// <summary>
        /// Becomes true after the first basic-parameter batch. Together with userValuesInitialized
        /// it decides when ActivateManageableControls is called.
        /// </summary>
        private bool basicParametersInitialized = false;

        /// <summary>
        /// Watches the attributes added through AddObservedAttribute; its values are collected in
        /// observedAttributes by UserValuesChanged.
        /// </summary>
        private readonly Observer userValueObserver = new Observer("GuiManager");

        private bool userValuesInitialized = false;


        /// <summary>
        /// The registration lists are split by interface so that activation and release can handle
        /// each kind in a fixed order. One object can sit in two lists, because container and
        /// session-controller membership is checked independently of the data-control,
        /// data-component and component branch.
        /// </summary>
        private readonly List<IManagedComponent> managedComponents = new List<IManagedComponent>();

        private List<IManagedDataComponent> managedDataComponents = new List<IManagedDataComponent>();

        private List<IManagedDataControl> managedDataControls = new List<IManagedDataControl>();

        private List<IManagedSessionController> managedSessionControls = new List<IManagedSessionController>();

        private List<IManagedControlContainer> managedContainerControls = new List<IManagedControlContainer>();

        /// <summary>
        /// Used at design time only. It holds controls whose ManagedByGuiFramework property was
        /// switched off, so GetManagedByGuiFramework does not register them again on its next
        /// query.
        /// </summary>
        private List<IManageableControl> notManagedControls = new List<IManageableControl>();


        /// <summary>
        /// An empty array rather than null until Activate stores the arguments it receives.
        /// </summary>
        private string[] guiOpenArgs = new string[0];


        /// <summary>
        /// Free-form attributes keyed by any non-null identifier, maintained through
        /// AddUserAttribute and RemoveUserAttribute and handed out live through UserAttributes.
        /// </summary>
        private readonly Hashtable userAttributes = new Hashtable();

        /// <summary>
        /// Latest value per client reference from the user-value observer. Each update overwrites
        /// the previous value stored for that reference.
        /// </summary>
        private readonly Dictionary<int, CoDIAValue> observedAttributes = new Dictionary<int,CoDIAValue>();

        /// <summary>
        /// Known functions keyed by internal name. UpdateFunctionList compares each received list
        /// against it and raises one event per added, changed or removed entry.
        /// </summary>
        private readonly Dictionary<string, DtmFunction> dtmFunctions = new Dictionary<string, DtmFunction>();


        /// <summary>
        /// The three services below are assigned from outside before Activate, which requires all
        /// of them to be non-null.
        /// </summary>
        private IInteractionManager interactionManager = null;

        private IDataAccessManager dataAccessManager = null;

        private IResourceManagerProvider resourceManagerProvider = null;


        /// <summary>
        /// Called to actually close the hosting control once any pending commit, rollback or user
        /// question has been handled. Every close path checks that it is set before calling it.
        /// </summary>
        private CloseControlRequestDelegate closeControlRequestDelegate = null;


        private PersistentSettingsStorageBase dtmFamilySettings = null;

        /// <summary>
        /// Module attributes stored by Activate. OnReconnectStateChanged reads its
        /// AutomaticReconnectAlterable entry, so that update relies on Activate having stored this
        /// table.
        /// </summary>
        private Hashtable moduleAttributes = null;


        #region Fdt Messsage area attributes

        /// <summary>
        /// Placeholder templates with empty texts, so that Contains, Add and Remove on the message
        /// area have an object to compare before localization. ResourceManagerProvider_Initialize
        /// replaces each of them with a localized caption, text and icon.
        /// </summary>
        private MessageTemplate messageTemplateNotLicensed = new MessageTemplate("", "");
        private MessageTemplate messageTemplateUnqualifiedHost = new MessageTemplate("", "");
        private MessageTemplate messageTemplateRestrictedHost = new MessageTemplate("", "");
        private MessageTemplate messageTemplateBetaVersion = new MessageTemplate("", "");
        private MessageTemplate messageTemplateNoConnectionDisturbed = new MessageTemplate("", "");
        private MessageTemplate messageTemplateNoConnectionDisconnected = new MessageTemplate("", "");

        #endregion

        #endregion


        #region Constructors

        /// <summary>
        /// The progress component must exist before InitializeComponent runs, because that method
        /// binds it to its data path, wires its start and finish events and adds it to the managed
        /// data components.
        /// </summary>
        public GuiManager()
        {
			this.upDownloadProgress = new StatusBarProgress();

            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Designer constructor. It adds this component to the given container and creates the
        /// progress component in the same container before running the shared initialization.
        /// </summary>
        public GuiManager(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

			// Created with the same container as this manager, so the container also tracks the
			// progress component.
			this.upDownloadProgress = new StatusBarProgress(container); 

            this.InitializeComponent();
        }

        #endregion


        #region Additional components

        /// <summary>
        /// Follows up/download progress on the communication data path. While progress runs, the
        /// session carries the LockedUpDownload bit. Because it sits in the managed data component
        /// list, it is initialized and released together with the other data components.
        /// </summary>
        private StatusBarProgress upDownloadProgress;

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            //
            // Initialization of sub components
            this.upDownloadProgress.DataPath = new DataPath("CommunicationInformation.UpDownloadProgress");
            this.upDownloadProgress.DataPathValid = true;

            this.upDownloadProgress.ProgressStarted +=new EventHandler(this.upDownloadProgress_ProgressStarted);
            this.upDownloadProgress.ProgressFinished +=new EventHandler(this.upDownloadProgress_ProgressFinished);

            this.managedDataComponents.Add(this.upDownloadProgress);
        }

        #endregion


        #region Cleanup of IDisposable members on application shutdown

        /// <summary>
        /// On explicit disposal it disposes the child container and drops the references to the
        /// services, registration lists, cached focus control and close delegate. On finalization
        /// only the base class runs.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                // "Release" all references to avoid stale OLE reference counters.
                // While Object.Finalize() should release some of these I found out that
                // the References survived in the finalize queue. Perhaps someone (in OLE)
                // reanimated them...

                this.interactionManager = null;
                this.dataAccessManager = null;
                this.resourceManagerProvider = null;

                this.managedContainerControls = null;
                this.managedDataControls = null;
                this.managedDataComponents = null;
                this.managedSessionControls = null;
                this.notManagedControls = null;

                this.cachedFocusControl = null;

                this.closeControlRequestDelegate = null;
            }
            base.Dispose( disposing );
        }

        #endregion


        #region Basic service support

        /// <summary>
        /// Must be assigned before Activate. Message-area updates, dialogs and the Initialize calls
        /// of managed items all use this reference.
        /// </summary>
        public IInteractionManager InteractionManager
        {
            get
            {
                return this.interactionManager;
            }
            set
            {
                this.interactionManager = value;
            }
        }

        /// <summary>
        /// Must be assigned before Activate. It receives the access mode and both observers, runs
        /// commits and rollbacks, and takes the reconnect command writes.
        /// </summary>
        public IDataAccessManager DataAccessManager
        {
            get
            {
                return this.dataAccessManager;
            }
            set
            {
                this.dataAccessManager = value;
            }
        }

        /// <summary>
        /// Besides storing the provider, the setter subscribes to its Initialize event, so the
        /// localized message templates are built when the provider initializes. The handler removes
        /// itself after one run.
        /// </summary>
        public IResourceManagerProvider ResourceManagerProvider
        {
            get
            {
                return this.resourceManagerProvider;
            }
            set
            {
                this.resourceManagerProvider = value;

                // Register on provider to get Initialize event when container is initialized
                this.resourceManagerProvider.Initialize += new EventHandler(this.ResourceManagerProvider_Initialize);
            }
        }

        #endregion


        #region Application type support

        /// <summary>
        /// Settable form of ApplicationType. The setter requires design mode or a session without
        /// the initialized bit, because online-only behavior such as the connection messages is
        /// chosen from this value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(ApplicationType.OfflineApplication)]
        public ApplicationType ApplicationType_
        {
            get
            {
                return this.applicationType;
            }
            set
            {
                DbC.Require(this,
                                 this.DesignMode || ((this.sessionState & SessionState.IsInitialized) == 0),
                                 "Setting 'ApplicationType_' property after services were activated is not allowed.");
                this.applicationType = value;
            }
        }

        /// <summary>
        /// Read-only runtime view of the same field.
        /// </summary>
        [Browsable(false)]
        public ApplicationType ApplicationType
        {
            get
            {
                return this.applicationType;
            }
        }

        #endregion


        #region Input mode support

        /// <summary>
        /// Settable form of InputMode. As with ApplicationType_, it can change only in design mode
        /// or before initialization, since Activate maps it to the data access mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(InputMode.BlockMode)]
        public InputMode InputMode_
        {
            get
            {
                return this.inputMode;
            }
            set
            {
                DbC.Require(this,
                                 this.DesignMode || ((this.sessionState & SessionState.IsInitialized) == 0),
                                 "Setting 'InputMode_' property after services were activated is not allowed.");
                this.inputMode = value;
            }
        }

        [Browsable(false)]
        public InputMode InputMode
        {
            get
            {
                return this.inputMode;
            }
        }

        #endregion


        #region Additional behavioral support

        /// <summary>
        /// Settable form of ShowIconsForDynamicParameters. Unlike the two underscored properties
        /// above, its setter has no initialization check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public bool ShowIconsForDynamicParameters_
        {
            get
            {
                return this.dynamicIconsVisible;
            }
            set
            {
                this.dynamicIconsVisible = value;
            }
        }

        [Browsable(false)]
        public bool ShowIconsForDynamicParameters
        {
            get
            {
                return this.dynamicIconsVisible;
            }
        }

        #endregion


        #region Runtime information

        /// <summary>
        /// The runtime properties below return cached fields. Change notification comes through the
        /// matching events, which are raised only on a real change.
        /// </summary>
        [Browsable(false)]
        public DataState SummarizedDataState
        {
            get
            {
                return this.summarizedDataState;
            }
        }

        [Browsable(false)]
        public InstanceDataSetState InstanceDataSetState
        {
            get
            {
                return this.instanceDataSetState;
            }
        }

        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            get
            {
                return this.connectionState;
            }
        }

        [Browsable(false)]
        public SessionState SessionState
        {
            get
            {
                return this.sessionState;
            }
        }

        [Browsable(false)]
        public LicenseState LicenseState
        {
            get
            {
                return this.licenseState;
            }
        }

        [Browsable(false)]
        public EUserCapabilities UserCapabilities
        {
            get
            {
                return this.userCapabilities;
            }
        }

        [Browsable(false)]
        public PersistentSettingsStorageBase DtmFamilySettings
        {
            get
            {
                return this.dtmFamilySettings;
            }
        }

        [Browsable(false)]
        public Hashtable ModuleAttributes
        {
            get
            {
                return this.moduleAttributes;
            }
        }

        /// <summary>
        /// Returns the live dictionary filled by UserValuesChanged rather than a snapshot, so
        /// readers also see later updates.
        /// </summary>
        [Browsable(false)]
        public IDictionary<int, CoDIAValue> ObservedAttributes
        {
            get
            {
                return this.observedAttributes;
            }
        }

        /// <summary>
        /// Returns the live Hashtable, so callers see entries added after they obtained it.
        /// </summary>
        [Browsable(false)]
        public Hashtable UserAttributes
        {
            get
            {
                return this.userAttributes;
            }
        }

        /// <summary>
        /// Builds a new array on every call, so callers may change it freely. Entries appear in
        /// dictionary enumeration order, and with no functions stored the result is an empty array,
        /// not null.
        /// </summary>
        [Browsable(false)]
        public DtmFunction[] DtmFunctions
        {
            get
            {
                DtmFunction[] functions = new DtmFunction[this.dtmFunctions.Count];
                if (this.dtmFunctions.Count > 0)
                {
                    this.dtmFunctions.Values.CopyTo(functions, 0);
                }
                return functions;
            }
        }

        [Browsable(false)]
        public string[] GuiOpenArgs
        {
            get
            {
                return this.guiOpenArgs;
            }
        }

        [Browsable(false)]
        public string ExecutionEnvironment
        {
            get
            {
                return this.executionEnvironment;
            }
        }

        [Browsable(false)]
        public string TechnicalExecutionEnvironment
        {
            get
            {
                return this.technicalExecutionEnvironment;
            }
        }

        #endregion



        #region Events propagated by this manager

        /// <summary>
        /// All events keep their handlers in the component's Events list under the static keys
        /// declared at the top. The matching On methods fetch the combined delegate with the same
        /// key.
        /// </summary>
        [Category("Codia Events")]
        public event DataStateChangedEventHandler SummarizedDataStateChanged
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventSummarizedDataStateChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventSummarizedDataStateChanged, value);
            }
        }

        [Category("Codia Events")]
        public event ConnectionStateChangedEventHandler ConnectionStateChanged
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventConnectionStateChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventConnectionStateChanged, value);
            }
        }

        [Category("Codia Events")]
        public event SessionStateChangedEventHandler SessionStateChanged
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventSessionStateChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventSessionStateChanged, value);
            }
        }

        [Category("Codia Events")]
        public event LicenseStateChangedEventHandler LicenseStateChanged
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventLicenseStateChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventLicenseStateChanged, value);
            }
        }

        [Category("Codia Events")]
        public event UserCapabilitiesChangedEventHandler UserCapabilitiesChanged
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventUserCapabilitiesChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventUserCapabilitiesChanged, value);
            }
        }

        [Category("Codia Events")]
        public event InstanceDataSetStateChangedEventHandler InstanceDataSetStateChanged
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventInstanceDataSetStateChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventInstanceDataSetStateChanged, value);
            }
        }

        [Category("Codia Events")]
        public event DtmFunctionChangedEventHandler DtmFunctionChanged
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventDtmFunctionsChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventDtmFunctionsChanged, value);
            }
        }

        [Category("Codia Events")]
        public event EventHandler Initializing
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventInitializing, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventInitializing, value);
            }
        }

        [Category("Codia Events")]
        public event EventHandler Initialized
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventInitialized, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventInitialized, value);
            }
        }

        /// <summary>
        /// This event reports when the initialization process finished and the GUI is completed
        /// activated.
        /// </summary>
        /// <remarks>
        /// This is a combined event handler for "activator" clients.
        /// </remarks>
        event EventHandler IInformationManager.InitializationCompleted
        {
            // Uses the same key as Initialized, so handlers added here and handlers added to
            // Initialized all run together when OnInitialized fires.
            add
            {
                this.Events.AddHandler(GuiManager.EventInitialized, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventInitialized, value);
            }
        }

        /// <summary>
        /// Raised before a commit. Listeners get a CancelEventArgs, and PerformSessionAction
        /// asserts that none of them cancelled.
        /// </summary>
        [Category("Codia Events")]
        public event CancelEventHandler Apply
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventApply, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventApply, value);
            }
        }

        [Category("Codia Events")]
        public event CancelEventHandler Revert
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventRevert, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventRevert, value);
            }
        }

        /// <summary>
        /// Raised when a close is requested. A listener may cancel at once, or set DelayedResult
        /// and report its decision later through the callback carried by the args.
        /// </summary>
        [Category("Codia Events")]
        public event DelayedCancelEventHandler Close
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventClose, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventClose, value);
            }
        }

        /// <summary>
        /// Raised from Deactivate after both observers are released and before any managed item is
        /// released.
        /// </summary>
        [Category("Codia Events")]
        public event EventHandler Release
        {
            add
            {
                this.Events.AddHandler(GuiManager.EventRelease, value);
            }
            remove
            {
                this.Events.RemoveHandler(GuiManager.EventRelease, value);
            }
        }

        #endregion


        #region Event runners for propagated events

        /// <summary>
        /// Each runner reads the combined delegate for its key. The lookup is null when nobody
        /// subscribed, so the call is skipped. Derived classes can override a runner and call the
        /// base to keep the notification.
        /// </summary>
        protected virtual void OnSessionStateChanged(SessionStateChangedEventArgs e)
        {
            SessionStateChangedEventHandler handler = (SessionStateChangedEventHandler)this.Events[GuiManager.EventSessionStateChanged];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnLicenseStateChanged(LicenseStateChangedEventArgs e)
        {
            LicenseStateChangedEventHandler handler = (LicenseStateChangedEventHandler)this.Events[GuiManager.EventLicenseStateChanged];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnUserCapabilitiesChanged(UserCapabilitiesChangedEventArgs e)
        {
            UserCapabilitiesChangedEventHandler handler = (UserCapabilitiesChangedEventHandler)this.Events[GuiManager.EventUserCapabilitiesChanged];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnConnectionStateChanged(ConnectionStateChangedEventArgs e)
        {
            ConnectionStateChangedEventHandler handler = (ConnectionStateChangedEventHandler)this.Events[GuiManager.EventConnectionStateChanged];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnSummarizedDataStateChanged(DataStateChangedEventArgs e)
        {
            DataStateChangedEventHandler handler = (DataStateChangedEventHandler)this.Events[GuiManager.EventSummarizedDataStateChanged];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnInstanceDataSetStateChanged(InstanceDataSetStateChangedEventArgs e)
        {
            InstanceDataSetStateChangedEventHandler handler = (InstanceDataSetStateChangedEventHandler)this.Events[GuiManager.EventInstanceDataSetStateChanged];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnFunctionChanged(DtmFunctionChangedEventArgs e)
        {
            DtmFunctionChangedEventHandler handler = (DtmFunctionChangedEventHandler)this.Events[GuiManager.EventDtmFunctionsChanged];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnInitializing(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[GuiManager.EventInitializing];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnInitialized(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[GuiManager.EventInitialized];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The caller creates the args with Cancel set to false and inspects them afterwards, so
        /// every handler sees the same instance.
        /// </summary>
        protected virtual void OnApply(CancelEventArgs e)
        {
            CancelEventHandler handler = (CancelEventHandler)this.Events[GuiManager.EventApply];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnRevert(CancelEventArgs e)
        {
            CancelEventHandler handler = (CancelEventHandler)this.Events[GuiManager.EventRevert];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The args carry PreCloseEventCompleted, which a listener that set DelayedResult calls to
        /// report its final decision.
        /// </summary>
        protected virtual void OnClose(DelayedCancelEventArgs e)
        {
            DelayedCancelEventHandler handler = (DelayedCancelEventHandler)this.Events[GuiManager.EventClose];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnRelease(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[GuiManager.EventRelease];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion


        #region Protected data accessors

        /// <summary>
        /// Sets the new connection state and raises the notification event if the value changed.
        /// </summary>
        /// <param name="newConnectionState">New connection state.</param>
        private void SetConnectionState(ConnectionState newConnectionState)
        {
            // A call with an unchanged state does nothing. The args capture new and old values
            // before the field is overwritten; for example, going from Connected to Defective
            // gives new Defective and old Connected.
            if (newConnectionState != this.connectionState)
            {
                ConnectionStateChangedEventArgs e = new ConnectionStateChangedEventArgs(newConnectionState, this.connectionState);
                this.connectionState = newConnectionState;

                // Update messages (online only)
                if (this.applicationType == ApplicationType.OnlineApplication)
                {
                    // Connecting keeps whichever connection message was already shown: it joins
                    // the disconnected case when that message is present, the disturbed case when
                    // that one is, and the final branch when neither is. In an online application
                    // Disconnected and StandBy select the disconnected message and Defective the
                    // disturbed one, and the two messages are kept mutually exclusive.
                    if ((this.connectionState == ConnectionState.Disconnected) ||
                        (this.connectionState == ConnectionState.StandBy) ||
                        ((this.connectionState == ConnectionState.Connecting) && (this.interactionManager.Messages.Contains(this.messageTemplateNoConnectionDisconnected))))
                    {
                        if (this.interactionManager.Messages.Contains(this.messageTemplateNoConnectionDisturbed))
                        {
                            this.interactionManager.Messages.Remove(this.messageTemplateNoConnectionDisturbed);
                        }
                        if (!this.interactionManager.Messages.Contains(this.messageTemplateNoConnectionDisconnected))
                        {
                            this.interactionManager.Messages.Add(this.messageTemplateNoConnectionDisconnected);
                        }
                    }
                    else if ((this.connectionState == ConnectionState.Defective) ||
                        ((this.connectionState == ConnectionState.Connecting) && (this.interactionManager.Messages.Contains(this.messageTemplateNoConnectionDisturbed))))
                    {
                        if (this.interactionManager.Messages.Contains(this.messageTemplateNoConnectionDisconnected))
                        {
                            this.interactionManager.Messages.Remove(this.messageTemplateNoConnectionDisconnected);
                        }
                        if (!this.interactionManager.Messages.Contains(this.messageTemplateNoConnectionDisturbed))
                        {
                            this.interactionManager.Messages.Add(this.messageTemplateNoConnectionDisturbed);
                        }
                    }
                    else // Otherwise remove standard connection messages
                    {
                        // Connected, Disconnecting, and Connecting with no message shown land
                        // here, so both connection messages are removed.
                        if (this.interactionManager.Messages.Contains(this.messageTemplateNoConnectionDisturbed))
                        {
                            this.interactionManager.Messages.Remove(this.messageTemplateNoConnectionDisturbed);
                        }
                        if (this.interactionManager.Messages.Contains(this.messageTemplateNoConnectionDisconnected))
                        {
                            this.interactionManager.Messages.Remove(this.messageTemplateNoConnectionDisconnected);
                        }
                    }

                    // Refresh
                    this.UpdateSessionDisabledState();
                }

                // Notify listeners
                this.OnConnectionStateChanged(e);
            }
        }

        /// <summary>
        /// Internal helper for 'whole GUI' disabled state
        /// </summary>
        private void UpdateSessionDisabledState()
        {
			// Derives only the Disabled bit from the license state: NotLicensed and
			// LimitedlyLicensed set it, and every other state clears it while other bits stay as
			// they are. SetSessionState ignores the call when the bit already matches.
			if((this.licenseState == LicenseState.NotLicensed) ||
			   (this.licenseState == LicenseState.LimitedlyLicensed))
			{
                this.SetSessionState(this.sessionState | SessionState.Disabled);
            }
            else
            {
                this.SetSessionState(this.sessionState & ~SessionState.Disabled);
            }
        }

        /// <summary>
        /// Sets the new session state and raises the notification event if the value changed.
        /// </summary>
        /// <param name="newSessionState">New session state.</param>
        private void SetSessionState(SessionState newSessionState)
        {
            // Focus is captured before listeners run, because their handlers may disable the
            // focused control. After notification, focus is returned only if neither the disabled
            // nor the locked bits remain. The cache is then cleared, so a saved control gets focus
            // back at most once.
            if (newSessionState != this.sessionState)
            {
                SessionStateChangedEventArgs e = new SessionStateChangedEventArgs(newSessionState, this.sessionState);
                this.sessionState = newSessionState;

                // Store focus to dummy control in order to deactivate focused control onn 'FRM'
                if (((this.sessionState & SessionState.IsDisabled) != 0) ||
                    ((this.sessionState & SessionState.IsLocked) != 0))
                {
                    // GetFocus returns the handle of the window with keyboard focus on this
                    // thread, or zero. Control.FromHandle yields null when that handle belongs to
                    // no Windows Forms control, and in that case there is nothing to restore
                    // later.
                    IntPtr handle = Win32API.GetFocus();
                    if (handle != IntPtr.Zero)
                    {
                        this.cachedFocusControl = Control.FromHandle(handle);
                    }
                }

                // Notify others
                this.OnSessionStateChanged(e);

                // Set back focus from dummy control in order to reactivate control after 'Unlock'
                if ((((this.sessionState & SessionState.IsDisabled) == 0) &&
                    ((this.sessionState & SessionState.IsLocked) == 0)) && (this.cachedFocusControl != null))
                {
                    this.cachedFocusControl.Focus();
                    this.cachedFocusControl = null;
                }
            }
        }

        /// <summary>
        /// Sets the new summarized data state and raises the notification event if the value changed.
        /// </summary>
        /// <param name="newSummarizedDataState"></param>
        private void SetSummarizedDataState(DataState newSummarizedDataState)
        {
            // Same change-check pattern; the args carry the new state first, then the old one.
            if (newSummarizedDataState != this.summarizedDataState)
            {
                DataStateChangedEventArgs e = new DataStateChangedEventArgs(newSummarizedDataState, this.summarizedDataState);
                this.summarizedDataState = newSummarizedDataState;

                // Notify others
                this.OnSummarizedDataStateChanged(e);
            }
        }

        /// <summary>
        /// Sets the new instance dataset state and raises the notification event if the value changed.
        /// </summary>
        /// <param name="newInstanceDataSetState"></param>
        private void SetInstanceDataSetState(InstanceDataSetState newInstanceDataSetState)
        {
            // Unlike the other setters, the args here carry only the new state.
            if (newInstanceDataSetState != this.instanceDataSetState)
            {
                this.instanceDataSetState = newInstanceDataSetState;

                // Notify listeners
                this.OnInstanceDataSetStateChanged(new InstanceDataSetStateChangedEventArgs(this.instanceDataSetState));
            }
        }

        /// <summary>
        /// Sets the new license state and raises the notification event if the value changed.
        /// </summary>
        /// <param name="newLicenseState">New license state.</param>
        private void SetLicenseState(LicenseState newLicenseState)
        {
            // Updates the not-licensed message, notifies listeners and then recomputes the
            // disabled bit. Listeners therefore receive the license event before the session-state
            // event it causes. LimitedlyLicensed disables the session without showing the message.
            if (newLicenseState != this.licenseState)
            {
                this.licenseState = newLicenseState;

                // Update messages
                if (this.licenseState == LicenseState.NotLicensed)
                {
                    if (!this.interactionManager.Messages.Contains(this.messageTemplateNotLicensed))
                    {
                        this.interactionManager.Messages.Add(this.messageTemplateNotLicensed);
                    }
                }
                else
                {
                    if (this.interactionManager.Messages.Contains(this.messageTemplateNotLicensed))
                    {
                        this.interactionManager.Messages.Remove(this.messageTemplateNotLicensed);
                    }
                }

                // Notify listeners
                this.OnLicenseStateChanged(new LicenseStateChangedEventArgs(this.licenseState));

                // Update session state
                this.UpdateSessionDisabledState();
            }
        }

        /// <summary>
        /// Sets the new user level and raises the notification event if the value changed.
        /// </summary>
        /// <param name="newUserCapabilities">New user capabilities.</param>
        private void SetUserLevel(EUserCapabilities newUserCapabilities)
        {
            // Listeners receive the capabilities event first, with old then new values, and only
            // afterwards the session-state change. Only ConfigAllowed and
            // ConfigAndSimpleMMIActionsAllowed clear the user-capability lock; every other level
            // sets it.
            if (newUserCapabilities != this.userCapabilities)
            {
                UserCapabilitiesChangedEventArgs e = new UserCapabilitiesChangedEventArgs(this.userCapabilities, newUserCapabilities);
                this.userCapabilities = newUserCapabilities;

                // Notify others
                this.OnUserCapabilitiesChanged(e);

                // Apply user level for user interface locking
                if ((this.userCapabilities == EUserCapabilities.ConfigAllowed) ||
                    (this.userCapabilities == EUserCapabilities.ConfigAndSimpleMMIActionsAllowed))
                {
                    this.SetSessionState(this.sessionState & ~SessionState.LockedUserCapabilities);
                }
                else
                {
                    this.SetSessionState(this.sessionState | SessionState.LockedUserCapabilities);
                }
            }
        }

        #endregion


        #region Activation and Release support

        /// <summary>
        /// Activation method that must be called after all related services are established.
        /// </summary>
        /// <param name="executionEnvironment">Public execution environment</param>
        /// <param name="technicalExecutionEnvironment">Technical execution environment</param>
        /// <param name="moduleAttributes">Module attributes</param>
        /// <param name="dtmFamilySettings">Persistent settings</param>
        /// <param name="guiOpenArgs">GUI open arguments</param>
        /// <param name="closeControlRequestDelegate"></param>
        public void Activate(
            string executionEnvironment,
            string technicalExecutionEnvironment,
            Hashtable moduleAttributes,
            PersistentSettingsStorageBase dtmFamilySettings,
            string[] guiOpenArgs,
            CloseControlRequestDelegate closeControlRequestDelegate)
        {
            // Only checks the services, stores the parameters, sets the access mode and starts
            // observing. Managed items are initialized later, when the first observer updates
            // reach ActivateManageableControls.
            LogTrace.Method.Enter(this, "Activate");

            // Registered services must be valid
            DbC.RequireMemberNotNull(this, this.interactionManager);
            DbC.RequireMemberNotNull(this, this.dataAccessManager);
            DbC.RequireMemberNotNull(this, this.resourceManagerProvider);

            // Store parameters
            this.closeControlRequestDelegate = closeControlRequestDelegate;
            // These are stored before any observer is handed over, because update handlers read
            // moduleAttributes and the close paths need the delegate.
            this.moduleAttributes = moduleAttributes;
            this.dtmFamilySettings = dtmFamilySettings;
            this.guiOpenArgs = guiOpenArgs;
            this.technicalExecutionEnvironment = technicalExecutionEnvironment;
            this.executionEnvironment = executionEnvironment;
 
            // Initialize access support dependent on inputMode
            if (this.inputMode == InputMode.AdministrativeMode)
            {
                // AdministrativeMode and DirectMode map to their own access modes; BlockMode and
                // any other value fall back to Block.
                this.dataAccessManager.SetAccessMode(DataAccessService.DataAccessMode.Administration);
            }
            else if (this.inputMode == InputMode.DirectMode)
            {
                this.dataAccessManager.SetAccessMode(DataAccessService.DataAccessMode.Direct);
            }
            else
            {
                this.dataAccessManager.SetAccessMode(DataAccessService.DataAccessMode.Block);
            }

            // Set initial observers (with their registration tokens).
            this.InitializeBasicParameterObserver();
            // The update handler and all subscriptions are set up before the observer is handed to
            // the data access manager.
            this.dataAccessManager.AddObserver(this.basicParameterObserver);

            // Set initial observers (with their registration tokens).
            this.InitializeUserValueObserver();
            // This observer carries whatever AddObservedAttribute subscribed before this point;
            // after registration no more attributes can be added.
            this.dataAccessManager.AddObserver(this.userValueObserver);
            }

        /// <summary>
        /// Starts activation of managed controls
        /// </summary>
        private void ActivateManageableControls()
        {
            // The assertion requires the initialized bit to be clear. The order is: Initializing
            // event, initialized bit, session controllers, plain components, then data components,
            // data controls and containers while observer registration is suspended, then the
            // Initialized event and resume. Setting the bit early means anything registered during
            // this phase is initialized at once by RegisterManageableControl.
            DbC.Assert(this, (this.sessionState & SessionState.IsInitialized) == 0, "GuiManager is in invalid state! Expected: Not Initialized; Is: Initialized", null);

            // Send initializing event for clean handshake in users dialog handler
            this.OnInitializing(EventArgs.Empty);

            // Set session state
            this.SetSessionState(this.sessionState | SessionState.Initialized);

            // Initialize registered controls (first non-data controls, containers and session controls)
            foreach (IManagedSessionController control in this.managedSessionControls)
            {
                control.Initialize(this, this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
            }

            foreach (IManagedComponent service in this.managedComponents)
            {
                service.Initialize(this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
            }

            // Suspend observer registration triggered by controls during 'Initialize' phase
            this.dataAccessManager.SuspendObserverRegistration();

            foreach (IManagedDataComponent service in this.managedDataComponents)
            {
                service.Initialize(this.dataAccessManager, this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
            }

            foreach (IManagedDataControl control in this.managedDataControls)
            {
                control.Initialize(this.dataAccessManager, this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
            }

            // Initialize containers last
            int containerCount = this.managedContainerControls.Count;
            // The count is read once, so containers added while others initialize are not visited
            // by this loop. Those were already initialized on registration, because the
            // initialized bit is set by then.
            for (int i = 0; i < containerCount; i++)
            {
                this.managedContainerControls[i].Initialize(this, this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
            }

            // Notify GUI is initialized
            this.OnInitialized(EventArgs.Empty);

            // Resume observer registration (should be done prior to 'SettingsAdjust' to enforce early updates of child controls)
            this.dataAccessManager.ResumeObserverRegistration();
        }

        /// <summary>
        /// Indicates to deactivate the service
        /// </summary>
        /// <param name="deactivationFinishedDelegate">Delegate to be called on asynchronous finish of deactivation</param>
        public void Deactivate(DeactivateServiceFinishedDelegate deactivationFinishedDelegate)
        {
            // Order: suspend observer registration, release both observers, raise Release, then
            // release containers, session controllers, components, data components and data
            // controls with reason GuiClosed. It then resumes, warns if frozen data is being
            // dropped, resets to Uninitialized and reports success.
            LogTrace.Method.Enter(this, "Deactivate");

            // A null callback fails the contract before anything is released.
            DbC.RequireParameterNotNull(this, deactivationFinishedDelegate);

            // Failsafe monitor suspension for release phase
            this.dataAccessManager.SuspendObserverRegistration();

            // Suspend observers
            this.basicParameterObserver.Release();
            this.userValueObserver.Release();

            // Relay control release notification
            this.OnRelease(EventArgs.Empty);

            // Release regular managed controls
            IManagedControlContainer[] containerArray = this.managedContainerControls.ToArray();
            // Iterates a snapshot, because releasing a container can change the list. The Contains
            // check skips any container that an earlier release in this loop already removed.
            for (int i = 0; i < containerArray.Length; i++)
            {
                if (this.managedContainerControls.Contains(containerArray[i]))
                {
                    containerArray[i].Release(ReleaseReason.GuiClosed);
                }
            }

            foreach (IManagedSessionController control in this.managedSessionControls)
            {
                control.Release(ReleaseReason.GuiClosed);
            }

            foreach (IManagedComponent service in this.managedComponents)
            {
                service.Release(ReleaseReason.GuiClosed);
            }

            foreach (IManagedDataComponent service in this.managedDataComponents)
            {
                service.Release(ReleaseReason.GuiClosed);
            }

            foreach (IManagedDataControl control in this.managedDataControls)
            {
                control.Release(ReleaseReason.GuiClosed);
            }
            
            // Resume observers (we are not permanently under control of a 'working' monitor)
            this.dataAccessManager.ResumeObserverRegistration();

            // Close dialog for temporarily frozen dialogs on closed signal, try to avoid "lost changes" feeling.
            if (((this.sessionState & SessionState.IsFrozen) != 0) &&
                ((this.sessionState & SessionState.Unfreezing) == 0))
            {
                // Shown only when the session is still frozen and no apply or revert is under way.
                // This is the close path that reached Deactivate without answering the apply or
                // revert question.
                this.interactionManager.ShowFdtErrorMessage(
                    new LocalizedString("GUIBase.Strings", "ClosingMsgBoxTitle",
                        "46021a46-78c6-49fd-abd4-e073cadc73bb",
                        "Closing DTM window...",
                        "Title of pop-up dialog when window with valid unsaved data is about to be closed"),
                    new LocalizedString("GUIBase.Strings", "ClosingMsgBoxLostUnsavedData",
                        "1a5f3b6b-8ed7-4e5d-8ec6-f58f4a6bda07",
                        "The window still contained unsaved data. The data was reverted (not saved)",
                        "Message of error message when a GUI is closed from outside (not via OK/Cancel) and there was modified data"),
                    null);
            }

            // Reset to safe initial state
            this.SetSessionState(SessionState.Uninitialized);

            // Reached only after every release call has returned, so success is reported
            // synchronously.
            LogTrace.Trace(this, "GuiManager finished shutdown of controls.");

            // Notify DTM via deactivationFinishedDelegate that GUI finished shutdown
            deactivationFinishedDelegate(CoDIAException.Success);
        }

        #endregion


        #region Support for CoDIA observers

        /// <summary>
        /// Initializes 'BasicParameters Monitor'
        /// </summary>
        private void InitializeBasicParameterObserver()
        {
            // Add signal/slot connection for data updates
            this.basicParameterObserver.Update += new ObserverUpdateEventHandler(this.BasicParametersChanged);

            // Add subscriptions
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.ConnectionState, new DataPath("CommunicationInformation.ConnectionState"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.AutomaticReconnect, new DataPath("CommunicationInformation.AutomaticReconnectEnabled"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.ModalDialogSetting, new DataPath("EnvironmentInformation.ModalDialogSetting"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.GuiLicensed, new DataPath("Licensing.IsSessionLicensed"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.RunningInRestrictedHost, new DataPath("Licensing.RunningInRestrictedHost"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.RunningInUnqualifiedHost, new DataPath("Licensing.RunningInUnqualifiedHost"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.DatasetLocked, new DataPath("DatasetState.DataSetLocked"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.ModifiedInDevice, new DataPath("DatasetState.ModifiedInDevice"));
            // The dataset-modified flag follows the data point for offline dataset changes since
            // the last up/download, not a point with the enum member's name.
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.ModifiedInDataset, new DataPath("DatasetState.OfflineDatasetChangedSinceLastUpDownload"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.SessionFrozen, new DataPath("SessionState.SessionFrozen"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.UserLevel, new DataPath("UserInformation.UserCapabilities"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.BetaVersion, new DataPath("Licensing.BetaVersion"));
            this.basicParameterObserver.AddSubscription((int)BasicParameterSIDs.FunctionList, new DataPath("FunctionInformation.Functions"));

            // Enabled only after all thirteen subscriptions are in place.
            this.basicParameterObserver.Enabled = true;
        }

        /// <summary>
        /// Called if any client server has changed in 'BasicParameters Monitor'.
        /// </summary>
        /// <param name="sender">Reference to monitor object that fired the signal.</param>
        /// <param name="e">Reference to update event args.</param>
        private void BasicParametersChanged(object sender, ObserverUpdateEventArgs e)
        {
            // Updates must come from the basic observer. Each container is dispatched by its
            // client reference, and its value is cast to the type that data point delivers. After
            // the batch, the first call ever may also start control activation.
            DbC.Require(this, (sender == this.basicParameterObserver), "Got an update from wrong observer!");

            foreach (DataContainer con in e.Updates)
            {
                switch (con.ClientReference)
                {
                    case (int)BasicParameterSIDs.AutomaticReconnect:
                        {
                            BooleanValue valAutoReconnect = (BooleanValue)con.Value;
                            // Only rebuilds the commands attached to the disturbed-connection
                            // message; the connection state itself is untouched.
                            this.OnReconnectStateChanged(valAutoReconnect.Value);
                            break;
                        }
                    case (int)BasicParameterSIDs.ConnectionState:
                        {
                            GenericEnumValue<EConnectionState> val = (GenericEnumValue<EConnectionState>)con.Value;

                            // Framework states map one to one except Scanning and BusSearch, which
                            // both become Connecting. An unlisted value leaves the connection
                            // state unchanged.
                            switch (val.Value)
                            {
                                case EConnectionState.Disconnected:
                                    {
                                        this.SetConnectionState(ConnectionState.Disconnected);
                                        break;
                                    }
                                case EConnectionState.StandBy:
                                    {
                                        this.SetConnectionState(ConnectionState.StandBy);
                                        break;
                                    }
                                case EConnectionState.Connected:
                                    {
                                        this.SetConnectionState(ConnectionState.Connected);
                                        break;
                                    }
                                case EConnectionState.Defective:
                                    {
                                        this.SetConnectionState(ConnectionState.Defective);
                                        break;
                                    }
                                case EConnectionState.Disconnecting:
                                    {
                                        this.SetConnectionState(ConnectionState.Disconnecting);
                                        break;
                                    }
                                case EConnectionState.Scanning:
                                    {
                                        this.SetConnectionState(ConnectionState.Connecting);
                                        break;
                                    }
                                case EConnectionState.BusSearch:
                                    {
                                        this.SetConnectionState(ConnectionState.Connecting);
                                        break;
                                    }
                            }
                            break;
                        }
                    case (int)BasicParameterSIDs.SessionFrozen:
                        {
                            BooleanValue val = (BooleanValue)con.Value;

                            // A true value adds the frozen flag. A false value removes the frozen
                            // bits only if some are set, so a session that is not frozen produces
                            // no state event.
                            if (val.Value)
                            {
                                this.SetSessionState(this.sessionState | SessionState.Frozen);
                            }
                            else
                            {
                                if ((this.sessionState & SessionState.IsFrozen) != 0)
                                {
                                    this.SetSessionState(this.sessionState & ~SessionState.IsFrozen);
                                }
                            }
                            break;
                        }
                    case (int)BasicParameterSIDs.DatasetLocked:
                        {
                            BooleanValue val = (BooleanValue)con.Value;

                            if (val.Value)
                            {
                                this.SetSessionState(this.sessionState & ~SessionState.LockedDataset);
                            }
                            else
                            {
                                this.SetSessionState(this.sessionState | SessionState.LockedDataset);
                            }
                            break;
                        }
                    case (int)BasicParameterSIDs.ModalDialogSetting:
                        {
                            GenericEnumValue<EPrivateDialogSetting> val = (GenericEnumValue<EPrivateDialogSetting>)con.Value;
                            // Modal dialogs are allowed only for the ModalDialogsAllowed setting;
                            // every other value disallows them.
                            this.interactionManager.ModalDialogsAllowed = (val.Value == EPrivateDialogSetting.ModalDialogsAllowed);
                            break;
                        }
                    case (int)BasicParameterSIDs.ModifiedInDevice:
                        {
                            BooleanValue val = (BooleanValue)con.Value;

                            if (val.Value)
                            {
                                this.datasetUnequalDevice = this.datasetUnequalDevice | 1;
                            }
                            else
                            {
                                this.datasetUnequalDevice = this.datasetUnequalDevice & ~1;
                            }

                            // Both modification entries share this rule, so the dataset counts as
                            // unequal to the device while either bit remains set.
                            if (this.datasetUnequalDevice == 0)
                            {
                                this.SetInstanceDataSetState(InstanceDataSetState.Default);
                            }
                            else
                            {
                                this.SetInstanceDataSetState(InstanceDataSetState.UnequalToDevice);
                            }
                            break;
                        }
                    case (int)BasicParameterSIDs.ModifiedInDataset:
                        {
                            BooleanValue val = (BooleanValue)con.Value;

                            if (val.Value)
                            {
                                this.datasetUnequalDevice = this.datasetUnequalDevice | 2;
                            }
                            else
                            {
                                this.datasetUnequalDevice = this.datasetUnequalDevice & ~2;
                            }

                            if (this.datasetUnequalDevice == 0)
                            {
                                this.SetInstanceDataSetState(InstanceDataSetState.Default);
                            }
                            else
                            {
                                this.SetInstanceDataSetState(InstanceDataSetState.UnequalToDevice);
                            }
                            break;
                        }
                    case (int)BasicParameterSIDs.UserLevel:
                        {
                            GenericEnumValue<EUserCapabilities> val = (GenericEnumValue<EUserCapabilities>)con.Value;
                            this.SetUserLevel(val.Value);
                            break;
                        }
                    case (int)BasicParameterSIDs.GuiLicensed:
                        {
                            BooleanValue val = (BooleanValue)con.Value;

                            // Only the two extreme license states come from here; this handler
                            // never sets LimitedlyLicensed.
                            if (val.Value)
                            {
                                this.SetLicenseState(LicenseState.CompletelyLicensed);
                            }
                            else
                            {
                                this.SetLicenseState(LicenseState.NotLicensed);
                            }
							break;
						}
                    case (int)BasicParameterSIDs.RunningInUnqualifiedHost:
                        {
                            BooleanValue val = (BooleanValue)con.Value;

                            if (val.Value)
                            {
                                // Messages are added or removed only when their presence changes,
                                // so repeated updates with the same value have no effect.
                                if (!this.interactionManager.Messages.Contains(this.messageTemplateUnqualifiedHost))
                                {
                                    // Add messages
                                    this.interactionManager.Messages.Add(this.messageTemplateUnqualifiedHost);
                                }
                            }
                            else
                            {
                                if (this.interactionManager.Messages.Contains(this.messageTemplateUnqualifiedHost))
                                {
                                    // Remove messages
                                    this.interactionManager.Messages.Remove(this.messageTemplateUnqualifiedHost);
                                }
                            }
                            break;
                        }
                    case (int)BasicParameterSIDs.RunningInRestrictedHost:
                        {
                            BooleanValue val = (BooleanValue)con.Value;

                            if (val.Value)
                            {
                                // The restricted-frame lock bit is tied to the message: it is set
                                // only when the message is newly added and cleared only when an
                                // existing message is removed.
                                if (!this.interactionManager.Messages.Contains(this.messageTemplateRestrictedHost))
                                {
                                    // Add messages
                                    this.interactionManager.Messages.Add(this.messageTemplateRestrictedHost);

                                    // Set session disabled state
                                    this.SetSessionState(this.sessionState | SessionState.LockedRestrictedFrame);
                                }
                            }
                            else
                            {
                                if (this.interactionManager.Messages.Contains(this.messageTemplateRestrictedHost))
                                {
                                    // Remove messages
                                    this.interactionManager.Messages.Remove(this.messageTemplateRestrictedHost);

                                    // Reset session disabled state
                                    this.SetSessionState(this.sessionState & ~SessionState.LockedRestrictedFrame); 
                                }
                            }
                            break;
                        }
                    case (int)BasicParameterSIDs.BetaVersion:
                        {
                            BooleanValue val = (BooleanValue)con.Value;

                            if (val.Value)
                            {
                                if (!this.interactionManager.Messages.Contains(this.messageTemplateBetaVersion))
                                {
                                    // Add messages
                                    this.interactionManager.Messages.Add(this.messageTemplateBetaVersion);
                                }
                            }
                            else
                            {
                                if (this.interactionManager.Messages.Contains(this.messageTemplateBetaVersion))
                                {
                                    // Remove messages
                                    this.interactionManager.Messages.Remove(this.messageTemplateBetaVersion);
                                }
                            }
                            break;
                        }
                    case (int)BasicParameterSIDs.FunctionList:
                        {
                            // The received descriptors are compared with the known functions; a
                            // null list fails the contract in UpdateFunctionList.
                            GenericListValue<FunctionDescriptor> list = (GenericListValue<FunctionDescriptor>)con.Value;
                            this.UpdateFunctionList(list.Value);
                            break;
                        }
                }
            }

            // Note first received values
            if (!this.basicParametersInitialized)
            {
                // Activation waits until both observers have delivered once. If user values
                // arrived first, or the user observer has no subscriptions, activation starts
                // here. Otherwise UserValuesChanged starts it on its first batch. Example: with
                // two user subscriptions and basic values first, the call comes later from
                // UserValuesChanged.
                this.basicParametersInitialized = true;

                // Start healthy start up of NOF providers
                if (this.userValuesInitialized || (this.userValueObserver.SubscriptionCount == 0))
                {
                    this.ActivateManageableControls();
                }
            }
        }

        /// <summary>
        /// Adds a CoDIA attribute for monitoring in GUI controls
        /// </summary>
        /// <param name="clientReference"></param>
        /// <param name="attributeDataPath"></param>
        public void AddObservedAttribute(int clientReference, DataPath attributeDataPath)
        {
            // Rejects a null or empty path. The caller chooses the reference, which later keys the
            // value in ObservedAttributes.
            if ((attributeDataPath == null) || (attributeDataPath.Length == 0))
            {
                throw new ArgumentException("attributeDataPath must not be null have a length greater than null.", "attributeDataPath");
            }

            // Subscriptions can be added only while the observer is not registered with the data
            // access manager, that is, before activation.
            if (this.userValueObserver.Registered)
            {
                throw new InvalidOperationException("Observed attributes may only be added until the GUI gets activated!");
            }

            this.userValueObserver.AddSubscription(clientReference, attributeDataPath);
        }

        /// <summary>
        /// Removes an attribute to observe.
        /// </summary>
        /// <param name="clientReference">ClientReferece as used in call to AddObservedAttribute(...).</param>
        public void RemoveObservedAttribute(int clientReference)
        {
            // Removing an unknown reference does nothing. A value already stored in
            // ObservedAttributes for the reference stays there.
            if (this.userValueObserver.Contains(clientReference))
            {
                this.userValueObserver.RemoveSubscription(clientReference);
            }
        }

        /// <summary>
        /// Initializes 'UserValue Monitor'
        /// </summary>
        private void InitializeUserValueObserver()
        {
            // Add signal/slot connection for data updates
            this.userValueObserver.Update += new ObserverUpdateEventHandler(this.UserValuesChanged);
            // Has no subscriptions of its own; it carries whatever AddObservedAttribute
            // registered.
            this.userValueObserver.Enabled = true;
        }

        /// <summary>
        /// Called if any client server has changed in 'UserValue Monitor'.
        /// </summary>
        /// <param name="sender">Reference to monitor object that fired the signal.</param>
        /// <param name="e">Reference to update event args.</param>
        private void UserValuesChanged(object sender, ObserverUpdateEventArgs e)
        {
            // Get updates
            foreach (DataContainer con in e.Updates)
            {
                // The indexer adds a new reference and overwrites a known one, so repeated updates
                // never throw.
                this.observedAttributes[con.ClientReference] = con.Value;
            }

            // Note first received values
            if (!this.userValuesInitialized)
            {
                // Mirrors the gate in BasicParametersChanged. If basic parameters already arrived,
                // this first user batch starts activation; otherwise the basic handler will.
                this.userValuesInitialized = true;

                // Start healthy start up of NOF providers
                if (this.basicParametersInitialized)
                {
                    this.ActivateManageableControls();
                }
            }
        }

        #endregion


        #region Support for Public data accessors

        /// <summary>
        /// Common registration routine
        /// </summary>
        /// <remarks>
        /// Not inline due to analysis during design time
        /// </remarks>
        /// <param name="iManagedXXX"></param>
        public void RegisterManageableControl(IManageableControl iManagedXXX)
        {
            // Requires the interaction manager. Each item joins at most one of the data-control,
            // data-component and component lists, where the first match wins. Items already
            // registered are ignored, and once the session is initialized a newly added item is
            // initialized at once.
            DbC.RequireMemberNotNull(this, this.interactionManager);

            // Design mode has to handle non managed controls (see also property related routines)
            if (this.DesignMode)
            {
                // Undoes an earlier design-time opt-out, so GetManagedByGuiFramework reports the
                // control as managed again.
                this.notManagedControls.Remove(iManagedXXX);
            }

            // Get control type and register for appropriate event processor
            IManagedDataControl managedDataControl = (iManagedXXX as IManagedDataControl);
            if (managedDataControl != null)
            {
                if (!this.managedDataControls.Contains(managedDataControl))
                {
                    // Data controls also get edit-start and data-state handlers, which drive
                    // freezing and the summarized data state.
                    this.managedDataControls.Add(managedDataControl);

                    // Register event handlers
                    managedDataControl.EditStarted += new EditStartedEventHandler(this.ManagedDataControl_EditStarted);
                    managedDataControl.DataStateChanged += new DataStateChangedEventHandler(this.ManagedDataControl_DataStateChanged);

                    if ((this.sessionState & SessionState.IsInitialized) != 0)
                    {
                        managedDataControl.Initialize(this.dataAccessManager, this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
                    }
                }
            }
            else
            {
                IManagedDataComponent managedDataComponent = (iManagedXXX as IManagedDataComponent);
                if (managedDataComponent != null)
                {
                    if (!this.managedDataComponents.Contains(managedDataComponent))
                    {
                        this.managedDataComponents.Add(managedDataComponent);

                        if ((this.sessionState & SessionState.IsInitialized) != 0)
                        {
                            managedDataComponent.Initialize(this.dataAccessManager, this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
                        }
                    }
                }
                else
                {
                    IManagedComponent managedComponent = (iManagedXXX as IManagedComponent);
                    if (managedComponent != null)
                    {
                        if (!this.managedComponents.Contains(managedComponent))
                        {
                            this.managedComponents.Add(managedComponent);

                            if ((this.sessionState & SessionState.IsInitialized) != 0)
                            {
                                managedComponent.Initialize(this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
                            }
                        }
                    }
                }
            }

            // The container and session-controller checks run whatever the branch above did. An
            // item that implements several of these interfaces therefore joins several lists and,
            // after initialization, gets one Initialize call for each.
            IManagedControlContainer managedContainerControl = (iManagedXXX as IManagedControlContainer);
            if (managedContainerControl != null)
            {
                if (!this.managedContainerControls.Contains(managedContainerControl))
                {
                    this.managedContainerControls.Add(managedContainerControl);

                    if ((this.sessionState & SessionState.IsInitialized) != 0)
                    {
                        managedContainerControl.Initialize(this, this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
                    }
                }
            }

            IManagedSessionController managedSessionControl = (iManagedXXX as IManagedSessionController);
            if (managedSessionControl != null)
            {
                if (!this.managedSessionControls.Contains(managedSessionControl))
                {
                    this.managedSessionControls.Add(managedSessionControl);

                    if ((this.sessionState & SessionState.IsInitialized) != 0)
                    {
                        managedSessionControl.Initialize(this, this.interactionManager, this, this.resourceManagerProvider.ResourceManager);
                    }
                }
            }
        }

        /// <summary>
        /// Common registration routine
        /// </summary>
        /// <remarks>
        /// Not inline due to analysis during design time
        /// </remarks>
        /// <param name="iManagedXXX"></param>
        public void UnregisterManageableControl(IManageableControl iManagedXXX)
        {
            // Mirrors registration. For each list the item is in, it is released with
            // ControlUnregistered only if the session is initialized, then removed. Items that are
            // not registered are ignored.
            IManagedDataControl managedDataControl = (iManagedXXX as IManagedDataControl);
            if (managedDataControl != null)
            {
                if (this.managedDataControls.Contains(managedDataControl))
                {
                    if ((this.sessionState & SessionState.IsInitialized) != 0)
                    {
                        managedDataControl.Release(ReleaseReason.ControlUnregistered);
                    }

                    // The handlers are detached so this control no longer affects the session.
                    // Once initialized, the summarized data state is recomputed from the remaining
                    // data controls.
                    managedDataControl.EditStarted -= new EditStartedEventHandler(this.ManagedDataControl_EditStarted);
                    managedDataControl.DataStateChanged -= new DataStateChangedEventHandler(this.ManagedDataControl_DataStateChanged);
                    this.managedDataControls.Remove(managedDataControl);

                    // Update caches
                    if ((this.sessionState & SessionState.IsInitialized) != 0)
                    {
                        this.SetSummarizedDataState(DataStateHelper.CalculateSummarizedDataState(this.managedDataControls));
                    }
                }
            }
            else
            {
                IManagedDataComponent managedDataComponent = (iManagedXXX as IManagedDataComponent);
                if (managedDataComponent != null)
                {
                    if (this.managedDataComponents.Contains(managedDataComponent))
                    {
                        if ((this.sessionState & SessionState.IsInitialized) != 0)
                        {
                            managedDataComponent.Release(ReleaseReason.ControlUnregistered);
                        }
                        this.managedDataComponents.Remove(managedDataComponent);
                    }
                }
                else
                {
                    IManagedComponent managedComponent = (iManagedXXX as IManagedComponent);
                    if (managedComponent != null)
                    {
                        if (this.managedComponents.Contains(managedComponent))
                        {
                            if ((this.sessionState & SessionState.IsInitialized) != 0)
                            {
                                managedComponent.Release(ReleaseReason.ControlUnregistered);
                            }
                            this.managedComponents.Remove(managedComponent);
                        }
                    }
                }
            }

            IManagedControlContainer managedContainerControl = (iManagedXXX as IManagedControlContainer);
            if (managedContainerControl != null)
            {
                if (this.managedContainerControls.Contains(managedContainerControl))
                {
                    if ((this.sessionState & SessionState.IsInitialized) != 0)
                    {
                        managedContainerControl.Release(ReleaseReason.ControlUnregistered);
                    }
                    this.managedContainerControls.Remove(managedContainerControl);
                }
            }

            IManagedSessionController managedSessionControl = (iManagedXXX as IManagedSessionController);
            if (managedSessionControl != null)
            {
                if (this.managedSessionControls.Contains(managedSessionControl))
                {
                    if ((this.sessionState & SessionState.IsInitialized) != 0)
                    {
                        managedSessionControl.Release(ReleaseReason.ControlUnregistered);
                    }
                    this.managedSessionControls.Remove(managedSessionControl);
                }
            }

            // Design mode has to handle non managed controls (see also property related routines)
            if (this.DesignMode && !this.notManagedControls.Contains(iManagedXXX))
            {
                // Design-time opt-out marker, read by GetManagedByGuiFramework so the control is
                // not registered again automatically.
                this.notManagedControls.Add(iManagedXXX);
            }
        }

        /// <summary>
        /// Common routine to check whether control is known to GUI Manager
        /// </summary>
        /// <param name="iManagedXXX"></param>
        /// <returns>True if control is known to GUI Manager</returns>
        public bool IsManageableControlRegistered(IManageableControl iManagedXXX)
        {
            // Returns at the first interface the item implements, checked in the order data
            // control, data component, component, container, session controller. An item that is
            // both a data control and a container is answered from the data-control list alone,
            // and an item implementing none of them gives false.
            IManagedDataControl managedDataControl = (iManagedXXX as IManagedDataControl);
            if (managedDataControl != null)
            {
                return this.managedDataControls.Contains(managedDataControl);
            }
            else
            {
                IManagedDataComponent managedDataComponent = (iManagedXXX as IManagedDataComponent);
                if (managedDataComponent != null)
                {
                    return this.managedDataComponents.Contains(managedDataComponent);
                }
                else
                {
                    IManagedComponent managedComponent = (iManagedXXX as IManagedComponent);
                    if (managedComponent != null)
                    {
                        return this.managedComponents.Contains(managedComponent);
                    }
                }
            }

            IManagedControlContainer managedContainerControl = (iManagedXXX as IManagedControlContainer);
            if (managedContainerControl != null)
            {
                return this.managedContainerControls.Contains(managedContainerControl);
            }

            IManagedSessionController managedSessionControl = (iManagedXXX as IManagedSessionController);
            if (managedSessionControl != null)
            {
                return this.managedSessionControls.Contains(managedSessionControl);
            }

            return false;
        }
        #endregion


        #region IExtenderProvider members

        /// <summary>
        /// Offers the ManagedByGuiFramework property for every IManageableControl on the design
        /// surface.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            // All controls can be extended
            return (extendee is IManageableControl);
        }

        #endregion


        #region ManagedByGuiFramework property support (used for At-Runtime-Added controls as well as introduced Remote stuff)

        /// <summary>
        /// Setter of the extender property. True registers the control and false unregisters it;
        /// both ignore repeated calls.
        /// </summary>
        public void SetManagedByGuiFramework(IManageableControl control, bool value)
        {
            // Callback is raised from event Built
            if (value)
            {
                this.RegisterManageableControl(control);
            }
            else
            {
                this.UnregisterManageableControl(control);
            }
        }

        [Category("Codia Data")]
        public bool GetManagedByGuiFramework(IManageableControl control)
        {
            // At design time an unknown control counts as managed and is registered on first query
            // unless it was opted out, so the property reads true by default. At runtime an
            // unregistered control simply reports false.
            if (this.IsManageableControlRegistered(control))
            {
                return true;
            }
            else
            {
                // Design mode has to handle non managed controls
                if (this.DesignMode && !this.notManagedControls.Contains(control))
                {
                    this.RegisterManageableControl(control);
                    return true;
                }
            }
            return false;
        }

        #endregion


        #region IManager and GuiManager implementation

        /// <summary>
        /// These forward to the data access manager. The overloads that take a handler track
        /// suspension separately for each handler object.
        /// </summary>
        public void SuspendObserverRegistration()
        {
            this.dataAccessManager.SuspendObserverRegistration();
        }

        public void SuspendObserverRegistration(Object handler)
        {
            this.dataAccessManager.SuspendObserverRegistration(handler);
        }


        public bool ResumeObserverRegistration()
        {
            return this.dataAccessManager.ResumeObserverRegistration();
        }

        public bool ResumeObserverRegistration(Object handler)
        {
            return this.dataAccessManager.ResumeObserverRegistration(handler);
        }


        [Browsable(false)]
        public int ObserverRegistrationSuspendedCount
        {
            get
            {
                return this.dataAccessManager.ObserverRegistrationSuspendedCount;
            }
        }

        public int GetObserverRegistrationSuspendedCount(Object handler)
        {
            return this.dataAccessManager.GetObserverRegistrationSuspendedCount(handler);
        }

        #endregion


        #region ISessionManager implementation

        /// <summary>
        /// Lock and unlock touch only the user-lock bit, so other lock reasons stay in force.
        /// </summary>
        public void LockUserInterface()
        {
            this.SetSessionState(this.sessionState | SessionState.LockedUser);
        }

        public void UnlockUserInterface()
        {
            this.SetSessionState(this.sessionState & ~SessionState.LockedUser);
        }


        /// <summary>
        /// Each session command maps to one SessionAction: Ok commits and then closes, Cancel rolls
        /// back and then closes, and Close starts the close handshake.
        /// </summary>
        public void FreezeSession()
        {
            this.PerformSessionAction(SessionAction.Freeze);
        }

        public void ApplySession()
        {
            this.PerformSessionAction(SessionAction.Apply);
        }

        public void ApplyAndCloseSession()
        {
            this.PerformSessionAction(SessionAction.Ok);
        }

        public void RevertSession()
        {
            this.PerformSessionAction(SessionAction.Revert);
        }

        public void RevertAndCloseSession()
        {
            this.PerformSessionAction(SessionAction.Cancel);
        }

        public void CloseSession()
        {
            this.PerformSessionAction(SessionAction.Close);
        }


        /// <summary>
        /// Freeze, Apply and Revert act only in block mode on an initialized session. Ok and Cancel
        /// check block mode and the frozen bits, and Close does not look at the input mode. An
        /// action whose conditions do not hold is ignored without feedback.
        /// </summary>
        public void PerformSessionAction(SessionAction action)
        {
            switch (action)
            {
                case SessionAction.Freeze:
                    {
                        // Freeze is allowed when the session is not frozen, or when an apply or
                        // revert is still unfreezing. The frozen bits are set, and listeners
                        // notified, before the data layer's Freeze is called.
                        if ((this.inputMode == InputMode.BlockMode) &&
                            ((this.sessionState & SessionState.IsInitialized) != 0) &&
                            (((this.sessionState & SessionState.IsFrozen) == 0) || ((this.sessionState & SessionState.Unfreezing) != 0)))
                        {
                            SessionState newsessionState = this.sessionState;

                            // Perform switch to isFrozen state
                            newsessionState &= ~SessionState.Unfrozen;
                            newsessionState |= SessionState.Frozen;
                            this.SetSessionState(newsessionState);

                            // Perform atomic session action
                            this.dataAccessManager.Freeze();
                        }
                        break;
                    }
                case SessionAction.Apply:
                    {
                        // Apply needs a frozen session that is not unfreezing and a summarized
                        // state other than InvalidModified. Listeners hear Apply first; then the
                        // session is marked unfreezing and temporarily locked, and only then does
                        // Commit run.
                        if ((this.inputMode == InputMode.BlockMode) &&
                            ((this.sessionState & SessionState.IsInitialized) != 0) &&
                            (((this.sessionState & SessionState.Frozen) != 0) && ((this.sessionState & SessionState.Unfreezing) == 0) &&
                            (this.summarizedDataState != DataState.InvalidModified)))
                        {
                            CancelEventArgs e = new CancelEventArgs(false);
                            this.OnApply(e);

                            // Apply event must not be canceled.
                            DbC.Assert(this, !e.Cancel, "At least one Apply-Listener cancels the action!", null);

                            SessionState newsessionState = this.sessionState;

                            // Lock GUI
                            newsessionState &= ~SessionState.Frozen;
                            newsessionState |= SessionState.Unfreezing;
                            newsessionState |= SessionState.LockedTemporarily;
                            this.SetSessionState(newsessionState);

                            // Perform atomic session action
                            this.dataAccessManager.Commit();
                        }

                        break;
                    }
                case SessionAction.Revert:
                    {
                        // Same as Apply but without the data-state check and with Rollback, so
                        // invalid data can still be reverted.
                        if ((this.inputMode == InputMode.BlockMode) &&
                            ((this.sessionState & SessionState.IsInitialized) != 0) &&
                            (((this.sessionState & SessionState.Frozen) != 0) && ((this.sessionState & SessionState.Unfreezing) == 0)))
                        {
                            CancelEventArgs e = new CancelEventArgs(false);
                            this.OnRevert(e);

                            // Revert event must not be canceled.
                            DbC.Assert(this, !e.Cancel, "At least one Revert-Listener cancels the action!", null);

                            SessionState newsessionState = this.sessionState;

                            // Lock GUI
                            newsessionState &= ~SessionState.Frozen;
                            newsessionState |= SessionState.Unfreezing;
                            newsessionState |= SessionState.LockedTemporarily;
                            this.SetSessionState(newsessionState);

                            // Perform atomic session action
                            this.dataAccessManager.Rollback();
                        }

                        break;
                    }
                case SessionAction.Ok:
                    {
                        if (this.inputMode == InputMode.BlockMode)
                        {
                            // With frozen data pending, the action commits first and closes from
                            // PreCloseActionCompleted once the commit completes. With nothing
                            // pending, it closes at once.
                            if (((this.sessionState & SessionState.Frozen) != 0) && ((this.sessionState & SessionState.Unfreezing) == 0))
                            {
                                CancelEventArgs e = new CancelEventArgs(false);
                                this.OnApply(e);

                                // Apply event must not be canceled.
                                DbC.Assert(this, !e.Cancel, "At least one Apply-Listener cancels the action!", null);

                                SessionState newsessionState = this.sessionState;

                                // Lock GUI
                                newsessionState &= ~SessionState.Frozen;
                                newsessionState |= SessionState.Unfreezing;
                                newsessionState |= SessionState.LockedTemporarily;
                                this.SetSessionState(newsessionState);

                                // Perform atomic session action
                                this.dataAccessManager.Commit(this.PreCloseActionCompleted);
                            }
                            else
                            {
                                // Initiate close of control (no unsafe action is active, take surrender)
                                DbC.RequireMemberNotNull(this, this.closeControlRequestDelegate);
                                
                                this.closeControlRequestDelegate();
                            }
                        }
                        break;
                    }
                case SessionAction.Cancel:
                    {
                        if (this.inputMode == InputMode.BlockMode)
                        {
                            // Rollback variant of the same pattern; the close again waits for
                            // PreCloseActionCompleted.
                            if (((this.sessionState & SessionState.Frozen) != 0) && ((this.sessionState & SessionState.Unfreezing) == 0))
                            {
                                CancelEventArgs e = new CancelEventArgs(false);
                                this.OnRevert(e);

                                // Revert event must not be canceled.
                                DbC.Assert(this, !e.Cancel, "At least one Revert-Listener cancels the action!", null);

                                SessionState newsessionState = this.sessionState;

                                // Lock GUI
                                newsessionState &= ~SessionState.Frozen;
                                newsessionState |= SessionState.Unfreezing;
                                newsessionState |= SessionState.LockedTemporarily;
                                this.SetSessionState(newsessionState);

                                // Perform atomic session action
                                this.dataAccessManager.Rollback(this.PreCloseActionCompleted);
                            }
                            else
                            {
                                // Initiate close of control (no unsafe action is active, take surrender)
                                DbC.RequireMemberNotNull(this, this.closeControlRequestDelegate);
                                
                                this.closeControlRequestDelegate();
                            }
                        }
                        break;
                    }
                case SessionAction.Close:
                    {
                        // Listeners may allow, cancel at once or defer. Allowing leads to
                        // ApplyRevertQuestion. An immediate cancel clears the pending flag. A
                        // deferred result keeps the flag set until PreCloseEventCompleted receives
                        // the answer.
                        if (!this.closeRequestPending)
                        {
                            this.closeRequestPending = true;

                            DelayedCancelEventArgs e = new DelayedCancelEventArgs(false, this.PreCloseEventCompleted);
                            this.OnClose(e);

                            if (!e.Cancel)
                            {
                                this.ApplyRevertQuestion();
                            }
                            else
                            {
                                if (!e.DelayedResult)
                                {
                                    this.closeRequestPending = false;
                                }
                            }
                        }

                        break;
                    }
            }
            }

        /// <summary>
        /// Helper to ask user for action on to be closed control in case of unsafe data, also works in "non-guarded" mode.
        /// </summary>
        private void ApplyRevertQuestion()
        {
            // With frozen data that is not unfreezing, the user is asked before closing and the
            // answer goes to ApplyRevertQuestionAnswer. Otherwise the close delegate is called
            // directly.
            if (((this.sessionState & SessionState.IsFrozen) != 0) && ((this.sessionState & SessionState.Unfreezing) == 0))
            {
                // Handle unsafe frozen dataset (there are invalid or InconsistentInRange data in the dataset)
                if (this.summarizedDataState == DataState.InvalidModified ||
                    this.summarizedDataState == DataState.Insecure)
                {
                    // Invalid data can't be applied, so user will get no chance to revert this data
                    this.interactionManager.ShowFdtMessageBox(
                        new LocalizedString("GUIBase.Strings", "ClosingMsgBoxTitle",
                            "73baf16c-1322-4d70-aed9-748f9c8a2193",
                            "Closing DTM window...",
                            "Title text of pop-up message when a dialog with invalid data is about to be closed"),
                        new LocalizedString("GUIBase.Strings", "ClosingMsgBoxInvalidUnsavedData",
                            "ddc95ec2-052b-4c34-a60b-d83fe4d12593",
                            "The window contains invalid or insecure unsaved data. It will be discarded on closing.",
                            "Message text of pop-up message when a dialog with invalid or insecure data is about to be closed"),
                        MessageBoxIcon.Asterisk,
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1,
                        this.ApplyRevertQuestionAnswer);
                }
                else
                {
                    // Valid data gets a Yes/No question with Yes as the default button, so
                    // pressing Enter applies.
                    this.interactionManager.ShowFdtMessageBox(
                        new LocalizedString("GUIBase.Strings", "ClosingMsgBoxTitle",
                            "9c1abcb6-a488-4b32-aaba-d8cf2a24784f",
                            "Closing DTM window...",
                            "Title of pop-up dialog when window with valid unsaved data is about to be closed"),
                        new LocalizedString("GUIBase.Strings", "ClosingMsgBoxApplyValidUnsavedData",
                            "cc95fd55-e466-40ed-a65e-01e3e6a494d8",
                            "The window still contains unsaved data. Do you want to apply these data?",
                            "Message of pop-up dialog when window with valid unsaved data is about to be closed"),
                        MessageBoxIcon.Question,
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button1,
                        this.ApplyRevertQuestionAnswer);
                }
            }
            else
            {
                // Initiate close of control (no unsafe action is active, take surrender)
                DbC.RequireMemberNotNull(this, this.closeControlRequestDelegate);

                this.closeControlRequestDelegate();
            }
        }

        private void ApplyRevertQuestionAnswer(object sender, DialogClosedEventArgs e)
        {
            // Only Yes commits. Every other result rolls back, including No and the OK of the
            // invalid-data box. After a commit the close is requested once it completes; after a
            // rollback the close is requested right after, without waiting for it to finish.
            if (e.DialogResult == DialogResult.Yes)
            {
                this.dataAccessManager.Commit(this.PreCloseActionCompleted);
                return;
            }
            else
            {
                this.dataAccessManager.Rollback();
            }

            DbC.RequireMemberNotNull(this, this.closeControlRequestDelegate);

            this.closeControlRequestDelegate();
        }

        /// <summary>
        /// Completion callback for the commit or rollback that precedes a close. The close is
        /// requested whatever result is passed in.
        /// </summary>
        private void PreCloseActionCompleted(CoDIAException result)
        {
            // Initiate close of control (no unsafe action is active, take surrender)
            DbC.RequireMemberNotNull(this, this.closeControlRequestDelegate);

            this.closeControlRequestDelegate();
        }

        /// <summary>
        /// Completion callback for a deferred Close decision; it asserts that a close is still
        /// pending. True continues to the apply or revert question, and false ends the pending
        /// close so later requests are accepted.
        /// </summary>
        private void PreCloseEventCompleted(bool canContinue)
        {
            DbC.Assert(this, this.closeRequestPending, "Invalid state! Expected closeRequestPending to be true!", null);

            if (canContinue)
            {
                this.ApplyRevertQuestion();
            }
            else
            {
                this.closeRequestPending = false;
            }
        }

        #endregion


        #region IControlManager imlementation

        /// <summary>
        /// Rejects a null identifier. A duplicate identifier makes Hashtable.Add throw, so
        /// replacing a value requires RemoveUserAttribute first.
        /// </summary>
        public void AddUserAttribute(object identifier, object userAttribute)
        {
            if (identifier == null)
            {
                throw new ArgumentException("identifier must not be null.", "identifier");
            }

            this.userAttributes.Add(identifier, userAttribute);
        }

        /// <summary>
        /// Removes a user attribute from the collection
        /// </summary>
        public void RemoveUserAttribute(object identifier)
        {
            if (identifier == null)
            {
                throw new ArgumentException("identifier must not be null.", "identifier");
            }
            // Hashtable.Remove ignores identifiers that are not present.
            this.userAttributes.Remove(identifier);
        }


        /// <summary>
        /// Compares the received list with dtmFunctions in two passes and fires the events
        /// afterwards. Example: with A and B stored, receiving A with a new name plus C gives A
        /// Changed, C Added and B Removed. An unchanged A gets None and fires nothing.
        /// </summary>
        private void UpdateFunctionList(FunctionDescriptor[] functionList)
        {
            DbC.RequireParameterNotNull(this, functionList);

            // Each internal name in the received list must be unique, since a repeated name makes
            // Dictionary.Add throw.
            Dictionary<string, DtmFunctionAction> actionsToFire = new Dictionary<string, DtmFunctionAction>();

            // Analyze all received values for differences...
            foreach (FunctionDescriptor key in functionList)
            {
                bool currentFunctionNewlyAddedOrChanged = false;
                DtmFunction tempFunctionReference;
                if (this.dtmFunctions.TryGetValue(key.InternalName, out tempFunctionReference))
                {
                    // A function counts as changed when its name, help text or enabled flag
                    // differs; the stored entry is then replaced by a new DtmFunction.
                    if ((!tempFunctionReference.Name.Equals(key.Name)) ||
                        (!tempFunctionReference.Help.Equals(key.Help)) ||
                        (tempFunctionReference.Enabled != key.Enabled))
                    {
                        actionsToFire.Add(key.InternalName, DtmFunctionAction.Changed);
                        currentFunctionNewlyAddedOrChanged = true;
                    }
                    else
                    {
                        actionsToFire.Add(key.InternalName, DtmFunctionAction.None);
                    }
                }
                else
                {
                    actionsToFire.Add(key.InternalName, DtmFunctionAction.Added);
                    currentFunctionNewlyAddedOrChanged = true;
                }

                if (currentFunctionNewlyAddedOrChanged)
                {
                    this.dtmFunctions[key.InternalName] = new DtmFunction(key.InternalName, key.Name, key.Help, key.Enabled);
                }
            }

            // Stored names missing from the received list are marked Removed. Added and changed
            // names were already written into dtmFunctions and already have an entry, so they are
            // skipped here.
            foreach (KeyValuePair<string, DtmFunction> pair in this.dtmFunctions)
            {
                if (!actionsToFire.ContainsKey(pair.Key))
                {
                    actionsToFire.Add(pair.Key, DtmFunctionAction.Removed);
                }
            }

            // ... and fire the appropriate event notification
            foreach (KeyValuePair<string, DtmFunctionAction> pair in actionsToFire)
            {
                DtmFunctionAction action = pair.Value;

                if (action != DtmFunctionAction.None)
                {
                    // The args are built from the stored entry before a removed one is deleted, so
                    // listeners get the function as last known. Additions and changes are already
                    // in the dictionary when their event fires.
                    DtmFunctionChangedEventArgs args = new DtmFunctionChangedEventArgs(dtmFunctions[pair.Key], action);

                    if (action == DtmFunctionAction.Removed)
                    {
                        this.dtmFunctions.Remove(pair.Key);
                    }

                    this.OnFunctionChanged(args);
                }
            }
        }

        /// <summary>
        /// Determine a certain registered function provider identified by name from among the list of all registered providers.
        /// </summary>
        /// <param name="internalName">The FDT internal name of the provider to return.</param>
        /// <returns>The requested provider or null if the list of registered function providers does not contain an item with the specified name.</returns>
        public DtmFunction GetDtmFunction(string internalName)
        {
            // Passes null as the fallback for a name that is not stored.
            return this.dtmFunctions.GetValueOrDefault(internalName, (DtmFunction)null);
        }

        #endregion


        #region NativeControl (ie UpDownload Progress) stuff

        /// <summary>
        /// Each up/download toggles only its own lock bit. SetSessionState saves focus when the bit
        /// is set and restores it when no lock or disabled bit remains.
        /// </summary>
        private void upDownloadProgress_ProgressStarted(object sender, EventArgs e)
        {
            // Lock GUI
            this.SetSessionState(this.sessionState | SessionState.LockedUpDownload);
        }

        private void upDownloadProgress_ProgressFinished(object sender, EventArgs e)
        {
            // Unlock GUI
            this.SetSessionState(this.sessionState & ~SessionState.LockedUpDownload);
        }

        #endregion


        #region Additional UI event handling

        /// <summary>
        /// Runs when the provider signals initialization. It builds a localized caption, text and
        /// image for every message template, attaches the license-tool command to the not-licensed
        /// message, and then unsubscribes so it runs once.
        /// </summary>
        private void ResourceManagerProvider_Initialize(object sender, EventArgs e)
        {
            // Initialize messages
            this.messageTemplateNoConnectionDisturbed = new MessageTemplate(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "OnlineDialog.NoConnection.MessageAreaCaption",
                        "9174b3a9-2c27-43b3-bd50-fb1ff32c9608",
                        "Online Dialog disabled!",
                        "Used in online dialogs, when no connection could be established."),
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "OnlineDialog.NoConnection.MessageAreaText",
                        "a2d69b15-a4a4-4951-848c-6fcba6690458",
                        "Verify proper communication to device to reactivate this dialog.",
                        "Used in online dialogs, when no connection could be established."),
                        this.resourceManagerProvider.ResourceManager.GetImage("FdtIcons", "ConnectionState.ConnectionError"));

            // Uses the same resource names as the disturbed-connection message and differs in its
            // icon.
            this.messageTemplateNoConnectionDisconnected = new MessageTemplate(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "OnlineDialog.NoConnection.MessageAreaCaption",
                        "73fff817-debd-43dc-ac1f-483e9cbecf37",
                        "Online Dialog disabled!",
                        "Used in online dialogs, when no connection could be established."),
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "OnlineDialog.NoConnection.MessageAreaText",
                        "1c320ea1-fdb6-49d5-ad4b-779c7d86583e",
                        "Verify proper communication to device to reactivate this dialog.",
                        "Used in online dialogs, when no connection could be established."),
                        this.resourceManagerProvider.ResourceManager.GetImage("FdtIcons", "ConnectionState.NoConnection"));

            this.messageTemplateNotLicensed = new MessageTemplate(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.NoLicense.MessageAreaCaption",
                        "df1d3073-3fcc-4b8e-9e48-49871d1806f8",
                        "DTM Function not licensed!",
                        "Used in all user interfaces, when no license was found."),
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.NoLicense.MessageAreaText",
                        "bce53484-7e53-43f7-9f32-70cd5d85fd26",
                        "To enter a license, use the link to the right!",
                        "Used in all user interfaces, when no license was found."),
                        this.resourceManagerProvider.ResourceManager.GetImage(
                        "PrireLin.CommonImages", "IconStyle.Warning", "29d477c0-83ee-4253-a343-7358894f1eba"));
            // The command opens the license activation tool through OpenLicenseTool.
            this.messageTemplateNotLicensed.Commands.Add(new MessageCommand(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.NoLicense.MessageAreaCommand.StartLicenseServer",
                        "01845fe0-b0c0-4a3d-8702-e5507ec7c50b",
                        "Open License Server...",
                        "Used in all user interfaces, when no license was found."),
                        new EventHandler(this.OpenLicenseTool)));

            this.messageTemplateRestrictedHost = new MessageTemplate(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.RestrictedHost.MessageAreaCaption",
                        "9cf5676e-f42e-48ea-a41c-1464c00c5f23",
                        "Restricted Host!",
                        "Used in all dialogs, when the detected host is contained in the vendor's restricted host list for this DTM."),
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.RestrictedHost.MessageAreaText",
                        "04097718-69c7-4c2f-b624-39f54a1fd0ba",
                        "This host is not supported by this DTM.",
                        "Used in all dialogs, when the detected host is contained in the vendor's restricted host list for this DTM."),
                        this.resourceManagerProvider.ResourceManager.GetImage(
                        "PrireLin.CommonImages", "IconStyle.Error", "8024dc0b-c20e-4702-93b5-e832edb4ccaf"));

            this.messageTemplateUnqualifiedHost = new MessageTemplate(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.UnqualifiedHost.MessageAreaCaption",
                        "0c292db9-8ba7-4641-80ee-bcf7398d1ba2",
                        "Unqualified Host!",
                        "Used in all dialogs, when the detected host is contained in the vendor's qualified host list for this DTM."),
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.UnqualifiedHost.MessageAreaText",
                        "9f5ec92d-b344-4068-a3eb-f65521fb0640",
                        "This host is not qualified to work with this DTM.",
                        "Used in all dialogs, when the detected host is contained in the vendor's qualified host list for this DTM."),
                        this.resourceManagerProvider.ResourceManager.GetImage(
                        "PrireLin.CommonImages", "IconStyle.Warning", "8bfa72af-6ee6-4cc9-a7ea-69891a844fec"));

            this.messageTemplateBetaVersion = new MessageTemplate(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.BetaVersion.MessageAreaCaption",
                        "db958c11-724e-4698-a192-8b3b53ebd2d7",
                        "Beta version!",
                        "Used in all dialogs, when running DTM currently has Beta status."),
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "Licensing.BetaVersion.MessageAreaText",
                        "d05a666c-817c-4d63-bd35-4396d113a88a",
                        "This DTM has Beta status. Some functions may not work properly.",
                        "Used in all dialogs, when running DTM currently has Beta status."),
                        this.resourceManagerProvider.ResourceManager.GetImage(
                        "PrireLin.CommonImages", "IconStyle.Warning", "85e734b1-db7f-47d5-979f-7ae19990c387"));

            // Deregister from resource manager provider
            this.resourceManagerProvider.Initialize -= new EventHandler(this.ResourceManagerProvider_Initialize);
        }

        /// <summary>
        /// Edits may start only on an initialized session. A control that asks to freeze before
        /// editing triggers the Freeze action, which itself does nothing outside block mode or when
        /// the session is already frozen.
        /// </summary>
        private void ManagedDataControl_EditStarted(object sender, EditStartedEventArgs e)
        {
            DbC.Require(this, (this.sessionState & SessionState.IsInitialized) != 0, "Invalid State! ManagedDataControl can't raise EditStartet before GuiManager is initialized!");

            if (e.FreezeBeforeEdit)
            {
                // Check the full control manager logic and throw the session into the "Frozen" state...
                this.PerformSessionAction(SessionAction.Freeze);
            }
        }

        private void ManagedDataControl_DataStateChanged(object sender, DataStateChangedEventArgs e)
        {
            // Get control reference
            IManagedDataControl control = sender as IManagedDataControl;
            // Events from unknown senders fail the contract. Recalculation over all data controls
            // happens only when the helper decides that the change can affect the summary.
            if ((control == null) || !this.managedDataControls.Contains(control))
            {
                DbC.Fail(this, "Got a 'DataStateChanged' event from a not registered control!", null);
            }

            // Check summary
            if (DataStateHelper.IsSummarizedDataStateRecalculationRequired(this.summarizedDataState, e.DataState, e.OldDataState))
            {
                this.SetSummarizedDataState(DataStateHelper.CalculateSummarizedDataState(this.managedDataControls));
            }
        }

        #endregion


        #region Additional private utility methods (under development)

        /// <summary>
        /// Rebuilds the disturbed-connection message's commands whenever the automatic-reconnect
        /// flag changes. If there is no AutomaticReconnectAlterable entry, or the entry reads true
        /// in any letter case, enabled reconnect offers a Disable command, and disabled reconnect
        /// offers Connect and Enable. Any other value leaves no commands. Example: "TRUE"
        /// lowercases to match, "0" does not.
        /// </summary>
        private void OnReconnectStateChanged(bool automaticReconnectEnabled)
        {
            // Delete old commands
            this.messageTemplateNoConnectionDisturbed.Commands.Clear();

            object alterable = this.moduleAttributes["AutomaticReconnectAlterable"];

            if ((alterable == null) || (alterable.ToString().ToLower() == Boolean.TrueString.ToLower()))
            {
                // Add new commands
                if (automaticReconnectEnabled)
                {
                    this.messageTemplateNoConnectionDisturbed.Commands.Add(
                        new MessageCommand(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "OnlineDialog.NoConnection.MessageAreaCommand.DisableAutomaticReconnect",
                        "898cd239-6f96-457c-802c-d6757c98abb6",
                        "Disable Automatic Reconnect",
                        "Used in online dialogs, when no connection could be established."),
                        new EventHandler(this.ToggleAutomaticReconnect)));
                }
                else
                {
                    this.messageTemplateNoConnectionDisturbed.Commands.Add(
                        new MessageCommand(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "OnlineDialog.NoConnection.MessageAreaCommand.DoManualReconnect",
                        "75168119-addb-4c2e-9038-5470f42990fd",
                        "Connect",
                        "Used in online dialogs, when no connection could be established."),
                        new EventHandler(this.DoReconnect)));
                    this.messageTemplateNoConnectionDisturbed.Commands.Add(
                        new MessageCommand(
                        this.resourceManagerProvider.ResourceManager.GetString(
                        "GUIBase.Strings", "OnlineDialog.NoConnection.MessageAreaCommand.EnableAutomaticReconnect",
                        "002ea94a-72b7-4ce6-bf8a-3d9289a4f990",
                        "Enable Automatic Reconnect",
                        "Used in online dialogs, when no connection could be established."),
                        new EventHandler(this.ToggleAutomaticReconnect)));
                }
            }
        }

        /// <summary>
        /// Both reconnect commands write an execute command with no arguments, tagged with the
        /// connection-state client reference, and pass null as the last argument. Neither changes
        /// local state directly.
        /// </summary>
        private void ToggleAutomaticReconnect(object sender, EventArgs e)
        {
            this.dataAccessManager.Write((int)BasicParameterSIDs.ConnectionState,
                new DataPath("CommunicationInformation.ToogleAutomaticReconnect"),
                new CommandValue(ECommandState.Execute, new string[0]),
                null);
        }

        private void DoReconnect(object sender, EventArgs e)
        {
            this.dataAccessManager.Write((int)BasicParameterSIDs.ConnectionState,
                new DataPath("CommunicationInformation.TryReconnect"),
                new CommandValue(ECommandState.Execute, new string[0]),
                null);
        }

        /// <summary>
        /// Looks for the activation tool under the Program Files folder. A missing file gives an
        /// error naming the path, a failed launch gives an error with the exit code, and a
        /// successful launch asks the user to reopen the window so new keys take effect.
        /// </summary>
        private void OpenLicenseTool(object sender, EventArgs e)
        {
            string toolPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\Vendor_Activation_Tool\\Activation.exe";

            if (!System.IO.File.Exists(toolPath))
            {
                this.interactionManager.ShowFdtErrorMessage(
                    new LocalizedString("GUIBase.Strings", "LicenseActivationTool.ErrorMessages.Title",
                        "e9ea2145-f041-4637-8521-b5c378c92d31",
                        "Error executing Activation Tool",
                        "Title for error messages that are shown when errors during execution of tool appear."),
                    new LocalizedString("GUIBase.Strings", "LicenseActivationTool.ErrorMessage.NotFound.Text",
                        "00000000-0003-0000-0005-000000000001",
                        "Activation Tool can't be found at the specified path: {0}",
                        "Text for error message when the Activation Tool could not be found.",
                        toolPath),
                    null);
            }
            else
            {
                int exitCode;

                // Launched with modal-dialog permission; the exit code is shown only when the
                // launch reports failure.
                bool toolExecutionSucceeded = PrireLin.Infrastructure.Win32.ApplicationLauncher.AsyncLaunch(toolPath,
                    "",
                    true,
                    PrireLin.Infrastructure.Win32.ApplicationLauncher.RequiredPermission.ModalDialog,
                    out exitCode);

                if (!toolExecutionSucceeded)
                {
                    this.interactionManager.ShowFdtErrorMessage(
                        new LocalizedString("GUIBase.Strings", "LicenseActivationTool.ErrorMessages.Title",
                            "83692977-435a-4a38-acec-cdbfa6763add",
                            "Error executing Activation Tool",
                            "Title for error messages that are shown when errors during execution of tool appear."),
                        new LocalizedString("GUIBase.Strings", "LicenseActivationTool.ErrorMessage.ExitWithError.Text",
                            "00000000-0003-0000-0005-000000000002",
                            "Activation Tool execution failed with error code: {0}",
                            "Text for error message when the Activation Tool was finished with an error code.",
                            exitCode.ToString()),
                        null);
                }
                else
                {
                    this.interactionManager.ShowFdtMessageBox(
                        new LocalizedString("GUIBase.Strings", "LicenseActivationTool.ReopenDtmMsg.Title",
                            "c6b98826-2e90-4f82-8c29-8494fd3e9877",
                            "Please reopen DTM window",
                            "Title of pop-up dialog:  Adjustments on activation keys in the registry take only effect after a reopening of the current DTM window."),
                        new LocalizedString("GUIBase.Strings", "LicenseActivationTool.ReopenDtmMsg.Message",
                            "733e81c8-82fb-41ce-80d9-baaf9e9b0609",
                            "New added activation keys take effect after a reopening of the currnet DTM window. Please close and reopen the current DTM window.",
                            "Message of pop-up dialog:  Adjustments on activation keys in the registry takes only effect after a reopening of the current DTM window."),
                        null);
                }

            }
        }


        /// <summary>
        /// Collects the addresses of controls with the given data state
        /// </summary>
        /// <param name="debugDataState"></param>
        public void DumpControlsWithDatastate(DataState debugDataState)
        {
            // Builds the report without displaying it.
            this.DumpControlsWithDatastate(debugDataState, false);
        }

        /// <summary>
        /// Collects the addresses of controls with the given data state and optionally shows them in a dialog
        /// </summary>
        /// <param name="debugDataState"></param>
        /// <param name="showDialog"></param>
        public void DumpControlsWithDatastate(DataState debugDataState, bool showDialog)
        {
            // Lists each managed data control whose state equals the given one, one per line. It
            // uses the control's Name when the item is a Control with a non-null name and ToString
            // otherwise, followed by its full data path. The text is displayed only when
            // showDialog is true.
            StringBuilder debugDataStateControls = 
                new StringBuilder("Dumping all IManagedDataControls with DataState '" +
                debugDataState.ToString() + "'" + Environment.NewLine);

            foreach (IManagedDataControl dataControl in this.managedDataControls)
            {
                if (dataControl.DataState == debugDataState)
                {
                    if ((dataControl is Control) && ((dataControl as Control).Name != null))
                    {
                        debugDataStateControls.Append("> Name=");
                        debugDataStateControls.Append((dataControl as Control).Name);
                    }
                    else
                    {
                        debugDataStateControls.Append("> Class=");
                        debugDataStateControls.Append(dataControl.ToString());
                    }

                    debugDataStateControls.Append("; DataPath=");
                    debugDataStateControls.Append(dataControl.FullDataPath.ToString());                    
                    debugDataStateControls.Append(Environment.NewLine);
                }
            }

            if (showDialog)
            {
                this.interactionManager.ShowFdtMessageBox(
                    new UnlocalizedString("Debug Output"),
                    new UnlocalizedString(debugDataStateControls.ToString()),
                    null);
            }
        }

        #endregion
    }
    #endregion
}
