/*
 * A WinForms diagnosis panel for one device or one channel, chosen by Channel. It subscribes an
 * observer to a set of status data paths and shows an overall-status icon above a message area.
 * Setting Channel rebuilds the observer's subscriptions and points the picture box at the matching
 * overall-status path. The observer is enabled only in UpdateObserverState, and only once
 * Initialize has supplied a data manager, the full data path is valid and at least one
 * subscription exists. OnInitialize loads localized message templates into diagMessages, indexed
 * by the same subscription IDs the observer uses.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalveZo.Gui.Online
{
    /// <summary>
    /// Diagnosis control that shows the diagnosis messages for the given channel or device.
    /// </summary>
    [ToolboxItem(true)]
    public partial class ChannelDiagnosis : ManagedControlContainerBase, IManagedDataComponent, IManageableControl, IDataPathProvider

    {
        #region Private Fields

        // Subscription IDs
        private const int SubscriptionIdOverallStatus = 0;
        /// <summary>
        /// IDs 0–10 double as indexes into diagMessages and diagMsgStates, both sized 11. IDs 100
        /// and 101 lie outside that range, so they are used only as subscription keys and never as
        /// array indexes.
        /// </summary>
        private const int SubscriptionIdHwError = 1;
        private const int SubscriptionIdMemError = 2;
        private const int SubscriptionIdBodyTempHigh = 3;
        private const int SubscriptionIdBodyTempLow = 4;
        private const int SubscriptionIdDisabled = 5;
        private const int SubscriptionIdExeCal = 6;
        private const int SubscriptionIdOverrange = 7;
        private const int SubscriptionIdUnderrange = 8;
        private const int SubscriptionIdLeadBreak = 9;
        private const int SubscriptionIdShortCircuit = 10;
        private const int SubscriptionIdDiagEnum = 100;
        private const int SubscriptionIdChannelName = 101;

        // Components
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The header of this section shows the caption written by UpdateSectionCaption. The
        /// section holds panelChannel, which in turn holds the status icon and the message area.
        /// </summary>
        private ParameterSection sectionChannel;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox pictureboxDiagnosticState;
        private MessageArea messageareaAdditionalInfos;
        private AdvancedPanel panelChannel;

        // Current number
        private int channel = -2;

        // Channel observer
        private Observer channelObserver;

        // Data manager
        private IDataManager dataManager;

        // Message templates
        private MessageTemplate templateStatusGood;
        /// <summary>
        /// The good and passive templates are not tied to a subscription ID, so they are kept
        /// outside diagMessages.
        /// </summary>
        private MessageTemplate templateStatusPassive;
        /// <summary>
        /// Holds one template per status subscription ID. Slot 0 (overall status) stays null,
        /// because OnInitialize fills only IDs 1–10.
        /// </summary>
        private MessageTemplate[] diagMessages = new MessageTemplate[11];

        // Diagnosis states already added
        private int[] diagMsgStates = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        private EnumerationListValue diagEnum;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ChannelDiagnosis()
        {
            // This must run first, because the handler wired below on pictureboxDiagnosticState
            // needs the instance created here.
            InitializeComponent();

            // A changed full data path can change FullDataPathValid, which is one of the
            // observer's enable conditions.
            this.FullDataPathChanged += new DataPathChangedEventHandler(this.ChannelDiagnosis_FullDataPathChanged);

            // The observer must exist before any Channel assignment, because the Channel setter
            // clears it and refills it.
            this.channelObserver = new Observer(this);
            this.channelObserver.Update += new ObserverUpdateEventHandler(this.channelObserver_Update);

            this.pictureboxDiagnosticState.ParameterStateChanged += new ParameterStateChangedEventHandler(this.pictureboxDiagnosticState_ParameterStateChanged);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the channel for which the diagnosis messages should be shown.<br/>
        /// <br/>
        /// This property can be set at design time.<br/>
        /// <br/>
        /// The channel selection is done via the <see cref="ChannelDiagnosis.Channel"/> property.<br />
        /// Set the channel property as below to show:<br />
        /// <br />
        /// -2: No channel/device Diagnosis shown<br />
        /// -1: Device Diagnosis<br />
        /// 0-7: Channel 1-8
        /// </summary>
        /// <pre>
        /// Channel >= -2 and == -2 or &lt; 8)
        /// </pre>
        /// <returns>The channel for which the diagnosis message should be shown </returns>
        [DefaultValue(-2)]
        public int Channel
        {
            get
            {
                return this.channel;
            }

            set
            {
                // Assigning the current value returns early, so the range check and the rebuild
                // run only on a real change. The initial -2 therefore never triggers a rebuild.
                if (value != this.channel)
                {
                    // Accepted values are -2 (nothing shown), -1 (device) and 0–7 (channels 1–8).
                    // Any other value fails the contract before the field changes.
                    DbC.Require(this, value >= -2 && value < 8, "");
                    // The observer is cleared next, so no subscription from the previous selection
                    // survives. With -2 it stays empty, and UpdateObserverState then disables it
                    // because SubscriptionCount is 0.
                    this.channel = value;

                    // Set channel observer
                    this.channelObserver.Clear();

                    // Is it a channel/device?
                    if (this.channel >= -1)
                    {
                        // Add subscription for the device diagnostic enumeration. Only available for subscribtion once for
                        // all channels and device
                        this.channelObserver.AddSubscription(SubscriptionIdDiagEnum, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.OverallStatus.EnumerationList"));
                    }

                    // Is it the device?
                    if (this.channel == -1)
                    {
                        // The icon shows the device overall status. The same path is also
                        // subscribed under SubscriptionIdOverallStatus.
                        this.pictureboxDiagnosticState.DataPath = new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.OverallStatus");
                        this.pictureboxDiagnosticState.DataPathValid = true;

                        // Device mode subscribes IDs 0–4 only. The channel IDs 5–10 and the
                        // channel name are left out.
                        this.channelObserver.AddSubscription(SubscriptionIdOverallStatus, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.OverallStatus"));
                        this.channelObserver.AddSubscription(SubscriptionIdMemError, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.MemoryError"));
                        this.channelObserver.AddSubscription(SubscriptionIdHwError, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.DeviceError"));
                        this.channelObserver.AddSubscription(SubscriptionIdBodyTempHigh, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.BodyTempToHigh"));
                        this.channelObserver.AddSubscription(SubscriptionIdBodyTempLow, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.BodyTempToLow"));
                    }
                    else if (this.channel >= 0)
                    {
                        // The zero-based channel is spliced into the path. For example, Channel 3
                        // gives PhysicalBlock.NE107_STATUS_ARRAY.Channels[3].OverallStatus and
                        // AIFunctionBlock[3].TaggedChannelName.
                        this.pictureboxDiagnosticState.DataPath = new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Channels[" + this.channel.ToString() + "].OverallStatus");
                        this.pictureboxDiagnosticState.DataPathValid = true;

                        // Connect to channel name to update the caption
                        this.channelObserver.AddSubscription(SubscriptionIdChannelName, new DataPath("AIFunctionBlock[" + this.channel.ToString() + "].TaggedChannelName"));


                        // Add network channel status GOOD/BAD to show channel is not available for data communication
                        this.channelObserver.AddSubscription(SubscriptionIdOverallStatus, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Channels[" + this.channel.ToString() + "].OverallStatus"));
                        // Channel mode subscribes IDs 0 and 5–10, plus 100 and 101. The device IDs
                        // 1–4 are not subscribed.
                        this.channelObserver.AddSubscription(SubscriptionIdLeadBreak, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Channels[" + this.channel.ToString() + "].LeadBreak"));
                        this.channelObserver.AddSubscription(SubscriptionIdShortCircuit, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Channels[" + this.channel.ToString() + "].ShortCircuit"));
                        this.channelObserver.AddSubscription(SubscriptionIdOverrange, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Channels[" + this.channel.ToString() + "].Overrange"));
                        this.channelObserver.AddSubscription(SubscriptionIdUnderrange, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Channels[" + this.channel.ToString() + "].Underrange"));
                        this.channelObserver.AddSubscription(SubscriptionIdDisabled, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Channels[" + this.channel.ToString() + "].DIA_EXT_C1_DISABLED"));
                        this.channelObserver.AddSubscription(SubscriptionIdExeCal, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Channels[" + this.channel.ToString() + "].DIA_EXT_C1_EXE_CAL"));
                    }

                    // The enable state is re-evaluated after the rebuild, because the subscription
                    // count may have gone from zero to non-zero or back.
                    this.UpdateObserverState();

                    // The caption changes only for the device; see UpdateSectionCaption.
                    this.UpdateSectionCaption();
                }
            }
        }

        /// <summary>
        /// Gets or sets the data path.<br/>
        /// <br/>
        /// This property is only available at runtime.<br/>
        /// If you would like to set the data path at design time, set the Channel property.
        /// </summary>
        /// <pre>
        /// value == null or (value.Node1.IsAbsolute == true).
        /// Data path Visibility should not be Service</pre>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new DataPath DataPath
        {
            // This forwards to the base unchanged. The new declaration only hides the property
            // from the designer and the editor, so design-time setup goes through Channel.
            get { return base.DataPath; }
            set { base.DataPath = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Dispose controls used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only managed designer components are disposed here, and only when disposing is true;
            // the base handles the rest.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the data manager is kept from the managers passed in.
        /// </summary>
        void IManagedDataComponent.Initialize(IDataManager dataManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
        {
            // A null manager fails the contract before any state is touched.
            DbC.Require(this, dataManager != null, "dataManager must not be null.");

            this.dataManager = dataManager;
            // Registering here, followed by the state update below, lets a Channel set before
            // initialization take effect once the data manager arrives.
            this.dataManager.AddObserver(this.channelObserver);

            this.UpdateObserverState();
        }

        void IManagedDataComponent.Release(ReleaseReason reason)
        {
            // The data manager reference is dropped after the observer is released, so any later
            // UpdateObserverState computes false.
            this.channelObserver.Release();
            this.dataManager = null;
        }

        protected override void OnInitialize()
        {
            // Base initialization runs before the templates are built. UpdateSectionCaption at the
            // end then finds a ResourceManager it can use.
            base.OnInitialize();

            // Message templates
            this.templateStatusGood = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.StatusGood.Text", "d9230205-a083-4281-9ab2-5a8e5a868311", "Status is good. No diagnostic messages are pending.", "Text shown in diagnosis overview for channels/device when no diagnostic messages are pending"));
            this.templateStatusPassive = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.StatusPassive.Text", "c630829d-cfba-4461-9784-e1f60d769adf", "Status is passive. The channel is currently not enabled.", "Text shown in diagnosis overview for channels/device when the overall channel status is passive"));
            // Each template is stored at the index of the subscription ID that reports its
            // condition. For example, the lead-break text goes to slot 9 and the short-circuit
            // text to slot 10.
            this.diagMessages[SubscriptionIdHwError] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Device.HwError.Text", "a5b86bdb-0a73-4c6e-ac5f-fb8809168124", "Device hardware error encountered!", "Text shown in diagnosis overview for device"));
            this.diagMessages[SubscriptionIdMemError] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Device.MemError.Text", "9a80db4a-795c-4046-bd13-ff9785631b05", "Device memory error encountered!", "Text shown in diagnosis overview for device"));
            this.diagMessages[SubscriptionIdBodyTempHigh] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Device.BodyTempHigh.Text", "4b83b9b4-3e21-47b3-a0e6-d66dec602d07", "Body temperature of device is too high!", "Text shown in diagnosis overview for device"));
            this.diagMessages[SubscriptionIdBodyTempLow] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Device.BodyTempLow.Text", "fc1631d4-11cd-4207-9a21-28c2a19281f9", "Body temperature of device is too low!", "Text shown in diagnosis overview for device"));
            this.diagMessages[SubscriptionIdDisabled] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Channel.Disabled.Text", "95c5868d-d400-4fcb-8261-366ca9056fc7", "Channel is currently not working.", "Text shown in diagnosis overview for channel"));
            this.diagMessages[SubscriptionIdExeCal] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Channel.ExeCal.Text", "53f17100-8ed1-4380-92de-9f8baae6e53e", "Calibration is currently executed for this channel.", "Text shown in diagnosis overview for channel"));
            this.diagMessages[SubscriptionIdLeadBreak] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Channel.LeadBreak.Text", "9b5a90f5-1d6e-487e-a68c-b58f67670835", "Lead break detected. Make sure that a sensor is connected and that it is wired properly.", "Text shown in diagnosis overview for channel"));
            this.diagMessages[SubscriptionIdShortCircuit] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Channel.ShortCircuit.Text", "6bcd9a2c-c347-48eb-a0c7-67bc234cf187", "Short circuit detected.", "Text shown in diagnosis overview for channel"));
            this.diagMessages[SubscriptionIdOverrange] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Channel.Overrange.Text", "cea82e1c-334a-43c6-846b-294c46f2a173", "Sensor overange detected.", "Text shown in diagnosis overview for channel"));
            this.diagMessages[SubscriptionIdUnderrange] = new MessageTemplate(null, this.ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DiagnosisMessages.Channel.Underrange.Text", "7da9816e-95e8-4106-b39c-b32a465a1854", "Sensor underrange detected.", "Text shown in diagnosis overview for channel"));

            // The caption is refreshed here because a Channel set before initialization found
            // ResourceManager null and skipped the caption.
            this.UpdateSectionCaption();
        }

        private void ChannelDiagnosis_FullDataPathChanged(object sender, DataPathChangedEventArgs e)
        {
            // The observer's enable condition depends on FullDataPathValid, so it is recomputed on
            // every path change.
            this.UpdateObserverState();
        }

        private void UpdateSectionCaption()
        {
            // ResourceManager is null in the designer, so the caption keeps its designed text
            // there.
            if (this.ResourceManager != null) // Required in order to be able to use the designer
            {
                // Only the device case sets the caption; channels 0–7 leave it unchanged. In this
                // branch the extra argument channel + 1 evaluates to 0.
                if (this.channel == -1) // Channel is device?
                {
                    // Update the header caption
                    this.sectionChannel.HeaderCaption.Text = this.ResourceManager.GetString("RalveZo.Gui.Offline.Strings", "NavigationArea.taskitemDevice.Text", "18eccaff-5ba8-44ce-ac59-2a30afc45174", "Device", ".", (this.channel + 1));
                }
            }
        }

        private void UpdateObserverState()
        {
            // The observer runs only when three things hold: a data manager from Initialize, a
            // valid full data path and at least one subscription from Channel. For example,
            // Channel -2 leaves no subscriptions, so the observer stays off even after Initialize.
            this.channelObserver.Enabled = this.dataManager != null &&
                        this.FullDataPathValid &&
                        this.channelObserver.SubscriptionCount > 0;
        }

        /// <summary>
        /// The icon's parameter-enabled state is mirrored onto the message area, so both are
        /// enabled or disabled together.
        /// </summary>
        private void pictureboxDiagnosticState_ParameterStateChanged(object sender, ParameterStateChangedEventArgs e)
        {
            // Disable controls
            this.messageareaAdditionalInfos.Enabled = e.Enabled;
        }

        #endregion

        #region Windows Designer
        /// <summary>
        /// The layout sizes fit together. The section is 450 wide minus inner padding of 16+16,
        /// which gives the 418-wide panel. The panel's 64 left padding leaves 354 for the message
        /// area at x 64, while the 64-wide icon sits at x 0 inside that padding. RootPathProvider =
        /// this makes this control the icon's root path provider.
        /// </summary>
        private void InitializeComponent()
        {
            this.sectionChannel = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.panelChannel = new AdvancedPanel();
            this.pictureboxDiagnosticState = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.messageareaAdditionalInfos = new MessageArea();
            ((System.ComponentModel.ISupportInitialize)(this.sectionChannel)).BeginInit();
            this.sectionChannel.SuspendLayout();
            this.panelChannel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxDiagnosticState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // sectionChannel
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.sectionChannel, true);
            this.sectionChannel.AutoSize = true;
            this.sectionChannel.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.sectionChannel.Controls.Add(this.panelChannel);
            this.sectionChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionChannel.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionChannel.Location = new System.Drawing.Point(0, 0);
            this.sectionChannel.Name = "sectionChannel";
            this.sectionChannel.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionChannel.Size = new System.Drawing.Size(450, 42);
            this.sectionChannel.TabIndex = 0;
            // 
            // panelChannel
            // 
            this.panelChannel.AutoSize = true;
            this.panelChannel.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.panelChannel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelChannel.Controls.Add(pictureboxDiagnosticState);
            this.panelChannel.Controls.Add(this.messageareaAdditionalInfos);
            this.panelChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelChannel.Location = new System.Drawing.Point(16, 10);
            this.panelChannel.Name = "panelChannel";
            this.panelChannel.Padding = new System.Windows.Forms.Padding(64, 0, 0, 0);
            this.panelChannel.Size = new System.Drawing.Size(418, 16);
            this.panelChannel.TabIndex = 5;
            // 
            // pictureboxDiagnosticState
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.pictureboxDiagnosticState, true);
            this.pictureboxDiagnosticState.AutoSize = true;
            this.pictureboxDiagnosticState.LabelSettings.Visible = false;
            this.pictureboxDiagnosticState.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.pictureboxDiagnosticState.Location = new System.Drawing.Point(0, 0);
            this.pictureboxDiagnosticState.Name = "pictureboxDiagnosticState";
            this.pictureboxDiagnosticState.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.pictureboxDiagnosticState.RootPathProvider = this;
            this.pictureboxDiagnosticState.Size = new System.Drawing.Size(64, 16);
            this.pictureboxDiagnosticState.SubImageIdentifier = "x32";
            this.pictureboxDiagnosticState.TabIndex = 1;
            // 
            // messageareaAdditionalInfos
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.messageareaAdditionalInfos, true);
            this.messageareaAdditionalInfos.AutoSize = true;
            this.messageareaAdditionalInfos.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.messageareaAdditionalInfos.DefaultMessageLayout = PrireLin.Components.GUI.NativeControls.MessageArea.MessageLayout.Horizontal;
            this.messageareaAdditionalInfos.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageareaAdditionalInfos.Location = new System.Drawing.Point(64, 0);
            this.messageareaAdditionalInfos.Name = "messageareaAdditionalInfos";
            this.messageareaAdditionalInfos.Size = new System.Drawing.Size(354, 0);
            this.messageareaAdditionalInfos.TabIndex = 4;
            // 
            // ChannelDiagnosis
            // 
            this.Controls.Add(this.sectionChannel);
            this.Name = "ChannelDiagnosis";
            this.Size = new System.Drawing.Size(450, 89);
            ((System.ComponentModel.ISupportInitialize)(this.sectionChannel)).EndInit();
            this.sectionChannel.ResumeLayout(false);
            this.sectionChannel.PerformLayout();
            this.panelChannel.ResumeLayout(false);
            this.panelChannel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxDiagnosticState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
