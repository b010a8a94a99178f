/*
 * Provides the same data path, data state and auto-hide template as the unmanaged variant, but
 * gets its resource manager and data manager through IManagedDataComponent.Initialize. It also
 * sets the caption from data: once LabelDataPath is set, an Observer subscribes to FullDataPath
 * with LabelDataPath appended, and every update it receives replaces Label. The subscription is
 * rebuilt whenever either the label path or the full data path changes. Because LabelDataPath and
 * Initialize may arrive in either order, both register the observer with the data manager once the
 * observer and the manager exist. Release releases the observer.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.Design;
using PrireLin.Components.GUI.ShellControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.Design;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	/// <summary>
	///		Stellt ein Grundgerüst zur Implementierung von eigenen Fremdmodul-
	///		Oberflächenelementen bereit. Dieses Grundgerüst kann als Vorlage
	///		für die eigene Implementierung genutzt werden.
	/// </summary>
	[ToolboxItem(true)]
	[Designer(typeof(StandardControlTemplateDesigner))]
	public class StandardControlTemplateManaged : StandardControlBase, IManagedDataComponent, IManageableControl, IDataPathProvider, IDataStateProvider
	{
		/// <summary>
		///		Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		///		Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Designerunterstützung - Ändern Sie mit diesem Codeeditor nicht den
		///	Inhalt der Methode InitializeComponent.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// StandardControlTemplate
			//
			this.Name = "StandardControlTemplate";
			this.Size = new System.Drawing.Size(552, 24);

			this.ResumeLayout(false);

		}
		#endregion

		#region Data Path implementation
		/// <summary>
		/// Null until Initialize runs; LabelDataPath checks it before registering the observer.
		/// </summary>
		private IDataManager dataManager;

		private PrireLin.Frameworks.GUIBase.AggregationClasses.DataPathProvider dataPathProviderImpl;
		#endregion

		#region DataState implementation
		private PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProvider dataStateProviderImpl;

		private PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProviderContainer dataStateProviderContainerImpl;
		#endregion

		#region AutoHide implementation
		private AutoHideImplementation autoHideImpl;
		#endregion

		#region Label implementation
		/// <summary>
		/// Created on the first change of LabelDataPath and kept afterwards; it stays null if the
		/// label path is never set.
		/// </summary>
		private Observer labelObserver;

		/// <summary>
		/// Never null: the LabelDataPath setter turns null into DataPath.Empty.
		/// </summary>
		private	DataPath labelDataPath = DataPath.Empty;
		#endregion

		#region Constructor
		/// <summary>
		///		Erzeugt eine Instanz der Klasse StandardControlTemplateManaged.
		/// </summary>
		public StandardControlTemplateManaged()
		{
			// Dieser Aufruf ist für den Windows.Forms-Designer erforderlich.
			InitializeComponent();

			autoHideImpl = new AutoHideImplementation(this, GetBaseControls());

			this.dataPathProviderImpl = new PrireLin.Frameworks.GUIBase.AggregationClasses.DataPathProvider(this);

			this.dataStateProviderImpl = new PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProvider(this);
			this.dataStateProviderContainerImpl = new PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProviderContainer(this);

			this.dataStateProviderImpl.DataStateChanged            += new PrireLin.Frameworks.GUIBase.DataStateChangedEventHandler(this.DataStateProviderImpl_DataStateChanged);
		}
		#endregion


		#region Properties: LabelDataPath
		[Category("Codia Data")]
		public DataPath LabelDataPath
		{
			get
			{
				return this.labelDataPath;
			}
			set
			{
				// Null is treated as the empty path, so the ShouldSerialize and IsEmpty checks
				// need no null handling.
				if (value == null)
				{
					value = DataPath.Empty;
				}

				// Assigning an equal path leaves the subscription untouched.
				if (value != this.labelDataPath)
				{
					this.labelDataPath = value;

					// The observer and its two event hooks are set up only once, so later path
					// changes do not add duplicate handlers.
					if (this.labelObserver == null)
					{
						this.labelObserver = new Observer(this);

						this.labelObserver.Update += new ObserverUpdateEventHandler(this.labelObserver_Update);
						// The subscription path includes FullDataPath, so a change of the full
						// path must also rebuild the subscription.
						this.dataPathProviderImpl.FullDataPathChanged += new DataPathChangedEventHandler(this.dataPathProviderImpl_FullDataPathChanged);

						// If Initialize has not run yet, registration is left to Initialize.
						if(this.dataManager != null)
						{
							this.dataManager.AddObserver(this.labelObserver);
						}
					}

					// Called on every real change, including the first one that created the
					// observer.
					this.UpdateLabelObserver();
				}
			}
		}

		/// <summary>
		/// Serialised only when a label path is set.
		/// </summary>
		private bool ShouldSerializeLabelDataPath()
		{
			return !this.labelDataPath.IsEmpty;
		}


		/// <summary>
		/// Goes through the property so the subscription is rebuilt as well.
		/// </summary>
		private void ResetLabelDataPath()
		{
			LabelDataPath = DataPath.Empty;
		}
		#endregion

		#region Properties: ParameterStateVisibility
		public override ControlVisibility ParameterStateVisibility
		{
			get
			{
				return base.ParameterStateVisibility;
			}
			set
			{
				base.ParameterStateVisibility = value;
				this.dataStateProviderContainerImpl.Enabled = (base.ParameterStateVisibility == ControlVisibility.Visible);
			}
		}
		#endregion

		#region Properties: AutoHide, AutoHideStaticControls
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Indicates whether the control hides itself when all contained controls are invisible.")]
		public bool AutoHide
		{
			get
			{
				return this.autoHideImpl.Enabled;
			}
			set
			{
				if(value != this.autoHideImpl.Enabled)
				{
					this.autoHideImpl.Enabled = value;
					if(this.autoHideImpl.Enabled == false)
					{
						base.Visible = true;
					}
				}
			}
		}

		
		[Browsable(false)]
		public AutoHideImplementation.ControlCollection AutoHideStaticControls
		{
			get
			{
				return this.autoHideImpl.StaticControls;
			}
		}
		#endregion

		#region Properties: ObserveSubControlsDataState
		[DefaultValue(false)]
		[Category("Codia Settings")]
		public bool ObserveSubControlsDataState
		{
			get
			{
				return this.dataStateProviderContainerImpl.ObserveSubControls;
			}
			set
			{
				this.dataStateProviderContainerImpl.ObserveSubControls = value;
			}
		}
		#endregion

		#region Properties: DefaultUnitSettings
		protected override StandardControlLabelOptions DefaultUnitSettings
		{
			get
			{
				// Keeps font style, alignment, visibility and width from the base defaults and
				// replaces only the text, with an empty fixed text.
				StandardControlLabelOptions unitSettings = base.DefaultUnitSettings;
				return new PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions(LabelText.FixedText,
					                                                        "",
					                                                        unitSettings.FontStyle,
					                                                        unitSettings.Alignment,
					                                                        unitSettings.Visible,
					                                                        unitSettings.Width);
			}
		}
		#endregion

		#region Label implementation
		/// <summary>
		///		Handles updating the label observer subscription when the full
		///		data path changes
		/// </summary>
		private void dataPathProviderImpl_FullDataPathChanged(object sender, DataPathChangedEventArgs e)
		{
			// Keeps the label subscription aligned with the current full data path.
			this.UpdateLabelObserver();
		}


		/// <summary>
		///		Updates the label observer subscription
		/// </summary>
		private void UpdateLabelObserver()
		{
			// Clearing first drops the subscription to the old combined path.
			this.labelObserver.Clear();
			// With an invalid full path or an empty label path no new subscription is added, so
			// the cleared observer delivers nothing more.
			if(this.FullDataPathValid && 
				!this.labelDataPath.IsEmpty)
			{
				// The client reference given here is the one labelObserver_Update checks for; both
				// must stay the same value.
				this.labelObserver.AddSubscription(2486, this.FullDataPath.Append(this.labelDataPath));
				this.labelObserver.Enabled = true;
			}
		}


		/// <summary>
		///		Handles the update events for the observed label data path
		/// </summary>
		private void labelObserver_Update(object sender, ObserverUpdateEventArgs e)
		{
			// Every update in the batch is handled; when several arrive, the last one sets the
			// final label text.
			foreach(BaseSubscriptionService.SubscriptionData potentialUpdate in e.Updates)
			{
				if(potentialUpdate.ClientReference == 2486)
				{
                    // A localized value holds a resource key, which is looked up through
                    // resourceManager, so Initialize must have provided that manager before such
                    // updates arrive; any other value is shown through ToString.
                    if ((potentialUpdate.Value is LocalizedStringValue))
					{
						Label = this.resourceManager.GetString((potentialUpdate.Value as LocalizedStringValue).Value);
					}
					else
					{
						Label = potentialUpdate.Value.ToString();
					}
				}
				else
				{
					// Only the single subscription made in UpdateLabelObserver is expected, so an
					// update with any other reference is reported as a contract failure.
					DbC.Fail(this, "Update with invalid ClientReference received!");
				}
			}
		}
		#endregion

		#region DataState implementation
		private void DataStateProviderImpl_DataStateChanged(object sender, DataStateChangedEventArgs e)
		{
			// Every state change updates the shown state image.
			this.ParameterStateImage = e.DataState;
		}


		/// <summary>
		/// Forwards subscriptions to the DataStateProvider, which raises the event.
		/// </summary>
		[Category("Codia Events")]
		public event PrireLin.Frameworks.GUIBase.DataStateChangedEventHandler DataStateChanged
		{
			add
			{
				this.dataStateProviderImpl.DataStateChanged += value;
			}
			remove
			{
				this.dataStateProviderImpl.DataStateChanged -= value;
			}
		}

		/// <summary>
		/// Hidden from the designer and not serialised; set only at runtime.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrireLin.Frameworks.GUIBase.DataState DataState
		{
			get
			{
				return this.dataStateProviderImpl.DataState;
			}
			set
			{
				this.dataStateProviderImpl.DataState = value;
			}
		}

		[DefaultValue(null)]
		[Category("Codia Data")]
		public PrireLin.Frameworks.GUIBase.IDataStateProvider StateSummarizer
		{
			get
			{
				return this.dataStateProviderImpl.StateSummarizer;
			}
			set
			{
				this.dataStateProviderImpl.StateSummarizer = value;
			}
		}

		/// <summary>
		/// Providers are kept by the DataStateProvider; UnregisterStateProvider removes them.
		/// </summary>
		public void RegisterStateProvider(PrireLin.Frameworks.GUIBase.IDataStateProvider stateProvider)
		{
			this.dataStateProviderImpl.RegisterStateProvider(stateProvider);
		}

		public void UnregisterStateProvider(PrireLin.Frameworks.GUIBase.IDataStateProvider stateProvider)
		{
			this.dataStateProviderImpl.UnregisterStateProvider(stateProvider);
		}
		#endregion

		#region DataPath implementation
		/// <summary>
		/// Changing DataPath also changes FullDataPath, which raises FullDataPathChanged and so
		/// rebuilds the label subscription.
		/// </summary>
		[Category("Codia Data")]
		[RefreshProperties(RefreshProperties.All)]
		public PrireLin.Frameworks.GUIBase.DataPath DataPath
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
		/// Designer Reset method found by name; it assigns the empty path through the property.
		/// </summary>
		private void ResetDataPath()
		{
			this.DataPath = PrireLin.Frameworks.GUIBase.DataPath.Empty;
		}

		/// <summary>
		/// The path is written to designer code only when it is non-empty.
		/// </summary>
		private bool ShouldSerializeDataPath()
		{
			return (this.dataPathProviderImpl.DataPath.Length > 0);
		}


		[DefaultValue(false)]
		[Category("Codia Data")]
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

		/// <summary>
		/// Together with a non-empty LabelDataPath, this value decides whether UpdateLabelObserver
		/// subscribes.
		/// </summary>
		[Browsable(false)]
		public bool FullDataPathValid
		{
			get
			{
				return this.dataPathProviderImpl.FullDataPathValid;
			}
		}


		[Browsable(false)]
		public PrireLin.Frameworks.GUIBase.DataPath FullDataPath
		{
			get
			{
				return this.dataPathProviderImpl.FullDataPath;
			}
		}


		/// <summary>
		/// The root provider contributes to FullDataPath, so changing it can move the label
		/// subscription as well.
		/// </summary>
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
		public event PrireLin.Frameworks.GUIBase.DataPathChangedEventHandler FullDataPathChanged
		{
			add
			{
				this.dataPathProviderImpl.FullDataPathChanged += value;
			}
			remove
			{
				this.dataPathProviderImpl.FullDataPathChanged -= value;
			}
		}
		#endregion

		#region ISupportInitialize members
		public override void BeginInit()
		{
			// The base begins first and the data path provider second; EndInit ends them in
			// reverse order so the provider's initialisation stays inside the base's.
			base.BeginInit();
			this.dataPathProviderImpl.BeginInit();
		}


		public override void EndInit()
		{
			this.dataPathProviderImpl.EndInit();
			base.EndInit();
		}
		#endregion

		#region IManagedDataComponent Members
		/// <summary>
		/// The resource manager is set first, so the label observer, once registered, can resolve
		/// localized values from its first update.
		/// </summary>
		public void Initialize(IDataManager dataManager, IInteractionManager interactionManager, IInformationManager informationManager, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager)
		{
			InitializeResourceManager(resourceManager);

			this.dataManager = dataManager;
			
			// Covers the order in which LabelDataPath was set before Initialize, for example by
			// designer code, and the observer has not yet been registered.
			if(this.labelObserver != null)
			{
				this.dataManager.AddObserver(this.labelObserver);	
			}
		}

		/// <summary>
		/// The reason is not used; only an observer that was created is released.
		/// </summary>
		public void Release(ReleaseReason reason)
		{
			if(this.labelObserver != null)
			{
				this.labelObserver.Release();
			}
		}

		#endregion
	}
}
