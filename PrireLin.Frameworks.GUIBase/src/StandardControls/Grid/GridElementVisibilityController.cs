/*
 * Shows or hides one grid element based on data subscriptions. The full data path becomes
 * subscription 0, and each non-null additional path, appended to the root provider's full path,
 * becomes the next index. Each update marks its subscription valid or not; Or makes the element
 * visible if any subscription is valid, and And only if all are. The observer runs only while the
 * path is valid, subscriptions exist, the session is initialized and not disabled, and an element
 * is assigned; otherwise the element gets the default visibility. Initialize must run before
 * Release.
 */
using System;
using System.ComponentModel;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Grid;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Infrastructure.DesignByContract;
using Xceed.Grid;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid
{
	public class GridElementVisibilityController : IManagedDataComponent, IManageableControl, IDataPathProvider, ISupportInitialize
	{
		private DataPathProvider dataPathProviderImpl;
		private IInformationManager informationManager;
		private IDataManager dataManager;
		private Observer dataObserver;
		/// <summary>
		/// Sized to the subscription count each time the observer switches on, so every entry
		/// starts false until its first update arrives.
		/// </summary>
		private bool[] subscriptionValid;
		private GridElement assignedGridElement;
		private bool filterInsecureObjects = false;

		public object Tag { get; set; }

		public event CompareSubscriptionValueEventHandler CompareSubscriptionData;

		/// <summary>
		/// The result of the last update, reapplied when an element is assigned or ControlDataPath
		/// is turned on while observing.
		/// </summary>
		private bool visible = true;
		private DataPath[] additionalDataPaths = new DataPath[] { };
		private bool defaultVisibility = true;
		private bool controlDataPath = true;
		private ConjunctionType conjunctionType = ConjunctionType.Or;

		public GridElementVisibilityController()
		{
			this.dataPathProviderImpl = new DataPathProvider(this);
			this.dataPathProviderImpl.FullDataPathChanged += new DataPathChangedEventHandler(DataPathProviderImpl_FullDataPathChanged);
			this.dataObserver = new Observer(this);
			this.dataObserver.Update += new ObserverUpdateEventHandler(DataObserver_Update);
		}

		public GridElementVisibilityController(GridElement assignedGridElement, bool controlDataPath, bool defaultVisibility)
			: this()
		{
			this.defaultVisibility = defaultVisibility;
			this.controlDataPath = controlDataPath;
			this.assignedGridElement = assignedGridElement;
			// The observer is still off here, so the element starts at the default visibility.
			this.SetElementVisibility(this.defaultVisibility);
		}

		public GridElement AssignedGridElement
		{
			get { return this.assignedGridElement; }
			set
			{
				if (value != this.assignedGridElement)
				{
					if (this.assignedGridElement != null)
					{
						// The outgoing element is returned to the default visibility so it is not
						// left hidden by this controller.
						this.SetElementVisibility(this.defaultVisibility);
					}
					this.assignedGridElement = value;
					if (this.assignedGridElement != null)
					{
						if (this.dataObserver.Enabled)
						{
							this.SetElementVisibility(this.visible);
						}
						else
						{
							this.SetElementVisibility(this.defaultVisibility);
						}
					}
					this.UpdateObserverState();
				}
			}
		}

		public bool DefaultVisibility
		{
			get { return this.defaultVisibility; }
			set
			{
				this.defaultVisibility = value;
				// While observing, a new default is not applied now; it takes effect the next time
				// the observer switches off.
				if (!this.dataObserver.Enabled)
				{
					this.SetElementVisibility(this.defaultVisibility);
				}
			}
		}

		public bool ControlDataPath
		{
			get { return this.controlDataPath; }
			set
			{
				if (value != this.controlDataPath)
				{
					this.controlDataPath = value;
					// Turning this off leaves the element's DataPathValid as it is; turning it on
					// reapplies the current visibility so both agree.
					if (this.controlDataPath)
					{
						if (this.dataObserver.Enabled)
						{
							this.SetElementVisibility(this.visible);
						}
						else
						{
							this.SetElementVisibility(this.defaultVisibility);
						}
					}
				}
			}
		}
			
		public DataPath[] AdditionalDataPaths
		{
			get { return this.additionalDataPaths; }
			set
			{
				if (value == null)
				{
					// Null is stored as an empty array. Setting the paths rebuilds the
					// subscriptions as if the full path had changed.
					value = new DataPath[] { };
				}
				this.additionalDataPaths = value;
				this.DataPathProviderImpl_FullDataPathChanged(this,
					new DataPathChangedEventArgs(this.FullDataPath, this.FullDataPathValid));
			}
		}

		public ConjunctionType ConjunctionType
		{
			get { return this.conjunctionType; }
			// A new value takes effect at the next observer update; visibility is not recomputed
			// here.
			set { this.conjunctionType = value; }
		}

		public bool FilterInsecureObjects
		{
			get { return filterInsecureObjects; }
			set { filterInsecureObjects = value; }
		}

		private void DataPathProviderImpl_FullDataPathChanged(object sender, DataPathChangedEventArgs e)
		{
			if (e.DataPathValid)
			{
				// The observer is disabled first so UpdateObserverState reallocates the validity
				// array at the new size. With additional paths {A, null, B}, the subscriptions are
				// 0 for the full path, 1 for root+A and 2 for root+B.
				this.dataObserver.Enabled = false;
				this.SetElementVisibility(this.defaultVisibility);
				this.dataObserver.Clear();
				this.dataObserver.AddSubscription(0, e.DataPath);

				int i = 1;
				DataPath rootDataPath = null;
				if (this.RootPathProvider != null)
				{
					rootDataPath = this.RootPathProvider.FullDataPath;
				}
				if (rootDataPath == null)
				{
					rootDataPath = PrireLin.Frameworks.GUIBase.DataPath.Empty;
				}
				foreach (DataPath dataPath in this.additionalDataPaths)
				{
					// Null entries take no index, so the indices stay below the subscription
					// count that sizes the validity array.
					if (dataPath != null)
					{
						this.dataObserver.AddSubscription(i, rootDataPath.Append(dataPath));
						i++;
					}
				}
			}
			// If the path is invalid, the old subscriptions stay, but the observer is switched off
			// because FullDataPathValid is false.
			this.UpdateObserverState();
		}

		private void InformationManager_SessionStateChanged(object sender, SessionStateChangedEventArgs e)
		{
			this.UpdateObserverState();
		}

		private void UpdateObserverState()
		{
			if (this.FullDataPathValid &&
				this.dataObserver.SubscriptionCount > 0 &&
				this.informationManager != null &&
				(this.informationManager.SessionState & SessionState.IsInitialized) != 0 &&
				(this.informationManager.SessionState & SessionState.IsDisabled) == 0 &&
				assignedGridElement != null)
			{
				if (!this.dataObserver.Enabled)
				{
					// Reallocated only on a switch from off to on, so validity flags survive
					// repeated calls while the observer is already running.
					this.subscriptionValid = new bool[this.dataObserver.SubscriptionCount];
					this.dataObserver.Enabled = true;
				}
			}
			else
			{
				// Any failed condition turns observation off and shows the default visibility.
				this.dataObserver.Enabled = false;
				this.SetElementVisibility(this.defaultVisibility);
			}
		}

		private void DataObserver_Update(object sender, ObserverUpdateEventArgs e)
		{
			DbC.Require(this, sender == this.dataObserver, "Got an update from wrong observer!");

			foreach (SubscriptionData subscriptionData in e.Updates)
			{
				bool valueInsecure;
				if (this.filterInsecureObjects)
				{
					// Only flags implementing IDataObjectFlagsValue can mark a value insecure;
					// other flag types count as secure.
					valueInsecure = (subscriptionData.Flags as PrireLin.DataTypes.IDataObjectFlagsValue)?.IsInsecure == true;
				}
				else
				{
					valueInsecure = false;
				}
				bool valueValid = !subscriptionData.Flags.IsNotApplicable && !valueInsecure;

				if (this.CompareSubscriptionData != null)
				{
					CompareSubscriptionValueEventArgs args = new CompareSubscriptionValueEventArgs(subscriptionData, valueValid);
					this.CompareSubscriptionData(this, args);
					// A handler can override the computed verdict through IsValid, and
					// ClientReference is the subscription index assigned during the rebuild.
					this.subscriptionValid[subscriptionData.ClientReference] = args.IsValid;
				}
				else
				{
					this.subscriptionValid[subscriptionData.ClientReference] = valueValid;
				}
			}

			// Subscriptions without an update yet keep false. For example, with three
			// subscriptions and only index 2 valid, Or shows the element while And hides it.
			if (this.conjunctionType == ConjunctionType.Or)
			{
				this.visible = false;
				foreach (bool valid in this.subscriptionValid)
				{
					this.visible = this.visible || valid;
				}
			}
			else
			{
				this.visible = true;
				foreach (bool valid in this.subscriptionValid)
				{
					this.visible = this.visible && valid;
				}
			}

			this.SetElementVisibility(this.visible);
		}

		private void SetElementVisibility(bool visible)
		{
			if (this.assignedGridElement != null)
			{
				this.assignedGridElement.Visible = visible;
				// A data-path-aware element also has its own data path turned off while hidden,
				// when ControlDataPath is set.
				if (this.controlDataPath &&
					this.assignedGridElement is IDataPathProvider)
				{
					(this.assignedGridElement as IDataPathProvider).DataPathValid = visible;
				}
			}
		}

		#region IManageableControl Members

		public void Initialize(IDataManager dataManager,
			IInteractionManager interactionManager,
			IInformationManager informationManager,
			BrinoLin.Infrastructure.Localization.IResourceManager resourceManager)
		{
			// The observer state is evaluated before the observer is registered with the data
			// manager.
			this.informationManager = informationManager;
			this.informationManager.SessionStateChanged += new SessionStateChangedEventHandler(InformationManager_SessionStateChanged);
			this.UpdateObserverState();

			this.dataManager = dataManager;
			this.dataManager.AddObserver(this.dataObserver);
		}

		public void Release(ReleaseReason reason)
		{
			// Assumes Initialize has run, because the information manager is dereferenced without
			// a check.
			this.informationManager.SessionStateChanged -= new SessionStateChangedEventHandler(InformationManager_SessionStateChanged);
			this.informationManager = null;

			this.dataObserver.Release();
			this.dataManager = null;
		}

		#endregion

		#region IDataPathProvider Members

		[Category("Brinolin Data"), RefreshProperties(RefreshProperties.All)]
		public PrireLin.Frameworks.GUIBase.DataPath DataPath
		{
			get { return this.dataPathProviderImpl.DataPath; }
			set { this.dataPathProviderImpl.DataPath = value; }
		}

		/// <summary>
		/// Together with ShouldSerializeDataPath, this follows the designer pattern: the path is
		/// serialized only when non-empty and is reset to the empty path.
		/// </summary>
		private void ResetDataPath()
		{
			this.DataPath = PrireLin.Frameworks.GUIBase.DataPath.Empty;
		}

		private bool ShouldSerializeDataPath()
		{
			return this.dataPathProviderImpl.DataPath.Length > 0;
		}

		[Category("Brinolin Data"), DefaultValue(false)]
		public bool DataPathValid
		{
			get { return this.dataPathProviderImpl.DataPathValid; }
			set { this.dataPathProviderImpl.DataPathValid = value; }
		}

		[Browsable(false)]
		public bool FullDataPathValid
		{
			get { return this.dataPathProviderImpl.FullDataPathValid; }
		}

		[Browsable(false)]
		public PrireLin.Frameworks.GUIBase.DataPath FullDataPath
		{
			get { return this.dataPathProviderImpl.FullDataPath; }
		}

		[Category("Brinolin Data"), DefaultValue(null)]
		public IDataPathProvider RootPathProvider
		{
			get { return this.dataPathProviderImpl.RootPathProvider; }
			set { this.dataPathProviderImpl.RootPathProvider = value; }
		}

		[Category("Brinolin Events")]
		public event DataPathChangedEventHandler FullDataPathChanged
		{
			add { this.dataPathProviderImpl.FullDataPathChanged += value; }
			remove { this.dataPathProviderImpl.FullDataPathChanged -= value; }
		}

		#endregion

		#region ISupportInitialize Members

		public void BeginInit()
		{
			// Initialization brackets are forwarded to the path provider.
			this.dataPathProviderImpl.BeginInit();
		}

		public void EndInit()
		{
			this.dataPathProviderImpl.EndInit();
		}

		#endregion
	}
}
