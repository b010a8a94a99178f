using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBaseModule;
using BrinoLin.Infrastructure.Localization;
using Caltevia.Gui.Online;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;

using PrireLin.Frameworks.GUIBase.StandardControls.Components;






namespace Caltevia.Gui.Measurement
{
    /// <summary>
    /// Measurement Gui.
    /// </summary>
    public partial class MeasurementGui : BaseForm
    {
        private TaskItem[] biChTaskItems;

        private TaskItem[] vcChTaskItems;

        private Observer observer;

        private bool calteviaModeInitialized = false;

        /// <summary>
        /// Sized for the same 12 BI channels as biChTaskItems, so both lengths must change
        /// together.
        /// </summary>
        private string[] biChannelTags = new string[12];


        private enum SubscriptionId
        {
            CalteviaMode = 2,                  // PhysicalBlock.CALTEVIA_MODE

            /// <summary>
            /// Each BI channel i subscribes under id 100 + i, so ids 100..111 are used. VC channels
            /// use 200 + i, so ids 200..203 are used. Ranges must not overlap, and CalteviaMode (2)
            /// stays below both.
            /// </summary>
            BIChannelTagOffset = 100,     // DIFB[i].TaggedChannelName

            VCChannelTagOffset = 200      // DOFunctionBlock[i].TaggedChannelName
        }


        private TaskItemSwitchEventArgs cachedTaskItemSwitchEventArgs = null;

        /// <summary>
        /// Initializes a new instance of <see cref="MeasurementGui"/> class.
        /// </summary>
        public MeasurementGui()
        {
            //
            // Control port to ensure that the reference is up to date when building alone
            //
            GuiBaseControlPort.ForceRealReference();
            InitializeComponent();

            //
            // InitializeComponent() calls the constructors of the contained controls. This can lead to calls of other managers.
            // In order to have them registered, subscribe the initialized event AFTER InitializeComponent()
            //
            //
            // Add event handler for the Initialized event of the guiManager and dataAccessManager.
            //
            guiManager.Initialized += new EventHandler(GuiManager_Initialized);

            //
            // Add event handler for the Release event of the guiManager.
            //
            guiManager.Release += new EventHandler(GuiManager_Release);

            //
            // Assign our custom data path indirection to the data access manager to support different architectures.
            //
            dataAccessManager.DataPathResolver = new DeviceModelIndirection();

            //
            // Set up the observer so we observe what we need to observe.
            // We need to observe the CALTEVIA_MODE parameter to update certain aspects of the HMI if its state changes.
            //
            observer = new Observer(this);
            // Subscriptions are added before observer.Enabled is set at the end of the
            // constructor, including the per-channel ones added in InitializeTaskItems.
            observer.AddSubscription((int)SubscriptionId.CalteviaMode, new DataPath("PhysicalBlock.CALTEVIA_MODE"));
            observer.Update += new ObserverUpdateEventHandler(observer_Update);

            //
            // Configure navigation bar and panels
            //
            InitializeTaskItems();

            //
            // Enable the observer so it operates its subscriptions.
            //
            observer.Enabled = true;
        }

        /// <summary>
        /// The observer is handed to the data access manager only once the GUI manager is
        /// initialized. Localization happens at the same point because the resource manager is
        /// needed.
        /// </summary>
        private void GuiManager_Initialized(object sender, EventArgs e)
        {
            // Localize GUI
            LocalizeGui();

            // Add observer
            dataAccessManager.AddObserver(observer);
        }

        private void LocalizeGui()
        {
            // Get resource manager for direct access when accessing images etc.
            IResourceManager resourceManager = this.resourceManagerProvider.ResourceManager;

            //
            // Localize static strings
            //
            expandoMenu.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.ExpandoMenu.Text", "e1aafc4b-625c-49b1-9974-6bf2e9544d5c", "Navigation", ".", new object[0]);
            sectionVcChReadBack.HeaderCaption.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "MeasurementGui.sectionVcChReadBack.Caption", "6a3ad28e-5245-4208-a70c-8bbc51ab1b7f", "Readback", ".", new object[0]);
            sectionVcChCheckBack.HeaderCaption.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "MeasurementGui.sectionVcChCheckBack.Caption", "df47819e-a3d7-40b6-889c-4b01d490a5fd", "Checkback", ".", new object[0]);

