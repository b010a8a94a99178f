#region using

using System;
using System.ComponentModel;
using System.Windows.Forms;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;

using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.Design;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

#endregion using

namespace PrireLin.Frameworks.GUIBase.BaseControls
{    
	/// <summary>
    /// ManagedControlContainerBase is the base class for all user control containers 
    /// in the codia framework.
    /// It containes the Aggregation classes for Control Container and Data Support (for Control Managing (Initialize())
    /// and Data Managing (RootDataPath, DataPathValid,..)
	/// </summary>
    [ToolboxItem(false)]
    [Designer(typeof(ScrollableControlAutoSizeDataPathProviderDesigner))]
	public class ManagedControlContainerBase : ContainerUserControl, IManagedControlContainer, IManageableControl, IDataPathProvider, ISupportInitialize, ITooltipProxy, IComponentContainer, IResourceManagerProvider
	{
        public ManagedControlContainerBase()
			: base()
		{
			// Both aggregations are created before InitializeComponent. The data path provider
			// calls back into OnFullDataPathChanged, which forwards to the virtual
			// OnDataPathChanged.
			this.managedControlContainerImpl = new ManagedControlContainer(this);
            this.dataPathProviderImpl = new DataPathProvider(this, new DataPathChangedEventHandler(this.OnFullDataPathChanged));

            this.InitializeComponent();

            // This is set after InitializeComponent and matches the DefaultValue on the
            // AutoSizeDirection override, so the designer does not serialize the default.
            base.AutoSizeDirection = AutoSizeDirection.Vertically;
		}

		#region IDispose Members

