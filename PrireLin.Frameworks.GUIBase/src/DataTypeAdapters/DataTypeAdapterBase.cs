using System;
using System.Windows.Forms;
using System.ComponentModel;


using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
    /// <summary>
    /// This class is the base for all GUI DateTypeAdapter components in CoDIA 3.0
    /// </summary>
    public abstract class DataTypeAdapterBase : DataTypeAdapterBaseBase
    {
        #region Declarations and Delegates
        /// <summary>
        /// An event key for wrapping the event 'StateChanged'
        /// </summary>
        private static readonly object Event_StateChanged = new object();
        /// <summary>
        /// An event key for wrapping the event 'Resetted'
        /// </summary>
        private static readonly object Event_Reseted = new object();
        /// <summary>
        /// An event key for wrapping the event 'EditTooltip'
        /// </summary>
        private static readonly object Event_ObtainEditTooltipLocation = new object();
        /// <summary>
        /// An event key for wrapping the event 'ValueChanged'
        /// </summary>
        private static readonly object Event_ValueChanged = new object();
        /// <summary>
        /// An event key for wrapping the event 'ValueUpdated'
        /// </summary>
        private static readonly object Event_ValueUpdated = new object();
        /// <summary>
        /// An event key for wrapping the event 'LabelChanged'
        /// </summary>
        private static readonly object Event_LabelChanged = new object();
        /// <summary>
        /// An event key for wrapping the event 'UnitChanged'
        /// </summary>
        private static readonly object Event_UnitChanged = new object();
        /// <summary>
        /// An event key for wrapping the event 'HelpChanged'
        /// </summary>
        private static readonly object Event_HelpChanged = new object();
        /// <summary>
        /// An event key for wrapping the event 'OutOfRangeHelpChanged'
        /// </summary>
        private static readonly object Event_OutOfRangeHelpChanged = new object();

        // This describes the SubscriptionClientKey and corresponding DataPath of each data item need for this DataTypeAdapter.
        // The data itself ('Value') contains no path ment the default data path 'Value' should not be changed.'

        /// <summary>
        /// The (subpath) data path to read the 'Label'-variable from the DataAccess
        /// </summary>
        private static readonly DataPath LabelDefaultDataPath = new DataPath("Label");

        /// <summary>
        /// The (subpath) data path to read the 'Unit'-variable from the DataAccess
        /// </summary>
        private static readonly DataPath UnitDefaultDataPath = new DataPath("Unit");

        /// <summary>
        /// The (subpath) data path to read the 'Help'-variable from the DataAccess
        /// </summary>
        private static readonly DataPath HelpDefaultDataPath = new DataPath("Help");

        /// <summary>
        /// The (subpath) data path to read the 'OutOfRangeHelp'-variable from the DataAccess
        /// </summary>
        private static readonly DataPath OutOfRangeHelpDefaultDataPath = new DataPath("ErrorHelp");

        private DataPath labelDataPath;
        private DataPath unitDataPath;
        private DataPath helpDataPath;
        private DataPath outOfRangeHelpDataPath;
        private string label;
        private string unit;
        private string help;
        private string outOfRangeHelp;

        /// <summary>
        /// The observer for the value and the parameter attributes.
        /// </summary>
        protected Observer parameterObserver;

        /// <summary>
        /// The state of the parameter control.
        /// </summary>
        protected AggregationClasses.ParameterStateImplementation parameterState;

        /// <summary>
        /// Events collected during an update cycle, invoked after the cycle.
        /// </summary>
        private event EventHandler updateEvents;

        /// <summary>
        /// Guards ResetControlInternal against re-entry, since OnReseted handlers may trigger
        /// further resets; CoreValueChanged also ignores changes made while a reset runs.
        /// </summary>
        private bool resetInProgress;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeAdapterBase"/> class
        /// without a user command.
        /// </summary>
        public DataTypeAdapterBase()
            : this(null, null)
        {
        }

        /// <summary>
        /// Starts as true so that value changes raised by a derived class before the first observer
        /// update are queued as update events instead of being treated as user edits in
        /// CoreValueChanged.
        /// </summary>
        private bool updateInProgress = true;
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeAdapterBase"/>-class
        /// </summary>
        /// <param name="ownerDataPathProvider">The owner data path provider.</param>
        /// <param name="ownerDataStateProvider">The owner data state provider.</param>
        public DataTypeAdapterBase(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
            : base(ownerDataPathProvider, ownerDataStateProvider)
        {
            parameterObserver = new Observer(this);
            parameterObserver.Update += ObserverValueChangedInternal;
            parameterState = new AggregationClasses.ParameterStateImplementation(this);
            parameterState.ParameterControl = AggregationClasses.ParameterControlType.None;
            parameterState.DataStateChanged += ParameterDataStateChanged;
            parameterState.DataSourceChanged += ParameterDataSourceChanged;
            parameterState.ParameterStateChanged += ParameterStateChanged;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the control type.
        /// </summary>
        /// <value>The control type.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AggregationClasses.ParameterControlType ControlType
        {
            get { return parameterState.ParameterControl; }
            set
            {
                if (value != parameterState.ParameterControl)
                {
                    parameterState.ParameterControl = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the label data path.
        /// </summary>
        /// <value>The label data path.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataPath LabelDataPath
        {
            get { return (labelDataPath == null) ? LabelDefaultDataPath : labelDataPath; }
            set
            {
                // Assigning null over a set path counts as a change and makes the getter fall back
                // to the default sub-path; the subscriptions are then rebuilt with the current
                // full path.
                if ((labelDataPath == null && value != null) || (labelDataPath != null && !labelDataPath.Equals(value)))
                {
                    labelDataPath = value;
                    OnFullDataPathChanged(FullDataPath, FullDataPathValid);
                }
            }
        }

        /// <summary>
        /// Gets or sets the unit data path.
        /// </summary>
        /// <value>The unit data path.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataPath UnitDataPath
        {
            get { return (unitDataPath == null) ? UnitDefaultDataPath : unitDataPath; }
            set
            {
                if ((unitDataPath == null && value != null) || (unitDataPath != null && !unitDataPath.Equals(value)))
                {
                    unitDataPath = value;
                    OnFullDataPathChanged(FullDataPath, FullDataPathValid);
                }
            }
        }

        /// <summary>
        /// Gets or sets the help data path.
        /// </summary>
        /// <value>The help data path.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataPath HelpDataPath
        {
            get { return (helpDataPath == null) ? HelpDefaultDataPath : helpDataPath; }
            set
            {
                if ((helpDataPath == null && value != null) || (helpDataPath != null && !helpDataPath.Equals(value)))
                {
                    helpDataPath = value;
                    OnFullDataPathChanged(FullDataPath, FullDataPathValid);
                }
            }
        }

        /// <summary>
        /// Gets or sets the out of range help data path.
        /// </summary>
        /// <value>The out of range help data path.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataPath OutOfRangeHelpDataPath
        {
            get { return (outOfRangeHelpDataPath == null) ? OutOfRangeHelpDefaultDataPath : outOfRangeHelpDataPath; }
            set
            {
                if ((outOfRangeHelpDataPath == null && value != null) || (outOfRangeHelpDataPath != null && !outOfRangeHelpDataPath.Equals(value)))
                {
                    outOfRangeHelpDataPath = value;
                    OnFullDataPathChanged(FullDataPath, FullDataPathValid);
                }
            }
        }


        /// <summary>
        /// Gets the label string
        /// </summary>
        /// <value>The label.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Label
        {
            get { return label; }

            protected set
            {
                if (value != label)
                {
                    label = value;
                    OnLabelChanged();
                }
            }
        }

        /// <summary>
        /// Gets the unit string.
        /// </summary>
        /// <value>The unit.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Unit
        {
            get { return unit; }

            protected set
            {
                if (value != unit)
                {
                    unit = value;
                    OnUnitChanged();
                }
            }
        }

        /// <summary>
        /// Gets the help string.
        /// </summary>
        /// <value>The help.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Help
        {
            get { return help; }

            protected set
            {
                if (value != help)
                {
                    help = value;
                    OnHelpChanged();
                }
            }
        }


        /// <summary>
        /// Gets the out of range help string.
        /// </summary>
        /// <value>The out of range help.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string OutOfRangeHelp
        {
            get { return outOfRangeHelp; }

            protected set
            {
                if (value != outOfRangeHelp)
                {
                    outOfRangeHelp = value;
                    OnOutOfRangeHelpChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the data state preset.
        /// </summary>
        /// <value>The data state preset.</value>
        [DefaultValue(DataStatePreset.Automatic)]
        public DataStatePreset DataStatePreset
        {
            get { return parameterState.DataStatePreset; }
            set { parameterState.DataStatePreset = value; }
        }

        /// <summary>
        /// Gets or sets the data source preset.
        /// </summary>
        /// <value>The data source preset.</value>
        [DefaultValue(DataSourcePreset.Automatic)]
        public DataSourcePreset DataSourcePreset
        {
            get { return parameterState.DataSourcePreset; }
            set { parameterState.DataSourcePreset = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [validation enabled].
        /// </summary>
        /// <value><c>true</c> if [validation enabled]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        protected bool ValidationEnabled
        {
            get { return parameterState.ValidationEnabled; }
            set { parameterState.ValidationEnabled = value; }
        }

        /// <summary>
        /// Will trat all readonly controls as diabled, if the readonly flag is set in the connected datapath.
        /// </summary>
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Codia Settings")]
        public bool TreatReadonlyAsDisabled
        {
            get { return parameterState.TreatReadonlyAsDisabled; }
            set { parameterState.TreatReadonlyAsDisabled = value; }
        }

        /// <summary>
        /// Gets a value indicating whether [parameter visible].
        /// </summary>
        /// <value><c>true</c> if [parameter visible]; otherwise, <c>false</c>.</value>
        // This operation controls just the visibility of the whole dynamic parameter control set!
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ParameterVisible
        {
            get { return parameterState.IsVisible; }
        }

        /// <summary>
        /// Gets a value indicating whether [parameter enabled].
        /// </summary>
        /// <value><c>true</c> if [parameter enabled]; otherwise, <c>false</c>.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ParameterEnabled
        {
            get { return parameterState.IsEnabled; }
        }

        /// <summary>
        /// Gets a value indicating whether [parameter read only].
        /// </summary>
        /// <value><c>true</c> if [parameter read only]; otherwise, <c>false</c>.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ParameterReadOnly
        {
            get { return parameterState.IsReadOnly; }
        }

        /// <summary>
        ///  Gets or sets a value indicating whether or not the parameters are activated.
        ///  If not activated, the parameters state are internally set to inactive  no matter what the values of Visible and enabled are!
        /// If activated, the visible and enabled parameters determine what to do.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BooleanSetting.Unchanged)]
        public BooleanSetting ActivatedPreset
        {
            get { return parameterState.ActivatedPreset; }
            set { parameterState.ActivatedPreset = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DataTypeAdapterBase"/> is visible.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BooleanSetting.Unchanged)]
        public BooleanSetting VisiblePreset
        {
            get { return parameterState.VisiblePreset; }
            set { parameterState.VisiblePreset = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DataTypeAdapterBase"/> is enabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BooleanSetting.Unchanged)]
        public BooleanSetting EnabledPreset
        {
            get { return parameterState.EnabledPreset; }
            set { parameterState.EnabledPreset = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BooleanSetting.Unchanged)]
        public BooleanSetting ReadOnlyPreset
        {
            get { return parameterState.ReadOnlyPreset; }
            set { parameterState.ReadOnlyPreset = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether an icon is shown for dynamic parameters.
        /// </summary>
        /// <value><c>true</c> if the icon is shown; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public bool ShowIconForDynamicParameters
        {
            get { return parameterState.ShowIconForDynamicParameters; }
            set { parameterState.ShowIconForDynamicParameters = value; }
        }


        /// <summary>
        /// Set 'MultideviceParameter = false' for single device & multidevice parameters. Set 'true' if only the multidevice parameter is seen from outside.
        /// </summary>
        /// <value><c>true</c> if [MultideviceParameter]; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        public bool VirtualDeviceParameter
        {
            get { return parameterState.VirtualDeviceParameter; }
            set { parameterState.VirtualDeviceParameter = value; }
        }

        #endregion

        #region Events
        /// <summary>
        /// Occurs when the value of the parameter control is changed.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                Events.AddHandler(Event_ValueChanged, value);
            }
            remove
            {
                Events.RemoveHandler(Event_ValueChanged, value);
            }
        }

        /// <summary>
        /// Occurs when a value update for the parameter control has been received.
        /// </summary>
        public event EventHandler ValueUpdated
        {
            add
            {
                Events.AddHandler(Event_ValueUpdated, value);
            }
            remove
            {
                Events.RemoveHandler(Event_ValueUpdated, value);
            }
        }

        /// <summary>
        /// Gets or sets the observer error event.
        /// </summary>
        public event ObserverErrorEventHandler ObserverError
        {
            add { parameterObserver.Error += value; }
            remove { parameterObserver.Error -= value; }
        }

        /// <summary>
        /// Occurs when the control has reset itself.
        /// </summary>
        public event EventHandler Reseted
        {
            add
            {
                Events.AddHandler(Event_Reseted, value);
            }
            remove
            {
                Events.RemoveHandler(Event_Reseted, value);
            }
        }

        /// <summary>
        /// Occurs when the control state has changed.
        /// </summary>
        public event ControlStateChangedEventHandler StateChanged
        {
            add
            {
                Events.AddHandler(Event_StateChanged, value);
            }
            remove
            {
                Events.RemoveHandler(Event_StateChanged, value);
            }
        }

        /// <summary>
        /// Occurs when the owner needs the optimal location for the edit tooltip.
        /// </summary>
        public event AdvancedTooltip.TooltipLocationEventHandler ObtainEditTooltipLocation
        {
            add
            {
                Events.AddHandler(Event_ObtainEditTooltipLocation, value);
            }
            remove
            {
                Events.RemoveHandler(Event_ObtainEditTooltipLocation, value);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Label" /> property changes.
        /// </summary>
        public event EventHandler LabelChanged
        {
            add
            {
                Events.AddHandler(Event_LabelChanged, value);
            }
            remove
            {
                Events.RemoveHandler(Event_LabelChanged, value);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Unit" /> property changes.
        /// </summary>
        public event EventHandler UnitChanged
        {
            add
            {
                Events.AddHandler(Event_UnitChanged, value);
            }
            remove
            {
                Events.RemoveHandler(Event_UnitChanged, value);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Help" /> property changes.
        /// </summary>
        public event EventHandler HelpChanged
        {
            add
            {
                Events.AddHandler(Event_HelpChanged, value);
            }
            remove
            {
                Events.RemoveHandler(Event_HelpChanged, value);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="OutOfRangeHelp" /> property changes.
        /// </summary>
        public event EventHandler OutOfRangeHelpChanged
        {
            add
            {
                Events.AddHandler(Event_OutOfRangeHelpChanged, value);
            }
            remove
            {
                Events.RemoveHandler(Event_OutOfRangeHelpChanged, value);
            }
        }
        #endregion

        #region Initializing & Releasing
        /// <summary>
        /// The derived class has to start the initialization work by calling the base class's
        /// OnInitialize method before any other work is done.
        /// The method initializes the framework. This is adviseable for most derived classes
        /// to reduce complexity. An special exception are derived classes that need to set something
        /// like ExternalControl which need to be set before the framework gets initialized.
        /// </summary>
        override protected void OnInitialize()
        {
            base.OnInitialize();

            // ControlType must be set by the derived class before initialisation; None is the
            // value given in the constructor.
            DbC.Assert(this, (parameterState.ParameterControl != AggregationClasses.ParameterControlType.None),
              "ControlType not set by owner!");

            dataManager.AddObserver(parameterObserver);
            parameterState.InformationManager = informationManager;

            // Apply and Revert are subscribed only in block mode, and OnRelease checks the same
            // mode when unsubscribing, so the input mode must not change between the two.
            if (informationManager.InputMode == InputMode.BlockMode)
            {
                informationManager.Apply += Apply;
                informationManager.Revert += Revert;
            }
        }

        /// <summary>
        /// Called when the container is released.
        /// </summary>
        override protected void OnRelease(ReleaseReason reason)
        {
            // An edit still open at release is ended first, so it is either written or refreshed
            // before the observer is released.
            if (parameterState.IsCurrentlyModified)
            {
                this.EditDone();
            }

            if (informationManager.InputMode == InputMode.BlockMode)
            {
                informationManager.Apply -= Apply;
                informationManager.Revert -= Revert;
            }

            // Reset runs before the observer is released so that derived classes can still clear
            // their content while the subscriptions exist.
            ResetControlInternal();
            parameterObserver.Release();
            parameterState.InformationManager = null;

            base.OnRelease(reason);
        }

        /// <summary>
        /// Called if the full data path changes. The full data path can either refer to the
        /// device related or owner related data path. If the path is set directly, the path is
        /// device related. If the full data path is derived from the owner data path, this
        /// method is also called thus providing a new path.
        /// </summary>
        /// <param name="newPath">The new full data path.</param>
        /// <param name="newPathValid">Determines whether the new data path is valid or not.</param>
        override protected void OnFullDataPathChanged(DataPath newPath, bool newPathValid)
        {
            if (newPathValid)
            {
                // The observer is disabled and cleared before the subscriptions are rebuilt so
                // that no update for the old path reaches the control; UpdateObserverState
                // re-enables it only when the path is valid and the control is activated.
                parameterObserver.Enabled = false;
                parameterObserver.Clear();

                // The subscription keys are negative, apparently to stay clear of keys added by
                // derived classes in AddObserver; the value key is int.MinValue + 1 and the
                // attribute keys follow it.
                ResetControlInternal();

                // this is the subscription for the value of the parameter control; the subscription
                // client key is therefore negative
                parameterObserver.AddSubscription(-2147483647, newPath);

                // subscriptions for miscellaneous information data (aka parameter attributes)
                parameterObserver.AddSubscription(-2147483646, newPath.Append(LabelDataPath));
                parameterObserver.AddSubscription(-2147483645, newPath.Append(UnitDataPath));
                parameterObserver.AddSubscription(-2147483644, newPath.Append(HelpDataPath));
                parameterObserver.AddSubscription(-2147483643, newPath.Append(OutOfRangeHelpDataPath));

                AddObserver(parameterObserver);
            }

            // Runs also for an invalid path, which disables the observer and resets the control.
            UpdateObserverState();
        }

        /// <summary>
        /// Raised when [data state changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        virtual protected void ParameterDataStateChanged(object sender, DataStateChangedEventArgs e)
        {
            this.DataState = e.DataState;
        }

        /// <summary>
        /// Raised when [data source changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        virtual protected void ParameterDataSourceChanged(object sender, DataSourceChangedEventArgs e)
        {
            this.DataSource = e.DataSource;
        }

        /// <summary>
        /// Raised when [parameter state changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void ParameterStateChanged(object sender, ParameterStateChangedEventArgs e)
        {
            UpdateObserverState();

            OnStateChanged(e.Visible, e.Enabled, e.ReadOnly);
        }

        /// <summary>
        /// Apply is register in the <see cref="IInformationManager"/> and for that reason fired when global Apply is pressed in Block-mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Apply(object sender, CancelEventArgs e)
        {
            DbC.Require(this, (informationManager.InputMode == InputMode.BlockMode), "Error in program sequence. 'Apply' shall be raised only, when InputMode is set to BlockMode!");

            // For Value changed in Blockmode
            if (parameterState.IsCurrentlyModified)
            {
                // Apply is cancelled when this parameter is invalid, which keeps a global apply
                // from writing any invalid value.
                if (!parameterState.IsValid)
                {
                    e.Cancel = true;
                    DbC.Fail(this, "It shall not be possible to apply data when at least one paramater in GUI is invalid! But this happened now???");
                    return;
                }

                this.WriteValue(true);
            }
        }

        /// <summary>
        /// Revert is register in the <see cref="IInformationManager"/> and for that reason fired when global Revert is pressed in Block-mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Revert(object sender, CancelEventArgs e)
        {
            DbC.Require(this, (informationManager.InputMode == InputMode.BlockMode), "Error in program sequence. 'Revert' shall be raised only, when InputMode is set to BlockMode!");

            // For Value changed in Blockmode
            if (parameterState.IsCurrentlyModified)
            {
                //readback og values
                parameterState.IsCurrentlyModified = false;
                parameterObserver.Refresh();
            }

            HideAllTooltips(false);
        }

        #endregion

        #region Value Changes

        /// <summary>
        /// Occurs when an observer detects a value change.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments.</param>
        private void ObserverValueChangedInternal(object sender,
          ObserverUpdateEventArgs e)
        {
            DbC.Require(this, sender == parameterObserver,
              "Got an update from wrong observer!");

            // update is started, we handle all updates in one sweep
            updateInProgress = true;
            ObserverUpdateStarted(e.Updates.Length);

            // validation parameter (i.e. the parameters that are needed for model validation) changed
            bool suspectedChangeInParameterValidater = false;
            BaseSubscriptionService.SubscriptionData valueData = null;

            // process the updates
            foreach (BaseSubscriptionService.SubscriptionData update in e.Updates)
            {
                // we have to distinguish value updates, update cycle atomics, and information attributes
                if (update.ClientReference == -2147483647)
                {
                    // value update; derived class provides the value and change information
                    valueData = update;
                }
                else
                {
                    // other update (i.e. update cycle atomic or information attribute)
                    // derived class provides the relevant data; we consume only update cycle atomics
                    bool validationParameterChanged;
                    // Non-value updates go to the derived class first; only updates it does not
                    // consume are matched against the attribute keys below.
                    bool consumed = ObserverValueChanged(update, out validationParameterChanged);
                    suspectedChangeInParameterValidater |= validationParameterChanged;

                    if (!consumed)
                    {
                        // not update cycle atomic; might be information attribute
                        int attrKey = update.ClientReference;

                        // Keys -2147483646 to -2147483643 match the label, unit, help and
                        // out-of-range help subscriptions added in OnFullDataPathChanged; the
                        // value is a resource key that is looked up in resourceManager.
                        if (attrKey == -2147483646)
                        {
                            // label
                            this.Label = resourceManager.GetString(((LocalizedStringValue)update.Value).Value);
                        }
                        else if (attrKey == -2147483645)
                        {
                            // unit
                            this.Unit = resourceManager.GetString(((LocalizedStringValue)update.Value).Value);
                        }
                        else if (attrKey == -2147483644)
                        {
                            // help
                            this.Help = resourceManager.GetString(((LocalizedStringValue)update.Value).Value);
                        }
                        else if (attrKey == -2147483643)
                        {
                            // out of range help
                            this.OutOfRangeHelp = resourceManager.GetString(((LocalizedStringValue)update.Value).Value);
                        }
                    }
                }
            }

            // handle value update
            if (valueData != null)
            {
                // if we detect our value update read-through after writing, then
                // we do not update our reference value or the parameter control,
                // but update UI
                if (!parameterState.IsCurrentlyModified)
                {
                    // The first update after a reset must carry the value-changed flag; otherwise
                    // the control would initialise without a value.
                    if (!parameterState.IsInitialized && !valueData.ValueChanged)
                    {
                        // for necessary serverside data flow there shall always be a serverside datamodel informationchange,
                        // which sends at least a message with value and flags if the clientside is initialized, 
                        // because the initial value is provided with the full data flow of value, flags & DataModelChange.
                        // Either the configuration from os_int_had or the developed configuration from clientside sets the
                        // minimum data flow configuration.
                        DbC.Fail(this, "Received initial update without value changed flag on value object!");
                    }

                    // The flags are staged first and applied only after the derived class has
                    // taken the value, so WasInitialized still reflects the state before this
                    // update when deciding whether to raise ValueChanged.
                    parameterState.SetFutureFlags(AggregationClasses.ParameterStateImplementation.UserFlags.DataTypeCompliant |
                      AggregationClasses.ParameterStateImplementation.UserFlags.Initialized, valueData.Flags as IDataObjectFlagsValue);
                    // This overwrites the flag gathered from the attribute updates in the loop, so
                    // only the derived class's answer for the value update decides re-validation.
                    ObserverValueChanged(valueData, out suspectedChangeInParameterValidater);

                    // Notice to specialized DataTypeAdapter that the update cycle has changed the value! There is no posibility to change the value from GUI in the meantime!
                    if (!parameterState.WasInitialized)
                        this.OnValueChanged();
                    parameterState.ApplyFutureFlags();
                }
                else if (!parameterState.ValidationEnabled && parameterState.IsDataTypeCompliant && (valueData.FlagsChanged || !valueData.ValueChanged))
                {
                    // if we detect our value update read-through after writing and have no explicit validation,
                    // then update the flags value
                    IDataObjectFlagsValue flags = valueData.Flags as IDataObjectFlagsValue;
                    parameterState.DataObjectFlags = flags;
                    UpdateTooltips();
                }

                // ValueUpdated is queued rather than raised, so handlers see the state after the
                // whole update cycle has finished.
                AddUpdateEvent(Events[Event_ValueUpdated] as EventHandler);
            }
            else if (!parameterState.IsInitialized)
            {
                DbC.Fail(this, "Received initial update without value object!");
            }

            // check validity and datatype compliance if user is editing area
            if (parameterState.IsCurrentlyModified &&
              parameterState.ValidationEnabled && suspectedChangeInParameterValidater)
            {
                // value needs re-validation
                ValidateContentInternal();
            }

            // update phase is completed
            ObserverUpdatesProcessed();

            // in any case, we consider the update complete
            updateInProgress = false;

            // now invoke events
            if (updateEvents != null)
            {
                // Each handler is removed after it runs, so every queued event fires once per
                // cycle; a handler that throws leaves itself and the rest queued for the next
                // cycle.
                foreach (Delegate handlerElement in updateEvents.GetInvocationList())
                {
                    EventHandler handler = (EventHandler)handlerElement;
                    handler(this, EventArgs.Empty);
                    this.updateEvents -= handler;
                }
            }

            ObserverUpdateCompleted();
        }

        /// <summary>
        /// Adds the update event.
        /// </summary>
        /// <param name="handler">The handler.</param>
        private void AddUpdateEvent(EventHandler handler)
        {
            // Queued events are kept unique, so ValueChanged raised several times in one cycle
            // reaches its subscribers once.
            if (handler != null)
            {
                bool isRegistered = false;

                if (updateEvents != null)
                {
                    foreach (Delegate handlerElement in updateEvents.GetInvocationList())
                    {
                        EventHandler h = (EventHandler)handlerElement;

                        if (handler == h)
                        {
                            isRegistered = true;
                            break;
                        }
                    }
                }

                if (!isRegistered)
                {
                    updateEvents += handler;
                }
            }
        }

        /// <summary>
        /// Resets the control.
        /// </summary>
        private void ResetControlInternal()
        {
            // OnReseted runs first so derived classes clear their content; the queued update
            // events are dropped afterwards, as they belong to the data that was just discarded.
            if (!resetInProgress)
            {
                resetInProgress = true;

                // notify specialized classes
                OnReseted();

                resetInProgress = false;

                // discard the pending update events
                if (updateEvents != null)
                {
                    foreach (Delegate handlerElement in updateEvents.GetInvocationList())
                    {
                        EventHandler handler = (EventHandler)handlerElement;
                        this.updateEvents -= handler;
                    }
                }

                // Resetting the state clears initialisation, so the next observer update is
                // treated as an initial one.
                parameterState.Reset();
                HideAllTooltips(false);
            }
        }

        /// <summary>
        /// Validates the content internal.
        /// </summary>
        protected void ValidateContentInternal()
        {
            // Check if the value needs revalidation and is in the right dataTyp range
            // Devides the Tests into Valid and Data compliant, because the input has to be dataTypeCompliant to have a valid state!
            bool isValid, isDataTypeCompliant;
            this.ValidateContent(out isValid, out isDataTypeCompliant);

            // A value that is not data-type compliant must also be reported invalid.
            DbC.Assert(this, ((isDataTypeCompliant == true) || (isValid == false)), "If a value is not DataTypeCompliant it can NOT be Valid and vice versa!");
            parameterState.IsDataTypeCompliant = isDataTypeCompliant;
            // Without validation enabled, IsValid follows only the data-type compliance of the
            // value.
            if (parameterState.ValidationEnabled)
            {
                parameterState.IsValid = isValid;
                UpdateTooltips();
            }
            else
            {
                // Devides the Tests into Valid and Data compliant, because the input has to be dataTypeCompliant to have a valid state!
                if (!parameterState.IsDataTypeCompliant)
                {
                    parameterState.IsValid = false;
                    UpdateTooltips();
                }
                else if (!parameterState.IsValid)
                {
                    parameterState.IsValid = true;
                    HideAllTooltips(false);
                    UpdateTooltips();
                }
            }
        }

        private void WriteValue(bool resetCurrentlyModified)
        {
            DbC.RequireMemberNotNull(this, dataManager);

            // Subscription -2147483647 is the one added for the value itself in
            // OnFullDataPathChanged, so this resolves the data path the value is written back to.
            DataPath path = parameterObserver[-2147483647].DataPath;

            CoDIAValue value = GetCurrentValue();
            if (value != null)
            {
                // The write happens only when the derived class delivers a value; with the base
                // GetCurrentValue returning null, nothing is written and IsCurrentlyModified stays
                // as it was.
                dataManager.Write(0, path, value, null);

                // Block-mode writes from CoreValueChanged pass false, so the control stays marked
                // as modified until the global Apply or EditDone clears it.
                if (resetCurrentlyModified)
                {
                    parameterState.IsCurrentlyModified = false;
                }
            }
        }

        /// <summary>
        /// Updates the state of the observer. Called in various occasions, when the observer
        /// state might need an update (e.g., when data path has changed, the control is activated,
        /// and so on).
        /// </summary>
        private void UpdateObserverState()
        {
            // The observer is enabled only with a valid path, at least one subscription and an
            // activated parameter; in every other case the control is reset so stale content is
            // not shown.
            if (FullDataPathValid && parameterObserver.SubscriptionCount > 0 && parameterState.IsActivated)
            {
                parameterObserver.Enabled = true;
            }
            else
            {
                parameterObserver.Enabled = false;
                ResetControlInternal();
            }
        }


        /// <summary>
        /// Controls stuff after a direct value  changed
        /// </summary>
        protected void CoreValueChanged()
        {
            // Changes made during an observer update cycle or a reset come from the device model,
            // not from the user, so they skip edit tracking, validation and writing, and only
            // raise ValueChanged.
            if (!this.updateInProgress && !this.resetInProgress)
            {
                // read-only controls may not be changed by user
                DbC.Assert(this, parameterState.ParameterControl != AggregationClasses.ParameterControlType.ReadOnly,
                  "Read-only controls may only be updated during update cycle from device model!");

                // case: user started to edit
                if (!parameterState.IsCurrentlyModified)
                {
                    // OnEditStarted is called only on the first change of an edit session; later
                    // keystrokes while IsCurrentlyModified is set skip it.
                    if (!parameterState.IsModified)
                    {
                        base.OnEditStarted(parameterState.FreezeBeforeWrite);

                        if (parameterState.FreezeBeforeWrite && parameterState.ValidationEnabled)
                        {
                            parameterState.IsModified = true;
                        }
                    }
                }
                parameterState.IsCurrentlyModified = true;

                //Rember the last state
                bool oldIsDataTypeCompliant = parameterState.IsDataTypeCompliant;
                // A value that is not data-type compliant counts as invalid whatever IsValid says,
                // so both flags are combined before and after validation.
                bool oldIsValid = parameterState.IsDataTypeCompliant && parameterState.IsValid;

                // Check if the value needs revalidation and is in the right dataTyp range
                //Determent "IsValid" and "IsDataTypeCompliant";
                this.ValidateContentInternal();

                //Rember the new state
                bool newIsDataTypeCompliant = parameterState.IsDataTypeCompliant;
                bool newIsValid = parameterState.IsDataTypeCompliant && parameterState.IsValid;

                // In block mode, compliant values are pushed to the data model on every change; in
                // direct mode the write waits for Enter in EditKeyDown.
                if (parameterState.IsDataTypeCompliant && informationManager.InputMode == InputMode.BlockMode)
                {
                    // Without validation every compliant change is written; with validation only
                    // the transition from invalid to valid triggers a write.
                    if (!parameterState.ValidationEnabled)
                    {
                        // Write the value immediately, even when we know, that it may be marked as invalid by the datamodel,
                        // if validation is not used, then the writeback will be pass nicely.
                        this.WriteValue(false);
                        // if value was changed by by the validation in  ValueChanged back to servervalue
                        if (!oldIsDataTypeCompliant)
                            if (newIsDataTypeCompliant)
                                parameterObserver.Refresh();
                    }
                    else if (!oldIsValid && newIsValid)
                    {
                        this.WriteValue(false);
                    }
                }
            }
            // Raised in every case: queued as an update event during an update cycle, raised at
            // once otherwise.
            OnValueChanged();
        }

        private AdvancedTooltip.TooltipTemplate tooltipApplyValue;
        private AdvancedTooltip.TooltipTemplate tooltipInvalidValue;
        private AdvancedTooltip.TooltipTemplate tooltipInvalidValueOutOfRange;

        private AdvancedTooltip.TooltipTemplate CreateInvalidValueTooltip()
        {
            AdvancedTooltip.TooltipTemplate template = new AdvancedTooltip.TooltipTemplate();

            template = new Components.GUI.NativeControls.AdvancedTooltip.TooltipTemplate();
            template.Icon = resourceManager.GetImage("PrireLin.CommonImages", "IconStyle.Warning" , "2e068c75-c5ff-4574-8de1-a39561272143");

            // !Claim the focus can lead to an endless loop here, since the Mouse touches the child again if Tooltip is displayed behind the control, and the event is fired again : error prone!!!!
            template.ClaimFocus = false;
            template.Priority = 1;
            template.Fading = AdvancedTooltip.TooltipFadingStyle.None;
            template.Position = AdvancedTooltip.TooltipPosition.Below;
            // A visibility time of 0 is used for all three tooltips; they are hidden only through
            // HideAllTooltips.
            template.VisibilityTime = 0;

            return template;
        }

        private void UpdateTooltips()
        {
            AdvancedTooltip.TooltipTemplate template = null;

            // A value outside the data-type range is flagged only in block mode; in direct mode
            // the invalid-value tooltip handles it below.
            if (!parameterState.IsDataTypeCompliant && informationManager.InputMode == InputMode.BlockMode)
            {
                if (tooltipInvalidValueOutOfRange == null)
                {
                    tooltipInvalidValueOutOfRange = CreateInvalidValueTooltip();

                    tooltipInvalidValueOutOfRange.Icon = resourceManager.GetImage("PrireLin.CommonImages", "IconStyle.Error", "3bc835af-a82b-4073-ac90-53d5601144ea");
                }

                // The tooltip is not shown again, and its text is not rebuilt, while it is already
                // visible.
                if (!tooltipInvalidValueOutOfRange.Visible)
                {
                    tooltipInvalidValueOutOfRange.Text = outOfRangeHelp + Environment.NewLine + Environment.NewLine +
                      resourceManager.GetString("GUIBase.Strings", "OutOfDatatypeRangeMessage", "4b974f7a-5b49-406f-9a01-b79f55f64141", "The value exceeds the datatype range and will be discarded when leaving the control.", "Shown in tooltip");
                    template = tooltipInvalidValueOutOfRange;
                }
            }
            else
            {
                if (!parameterState.IsValid)
                {
                    if (tooltipInvalidValue == null)
                    {
                        tooltipInvalidValue = CreateInvalidValueTooltip();
                    }

                    if (!tooltipInvalidValue.Visible)
                    {
                        tooltipInvalidValue.Text = outOfRangeHelp;
                        template = tooltipInvalidValue;
                    }
                }
                else if (parameterState.IsCurrentlyModified && informationManager.InputMode == InputMode.DirectMode)
                {
                    if (tooltipApplyValue == null)
                    {
                        tooltipApplyValue = CreateInvalidValueTooltip();

                        // The apply tooltip is built once with fixed text and kept for the life of
                        // the control; HideAllTooltips(true) does not release it.
                        tooltipApplyValue.Text = resourceManager.GetString("GUIBase.Strings", "ApplyValueMessage", "dd90a365-f4b5-4061-a37c-08ae77477f18", "Press 'Enter' to apply the changed value.", "Tooltip text that appears in Direct Mode as far as a value is changed.");

                        tooltipApplyValue.Icon = resourceManager.GetImage("PrireLin.CommonImages", "IconStyle.Information");
                    }

                    if (!tooltipApplyValue.Visible)
                    {
                        template = tooltipApplyValue;
                    }
                }
                else
                {
                    HideAllTooltips(false);
                }
            }

            // display tooltip
            if (template != null)
            {
                AdvancedTooltip.TooltipLocationEventArgs ttargs = new AdvancedTooltip.TooltipLocationEventArgs();

                OnObtainEditTooltipLocation(ttargs);

                // A tooltip is shown only when a handler of ObtainEditTooltipLocation supplies a
                // position; with no handler nothing is displayed.
                if (ttargs.Position.HasValue)
                {
                    template.Position = ttargs.Position.Value;
                    template.PositioningControl = ttargs.PositioningControl;
                    template.PositioningPoint = ttargs.PositioningPoint;
                    interactionManager.ShowTooltip(template);
                }
            }
        }

        /// <summary>
        /// Delegate declaration for <see cref="HideAllTooltips"/>.
        /// </summary>
        private delegate void HideAllTooltipsDelegate(bool releaseTemplates);

        /// <summary>
        ///  Hides all tool tips.
        /// </summary>
        /// <param name="releaseTemplates">if set to <c>true</c> [release templates].</param>
        private void HideAllTooltips(bool releaseTemplates = false)
        {
            if (tooltipInvalidValue != null)
            {
                if (tooltipInvalidValue.Status == AdvancedTooltip.TooltipStatus.Active ||
                    tooltipInvalidValue.Status == AdvancedTooltip.TooltipStatus.Visible)
                {
                    interactionManager.HideTooltip(tooltipInvalidValue);
                }
            }

            if (tooltipInvalidValueOutOfRange != null)
            {
                if (tooltipInvalidValueOutOfRange.Status == AdvancedTooltip.TooltipStatus.Active ||
                    tooltipInvalidValueOutOfRange.Status == AdvancedTooltip.TooltipStatus.Visible)
                {
                    interactionManager.HideTooltip(tooltipInvalidValueOutOfRange);
                }
            }

            if (tooltipApplyValue != null)
            {
                if (tooltipApplyValue.Status == AdvancedTooltip.TooltipStatus.Active ||
                    tooltipApplyValue.Status == AdvancedTooltip.TooltipStatus.Visible)
                {
                    interactionManager.HideTooltip(tooltipApplyValue);
                }
            }

            if (releaseTemplates)
            {
                // Only the two invalid-value templates are released so their icon and text are
                // rebuilt; the apply template is kept.
                tooltipInvalidValue = null;
                tooltipInvalidValueOutOfRange = null;
            }
        }

        /// <summary>
        /// Begins editing.
        /// </summary>
        virtual public void EditBegin()
        {
            if (parameterState.DataState == DataState.InvalidModified)
            {
                // The tooltip update runs through interactionManager.Invoke and checks the data
                // state again, since the state may change before the call runs.
                interactionManager.Invoke(new TooltipDelegate(EditBegun));
            }
        }

        /// <summary>
        /// Edits the begun.
        /// </summary>
        private void EditBegun()
        {
            if (parameterState.DataState == DataState.InvalidModified)
            {
                // present edit tooltips
                UpdateTooltips();
            }
        }

        /// <summary>
        /// Edits the key down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        virtual public void EditKeyDown(object sender, KeyEventArgs e)
        {
            // Enter writes a valid edited value in direct mode; the key is marked handled even
            // when nothing is written.
            if (e.KeyCode == Keys.Return && informationManager.InputMode == InputMode.DirectMode)
            {
                if (parameterState.IsCurrentlyModified)
                {
                    if (parameterState.IsValid)
                    {
                        this.WriteValue(true);
                        HideAllTooltips(false);
                    }
                }

                e.Handled = true;
            }
            // Cancel editing and value is set back to value read from process value!
            else if (e.KeyCode == Keys.Escape && informationManager.InputMode == InputMode.DirectMode)
            {
                // PID-832 : Invalid Values should reset if the edit state is ended with key down (e.g. click in other 'Edit' area of the same table)
                parameterObserver.Refresh();
                parameterState.IsCurrentlyModified = false;
                HideAllTooltips(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends editing.
        /// </summary>
        virtual public void EditDone()
        {
            if (parameterState.IsInitialized)
            {
                DbC.RequireMemberNotNull(this, interactionManager);
                DbC.Require(this, parameterObserver.Registered, "A valid observer must be registered to write values!");

                // Tooltips are hidden through interactionManager.Invoke with release set, so the
                // invalid-value templates are recreated for the next edit.
                interactionManager.Invoke(new HideAllTooltipsDelegate(HideAllTooltips), new object[] { true });

                if (parameterState.IsCurrentlyModified)
                {
                    // We refresh when user leaves the cell if InputMode is "Direct Mode" 
                    // or if current value is a disallowed value since on leaving the cell user should get
                    // last registered proper value in "Block Mode" 

                    // Refresh when invalid data is entered in "Block Mode" 
                    // so the Invalid value doesn't replace the test parameter
                    if (informationManager.InputMode == InputMode.DirectMode
                        || (informationManager.InputMode == InputMode.BlockMode && !parameterState.IsDataTypeCompliant))
                    {
                        parameterObserver.Refresh();
                    }
                    // This scenario for value changed and editdone is for the validatons outside the DataTypeAdapter
                    else if (parameterState.ValidationEnabled)
                        WriteValue(true);
                    parameterState.IsCurrentlyModified = false;
                }
            }
        }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Register the needed subscriptions with the observer.
        /// </summary>
        /// <param name="parameterObserver">The parameter observer.</param>
        virtual protected void AddObserver(Observer parameterObserver)
        {
        }

        /// <summary>
        /// Called before an observer update cycle, to prepare update.
        /// </summary>
        /// <param name="updateEventCount">The update event count.</param>
        virtual protected void ObserverUpdateStarted(int updateEventCount)
        {
        }

        /// <summary>
        /// Called when update events are being sent. This method gives the specialized
        /// class the chance to preprocess update data, which will be sent to subscribers.
        /// </summary>
        virtual protected void ObserverUpdatesProcessed()
        {
        }

        /// <summary>
        /// Called after the last observer event was distributed.
        /// </summary>
        /// <remarks>
        /// Must not set ParameterControl!
        /// Validation, etc. should be done before or during ObserverValueChanged, since at this point of time the value has already been set.
        /// </remarks>
        virtual protected void ObserverUpdateCompleted()
        {
        }

        /// <summary>
        /// Called when the observer detects a value change.
        /// </summary>
        /// <param name="updateEvent">The update event.</param>
        /// <param name="validationParamaterChanged">if set to <c>true</c> [validation paramater changed].</param>
        /// <returns></returns>
        virtual protected bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            // The base consumes nothing, so all attribute updates fall through to the built-in key
            // handling.
            validationParamaterChanged = false;
            return false;
        }

        /// <summary>
        /// Called when the content has to be validated.
        /// </summary>
        /// <param name="isValid">if set to <c>true</c> [is valid].</param>
        /// <param name="isDataTypeCompliant">if set to <c>true</c> [is data type compliant].</param>
        virtual protected void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // The base reports every value as invalid and not compliant; derived classes must
            // override this for input to be accepted.
            isValid = false;
            isDataTypeCompliant = false;
        }

        /// <summary>
        /// Called when the current value has to be delivered.
        /// </summary>
        /// <returns></returns>
        virtual protected CoDIAValue GetCurrentValue()
        {
            return null;
        }

        /// <summary>
        /// Called when the control state (visible, enabled, read-only) changes.
        /// </summary>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="readOnly">if set to <c>true</c> [read only].</param>
        virtual protected void OnStateChanged(bool visible, bool enabled, bool readOnly)
        {
            ControlStateChangedEventHandler stateChanged =
                        Events[Event_StateChanged] as ControlStateChangedEventHandler;

            if (stateChanged != null)
            {
                stateChanged(this, new ControlStateChangedEventArgs(visible, enabled, readOnly));
            }
        }

        /// <summary>
        /// Called when the control has reset itself.
        /// </summary>
        virtual protected void OnReseted()
        {
            EventHandler reseted = Events[Event_Reseted] as EventHandler;

            if (reseted != null)
            {
                reseted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the observer received an update that indicated a value change.
        /// </summary>
        protected void OnValueChanged()
        {
            // handle update events
            if (updateInProgress)
            {
                AddUpdateEvent(Events[Event_ValueChanged] as EventHandler);
            }
            else
            {
                EventHandler valueChanged = Events[Event_ValueChanged] as EventHandler;

                if (valueChanged != null)
                {
                    valueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Called when the label has changed.
        /// </summary>
        virtual protected void OnLabelChanged()
        {
            EventHandler labelChanged = Events[Event_LabelChanged] as EventHandler;

            if (labelChanged != null)
            {
                labelChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the unit has changed.
        /// </summary>
        virtual protected void OnUnitChanged()
        {
            EventHandler unitChanged = Events[Event_UnitChanged] as EventHandler;

            if (unitChanged != null)
            {
                unitChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the help has changed.
        /// </summary>
        virtual protected void OnHelpChanged()
        {
            EventHandler helpChanged = Events[Event_HelpChanged] as EventHandler;

            if (helpChanged != null)
            {
                helpChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  Called when the out of range help has changed.
        /// </summary>
        virtual protected void OnOutOfRangeHelpChanged()
        {
            EventHandler outOfRangeHelpChanged =
                    Events[Event_OutOfRangeHelpChanged] as EventHandler;

            if (outOfRangeHelpChanged != null)
            {
                outOfRangeHelpChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="ObtainEditTooltipLocation" /> event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        virtual protected void OnObtainEditTooltipLocation(AdvancedTooltip.TooltipLocationEventArgs e)
        {
            AdvancedTooltip.TooltipLocationEventHandler handler =
                Events[Event_ObtainEditTooltipLocation] as AdvancedTooltip.TooltipLocationEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Delegate declaration for <see cref="EditBegun"/>.
        /// </summary>
        private delegate void TooltipDelegate();

        #endregion

    }
}