            //
            // Localize resource based images
            //
            Bitmap unchecked_ = resourceManager.GetImage("Caltevia.Gui.Online.Images", "DefaultUncheckedImage");
            // The same two bitmaps are shared by every boolean picture box and by the check-back
            // status list.
            Bitmap checked_ = resourceManager.GetImage("Caltevia.Gui.Online.Images", "DefaultCheckedImage");

            // VC channel
            pictureboxVcChReadbackSensor1State.TrueImage = checked_;
            pictureboxVcChReadbackSensor1LB.TrueImage = checked_;
            pictureboxVcChReadbackSensor1SC.TrueImage = checked_;
            pictureboxVcChReadbackSensor2State.TrueImage = checked_;
            pictureboxVcChReadbackSensor2LB.TrueImage = checked_;
            pictureboxVcChReadbackSensor2SC.TrueImage = checked_;
            pictureboxVcChReadbackSimulationEnabled.TrueImage = checked_;
            statuslistVcChCheckBack.StatusListOptions.CheckedImage = checked_;

            pictureboxVcChReadbackSensor1State.FalseImage = unchecked_;
            pictureboxVcChReadbackSensor1LB.FalseImage = unchecked_;
            pictureboxVcChReadbackSensor1SC.FalseImage = unchecked_;
            pictureboxVcChReadbackSensor2State.FalseImage = unchecked_;
            pictureboxVcChReadbackSensor2LB.FalseImage = unchecked_;
            pictureboxVcChReadbackSensor2SC.FalseImage = unchecked_;
            pictureboxVcChReadbackSimulationEnabled.FalseImage = unchecked_;
            statuslistVcChCheckBack.StatusListOptions.UncheckedImage = unchecked_;

            // BI channel
            pictureboxBiChProcessDataSimulateDEnabled.TrueImage = checked_;
            pictureboxBiChProcessDataSimulateFEnabled.TrueImage = checked_;

