/*
 * Serves as a template control that adds data path, data state, auto-hide and resource-manager
 * support to StandardControlBase. It does not implement these features itself: the constructor
 * creates aggregation helpers, passes this control to each, and the public properties, methods and
 * events forward to them. A data state change reported by the DataStateProvider is shown through
 * ParameterStateImage. The resource manager is taken from an IResourceManagerProvider, either at
 * once or when the provider signals initialisation. BeginInit and EndInit nest the data path
 * provider's initialisation inside the base class's.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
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
	public class StandardControlTemplate : StandardControlBase, IDataPathProvider, IDataStateProvider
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

		#region Resource manager implementation
		/// <summary>
		/// Kept so the deferred Initialize handler can read the manager and detach itself from the
		/// same provider.
		/// </summary>
		private IResourceManagerProvider resourceManagerProvider;
		#endregion

		#region Data Path implementation
		/// <summary>
		/// Holds DataPath, RootPathProvider and the derived FullDataPath; every data path member
		/// below forwards to it.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.AggregationClasses.DataPathProvider dataPathProviderImpl;
		#endregion

		#region DataState implementation
		/// <summary>
		/// Holds this control's own data state and its registered state providers.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProvider dataStateProviderImpl;

		/// <summary>
		/// Its Enabled flag follows ParameterStateVisibility, and its ObserveSubControls flag is
		/// exposed as ObserveSubControlsDataState.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProviderContainer dataStateProviderContainerImpl;
		#endregion

		#region AutoHide implementation
		private AutoHideImplementation autoHideImpl;
		#endregion

		/// <summary>
		///		Erzeugt eine Instanz der Klasse StandardControlTemplate.
		/// </summary>
		public StandardControlTemplate()
		{
			// Dieser Aufruf ist für den Windows.Forms-Designer erforderlich.
			InitializeComponent();

			// Created after InitializeComponent so that GetBaseControls returns controls that
			// already exist.
			autoHideImpl = new AutoHideImplementation(this, GetBaseControls());

			this.dataPathProviderImpl = new PrireLin.Frameworks.GUIBase.AggregationClasses.DataPathProvider(this);

			this.dataStateProviderImpl = new PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProvider(this);
			this.dataStateProviderContainerImpl = new PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProviderContainer(this);

			// Routes every state change into ParameterStateImage, so the shown state image follows
			// the provider.
			this.dataStateProviderImpl.DataStateChanged            += new PrireLin.Frameworks.GUIBase.DataStateChangedEventHandler(this.DataStateProviderImpl_DataStateChanged);
		}


		#region Properties: ResourceManagerProvider
		/// <summary>
		/// The provider is also editable in the designer through the Codia Data category.
		/// </summary>
		[Category("Codia Data"), DefaultValue(null)]
		public IResourceManagerProvider ResourceManagerProvider
		{
			get
			{
				return this.resourceManagerProvider;
			}
			set
			{
				// Setting null only clears the stored reference; the resource manager already
				// taken over stays in place.
				this.resourceManagerProvider = value;
				if(this.resourceManagerProvider == null)
				{
					return;
				}
				// An initialised provider hands over its manager at once; otherwise the handover
				// waits for the provider's Initialize event.
				if(this.resourceManagerProvider.Initialized)
				{
					this.resourceManager = this.resourceManagerProvider.ResourceManager;
				}
				else
				{
					this.resourceManagerProvider.Initialize += new EventHandler(this.ResourceManagerProvider_Initialize);
				}
			}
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
				// The container is enabled from the value the base property holds after
				// assignment, so it follows whatever the base class kept.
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
				// Only a real change is applied, so repeated assignments of the same value have no
				// effect.
				if(value != this.autoHideImpl.Enabled)
				{
					this.autoHideImpl.Enabled = value;
					if(this.autoHideImpl.Enabled == false)
					{
						// Turning auto-hide off makes the control visible again, so it does not
						// stay hidden by an earlier auto-hide.
						base.Visible = true;
					}
				}
			}
		}

		
		/// <summary>
		/// Controls listed here are passed to the auto-hide helper as its static controls.
		/// </summary>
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
				// When true, the container also takes the data state of the sub-controls into
				// account.
				return this.dataStateProviderContainerImpl.ObserveSubControls;
			}
			set
			{
				this.dataStateProviderContainerImpl.ObserveSubControls = value;
			}
		}
		#endregion

		#region Properties: DefaultLabelSettings, DefaultUnitSettings
		protected override CaptionLabelOptions DefaultLabelSettings
		{
			get
			{
				// The base defaults are kept except that the caption becomes an empty fixed text.
				CaptionLabelOptions labelSettings = base.DefaultLabelSettings;

				labelSettings.Text = LabelText.FixedText;
				labelSettings.FixedText = "";
				return labelSettings;
			}
		}


		protected override StandardControlLabelOptions DefaultUnitSettings
		{
			get
			{
				// A new options object is built with an empty fixed text, taking font style,
				// alignment, visibility and width over from the base defaults.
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

		#region Resource manager provider implementation
		/// <summary>
		///		Takes over the resource manager when the resource manager provider is initialized
		/// </summary>
		private void ResourceManagerProvider_Initialize(object sender, EventArgs e)
		{
			// The handler detaches itself after the first call; removing works with a new delegate
			// because delegates to the same target and method compare equal.
			this.resourceManager = this.resourceManagerProvider.ResourceManager;
			this.resourceManagerProvider.Initialize -= new EventHandler(this.ResourceManagerProvider_Initialize);
		}
		#endregion

		#region DataState implementation
		private void DataStateProviderImpl_DataStateChanged(object sender, DataStateChangedEventArgs e)
		{
			// Runs for every state change, including changes that come from registered providers.
			this.ParameterStateImage = e.DataState;
		}


		/// <summary>
		/// Subscribers attach directly to the DataStateProvider's event, so they see the same
		/// notifications as the handler above.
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
		/// Hidden from designer serialization, so the state exists only at runtime.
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

		/// <summary>
		/// Passed to the DataStateProvider unchanged.
		/// </summary>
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
		/// Adds a provider whose state the DataStateProvider takes into account;
		/// UnregisterStateProvider removes it again.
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
		/// RefreshProperties.All makes the designer re-read the other properties after DataPath
		/// changes, so values such as FullDataPath are shown current.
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
		/// Found by name through the designer's Reset pattern; resetting assigns DataPath.Empty
		/// through the property, so the provider sees the change.
		/// </summary>
		private void ResetDataPath()
		{
			this.DataPath = PrireLin.Frameworks.GUIBase.DataPath.Empty;
		}

		/// <summary>
		/// The path is written to designer code only when it has at least one element.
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
		/// Read-only; the validity of the full path is determined inside the DataPathProvider.
		/// </summary>
		[Browsable(false)]
		public bool FullDataPathValid
		{
			get
			{
				return this.dataPathProviderImpl.FullDataPathValid;
			}
		}


		/// <summary>
		/// Read-only; the full path is computed by the DataPathProvider from DataPath and
		/// RootPathProvider.
		/// </summary>
		[Browsable(false)]
		public PrireLin.Frameworks.GUIBase.DataPath FullDataPath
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

		/// <summary>
		/// Subscribers attach to the DataPathProvider's event, so it is raised whenever that
		/// provider reports a new full path.
		/// </summary>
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
			// The base begins initialisation first and the data path provider second; EndInit
			// undoes this in reverse order.
			base.BeginInit();
			this.dataPathProviderImpl.BeginInit();
		}


		public override void EndInit()
		{
			// The data path provider ends initialisation before the base does, so its work is
			// finished when the base finishes.
			this.dataPathProviderImpl.EndInit();
			base.EndInit();
		}
		#endregion
	}
}
