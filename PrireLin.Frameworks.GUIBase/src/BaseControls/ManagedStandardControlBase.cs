using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.Design;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
	[Designer(typeof(ScrollableControlAutoSizeDataPathProviderDesigner))]
	[ToolboxItem(false)]
	public class ManagedStandardControlBase : StandardControlBase, IManagedDataControl, IManagedDataComponent, IManageableControl, IDataPathProvider, IDataStateProvider, IInstanceInfo
	{
		// build the constants
		protected const string MsaaDataStateName  = "DataState";
		protected const string MsaaDataSourceName = "DataSource";

		#region << Component Designer generated code >>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}
		#endregion

		#region << Component Designer generated code >>
		private void InitializeComponent()
		{
			// 
			// ManagedStandardControlBase
			// 
			this.Name = "ManagedStandardControlBase";
		}
		#endregion

		// implementation objects (for the interfaces)
		protected IDataManager       dataManager;
		protected IInteractionManager    interactionManager;
		protected IInformationManager    informationManager;

		private DataStateProvider dataStateProviderImpl;

		private DataPathProvider dataPathProviderImpl;

		private DataSource dataSource;

		/// <summary>
		/// The path provider gets OnFullDataPathChanged as its callback, so full path changes reach
		/// this control as well as the subscribers of FullDataPathChanged.
		/// </summary>
		public ManagedStandardControlBase()
		{
			InitializeComponent();

			// some setup for the aggregation classes
			dataPathProviderImpl  = new DataPathProvider(this, new DataPathChangedEventHandler(OnFullDataPathChanged));
			dataStateProviderImpl = new DataStateProvider(this);
		}

		protected DataState DataState_ {
			get { return DataState; }
			set {
				// Both the legacy state image and the aggregated provider are updated, so the
				// image shown and the DataState reported stay in step.
				ParameterStateImage = value;	// Legacy code
				dataStateProviderImpl.DataState = value;
			}
		}

		protected DataSource DataSource_ {
			get { return dataSource; }
			set
			{
				// The setter compares against the public DataSource getter, which returns the same
				// field; assigning an equal value raises no DataSourceChanged event.
				if (value != DataSource) {
					dataSource = value;
					if (DataSourceChanged != null)
						DataSourceChanged(this, new DataSourceChangedEventArgs(this.dataSource));
				}
			}
		}
		
		#region Caption
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UpdateLabelCaption();
		}

		private void UpdateLabelCaption()
		{
			// The placeholder caption is written only in the designer and only while the label
			// text is left at its default, so a caption set by the user is never overwritten.
			if (DesignMode && LabelSettings.Text == LabelText.Automatic)
			{
				string tmpDataPath = DataPath.ToString();
				// A data path that renders as empty falls back to the control's Name, so the
				// designer always shows some caption in braces.
				if (tmpDataPath != null && tmpDataPath != string.Empty)
					Label = "{" + tmpDataPath + "}";
				else
					Label = "{" + Name + "}";
			}
		}
		#endregion

		#region IData* implementation
		protected void OnEditStarted(bool freezeBeforeEdit)
		{
			if (EditStarted != null) EditStarted(this, new EditStartedEventArgs(freezeBeforeEdit));
		}

		// Initialize and Release methods are the final stages in the two-stage
		// control setup and teardown procedures.
		// This methods actually correpond to OnLoad and OnUnload of the Windows
		// Form model.
		protected virtual void OnInitialize() {}
		protected virtual void OnRelease(ReleaseReason reason) {}

		// IDataControl relevant methods
		protected virtual void OnDataPathChanged(DataPath newPath, bool newPathValid) {}

		/// <summary>
		/// The base identifiers come first, then the data state and data source names that
		/// GetAccessibleObject below answers for.
		/// </summary>
		public override void GetAccessibleObjects(StringCollection objectIdentifiers)
		{
			base.GetAccessibleObjects(objectIdentifiers);
			objectIdentifiers.Add(MsaaDataStateName);
			objectIdentifiers.Add(MsaaDataSourceName);
		}

		public override object GetAccessibleObject(string objectIdentifier)
		{
			if (objectIdentifier==MsaaDataStateName)
				return dataStateProviderImpl.DataState.ToString();
			if (objectIdentifier==MsaaDataSourceName)
				return dataSource.ToString();
				
			return base.GetAccessibleObject(objectIdentifier);
		}

		#endregion

		/// <summary>
		/// Gets or sets the control's data path.
		/// </summary>
		/// <value>The data path of the control.</value>
		[ Category("Brinolin Data"),
		  RefreshProperties(RefreshProperties.All)]
		public DataPath DataPath	// not "new" because data paths are not required for all DataControls
		{
			get { return dataPathProviderImpl.DataPath; }
			set {
				dataPathProviderImpl.DataPath = value;
				// Refreshing the caption here keeps the designer placeholder in step when the path
				// is edited after load.
				UpdateLabelCaption();
			}
		}

		#region Serialization methods
		void ResetDataPath() {
			DataPath = DataPath.Empty;
		}

		bool ShouldSerializeDataPath() {
			// The data path is written to designer code only when it is non-empty; ResetDataPath
			// restores DataPath.Empty, matching this rule.
			return (dataPathProviderImpl.DataPath.Length > 0);
		}
		#endregion

		/// <summary>
		/// Gets or sets whether the data path, if there is one, is valid
		/// </summary>
		/// <value>Whether the data path is valid.</value>
		[ Category("Brinolin Data"),
		  DefaultValue(false)
		]
		public bool DataPathValid
		{
			get { return dataPathProviderImpl.DataPathValid; }
			set { dataPathProviderImpl.DataPathValid = value; }
		}

		// DataPath methods
		[ Browsable(false) ]
		public bool FullDataPathValid
		{
			get { return dataPathProviderImpl.FullDataPathValid; }
		}

		[ Browsable(false) ]
		public DataPath FullDataPath
		{
			get { return dataPathProviderImpl.FullDataPath; }
		}

		[ Category("Brinolin Data"),
		  DefaultValue(null)
		]
		public IDataPathProvider RootPathProvider
		{
			get { return dataPathProviderImpl.RootPathProvider; }
			set { dataPathProviderImpl.RootPathProvider = value; }
		}

		[Category("Brinolin Events")]
		public event DataPathChangedEventHandler FullDataPathChanged
		{
			add { dataPathProviderImpl.FullDataPathChanged += value; }
			remove { dataPathProviderImpl.FullDataPathChanged -= value; }
		}

		private void OnFullDataPathChanged(object sender, DataPathChangedEventArgs e)
		{
			// Data path changes are relayed to OnDataPathChanged only at run time; in the
			// designer, derived controls never see them.
			if (!DesignMode)
				OnDataPathChanged(e.DataPath, e.DataPathValid);
		}
		
		#region DataPathProvider method implementation (pass through)
		public override void BeginInit()
		{
			base.BeginInit();
			// Base initialization starts first and the path provider's starts second; EndInit
			// below closes them in reverse order, so the path provider finishes while the base is
			// still in its init phase.
			dataPathProviderImpl.BeginInit();
		}

		public override void EndInit()
		{
			dataPathProviderImpl.EndInit();
			base.EndInit();
		}
		#endregion

		#region IDataStateProvider implementation
		/// <summary>
		/// Occurs when the data state changes.
		/// </summary>
		/// <seealso cref="PrireLin.Frameworks.GUIBase.DataStateChangedEventHandler"></seealso>
		[Category("Brinolin Events")]
		public event DataStateChangedEventHandler DataStateChanged
		{
			add		{ dataStateProviderImpl.DataStateChanged += value; }
			remove	{ dataStateProviderImpl.DataStateChanged -= value; }
		}

		[ Browsable(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public DataState DataState
		{
			get { return dataStateProviderImpl.DataState; }
		}

		[ Category("Brinolin Data"),
		  DefaultValue(null)
		]
		public IDataStateProvider StateSummarizer
		{
			get { return dataStateProviderImpl.StateSummarizer; }
			set { dataStateProviderImpl.StateSummarizer = value; }
		}

		public void RegisterStateProvider(IDataStateProvider stateProvider)
		{
			dataStateProviderImpl.RegisterStateProvider(stateProvider);
		}

		public void UnregisterStateProvider(IDataStateProvider stateProvider)
		{
			dataStateProviderImpl.UnregisterStateProvider(stateProvider);
		}
		#endregion

		#region IManagedDataComponent members

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void Initialize(IDataManager dataManager, IInteractionManager interactionManager, IInformationManager informationManager,
			                   IResourceManager resourceManager)
		{
			// All four managers are checked before any field is assigned, so a failed check leaves
			// the control without a partial set of managers.
			DbC.RequireParameterNotNull(this, dataManager);
			DbC.RequireParameterNotNull(this, interactionManager);
			DbC.RequireParameterNotNull(this, informationManager);
			DbC.RequireParameterNotNull(this, resourceManager);

			this.dataManager = dataManager;
			this.interactionManager     = interactionManager;
			this.informationManager     = informationManager;
			InitializeResourceManager(resourceManager);

			// OnInitialize runs last, so overrides can rely on every manager and the resource
			// manager being set.
			OnInitialize();
		}
		
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void Release(ReleaseReason reason)
		{
			// Release only forwards to OnRelease; the managers handed to Initialize stay assigned.
			OnRelease(reason);
		}
		#endregion

		#region IManagedDataControl members
		/// <summary>
		/// Occurs when an edit has started. Will not necessarily not occur if action is taken 
		/// that changes the row (such as freezing), but will if the data in the row changes.
		/// </summary>
		[Browsable(false)]
		public event EditStartedEventHandler EditStarted;

		/// <summary>
		/// Occurs when the data source changes.
		/// </summary>
		[Browsable(false)]
		public event DataSourceChangedEventHandler DataSourceChanged;

		/// <summary>
		/// Gets the data source.
		/// </summary>
		/// <value>The data source.</value>
		[Browsable(false)]
		public DataSource DataSource
		{
			get { return dataSource; }
		}

		#endregion

		#region IInstanceInfo Members

		/// <summary>
		/// The instance is identified by its data path text, which is the same value the designer
		/// caption is built from.
		/// </summary>
		public string InstanceName()
		{
			return DataPath.ToString();
		}

		public string ContextInfo()
		{
			return String.Empty;
		}

		#endregion
	}
}
