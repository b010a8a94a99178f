/*
 * A grouping section that acts as both a data path provider and a data state provider by
 * forwarding its properties and events to helper objects. Its own handler listens to the state
 * helper and, while DataStateVisible is on, shows an image for modified states. That image comes
 * from the resource manager provider. BeginInit and EndInit bracket the path helper's
 * initialization inside the base initialization.
 */
using System;

using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.GUIBase.Design;
using PrireLin.Frameworks.GUIBase.AggregationClasses;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Components.GUI.Xceed.Grid.CellAdapters;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.GUIBase.StandardControls {
	[ToolboxBitmap(typeof(GuiManager), "StandardControls.ParameterSection.bmp"), ToolboxItem(true)]
	[Designer(typeof(ParameterSectionDesigner))]
	public class ParameterSection : GroupingSection, IDataStateProvider, IDataPathProvider {
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// This is static and therefore shared by all instances. It is filled from the runtime type
		/// of the first state seen and then used as the prefix of image keys.
		/// </summary>
		private static Type _dataStateType = null;

		private IResourceManagerProvider resourceManagerProvider;
		private DataPathProvider dataPathProviderImpl;
		private DataStateProvider dataStateProviderImpl;
		private DataStateProviderContainer dataStateProviderContainerImpl;
		
		#region Constructor
		public ParameterSection() {
			// The path helper must exist before InitializeComponent, because that method calls
			// BeginInit and EndInit, and both overrides forward to the path helper. Without it
			// those calls would hit a null field.
			this.dataPathProviderImpl = new DataPathProvider(this);
			InitializeComponent();
			this.dataStateProviderImpl = new DataStateProvider(this);
			// The section subscribes to its own helper so that the shown image follows every state
			// change.
			this.dataStateProviderImpl.DataStateChanged += new DataStateChangedEventHandler(OnDataStateChanged);
			this.dataStateProviderContainerImpl = new DataStateProviderContainer(this, this, false);
		}
		#endregion Constructor

		#region Disposal
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( this.components != null )
					this.components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion Disposal

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// ParameterSection
			// 
			this.Name = "ParameterSection";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region ResourceManagerProvider
		[Category("Codia Data"), DefaultValue(null)]
		public IResourceManagerProvider ResourceManagerProvider {
			get { return this.resourceManagerProvider; }
			set { this.resourceManagerProvider = value; }
		}
		#endregion ResourceManagerProvider

		#region DataStateVisible

		[Category("Codia Settings"), DefaultValue(false)]
		public bool DataStateVisible {
			get { return dataStateProviderContainerImpl.Enabled; }
			// Nothing happens unless the value really changes. Enabling replays the current state,
			// with None as the previous state, so the image appears at once. Disabling clears the
			// image directly, without going through the handler.
			set { if(value != dataStateProviderContainerImpl.Enabled) {
					dataStateProviderContainerImpl.Enabled = value;
					if(dataStateProviderContainerImpl.Enabled)	OnDataStateChanged(this, new DataStateChangedEventArgs(this.DataState, DataState.None));
					else										base.Image = null;
				}
			}
		}

		#region ImageSettings

		/// <summary>
		/// Getter for the image settings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new VirtPictureboxOptions ImageSettings {	get { return base.ImageSettings; }			}

		/// <summary>
		/// Getter/Setter for image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new Bitmap Image { 	get { return base.Image; }		set { base.Image = value; }	}

		#endregion ImageSettings

		/// <summary>
		/// Returns without doing anything when the state is not visible. For a modified state the
		/// image is fetched only if a provider is set and initialized; otherwise the current image
		/// stays. A state that is not modified clears the image. The key is the type name plus the
		/// state, so NotModified gives "DataState.NotModified".
		/// </summary>
		private void OnDataStateChanged(object sender, DataStateChangedEventArgs e) {
			if(DataStateVisible) {
				if(_dataStateType == null) _dataStateType = e.DataState.GetType();
				if(DataStateHelper.IsDataStateModified(e.DataState)) {
					if(this.resourceManagerProvider != null && this.resourceManagerProvider.Initialized) {
							base.SetImage(this.resourceManagerProvider.ResourceManager.GetImage(EnumAttributeExtractor.GetEnumEntryImage(e.DataState)), _dataStateType.Name+"."+e.DataState.ToString());
					}
				} else {
					base.SetImage(null, _dataStateType.Name+"."+e.DataState.ToString());
				}
			}
		}
		#endregion DataStateVisible

		#region DataPath

		#region IDataPathProvider Members
		
		#region DataPath
		[Category("Codia Data"), RefreshProperties(RefreshProperties.All)]
		public PrireLin.Frameworks.GUIBase.DataPath DataPath {
			get { return this.dataPathProviderImpl.DataPath; }
			set { this.dataPathProviderImpl.DataPath = value; }
		}

		/// <summary>
		/// Designer reset counterpart of ShouldSerializeDataPath; it sets the path back to
		/// DataPath.Empty.
		/// </summary>
		private void ResetDataPath() {	DataPath = PrireLin.Frameworks.GUIBase.DataPath.Empty;					}

		/// <summary>
		/// The path is written to designer code only when it is non-empty.
		/// </summary>
		private bool ShouldSerializeDataPath() {	return this.dataPathProviderImpl.DataPath.Length > 0;			}
		#endregion DataPath
		
		#region DataPathValid
		[DefaultValue(false), Category("Codia Data")]
		public bool DataPathValid {
			get { return this.dataPathProviderImpl.DataPathValid; }
			set { this.dataPathProviderImpl.DataPathValid = value; }
		}
		[Browsable(false)]
		public bool FullDataPathValid {			get { return this.dataPathProviderImpl.FullDataPathValid;	}			}
		#endregion DataPathValid

		#region FullDataPath
		[Browsable(false)]
		public DataPath FullDataPath {			get { return this.dataPathProviderImpl.FullDataPath;		}			}
		#endregion FullDataPath

		#region RootPathProvider

		[DefaultValue(null), Category("Codia Data")]
		public IDataPathProvider RootPathProvider {
			get { return this.dataPathProviderImpl.RootPathProvider; }
			set { this.dataPathProviderImpl.RootPathProvider = value; }
		}

		#endregion RootPathProvider

		#region Event FullDataPathChanged
		/// <summary>
		/// Handlers are attached to the path helper itself, so they fire whenever the helper raises
		/// the event.
		/// </summary>
		[Category("Codia Events")]
		public event DataPathChangedEventHandler FullDataPathChanged {
			add { this.dataPathProviderImpl.FullDataPathChanged  += value;	}
			remove { this.dataPathProviderImpl.FullDataPathChanged  -= value; }
		}
		#endregion Event FullPathChanged
		#endregion IDataPathProvider Members
		#endregion DataPath

		#region DataState

		#region Event DataStateChanged
		[Category("Codia Events")]
		public event DataStateChangedEventHandler DataStateChanged {
			add { this.dataStateProviderImpl.DataStateChanged += value; }
			remove { this.dataStateProviderImpl.DataStateChanged -= value; }
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public DataState DataState {			get { return this.dataStateProviderImpl.DataState;         }		}
		/// <summary>
		/// An <c>IDataStateProvider</c> that can override the normal DataState of this Element.
		/// </summary>
		[Category("Codia Data"), DefaultValue(null)]
		public IDataStateProvider StateSummarizer { get { return this.dataStateProviderImpl.StateSummarizer;  }
			set { this.dataStateProviderImpl.StateSummarizer = value; }
		}
		/// <summary>
		/// Registers a state-provider to get part of the responsibility to provide the DataState.
		/// </summary>
		/// <param name="stateProvider"></param>
		public void RegisterStateProvider(IDataStateProvider stateProvider) {
			// Providers are held by the state helper, which combines them into the section's
			// DataState.
			this.dataStateProviderImpl.RegisterStateProvider(stateProvider);
		}
		public void UnregisterStateProvider(IDataStateProvider stateProvider) {
			this.dataStateProviderImpl.UnregisterStateProvider(stateProvider);
		}
		#endregion Event DataStateChanged
		#endregion DataState


		/// <summary>
		/// called at the beginning of the initialization.
		/// independent dependencies will be initialized.
		/// </summary>
		public override void BeginInit() {
			// The base begins first and the path helper second, so that EndInit can undo these
			// steps in reverse order.
			base.BeginInit();
			this.dataPathProviderImpl.BeginInit();
		}

		/// <summary>
		/// called at the end of the initialization.
		/// </summary>
		public override void EndInit() {
			// The path helper finishes before the base, which keeps its initialization nested
			// inside the base initialization.
			this.dataPathProviderImpl.EndInit();
			base.EndInit();
		}

	}
}
