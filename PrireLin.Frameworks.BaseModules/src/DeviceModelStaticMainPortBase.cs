/*
 * Implements the static main port of a device application module that owns one communication
 * manager and shares it among the dynamic ports beneath it. Initialization wires persistence
 * events, the data object communication adapter, the reconnect manager and the host-data, function
 * and licensing mirrors; the state machine then activates or deactivates the module through
 * resumable sequences. Dynamic ports register as communication, online or offline ports, where the
 * first of a kind sets up shared resources and the last tears them down, serialized by one
 * co-routine mutex. Connection events, dirty tracking and online persistence keep the offline
 * dataset and the online device model in step and may prompt the user to upload or download.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PrireLin.DataTypes;
using PrireLin.Frameworks.BaseModules.CommunicationManager;
using PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.Communication.Implementation;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.PersistentSettings;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Licensing.LicensingService;
using PrireLin.Services.Application.StartStopServerService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Licensing.LicensingService;
using PrireLin.Services.Implementation.Application.StartStopServerService;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Services.Implementation.Infrastructure.ModuleTimerService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using System.Diagnostics;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Base class with standard implementations for a DAM 
    /// that handles one device communication manager.
    /// 
    /// <para>
    /// It creates the communication manager and uses it for
    /// all device communication. Device communication that does not
    /// go through this manager will not benefit from managed communication
    /// with automatic reconnect.
    /// </para>
    /// </summary>
    public abstract class DeviceModelStaticMainPortBase : AbstractPortBase, IStaticMainPort, IPortConnectServer, IDisposable, IDeviceModelStaticMainPort, IConnectionManager, IDeviceModelCommunicationManagement
    {
        #region Events

        #region ActivatePort
        /// <summary>
        /// Subscribers are stored in _activatePort by compare-and-swap instead of a lock. Each
        /// attempt reads the current delegate, builds a combined or reduced copy, and installs the
        /// copy only if the field still holds the value that was read. If another thread changed
        /// the field in between, the loop retries with the fresher value, so no concurrent add or
        /// remove is lost. Handlers run from OnActivatePort inside the activation sequence, after
        /// the module-specific activation and before the success response goes to the state
        /// machine.
        /// </summary>
        public event EventHandler<SequenceEventArgs> ActivatePort
        {
            add
            {
                EventHandler<SequenceEventArgs> oldValue;
                EventHandler<SequenceEventArgs> orgValue;
                do
                {
                    oldValue = _activatePort;
                    EventHandler<SequenceEventArgs> newValue = (EventHandler<SequenceEventArgs>)System.Delegate.Combine(oldValue, value);
                    // CompareExchange writes newValue only when _activatePort still equals
                    // oldValue, and it always returns what the field held before the call. A
                    // returned value identical to oldValue therefore means this thread's combined
                    // delegate is now installed and the loop can end.
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _activatePort, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
            remove
            {
                EventHandler<SequenceEventArgs> oldValue;
                EventHandler<SequenceEventArgs> orgValue;
                do
                {
                    oldValue = _activatePort;
                    // Delegate.Remove returns null once the last handler is gone, so the field
                    // becomes null and the null check in OnActivatePort skips invocation. Removing
                    // a handler that was never added leaves the list as it was.
                    EventHandler<SequenceEventArgs> newValue = (EventHandler<SequenceEventArgs>)System.Delegate.Remove(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _activatePort, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
        }
        #endregion

        #region DeactivatePort
        /// <summary>
        /// Handlers in _deactivatePort run from OnDeactivatePort during the deactivation sequence,
        /// after Sequence_DeactivateModule and before the offline host-data, licensing and function
        /// mirrors are disconnected. Both accessors repeat the lock-free retry loop of ActivatePort
        /// on this field.
        /// </summary>
        public event EventHandler<SequenceEventArgs> DeactivatePort
        {
            add
            {
                EventHandler<SequenceEventArgs> oldValue;
                EventHandler<SequenceEventArgs> orgValue;
                do
                {
                    oldValue = _deactivatePort;
                    EventHandler<SequenceEventArgs> newValue = (EventHandler<SequenceEventArgs>)System.Delegate.Combine(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _deactivatePort, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
            remove
            {
                EventHandler<SequenceEventArgs> oldValue;
                EventHandler<SequenceEventArgs> orgValue;
                do
                {
                    oldValue = _deactivatePort;
                    EventHandler<SequenceEventArgs> newValue = (EventHandler<SequenceEventArgs>)System.Delegate.Remove(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _deactivatePort, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
        }
        #endregion
        /// <summary>
        /// Event raised when the connection to the device is established (or disconnected)
        /// </summary>
        /// <remarks>
        /// This event is raised after the connection state has already been transfered to the Dataset.
        /// </remarks>
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged
        { 
            // Handlers land in _connectionStateChanged, which _commManager_ConnectionStateChanged
            // invokes with the new EConnectionState. While the online device model exists, that
            // handler has already copied the state into both the offline Dataset and the online
            // model. The retry loop keeps concurrent subscriptions from overwriting each other.
            add
            {
                EventHandler<ConnectionStateChangedEventArgs> oldValue;
                EventHandler<ConnectionStateChangedEventArgs> orgValue;
                do
                {
                    oldValue = _connectionStateChanged;
                    EventHandler<ConnectionStateChangedEventArgs> newValue = (EventHandler<ConnectionStateChangedEventArgs>)System.Delegate.Combine(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _connectionStateChanged, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
            remove
            {
                EventHandler<ConnectionStateChangedEventArgs> oldValue;
                EventHandler<ConnectionStateChangedEventArgs> orgValue;
                do
                {
                    oldValue = _connectionStateChanged;
                    EventHandler<ConnectionStateChangedEventArgs> newValue = (EventHandler<ConnectionStateChangedEventArgs>)System.Delegate.Remove(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _connectionStateChanged, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
        }

        /// <summary>
        /// Event that is raised when the communication allowed flag changes.
        /// </summary>
        /// <remarks>
        /// This event is raised after the comM allowed flag has already been transfered to the Dataset.
        /// </remarks>
        public event EventHandler<CommunicationAllowedChangedEventArgs> CommunicationAllowedChanged
        {
            // Handlers land in _communicationAllowedChanged, raised by
            // _commManager_CommunicationAllowedChangedEvent with the flag reported by the
            // communication manager. During service initialization, the dataset's
            // CommunicationEnabled node gets a listening CommunicationAllowedSubscriber that holds
            // this same communication manager.
            add
            {
                EventHandler<CommunicationAllowedChangedEventArgs> oldValue;
                EventHandler<CommunicationAllowedChangedEventArgs> orgValue;
                do
                {
                    oldValue = _communicationAllowedChanged;
                    EventHandler<CommunicationAllowedChangedEventArgs> newValue = (EventHandler<CommunicationAllowedChangedEventArgs>)System.Delegate.Combine(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _communicationAllowedChanged, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
            remove
            {
                EventHandler<CommunicationAllowedChangedEventArgs> oldValue;
                EventHandler<CommunicationAllowedChangedEventArgs> orgValue;
                do
                {
                    oldValue = _communicationAllowedChanged;
                    EventHandler<CommunicationAllowedChangedEventArgs> newValue = (EventHandler<CommunicationAllowedChangedEventArgs>)System.Delegate.Remove(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _communicationAllowedChanged, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
        }

        /// <summary>
        /// Event raised when a dynamic port establishes a communication connection to a device.
        /// </summary>
        /// <remarks>
        /// This event cannot be trusted for reliable connection monitoring because it can be raised multiple times when a reconnect producess multiple competing connections.
        /// </remarks>
        public event EventHandler ConnectedIndication
        {
            // Handlers land in _connectedIndication, invoked when the device model communication
            // manager reports EConnectionState.Connected. The reporting handler is subscribed only
            // while the online device model exists, that is, from the first communication port
            // added until the last one is removed.
            add
            {
                EventHandler oldValue;
                EventHandler orgValue;
                do
                {
                    oldValue = _connectedIndication;
                    EventHandler newValue = (EventHandler)System.Delegate.Combine(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _connectedIndication, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
            remove
            {
                EventHandler oldValue;
                EventHandler orgValue;
                do
                {
                    oldValue = _connectedIndication;
                    EventHandler newValue = (EventHandler)System.Delegate.Remove(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _connectedIndication, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
        }

        /// <summary>
        /// Event raised when a dynamic port releases a connection to a device.
        /// </summary>
        /// <remarks>
        /// This event cannot be trusted for reliable connection monitoring because it can be raised multiple times when a reconnect producess multiple competing connections.
        /// </remarks>
        public event EventHandler DisconnectedIndication
        {
            // Handlers land in _disconnectedIndication, invoked when the device model
            // communication manager reports NotConnectedNotAllowed. Any reported state other than
            // that or Connected raises neither event and goes to DbC.Fail instead.
            add
            {
                EventHandler oldValue;
                EventHandler orgValue;
                do
                {
                    oldValue = _disconnectedIndication;
                    EventHandler newValue = (EventHandler)System.Delegate.Combine(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _disconnectedIndication, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
            remove
            {
                EventHandler oldValue;
                EventHandler orgValue;
                do
                {
                    oldValue = _disconnectedIndication;
                    EventHandler newValue = (EventHandler)System.Delegate.Remove(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _disconnectedIndication, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
        }
        #endregion

        #region constants
        /// <summary>
        /// Both configuration keys are read once, in InitializeServicesInternal, to build the
        /// default reconnect manager. A missing timer entry falls back to true and a missing delay
        /// entry falls back to 1. Neither key is read when a subclass has already set its own
        /// ReconnectManager during Initialize.
        /// </summary>
        private const string UseReconnectTimerModuleConfigEntry = "ReconnectManager.UseReconnectTimer";
        private const string ReconnectDelayModuleConfigEntry = "ReconnectManager.ReconnectDelaySeconds";

        #region public static port aliases
        /// <summary>
        /// The port alias to request access to the dynamic start/stop server service.
        /// </summary>
        public const string ParametersAdapterPortAlias = "ParametersAdapter";
        /// <summary>
        /// The port alias to request access to the dynamic device model communication server service.
        /// </summary>
        public const string CommunicationPortAlias = "Communication";
        /// <summary>
        /// The port alias to request access the the dynamic non-merging device model communication server.
        /// </summary>
        public const string PassthroughCommunicationPortAlias = "PassthroughCommunication";
        /// <summary>
        /// The port alias to request access to the host data subscription server service.
        /// </summary>
        public const string HostDataPortAlias = "HostData";
        /// <summary>
        /// The port alias to request access to the dynamic messaging server service.
        /// </summary>
        public const string MessagingPortAlias = "Messaging";
        /// <summary>
        /// The port alias to request access to the dynamic function execution server service.
        /// </summary>
        public const string FunctionPortAlias = "FunctionManager";
        /// <summary>
        /// The port alias to request access to the dynamic licensing server service.
        /// </summary>
        public const string LicensingPortAlias = "Licensing";
        #endregion
        #endregion

        #region fields
        /// <summary>
        /// Backing delegates for the public events above. The accessors replace each one as a
        /// whole, and every raising site tests it for null before invoking it, so an event with no
        /// subscribers is simply skipped.
        /// </summary>
        System.EventHandler<SequenceEventArgs> _activatePort;
        System.EventHandler<SequenceEventArgs> _deactivatePort;
        System.EventHandler<ConnectionStateChangedEventArgs> _connectionStateChanged;
        System.EventHandler<CommunicationAllowedChangedEventArgs> _communicationAllowedChanged;
        EventHandler _connectedIndication;
        EventHandler _disconnectedIndication;

        /// <summary>
        /// Set until the first persistence set-default or load event arrives. That first event
        /// asserts the dataset is still in its initial state and then clears the flag, so later
        /// loads skip this check.
        /// </summary>
        private bool _firstStartup = true;
        /// <summary>
        /// Created together with the port and handed to the data object adapter in
        /// InitializeInternal as its explicit client. It is exposed through
        /// ExplicitDataObjectCommunicationClient, placed into every session init dictionary, and
        /// disposed in Dispose.
        /// </summary>
        private readonly ExplicitDataObjectCommunicationClient _explicitSessionCommunicationClient = new ExplicitDataObjectCommunicationClient();
        private PersistentSettingsStorageBase _perUserDtmFamilySettings;
        private PersistentSettingsStorageBase _allUsersDtmFamilySettings;

        /// <summary>
        /// Registered communication ports. The count decides whether an add is the first one, which
        /// creates the online device model and fetches the communication services, or a removal is
        /// the last one, which destroys them. A DbC.Require on membership before each Add rejects
        /// duplicates.
        /// </summary>
        private readonly ArrayList _communicationPortInstances = new ArrayList();
        /// <summary>
        /// Registered online ports. The first makes communication desired and activates the online
        /// services, and the last deactivates them and stops communication. Dispose and the
        /// deactivation sequence both assert that this list is empty.
        /// </summary>
        private readonly ArrayList _onlinePortInstances = new ArrayList();
        /// <summary>
        /// Registered offline ports. Together with _communicationPortInstances this list decides
        /// when the parameters adapter is fetched and when it is released, so the adapter lives as
        /// long as either list holds a port.
        /// </summary>
        private readonly ArrayList _offlinePortInstances = new ArrayList();
        /// <summary>
        /// Holds every client handed out by GetServiceClient and every timer client made by
        /// CreateTimer. Dispose walks the list with a foreach that casts each entry to IDisposable,
        /// so anything added here must implement that interface.
        /// </summary>
        private readonly ArrayList _clients = new ArrayList();
        /// <summary>
        /// Request identifier of a RemoveOnlineDeviceModelPort sequence that is parked until
        /// pending writes finish. DeviceDataObjectsWritten takes the value, resets the field to
        /// null and resumes that sequence, so at most one parked waiter is held at a time.
        /// </summary>
        private int? _dataObjectsWrittenCompletedSequence = null;

        /// <summary>
        /// Constructor argument that is instantiated with Activator for the first communication
        /// port. A null value makes Sequence_AddOnlineDeviceModelPort fail its precondition before
        /// it waits for the mutex.
        /// </summary>
        private readonly Type _onlineBaseType;
        /// <summary>
        /// Non-null only from the first communication port added until the last one is removed. For
        /// that reason several handlers and counters test this field instead of using the
        /// OnlineDeviceModel property, which fails when it is null.
        /// </summary>
        private OnlineDeviceModelBase _onlineDeviceModel;
        private IDataObjectCommunicationAdapter _dataObjectComm;
        private CommunicationManager.CommunicationManager _commManager;
        private IDeviceModelCommunicationServer _commServer;

        /// <summary>
        /// Serializes adding and removing ports across cooperative sequences. WaitOne receives the
        /// caller's request identifier; a false result lets the caller continue at once, a true
        /// result makes it yield first. Each path that acquires it ends in ReleaseMutex.
        /// </summary>
        private CoRoutineMutex _coMutex;

        /// <summary>True while a port being added fetches and starts the parameters adapter.</summary>
        private bool _gettingParametersAdapter;

        /// <summary>The offline ports added without the mutex while the parameters adapter was fetched.</summary>
        private readonly System.Collections.Generic.List<DeviceModelDynamicPortBase> _portsAddedDuringAdapterFetch = new System.Collections.Generic.List<DeviceModelDynamicPortBase>();
        /// <summary>
        /// Each pair mirrors one host service into a tree. The offline mirrors feed the Dataset
        /// from module activation until deactivation, and the online mirrors feed the online device
        /// model while it exists. Each subscription client made in InternalGetServiceClient
        /// publishes to both mirrors of its pair.
        /// </summary>
        private DataObjectsMirror _offlineHostDataMirror;
        private DataObjectsMirror _onlineHostDataMirror;
        private DataObjectsMirror _offlineLicensingDataMirror;
        private DataObjectsMirror _onlineLicensingDataMirror;
        private DataObjectsMirror _offlineFunctionsMirror;
        private DataObjectsMirror _onlineFunctionsMirror;
        private IDeviceModelCommunicationManager _dmCommManager;
        private DeviceModelCommunicationClient _dmCommClient;
        /// <summary>
        /// Replaceable only during Initialize, through the ReconnectManager setter. Otherwise
        /// InitializeServicesInternal creates the default manager from the module configuration.
        /// </summary>
        private IReconnectManager _reconnectManager;
        private CommunicationAllowedSubscriber _commAllowedSubscriber;
        private AutoReconnectSubscriber _reconnectSubscriber;
        private IMessagingServer _messagingServer;
        private IStartStopServerServer _parameterAdapter;
        private IFunctionExecutionServer _functionServer;
        private ILicensingServer _licensingServer;

        /// <summary>
        /// Count of outstanding requests for a dataset/device synchronization. The synchronization
        /// sequence ends without any comparison while this count is zero. OnlineOfflineSyncDesired
        /// and OnlineOfflineSyncNotDesired must be called in pairs.
        /// </summary>
        private uint _onlineOfflineSyncDesiredCounter = 0;
        /// <summary>
        /// Nesting count of suppression requests. Any non-zero value skips the synchronization, so
        /// two calls to SuppressOnlineOfflineSync need two calls to UnsuppressOnlineOfflineSync
        /// before it runs again.
        /// </summary>
        private uint _suppressOnlineOfflineSync = 0;
        /// <summary>
        /// Re-entrancy guard. A second synchronization started while one is still showing dialogs
        /// exits at once instead of asking the user twice.
        /// </summary>
        private bool _sequence_DatasetDeviceSynchronizationRunning = false;

        /// <summary>
        /// Set by the first value change in the online device model that is included in online
        /// persistence. It is cleared once the model state has been written into
        /// Dataset.OnlinePersistence, and also right after the model is created and loaded.
        /// </summary>
        private bool _onlineDeviceModelDirty = false;

        #region enum EDeviceDataState
        /// <summary>
        /// Current data state of device application memory
        /// </summary>
        public enum EDeviceDataState
        {
            /// <summary>
            /// No changes
            /// </summary>
            Nothing = 0,
            /// <summary>
            /// Device memory has been changed, upload necessary
            /// </summary>
            UploadRequired = 1,
            /// <summary>
            /// Dataset has been changed of device has been replaced, download necessary
            /// </summary>
            DownloadRequired = 2
        };
        #endregion

        /// <summary>
        /// Service server used to synchronously change the parameters of the device
        /// The subscription client should subscribe to it.
        /// </summary>
        protected IDeviceParameterMonitoringServer _monitoringCommServer;
        /// <summary>
        /// Exists from the first online port until the last one is removed. It links the offline
        /// and online CommunicationInformation nodes and is released before the online services are
        /// deactivated.
        /// </summary>
        private UpDownloadProgressSubscriber _upDownloadProgressSubscriber;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new device model with default behavior to handle dynamic multi-session online ports.
        /// </summary>
        /// <param name="onlineBaseType">class type that determines which base class is instantiated when the first
        /// online port is activated.
        /// It must be a subclass of OnlineDeviceModelBase.
        /// </param>
        protected DeviceModelStaticMainPortBase(Type onlineBaseType)
        {
            // The type is only stored here. It is checked for null when an online port is added
            // and instantiated for the first communication port, so it must be a non-abstract
            // subclass of OnlineDeviceModelBase with a public parameterless constructor.
            _onlineBaseType = onlineBaseType;
        }
        #endregion

        #region abstract members
        /// <summary>
        /// Activates the module specific parts when the DAM is activated.
        /// </summary>
        protected abstract void Sequence_ActivateModule(SequenceContext context);

        /// <summary>
        /// Deactivates the module specific parts when the DAM is deactivated.
        /// </summary>
        protected abstract void Sequence_DeactivateModule(SequenceContext context);

        /// <summary>
        /// Activates the services needed when the first online port is added.
        /// </summary>
        protected abstract void Sequence_ActivateOnlineServices(SequenceContext context);

        /// <summary>
        /// Deactivates the online services when the last online port is removed.
        /// </summary>
        protected abstract void Sequence_DeactivateOnlineServices(SequenceContext context);

        /// <summary>
        /// Activates the services needed when the first offline port is added.
        /// </summary>
        protected abstract void Sequence_ActivateOfflineServices(SequenceContext context);

        /// <summary>
        /// Deactivates the offline services when the last offline port is removed.
        /// </summary>
        protected abstract void Sequence_DeactivateOfflineServices(SequenceContext context);

        /// <summary>
        /// Copies the communication settings from the offline to the online device model.
        /// </summary>
        public abstract void CopyCommunicationSettingsFromOfflineToOnlineDeviceModel();

        /// <summary>
        /// Determines whether the data in the device differs from the dataset.
        /// The sequence result is an <see cref="EDeviceDataState"/> value.
        /// </summary>
        protected abstract void Sequence_IsDeviceDataChanged(SequenceContext context);

        /// <summary>
        /// Identifies the connected device.
        /// </summary>
        public abstract void Sequence_DeviceIdentification(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, OpenRequestParameters parameters);
        #endregion

        #region public properties
        /// <summary>
        /// Gets a reference to the user-wide non-local DTM family settings.
        /// </summary>
        public PersistentSettingsStorageBase PerUserDtmFamilySettings { get { return _perUserDtmFamilySettings; } }

        /// <summary>
        /// Gets a reference to the machine-wide non-local DTM family settings.
        /// </summary>
        public PersistentSettingsStorageBase AllUsersDtmFamilySettings { get { return _allUsersDtmFamilySettings; } }

        /// <summary>
        /// Returns the sequence domain for online sequences
        /// </summary>
        public string OnlineSequenceDomain { get { return this.SequenceDomain + "-Online"; } }

        /// <summary>
        /// Gets the offline device model
        /// </summary>
        public OfflineDeviceModelBase Dataset { get { return this.ModuleDataset.DataObjectContainer as OfflineDeviceModelBase; } }

        /// <summary>
        /// Gets the dataset manager for local container management,
        /// it is the same as ModuleDataset.DatasetManager
        /// </summary>
        public DatasetManager ModuleDatasetManager { get { return this.ModuleDataset.DatasetManager; } }

        /// <summary>
        /// Gets the online device model
        /// </summary>
        /// <remarks>
        /// Fails if this class got constructed without specifiyng an online device model type
        /// </remarks>
        public OnlineDeviceModelBase OnlineDeviceModel
        {
            get
            {
                // Fails through DbC before the first communication port creates the online model
                // and after the last one disposes it. Code that may run outside that window tests
                // _onlineDeviceModel directly instead.
                DbC.Require(this, _onlineDeviceModel != null, "The online device model only exists when one or more online ports exist");
                return _onlineDeviceModel;
            }
        }

        /// <summary>
        /// Gets the top level tree node of the online dataset
        /// </summary>
        /// <remarks>
        /// Fails if this class got constructed without specifiyng an online device model type
        /// </remarks>
        public IDataObjectToplevelTreenode OnlineDatasetToplevelTreenode
        {
            get
            {
                // Carries the same precondition as OnlineDeviceModel. The connection-state handler
                // calls it only after testing the field for null.
                DbC.Require(this, _onlineDeviceModel != null, "You must execute Sequence_AddOnlineDeviceModelPort() sequence before calling this");
                return _onlineDeviceModel.ToplevelTreenode;
            }
        }

        /// <summary>
        /// Gets the server used to complete explicit queries on car-wired
        /// connection. Read values from the local datacontainer instead.
        /// </summary>
        public IExplicitDataObjectCommunicationServer ExplicitDataObjectCommunicationServer
        {
            get { return _dataObjectComm; }
        }
        

        /// <summary>
        /// Gets the client object that is legal to use to get non-locally cached container
        /// values from the device.
        /// </summary>
        public ExplicitDataObjectCommunicationClient ExplicitDataObjectCommunicationClient
        {
            get { return _explicitSessionCommunicationClient; }
        }

        /// <summary>
        /// Gets the device model communication manager 
        /// producing managed communication with auto-reconnect.
        /// </summary>
        public IDeviceModelCommunicationManager DeviceModelCommunicationManager
        {
            get { return _dmCommManager; }
        }

        /// <summary>
        /// Gets the reconnect manager component.
        /// 
        /// <para>
        /// By default, this class instantiates a standard reconnect manager component to use.
        /// The user may override the instantiated object in the Initialize() function, but before
        /// calling this base class implementation.
        /// </para>
        /// </summary>
        public IReconnectManager ReconnectManager
        {
            get { return _reconnectManager; }
            set
            {
                // Only allowed while the state machine is in the Initialize state, because
                // InitializeServicesInternal wires whichever manager is present at that moment to
                // the device model communication manager and to the auto-reconnect subscriber.
                DbC.Require(this, this._statemachineContribution.IsModuleInState((int)EPortStatemachine.AbstractDAMState.Initialize),
                    "You can only change the reconnect manager during the Initialize() function");
                _reconnectManager = value;
            }
        }

        /// <summary>
        /// Gets the messaging server.
        /// </summary>
        public IMessagingServer MessagingServer
        {
            get { return _messagingServer; }
        }


        /// <summary>
        /// Gets the function execution server.
        /// </summary>
        public IFunctionExecutionServer FunctionServer
        {
            get { return _functionServer; }
        }


        /// <summary>
        /// Gets the licensing server.
        /// </summary>
        public ILicensingServer LicensingServer
        {
            get { return _licensingServer; }
        }

        /// <summary>
        /// Gets the technical frame name from the config file
        /// </summary>
        public string TechnicalFrameName
		{
			get
			{
				// Reads the module configuration attribute on every access.
				// ApplicationSupportsMessagesWhenClosingGui and
				// ApplicationSupportsStartUpDownloadOnNewConnection compare the result against
				// fixed names.
				return GetConfigAttribute("TechnicalEnvironmentName");
			}
		}

		/// <summary>
		/// Gets the application frame name from the config file
		/// </summary>
		public string ApplicationFrameName
		{
			get
			{
				return GetConfigAttribute("ApplicationEnvironmentName");
			}
        }
        #endregion

        #region Service proxying implementation
        /// <summary>
        /// Utility function that returns the device model communication service provided to ports
        /// under this device model.
        /// </summary>
        public IDeviceModelCommunicationServer GetMergingDeviceModelParentCommunication(IDeviceModelCommunicationClient client)
        {
            // Each call asks the communication manager for a merging server bound to this module's
            // SequenceDomain and the given client. The merging server is also what
            // AddCommunicationPort obtains for the adapter's own device model client.
            return _commManager.GetMergingDeviceModelCommServer(SequenceDomain, client);
        }

        /// <summary>
        /// Utility function that returns the device model communication service provided to ports
        /// under this device model.
        /// </summary>
        public IDeviceModelCommunicationServer GetNonMergingDeviceModelParentCommunication(IDeviceModelCommunicationClient client)
        {
            // Same request as the merging variant above, except that the communication manager
            // returns a passthrough server for the caller.
            return _commManager.GetPassthroughDeviceModelCommServer(SequenceDomain, client);
        }

        /// <summary>
        /// Utility function that returns the transaction management service provided to ports
        /// under this device model.
        /// </summary>
        public ITransactionManagementServer GetMergingTransactionParentCommunication(ITransactionManagementClient client)
        {
            return _commManager.GetMergingTransactionManagementCommServer(SequenceDomain, client);
        }

        /// <summary>
        /// Utility function that returns the transaction management service provided to ports
        /// under this device model.
        /// </summary>
        public ITransactionManagementServer GetNonMergingTransactionParentCommunication(ITransactionManagementClient client)
        {
            return _commManager.GetPassthroughTransactionManagementCommServer(SequenceDomain, client);
        }
        #endregion

        #region IDataObjectCommunicationProvider Members


		/// <summary>
		/// Create the data object communication adapter for the currently active
		/// transport technology.
		/// </summary>
		/// <returns>IDataObjectCommunicationAdapter</returns>
		public virtual IDataObjectCommunicationAdapter CreateDataObjectCommunicationInstance(string sequenceDomain)
        {
            // Builds the adapter for this port's SequenceDomain. InitializeInternal calls this
            // once, and all later data object traffic goes through the returned instance. Because
            // Dispose disposes that instance, an override hands ownership of it to this class.
            return new DataObjectCommunicationAdapter(SequenceDomain);
        }

        #endregion
                
        #region Base class overridables
        /// <summary>
        /// Creates the communication components and registers for persistence and dataset events.
        /// </summary>
        protected override internal void InitializeInternal()
        {
            // The port instance name must contain the text StaticMainPort. Any other name means
            // the module was built on the wrong base class, and DbC stops initialization here,
            // before any event is subscribed.
            DbC.Require(this, this.PortInstanceName.Contains("StaticMainPort"), "You have chosen the wrong base class for your port (you should use DynamicPortBase (or a subclass of it))");
            // Set-default and load both route into one assertion handler. Save first runs
            // PreSavePersistence, so the online state is copied into the dataset before the
            // dataset is written.
            this.ModuleDataset.DatasetManager.PersistenceManager.PersistenceSetDefaultEvent += PersistenceManager_PersistenceEvent;
            this.ModuleDataset.DatasetManager.PersistenceManager.PersistenceLoadEvent += PersistenceManager_PersistenceEvent;
            this.ModuleDataset.DatasetManager.PersistenceManager.PersistenceSaveEvent += this.PreSavePersistence;

            // The mutex, communication manager and adapter are created before any service is
            // known. InitializeServicesInternal later connects them to timers and servers, so this
            // method must run first.
            _coMutex = new CoRoutineMutex(PortInstanceName);
            _commManager = new CommunicationManager.CommunicationManager(SequenceDomain, this);
            _dataObjectComm = CreateDataObjectCommunicationInstance(SequenceDomain);
            _dataObjectComm.SetExplicitClient(this.ExplicitDataObjectCommunicationClient);

            // Every batch of data objects the device writes passes through
            // DeviceDataObjectsWritten. That handler raises ModifiedInDevice and resumes a port
            // removal that is waiting for writes to finish.
            _dataObjectComm.DataObjectsWritten += this.DeviceDataObjectsWritten;

            _dmCommManager = new DeviceModelCommManager(SequenceDomain);
            // The device model client comes from the adapter, so the adapter must already exist.
            // ConnectionAborted from this client goes straight to the device model communication
            // manager, which is created just above.
            _dmCommClient = _dataObjectComm.GetDeviceModelCommunicationClient();            
            _dmCommClient.ConnectionAborted += this.DeviceModelCommunicationManager.ConnectionAbortedNotification;
           
            // All six mirrors exist before InitializeServicesInternal gives them subscription
            // servers and before InternalGetServiceClient attaches them to publishing clients.
            _offlineHostDataMirror = new DataObjectsMirror();
            _onlineHostDataMirror = new DataObjectsMirror();
            _offlineLicensingDataMirror = new DataObjectsMirror();
            _onlineLicensingDataMirror = new DataObjectsMirror();
            _onlineFunctionsMirror = new DataObjectsMirror();
            _offlineFunctionsMirror = new DataObjectsMirror();


            // Value changes in the offline tree reach OfflineDataset_TreeElementEvent, which may
            // set OfflineDatasetChangedSinceLastUpDownload. Dispose removes this subscription
            // again.
            ModuleDataset.DataObjectContainer.ToplevelTreenode.TreeElementEvent += OfflineDataset_TreeElementEvent;
        }

        /// <summary>
        /// Sets up the reconnect and communication managers, retrieves the required services
        /// and initializes the offline dataset.
        /// </summary>
        protected sealed override internal void InitializeServicesInternal(RequiredServices requiredServices)
        {
            // Activation and deactivation requests from the state machine start the sequences that
            // connect and later disconnect the offline mirrors. The request id travels through
            // each sequence until it is answered.
            _statemachineContribution.ModuleActivateRequest += StatemachineContribution_ModuleActivateRequest;
            _statemachineContribution.ModuleDeactivateRequest += StatemachineContribution_ModuleDeactivateRequest;

            // set the default reconnect manager
			if(this.ReconnectManager == null)
                _reconnectManager = new ReconnectManager(this.SequenceDomain, 
                    GetOptionalBooleanConfigAttribute(UseReconnectTimerModuleConfigEntry, true),
                    GetOptionalInt32ConfigAttribute(ReconnectDelayModuleConfigEntry, 1),
                    CreateTimer());
			
            // setup communication manager
			_commManager.SetTimerServer(this.CreateTimer());
            // The reconnect manager and the device model communication manager reference each
            // other: each is set as the other's counterpart. This port is given to the manager as
            // its ConnectionManager, which is how GetOpenRequestParameters and
            // GetCloseRequestParameters below are reached.
            this.DeviceModelCommunicationManager.ReconnectManager = this.ReconnectManager;
            this.ReconnectManager.Client = this.DeviceModelCommunicationManager;
            this.DeviceModelCommunicationManager.ConnectionManager = this;
            // This subscriber is attached to the online AutomaticReconnectEnabled node only while
            // the online device model exists.
            _reconnectSubscriber = new AutoReconnectSubscriber(this.ReconnectManager);

            // Listens on the Dataset's CommunicationEnabled node, which the host-data mirror fills
            // from the host's OnlineFunctionsEnabled value. The subscriber holds both
            // communication managers.
            _commAllowedSubscriber = new CommunicationAllowedSubscriber(_dmCommManager, _commManager);
            this.Dataset.CommunicationInformation.CommunicationEnabled.AddListeningSubscriber(_commAllowedSubscriber);

            // These handlers copy connection state into the datasets and forward it through
            // ConnectionStateChanged and CommunicationAllowedChanged. Dispose removes both.
            _commManager.ConnectionStateChangedEvent += _commManager_ConnectionStateChanged;
            _commManager.CommunicationAllowedChangedEvent += _commManager_CommunicationAllowedChangedEvent;

            // retrieve what we need from the services
            _offlineHostDataMirror.SetSubscriptionServer(requiredServices.GetService(HostDataPortAlias, typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer);
            // HostData and FunctionManager are looked up as required services; Licensing is
            // optional. The licensing mirrors only get a server when that lookup returned one, and
            // every later licensing step tests LicensingServer for null the same way.
            _onlineHostDataMirror.SetSubscriptionServer(requiredServices.GetService(HostDataPortAlias, typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer);
            _messagingServer = requiredServices.GetService(MessagingPortAlias, typeof(IMessagingServer)) as IMessagingServer;
            _functionServer = requiredServices.GetService(FunctionPortAlias, typeof(IFunctionExecutionServer)) as IFunctionExecutionServer;
            _licensingServer = requiredServices.GetOptionalService(LicensingPortAlias, typeof(ILicensingServer)) as ILicensingServer;

            _dataObjectComm.SetMessagingServer(_messagingServer);

            _offlineFunctionsMirror.SetSubscriptionServer(requiredServices.GetService(FunctionPortAlias, typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer);
            _onlineFunctionsMirror.SetSubscriptionServer(requiredServices.GetService(FunctionPortAlias, typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer);

            if (this._licensingServer != null)
            {
                _offlineLicensingDataMirror.SetSubscriptionServer(requiredServices.GetService(LicensingPortAlias, typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer);
                _onlineLicensingDataMirror.SetSubscriptionServer(requiredServices.GetService(LicensingPortAlias, typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer);
            }

			// Reads the family name with Common as the fallback. Getting Common back is treated as
			// a missing entry and is only logged; the settings storages are still created under
			// that name.
			string dtmFamily = GetOptionalConfigAttribute("DTM Family", "Common");
			if (dtmFamily == "Common") 
				Log.Error(this, "Config Attribute \"DTM Family\" not found in module config");

			// Both storages are disposed in Dispose. They are created here, after the service
			// lookup, so that GetSessionInitData can put them into the init data.
			_perUserDtmFamilySettings = new PerUserPersistentSettingsStorage(dtmFamily);
			_allUsersDtmFamilySettings = new AllUsersPersistentSettingsStorage(dtmFamily);

			// The init data is built by the overridable GetSessionInitData, and MainPort is added
			// afterwards. HybridDictionary.Add throws on a duplicate key, so overrides must not
			// add MainPort or repeat a key the base already adds.
			HybridDictionary sessionInitData = new HybridDictionary();
			GetSessionInitData(requiredServices, sessionInitData);
			sessionInitData.Add("MainPort", this);
			DbC.Assert(this, sessionInitData["SequenceDomain"] != null, "You forgot to call base.GetSessionInitData");
			// The Dataset receives this dictionary with the port under MainPort. The online device
			// model later gets a separately built dictionary of the same shape.
			Dataset.Initialize(sessionInitData);
        }

        /// <summary>
        /// Returns the client for the requested service and registers it for
        /// external stimulus notifications and disposal.
        /// </summary>
        public sealed override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            // Every client is recorded for disposal, whichever alias produced it. Clients that
            // raise external-stimulus notifications also close the open transactions on both trees
            // each time a stimulus finishes.
            IAbstractClient service = InternalGetServiceClient(portAliasName, requestedService);
            IExternalStimulusFinished external = service as IExternalStimulusFinished;
            if (external != null)
                external.ExternalStimulusFinishedEvent += this.ExternalStimulusFinished;

            _clients.Add(service);

            return service;
        }

        /// <summary>
        /// Creates the client object for the requested service of the given port alias.
        /// </summary>
        protected virtual IAbstractClient InternalGetServiceClient(string portAliasName, Type requestedService)
        {
            // Aliases are checked one after another. An alias that matches but comes with an
            // unmatched service type falls through the remaining checks and ends at the base
            // class.
            if (portAliasName == CommunicationPortAlias)
            {
                // Merging clients share the managed connection through the communication manager,
                // while the monitoring client comes from the adapter instead.
                if (requestedService == typeof(IDeviceModelCommunicationServer)) return _commManager.GetMergingClient(SequenceDomain);
                if (requestedService == typeof(IDeviceParameterMonitoringServer)) return _dataObjectComm.GetDeviceParameterMonitoringClient();
                    
            }

            if (portAliasName == PassthroughCommunicationPortAlias)
            {
                if (requestedService == typeof(IDeviceModelCommunicationServer)) return _commManager.GetPassthroughClient(SequenceDomain);
            }

            if (portAliasName == HostDataPortAlias)
            {
                // One subscription client feeds both HostData mirrors, so the offline and the
                // online trees receive the same publications from the host.
                if (requestedService == typeof(IBaseSubscriptionServer))
                {
                    BaseSubscriptionClient client = new BaseSubscriptionClient();
                    client.Published += _offlineHostDataMirror.client_PublishNotification;
                    client.Published += _onlineHostDataMirror.client_PublishNotification;

                    return client;
                }
            }

            // LicensingPortAlias appears twice. This block answers only subscription requests, and
            // the later block answers only ILicensingServer requests.
            if (portAliasName == LicensingPortAlias)
            {
                if (requestedService == typeof(IBaseSubscriptionServer))
                {
                    BaseSubscriptionClient client = new BaseSubscriptionClient();
                    client.Published += _offlineLicensingDataMirror.client_PublishNotification;
                    client.Published += _onlineLicensingDataMirror.client_PublishNotification;
                    
                    return client;
                }
            }

            if (portAliasName == MessagingPortAlias)
            {
                if (requestedService == typeof(IMessagingServer))
                {
                    return new MessagingClient();
                }
            }

            if (portAliasName == FunctionPortAlias)
            {
                if (requestedService == typeof(IFunctionExecutionServer))
                {
                    // Function completions are forwarded to the private FunctionFinished event,
                    // where the waiters of Sequence_ExecuteFunction listen for them.
                    FunctionExecutionClient client = new FunctionExecutionClient();
                    client.FunctionFinished += funcClient_FunctionFinished;
                    return client;
                }

                if (requestedService == typeof(IBaseSubscriptionServer))
                {
                    BaseSubscriptionClient client = new BaseSubscriptionClient();
                    client.Published += _offlineFunctionsMirror.client_PublishNotification;
                    client.Published += _onlineFunctionsMirror.client_PublishNotification;

                    return client;
                }
            }

            // Reached for the licensing server type only, because the earlier licensing block
            // returned early for subscription requests.
            if (portAliasName == LicensingPortAlias)
            {
                if (requestedService == typeof(ILicensingServer))
                    return new LicensingClient(); // we dont need any proxying or multiplexing for this one -> licensing manager always runs in the application and is not on the service
            }

            if (portAliasName == ParametersAdapterPortAlias)
            {
                if (requestedService == typeof(IStartStopServerServer))
                    return new StartStopServerClient();
            }

            // Unmatched alias and type pairs go to the base class GetServiceClient. Its result is
            // recorded in _clients by this class's GetServiceClient just like the others.
            return base.GetServiceClient(portAliasName, requestedService);
        }
        #endregion

        #region IPortPublicInterface members

        /// <summary>
        /// Callback function to notify you of persistence setting from the outside.
        /// You can add additional initialization of your module data in this callback.
        /// </summary>
        public override void OnPersistenceSet()
        {
            // do static initialization of module data here.
        }
        #endregion

        /// <summary>
        /// Creates a new instance of a module timer client
        /// </summary>
        /// <returns>module timer client server</returns>
        protected sealed override IModuleTimerServer CreateTimer()
        {
            // Every call creates and records a new timer client, so the reconnect manager, the
            // communication manager and each session init dictionary get their own. All of them
            // are disposed through _clients.
            ModuleTimerClient client = new ModuleTimerClient();
            client.ExternalStimulusFinishedEvent += ExternalStimulusFinished;

            _clients.Add(client);

            return CreateTimer(client);
        }

        /// <summary>
        /// Save data to the persistence storage that is not contained in the dataset
        /// </summary>
        private void PreSavePersistence()
        {
            // Dirty notification stays off while the online state is copied into
            // Dataset.OnlinePersistence, so a save does not leave the dataset marked as changed by
            // its own bookkeeping.
            this.ModuleDataset.DatasetManager.PersistenceManager.DisableDirtyNotification();

            // data to save to the persistence storage that is not contained in the dataset
            SaveOnlinePersistence();

            this.ModuleDataset.DatasetManager.PersistenceManager.EnableDirtyNotification();
        }

        #region online persistency
        private void SaveOnlinePersistence()
        {
            // Without an online device model there is no online state to save, and the dataset
            // keeps the document it stored last.
            if (this._onlineDeviceModel != null)
            {
                // save the main online persistence before executing any custom stuff
                CopyOnlinePersistenceToOfflineDeviceModel();

                // The XML is rebuilt only when the online model changed since the last save or
                // load; a clean model leaves the stored document untouched.
                if (this._onlineDeviceModelDirty)
                {
                    // write the online persistence data into the Dataset (the Dataset must not be dirty afterwards)
                    XmlDocument doc = new XmlDocument();
                    // The document gets a UTF-8 declaration and one fixed root element. The
                    // visitor then appends the online-persisted data under that root, and
                    // AddCommunicationPort later loads the same DocumentElement back with a
                    // PersistenceLoader.
                    XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                    doc.AppendChild(xmldecl);
                    XmlElement root = doc.CreateElement("CoDIAOnlinePersistence");
                    doc.AppendChild(root);

                    this._onlineDeviceModel.ToplevelTreenode.VisitHierarchy(
                        new SaveOnlinePersistenceVisitor(doc));

                    // Assigning the whole document is what hands it to the dataset. The dirty flag
                    // is cleared only after this assignment.
                    this.Dataset.OnlinePersistence.Value = doc;

                    // clear the dirty flag
                    this._onlineDeviceModelDirty = false;
                }
            }

        }

        /// <summary>
        /// This function is called when after the online dataset has been initialized and right before the module data is saved into the offline persistence.
        /// </summary>
        /// <remarks>This is the recommended place to perform custom Dataset -> Offline Device Model onlinepersistency data copying.</remarks>
        protected virtual void CopyOnlinePersistenceToOfflineDeviceModel()
        {
        }

        #endregion

        /// <summary>
        /// Handler to assertion port state in persistence set callback functions
        /// </summary>
        private void PersistenceManager_PersistenceEvent()
        {
            // the module must be in one of this states
            DbC.Assert(this, _statemachineContribution.GetCurrentModuleState() == (int)EPortStatemachine.AbstractDAMState.PersistenceSet,
                "Attempt to SET persistency (or SetDefaults) in wrong DAM state");

            // make a sanity check: when the ModuleData is loaded for the first time
            // then the Dataset should be
            if (_firstStartup)
            {
                // On the first set-default or load, the dataset must still be in its initial
                // state, or the load would overwrite earlier changes. Later events skip the check.
                DbC.Assert(this, this.ModuleDataset.DatasetManager.PersistenceManager.DatasetIsInInitialState,
                    "Dataset of this DAM is not in initial state. The following persistence loading or SetDefaults would overwrite the changes you made so far.");

                // Cleared after the first check, so reloading persistence later in the module's
                // life is not asserted again.
                _firstStartup = false;
            }
        }

        private void ExternalStimulusFinished()
        {
            // Closes the pending transaction on the offline tree and, when it exists, on the
            // online tree. This way, changes made while an external stimulus was handled are
            // finished together when the stimulus ends.
            this.Dataset.ToplevelTreenode.TransactionFinished();
            if(_onlineDeviceModel != null)
                this._onlineDeviceModel.ToplevelTreenode.TransactionFinished();
        }

        #region service session helper functions
        /// <summary>
        /// Returns the desired parameters for GetSessionInitData 
        /// </summary>
        protected virtual void GetSessionInitData(RequiredServices requiredServices, IDictionary initData)
        {
            // requiredServices is null when this is called for the online device model, so
            // overrides must not rely on it. Overrides add their own keys after calling the base,
            // which the callers' SequenceDomain assertion checks.
            initData.Add("ResourceManager", this.ResourceManager);
            initData.Add("SequenceDomain", this.SequenceDomain);
            initData.Add("MessagingService", this.MessagingServer);
            initData.Add("FunctionExecutionService", this.FunctionServer);
            initData.Add("LicensingServer", this.LicensingServer);
            // CreateTimer makes a new timer client on every call, so the offline Dataset and the
            // online device model each receive their own.
            initData.Add("ModuleTimerServer", this.CreateTimer());
            initData.Add("AllUsersSettings", this._allUsersDtmFamilySettings);
            initData.Add("PerUserSettings", this._perUserDtmFamilySettings);
            initData.Add("ModuleConfig", this.ModuleConfig);
            initData.Add("OfflineDeviceModel", this.Dataset);
            initData.Add("ExplicitDataObjectCommunicationServer", this.ExplicitDataObjectCommunicationServer);
            initData.Add("ExplicitDataObjectCommunicationClient", this.ExplicitDataObjectCommunicationClient);
        }

        #endregion

        #region IDispose implementation
        /// <summary>
        /// Cleanup architecture
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The managed teardown runs only for an explicit dispose that has not happened yet.
            // The base call at the end runs in every case.
            if (disposing && !_disposed)
            {
                // All online ports must be removed before disposal; an online model left behind
                // would keep using the objects disposed below.
                DbC.Assert(this, _onlinePortInstances.Count == 0, "Static Main was disposed although there were still Online Port instances connected");

                _dataObjectComm.Dispose();

                // dispose persistent settings container
				_perUserDtmFamilySettings.Dispose();
				_allUsersDtmFamilySettings.Dispose();

                // dispose all _clients
                foreach (IDisposable obj in _clients) obj.Dispose();

                // These unsubscriptions mirror the subscriptions made in InitializeInternal and
                // InitializeServicesInternal, so those objects keep no references to this port's
                // handlers.
                _dataObjectComm.DataObjectsWritten -= this.DeviceDataObjectsWritten;

                // remove event handlers
                _dmCommClient.ConnectionAborted -= this.DeviceModelCommunicationManager.ConnectionAbortedNotification;
                _commManager.ConnectionStateChangedEvent -= _commManager_ConnectionStateChanged;
                _commManager.CommunicationAllowedChangedEvent -= _commManager_CommunicationAllowedChangedEvent;

                // close down the comm manager
                _commManager.Dispose();

                // close down all mirrors
                _offlineHostDataMirror.Dispose();
				_onlineHostDataMirror.Dispose();
                _offlineLicensingDataMirror.Dispose();
                _onlineLicensingDataMirror.Dispose();
                _offlineFunctionsMirror.Dispose();
                _onlineFunctionsMirror.Dispose();

                // close down the client for explicit communication
                _explicitSessionCommunicationClient.Dispose();

                // remove event handlers
                _statemachineContribution.ModuleActivateRequest -= StatemachineContribution_ModuleActivateRequest;
                _statemachineContribution.ModuleDeactivateRequest -= StatemachineContribution_ModuleDeactivateRequest;

                this.ModuleDataset.DatasetManager.PersistenceManager.PersistenceSetDefaultEvent -= PersistenceManager_PersistenceEvent;
                this.ModuleDataset.DatasetManager.PersistenceManager.PersistenceLoadEvent -= PersistenceManager_PersistenceEvent;
                this.ModuleDataset.DatasetManager.PersistenceManager.PersistenceSaveEvent -= this.PreSavePersistence;

                this.ModuleDataset.DataObjectContainer.ToplevelTreenode.TreeElementEvent -= OfflineDataset_TreeElementEvent;
            }

            // call the base class last. This will release the res manager
            base.Dispose(disposing);
        }
        #endregion

        #region static main sequences/activation/deactivation stuff

        #region Sequence_StatemachineContribution_ActivatePortRequest Sequenced function
        /// <summary>
        /// State machine activation callback for this module
        /// </summary>
        /// <param name="requestId"></param>
        void StatemachineContribution_ModuleActivateRequest(int requestId)
        {
            // A disposed port rejects state machine requests through DbC before any sequence
            // starts. Activation runs in the regular SequenceDomain.
            DbC.RequireNotDisposed(this, _disposed);
            Sequence_StatemachineContribution_ActivatePortRequest(new SequenceContext(SequenceDomain), requestId);
        }

        /// <summary>
        /// Activates the module: checks the initial dataset, initializes the communication manager,
        /// mirrors the host data and activates the module specific parts.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="requestId">supplied by state statemachine and needed when returning the response to our request</param>
        private void Sequence_StatemachineContribution_ActivatePortRequest(SequenceContext context, int requestId)
        {
            // Each Sequence_ entry point has this shape: it binds the proxy as the sequence
            // function, replaces a null context with a fresh one, refuses a finished context, and
            // passes the arguments as an object array. The proxy unpacks that array by index, so
            // the order must match the proxy casts and the SequenceParameters writes at
            // ResumeStateMachine.
            SequenceFunction function = new SequenceFunction(this.Sequence_StatemachineContribution_ActivatePortRequest_Proxy_15331AE9);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { requestId };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #region Sequence_StatemachineContribution_ActivatePortRequest_Impl

        /// <summary>
        /// The body is a resumable state machine. ExecutionPosition selects the label to continue
        /// at, and locals saved on the context are restored on re-entry. After each child sequence
        /// call, Yield and WaitForResponse decide the next step: a true result saves state at
        /// ResumeStateMachine and returns, while false continues straight into the next label.
        /// </summary>
        private void Sequence_StatemachineContribution_ActivatePortRequest_Impl_15331AE9(SequenceContext context, int requestId)
        {
            DataObjectCollectorVisitor visitor = default(DataObjectCollectorVisitor);
            System.Text.StringBuilder error = default(System.Text.StringBuilder);
            IDataObjectBase dataObject = default(IDataObjectBase);
            System.Collections.Generic.IEnumerator<IDataObjectBase> enumerator = default(System.Collections.Generic.IEnumerator<IDataObjectBase>);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0)
            {
                // Locals come back in reverse order of the PushObject calls at ResumeStateMachine.
                // Any new local must be added to both places in mirrored order, or the casts here
                // fail.
                enumerator = (System.Collections.Generic.IEnumerator<IDataObjectBase>)(context.PopObject());
                dataObject = (IDataObjectBase)(context.PopObject());
                error = (System.Text.StringBuilder)(context.PopObject());
                visitor = (DataObjectCollectorVisitor)(context.PopObject());

            }
            // Position 0 starts from the top, and each later position resumes just after the
            // matching child call. A position past the last label means the sequence has already
            // finished.
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                case 3: goto Label3;
                case 4: goto Label4;
                case 5: goto Label5;
                case 6: goto Label6;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            Log.Debug(this, "Sequence_StatemachineContribution_ActivatePortRequest");

            // The tree is walked only when some constraint is unsatisfied. The names of the
            // objects the visitor selects become a comma list in the failure message; for example,
            // objects Gain and Offset give "Gain, Offset, ".
            if (!Dataset.ToplevelTreenode.AllMembersConstraintsSatisfied)
            {
                visitor = new DataObjectCollectorVisitor(EDataObjectFlags.None, EDataObjectFlags.ConsistencyAll, null);
                Dataset.ToplevelTreenode.VisitHierarchy(visitor);
                error = new System.Text.StringBuilder();
                enumerator = visitor.GetDataObjects().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        dataObject = enumerator.Current;
                        error.Append(dataObject.BaseName); error.Append(", ");
                    }
                }
                finally
                {
                    // The enumerator is disposed even if reading a name throws.
                    if (enumerator != null) enumerator.Dispose();
                }
                DbC.Fail(this, "The initial dataset state is invalid. Check your Constraints on the data objects: " + error);
            }

            // The steps run strictly in order: communication manager, host-data, function and
            // licensing mirrors onto the offline Dataset, the module-specific activation, the
            // ActivatePort handlers, and finally the success response.
            this._commManager.Sequence_Initialize(context.NewChild());
            // If WaitForResponse returns false, execution flows into Label1 at once. Otherwise the
            // state is saved, and the next run of this method starts at position 1.
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            this.Sequence_MirrorHostData(context.NewChild(), Dataset.ToplevelTreenode, this._offlineHostDataMirror);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            this.Sequence_MirrorFunctionData(context.NewChild(), Dataset.ToplevelTreenode, this._offlineFunctionsMirror);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution3)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label3:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // Without a licensing server the jump lands on LicenseDataMirrored, after Label4, so
            // position 4 is not used in that run.
            if (this.LicensingServer == null) goto LicenseDataMirrored;
            this.Sequence_MirrorLicenseData(context.NewChild(), Dataset.ToplevelTreenode, this._offlineLicensingDataMirror);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution4)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label4:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        LicenseDataMirrored:
            Sequence_ActivateModule(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution5)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label5:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // Handlers receive this running context through SequenceEventArgs. The Yield after the
            // call gives the sequence a resume point at position 6.
            OnActivatePort(new SequenceEventArgs(context));
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution6)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label6:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // Reached only after every step, so the state machine sees Success once activation is
            // complete. Failures stop earlier through DbC.
            this._statemachineContribution.ModuleActivateResponse(requestId, CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(visitor);
            context.PushObject(error);
            context.PushObject(dataObject);
            context.PushObject(enumerator);
            // The parameter is written back so that the proxy passes the same requestId on resume.
            context.SequenceParameters[0] = requestId;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_StatemachineContribution_ActivatePortRequest_Proxy_15331AE9(SequenceContext context)
        {
            // Index 0 of SequenceParameters holds the requestId packed by the entry point or
            // written back at ResumeStateMachine.
            object[] localParameters = context.SequenceParameters;
            Sequence_StatemachineContribution_ActivatePortRequest_Impl_15331AE9(context, (int)localParameters[0]);
        }


        #endregion

        #endregion

        #region Sequence_StatemachineContribution_DeactivatePortRequest Sequenced function
        void StatemachineContribution_ModuleDeactivateRequest(int requestId)
        {
            DbC.RequireNotDisposed(this, _disposed);
            // Deactivation runs in SequenceDomainShutdown, which is separate from SequenceDomain,
            // the domain its last step waits to drain.
            Sequence_StatemachineContribution_DeactivatePortRequest(new SequenceContext(SequenceDomainShutdown), requestId);
        }

        /// <summary>
        /// Deactivates the module: deactivates the module specific parts, disconnects the mirrors
        /// and waits until all sequences of the domain have finished.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="requestId">supplied by state statemachine and needed when returning the response to our request</param>
        private void Sequence_StatemachineContribution_DeactivatePortRequest(SequenceContext context, int requestId)
        {
            SequenceFunction function = new SequenceFunction(this.Sequence_StatemachineContribution_DeactivatePortRequest_Proxy_7A570D69);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { requestId };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #region Sequence_StatemachineContribution_DeactivatePortRequest_Impl

        /// <summary>
        /// Only the waiter is saved across yields here. The requestId survives in
        /// SequenceParameters.
        /// </summary>
        private void Sequence_StatemachineContribution_DeactivatePortRequest_Impl_7A570D69(SequenceContext context, int requestId)
        {
            WaitSequenceDomainEmpty waiter = default(WaitSequenceDomainEmpty);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0) waiter = (WaitSequenceDomainEmpty)(context.PopObject());

            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                case 3: goto Label3;
                case 4: goto Label4;
                case 5: goto Label5;
                case 6: goto Label6;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            Log.Debug(this, "Sequence_StatemachineContribution_DeactivatePortRequest");

            // Every port must already be removed. The steps then undo activation in reverse order:
            // module parts, DeactivatePort handlers, then the offline host-data, licensing and
            // function mirrors.
            DbC.Assert(this, this._offlinePortInstances.Count == 0, "DAM deactivated although there are active Offline Ports");
            DbC.Assert(this, this._onlinePortInstances.Count == 0, "DAM deactivated although there are active Online Ports");

            Sequence_DeactivateModule(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            OnDeactivatePort(new SequenceEventArgs(context));
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            this._offlineHostDataMirror.Sequence_Disconnect(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution3)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label3:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            if (this.LicensingServer == null) goto LicenseDataDisconnected;
            this._offlineLicensingDataMirror.Sequence_Disconnect(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution4)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label4:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        LicenseDataDisconnected:
            this._offlineFunctionsMirror.Sequence_Disconnect(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution5)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label5:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }
            // The waiter is created only now and saved across the yield, so the response is sent
            // only after every sequence in SequenceDomain has ended.
            waiter = new WaitSequenceDomainEmpty(SequenceDomain);
            waiter.Sequence_WaitUntilDomainEmpty(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution6)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label6:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            this._statemachineContribution.ModuleDeactivateResponse(requestId, CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(waiter);
            context.SequenceParameters[0] = requestId;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_StatemachineContribution_DeactivatePortRequest_Proxy_7A570D69(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_StatemachineContribution_DeactivatePortRequest_Impl_7A570D69(context, (int)localParameters[0]);
        }


        #endregion

        #endregion

        #region Communication port handling functions
        /// <summary>
        /// Registers a communication port. The first communication port creates the online device model
        /// and connects it to the communication services.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="port">The port that is added</param>
        private void Sequence_AddCommunicationPort_Impl_D785AA2C(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            // The four locals survive yields through the context stack. serviceNames is assigned
            // inside the service request so that it is saved as well.
            PersistenceLoader loader = default(PersistenceLoader);
            HybridDictionary duplicateSessionInitData = default(HybridDictionary);
            RequiredServices requiredServices = default(RequiredServices);
            string[] serviceNames = default(string[]);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0)
            {
                serviceNames = (string[])(context.PopObject());
                requiredServices = (RequiredServices)(context.PopObject());
                duplicateSessionInitData = (HybridDictionary)(context.PopObject());
                loader = (PersistenceLoader)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                case 3: goto Label3;
                case 4: goto Label4;
                case 5: goto Label5;
                case 6: goto Label6;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // A false result from WaitOne skips the yield and continues at MutexAcquired. A true
            // result yields first, and the resumed run reaches MutexAcquired through Label1.
            if (this._coMutex.WaitOne(context.RequestIdentifier) == false) goto MutexAcquired;
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        MutexAcquired:
            Log.Info(this, "Add Communication Port Instance: " + port.PortInstanceName);
            // The session counters are raised before the adapter and the online model are set up.
            // For the first port the online model does not exist yet, so only the offline counter
            // changes here.
            this.Dataset.SessionState.NumberOfOnlineSessions.Value++;
            if (this._onlineDeviceModel != null) this._onlineDeviceModel.SessionState.NumberOfOnlineSessions.Value++;

            // This runs before the port joins its list, which is how the adapter sequence
            // recognizes the first port of either kind.
            Sequence_GetParametersAdapter(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // An earlier communication port means the online model and the communication services
            // already exist, so this port only joins the list.
            if (this._communicationPortInstances.Count != 0) goto AddPort;

            Log.Info(this, "This is the first communication port - getting communication services");
            // get the services when this is the first communication port instance
            this._onlineDeviceModel = Activator.CreateInstance(_onlineBaseType) as OnlineDeviceModelBase;
            _onlineDeviceModel.InitializeFullOnline(ModuleName + "-OnlineDataset", false, ModuleConfig);
            // The stored online persistence document is applied only when it has a root element.
            // An empty document leaves the model at its initial values.
            if (Dataset.OnlinePersistence.Value.DocumentElement != null)
            {
                loader = new PersistenceLoader(_onlineDeviceModel.ToplevelTreenode);
                loader.Load(Dataset.OnlinePersistence.Value.DocumentElement);
            }

            // A second dictionary is built for the online model with null services. It gets its
            // own timer client and the same shared objects as the offline Dataset.
            duplicateSessionInitData = new HybridDictionary();
            GetSessionInitData(null, duplicateSessionInitData);
            duplicateSessionInitData.Add("MainPort", this);
            DbC.Assert(this, duplicateSessionInitData["SequenceDomain"] != null, "You forgot to call base.GetSessionInitData");
            this._onlineDeviceModel.Initialize(duplicateSessionInitData);

            this._onlineDeviceModelDirty = false; // clear flags that might have been set by the custom initializers/loaders
            // Subscribing after the flag is cleared means changes from loaders and initializers
            // never count as dirty; only later value changes do.
            this._onlineDeviceModel.ToplevelTreenode.TreeElementEvent += OnlineDeviceModel_TreeElementEvent;

            // Update online only commserver services
            Sequence_GetDynamicServices(context.NewChild(), new ArrayList(serviceNames = new string[] { CommunicationPortAlias, PassthroughCommunicationPortAlias }));
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution3)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label3:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // A failed lookup stops here. The result object is the RequiredServices holding the
            // new Communication and PassthroughCommunication servers.
            DbC.AssertResponseSuccess(this, context, "Getting dynamic services failed");
            requiredServices = context.ExecutionResult.ToObject() as RequiredServices;

            // service communication chain
            this._monitoringCommServer = requiredServices.GetService(CommunicationPortAlias, typeof(IDeviceParameterMonitoringServer)) as IDeviceParameterMonitoringServer;
            // The communication manager chains to these parent servers, with the passthrough
            // lookup given true as an extra argument. Passing null for both, as
            // RemoveCommunicationPort does, detaches the manager again.
            this._commManager.SetParent(requiredServices.GetService(CommunicationPortAlias, typeof(IDeviceModelCommunicationServer)) as IDeviceModelCommunicationServer,
                requiredServices.GetService(PassthroughCommunicationPortAlias, typeof(IDeviceModelCommunicationServer), true) as IDeviceModelCommunicationServer);
            // The adapter talks through a merging server of this port's own communication manager,
            // not directly to the parent. Sequence_OpenConnection and Sequence_CloseConnection use
            // the same server.
            this._commServer = this._commManager.GetMergingDeviceModelCommServer(SequenceDomain, _dmCommClient);
            this._dataObjectComm.SetCommunicationServers(this._commServer, this._monitoringCommServer);

            // From here on the adapter serves the online tree; DisconnectFromTree in
            // RemoveCommunicationPort undoes this.
            this._dataObjectComm.ConnectToTree(OnlineDatasetToplevelTreenode);

            this._dmCommManager.ConnectedDisconnectedChangedEvent += _dmCommManager_ConnectedDisconnectedChanged;
            // The online model starts with the manager's current state, because it did not exist
            // for earlier change events.
            this._onlineDeviceModel.CommunicationInformation.ConnectionState.Value = _commManager.ConnectionState;
            this._onlineDeviceModel.CommunicationInformation.TryReconnect.ExecuteCommandEvent += ExecuteReconnectCommandButton;
            this._onlineDeviceModel.CommunicationInformation.AutomaticReconnectEnabled.AddListeningSubscriber(_reconnectSubscriber);

            // Reconnect behaviour starts from the online node's value. The host-data mirror
            // connected next maps the host's reconnect default onto that same node, where
            // _reconnectSubscriber listens.
            this._reconnectManager.AutomaticReconnect = this._onlineDeviceModel.CommunicationInformation.AutomaticReconnectEnabled.Value;

            this.Sequence_MirrorHostData(context.NewChild(), _onlineDeviceModel.ToplevelTreenode, this._onlineHostDataMirror);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution4)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label4:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            this.Sequence_MirrorFunctionData(context.NewChild(), _onlineDeviceModel.ToplevelTreenode, this._onlineFunctionsMirror);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution5)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label5:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            if (this.LicensingServer == null) goto LicenseDataMirrored;
            this.Sequence_MirrorLicenseData(context.NewChild(), _onlineDeviceModel.ToplevelTreenode, this._onlineLicensingDataMirror);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution6)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label6:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        LicenseDataMirrored:
            this._onlineDeviceModel.DatasetState.ModifiedInDevice.Value = this.Dataset.DatasetState.ModifiedInDevice.Value;
            this._onlineDeviceModel.EnvironmentInformation.HelpFileName.Value = this.Dataset.EnvironmentInformation.HelpFileName.Value;

        AddPort:
            DbC.Require(this, !this._communicationPortInstances.Contains(port), "Port already added");
            this._communicationPortInstances.Add(port);

            // The mutex taken at the start is released only after the port is in the list, so the
            // next add or remove sees the updated count.
            this._coMutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(loader);
            context.PushObject(duplicateSessionInitData);
            context.PushObject(requiredServices);
            context.PushObject(serviceNames);
            context.SequenceParameters[0] = port;
        }

        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_AddCommunicationPort_Proxy_D785AA2C(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_AddCommunicationPort_Impl_D785AA2C(context, (DeviceModelDynamicPortBase)localParameters[0]);
        }


        /// <summary>
        /// Registers a communication port. The first communication port creates the online device model
        /// and connects it to the communication services.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="port">The port that is added</param>
        public void Sequence_AddCommunicationPort(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            // Dynamic ports call this before Sequence_AddOnlineDeviceModelPort, because the online
            // add asserts that the monitoring server set here exists.
            SequenceFunction function = new SequenceFunction(this.Sequence_AddCommunicationPort_Proxy_D785AA2C);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { port };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_RemoveCommunicationPort_Impl

        private void Sequence_RemoveCommunicationPort_Impl_27C21E50(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            string[] serviceNames = default(string[]);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0) serviceNames = (string[])(context.PopObject());

            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                case 3: goto Label3;
                case 4: goto Label4;
                case 5: goto Label5;
                case 6: goto Label6;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            if (this._coMutex.WaitOne(context.RequestIdentifier) == false) goto MutexAcquired;
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        MutexAcquired:
            Log.Info(this, "Remove communication Port Instance: " + port.PortInstanceName);
            // The port leaves the list first, so the count shows whether it was the last one.
            // Online persistence is saved while the online model still exists.
            this._communicationPortInstances.Remove(port);
            SaveOnlinePersistence();

            // When other communication ports remain, they keep the online model, and only the
            // adapter release and the counter updates follow.
            if (this._communicationPortInstances.Count != 0) goto ReleaseParametersAdapter;

            Log.Info(this, "This was the last communication port - releasing comm services");
            // release the services when this was the last communication port instance
            DbC.Assert(this, !this._dmCommManager.CommunicationDesired, "Cannot shutdown comm when communication is still desired. Did you remember to call Sequence_RemoveOnlineDeviceModelPort before calling this function?");
            // The parent servers and handlers are detached before the mirrors disconnect and the
            // dynamic services are released, which reverses the setup in AddCommunicationPort.
            this._commManager.SetParent(null, null);
            this._onlineDeviceModel.CommunicationInformation.TryReconnect.ExecuteCommandEvent -= ExecuteReconnectCommandButton;
            this._dmCommManager.ConnectedDisconnectedChangedEvent -= _dmCommManager_ConnectedDisconnectedChanged;
            this._onlineDeviceModel.CommunicationInformation.AutomaticReconnectEnabled.RemoveListeningSubscriber(_reconnectSubscriber);
            this._dataObjectComm.DisconnectFromTree();
            this._onlineFunctionsMirror.Sequence_Disconnect(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            this._onlineHostDataMirror.Sequence_Disconnect(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution3)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label3:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            if (this.LicensingServer == null) goto LicenseDataDisconnected;
            this._onlineLicensingDataMirror.Sequence_Disconnect(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution4)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label4:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        LicenseDataDisconnected:
            this.Sequence_ReleaseDynamicServices(context.NewChild(), serviceNames = new string[] { CommunicationPortAlias, PassthroughCommunicationPortAlias });

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution5)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label5:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "Release dynamic services failed");

            this._monitoringCommServer = null;
            this._onlineDeviceModel.ToplevelTreenode.TreeElementEvent -= OnlineDeviceModel_TreeElementEvent;
            // After disposal the field is null, so later handlers see no online model. The Dataset
            // then gets a resting connection state that depends only on whether communication is
            // enabled.
            this._onlineDeviceModel.Dispose();
            this._onlineDeviceModel = null;

            if (Dataset.CommunicationInformation.CommunicationEnabled.Value == true)
                Dataset.CommunicationInformation.ConnectionState.Value = EConnectionState.NotConnectedAllowedPending;
            else
                Dataset.CommunicationInformation.ConnectionState.Value = EConnectionState.NotConnectedNotAllowed;

        // Reached by both paths. The adapter sequence itself checks that both port lists are empty
        // before it releases anything.
        ReleaseParametersAdapter:
            Sequence_ReleaseParametersAdapter(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution6)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label6:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }
            // The counters drop only after teardown, so for the last port the online model is gone
            // and only the offline counter changes. TransactionFinished then closes the offline
            // transaction that holds these changes.
            this.Dataset.SessionState.NumberOfOnlineSessions.Value--;
            if (this._onlineDeviceModel != null) this._onlineDeviceModel.SessionState.NumberOfOnlineSessions.Value--;
            this.Dataset.ToplevelTreenode.TransactionFinished();

            this._coMutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(serviceNames);
            context.SequenceParameters[0] = port;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_RemoveCommunicationPort_Proxy_27C21E50(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_RemoveCommunicationPort_Impl_27C21E50(context, (DeviceModelDynamicPortBase)localParameters[0]);
        }


        /// <summary>
        /// Unregisters a communication port. The last communication port releases the communication
        /// services and destroys the online device model.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="port">The port that is removed</param>
        public void Sequence_RemoveCommunicationPort(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            // For the last communication port, the last online port must already be removed;
            // otherwise the assertion on CommunicationDesired fails.
            SequenceFunction function = new SequenceFunction(this.Sequence_RemoveCommunicationPort_Proxy_27C21E50);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { port };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion

        #region online device model port handling functions
        /// <summary>
        /// Registers an online port. The first online port requests communication and activates the online services.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="port">The port that is added</param>
        private void Sequence_AddOnlineDeviceModelPort_Impl_B20CE406(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // Online ports need an online model type. This is checked before the mutex, so a
            // misconfigured module fails immediately.
            DbC.Require(this, this._onlineBaseType != null, "No online device model type specified in constructor, so this device model cannot handle online ports");
            if (this._coMutex.WaitOne(context.RequestIdentifier) == false) goto MutexAcquired;
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        MutexAcquired:
            Log.Info(this, "Add Online Port Instance: " + port.PortInstanceName);

            if (this._onlinePortInstances.Count != 0) goto AddPort;

            Log.Info(this, "This is the first online datset port - creating base online dataset and connecting");
            DbC.Assert(this, this._monitoringCommServer != null, "No comm server - did you call Sequence_AddCommunicationPort before calling this function?");
            // Setting CommunicationDesired starts managed communication. The progress subscriber
            // needs the online model that AddCommunicationPort created, which the
            // OnlineDeviceModel property enforces.
            this._dmCommManager.CommunicationDesired = true;
            this._upDownloadProgressSubscriber = new UpDownloadProgressSubscriber(this.Dataset.CommunicationInformation, this.OnlineDeviceModel.CommunicationInformation);               

            Sequence_ActivateOnlineServices(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        AddPort:
            DbC.Require(this, !this._onlinePortInstances.Contains(port), "Port already added");
            this._onlinePortInstances.Add(port);

            this._coMutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.SequenceParameters[0] = port;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_AddOnlineDeviceModelPort_Proxy_B20CE406(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_AddOnlineDeviceModelPort_Impl_B20CE406(context, (DeviceModelDynamicPortBase)localParameters[0]);
        }


        /// <summary>
        /// Registers an online port. The first online port requests communication and activates the online services.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="port">The port that is added</param>
        public void Sequence_AddOnlineDeviceModelPort(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            // Runs after Sequence_AddCommunicationPort for the same session; the first online port
            // asserts that the monitoring server exists.
            SequenceFunction function = new SequenceFunction(this.Sequence_AddOnlineDeviceModelPort_Proxy_B20CE406);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { port };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_RemoveOnlineDeviceModelPort_Impl

        private void Sequence_RemoveOnlineDeviceModelPort_Impl_55E2CC46(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            WaitSequenceDomainEmpty waiter = default(WaitSequenceDomainEmpty);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0) waiter = (WaitSequenceDomainEmpty)(context.PopObject());

            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                case 3: goto Label3;
                case 4: goto Label4;
                case 5: goto Label5;
                case 6: goto Label6;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // A count of 1 means this removal is the last online port, so the code first waits for
            // writes and may run the sync prompt. For example, 3 ports give 2, and the jump goes
            // straight to AcquireMutex. These steps all run before the mutex is taken.
            if (this._onlinePortInstances.Count - 1 != 0) goto AcquireMutex;
            goto CheckWriteOperations;

        WaitForWriteOperations:
            _dataObjectsWrittenCompletedSequence = context.RequestIdentifier;
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        CheckWriteOperations:
            if (this._dataObjectComm.WriteOperationsInProgress > 0) goto WaitForWriteOperations;

            // The counts passed are the ones after this removal, so 0 online and 0 offline ports
            // allow the sync to run.
            Sequence_OnlineOfflineSyncMessage(context.NewChild(), this._onlinePortInstances.Count - 1, this._offlinePortInstances.Count);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        AcquireMutex:
            if (this._coMutex.WaitOne(context.RequestIdentifier) == false) goto MutexAcquired;
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution3)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label3:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        MutexAcquired:
            Log.Info(this, "Remove Online Port Instance: " + port.PortInstanceName);
            this._onlinePortInstances.Remove(port);

            if (this._onlinePortInstances.Count != 0) goto ReleaseMutex;

            Log.Info(this, "This was the last online port - destroying online dataset and disconnecting");
            DbC.Assert(this, this._monitoringCommServer != null, "No comm server - did you call Sequence_RemoveCommunicationPort before instead of after this function?");
            // The teardown order is the progress subscriber, then the online services, then a wait
            // until every sequence in OnlineSequenceDomain has ended. Only after that is
            // communication stopped.
            this._upDownloadProgressSubscriber.Release();
            this._upDownloadProgressSubscriber = null;
            Sequence_DeactivateOnlineServices(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution4)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label4:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            Log.Debug(this, "Waiting for online sequences to terminate");

            waiter = new WaitSequenceDomainEmpty(OnlineSequenceDomain);
            waiter.Sequence_WaitUntilDomainEmpty(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution5)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label5:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // With CommunicationDesired false, the manager is awaited until idle, so the
            // connection is down before the mutex is released.
            this._dmCommManager.CommunicationDesired = false;
            this._dmCommManager.Sequence_WaitUntilIdle(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution6)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label6:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        // Removals that are not the last jump straight here, and every path releases the mutex.
        ReleaseMutex:
            this._coMutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(waiter);
            context.SequenceParameters[0] = port;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_RemoveOnlineDeviceModelPort_Proxy_55E2CC46(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_RemoveOnlineDeviceModelPort_Impl_55E2CC46(context, (DeviceModelDynamicPortBase)localParameters[0]);
        }


        /// <summary>
        /// Unregisters an online port. The last online port deactivates the online services
        /// and stops the communication.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="port">The port that is removed</param>
        public void Sequence_RemoveOnlineDeviceModelPort(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            // The last online removal must come before the last communication removal, since it
            // asserts that the monitoring server still exists.
            SequenceFunction function = new SequenceFunction(this.Sequence_RemoveOnlineDeviceModelPort_Proxy_55E2CC46);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { port };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion

        /// <summary>
        /// Utility function that may be used by derived port implementations to protect
        /// the current connection from being closed in a device independent fashion.
        /// </summary>
        public void ProtectCommunicationConnection()
        {
            // Forwarded to the device model communication manager; pair it with
            // UnprotectCommunicationConnection.
            this.DeviceModelCommunicationManager.ProtectConnection();
        }

        /// <summary>
        /// Utility function for requesting the connection to be closed
        /// </summary>
        /// <remarks>
        /// protectedConnectionModeCommand.CancelCommand();
        /// UnprotectCommunicationConnection();
        /// </remarks>
        public void UnprotectCommunicationConnection()
        {
            this.DeviceModelCommunicationManager.UnprotectConnection();
        }

        #region Offline port handling functions
        private void Sequence_AddOfflinePort_Impl_0008E83A(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                case 3: goto Label3;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // A session that the parameters adapter opens while a port being added holds the
            // mutex and fetches that adapter (the print port's first session, say) belongs to that
            // addition: waiting for the mutex would wait for itself.
            if (this._gettingParametersAdapter)
            {
                // Recorded so that the release at the end skips ReleaseMutex for this port, which
                // then proceeds as if it held the mutex.
                this._portsAddedDuringAdapterFetch.Add(port);
                goto MutexAcquired;
            }
            if (this._coMutex.WaitOne(context.RequestIdentifier) == false) goto MutexAcquired;
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        MutexAcquired:
            Log.Info(this, "Add offline port instance: " + port.PortInstanceName);
            // Offline sessions are counted on the Dataset, and also on the online model when one
            // exists.
            this.Dataset.SessionState.NumberOfOfflineSessions.Value++;
            if (this._onlineDeviceModel != null) this._onlineDeviceModel.SessionState.NumberOfOfflineSessions.Value++;

            // While the adapter fetch is running, this nested call returns at once through the
            // flag check.
            Sequence_GetParametersAdapter(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            if (this._offlinePortInstances.Count != 0) goto AddPort;

            Log.Info(this, "This is the first offline port");

            Sequence_ActivateOfflineServices(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution3)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label3:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        AddPort:
            DbC.Require(this, !this._offlinePortInstances.Contains(port), "Port already added");
            this._offlinePortInstances.Add(port);

            // A port recorded during the adapter fetch never took the mutex, so Remove returns
            // true and nothing is released. Every other port releases the mutex it acquired.
            // Remove also drops the record, so a later add of that port goes through the normal
            // path.
            if (!this._portsAddedDuringAdapterFetch.Remove(port)) this._coMutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.SequenceParameters[0] = port;
        }

        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_AddOfflinePort_Proxy_0008E83A(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_AddOfflinePort_Impl_0008E83A(context, (DeviceModelDynamicPortBase)localParameters[0]);
        }


        /// <summary>
        /// Registers an offline port. The first offline port activates the offline services.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="port">The port that is added</param>
        public void Sequence_AddOfflinePort(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            // The first offline port and the first communication port both trigger the parameters
            // adapter fetch.
            SequenceFunction function = new SequenceFunction(this.Sequence_AddOfflinePort_Proxy_0008E83A);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { port };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_RemoveOfflinePort_Impl

        private void Sequence_RemoveOfflinePort_Impl_E6310E76(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                case 3: goto Label3;
                case 4: goto Label4;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // The sync check runs before the mutex and uses the counts after removal. For example,
            // with no online port and this being the only offline port, both counts are 0.
            Sequence_OnlineOfflineSyncMessage(context.NewChild(), this._onlinePortInstances.Count, this._offlinePortInstances.Count - 1);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            if (this._coMutex.WaitOne(context.RequestIdentifier) == false) goto MutexAcquired;
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        MutexAcquired:
            Log.Info(this, "Remove offline port instance: " + port.PortInstanceName);
            this._offlinePortInstances.Remove(port);
            this.Dataset.SessionState.NumberOfOfflineSessions.Value--;
            if (this._onlineDeviceModel != null) this._onlineDeviceModel.SessionState.NumberOfOfflineSessions.Value--;

            // When other offline ports remain, the offline services stay active and only the
            // adapter check follows.
            if (this._offlinePortInstances.Count != 0) goto ReleaseParametersAdapter;

            Log.Info(this, "This was the last offline port");

            Sequence_DeactivateOfflineServices(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution3)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label3:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        ReleaseParametersAdapter:
            Sequence_ReleaseParametersAdapter(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution4)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label4:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            this._coMutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.SequenceParameters[0] = port;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_RemoveOfflinePort_Proxy_E6310E76(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_RemoveOfflinePort_Impl_E6310E76(context, (DeviceModelDynamicPortBase)localParameters[0]);
        }


        /// <summary>
        /// Unregisters an offline port. The last offline port deactivates the offline services.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="port">The port that is removed</param>
        public void Sequence_RemoveOfflinePort(SequenceContext context, DeviceModelDynamicPortBase port)
        {
            // Offline ports may be removed independently of communication ports; the adapter
            // survives while either kind is registered.
            SequenceFunction function = new SequenceFunction(this.Sequence_RemoveOfflinePort_Proxy_E6310E76);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { port };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion

        #region Sequence_GetParametersAdapter_Impl

        private void Sequence_GetParametersAdapter_Impl_72D59F1C(SequenceContext context)
        {
            RequiredServices requiredServices = default(RequiredServices);
            string[] serviceNames = default(string[]);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0)
            {
                serviceNames = (string[])(context.PopObject());
                requiredServices = (RequiredServices)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // This runs before the new port is added to its list. Both lists being empty therefore
            // means this is the first offline or communication port.
            // While the adapter is being fetched, the sessions it opens on this device model add
            // their ports here too: they must not fetch it again.
            if (this._offlinePortInstances.Count != 0 || this._communicationPortInstances.Count != 0 || this._gettingParametersAdapter) goto Finished;

            Log.Debug(this, "The first Online/Offline port - get parameters adapter");
            // Set before yielding, so offline ports added during the fetch take the bypass in
            // AddOfflinePort, and their nested calls exit here.
            this._gettingParametersAdapter = true;

            // The adapter is requested as a dynamic service only for the first port of either
            // kind.
            Sequence_GetDynamicServices(context.NewChild(), new ArrayList(serviceNames = new string[] { ParametersAdapterPortAlias }));

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "Getting dynamic services failed");
            requiredServices = context.ExecutionResult.ToObject() as RequiredServices;

            // A null result skips starting the server; both paths clear the flag at
            // AdapterFetched.
            this._parameterAdapter = requiredServices.GetService(ParametersAdapterPortAlias, typeof(IStartStopServerServer), true) as IStartStopServerServer;
            if (this._parameterAdapter == null) goto AdapterFetched;

            this._parameterAdapter.StartServerRequest(context.RequestIdentifier);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseType(this, context, typeof(StartStopServerClientData.StartServerResponse));
            DbC.AssertResponseSuccess(this, context);

        // Cleared on the started path and on the missing-adapter path alike, so offline ports
        // added afterwards use the mutex again.
        AdapterFetched:
            this._gettingParametersAdapter = false;

        Finished:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(requiredServices);
            context.PushObject(serviceNames);
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_GetParametersAdapter_Proxy_72D59F1C(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_GetParametersAdapter_Impl_72D59F1C(context);
        }


        /// <summary>
        /// Gets and starts the parameters adapter when the first online or offline port is added.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        private void Sequence_GetParametersAdapter(SequenceContext context)
        {
            SequenceFunction function = new SequenceFunction(this.Sequence_GetParametersAdapter_Proxy_72D59F1C);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_ReleaseParametersAdapter_Impl

        private void Sequence_ReleaseParametersAdapter_Impl_75AD2B15(SequenceContext context)
        {
            string[] serviceNames = default(string[]);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0) serviceNames = (string[])(context.PopObject());

            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // This runs after the port has left its list, so two empty lists mean the last port of
            // either kind is gone.
            if (this._offlinePortInstances.Count != 0 || this._communicationPortInstances.Count != 0) goto Finished;

            Log.Debug(this, "No more Online/Offline ports - release parameters adapter");
            // With no adapter there is nothing to stop, but the dynamic service is still released.
            if (this._parameterAdapter == null) goto ReleaseServices;

            this._parameterAdapter.StopServerRequest(context.RequestIdentifier);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseType(this, context, typeof(StartStopServerClientData.StopServerResponse));
            DbC.AssertResponseSuccess(this, context);

        ReleaseServices:
            this.Sequence_ReleaseDynamicServices(context.NewChild(), serviceNames = new string[] { ParametersAdapterPortAlias });

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "Getting dynamic services failed");

        Finished:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(serviceNames);
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_ReleaseParametersAdapter_Proxy_75AD2B15(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_ReleaseParametersAdapter_Impl_75AD2B15(context);
        }


        /// <summary>
        /// Stops and releases the parameters adapter when no online or offline port is left.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        private void Sequence_ReleaseParametersAdapter(SequenceContext context)
        {
            SequenceFunction function = new SequenceFunction(this.Sequence_ReleaseParametersAdapter_Proxy_75AD2B15);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_OpenConnection_Impl
        private void Sequence_OpenConnection_Impl_F269C814(SequenceContext context)
        {
            ConnectionHandle handle = default(ConnectionHandle);
            CommunicationManagementClientData.OpenConnectionResponse openResponse = default(CommunicationManagementClientData.OpenConnectionResponse);
            bool ondemand = default(bool);
            object[] localParameters = default(object[]);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0)
            {
                localParameters = (object[])(context.PopObject());
                ondemand = (bool)(context.PopObject());
                openResponse = (CommunicationManagementClientData.OpenConnectionResponse)(context.PopObject());
                handle = (ConnectionHandle)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // The request goes through the merging server created for the first communication
            // port, cast to the management interface, so a connection can only be opened while
            // such a port exists.
            Log.Info(this, "Opening connection");

            ((ICommunicationManagementServer)this._commServer).OpenConnectionRequest(context.RequestIdentifier, 0, "DeviceModelComm", null);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // On success, the handle and its inner handle become the adapter's connection and
            // monitoring handles. The inner handle comes from casting to CommManagerHandle, so a
            // handle from this manager is expected.
            if (context.ExecutionResult.IsSuccessful())
            {
                Log.Info(this, "Open connection successful");
                openResponse = context.ExecutionResult.Result as CommunicationManagementClientData.OpenConnectionResponse;
                handle = openResponse.Handle;

                _dataObjectComm.ConnectionHandle = handle;
                _dataObjectComm.MonitoringConnectionHandle = (handle as CommManagerHandle).InnerHandle;

                // Only an open that finds communication disabled enables it and starts the
                // dataset/device sync. The sync runs in its own new context in SequenceDomain
                // rather than as a child, so this sequence does not wait for its dialogs.
                if (this._dataObjectComm.CommunicationEnabled == false)
                {
                    this._dataObjectComm.EnableCommunication();

                    // When a new connection may lead to the startup download, messageOnly is
                    // false, so the sync may ask Yes/No and start the transfer; otherwise it only
                    // informs the user.
                    ondemand = !ApplicationSupportsStartUpDownloadOnNewConnection();
                    Sequence_DatasetDeviceSynchronization(new SequenceContext(this.SequenceDomain), ondemand);
                }
            }
            else
            {
                Log.Info(this, "Open connection failed");
                handle = null;
                _dataObjectComm.ConnectionHandle = null;
                _dataObjectComm.MonitoringConnectionHandle = null;
            }
            // The result is the response code plus a one-element array holding the handle, which
            // is null on failure.
            context.SetSequenceResult(context.ExecutionResult.ResponseCode, localParameters = new object[] { handle });

            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(handle);
            context.PushObject(openResponse);
            context.PushObject(ondemand);
            context.PushObject(localParameters);
        }

        [SequenceImplementationFound()]
        private void Sequence_OpenConnection_Proxy_F269C814(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_OpenConnection_Impl_F269C814(context);
        }


        /// <summary>
        /// Open communication connection
        /// </summary>
        /// <param name="context">Sequence context object</param>
        public void Sequence_OpenConnection(SequenceContext context)
        {
            // Usually called by the device model communication manager through IConnectionManager;
            // callers receive the handle in the sequence result.
            SequenceFunction function = new SequenceFunction(this.Sequence_OpenConnection_Proxy_F269C814);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_CloseConnection_Impl
        private void Sequence_CloseConnection_Impl_4B744FDA(SequenceContext context, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            Log.Info(this, "Close connection");
            // The adapter stops communicating before the close is requested, and the next
            // successful open enables it again.
            if (this._dataObjectComm.CommunicationEnabled == true)
                this._dataObjectComm.DisableCommunication();
            ((ICommunicationManagementServer)this._commServer).CloseConnectionRequest(context.RequestIdentifier, handle, null);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            Log.Info(this, "Connection closed");
            // A failed close is only logged; the response code is still passed up as the sequence
            // result.
            if (context.ExecutionResult.IsSuccessful() == false)
                Log.Warn(this, "Closing connection failed. There must have been a race with connection aborted notification.");
            context.SetSequenceResult(context.ExecutionResult.ResponseCode, new object[] { });

            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.SequenceParameters[0] = handle;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_CloseConnection_Proxy_4B744FDA(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_CloseConnection_Impl_4B744FDA(context, (ConnectionHandle)localParameters[0]);
        }


        /// <summary>
        /// Close communication connection
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="handle">Handle of the connection to close</param>
        public void Sequence_CloseConnection(SequenceContext context, ConnectionHandle handle)
        {
            // The handle must come from an earlier Sequence_OpenConnection result.
            SequenceFunction function = new SequenceFunction(this.Sequence_CloseConnection_Proxy_4B744FDA);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { handle };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region static main helper functions

        #region update dataset data service / communication callback functions
        /// <summary>
        /// Called when the user clicks the "Reconnect" button in the port GUI.
        /// </summary>
        private void ExecuteReconnectCommandButton(object sender, CommandExecutionEventArgs e)
        {
            // The sender is cast to CommandDataObject, the TryReconnect node that raised the
            // event. It is told the command succeeded right after the trigger, without waiting for
            // a connection.
            this.ReconnectManager.ExternalReconnectTrigger();
            (sender as CommandDataObject).ExecutionFinishedWithSuccess();
        }

        void _commManager_CommunicationAllowedChangedEvent(bool allowed)
        {
            if (_communicationAllowedChanged != null)
                _communicationAllowedChanged(this, new CommunicationAllowedChangedEventArgs(allowed));
        }

        void _commManager_ConnectionStateChanged(EConnectionState connectionState)
        {
            // Dataset state is written only while the online model exists; otherwise only the
            // event and the offline transaction follow.
            if (_onlineDeviceModel != null)
            {
                this.Dataset.CommunicationInformation.ConnectionState.Value = connectionState;
                this._onlineDeviceModel.CommunicationInformation.ConnectionState.Value = connectionState;

                // Any state other than Connected stops the adapter, so the next successful open
                // enables it again and repeats the sync.
                if (connectionState != EConnectionState.Connected && _dataObjectComm.CommunicationEnabled)
                    _dataObjectComm.DisableCommunication();
            }

            if (_connectionStateChanged != null)
                _connectionStateChanged(this, new ConnectionStateChangedEventArgs(connectionState));

            if(_onlineDeviceModel != null)
                this.OnlineDatasetToplevelTreenode.TransactionFinished(); // important: this must be done before the online connection is closed (which may produce more dataset updates when queued parameter write operations are discarded)           

            this.Dataset.ToplevelTreenode.TransactionFinished(); // important: this must be done before the online connection is closed (which may produce more dataset updates when queued parameter write operations are discarded)           
        }

        void _dmCommManager_ConnectedDisconnectedChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Only Connected and NotConnectedNotAllowed are expected from this source; each raises
            // its own event and returns.
            if (e.ConnectionState == EConnectionState.Connected)
            {
                if (_connectedIndication != null)
                    _connectedIndication(this, System.EventArgs.Empty);
                return;
            }

            if (e.ConnectionState == EConnectionState.NotConnectedNotAllowed)
            {
                if (_disconnectedIndication != null)
                    _disconnectedIndication(this, System.EventArgs.Empty);
                return;
            }

            DbC.Fail(this, "Unexpected connection state event");
        }
        #endregion

        #region Sequence_MirrorHostData_Impl
        private void Sequence_MirrorHostData_Impl_B895BFD4(SequenceContext context, IDataObjectTreeNode targetTree, DataObjectsMirror mirror)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            Hashtable mappings = default(Hashtable);
            if (context.ExecutionPosition != 0)
            {
                mappings = (Hashtable)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // Keys are names published by the host data service, and values are paths in the
            // target tree, such as CommunicationInformation.CommunicationEnabled, which this class
            // reads on the Dataset. The mirror is connected with this table for the given tree.
            mappings = new Hashtable();
            mappings["DeviceApplicationInformation.DeviceName"] = "DeviceTypeInformation.DeviceName";
            mappings["DeviceApplicationInformation.Vendor"] = "DeviceTypeInformation.Vendor";
            mappings["DeviceApplicationInformation.Version"] = "DeviceTypeInformation.Version";
            mappings["DeviceApplicationInformation.Description"] = "DeviceTypeInformation.Description";
            mappings["ProductInformation.ProductName"] = "DtmInformation.DtmName";
            mappings["ProductInformation.ProductManufacturer"] = "DtmInformation.Vendor";
            mappings["ProductInformation.ProductVersion"] = "DtmInformation.Version";
            mappings["ProductInformation.ProductDate"] = "DtmInformation.Date";
            mappings["ProductInformation.ProductDescription"] = "DtmInformation.Description";
            mappings["ProductInformation.BetaVersion"] = "Licensing.BetaVersion";
            // The host's OnlineFunctionsEnabled drives CommunicationEnabled, the node
            // _commAllowedSubscriber listens to on the Dataset.
            mappings["DeviceFunctionsInformation.OnlineFunctionsEnabled"] = "CommunicationInformation.CommunicationEnabled";
            mappings["DeviceFunctionsInformation.PrivateDialogSetting"] = "EnvironmentInformation.ModalDialogSetting";
            mappings["DeviceApplicationInformation.DeviceApplicationPath"] = "EnvironmentInformation.DeviceApplicationPath";
            mappings["DeviceApplicationInformation.DeviceApplicationRessourcePath"] = "EnvironmentInformation.ResourcesPath";
            mappings["DeviceApplicationInformation.SharedDataPath"] = "EnvironmentInformation.SharedDataPath";
            mappings["EnvironmentInformation.TechnicalExecutionEnvironmentName"] = "EnvironmentInformation.TechnicalExecutionEnvironmentName";
            mappings["EnvironmentInformation.ApplicationExecutionEnvironmentName"] = "EnvironmentInformation.ApplicationExecutionEnvironmentName";
            mappings["EnvironmentInformation.ExecutionEnvironmentVersion"] = "EnvironmentInformation.ExecutionEnvironmentVersion";
            // The host's reconnect default drives AutomaticReconnectEnabled, which
            // AddCommunicationPort reads to set the reconnect manager and _reconnectSubscriber
            // listens to.
            mappings["EnvironmentInformation.AutoReconnectDefault"] = "CommunicationInformation.AutomaticReconnectEnabled";
            mappings["UserInformation.UserCapabilities"] = "UserInformation.UserCapabilities";

            // The same table serves the offline Dataset at activation and the online model for the
            // first communication port, each through its own mirror.
            mirror.Sequence_Connect(context.NewChild(), mappings, targetTree);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(mappings);
            context.SequenceParameters[0] = targetTree;
            context.SequenceParameters[1] = mirror;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_MirrorHostData_Proxy_B895BFD4(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_MirrorHostData_Impl_B895BFD4(context, (IDataObjectTreeNode)localParameters[0], (DataObjectsMirror)localParameters[1]);
        }


        private void Sequence_MirrorHostData(SequenceContext context, IDataObjectTreeNode targetTree, DataObjectsMirror mirror)
        {

            SequenceFunction function = new SequenceFunction(this.Sequence_MirrorHostData_Proxy_B895BFD4);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { targetTree, mirror };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_MirrorLicenseData_Impl
        private void Sequence_MirrorLicenseData_Impl_502F2191(SequenceContext context, IDataObjectTreeNode targetTree, DataObjectsMirror mirror)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            Hashtable mappings = default(Hashtable);
            if (context.ExecutionPosition != 0)
            {
                mappings = (Hashtable)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }
            // Licensing names map into the Licensing branch of the target tree. This runs only
            // when a licensing server was found.
            mappings = new Hashtable();
            mappings["LicenseName"] = "Licensing.LicenseName";
            mappings["IsTimeLimitedLicense"] = "Licensing.IsTimeLimitedLicense";
            mappings["LicenseExpirationDate"] = "Licensing.LicenseExpirationDate";
            mappings["RunningInQualifiedHost"] = "Licensing.RunningInQualifiedHost";
            mappings["RunningInRestrictedHost"] = "Licensing.RunningInRestrictedHost";
            mappings["RunningInUnqualifiedHost"] = "Licensing.RunningInUnqualifiedHost";
            mirror.Sequence_Connect(context.NewChild(), mappings, targetTree);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(mappings);
            context.SequenceParameters[0] = targetTree;
            context.SequenceParameters[1] = mirror;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_MirrorLicenseData_Proxy_502F2191(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_MirrorLicenseData_Impl_502F2191(context, (IDataObjectTreeNode)localParameters[0], (DataObjectsMirror)localParameters[1]);
        }


        private void Sequence_MirrorLicenseData(SequenceContext context, IDataObjectTreeNode targetTree, DataObjectsMirror mirror)
        {

            SequenceFunction function = new SequenceFunction(this.Sequence_MirrorLicenseData_Proxy_502F2191);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { targetTree, mirror };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_MirrorFunctionData_Impl
        private void Sequence_MirrorFunctionData_Impl_DCDEAD2F(SequenceContext context, IDataObjectTreeNode targetTree, DataObjectsMirror mirror)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            Hashtable mappings = default(Hashtable);
            if (context.ExecutionPosition != 0)
            {
                mappings = (Hashtable)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // The function service's menus and function lists map into FunctionInformation.
            mappings = new Hashtable();

            mappings["Menus"] = "FunctionInformation.Menus";
            mappings["Functions"] = "FunctionInformation.Functions";

            mirror.Sequence_Connect(context.NewChild(), mappings, targetTree);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(mappings);
            context.SequenceParameters[0] = targetTree;
            context.SequenceParameters[1] = mirror;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_MirrorFunctionData_Proxy_DCDEAD2F(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_MirrorFunctionData_Impl_DCDEAD2F(context, (IDataObjectTreeNode)localParameters[0], (DataObjectsMirror)localParameters[1]);
        }


        private void Sequence_MirrorFunctionData(SequenceContext context, IDataObjectTreeNode targetTree, DataObjectsMirror mirror)
        {

            SequenceFunction function = new SequenceFunction(this.Sequence_MirrorFunctionData_Proxy_DCDEAD2F);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { targetTree, mirror };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_OnlineOfflineSyncMessage_Impl
        private void Sequence_OnlineOfflineSyncMessage_Impl_1EB1A173(SequenceContext context, int numOnlinePorts, int numOfflinePorts)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            bool ondemand = default(bool);
            if (context.ExecutionPosition != 0)
            {
                ondemand = (bool)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // The sync runs only when this is the last port of both kinds and the application
            // allows closing messages; for example, counts 0 and 1 skip it.
            if (numOfflinePorts != 0 || numOnlinePorts != 0 || !ApplicationSupportsMessagesWhenClosingGui()) goto Finished;

            // ApplicationSupportsStartUpDownloadOnGuiClose returns false, so ondemand is true and
            // closing the last port only informs the user.
            ondemand = !ApplicationSupportsStartUpDownloadOnGuiClose();
            Sequence_DatasetDeviceSynchronization(context.NewChild(), ondemand);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

        Finished:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(ondemand);
            context.SequenceParameters[0] = numOnlinePorts;
            context.SequenceParameters[1] = numOfflinePorts;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_OnlineOfflineSyncMessage_Proxy_1EB1A173(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_OnlineOfflineSyncMessage_Impl_1EB1A173(context, (int)localParameters[0], (int)localParameters[1]);
        }


        private void Sequence_OnlineOfflineSyncMessage(SequenceContext context, int numOnlinePorts, int numOfflinePorts)
        {

            SequenceFunction function = new SequenceFunction(this.Sequence_OnlineOfflineSyncMessage_Proxy_1EB1A173);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { numOnlinePorts, numOfflinePorts };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        /// <summary>
        /// Increments the counter of requests for online/offline synchronization.
        /// </summary>
        public void OnlineOfflineSyncDesired()
        {
            // This count is unsigned and only tested against zero by the sync sequence.
            _onlineOfflineSyncDesiredCounter++;
            Log.Debug(this, "Online/offline sync desired. Count: " + _onlineOfflineSyncDesiredCounter);
        }

        /// <summary>
        /// Decrements the counter of requests for online/offline synchronization.
        /// </summary>
        public void OnlineOfflineSyncNotDesired()
        {
            // Decrements without a lower bound, so each call must balance an earlier
            // OnlineOfflineSyncDesired.
            _onlineOfflineSyncDesiredCounter--;
            Log.Debug(this, "Online/offline sync no longer desired. Count: " + _onlineOfflineSyncDesiredCounter);
        }

        /// <summary>
        /// Increments the counter that suppresses online/offline synchronization.
        /// </summary>
        public void SuppressOnlineOfflineSync()
        {
            // While this count is non-zero, the sync sequence exits at its counter check without
            // comparing anything.
            _suppressOnlineOfflineSync++;
            Log.Debug(this, "Suppress online/offline sync. Count: " + _suppressOnlineOfflineSync);
        }

        /// <summary>
        /// Decrements the counter that suppresses online/offline synchronization.
        /// </summary>
        public void UnsuppressOnlineOfflineSync()
        {
            _suppressOnlineOfflineSync--;
            Log.Debug(this, "Unsuppress Online/offline sync. Count: " + _suppressOnlineOfflineSync);
        }

        /// <summary>
        /// Indicates whether the offline dataset has changed since the last upload or download.
        /// </summary>
        protected virtual bool IsOfflineDatasetChanged()
        {
            // By default this reads the flag that OfflineDataset_TreeElementEvent sets; overrides
            // can decide differently.
            return this.Dataset.DatasetState.OfflineDatasetChangedSinceLastUpDownload.Value;            
        }

		/// <summary>
		/// Indicates if this DTM is allowed to show up a message asking the 
		/// user if he wants to download when changing containers. 
		/// Some applications do not allow this, for instance FdtInvensysArchestra.
		/// The method must be overridden to allow message output.
		/// </summary>
		/// <returns></returns>
		protected virtual bool ApplicationSupportsMessagesWhenClosingGui()
		{
			// For one technical frame name, only a single application frame name allows messages;
			// every other frame allows them. Overrides can replace this.
			if(TechnicalFrameName == "FdtContainer")
			{
				return ApplicationFrameName == "Quanevel";
			}
			return true;
		}

        private bool ApplicationSupportsStartUpDownloadOnNewConnection()
        {
            // Only one pairing of application and technical frame names disables the prompt on a
            // new connection.
            if (ApplicationFrameName == "InvensysArchestra" && TechnicalFrameName == "FdtContainer") return false;
            return true;
        }

        private bool ApplicationSupportsStartUpDownloadOnGuiClose()
        {
            // Always false, so the close path only informs the user.
            return false;
        }

        #region Sequence_DatasetDeviceSynchronization_Impl
        private void Sequence_DatasetDeviceSynchronization_Impl_B0DF8310(SequenceContext context, bool messageOnly)
        {
            EDeviceDataState deviceDataChanged = default(EDeviceDataState);
            int parentRequestId = default(int);
            MessagingClientData.ShowInputDialogResponse response1 = default(MessagingClientData.ShowInputDialogResponse);
            int parentRequestId1 = default(int);
            int parentRequestId2 = default(int);
            MessagingClientData.ShowInputDialogResponse response2 = default(MessagingClientData.ShowInputDialogResponse);
            int parentRequestId3 = default(int);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0)
            {
                parentRequestId3 = (int)(context.PopObject());
                response2 = (MessagingClientData.ShowInputDialogResponse)(context.PopObject());
                parentRequestId2 = (int)(context.PopObject());
                parentRequestId1 = (int)(context.PopObject());
                response1 = (MessagingClientData.ShowInputDialogResponse)(context.PopObject());
                parentRequestId = (int)(context.PopObject());
                deviceDataChanged = (EDeviceDataState)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                case 3: goto Label3;
                case 4: goto Label4;
                case 5: goto Label5;
                case 6: goto Label6;
                case 7: goto Label7;
                case 8: goto Label8;
                case 9: goto Label9;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // One particular execution environment name skips the sync entirely, as do users below
            // ServiceEngineer and a sync already running. These exits jump to Finished without
            // touching the running flag.
            if (this.Dataset.EnvironmentInformation.TechnicalExecutionEnvironmentName.Value == "InvensysArchestra") goto Finished;

            if (_sequence_DatasetDeviceSynchronizationRunning || this.Dataset.UserInformation.UserCapabilities.Value < EUserCapabilities.ServiceEngineer) goto Finished;

            _sequence_DatasetDeviceSynchronizationRunning = true;

            // From here on, every exit goes through SynchronizationDone, which clears the running
            // flag.
            if (this._onlineOfflineSyncDesiredCounter == 0 || this._suppressOnlineOfflineSync != 0) goto SynchronizationDone;

            Log.Debug(this, "Starting online/offline dataset synchronization");

            Sequence_IsDeviceDataChanged(context.NewChild());
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }
            // The subclass result is an EDeviceDataState boxed in the sequence result.
            deviceDataChanged = (EDeviceDataState)(context.ExecutionResult.ToObject());

            // in case the app applet has updated isDirty to fale, we just need to check the device status
            if (!IsOfflineDatasetChanged() && deviceDataChanged != EDeviceDataState.DownloadRequired) goto CheckDeviceData;

            // An offline change or DownloadRequired leads to the download branch. For example, no
            // offline change with UploadRequired goes to CheckDeviceData instead.
            Log.Debug(this, "Offline dataset has changed");
            // Disabled communication or no connection shows the go-online notice. Otherwise
            // messageOnly chooses between an informational OK dialog and a Yes/No question.
            if (!this.Dataset.CommunicationInformation.CommunicationEnabled.Value || this._commManager.SimplifiedConnectionState == EConnectionState.NotConnected) goto DownloadNotConnected;
            if (!messageOnly) goto AskForDownload;

            parentRequestId = context.RequestIdentifier;
            MessagingServer.ShowInputDialogRequest(parentRequestId,
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "OFFLINE_DATASET_CHANGED_DOWNLOAD_NOTIFICATION_TITLE", "e00b8c86-aecd-4d5d-b6de-df3bcf445b64", "Download to device necessary", "Title of dialog Offline dataset changed - Download required"),
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "OFFLINE_DATASET_CHANGED_DOWNLOAD_NOTIFICATION_TEXT_ONLINE", "8c59c7d3-7746-465f-a343-f1177c7c67a4", "The offline dataset has been changed.\r\nYou should perform a download to transfer the changes to device.", "Message text of dialog Offline dataset changed - Download required"),
                InputDialogIcon.Information, InputDialogButtons.OK, InputDialogButton.OK);

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "ShowInputDialogRequest failed");
            goto SynchronizationDone;

        AskForDownload:
            MessagingServer.ShowInputDialogRequest(context.RequestIdentifier,
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "OFFLINE_DATASET_CHANGED_DOWNLOAD_TITLE", "1bf67647-2185-472e-b6c6-b20affbf9b70", "Download changes to device?", "Title of dialog Offline dataset changed - Download?"),
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "OFFLINE_DATASET_CHANGED_DOWNLOAD_TEXT", "da502a6d-15cc-4852-8563-05075fc5ec87", "The offline dataset has been changed.\r\nDo you want to download changes to the device?", "Message text of dialog Offline dataset changed - Download?"),
                InputDialogIcon.Question, InputDialogButtons.YesNo, InputDialogButton.Yes);

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution3)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label3:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "ShowInputDialogRequest failed");
            response1 = context.ExecutionResult.Result as MessagingClientData.ShowInputDialogResponse;
            DbC.Assert(this, response1 != null, "Incorrect response type");
            // Any answer other than Yes ends the sync without a transfer.
            if (response1.MessageBoxButton != InputDialogButton.Yes) goto SynchronizationDone;

            Log.Debug(this, "Download desired, starting download");
            // The download starts only if the module state allows it; see
            // Sequence_StartFunctionIfPossible.
            Sequence_StartFunctionIfPossible(context.NewChild(), "Download");
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution4)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label4:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }
            goto SynchronizationDone;

        DownloadNotConnected:
            parentRequestId1 = context.RequestIdentifier;
            MessagingServer.ShowInputDialogRequest(parentRequestId1,
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "OFFLINE_DATASET_CHANGED_DOWNLOAD_NOTIFICATION_TITLE", "673A33B3-7BC9-4919-8A68-919496B6E362", "Download to device necessary", "Title of dialog Offline dataset changed - Download required"),
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "OFFLINE_DATASET_CHANGED_DOWNLOAD_NOTIFICATION_TEXT", "8C93CD90-86E7-4975-853A-615797E73BF4", "The offline dataset has been changed.\r\nYou should establish a connection to the device and download the changes.", "Message text of dialog Offline dataset changed - Go online and Download"),
                InputDialogIcon.Information, InputDialogButtons.OK, InputDialogButton.OK);

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution5)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label5:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "ShowInputDialogRequest failed");
            goto SynchronizationDone;

        CheckDeviceData:
            Log.Debug(this, "Checking if data in device has changed");
            // A ModifiedInDevice flag that is already set wins over the subclass result. Otherwise
            // the result is stored in both models, so UploadRequired sets the flag and Nothing
            // clears it.
            if (this.Dataset.DatasetState.ModifiedInDevice.Value)
                deviceDataChanged = EDeviceDataState.UploadRequired;
            else
            {
                this.Dataset.DatasetState.ModifiedInDevice.Value = deviceDataChanged == EDeviceDataState.UploadRequired;
                if (this._onlineDeviceModel != null) this._onlineDeviceModel.DatasetState.ModifiedInDevice.Value = this.Dataset.DatasetState.ModifiedInDevice.Value;
            }

            if (deviceDataChanged != EDeviceDataState.UploadRequired) goto DeviceDataNotChanged;

            Log.Debug(this, "Data in device has changed");
            if (!this.Dataset.CommunicationInformation.CommunicationEnabled.Value || this._commManager.SimplifiedConnectionState == EConnectionState.NotConnected) goto UploadNotConnected;
            if (!messageOnly) goto AskForUpload;

            parentRequestId2 = context.RequestIdentifier;
            MessagingServer.ShowInputDialogRequest(parentRequestId2,
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "ONLINE_DATASET_CHANGED_UPLOAD_NOTIFICATION_TITLE", "926394a2-4f90-4c35-8dea-915c4a9dbfed", "Upload from device necessary", "Title of dialog Online dataset changed - Go online and Upload"),
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "ONLINE_DATASET_CHANGED_UPLOAD_NOTIFICATION_TEXT_ONLINE", "5f80394c-458d-4046-aedb-33be6f1ab6c5", "The data in the device has been changed.\r\nYou should perform an upload to transfer the changes to the offline dataset.", "Message text of dialog Online dataset changed - Upload required"),
                InputDialogIcon.Information, InputDialogButtons.OK, InputDialogButton.OK);

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution6)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label6:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "ShowInputDialogRequest failed");
            goto SynchronizationDone;

        AskForUpload:
            MessagingServer.ShowInputDialogRequest(context.RequestIdentifier,
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "ONLINE_DATASET_CHANGED_UPLOAD_TITLE", "3090E914-28FC-4e66-B655-4F2E32A7AC10", "Upload changes to DTM?", "Title of dialog Online dataset changed - Upload?"),
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "ONLINE_DATASET_CHANGED_UPLOAD_TEXT", "4151DFCA-47C9-4f0c-98C0-B74092FCC0FF", "The data in the device has been changed.\r\nDo you want to upload changes to the DTM?", "Message text of dialog Online dataset changed - Upload?"),
                InputDialogIcon.Question, InputDialogButtons.YesNo, InputDialogButton.Yes);

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution7)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label7:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "ShowInputDialogRequest failed");
            response2 = context.ExecutionResult.Result as MessagingClientData.ShowInputDialogResponse;
            DbC.Assert(this, response2 != null, "Incorrect response type");
            if (response2.MessageBoxButton != InputDialogButton.Yes) goto SynchronizationDone;

            Log.Debug(this, "Upload desired, starting upload");
            Sequence_StartFunctionIfPossible(context.NewChild(), "Upload");
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution8)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label8:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }
            goto SynchronizationDone;

        UploadNotConnected:
            parentRequestId3 = context.RequestIdentifier;
            MessagingServer.ShowInputDialogRequest(parentRequestId3,
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "ONLINE_DATASET_CHANGED_UPLOAD_NOTIFICATION_TITLE", "9cf61d4a-3b2d-4a51-9c93-6b16691133d2", "Upload from device necessary", "Title of dialog Online dataset changed - Go online and Upload"),
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "ONLINE_DATASET_CHANGED_UPLOAD_NOTIFICATION_TEXT", "80b5d8cc-6222-45ec-b722-e347905626b5", "The data in the device has been changed.\r\nYou should establish a connection to the device and upload the changes.", "Message text of dialog Online dataset changed - Go online and Upload"),
                InputDialogIcon.Information, InputDialogButtons.OK, InputDialogButton.OK);

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution9)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label9:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "ShowInputDialogRequest failed");
            goto SynchronizationDone;

        DeviceDataNotChanged:
            Log.Debug(this, "Data in device has NOT changed");

        SynchronizationDone:
            _sequence_DatasetDeviceSynchronizationRunning = false;

        Finished:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(deviceDataChanged);
            context.PushObject(parentRequestId);
            context.PushObject(response1);
            context.PushObject(parentRequestId1);
            context.PushObject(parentRequestId2);
            context.PushObject(response2);
            context.PushObject(parentRequestId3);
            context.SequenceParameters[0] = messageOnly;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_DatasetDeviceSynchronization_Proxy_B0DF8310(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_DatasetDeviceSynchronization_Impl_B0DF8310(context, (bool)localParameters[0]);
        }


        /// <summary>
        /// Compares the offline dataset with the device data and informs the user (or asks him)
        /// whether a download or upload is necessary.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="messageOnly">If true, the user is only informed; otherwise he is asked to start the transfer.</param>
        protected virtual void Sequence_DatasetDeviceSynchronization(SequenceContext context, bool messageOnly)
        {
            // Virtual, so an override replaces the whole sync. OpenConnection starts it in a new
            // context, while port removal runs it as a child and waits for it.
            SequenceFunction function = new SequenceFunction(this.Sequence_DatasetDeviceSynchronization_Proxy_B0DF8310);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { messageOnly };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        #region Sequence_StartFunctionIfPossible_Impl
        private void Sequence_StartFunctionIfPossible_Impl_6625B574(SequenceContext context, string functionIdentifier)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // Outside one specific technical environment name, the function is invoked directly.
            // Inside it, only the ManualConfiguration state allows the call; otherwise the user
            // gets a notice and nothing starts.
            if (GetConfigAttribute("TechnicalEnvironmentName") != "ABB800xA" || this._statemachineContribution.IsModuleInState((int)EPortStatemachine.DynamicState.ManualConfiguration)) goto InvokeFunction;

            MessagingServer.ShowInputDialogRequest(context.RequestIdentifier,
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "UpDownloadCannotBeStartedWrongModuleStateTitle", "6cc832ad-ab14-454c-812c-8ce2859fff31", "Unable to start up/download", "Title of dialog UpDownload cannot be started"),
                new LocalizedStringValue("PrireLin.BaseModules.Strings", "UpDownloadCannotBeStartedWrongModuleState", "521b247a-8522-42e5-8b09-a9c2a9d29590", "Unable to start up/download because DTM is in wrong state", "Dialog UpDownload cannot be started"),
                InputDialogIcon.Information, InputDialogButtons.OK, InputDialogButton.OK);

            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseSuccess(this, context, "ShowInputDialogRequest failed");
            goto Finished;

        InvokeFunction:
            this.FunctionServer.InvokeFunctionRequest(context.RequestIdentifier, new FunctionIdentifier(functionIdentifier), null);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            DbC.AssertResponseType(this, context, typeof(FunctionExecutionClientData.InvokeFunctionResponse));

        Finished:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.SequenceParameters[0] = functionIdentifier;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_StartFunctionIfPossible_Proxy_6625B574(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_StartFunctionIfPossible_Impl_6625B574(context, (string)localParameters[0]);
        }


        private void Sequence_StartFunctionIfPossible(SequenceContext context, string functionIdentifier)
        {

            SequenceFunction function = new SequenceFunction(this.Sequence_StartFunctionIfPossible_Proxy_6625B574);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters = new object[] { functionIdentifier };
            CoRoutine.ExecuteSequence(context, parameters);
        }


        #endregion

        /// <summary>
        /// This function may be called by derived classes when containers are updated by the communication client.
        /// It verifies that the dirty bit is reasonable set in the dataset.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DeviceDataObjectsWritten(object sender, DataObjectsWrittenEventArgs e)
        {
            bool includeInPersistance;
            // ModifiedInDevice is set by the first written object that is persisted: records use
            // RecordIsPersistent, other objects IncludeInPersistence. Once the flag is true, the
            // scan is skipped.
            if (this.Dataset.DatasetState.ModifiedInDevice.Value == false)
            {
                foreach (IDataObjectBase dataObject in e.DataObjects)
                {
                    if (dataObject.IsRecord)
                        includeInPersistance = (dataObject as IRecordDataObjectBase).RecordIsPersistent;
                    else
                        includeInPersistance = dataObject.IncludeInPersistence;

                    if (includeInPersistance)
                    {
                        Log.Info(this, "ModifiedInDevice=true because of data object: " + dataObject.FullQualifiedName);
                        this.Dataset.DatasetState.ModifiedInDevice.Value = true;
                        // This uses the OnlineDeviceModel property, whose precondition requires
                        // the online model to exist.
                        this.OnlineDeviceModel.DatasetState.ModifiedInDevice.Value = true;
                        break;
                    }
                }
            }

            // Resumes a RemoveOnlineDeviceModelPort parked at WaitForWriteOperations. The field is
            // cleared first, so that sequence is resumed only once.
            if (_dataObjectsWrittenCompletedSequence.HasValue)
            {
                int requestId = _dataObjectsWrittenCompletedSequence.Value;
                _dataObjectsWrittenCompletedSequence = null;
                CoRoutine.ContinueSequence(requestId);
            }
        }
        private void OfflineDataset_TreeElementEvent(IAttribute sender, IPublishingReasons reason, object argument)
        {
            // Only value changes of data objects count, and only while the flag is still false.
            if (reason.ValueChanged && sender.IsDataObject && !this.Dataset.DatasetState.OfflineDatasetChangedSinceLastUpDownload.Value)
            {
                IDataObjectBase changedDataObject = (IDataObjectBase)sender;
                // Only persisted device parameters may set the flag, and only if
                // HasOfflineDatasetChangedSinceLastUpDownload agrees.
                if(changedDataObject.IncludeInPersistence && changedDataObject.IsDeviceParameter)
                {
                    if (!this.Dataset.DatasetState.OfflineDatasetChangedSinceLastUpDownload.Value)
                    {                      
                        if (HasOfflineDatasetChangedSinceLastUpDownload(changedDataObject))
                        {
                            this.Dataset.DatasetState.OfflineDatasetChangedSinceLastUpDownload.Value = true;
                            Log.Info(this, "OfflineDatasetChangedSinceLastUpDownload=true because of data object: " + changedDataObject.FullQualifiedName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Function called for each outgoing change to the local dataset of the DTM.
        /// This method allows you to specify which changes to the dataset that justifies an upload (or sync) in the future.
        /// If isDirty in the device is true, the device will be downloaded anyway.
        /// </summary>
        /// <param name="changedDataobject"></param>
        /// <returns></returns>
        protected virtual bool HasOfflineDatasetChangedSinceLastUpDownload(IDataObjectBase changedDataobject)
        {
            // The default treats every such change as relevant.
            return true;
        }

        /// <summary>
        /// Returns the parameters to use for opening the connection to the device.
        /// </summary>
        /// <param name="originalParameters">Any original parameters specified to Open. If null, the actual parameters should be returned.</param>
        /// <returns></returns>
        public virtual DeviceModelCommunicationOpenRequestParameters GetOpenRequestParameters(OpenRequestParameters originalParameters)
        {
            // Only null is accepted. The parameters are built from the online model's context, so
            // an online model must exist.
            DbC.Require(this, originalParameters == null, "Merging open parameters into existing parameters is not supported by this device model");
            return new DeviceModelCommunicationOpenRequestParameters(OnlineDeviceModel.Context);
        }

        /// <summary>
        /// Returns the parameters to use when closing the connection to the device.
        /// </summary>
        /// <remarks>
        /// This method is called on open falures as well as normal close request.
        /// However, the sequence domain is broken at the time of call, so any
        /// sequence initiated from the this function will have an error context which
        /// is unconnected to where the actual error was producesd.
        /// </remarks>
        /// <param name="originalParameters">Any original parameters specified to Close. If null, the actual parameters should be returned.</param>
        /// <returns></returns>
        /// <param name="handle">Handle of the connection being closed.</param>
        public virtual DeviceModelCommunicationCloseRequestParameters GetCloseRequestParameters(CloseRequestParameters originalParameters, ConnectionHandle handle)
        {
            DbC.Require(this, originalParameters == null, "Merging close parameters into existing parameters is not supported by this device model");
            return new DeviceModelCommunicationCloseRequestParameters(OnlineDeviceModel.Context);
        }

        /// <summary>
        /// Overload of GetCloseRequestParameters that exposes OpenRequestParameters
        /// </summary>
        /// <param name="originalOpenParameters"></param>
        /// <param name="handle"></param>
        /// <returns></returns>
        public virtual DeviceModelCommunicationCloseRequestParameters GetCloseRequestParameters(OpenRequestParameters originalOpenParameters, ConnectionHandle handle)
        {
            DbC.Require(this, originalOpenParameters == null, "Merging close parameters into existing parameters is not supported by this device model");
            return new DeviceModelCommunicationCloseRequestParameters(OnlineDeviceModel.Context);
        }

        /// <summary>
        /// Called for each transaction write transaction around CallTransactng.
        /// It allows the DAM to modify transaction content or add additional transactions.
        /// </summary>
        /// <returns></returns>
        /// <param name="transactions">The complete list of transactions about to be executed</param>
        /// <param name="handle">Connection handle</param>
        public virtual TransactionRequestBase[] TransformTransactionRequests(TransactionRequestBase[] transactions, ConnectionHandle handle)
        {
            // The default passes the transactions through unchanged.
            return transactions;
        }

        /// <summary>
        /// Called for each read device parameters request.
        /// It allows the DAM to modify the request content.
        /// </summary>
        /// <returns></returns>
        /// <param name="transactions">The complete list of parameters about to be read</param>
        /// <param name="handle">Connection handle</param>
        public virtual DeviceParameterDescription[] TransformReadDeviceParametersRequest(DeviceParameterDescription[] transactions, ConnectionHandle handle)
        {
            return transactions;
        }

        /// <summary>
        /// Called for each write device parameters request.
        /// It allows the DAM to modify the request content.
        /// </summary>
        /// <returns></returns>
        /// <param name="transactions">The complete list of parameter values about to be written</param>
        /// <param name="handle">Connection handle</param>
        public virtual DeviceParameterValue[] TransformWriteDeviceParametersRequest(DeviceParameterValue[] transactions, ConnectionHandle handle)
        {
            return transactions;
        }

        private void OnlineDeviceModel_TreeElementEvent(IAttribute sender, IPublishingReasons reason, object argument)
        {
            // Every sender is cast to IDataObjectStateWritable. The first value change of an
            // object included in online persistence sets the flag, and later changes are skipped.
            if (!_onlineDeviceModelDirty && reason.ValueChanged && ((IDataObjectStateWritable)sender).IncludeInOnlinePersistence)
            {           
                this._onlineDeviceModelDirty = true;
                Log.Info(this, "OnlineDeviceModelDirty=true because of data object: " + ((IDataObjectName)sender).FullQualifiedName);
            }
        }

        #region Function execution support
        // this is needed because event functions cannot be virtual in c# and we cannot hook
        // up the event with a lambda expression because it is not recognized as a subscriber adding event.
        FunctionExecutionClient.FunctionFinishedEventHandler _functionFinished;
        /// <summary>
        /// A private event with the same compare-and-swap accessors. Sequence_ExecuteFunction adds
        /// a waiter's handler for each call and removes it when resumed.
        /// </summary>
        private event FunctionExecutionClient.FunctionFinishedEventHandler FunctionFinished
        {
            add
            {
                FunctionExecutionClient.FunctionFinishedEventHandler oldValue;
                FunctionExecutionClient.FunctionFinishedEventHandler orgValue;
                do
                {
                    oldValue = _functionFinished;
                    FunctionExecutionClient.FunctionFinishedEventHandler newValue = (FunctionExecutionClient.FunctionFinishedEventHandler)System.Delegate.Combine(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _functionFinished, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
            remove
            {
                FunctionExecutionClient.FunctionFinishedEventHandler oldValue;
                FunctionExecutionClient.FunctionFinishedEventHandler orgValue;
                do
                {
                    oldValue = _functionFinished;
                    FunctionExecutionClient.FunctionFinishedEventHandler newValue = (FunctionExecutionClient.FunctionFinishedEventHandler)System.Delegate.Remove(oldValue, value);
                    orgValue = System.Threading.Interlocked.CompareExchange(ref _functionFinished, newValue, oldValue);
                }
                while (!ReferenceEquals(orgValue, oldValue));
            }
        }

        private void funcClient_FunctionFinished(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            // Every function finished through a function execution client reaches all waiters
            // currently subscribed.
            if (_functionFinished != null)
                _functionFinished(result, functionHandle, functionResult);
        }

        #region Sequence_ExecuteFunction_Impl
        private void Sequence_ExecuteFunction_Impl_7FFDAD60(SequenceContext context, string functionName, FunctionParameters parameters)
        {
            FunctionWaiter waiter = default(FunctionWaiter);
            FunctionIdentifier functionHandle = default(FunctionIdentifier);
            FunctionExecutionClientData.InvokeFunctionResponse result = default(FunctionExecutionClientData.InvokeFunctionResponse);
            FunctionExecutionResultData resultData = default(FunctionExecutionResultData);
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 0)
            {
                resultData = (FunctionExecutionResultData)(context.PopObject());
                result = (FunctionExecutionClientData.InvokeFunctionResponse)(context.PopObject());
                functionHandle = (FunctionIdentifier)(context.PopObject());
                waiter = (FunctionWaiter)(context.PopObject());

            }
            switch (context.ExecutionPosition)
            {
                case 0: goto Label0;
                case 1: goto Label1;
                case 2: goto Label2;
                default: throw new ExecutionFinishedException();
            }

            Label0:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // Requires the function server fetched in InitializeServicesInternal.
            DbC.RequireMemberNotNull(this, _functionServer);

            waiter = new FunctionWaiter();

            functionHandle = new FunctionIdentifier(functionName); // the "execute" functions are made to execute 
            // functions in other DTMs via the Host, therefore we use 
            // FunctionIdentifier here.
            _functionServer.InvokeFunctionRequest(context.RequestIdentifier, functionHandle, parameters);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution1)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label1:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }
            DbC.AssertResponseType(this, context, typeof(FunctionExecutionClientData.InvokeFunctionResponse));
            result = context.ExecutionResult.Result as FunctionExecutionClientData.InvokeFunctionResponse;
            // A failed invoke produces a result with the response code and no output, without
            // waiting.
            if (result.IsSuccessful() == false)
            {
                context.SetSequenceResult(new FunctionExecutionResultData(context.RequestIdentifier, result.ResponseCode, null, null));
                goto Finished;
            }

            // The waiter is subscribed only after the invoke succeeded. WaitRequest receives this
            // request id and the handle from the response.
            FunctionFinished += waiter.FunctionFinished;
            waiter.WaitRequest(context.RequestIdentifier, result.FunctionHandle);
            context.Yield(); if (context.WaitForResponse(SequenceExecution.Position.Execution2)) goto ResumeStateMachine; else context.BreakAfterYield = true;

        Label2:
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { Debugger.Break(); }

            // Unsubscribes first so the waiter does not stay attached, then passes the function's
            // result data on as this sequence's result.
            FunctionFinished -= waiter.FunctionFinished;
            DbC.AssertResponseType(this, context, typeof(FunctionExecutionResultData));
            resultData = context.ExecutionResult.Result as FunctionExecutionResultData;
            DbC.Assert(this, resultData != null, "Did not get function result");
            context.SetSequenceResult(resultData);

        Finished:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Success;
            return;

        ResumeStateMachine:
            context.PushObject(waiter);
            context.PushObject(functionHandle);
            context.PushObject(result);
            context.PushObject(resultData);
            context.SequenceParameters[0] = functionName;
            context.SequenceParameters[1] = parameters;
        }


        /// <param name="context">Sequence context object</param>
        [SequenceImplementationFound()]
        private void Sequence_ExecuteFunction_Proxy_7FFDAD60(SequenceContext context)
        {
            object[] localParameters = context.SequenceParameters;
            Sequence_ExecuteFunction_Impl_7FFDAD60(context, (string)localParameters[0], (FunctionParameters)localParameters[1]);
        }


        /// <summary>
        /// Execute a function and wait for it to finish.
        /// </summary>
        /// <param name="context">Sequence context object</param>
        /// <param name="functionName">The name of the function that should be executed</param>
        /// <param name="parameters">The parameters passed to the function</param>
        public void Sequence_ExecuteFunction(SequenceContext context, string functionName, FunctionParameters parameters)
        {
            // Parameters are packed as name then FunctionParameters, matching the proxy's index
            // order.
            SequenceFunction function = new SequenceFunction(this.Sequence_ExecuteFunction_Proxy_7FFDAD60);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;

            object[] parameters_local = new object[] { functionName, parameters };
            CoRoutine.ExecuteSequence(context, parameters_local);
        }


        #endregion

        #endregion
        #endregion
        #endregion

        #region on port activation/deactivation

        /// <summary>
        /// Called after all ports are activated (and will be called again deactivated)
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnActivatePort(SequenceEventArgs e)
        {
            // Called from the activation sequence with its context; handlers see that context
            // through the event arguments.
            if (_activatePort != null)
                _activatePort(this, e);
        }

        /// <summary>
        /// Called after all ports are deactivated (and will be called again activated)
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDeactivatePort(SequenceEventArgs e)
        {
            if (_deactivatePort != null)
                _deactivatePort(this, e);
        }
        #endregion
    }
}
