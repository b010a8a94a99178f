using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls.VirtualControls;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip
{
    /// <summary>
    /// Serves special <see cref="Control">Controls</see> as clients for an <see cref="AdvancedToolTipProvider" />.
    /// </summary>
    [ToolboxBitmap(typeof(ToolTip))]
    public class CustomControlTooltipClient : Component, ITooltipClient
    {
        #region Fields (10) 

        /// <summary>
        /// For internal use only.
        /// </summary>
        private ObjectEventHandler TooltipMouseEnterHandlers = null;
        /// <summary>
        /// For internal use only.
        /// </summary>
        private ObjectEventHandler TooltipMouseLeaveHandlers = null;
        /// <summary>
        /// For internal use only.
        /// </summary>
        private ObjectHelpEventHandler TooltipHelpHandlers = null;

        /// <summary>
        /// Container built by InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        private GetTooltipDelegate defaultTooltipDelegate;
        /// <summary>
        /// Keys are either Control or VirtualControl instances; a null value means the control
        /// falls back to the default delegate.
        /// </summary>
        private Dictionary<object, GetTooltipDelegate> tooltipControls = new Dictionary<object, GetTooltipDelegate>();
        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomControlTooltipClient" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public CustomControlTooltipClient(IContainer container)
        {
            // Registering with the container lets the container dispose this component along with
            // the form.
            container.Add(this);
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomControlTooltipClient" /> class.
        /// </summary>
        public CustomControlTooltipClient()
        {
            this.InitializeComponent();
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets or sets the default tooltip delegate. This delegate is called, if no delegate for a specific control could be found.
        /// </summary>
        /// <value>The default tooltip delegate.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GetTooltipDelegate DefaultTooltipDelegate
        {
            get { return this.defaultTooltipDelegate; }
            set { this.defaultTooltipDelegate = value; }
        }
        #endregion Properties 

        #region Methods (9) 

        // Public Methods (8) 

        /// <summary>
        /// Adds a control to the tooltip client list. The default tooltip delegate will be used to obtain the tooltip.
        /// </summary>
        /// <param name="ctrl">The 'normal' Windows Forms control.</param>
        public void AddTooltipControl(Control ctrl)
        {
            this.AddTooltipControl(ctrl, null);
        }

        /// <summary>
        /// Adds a control to the tooltip client list.
        /// </summary>
        /// <param name="ctrl">The 'normal' Windows Forms control.</param>
        /// <param name="tooltipDelegate">The tooltip delegate that will be used to obtain the tooltip for this control. (The global default tooltip is used, if no explicit tooltip is available.)</param>
        public void AddTooltipControl(Control ctrl, GetTooltipDelegate tooltipDelegate)
        {
            // A null control would fail on the event subscriptions below; the assert reports it
            // first.
            Trace.Assert(ctrl != null);
            // Handlers are attached only on the first registration, so adding the same control
            // again just replaces its delegate and never doubles the events.
            if (!this.tooltipControls.ContainsKey(ctrl))
            {
                ctrl.MouseEnter += new System.EventHandler(this.TooltipControl_MouseEnter);
                ctrl.MouseLeave += new System.EventHandler(this.TooltipControl_MouseLeave);
                ctrl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TooltipControl_HelpRequested);
            }
            // The indexer adds or overwrites, so a later call with null resets the control to the
            // default delegate.
            this.tooltipControls[ctrl] = tooltipDelegate;
        }

        /// <summary>
        /// Adds a control to the tooltip client list. The default tooltip delegate will be used to obtain the tooltip.
        /// </summary>
        /// <param name="ctrl">The <see cref="VirtualControl" /> based control.</param>
        public void AddTooltipControl(VirtualControl ctrl)
        {
            this.AddTooltipControl(ctrl, null);
        }

        /// <summary>
        /// Adds a control to the tooltip client list.
        /// </summary>
        /// <param name="ctrl">The <see cref="VirtualControl" /> based control.</param>
        /// <param name="tooltipDelegate">The tooltip delegate that will be used to obtain the tooltip for this control. (The global default tooltip is used, if no explicit tooltip is available.)</param>
        public void AddTooltipControl(VirtualControl ctrl, GetTooltipDelegate tooltipDelegate)
        {
            Trace.Assert(ctrl != null);
            // Virtual controls get no HelpRequested subscription; only mouse enter and leave drive
            // their tooltips.
            if (!this.tooltipControls.ContainsKey(ctrl))
            {
                ctrl.MouseEnter += new System.EventHandler(this.TooltipControl_MouseEnter);
                ctrl.MouseLeave += new System.EventHandler(this.TooltipControl_MouseLeave);
            }

            this.tooltipControls[ctrl] = tooltipDelegate;
        }

        /// <summary>
        /// Windows-Forms specific version of ContainsTooltipControl
        /// </summary>
        /// <param name="ctrl">The control.</param>
        /// <returns><c>true</c> if the <paramref name="ctrl" /> is registered with this tooltip client; otherwise, <c>false</c></returns>
        public bool ContainsTooltipControl(Control ctrl)
        {
            return this.tooltipControls.ContainsKey(ctrl);
        }

        /// <summary>
        /// VirtualControl specific version of ContainsTooltipControl
        /// </summary>
        /// <param name="ctrl">The control.</param>
        /// <returns><c>true</c> if the <paramref name="ctrl" /> is registered with this tooltip client; otherwise, <c>false</c></returns>
        public bool ContainsTooltipControl(VirtualControl ctrl)
        {
            return this.tooltipControls.ContainsKey(ctrl);
        }

        /// <summary>
        /// Removes a control from the tooltip client list.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        public void RemoveTooltipControl(Control ctrl)
        {
            if (this.tooltipControls.ContainsKey(ctrl))
            {
                // Removing works with a new delegate instance because delegates to the same method
                // on the same target compare equal.
                ctrl.MouseEnter -= new System.EventHandler(this.TooltipControl_MouseEnter);
                ctrl.MouseLeave -= new System.EventHandler(this.TooltipControl_MouseLeave);
                ctrl.HelpRequested -= new System.Windows.Forms.HelpEventHandler(this.TooltipControl_HelpRequested);

                // Unsubscribing happens only for registered controls, so removing an unknown
                // control does nothing.
                this.tooltipControls.Remove(ctrl);
            }
        }

        /// <summary>
        /// RemoveTooltipControl
        /// </summary>
        /// <param name="ctrl">The control.</param>
        public void RemoveTooltipControl(VirtualControl ctrl)
        {
            if (this.tooltipControls.ContainsKey(ctrl))
            {
                ctrl.MouseEnter -= new System.EventHandler(this.TooltipControl_MouseEnter);
                ctrl.MouseLeave -= new System.EventHandler(this.TooltipControl_MouseLeave);

                this.tooltipControls.Remove(ctrl);
            }
        }

        // Protected Methods (1) 

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }


        // Private Methods (5) 

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Raised by native .NET Forms controls.
        /// </summary>
        private void TooltipControl_MouseEnter(object sender, EventArgs e)
        {
            // The sender is wrapped so listeners receive the hovered control itself, not this
            // component, as the target.
            if (this.TooltipMouseEnterHandlers != null)
                this.TooltipMouseEnterHandlers(this, new ObjectEventArgs(sender));
        }

        /// <summary>
        /// Raised by native .NET Forms controls.
        /// </summary>
        private void TooltipControl_MouseLeave(object sender, EventArgs e)
        {
            if (this.TooltipMouseLeaveHandlers != null)
                this.TooltipMouseLeaveHandlers(this, new ObjectEventArgs(sender));
        }

        /// <summary>
        /// Only raised by native .NET Forms controls. Virtual controls -- as most of them are triggered by MouseEnter events only.
        /// </summary>
        private void TooltipControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Help already handled by someone else is not forwarded.
            if (this.TooltipHelpHandlers != null && !hlpevent.Handled)
                this.TooltipHelpHandlers(this, new ObjectEventArgs(sender), hlpevent);
        }

        #endregion Methods 

        #region Event Definitions (4) 

        /// <summary>
        /// This event is only intended for internal use (independent .NET -- AdvancedTooltipControlClient in future versions).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event ObjectEventHandler TooltipMouseEnter
        {
            // Backing delegates are combined by hand so the raise methods above can test them for
            // null directly.
            add { this.TooltipMouseEnterHandlers = (ObjectEventHandler)Delegate.Combine(this.TooltipMouseEnterHandlers, value); }
             remove { this.TooltipMouseEnterHandlers = (ObjectEventHandler)Delegate.Remove(this.TooltipMouseEnterHandlers, value); }
           
        }

        /// <summary>
        /// This event is only intended for internal use (independent .NET -- AdvancedTooltipControlClient in future versions).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event ObjectEventHandler TooltipMouseLeave
        {
            add { this.TooltipMouseLeaveHandlers = (ObjectEventHandler)Delegate.Combine(this.TooltipMouseLeaveHandlers, value); }
            remove { this.TooltipMouseLeaveHandlers = (ObjectEventHandler)Delegate.Remove(this.TooltipMouseLeaveHandlers, value); }
            
        }

        /// <summary>
        /// This event is only intended for internal use (independent .NET -- AdvancedTooltipControlClient in future versions)
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event ObjectHelpEventHandler TooltipHelpRequested
        {
            add { this.TooltipHelpHandlers = (ObjectHelpEventHandler)Delegate.Combine(this.TooltipHelpHandlers, value); }
            remove { this.TooltipHelpHandlers = (ObjectHelpEventHandler)Delegate.Remove(this.TooltipHelpHandlers, value); }
            
        }


        #endregion Event Definitions 


        #region ITooltipClient Members

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="destObject">The destination object.</param>
        /// <param name="ttEvent">The tt event.</param>
        /// <returns></returns>
        public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
        {
            // A control that is not registered and one registered with null both fall through to
            // the default delegate.
            GetTooltipDelegate tooltipDelegate;
            if (!this.tooltipControls.TryGetValue(destObject.Object, out tooltipDelegate) || tooltipDelegate == null)
                tooltipDelegate = this.defaultTooltipDelegate;

            // With no delegate at all the result is null, meaning no tooltip.
            if (tooltipDelegate != null)
                return tooltipDelegate(destObject.Object, ttEvent);
            else
                return null;

        }

        #endregion
    }
}
