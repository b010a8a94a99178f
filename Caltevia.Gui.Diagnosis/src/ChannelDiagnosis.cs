/*
 * Shows the diagnosis state of a CALTEVIA device or of one channel as a state picture, with a
 * message area for extra details. Setting Channel rebuilds the observer's subscriptions. Channel
 * -1 binds the picture to the device's overall status and watches the device and memory errors. A
 * non-negative channel first watches the mode; once a mode is known, it binds the picture and the
 * fault paths of a VC channel (index below 4) or a BI channel (index below 12). The observer runs
 * only while a data manager is set, the full data path is valid and at least one subscription
 * exists. OnInitialize stores message texts under the same integers as the subscription ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace Caltevia.Gui.Diagnosis
{
    /// <summary>
    /// Gives a short diagnosis <see cref="EnumPicturebox">picture state</see> regarding the given <paramref name="Channel">CALTEVIA channel</paramref>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Beside the picture state, which is, inside the <see cref="UICulture"/> created for, also self explanatory, a message area is provided which 
    /// can show additional information about the current diagnosis states.
    /// </para>
    /// <para>
    /// The overall status diagnostics are drawn by default, when <see cref="Channel"/> is set to -1 (Device). When a non-negative value is specified for
    /// Channel, the CALTEVIA mode of the corresponding channel is automatically queried and appropriate additional analyses are carried out.
    /// </para>
    /// </remarks>
	[ToolboxItem(true)]
    public partial class ChannelDiagnosis : ManagedControlContainerBase, IManagedDataComponent
    {
        #region Fields

        /// <summary>
        /// Identifies the CALTEVIA mode of the channel the diagnosis is done for.
        /// </summary>
        private enum CalteviaMode
            {
            /// <summary>
            /// Valve control mode.
            /// </summary>
            VC,
            /// <summary>
            /// Binary input mode.
            /// </summary>
            BI
            }

        /// <summary>
        /// Subscription identifiers for device diagnosis and offset, starting at 100.
        /// </summary>
        private enum DeviceSubscriptionId
            {
            /// <summary>
            /// Offset equals the first member, so the device ids are 100 and 101. The group offsets
            /// 0, 100, 200 and 300 keep ids from different groups distinct inside one observer.
            /// </summary>
            Offset = 100,
            DeviceError = Offset,
            MemoryError
            }

        /// <summary>
        /// Subscription identifiers for general diagnosis usage and offset, starting at 0.
        /// </summary>
        private enum GeneralSubscriptionId
            {
            /// <summary>
            /// These members have no explicit values, so they are 0, 1 and 2, below every other
            /// group's offset.
            /// </summary>
            CalteviaMode,
            DiagEnum,
            ChannelName
            }

        /// <summary>
        /// Subscription identifiers for BI diagnosis and offset, starting at 200.
        /// </summary>
        private enum BiChannelSubscriptionId
            {
            /// <summary>
            /// The BI ids are 200 for lead break and 201 for short circuit. The BI texts in
            /// OnInitialize use the same keys.
            /// </summary>
            Offset = 200,
            SensorLeadBreak = Offset,
            SensorShortCircuit
            }

        /// <summary>
        /// Subscription identifiers for VC diagnosis and offset, starting at 300.
        /// </summary>
        private enum VcChannelSubscriptionId
            {
            /// <summary>
            /// The VC ids run from 300 to 312 in declaration order, e.g.
            /// ValveBreakTimeCloseOpenExceeded is 310. OnInitialize registers each VC text under
            /// the matching number.
            /// </summary>
            Offset = 300,
            ValveLeadBreak = Offset,
            ValveShortCircuit,
            SensorALeadBreak,
            SensorAShortCircuit,
            SensorBLeadBreak,
            SensorBShortCircuit,
            ValveMechBlocked,
            ValvePositionMismatch,
            ValveTravelCountLimitExceeded,
            ValveBreakTimeOpenCloseExceeded,
            ValveBreakTimeCloseOpenExceeded,
            ValveTravelTimeOpenCloseExceeded,
            ValveTravelTimeCloseOpenExceeded
            }

        #region Designer Controls

        /// <summary>
        /// Designer container, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionChannel;
        private EnumPicturebox pictureboxDiagnosticState;
        private MessageArea messageareaAdditionalInfos;
        private AdvancedPanel panelChannel;

        #endregion

        /// <summary>
        /// Null means the channel's mode is not known yet. While it is null,
        /// UpdateObserverSubscriptions hides the control for non-negative channels.
        /// </summary>
        private CalteviaMode? calteviaMode = null;
        private Observer channelObserver;
        private IDataManager dataManager;
        /// <summary>
        /// -2 means no channel and matches the property's DefaultValue; -1 selects the device.
        /// </summary>
        private int channel = -2;
        private EnumerationListValue diagEnum;
        /// <summary>
        /// Message templates keyed by subscription id (100, 101, 200, 201, 300 to 312), filled once
        /// in OnInitialize.
        /// </summary>
        private Dictionary<int, MessageTemplate> diagMessages = new Dictionary<int, MessageTemplate>();
        /// <summary>
        /// Per-id state values; cleared every time the subscriptions are rebuilt, so no state
        /// survives a channel change.
        /// </summary>
        private Dictionary<int, int> diagMsgStates = new Dictionary<int, int>();

        /// <summary>
        /// Both templates are null until OnInitialize has run.
        /// </summary>
        private MessageTemplate templateStatusGood;
        private MessageTemplate templateStatusPassive;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// InitializeComponent must come first, because the handler below attaches to the picture
        /// box it creates.
        /// </summary>
        public ChannelDiagnosis()
        {
            InitializeComponent();
            this.FullDataPathChanged += new DataPathChangedEventHandler(ChannelDiagnosis_FullDataPathChanged);
            // The observer is created here but stays disabled until UpdateObserverState finds a
            // data manager, a valid path and subscriptions.
            this.channelObserver = new Observer(this);
            this.channelObserver.Update += new ObserverUpdateEventHandler(this.channelObserver_Update);
            this.pictureboxDiagnosticState.ParameterStateChanged += new ParameterStateChangedEventHandler(this.pictureboxDiagnosticState_ParameterStateChanged);
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed resources are released, and only when called with disposing true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panelChannel has a 64-pixel left padding. The picture box, 64 wide at x 0, fills that
        /// padding, and the message area starts at x 64 with width 354, which is 418 minus 64.
        /// </summary>
        private void InitializeComponent()
        {
            this.sectionChannel = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.panelChannel = new AdvancedPanel();
            this.pictureboxDiagnosticState = new EnumPicturebox();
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
            this.panelChannel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelChannel.Controls.Add(this.pictureboxDiagnosticState);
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
            this.pictureboxDiagnosticState.ParameterStateVisibility = ControlVisibility.Hidden;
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
            this.messageareaAdditionalInfos.DefaultMessageLayout = MessageLayout.Horizontal;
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

        #region Properties

        /// <summary>
        /// CALTEVIA channel index, -1..11. Default: -2 (no channel)
        /// </summary>
        [DefaultValue(-2)]
        public int Channel
            {
            get { return this.channel; }
            set
                {
                // Assigning the current value returns early, so nothing is cleared or
                // resubscribed.
                if (value != this.channel)
                    {
                    // Math.Max(4, 12) is 12, so the accepted range is -2 to 11. That covers the BI
                    // limit of 12 and the smaller VC limit of 4 used when subscribing.
                    DbC.Require(this, value >= -2 && value < Math.Max(4, 12), "");
                    this.channel = value;
                    // The subscriptions are rebuilt before the caption is updated; the rebuild
                    // also clears any stored message states.
                    this.UpdateObserverSubscriptions();
                    this.UpdateSectionCaption();
                    }
                }
            }

        /// <summary>
        /// Hide property
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new DataPath DataPath
            {
            // Passes through to the base property; the attributes only hide it from the designer
            // and from serialization.
            get { return base.DataPath; }
            set { base.DataPath = value; }
            }

        #endregion

        #region IManagedDataComponent Members

        void IManagedDataComponent.Initialize(IDataManager dataManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
        {
            // A null data manager breaks the contract; otherwise the observer could never be
            // enabled.
            DbC.Require(this, dataManager != null, "dataManager must not be null.");
            this.dataManager = dataManager;
            this.dataManager.AddObserver(this.channelObserver);
            // Subscriptions added earlier, e.g. by setting Channel in the designer, take effect
            // here, because enabling is checked only now.
            this.UpdateObserverState();
        }

        void IManagedDataComponent.Release(ReleaseReason reason)
        {
            // The observer is released first, then the manager reference is dropped. After that,
            // any call to UpdateObserverState leaves the observer disabled.
            this.channelObserver.Release();
            this.dataManager = null;
        }

        #endregion

        protected override void OnInitialize()
        {
            // The base initialization runs first, so that ResourceManager can be used by the
            // lookups below.
            base.OnInitialize();

            // Each text is fetched from the Caltevia.Gui.Online.Strings resource by key, and the
            // call also passes an English text and a description.
            this.templateStatusGood = new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.StatusGood.Text", "c4f5cc55-f9ec-4616-8555-eee4e40863e2", "Status is good. No diagnostic messages are pending.", "Text shown in diagnosis overview for channels/device when no diagnostic messages are pending"));
            this.templateStatusPassive = new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.StatusPassive.Text", "56d31cb3-a716-4501-a305-dbd874ac7b50", "Status is passive. The channel is currently not enabled.", "Text shown in diagnosis overview for channels/device when the overall channel status is passive"));

            // Dictionary.Add throws on a duplicate key, so this method must run only once per
            // instance. Keys 100 and 101 equal DeviceError and MemoryError.
            this.diagMessages.Add(100, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.Device.DeviceError.Text", "f38efdaf-e37b-4d0d-9f01-8b0e7e353df7", "Hardware error", "Text shown in diagnosis overview for device")));
            this.diagMessages.Add(101, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.Device.MemoryError.Text", "16733dac-9ed3-44f5-9a6d-15e1dc6d0276", "Memory error", "Text shown in diagnosis overview for device")));

            // Keys 200 and 201 equal the BiChannelSubscriptionId values.
            this.diagMessages.Add(200, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.BiChannel.SensorLeadBreak.Text", "9bf95d4e-4b3b-4e42-ae9d-8ee29981528d", "Sensor lead breakage detected.", "Text shown in diagnosis overview for BI channel")));
            this.diagMessages.Add(201, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.BiChannel.SensorShortCircuit.Text", "bb8d434e-f532-4ec6-9a00-2da668dcdb19", "Sensor lead short circuit detected.", "Text shown in diagnosis overview for BI channel")));

            // Keys 300 to 305 equal the VC lead-break and short-circuit ids in enum order.
            this.diagMessages.Add(300, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValveLeadBreak.Text", "c2dc2751-d542-45e5-9e4c-0c0cc91ffe54", "Valve lead breakage detected.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(301, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValveShortCircuit.Text", "8515e474-b379-4897-ad15-2523c288af36", "Valve lead short circuit detected.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(302, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.SensorALeadBreak.Text", "401d80c4-46ec-404a-9094-dbb5981224b4", "Sensor A lead breakage detected.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(303, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.SensorAShortCircuit.Text", "4cf403dc-c8b1-4291-ae98-73afde8f6a72", "Sensor A lead short circuit detected.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(304, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.SensorBLeadBreak.Text", "57f71498-4627-4b88-aa8e-63170e82ef64", "Sensor B lead breakage detected.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(305, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.SensorBShortCircuit.Text", "11b8d13e-d46e-4573-be7a-f4c80b5066a3", "Sensor B lead short circuit detected.", "Text shown in diagnosis overview for VC channel")));

            this.diagMessages.Add(306, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValveMechBlocked.Text", "49ca0eda-f026-4cd4-aabf-932a5f96b82b", "Valve is mechanically blocked", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(307, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValvePositionMismatch.Text", "ef442a04-4bed-4e55-b8e2-638155bdef3d", "Actual position feedback is different from expected valve position.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(308, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValveTravelCountLimitExceeded.Text", "16297073-ec97-42a2-b4a1-13bb3fb3df1a", "Valve stroke count limit exceeded.", "Text shown in diagnosis overview for VC channel")));
            // The pairs 310/309 and 312/311 are added out of numeric order, which does not matter
            // for lookup. Key 310 is ValveBreakTimeCloseOpenExceeded and 312 is
            // ValveTravelTimeCloseOpenExceeded, as in the enum.
            this.diagMessages.Add(310, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValveBreakTimeCloseOpenExceeded.Text", "d3b7116a-433a-4b36-9613-91fa2ba0e199", "Limit for breakaway time from CLOSE to OPEN exceeded.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(309, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValveBreakTimeOpenCloseExceeded.Text", "653704fe-959a-481f-a049-79bb4327e122", "Limit for breakaway time from OPEN to CLOSE exceeded.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(312, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValveTravelTimeCloseOpenExceeded.Text", "85191aa9-587f-45c8-bdc2-d7de4b8f63a3", "Limit for transit time from CLOSE to OPEN exceeded.", "Text shown in diagnosis overview for VC channel")));
            this.diagMessages.Add(311, new MessageTemplate(null, this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "DiagnosisMessages.VcChannel.ValveTravelTimeOpenCloseExceeded.Text", "4267ca0d-8560-4d35-9e8a-71cc2bf77823", "Limit for transit time from OPEN to CLOSE exceeded.", "Text shown in diagnosis overview for VC channel")));

            // The caption is set here as well, because the Channel setter may run while
            // ResourceManager is still null and then skips the caption.
            this.UpdateSectionCaption();
        }

		/// <summary>
		/// Event handling when the channel full path is changed
		/// </summary>
        void ChannelDiagnosis_FullDataPathChanged(object sender, DataPathChangedEventArgs e)
        {
            // A change of the full data path can make it valid or invalid, so the observer's
            // enabled state is recomputed.
            this.UpdateObserverState();
        }

        private void UpdateSectionCaption()
        {
            // Only the device (-1) gets a caption here; for other channels the header text is left
            // unchanged.
            if (this.ResourceManager != null && this.channel == -1)
                {
                // Same resource lookup as in OnInitialize, with "Device" as the English text.
                this.sectionChannel.HeaderCaption.Text = this.ResourceManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.TaskitemDevice.Text", "76a1b383-b658-4716-9d05-7095879ce14f", "Device", ".");
                }
        }

        private void UpdateObserverState()
        {
            // All three conditions are required, e.g. channel -2 leaves zero subscriptions, so the
            // observer stays off even with a data manager and a valid path.
            this.channelObserver.Enabled = this.dataManager != null && this.FullDataPathValid && this.channelObserver.SubscriptionCount > 0;
        }

        private void UpdateObserverSubscriptions()
        {
            // Clear all message states and subscriptions first
            this.diagMsgStates.Clear();
            // This removes every subscription, including the mode subscription, so each branch
            // below must add back everything it needs.
            this.channelObserver.Clear();

            // Subscriptions for channel -1, .., 11
            if (this.channel >= -1)
                {
                // Subscribe for the overall status diag enumeration
                this.channelObserver.AddSubscription((int)GeneralSubscriptionId.DiagEnum, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.OverallStatus.EnumerationList"));
                }
 
            // Subscriptions for device diagnostics
            if (this.channel == -1)
                {
                // The device picture binds directly to the device overall status. No channel index
                // is involved.
                this.pictureboxDiagnosticState.DataPath = new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.OverallStatus");
                this.pictureboxDiagnosticState.DataPathValid = true;

                // The order of the two calls does not matter; each subscription is identified by
                // its enum id, 101 or 100.
                this.channelObserver.AddSubscription((int)DeviceSubscriptionId.MemoryError, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.MemoryError"));
                this.channelObserver.AddSubscription((int)DeviceSubscriptionId.DeviceError, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.DeviceError"));
                }
            // Subscriptions for non-negative channels
            else if (this.channel >= 0)
                {
                // The mode is subscribed for every non-negative channel, even before the mode is
                // known. This way the observer has a subscription and can be enabled.
                this.channelObserver.AddSubscription((int)GeneralSubscriptionId.CalteviaMode, new DataPath("PhysicalBlock.CALTEVIA_MODE"));

                // While the mode is unknown, the control is hidden, the picture is unbound and
                // stale messages are removed.
                if (!this.calteviaMode.HasValue)
                    {
                    this.Visible = false;
                    this.pictureboxDiagnosticState.DataPathValid = false;
                    this.messageareaAdditionalInfos.Messages.Clear();
                    }
                else if (this.calteviaMode == CalteviaMode.VC)
                    {
                    // VC channels are only 0 to 3. For example, channel 5 in VC mode falls to the
                    // else branch and is hidden.
                    if (this.channel < 4)
                        {
                        // For example, channel 2 gives
                        // "PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[2].OverallStatus".
                        this.pictureboxDiagnosticState.DataPath = new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].OverallStatus");
                        this.pictureboxDiagnosticState.DataPathValid = true;

                        // The VC channel name comes from DOFunctionBlock, while the BI branch
                        // reads it from DIFB.
                        this.channelObserver.AddSubscription((int)GeneralSubscriptionId.ChannelName, new DataPath("DOFunctionBlock[" + this.channel.ToString() + "].TaggedChannelName"));

                        // Thirteen VC fault subscriptions follow, ids 300 to 312, each bound to
                        // the flag of the same name under this channel.
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValveLeadBreak, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValveLeadBreak"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValveShortCircuit, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValveShortCircuit"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.SensorALeadBreak, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].SensorALeadBreak"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.SensorAShortCircuit, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].SensorAShortCircuit"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.SensorBLeadBreak, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].SensorBLeadBreak"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.SensorBShortCircuit, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].SensorBShortCircuit"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValveMechBlocked, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValveMechBlocked"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValvePositionMismatch, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValvePositionMismatch"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValveTravelCountLimitExceeded, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValveTravelCountLimitExceeded"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValveBreakTimeOpenCloseExceeded, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValveBreakTimeOpenCloseExceeded"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValveBreakTimeCloseOpenExceeded, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValveBreakTimeCloseOpenExceeded"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValveTravelTimeOpenCloseExceeded, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValveTravelTimeOpenCloseExceeded"));
                        this.channelObserver.AddSubscription((int)VcChannelSubscriptionId.ValveTravelTimeCloseOpenExceeded, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + this.channel.ToString() + "].ValveTravelTimeCloseOpenExceeded"));

                        // The control becomes visible only after all its subscriptions have been
                        // added.
                        this.Visible = true;
                        }
                    else
                    {
                        // A VC channel at index 4 or higher is hidden in the same way as an
                        // unknown mode.
                        this.Visible = false;
                        this.pictureboxDiagnosticState.DataPathValid = false;
                        this.messageareaAdditionalInfos.Messages.Clear();
                        }
                    }
                else if (this.calteviaMode == CalteviaMode.BI)
                    {
                    // The setter already limits the channel to below 12, so any accepted
                    // non-negative channel takes this branch.
                    if (this.channel < 12)
                        {
                        // For example, channel 7 gives
                        // "PhysicalBlock.NE107_STATUS_ARRAY.BiChannels[7].OverallStatus".
                        this.pictureboxDiagnosticState.DataPath = new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.BiChannels[" + this.channel.ToString() + "].OverallStatus");
                        this.pictureboxDiagnosticState.DataPathValid = true;

                        this.channelObserver.AddSubscription((int)GeneralSubscriptionId.ChannelName, new DataPath("DIFB[" + this.channel.ToString() + "].TaggedChannelName"));

                        // Only the two BI faults, ids 200 and 201, are watched for this channel.
                        this.channelObserver.AddSubscription((int)BiChannelSubscriptionId.SensorLeadBreak, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.BiChannels[" + this.channel.ToString() + "].SensorLeadBreak"));
                        this.channelObserver.AddSubscription((int)BiChannelSubscriptionId.SensorShortCircuit, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.BiChannels[" + this.channel.ToString() + "].SensorShortCircuit"));

                        this.Visible = true;
                        }
                    else
                        {
                        this.Visible = false;
                        this.pictureboxDiagnosticState.DataPathValid = false;
                        this.messageareaAdditionalInfos.Messages.Clear();
                        }
                    }
                }

            // Every rebuild ends here, so the enabled state always reflects the new subscription
            // count. For example, channel -2 ends up disabled.
            this.UpdateObserverState();
        }

        private void pictureboxDiagnosticState_ParameterStateChanged(object sender, ParameterStateChangedEventArgs e)
        {
            // The message area follows the picture box's enabled state, so both appear active or
            // inactive together.
            this.messageareaAdditionalInfos.Enabled = e.Enabled;
        }
    }
}
