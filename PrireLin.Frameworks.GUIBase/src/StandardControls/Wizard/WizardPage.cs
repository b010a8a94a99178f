/*
 * Implements one page of a wizard control. The constructor creates five captioned WizardAction
 * objects and three caption-less VirtualWizardAction objects. Each is exposed read-only so the
 * designer edits and serializes its contents in place. Handlers for the ten page events live in
 * the inherited Events list, keyed by static token objects. Code in the same assembly fires them
 * through the internal Raise methods, which go through protected virtual On methods. The tooltip
 * proxy is created in InitializeComponent, owned by the components container, and has its setup
 * and release forwarded through ITooltipProxy.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Frameworks.GUIBase.Design;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
	/// <summary>
	/// Hidden from the toolbox, so pages are added through a wizard rather than dropped directly;
	/// design-time behaviour comes from WizardPageDesigner.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(WizardPageDesigner))]
	[DefaultEvent("Click")]
	public class WizardPage : ContainerUserControl, ITooltipProxy
	{
		/// <summary>
		/// Owns the tooltip proxy, so disposing this container in Dispose also disposes the proxy.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Created once in InitializeComponent and never reassigned; both ITooltipProxy methods use
		/// it, so they require the constructor to have run.
		/// </summary>
		protected AdvancedTooltipProxy	tooltipProxy;

		/// <summary>
		/// The action fields are assigned only in the constructor, and the properties expose no
		/// setters, so each page keeps the same action instances for its lifetime.
		/// </summary>
		private WizardAction actionNext;
		private WizardAction actionBack;
		private WizardAction actionCancel;
		private WizardAction actionClose;
		private WizardAction actionRestart;
		/// <summary>
		/// Virtual actions get only a session action, a page selection and a flag; the flag is true
		/// for the two connection actions and false for external close.
		/// </summary>
		private VirtualWizardAction actionExternalClose;
		private VirtualWizardAction actionConnectionBreak;
		private VirtualWizardAction actionConnectionEstablished;
		/// <summary>
		/// Nothing in this class reads these two flags; they are only stored and returned.
		/// </summary>
		private bool restartVisible;
		private bool closeVisible;
		/// <summary>
		/// Also controls the Next action's caption, through the StartVisible setter.
		/// </summary>
		private bool startVisible;

		// Events
		static readonly Object EVENT_ENTER							= new Object();
		/// <summary>
		/// Each key is compared only by reference to find its handler list in Events, so every
		/// event needs its own distinct object.
		/// </summary>
		static readonly Object EVENT_LEAVE							= new Object();

		static readonly Object EVENT_BACK							= new Object();
		static readonly Object EVENT_NEXT							= new Object();
		static readonly Object EVENT_CANCEL							= new Object();
		static readonly Object EVENT_RESTART						= new Object();
		static readonly Object EVENT_CLOSE							= new Object();

		static readonly Object EVENT_CONNECTION_BREAK				= new Object();
		static readonly Object EVENT_CONNECTION_ESTABLISHED			= new Object();
		static readonly Object EVENT_EXTERNAL_CLOSE					= new Object();


		/// <summary>
		/// Must run before any use of tooltipProxy; the constructor calls it first.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tooltipProxy = new PrireLin.Components.GUI.NativeControls.AdvancedTooltip.AdvancedTooltipProxy(this.components);
			// 
			// WizardPage
			// 
			this.Name = "WizardPage";
		}
		/// <summary>
		/// Managed components are disposed only on an explicit dispose (disposing true);
		/// base.Dispose runs in both cases.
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

		/// <summary>
		/// Actions are created after InitializeComponent and before any property can be read, so
		/// none of the action getters ever returns null.
		/// </summary>
		public WizardPage()
		{
			InitializeComponent();

			// standard actions
			actionNext = new WizardAction(ActionCaption.Next, SessionAction.None, PageSelection.NextPage);
			actionBack = new WizardAction(ActionCaption.Back, SessionAction.None, PageSelection.PreviousPage);
			// Cancel reverts the session and jumps to the last page, while Close cancels the
			// session without changing page; Restart returns to the first page without touching
			// the session.
			actionCancel = new WizardAction(ActionCaption.Cancel, SessionAction.Revert, PageSelection.LastPage);
			actionClose = new WizardAction(ActionCaption.Close, SessionAction.Cancel, PageSelection.None);
			actionRestart = new WizardAction(ActionCaption.Restart, SessionAction.None, PageSelection.FirstPage);

			// virtual actions
			actionConnectionBreak = new VirtualWizardAction(SessionAction.None, PageSelection.None, true);
			actionConnectionEstablished = new VirtualWizardAction(SessionAction.None, PageSelection.None, true);
			actionExternalClose = new VirtualWizardAction(SessionAction.None, PageSelection.None, false);

		}

		/// <summary>
		/// Content serialization makes the designer write the properties of the existing action
		/// object rather than assign a new one, which fits the missing setter.
		/// </summary>
		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizardAction NextAction
		{
			get
			{
				return actionNext;
			}
		}

		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizardAction BackAction
		{
			get
			{
				return actionBack;
			}
		}

		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizardAction CancelAction
		{
			get
			{
				return actionCancel;
			}
		}

		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizardAction CloseAction
		{
			get
			{
				return actionClose;
			}
		}

		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizardAction RestartAction
		{
			get
			{
				return actionRestart;
			}
		}

		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VirtualWizardAction ExternalCloseAction
		{
			get
			{
				return actionExternalClose;
			}
		}

		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VirtualWizardAction ConnectionBreakAction
		{
			get
			{
				return actionConnectionBreak;
			}
		}

		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VirtualWizardAction ConnectionEstablishedAction
		{
			get
			{
				return actionConnectionEstablished;
			}
		}

		/// <summary>
		/// Purely stored; setting it has no side effect inside this class.
		/// </summary>
		[Category("Wizard")]
		[DefaultValue(false)]
		public bool RestartVisible
		{
			get
			{
				return restartVisible;
			}
			set
			{
				restartVisible = value;
			}
		}

		[Category("Wizard")]
		[DefaultValue(false)]
		public bool StartVisible
		{
			get
			{
				return startVisible;
			}
			set
			{
				// The caption is touched only when the value really changes. Example: a new page
				// has false; setting true sets the Next caption to Start, setting true again does
				// nothing, and setting false restores Next. A caption set elsewhere therefore
				// survives a repeated assignment.
				if( value != startVisible )
				{
					startVisible = value;
					if( startVisible )
					{
						// page is first page
						NextAction.Caption = ActionCaption.Start;
					}
					else
					{
						// page is not first page
						NextAction.Caption = ActionCaption.Next;
					}
				}
			}
		}

		[Category("Wizard")]
		[DefaultValue(false)]
		public bool CloseVisible
		{
			get
			{
				return closeVisible;
			}
			// Like RestartVisible, only stored; no caption or action changes here.
			set
			{
				closeVisible = value;
			}
		}

		/// <summary>
		/// Hidden from the property grid because the value is computed and read-only.
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get
			{
				// only page of wizard have a index
				if( Parent != null && (Parent as Wizard) != null )
				{
					// Yields the position in the parent wizard's Pages list, or -1 from IndexOf if
					// the page is not in that list.
					return (Parent as Wizard).Pages.IndexOf(this);
				}
				// Also returned when the page has no parent or its parent is some other control.
				return -1;
			}
		}

		#region Events

		/// <summary>
		/// The event accessors delegate storage to the inherited Events list, so a page with no
		/// subscribers stores no handler entries.
		/// </summary>
		[Category("Wizard")]
		public event PageSwitchEventHandler PageEnter
		{
			add
			{
				Events.AddHandler(EVENT_ENTER, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_ENTER, value);
			}
		}

		[Category("Wizard")]
		public event PageSwitchEventHandler PageLeave
		{
			add
			{
				Events.AddHandler(EVENT_LEAVE, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_LEAVE, value);
			}
		}

		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Back
		{
			add
			{
				Events.AddHandler(EVENT_BACK, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_BACK, value);
			}
		}

		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Next
		{
			add
			{
				Events.AddHandler(EVENT_NEXT, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_NEXT, value);
			}
		}

		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Cancel
		{
			add
			{
				Events.AddHandler(EVENT_CANCEL, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_CANCEL, value);
			}
		}

		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Restart
		{
			add
			{
				Events.AddHandler(EVENT_RESTART, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_RESTART, value);
			}
		}

		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Close
		{
			add
			{
				Events.AddHandler(EVENT_CLOSE, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_CLOSE, value);
			}
		}

		/// <summary>
		/// Unlike the other action events, this one uses ActionPageSwitchEventHandler and its
		/// argument type, so its handlers are not interchangeable with those of Close or Cancel.
		/// </summary>
		[Category("Wizard")]
		public event ActionPageSwitchEventHandler ExternalClose
		{
			add
			{
				Events.AddHandler(EVENT_EXTERNAL_CLOSE, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_EXTERNAL_CLOSE, value);
			}
		}

		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler ConnectionBreak
		{
			add
			{
				Events.AddHandler(EVENT_CONNECTION_BREAK, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_CONNECTION_BREAK, value);
			}
		}

		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler ConnectionEstablished
		{
			add
			{
				Events.AddHandler(EVENT_CONNECTION_ESTABLISHED, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_CONNECTION_ESTABLISHED, value);
			}
		}

		#region OnEvent routines

		/// <summary>
		/// Events returns null when nobody subscribed, hence the check. An override that skips the
		/// base call stops all subscribed handlers from running.
		/// </summary>
		protected virtual void OnPageEnter(PageSwitchEventArgs e)
		{
			PageSwitchEventHandler eventHandler = (PageSwitchEventHandler)Events[EVENT_ENTER];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		protected virtual void OnPageLeave(PageSwitchEventArgs e)
		{
			PageSwitchEventHandler eventHandler = (PageSwitchEventHandler)Events[EVENT_LEAVE];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		/// <summary>
		/// Handlers receive the event args object passed in, so any changes they make to it are
		/// visible to the caller of the Raise method afterwards.
		/// </summary>
		protected virtual void OnBack(ExtActionPageSwitchEventArgs e)
		{
			ExtActionPageSwitchEventHandler eventHandler = (ExtActionPageSwitchEventHandler)Events[EVENT_BACK];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		protected virtual void OnNext(ExtActionPageSwitchEventArgs e)
		{
			ExtActionPageSwitchEventHandler eventHandler = (ExtActionPageSwitchEventHandler)Events[EVENT_NEXT];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		protected virtual void OnCancel(ExtActionPageSwitchEventArgs e)
		{
			ExtActionPageSwitchEventHandler eventHandler = (ExtActionPageSwitchEventHandler)Events[EVENT_CANCEL];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		protected virtual void OnRestart(ExtActionPageSwitchEventArgs e)
		{
			ExtActionPageSwitchEventHandler eventHandler = (ExtActionPageSwitchEventHandler)Events[EVENT_RESTART];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		protected virtual void OnClose(ExtActionPageSwitchEventArgs e)
		{
			ExtActionPageSwitchEventHandler eventHandler = (ExtActionPageSwitchEventHandler)Events[EVENT_CLOSE];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		protected virtual void OnConnectionBreak(ExtActionPageSwitchEventArgs e)
		{
			ExtActionPageSwitchEventHandler eventHandler = (ExtActionPageSwitchEventHandler)Events[EVENT_CONNECTION_BREAK];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		protected virtual void OnConnectionEstablished(ExtActionPageSwitchEventArgs e)
		{
			ExtActionPageSwitchEventHandler eventHandler = (ExtActionPageSwitchEventHandler)Events[EVENT_CONNECTION_ESTABLISHED];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		protected virtual void OnExternalClose(ActionPageSwitchEventArgs e)
		{
			ActionPageSwitchEventHandler eventHandler = (ActionPageSwitchEventHandler)Events[EVENT_EXTERNAL_CLOSE];
			if (eventHandler != null) 
			{
				eventHandler(this, e);
			}
		}

		#endregion // OnEvent Routines

		#region Raising Events

		/// <summary>
		/// The Raise wrappers are internal, so only code in this assembly can fire page events, and
		/// they still pass through the overridable On methods.
		/// </summary>
		internal void RaiseEnterEvent(PageSwitchEventArgs e)
		{
			OnPageEnter(e);
		}

		internal void RaiseLeaveEvent(PageSwitchEventArgs e)
		{
			OnPageLeave(e);
		}

		internal void RaiseBackEvent(ExtActionPageSwitchEventArgs e)
		{
			OnBack(e);
		}

		internal void RaiseNextEvent(ExtActionPageSwitchEventArgs e)
		{
			OnNext(e);
		}

		internal void RaiseCancelEvent(ExtActionPageSwitchEventArgs e)
		{
			OnCancel(e);
		}

		internal void RaiseRestartEvent(ExtActionPageSwitchEventArgs e)
		{
			OnRestart(e);
		}

		internal void RaiseCloseEvent(ExtActionPageSwitchEventArgs e)
		{
			OnClose(e);
		}

		internal void RaiseConnectionBreakEvent(ExtActionPageSwitchEventArgs e)
		{
			OnConnectionBreak(e);
		}

		internal void RaiseConnectionEstablishedEvent(ExtActionPageSwitchEventArgs e)
		{
			OnConnectionEstablished(e);
		}

		/// <summary>
		/// Takes ActionPageSwitchEventArgs to match the ExternalClose handler type.
		/// </summary>
		internal void RaiseExternalCloseEvent(ActionPageSwitchEventArgs e)
		{
			OnExternalClose(e);
		}

		#endregion

		#endregion

		#region ITooltipProxy Member

		/// <summary>
		/// Casts the proxy to AdvancedTooltipBase and passes the manager on; this page keeps no
		/// reference to the manager itself.
		/// </summary>
		public void InitializeTooltipProxy(ITooltipManager tooltipManager)
		{
			((AdvancedTooltipBase)tooltipProxy).InitializeTooltipProxy(tooltipManager);
		}

		/// <summary>
		/// Forwards release to the proxy; it has no effect on the proxy's ownership by the
		/// components container.
		/// </summary>
		public void ReleaseTooltipProxy()
		{
			((AdvancedTooltipBase)tooltipProxy).ReleaseTooltipProxy();
		}

		#endregion
	}
}