		protected override void Dispose(bool disposing)
		{
			// Components created with this container, such as the tooltip proxy, are disposed
			// along with it. They are disposed only on an explicit Dispose, not from a finalizer.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion IDispose Members


		#region ManagedControlContainer Interface

        /// <summary>
        /// Contains the need singletons that will be made available to every other managed component.
        /// </summary>
        private IControlManager controlManager = null;
        /// <summary>
        /// Contains the need singletons that will be made available to every other managed component.
        /// </summary>
        private IInteractionManager interactionManager = null;
        /// <summary>
        /// Contains the need singletons that will be made available to every other managed component.
        /// </summary>
        private IInformationManager informationManager = null;
        /// <summary>
        /// Contains the need singletons that will be made available to every other managed component.
        /// </summary>
        private IResourceManager resourceManager = null;

        /// <summary>
        /// A reference to the <see cref="ControlManager"/> singleton
        /// </summary>
        /// <remarks>The value is null until <see cref="Initialize"/> has been called.</remarks>
        [Browsable(false)]
        protected IControlManager ControlManager
        {
            get
            {
                return this.controlManager;
            }
        }

        /// <summary>
        /// A reference to the <see cref="InteractionManager"/> singleton
        /// </summary>
        /// <remarks>The value is null until <see cref="Initialize"/> has been called.</remarks>
        [Browsable(false)]
        protected IInteractionManager InteractionManager
        {
            get
            {
                return this.interactionManager;
            }
        }

        /// <summary>
        /// A reference to the <see cref="ResourceManager"/> singleton
        /// </summary>
        /// <remarks>The value is null until <see cref="Initialize"/> has been called.</remarks>
        [Browsable(false)]
        public IResourceManager ResourceManager
        {
            get
            {
                return resourceManager;
            }
        }

        /// <summary>
        /// A reference to the <see cref="InformationManager"/> singleton
        /// </summary>
        /// <remarks>The value is null until <see cref="Initialize"/> has been called.</remarks>
        [Browsable(false)]
        protected IInformationManager InformationManager
        {
            get
            {
                return this.informationManager;
            }
        }

        #region ScrollableControl members

        /// <summary>
        /// Gets or sets a value indicating whether a user control automatically resizes to fit it’s contents
        /// </summary>
        /// <value>One of the <see cref="AutoSizeDirection"/> values. The default is Vertically.</value>
        [DefaultValue(AutoSizeDirection.Vertically)]
        [Category("Layout")]
        public override AutoSizeDirection AutoSizeDirection
        {
            get
            {
                return base.AutoSizeDirection;
            }
            set
            {
                base.AutoSizeDirection = value;
            }
        }

        #endregion ScrollableControl members

        /// <summary>
        /// This method will be called within <see cref="Initialize"/> and can be used to initialize specific control state before it will become visible.
        /// </summary>
        protected virtual void OnInitialize()
        { }
        /// <summary>
        /// This method will be called within <see cref="Release"/> and can be used to uninitialize specific control state before it will be removed form the 
        /// user interface.
        /// </summary>
        /// <remarks><b>Do not call this method if you want to uninitialize a managed control container, you have to call <see cref="Release"/>. That
        /// mehthod is responsible for managing the initialization and release.</b></remarks>
        protected virtual void OnRelease()
        { }

        /// <summary>
        /// Called when the full data path has changed at runtime.
        /// </summary>
        /// <param name="newPath">the new full data path</param>
        /// <param name="newPathValid">whether the new full data path is valid</param>
        protected virtual void OnDataPathChanged(DataPath newPath, bool newPathValid)
        { }

        /// <summary>
		/// The aggregation class is used as a base class. 
		/// This function is provided in order to inform about his call.
        /// </summary>
        public void Initialize(IControlManager         controlManager
                             , IInteractionManager     interactionManager
                             , IInformationManager     informationManager
                             , IResourceManager        resourceManager
                             )
        {
            // Every manager must be non-null: the fields, the child containers and the
            // ResourceManagerInitialized handlers all take them as given.
            DbC.RequireParameterNotNull(this, controlManager);
            DbC.RequireParameterNotNull(this, interactionManager);
            DbC.RequireParameterNotNull(this, informationManager);
            DbC.RequireParameterNotNull(this, resourceManager);
            
            // The fields are set before the aggregation is initialized and before the event is
            // raised. Handlers then see IResourceManagerProvider.Initialized as true and can read
            // ResourceManager.
            this.controlManager = controlManager;
            this.resourceManager = resourceManager;
            this.interactionManager = interactionManager;
            this.informationManager = informationManager;

            this.managedControlContainerImpl.Initialize(controlManager, interactionManager, informationManager, resourceManager);

            // Initialize custom events
            EventHandler resInternalizerInit = Events[ManagedControlContainerBase.EventKey_ResourceManagerInitialized] as EventHandler;

            if (resInternalizerInit != null)
                resInternalizerInit(this, EventArgs.Empty);

			// This runs last, so overrides see the managers set and the aggregation already
			// initialized.
			this.OnInitialize();
        }

        /// <summary>
        /// The aggregation class is used as a base class. 
        /// This function is provided in order to inform about his call.
        /// </summary>
        public void Release(ReleaseReason reason)
        {
            // This runs first, while the managers are still set, so overrides can still use them
            // during their own clean-up.
            this.OnRelease();

			this.managedControlContainerImpl.Release(reason);

            // The managers are cleared last. After Release, IResourceManagerProvider.Initialized
            // reports false, and the protected accessors return null until the next Initialize.
            this.controlManager = null;
            this.resourceManager = null;
            this.interactionManager = null;
            this.informationManager = null;
		}

		#endregion ManagedControlContainer Interface


        #region Data Path Support

        #region IDataPathProvider Members

        /// <summary>
        /// FullDataPath and FullDataPathValid derive from this value, so the property grid
        /// refreshes all properties when it changes.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category("Codia Data")]
        public DataPath DataPath
        {
            get
            {
                return this.dataPathProviderImpl.DataPath;
            }
            set
            {
                this.dataPathProviderImpl.DataPath = value;
            }
        }
        /// <summary>
        /// The designer finds this method by name and uses it for the Reset command on DataPath.
        /// </summary>
        private void ResetDataPath()
        {
            this.DataPath = DataPath.Empty;
        }
        /// <summary>
        /// The designer finds this method by name. An empty path is treated as the default and is
        /// not written to designer code.
        /// </summary>
        private bool ShouldSerializeDataPath()
        {
            return this.dataPathProviderImpl.DataPath.Length > 0;
        }

        [Category("Codia Data")]
        [DefaultValue(false)]
        public bool DataPathValid
        {
            get
            {
                return this.dataPathProviderImpl.DataPathValid;
            }
            set
            {
                this.dataPathProviderImpl.DataPathValid = value;
            }
        }

        [Browsable(false)]
        public bool FullDataPathValid
        {
            get
            {
                return this.dataPathProviderImpl.FullDataPathValid;
            }
        }

        [Browsable(false)]
        public DataPath FullDataPath
        {
            get
            {
                return this.dataPathProviderImpl.FullDataPath;
            }
        }

        [Category("Codia Data")]
        [DefaultValue(null)]
        public IDataPathProvider RootPathProvider
        {
            get
            {
                return this.dataPathProviderImpl.RootPathProvider;
            }
            set
            {
                this.dataPathProviderImpl.RootPathProvider = value;
            }
        }

        [Category("Codia Events")]
        public event DataPathChangedEventHandler FullDataPathChanged
        {
            // Handlers are kept by the data path provider, not by this control.
            add
            {
                this.dataPathProviderImpl.FullDataPathChanged += value;
            }
            remove
            {
                this.dataPathProviderImpl.FullDataPathChanged -= value;
            }
        }
        /// <summary>
        /// Overrides of OnDataPathChanged never run at design time, because managers and data are
        /// only present at runtime. Subscribers to FullDataPathChanged are attached to the provider
        /// and are not filtered here.
        /// </summary>
        private void OnFullDataPathChanged(object sender, DataPathChangedEventArgs e)
        {
            if (!this.DesignMode)
            {
                this.OnDataPathChanged(e.DataPath, e.DataPathValid);
            }
        }

        #endregion IDataPathProvider Members

        #region ISupportInitialize Members

        /// <summary>
        /// BeginInit and EndInit are passed to the data path provider so it sees the same
        /// initialization bracket that designer-generated code puts around property assignments.
        /// </summary>
        public virtual void BeginInit()
        {
            this.dataPathProviderImpl.BeginInit();
        }

        public virtual void EndInit()
        {
            this.dataPathProviderImpl.EndInit();
        }

        #endregion ISupportInitialize Members

        #endregion Data Path Support

        #region ITooltipProxy Members
        /// <summary>
        /// The proxy is created in InitializeComponent with the components container and is
        /// disposed through it.
        /// </summary>
        protected AdvancedTooltipProxy tooltipProxy;
        public void InitializeTooltipProxy(ITooltipManager tooltipManager)
        {
            ((AdvancedTooltipBase)this.tooltipProxy).InitializeTooltipProxy(tooltipManager);
        }
        public void ReleaseTooltipProxy()
        {
            ((AdvancedTooltipBase)this.tooltipProxy).ReleaseTooltipProxy();
        }

        #endregion ITooltipProxy Members

        #region IResourceManagerProvider Members

        /// <summary>
        /// A static key shared by all instances. Each instance keeps its own handlers in its Events
        /// list.
        /// </summary>
        private static readonly object EventKey_ResourceManagerInitialized = new object();

        /// <summary>
        /// This is true only between Initialize and Release, because ResourceManager is set and
        /// cleared there.
        /// </summary>
        bool IResourceManagerProvider.Initialized
        {
            get
            {
                return (ResourceManager != null);
            }
        }
        event EventHandler IResourceManagerProvider.Initialize
        {
            add
            {
                Events.AddHandler(ManagedControlContainerBase.EventKey_ResourceManagerInitialized, value);
            }
            remove
            {
                Events.RemoveHandler(ManagedControlContainerBase.EventKey_ResourceManagerInitialized, value);
            } 
        }
        #endregion IResourceManagerProvider Members

        #region IComponentContainer Members
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ComponentCollection Components
        {
            // The components container is created in InitializeComponent, so it is non-null once
            // the constructor has returned.
            get
            {
                return this.components.Components;
            }
        }
        #endregion IComponentContainer Members

        #region private Members
        private IContainer components;
        private ManagedControlContainer managedControlContainerImpl;
        private DataPathProvider dataPathProviderImpl;
        #endregion private Members

        #region Generated code not readable from here

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltipProxy = new PrireLin.Components.GUI.NativeControls.AdvancedTooltip.AdvancedTooltipProxy(this.components);

            this.Name = "ManagedControlContainerBase";
        }
        #endregion Generated code not readable from here
    }
}
