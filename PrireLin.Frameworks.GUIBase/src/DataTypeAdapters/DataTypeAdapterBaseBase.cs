/*
 * Base for data type adapters that connect a managed data control to the framework's managers.
 * Path and state handling go to a DataPathProvider and a DataStateProvider created in the
 * constructor, which report either to an owner provider or to this instance itself. Initialize
 * stores the four managers and then calls OnInitialize. Release calls OnRelease before clearing
 * them, so overrides can use the managers in both hooks. Events are kept in an EventHandlerList
 * keyed by static objects and raised through the protected virtual On methods.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Infrastructure.Helper;
using System.Drawing;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
    public abstract class DataTypeAdapterBaseBase : IManagedDataControl
    {
        /// <summary>
        /// Static keys shared by all instances; each instance's EventHandlerList stores its own
        /// handlers under them, so one key object serves every adapter.
        /// </summary>
        private static readonly object Event_Initialized = new object();
        private static readonly object Event_EditStarted = new object();
        private static readonly object Event_DataSourceChanged = new object();
        private static readonly object Event_Released = new object();

        /// <summary>
        /// Null until Initialize and again after Release; derived classes must check them or use
        /// them only between those two calls.
        /// </summary>
        protected IDataManager dataManager;
        protected IInteractionManager interactionManager;
        protected IInformationManager informationManager;
        protected IResourceManager resourceManager;

        /// <summary>
        /// Both helpers are created once in the constructor and never replaced, so the forwarding
        /// members below dereference them without a null check.
        /// </summary>
        private DataStateProvider dataStateProviderImpl;
        private DataPathProvider dataPathProviderImpl;

        /// <summary>
        /// Changed only through the protected DataSource setter, which raises DataSourceChanged.
        /// </summary>
        private DataSource dataSource;

        /// <summary>
        /// Passing null for both owners makes this instance its own path and state provider.
        /// </summary>
        public DataTypeAdapterBaseBase()
            : this(null, null)
        {

        }

        /// <summary>
        /// Field initializers run before any constructor body, whatever their position, so events
        /// can be subscribed from the constructor onward.
        /// </summary>
        private EventHandlerList events = new EventHandlerList();

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeAdapterBaseBase"/> class.
        /// </summary>
        /// <param name="ownerDataPathProvider">The owner data path provider. If null, this instance will also serve as a DataPath provider.</param>
        /// <param name="ownerDataStateProvider">The owner data state provider. If null, this instance will also serve as a data state provider.</param>
        public DataTypeAdapterBaseBase(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
        {
            // The path provider gets the private OnFullDataPathChanged as its callback, which
            // turns path changes into calls of the virtual overload that subclasses override.
            this.dataPathProviderImpl = new DataPathProvider(ownerDataPathProvider ?? this, new DataPathChangedEventHandler(OnFullDataPathChanged));
            this.dataStateProviderImpl = new DataStateProvider(ownerDataStateProvider ?? this);
        }

        /// <summary>
        /// Gets the events.
        /// </summary>
        /// <value>The events.</value>
        protected EventHandlerList Events
        {
            get { return this.events; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Bitmap DataStateImage
        {
            get
            {
                // Before Initialize or after Release there is no resource manager, so no image is
                // returned; otherwise the image named by the current DataState enum entry's
                // attribute is looked up.
                if (resourceManager != null)
                {
                    return resourceManager.GetImage(EnumAttributeExtractor.GetEnumEntryImage(this.DataState));
                }

                return null;
            }
        }

        /// <summary>
        /// Initializes the DataTypeAdapter. This method is called in the control init phase.
        /// </summary>
        /// <param name="dataManager">The data manager.</param>
        /// <param name="interactionManager">The interaction manager.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Initialize(IDataManager dataManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
        {
            // Design by Contract - Validate method parameters
            DbC.RequireParameterNotNull(this, dataManager);
            // All four managers are validated before any of them is stored.
            DbC.RequireParameterNotNull(this, interactionManager);
            DbC.RequireParameterNotNull(this, informationManager);
            DbC.RequireParameterNotNull(this, resourceManager);

            this.dataManager = dataManager;
            this.interactionManager = interactionManager;
            this.informationManager = informationManager;
            this.resourceManager = resourceManager;

            // Called last so that overrides of OnInitialize already see all four managers.
            this.OnInitialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Release(ReleaseReason reason)
        {
            // Runs before the managers are cleared so OnRelease overrides can still use them;
            // afterwards DataStateImage returns null.
            this.OnRelease(reason);

            this.dataManager = null;
            this.interactionManager = null;
            this.informationManager = null;
            this.resourceManager = null;
        }

        /// <summary>
        /// Occurs when an [edit operation is beginned].
        /// </summary>
        public event EditStartedEventHandler EditStarted
        {
            add { this.events.AddHandler(Event_EditStarted, value); }
            remove { this.events.RemoveHandler(Event_EditStarted, value); }
        }

        /// <summary>
        /// Occurs when the control's data source has changed.
        /// </summary>
        public event DataSourceChangedEventHandler DataSourceChanged
        {
            add { this.events.AddHandler(Event_DataSourceChanged, value); }
            remove { this.events.RemoveHandler(Event_DataSourceChanged, value); }
        }

        /// <summary>
        /// Gets the data source of the control.
        /// </summary>
        /// <value>The data source of the control.</value>
        public DataSource DataSource
        {
            get
            {
                return this.dataSource;
            }

            protected set
            {
                // Only a changed value is stored and reported; assigning the current source again
                // raises nothing.
                if (value != this.dataSource)
                {
                    this.dataSource = value;
                    this.OnDataSourceChanged(this.dataSource);
                }
            }
        }

        #region IDataPathProvider Implementation

        [RefreshProperties(RefreshProperties.All)]
        public DataPath DataPath
        {
            get { return dataPathProviderImpl.DataPath; }
            set { dataPathProviderImpl.DataPath = value; }
        }

        /// <summary>
        /// ResetDataPath and ShouldSerializeDataPath follow the Windows Forms designer naming
        /// pattern for DataPath: reset sets DataPath.Empty, and the path is written to designer
        /// code only when its Length is above zero.
        /// </summary>
        private void ResetDataPath()
        {
            this.DataPath = DataPath.Empty;
        }

        private bool ShouldSerializeDataPath()
        {
            return dataPathProviderImpl.DataPath.Length > 0;
        }

        [DefaultValue(false)]
        public bool DataPathValid
        {
            get { return dataPathProviderImpl.DataPathValid; }
            set { dataPathProviderImpl.DataPathValid = value; }
        }

        [Browsable(false)]
        public bool FullDataPathValid
        {
            get { return dataPathProviderImpl.FullDataPathValid; }
        }

        [Browsable(false)]
        public DataPath FullDataPath
        {
            get { return dataPathProviderImpl.FullDataPath; }
        }

        [DefaultValue(null)]
        public IDataPathProvider RootPathProvider
        {
            get { return dataPathProviderImpl.RootPathProvider; }
            set { dataPathProviderImpl.RootPathProvider = value; }
        }

        public event DataPathChangedEventHandler FullDataPathChanged
        {
            add { dataPathProviderImpl.FullDataPathChanged += value; }
            remove { dataPathProviderImpl.FullDataPathChanged -= value; }
        }

        #endregion

        #region IDataStateProvider Implementation

        public event DataStateChangedEventHandler DataStateChanged
        {
            add { dataStateProviderImpl.DataStateChanged += value; }
            remove { dataStateProviderImpl.DataStateChanged -= value; }
        }

        [Browsable(false)]
        public DataState DataState
        {
            get { return dataStateProviderImpl.DataState; }
            // Only subclasses set the state; the value lives in the state provider, whose
            // DataStateChanged event is the one exposed above.
            protected set { dataStateProviderImpl.DataState = value; }
        }

        [DefaultValue(null)]
        public IDataStateProvider StateSummarizer
        {
            get { return dataStateProviderImpl.StateSummarizer; }
            set { dataStateProviderImpl.StateSummarizer = value; }
        }

        public void RegisterStateProvider(IDataStateProvider stateProvider)
        {
            // Registration goes to the state provider; this class keeps no list of its own.
            dataStateProviderImpl.RegisterStateProvider(stateProvider);
        }

        public void UnregisterStateProvider(IDataStateProvider stateProvider)
        {
            dataStateProviderImpl.UnregisterStateProvider(stateProvider);
        }

        #endregion

        #region ISupportInitialize Implementation

        public virtual void BeginInit()
        {
            // Only the path provider takes part in the initialization bracket; the state provider
            // is not told about BeginInit or EndInit.
            this.dataPathProviderImpl.BeginInit();
        }

        public virtual void EndInit()
        {
            this.dataPathProviderImpl.EndInit();
        }

        #endregion

        protected virtual void OnEditStarted(bool freezeBeforeEdit)
        {
            // Handlers are fetched from the list by key; with no subscriber the lookup yields null
            // and nothing is raised.
            EditStartedEventHandler _handler = Events[Event_EditStarted] as EditStartedEventHandler; if (_handler != null) _handler(this, new EditStartedEventArgs(freezeBeforeEdit));
        }

        protected virtual void OnInitialize()
        {
            // Looked up under Event_Initialized, using the same key-based pattern as the other
            // raising methods.
            EventHandler _handler = Events[Event_Initialized] as EventHandler; if (_handler != null) _handler(this, EventArgs.Empty);
        }

        private void OnFullDataPathChanged(object sender, DataPathChangedEventArgs e)
        {
            // Unpacks the event arguments into the virtual overload so subclasses get the new path
            // and validity directly.
            this.OnFullDataPathChanged(e.DataPath, e.DataPathValid);
        }

        /// <summary>
        /// Empty by default; override to react when the combined path or its validity changes.
        /// </summary>
        protected virtual void OnFullDataPathChanged(DataPath newPath, bool newPathValid)
        {

        }

        protected virtual void OnDataSourceChanged(DataSource dataSource)
        {
            DataSourceChangedEventHandler _handler = Events[Event_DataSourceChanged] as DataSourceChangedEventHandler; if (_handler != null) _handler(this, new DataSourceChangedEventArgs(dataSource));
        }

        protected virtual void OnRelease(ReleaseReason reason)
        {
            // Receives the reason passed to Release, while the managers are still set.
            ReleaseEventHandler _handler = Events[Event_Released] as ReleaseEventHandler; if (_handler != null) _handler(this, new ReleaseEventArgs(reason));
        }



        /// <summary>
        /// By default no accessible objects are exposed: the collection is left untouched and
        /// lookups return null.
        /// </summary>
        public virtual void GetAccessibleObjects(StringCollection objectIdentifiers)
        {
        }

        public virtual object GetAccessibleObject(string objectIdentifier)
        {
            return null;
        }
    }
}
