/*
 * Shows tooltips and help tips for registered tooltip clients after a hover delay, or at once on a
 * help request. A client's mouse-enter records the hovered target and starts a timer of
 * InitialDelay. When the timer ticks, the client is asked for a template and the template is shown
 * in the tooltip window. Mouse-leave stops the timer and hides the shown template unless it claims
 * focus. Before any template is shown, its properties marked ambient are filled from this
 * component's defaults. The hovered target and the last shown template are state shared by the
 * client handlers and the timer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip
{
    /// <exclude />
    [ToolboxBitmap(typeof(ToolTip))]
    public class AdvancedTooltip : AdvancedTooltipBase
    {
        #region Constants

        internal const string AdvancedTooltipCategory = "Advanced Tooltip";

        #endregion        

        #region Fields

        /// <summary>
        /// Delay in milliseconds before a hover tooltip appears. It is copied into the timer
        /// interval on every new mouse-enter.
        /// </summary>
        private int initialDelay = 1000;
        /// <summary>
        /// Copied into templates whose visibility time is ambient.
        /// </summary>
        private uint visibilityTime = 5000;
        /// <summary>
        /// Ambient icon for hover tooltips; helptipIcon below is the ambient icon for context-help
        /// events.
        /// </summary>
        private Image tooltipIcon;
        private Image helptipIcon;
        private string helpFile;
        private string defaultHelpLinkText;
        /// <summary>
        /// Replaces TooltipHelpOpenMode.Ambient in templates, so this value itself must never be
        /// Ambient.
        /// </summary>
        private TooltipHelpOpenMode defaultHelpOpenMode = TooltipHelpOpenMode.Default;
        private string defaultHelpOpenParams;

        /// <summary>
        /// Performs the actual display. It is added to components in InitializeCommon, so it is
        /// disposed with this component.
        /// </summary>
        private TooltipWindow tooltipWindow = new TooltipWindow();
        /// <summary>
        /// Windows Forms timer, so Tick runs on the UI thread. It is restarted on each new hover
        /// target and stopped before a tooltip is shown.
        /// </summary>
        private Timer tooltipTimer = new Timer();
        /// <summary>
        /// Client plus nested arguments currently under the mouse, or null when nothing is hovered.
        /// The timer tick shows the tooltip for this target.
        /// </summary>
        private NestedObjectEventArgs hoveredControl;
        /// <summary>
        /// Template last shown through a hover or help request. A later enter or leave hides it
        /// unless its ClaimFocus is set.
        /// </summary>
        private ITooltipTemplate tooltipTemplate;

        #endregion

        #region Component Designer Stuff

        private System.ComponentModel.IContainer components;

        #endregion

        #region Properties

        [
        DefaultValue(1000),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        ]
        public int InitialDelay
        {
            get { return this.initialDelay; }
            set
            {
                // Zero or negative values are rejected because the value becomes a Windows Forms
                // Timer interval, which must be positive.
                if (value > 0)
                {
                    this.initialDelay = value;
                }
                else
                {
                    throw new ArgumentException("Invalid value! InitialDelay has to be greater than 0!");
                }
            }
        }

        [
        DefaultValue(5000),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        ]
        public uint VisibilityTime
        {
            get { return this.visibilityTime; }
            set { this.visibilityTime = value; }
        }

        [
        DefaultValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        ]
        public string HelpFile
        {
            get { return this.helpFile; }
            set { this.helpFile = value; }
        }

        [
        DefaultValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public string DefaultHelplinkText
        {
            get { return this.defaultHelpLinkText; }
            set { this.defaultHelpLinkText = value; }
        }

        [
        DefaultValue(TooltipHelpOpenMode.Default),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public TooltipHelpOpenMode DefaultHelpOpenMode
        {
            get { return this.defaultHelpOpenMode; }
            set
            {
                // Ambient means "use the component default", so allowing it here would leave
                // ambient templates with no concrete mode.
                if (value == TooltipHelpOpenMode.Ambient)
                {
                    throw new ArgumentException("Ambient is not a valid value for DEFAULT help open mode.", "DefaultHelpOpenMode");
                }
                this.defaultHelpOpenMode = value;
            }
        }

        [
        DefaultValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public string DefaultHelpOpenParams
        {
            get { return this.defaultHelpOpenParams; }
            set { this.defaultHelpOpenParams = value; }
        }

        [
        DefaultValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public Image TooltipIcon
        {
            get { return this.tooltipIcon; }
            set { this.tooltipIcon = value; }
        }

        [
        DefaultValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public Image HelptipIcon
        {
            get { return this.helptipIcon; }
            set { this.helptipIcon = value; }
        }

        [
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public bool TooltipsSuspended
        {
            get
            {
                // Suspension state lives in the tooltip window; this property only forwards to it.
                return this.tooltipWindow.TooltipsSuspended;
            }
            set
            {
                this.tooltipWindow.TooltipsSuspended = value;
            }
        }

        #endregion               

        # region Public methods

        /// <summary>
        /// If container is null, the Add call throws before any initialization happens.
        /// </summary>
        public AdvancedTooltip(System.ComponentModel.IContainer container)
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            container.Add(this);

            InitializeCommon();
        }

        public AdvancedTooltip()
        {
            InitializeCommon();            
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip window and timer, so disposing it releases
            // both.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                
            }
            base.Dispose(disposing);
        }

        #endregion

        # region Tooltip service

        /// <summary>
        /// Order matters: InitializeComponent creates the components container that the following
        /// lines add the window and timer to.
        /// </summary>
        private void InitializeCommon()
        {
            InitializeComponent();

            //
            // Register tooltip Window
            //
            this.components.Add(this.tooltipWindow);

            //
            // Register tooltip timer
            //
            this.components.Add(this.tooltipTimer);
            this.tooltipTimer.Tick += new System.EventHandler(this.tooltipTimer_Tick);

            //
            // Initialize tooltip service
            //
            base.InitializeTooltipProxy(this);
        }

        /// <summary>
        /// Each registered client routes its hover and help events into this component.
        /// OnUnregisterITooltipClient detaches the same handlers, because delegates to the same
        /// instance method compare equal.
        /// </summary>
        protected override void OnRegisterITooltipClient(ITooltipClient tooltipClient)
        {
            tooltipClient.TooltipMouseEnter += new ObjectEventHandler(this.ITooltipClient_MouseEnter);
            tooltipClient.TooltipMouseLeave += new ObjectEventHandler(this.ITooltipClient_MouseLeave);
            tooltipClient.TooltipHelpRequested += new ObjectHelpEventHandler(this.ITooltipClient_HelpRequested);
        }

        protected override void OnUnregisterITooltipClient(ITooltipClient tooltipClient)
        {
            tooltipClient.TooltipMouseEnter -= new ObjectEventHandler(this.ITooltipClient_MouseEnter);
            tooltipClient.TooltipMouseLeave -= new ObjectEventHandler(this.ITooltipClient_MouseLeave);
            tooltipClient.TooltipHelpRequested -= new ObjectHelpEventHandler(this.ITooltipClient_HelpRequested);
        }

        protected override void OnRegisterITooltipProxy(ITooltipProxy tooltipProxy)
        {
            tooltipProxy.InitializeTooltipProxy(this);
        }

        protected override void OnUnregisterITooltipProxy(ITooltipProxy tooltipProxy)
        {
            tooltipProxy.ReleaseTooltipProxy();
        }

        /// <summary>
        /// Direct show request from code. Ambient values are filled as for a hover tooltip. The
        /// tooltipTemplate field is not updated, so hover enter and leave never hide a template
        /// shown this way.
        /// </summary>
        public override bool ShowTooltip(ITooltipTemplate tooltipTemplate)
        {
            ClearTemplateAmbientValues(tooltipTemplate, TooltipEvent.ShowTooltip);
            return this.tooltipWindow.ShowTooltip(tooltipTemplate);
        }

        public override void HideTooltip(ITooltipTemplate tooltipTemplate)
        {
            this.tooltipWindow.HideTooltip(tooltipTemplate);
        }

        public override void HideTooltip()
        {
            this.tooltipWindow.HideTooltip();            
        }

        #endregion

        # region Tooltip client events

        /// <summary>
        /// Handled ends up true when a template was shown. It is also true for mouse or Shift help
        /// requests even without a template. A plain help request (ShowHelp) with no template
        /// leaves Handled false, so other help handling can still run.
        /// </summary>
        private void ITooltipClient_HelpRequested(object sender, ObjectEventArgs controlArgs, HelpEventArgs helpArgs)
        {
            // The client is later cast back to ITooltipClient to fetch its template, so other
            // senders are rejected.
            if (!(sender is ITooltipClient))
            {
                throw new ArgumentException("sender has to be an instance of ITooltipClient!", "sender");
            }

            // A request already handled elsewhere is left alone.
            if (!helpArgs.Handled)
            {
                TooltipEvent currentTooltipEvent = AdvancedTooltip.GetCurrentTooltipEvent();

                bool requestHandled = this.ShowTooltipInternal(currentTooltipEvent,
                        new NestedObjectEventArgs(sender, controlArgs));

                helpArgs.Handled = (requestHandled || currentTooltipEvent != TooltipEvent.ShowHelp);
            }
        }

        private void ITooltipClient_MouseEnter(object sender, ObjectEventArgs e)
        {
            if (!(sender is ITooltipClient))
            {
                throw new ArgumentException("sender has to be an instance of ITooltipClient!", "sender");
            }

            NestedObjectEventArgs hoverControl = new NestedObjectEventArgs(sender, e);
                      
            // Re-entering the target already stored does nothing, so a repeated enter does not
            // restart the delay.
            if (this.hoveredControl == null || !this.hoveredControl.Equals(hoverControl))
            {
                //
                // Calling tooltipTimer.Stop before tooltipTimer.Tick has been dequeued from
                // message queue may cause a race condition. The tick event may be called
                // even after tooltipTimer.Stop() has been called because tick event message
                // has been dequeued before the stop message.
                // However, stopping the timer is required because the initial delay will be
                // 0 if there have been previous ticks raised which havn't been processed due
                // the race condition.
                // To solve this, the timer waits for the current handler to return before 
                // calling stop(); the next call to tick event will be effectively suppressed
                // because of the hoverControl check.   
                //
                this.tooltipTimer.Stop();

                // A template that claims focus stays open when the mouse moves on; any other
                // template is hidden and forgotten.
                if ((this.tooltipTemplate != null) && !this.tooltipTemplate.ClaimFocus)
                {
                    this.tooltipWindow.HideTooltip(this.tooltipTemplate);
                    this.tooltipTemplate = null;
                }

                this.hoveredControl = hoverControl;
                // The interval is reset on every new target so the full InitialDelay applies each
                // time.
                this.tooltipTimer.Interval = this.initialDelay;
                this.tooltipTimer.Start();
            }
        }

        private void ITooltipClient_MouseLeave(object sender, ObjectEventArgs e)
        {
            // A leave event for a target other than the stored one is ignored, so a late leave
            // from an old control cannot cancel the new hover.
            if ((this.hoveredControl != null) &&
                this.hoveredControl.Equals(new NestedObjectEventArgs(sender, e)))
            {                
                this.tooltipTimer.Stop();

                if ((this.tooltipTemplate != null) && !this.tooltipTemplate.ClaimFocus)
                {
                    this.tooltipWindow.HideTooltip(this.tooltipTemplate);
                    this.tooltipTemplate = null;
                }
                this.hoveredControl = null;
            }
        }

        # endregion Tooltip client events

        #region Tooltip Timer

        private void tooltipTimer_Tick(object sender, System.EventArgs e)
        {
            // Hover tooltips are always requested with the ShowTooltip event.
            this.ShowTooltipInternal(TooltipEvent.ShowTooltip, this.hoveredControl);
        }

        /// <summary>
        /// Returns the window's show result, or false when the client supplies no template. The
        /// throw for a null target comes before anything changes. The timer is stopped first, so
        /// each hover shows its tooltip once instead of on every tick.
        /// </summary>
        private bool ShowTooltipInternal(TooltipEvent ttEvent, NestedObjectEventArgs ttControl)
        {
            if (ttControl == null)
            {
                throw new ArgumentException("ttControl argument must not be null", "ttControl");
            }

            this.tooltipTimer.Stop();

            // Both callers check beforehand that the sender is an ITooltipClient.
            ITooltipClient tooltipClient = ttControl.Object as ITooltipClient;
            ITooltipTemplate template = tooltipClient.GetTooltip(ttControl.NestedArgs, ttEvent);

            if (template != null)
            {
                tooltipTemplate = template;
                ClearTemplateAmbientValues(template, ttEvent);
                return this.tooltipWindow.ShowTooltip(tooltipTemplate);
            }
            return false;
        }

        /// <summary>
        /// Fills only the properties the template marks as ambient; explicit values are kept. A
        /// null template is ignored.
        /// </summary>
        private void ClearTemplateAmbientValues(ITooltipTemplate template, TooltipEvent ttEvent)
        {
            if (template != null)
            {
                // Icon depends on the event: ShowTooltip gives tooltipIcon, mouse or key context
                // help gives helptipIcon, and ShowHelp gives no icon.
                if (template.IsIconAmbient)
                {
                    if (ttEvent == TooltipEvent.ShowTooltip)
                    {
                        template.Icon = this.tooltipIcon;
                    }
                    else if ((ttEvent == TooltipEvent.ContextHelpRequestedByKey) ||
                             (ttEvent == TooltipEvent.ContextHelpRequestedByMouse))
                    {
                        template.Icon = this.helptipIcon;
                    }
                    else
                    {
                        template.Icon = null;
                    }
                }

                if (template.IsVisibilityTimeAmbient)
                {
                    template.VisibilityTime = this.visibilityTime;
                }

                if (template.IsHelpFileAmbient)
                {
                    template.HelpFile = this.helpFile;
                }

                if (template.IsHelplinkTextAmbient)
                {
                    template.HelplinkText = this.defaultHelpLinkText;
                }

                if (template.IsHelpOpenParamsAmbient)
                {
                    template.HelpOpenParams = this.defaultHelpOpenParams;
                }

                // Help open mode has no ambient flag; the Ambient enum value itself marks it.
                if (template.HelpOpenMode == TooltipHelpOpenMode.Ambient)
                {
                    template.HelpOpenMode = this.defaultHelpOpenMode;
                }
            }

        }

        #endregion Tooltip Timer

        #region Helper functions

        /// <summary>
        /// Classifies the current input state. Any pressed mouse button wins. Next comes Shift held
        /// alone: the equality test means Shift+Ctrl does not qualify. Everything else counts as
        /// ShowHelp. Example: Shift+Ctrl with no mouse button gives ShowHelp.
        /// </summary>
        public static TooltipEvent GetCurrentTooltipEvent()
        {
            if (Control.MouseButtons != MouseButtons.None)
            {
                return TooltipEvent.ContextHelpRequestedByMouse;
            }
            else if (Control.ModifierKeys == Keys.Shift)
            {
                return TooltipEvent.ContextHelpRequestedByKey;
            }
            return TooltipEvent.ShowHelp;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates the container that InitializeCommon fills and Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