            pictureboxBiChProcessDataSimulateDEnabled.FalseImage = unchecked_;
            pictureboxBiChProcessDataSimulateFEnabled.FalseImage = unchecked_;
        }

        /// <summary>
        /// Releases the observer when the GUI manager releases this form, which ends its
        /// subscriptions.
        /// </summary>
        private void GuiManager_Release(object sender, EventArgs e)
        {
            //
            // Inform the observer that it will no longer be used.
            //
            observer.Release();
        }

        /// <summary>
        /// Create directory tree for static <see cref="TaskItem">TaskItems</see>.
        /// </summary>
        private void InitializeTaskItems()
        {
            // Layout is suspended while the 16 items are added, then resumed once at the end.
            expandoMenu.SuspendLayout();

            //
            // Channels
            //

            // BI channel
            biChTaskItems = new TaskItem[12];
            for (int i = 0; i < biChTaskItems.Length; i++)
            {
                // Items start hidden with a "-" placeholder text. They are not shown until changed
                // elsewhere.
                TaskItem taskitem = new TaskItem()
                {
                    CanBeSelected = true,
                    CustomSettings = { SelectedFontDecoration = System.Drawing.FontStyle.Bold },
                    Text = "-",
                    Visible = false,
                    Tag = new TaskitemData(panelBiChannel, dataPathProviderBiChannel, new DataPath(string.Format("DIXX[{0}]", i)))
                };

                biChTaskItems[i] = taskitem;
                expandoMenu.Items.Add(taskitem);

                //
                // Prepare updating of TaggedChannelName on DIxx[i] change by subscribing to DIFB[i].TaggedChannelName.
                //
                observer.AddSubscription(i + (int)SubscriptionId.BIChannelTagOffset, new DataPath(string.Format("DIFB[{0}].TaggedChannelName", i)));
            }



            // VC channel
            vcChTaskItems = new TaskItem[4];
            for (int i = 0; i < vcChTaskItems.Length; i++)
            {
                TaskItem taskitem = new TaskItem()
                    {
                        CanBeSelected = true,
                        CustomSettings = { SelectedFontDecoration = System.Drawing.FontStyle.Bold },
                        Text = "-",
                        Visible = false,
                        Tag = new TaskitemData(panelVcChannel, dataPathProviderVcChannel, new DataPath(string.Format("VCTB_DOFB[{0}]", i)))
                    };
                vcChTaskItems[i] = taskitem;
                expandoMenu.Items.Add(taskitem);
                //
                // Prepare updating of TaggedChannelName on VCTB_DOFB[i] change by subscribing to DOFunctionBlock[i].TaggedChannelName.
                //
                observer.AddSubscription(i + (int)SubscriptionId.VCChannelTagOffset, new DataPath(string.Format("DOFunctionBlock[{0}].TaggedChannelName", i)));
            }

            expandoMenu.ResumeLayout();

            //
            // Interact on selection changes.
            //
            this.taskpaneNavigation.BeforeAssignedControlSwitch += taskpaneNavigation_BeforeAssignedControlSwitch;
        }

        /// <summary>
        /// Cancels the navigation's own switch and parks its arguments, so the view changes only
        /// after the interaction manager confirms through UnmodifySessionComplete.
        /// </summary>
        private void taskpaneNavigation_BeforeAssignedControlSwitch(object sender, TaskItemSwitchEventArgs e)
        {
            e.Cancel = true;
            // Only the latest pending switch is kept. A second selection before the callback
            // arrives replaces it.
            cachedTaskItemSwitchEventArgs = e;

            this.interactionManager.EnsureUnmodifiedSessionOnViewSwitch(
                new SequenceResultDelegate(UnmodifySessionComplete));

        }

        /// <summary>
        /// Runs the switch that was held back. If canContinue is false, nothing changes and the
        /// previously shown channel stays active.
        /// </summary>
        private void UnmodifySessionComplete(bool canContinue)
        {
            if (canContinue)
            {
                TaskitemData viewData = (TaskitemData)cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Tag;

                // Observer registration stays suspended while the paths and visibility change, and
                // is resumed only after both are consistent.
                guiManager.SuspendObserverRegistration(this);

                // Suspend layouting if assigned panels are switched
                bool assignedControlSwitch = cachedTaskItemSwitchEventArgs.TaskItem == null ||
                                             (object)((TaskitemData)cachedTaskItemSwitchEventArgs.TaskItem.Tag).AssignedControl !=
                                             (object)viewData.AssignedControl;

                // Both channel panels are hidden and their providers invalidated, so the panel
                // that goes out of view leaves no live bindings behind.
                if (assignedControlSwitch)
                {
                    panelContent.SuspendLayout();

                    panelBiChannel.Visible = false;
                    dataPathProviderBiChannel.DataPathValid = false;

                    panelVcChannel.Visible = false;
                    dataPathProviderVcChannel.DataPathValid = false;
                }

                // A null DataPath keeps whatever path the provider already has. The provider is
                // validated either way.
                if (viewData.DataPath != null)
                    viewData.DataPathProvider.DataPath = viewData.DataPath;

                viewData.DataPathProvider.DataPathValid = true;

                if (assignedControlSwitch)
                {
                    viewData.AssignedControl.Visible = true;

                    panelContent.ResumeLayout(true);
                }
                

                // Adapt grouping label
                sectionVcChGeneral.HeaderCaption.Text = cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Text;
                sectionBiChGeneral.HeaderCaption.Text = cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Text;

                guiManager.ResumeObserverRegistration(this);

                //
                // Invoke the switch again.
                //
                taskpaneNavigation.BeforeAssignedControlSwitch -= taskpaneNavigation_BeforeAssignedControlSwitch;
                cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Selected = true;
                taskpaneNavigation.BeforeAssignedControlSwitch += taskpaneNavigation_BeforeAssignedControlSwitch;
            }
        }


        /// <summary>
        /// Stored boxed in TaskItem.Tag. Casting it back yields a copy, so changing its fields does
        /// not update the Tag.
        /// </summary>
        private struct TaskitemData
        {
            public Control AssignedControl;

            public IDataPathProvider DataPathProvider;

            public DataPath DataPath;



            /// <summary>
            /// A dataPath of null means that selecting the item leaves the provider's current path
            /// unchanged.
            /// </summary>
            public TaskitemData(Control assignedControl, IDataPathProvider dataPathProvider, DataPath dataPath = null)
            {
                AssignedControl = assignedControl;
                DataPathProvider = dataPathProvider;
                DataPath = dataPath;
            }

        }
    }
}
