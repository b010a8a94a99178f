/*
 * Attaches tooltip and help-tip settings to WinForms controls as designer extender properties, and
 * passes those controls' mouse and help events on to a tooltip manager. AdvancedTooltipBase keeps
 * a settings map per control. The first time a setting is stored for a control, it hooks that
 * control's MouseEnter, MouseLeave and HelpRequested events and re-raises them as ITooltipClient
 * events. GetTooltip turns the stored settings back into a template when a caller passes those
 * event arguments back. Components that are themselves clients or proxies go into separate lists
 * instead of the map. AdvancedTooltipRealProxy links these lists into a chain: once
 * InitializeTooltipProxy gives it a manager, it registers with that manager and acts as manager
 * for its own proxies. It also forwards its clients' events upward in nested arguments and unwraps
 * them again in GetTooltip, passing every template through TooltipRequested.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip
{
	#region Types

	/// <summary>
	/// ProvideProperty exposes each Get/Set pair below as one extender property on the extended
	/// object. The getters of the two Detected properties register the object as a side effect, so
	/// the designer merely reading them in the property grid is enough to enroll it.
	/// </summary>
	[ToolboxItem(false)]
	[ProvideProperty("TooltipText", typeof(Control))]
	[ProvideProperty("TooltipCaption", typeof(Control))]
	[ProvideProperty("HelptipText", typeof(Control))]
	[ProvideProperty("HelptipCaption", typeof(Control))]
	[ProvideProperty("HelptipHelplinkText", typeof(Control))]
	[ProvideProperty("HelptipHelplinkVisible", typeof(Control))]
	[ProvideProperty("HelpOpenMode", typeof(Control))]
	[ProvideProperty("HelpOpenParameter", typeof(Control))]
	[ProvideProperty("AdvancedTooltipProxyDetected", typeof(Component))]
	[ProvideProperty("AdvancedTooltipClientDetected", typeof(Component))]
	public class AdvancedTooltipBase : Component, IExtenderProvider, ITooltipManager, ITooltipProvider, ITooltipProxy, ITooltipClient
	{
		/// <summary>
		/// Settings per plain control. An entry exists only after a setter has been called for that
		/// control; until then the getters return their declared defaults and nothing is hooked.
		/// </summary>
		protected Dictionary<Control, TooltipInformation> tooltipControls = new Dictionary<Control, TooltipInformation>();
		/// <summary>
		/// Registered clients, kept free of duplicates by RegisterTooltipClient. This can include
		/// this instance itself, added when the first control entry is created.
		/// </summary>
		protected List<ITooltipClient> advancedTooltipControls = new List<ITooltipClient>();
		/// <summary>
		/// Registered proxies. The register overload refuses this instance, so it never appears
		/// here.
		/// </summary>
		protected List<ITooltipProxy> tooltipProxies = new List<ITooltipProxy>();

		/// <summary>
		/// Manager that ShowTooltip and HideTooltip forward to. It is null until
		/// InitializeTooltipProxy runs and becomes null again after ReleaseTooltipProxy.
		/// </summary>
		protected ITooltipManager tooltipManager;

		public AdvancedTooltipBase() { }

		#region Properties

		[DefaultValue(false)]
		[Category("Advanced Tooltip")]
		[Description("This property can't be changed. It is just a confirmation that the AdvancedTooltip component has recognized this control supporting ITooltipExtender interface.")]
		public bool GetAdvancedTooltipProxyDetected(Component tooltipProxy)
		{
			// The exclusion of this instance keeps the component from becoming its own proxy when
			// the designer offers it the property.
			if ((tooltipProxy is ITooltipProxy) && (!Object.ReferenceEquals(tooltipProxy, this)))
			{
				RegisterTooltipClient(tooltipProxy as ITooltipProxy);
				return true;
			}
			return false;
		}

		public void SetAdvancedTooltipProxyDetected(Component tooltipProxy, bool value)
		{
			// Only true registers; setting false leaves an existing registration in place.
			if ((tooltipProxy is ITooltipProxy) && (!Object.ReferenceEquals(tooltipProxy, this)) && (value == true))
			{
				RegisterTooltipClient(tooltipProxy as ITooltipProxy);
			}
		}



		[DefaultValue(false)]
		[Category("Advanced Tooltip")]
		[Description("This property can't be changed. It is just a confirmation that the AdvancedTooltip component has recognized this control supporting IAdvancedTooltip interface.")]
		public bool GetAdvancedTooltipClientDetected(Component tooltipClient)
		{
			// The argument is cast to ITooltipClient, so the client overload is chosen and the
			// object goes into the client list rather than the proxy list.
			if (tooltipClient is ITooltipClient)
			{
				RegisterTooltipClient(tooltipClient as ITooltipClient);
				return true;
			}
			return false;
		}

		public void SetAdvancedTooltipClientDetected(Component tooltipClient, bool value)
		{
			if ((tooltipClient is ITooltipClient) && (value == true))
			{
				RegisterTooltipClient(tooltipClient as ITooltipClient);
			}
		}



		/// <summary>
		/// Each getter returns its DefaultValue when the control has no entry, so the designer sees
		/// unset controls as unchanged and serializes nothing for them.
		/// </summary>
		[DefaultValue(null)]
		[Category("Advanced Tooltip")]
		public string GetTooltipCaption(Control control)
		{
			TooltipInformation entry;
			// TryGetValue has no side effects, so reading a property never creates an entry or
			// hooks events; only the setters do.
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				return null;
			}
			return entry.TooltipCaption;
		}

		public void SetTooltipCaption(Control control, string value)
		{
			// Goes through GetTooltipInfo, which creates the entry and hooks the control's events
			// on the first set and throws for ITooltipClient controls.
			GetTooltipInfo(control).TooltipCaption = value;
		}

		[DefaultValue(null)]
		[Category("Advanced Tooltip")]
		public string GetTooltipText(Control control)
		{
			TooltipInformation entry;
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				return null;
			}
			return entry.TooltipText;
		}

		public void SetTooltipText(Control control, string value)
		{
			GetTooltipInfo(control).TooltipText = value;
		}



		[DefaultValue(null)]
		[Category("Advanced Tooltip")]
		public string GetHelptipCaption(Control control)
		{
			TooltipInformation entry;
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				return null;
			}
			return entry.HelptipCaption;
		}

		public void SetHelptipCaption(Control control, string value)
		{
			GetTooltipInfo(control).HelptipCaption = value;
		}

		[DefaultValue(null)]
		[Category("Advanced Tooltip")]
		public string GetHelptipText(Control control)
		{
			TooltipInformation entry;
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				return null;
			}
			return entry.HelptipText;
		}

		public void SetHelptipText(Control control, string value)
		{
			GetTooltipInfo(control).HelptipText = value;
		}



		[DefaultValue(true)]
		[Category("Advanced Tooltip")]
		public bool GetHelptipHelplinkVisible(Control control)
		{
			TooltipInformation entry;
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				// A missing entry yields true, the same as the DefaultValue(true) above.
				return true;
			}
			return entry.HelptipHelplinkVisible;
		}

		public void SetHelptipHelplinkVisible(Control control, bool value)
		{
			GetTooltipInfo(control).HelptipHelplinkVisible = value;
		}



		[DefaultValue(null)]
		[Category("Advanced Tooltip")]
		public string GetHelptipHelplinkText(Control control)
		{
			TooltipInformation entry;
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				return null;
			}
			return entry.HelptipHelplinkText;
		}

		public void SetHelptipHelplinkText(Control control, string value)
		{
			GetTooltipInfo(control).HelptipHelplinkText = value;
		}


		[DefaultValue(TooltipHelpOpenMode.Ambient)]
		[Category("Advanced Tooltip")]
		public TooltipHelpOpenMode GetHelpOpenMode(Control control)
		{
			TooltipInformation entry;
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				// A missing entry yields Ambient, matching the declared default.
				return TooltipHelpOpenMode.Ambient;
			}
			return entry.HelpOpenMode;
		}

		public void SetHelpOpenMode(Control control, TooltipHelpOpenMode value)
		{
			GetTooltipInfo(control).HelpOpenMode = value;
		}



		[DefaultValue(null)]
		[Category("Advanced Tooltip")]
		public string GetHelpOpenParameter(Control control)
		{
			TooltipInformation entry;
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				return null;
			}
			return entry.HelpOpenParameter;
		}

		public void SetHelpOpenParameter(Control control, string value)
		{
			GetTooltipInfo(control).HelpOpenParameter = value;
		}



		#endregion

		#region Methods

		/// <summary>
		/// Returns the entry for a control, creating it on first use. Controls implementing
		/// ITooltipClient are refused with InvalidOperationException because they supply their
		/// tooltips through that interface, not through stored settings.
		/// </summary>
		private TooltipInformation GetTooltipInfo(Control control)
		{
			if (control is ITooltipClient)
			{
				throw new InvalidOperationException("Setting tooltip properties for objects implementing ITooltipClient is not allowed! Everything is handled via ITooltipClient interface.");
			}
			TooltipInformation entry;
			if (!tooltipControls.TryGetValue(control, out entry))
			{
				// When the map goes from empty to one entry, this instance adds itself to its own
				// client list. ReleaseTooltipProxy undoes this only while the map still has
				// entries.
				if (tooltipControls.Count == 0)
				{
					RegisterTooltipClient((ITooltipClient)this);
				}
				entry = new TooltipInformation();
				tooltipControls.Add(control, entry);
				// Handlers are attached once per control, at entry creation, so setting several
				// properties never subscribes twice.
				control.MouseEnter += dotNetControl_MouseEnter;
				control.MouseLeave += dotNetControl_MouseLeave;
				control.HelpRequested += dotNetControl_HelpRequested;
			}
			return entry;
		}

		private void dotNetControl_MouseEnter(object sender, EventArgs e)
		{
			// The raw control becomes the argument's object; GetTooltip later casts that object
			// back to Control to find its entry.
			OnTooltipMouseEnter(new ObjectEventArgs(sender));
		}

		private void dotNetControl_MouseLeave(object sender, EventArgs e)
		{
			OnTooltipMouseLeave(new ObjectEventArgs(sender));
		}

		private void dotNetControl_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			OnTooltipHelpRequested(new ObjectEventArgs(sender), hlpevent);
		}

		#region IExtenderProvider Members

		public bool CanExtend(object extendee)
		{
			// Proxies qualify unless they are the designer's root component, so a proxy being
			// designed does not extend itself. Without a designer host, ownControl stays null and
			// every proxy qualifies.
			if (extendee is ITooltipProxy)
			{
				Control ownControl = null;
				IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (host != null)
				{
					ownControl = host.RootComponent as Control;
				}
				return (extendee != ownControl);
			}
			return (extendee is Control) || (extendee is ITooltipClient);
		}

		#endregion

		#region Implementation of ITooltipInformationProvider

		#region Method implementations of ITooltipManager

		/// <summary>
		/// Register the control as a tooltip owner in the tooltip manager
		/// </summary>
		/// <param name="tooltipClient">Control to register</param>
		public void RegisterTooltipClient(ITooltipClient tooltipClient)
		{
			// Null and already-listed clients are ignored, so OnRegisterITooltipClient runs once
			// per actual addition.
			if (tooltipClient != null)
			{
				if (!advancedTooltipControls.Contains(tooltipClient))
				{
					advancedTooltipControls.Add(tooltipClient);
					OnRegisterITooltipClient(tooltipClient);
				}
			}
		}

		/// <summary>
		/// Unregister the control as a tooltip owner in the tooltip manager
		/// </summary>
		/// <param name="tooltipClient">Control to unregister</param>
		public void UnregisterTooltipClient(ITooltipClient tooltipClient)
		{
			if (tooltipClient != null)
			{
				if (advancedTooltipControls.Contains(tooltipClient))
				{
					// The hook runs before removal, so overrides still find the client in the list
					// while detaching from it.
					OnUnregisterITooltipClient(tooltipClient);
					advancedTooltipControls.Remove(tooltipClient);
				}
			}
		}

		/// <summary>
		/// Register the control as a tooltip proxy (inherited from tooltip client) in the tooltip manager
		/// </summary>
		/// <param name="tooltipProxy">Proxy to register</param>
		public void RegisterTooltipClient(ITooltipProxy tooltipProxy)
		{
			if (tooltipProxy != null)
			{
				// Besides skipping duplicates, this refuses this instance, so a proxy cannot chain
				// to itself.
				if ((!tooltipProxies.Contains(tooltipProxy)) && (!Object.ReferenceEquals(tooltipProxy, this)))
				{
					tooltipProxies.Add(tooltipProxy);
					OnRegisterITooltipProxy(tooltipProxy);
				}
			}
		}
		/// <summary>
		/// Unregister the control as a tooltip proxy (inherited from tooltip client) in the tooltip manager
		/// </summary>
		/// <param name="tooltipProxy">Proxy to unregister</param>
		public void UnregisterTooltipClient(ITooltipProxy tooltipProxy)
		{
			if (tooltipProxy != null)
			{
				if (tooltipProxies.Contains(tooltipProxy))
				{
					// As with clients, the hook runs before the proxy leaves the list.
					OnUnregisterITooltipProxy(tooltipProxy);
					tooltipProxies.Remove(tooltipProxy);
				}
			}
		}

		/// <summary>
		/// Displays a tooltip with the corresponding relative positioning method
		/// </summary>
		/// <param name="tooltipTemplate">The tooltip template description the desired appearance of the tooltip</param>
		/// <returns>true, if tooltip was opened, otherwise false</returns>
		public virtual bool ShowTooltip(ITooltipTemplate tooltipTemplate)
		{
			// Returns false when no manager is set; otherwise it returns the manager's own result.
			return ((tooltipManager != null) && (tooltipManager.ShowTooltip(tooltipTemplate)));
		}

		/// <summary>
		/// Hides the tooltip if the specified template is currently displayed
		/// </summary>
		/// <param name="tooltipTemplate">The tooltip template to hide</param>
		public virtual void HideTooltip(ITooltipTemplate tooltipTemplate)
		{
			// The manager must also implement ITooltipProvider, or the cast throws
			// InvalidCastException.
			if (tooltipManager != null)
			{
				((ITooltipProvider)tooltipManager).HideTooltip(tooltipTemplate);
			}
		}

		/// <summary>
		/// Hides the tooltip if there is one currently displayed
		/// </summary>
		public virtual void HideTooltip()
		{
			if (tooltipManager != null)
			{
				((ITooltipProvider)tooltipManager).HideTooltip();
			}
		}

		#endregion

		#region Method implementations of ITooltipProxy

		public void InitializeTooltipProxy(ITooltipManager tooltipManager)
		{
			// The manager is stored before the hook so that overrides can use it.
			this.tooltipManager = tooltipManager;
			OnInitializeTooltipProxy();
		}

		public void ReleaseTooltipProxy()
		{
			// The hook runs while tooltipManager is still set; AdvancedTooltipRealProxy's override
			// dereferences it, so clearing the field first would throw.
			OnReleaseTooltipProxy();
			// Mirrors the self-registration made when the first control entry was created.
			if (tooltipControls.Count > 0)
			{
				UnregisterTooltipClient((ITooltipClient)this);
			}
			this.tooltipManager = null;
		}

		#endregion

		#region ITooltipClient event & implementation

		/// <summary>
		/// Backing delegate for the explicitly implemented interface event. Outside code can
		/// subscribe only through an ITooltipClient reference, while the On methods below raise it
		/// directly.
		/// </summary>
		event ObjectEventHandler iTooltipClientTooltipMouseEnter;

		event ObjectEventHandler ITooltipClient.TooltipMouseEnter
		{
			add
			{
				iTooltipClientTooltipMouseEnter += value;
			}
			remove
			{
				iTooltipClientTooltipMouseEnter -= value;
			}
		}

		event ObjectEventHandler iTooltipClientTooltipMouseLeave;

		event ObjectEventHandler ITooltipClient.TooltipMouseLeave
		{
			add
			{
				iTooltipClientTooltipMouseLeave += value;
			}
			remove
			{
				iTooltipClientTooltipMouseLeave -= value;
			}
		}

		event ObjectHelpEventHandler iTooltipClientHelpRequested;

		event ObjectHelpEventHandler ITooltipClient.TooltipHelpRequested
		{
			add
			{
				iTooltipClientHelpRequested += value;
			}
			remove
			{
				iTooltipClientHelpRequested -= value;
			}
		}

		protected void OnTooltipMouseEnter(ObjectEventArgs e)
		{
			if (iTooltipClientTooltipMouseEnter != null)
			{
				// The sender is this instance, not the control; the control travels inside the
				// event arguments.
				iTooltipClientTooltipMouseEnter(this, e);
			}
		}

		protected void OnTooltipMouseLeave(ObjectEventArgs e)
		{
			if (iTooltipClientTooltipMouseLeave != null)
			{
				iTooltipClientTooltipMouseLeave(this, e);
			}
		}

		protected void OnTooltipHelpRequested(ObjectEventArgs oea, HelpEventArgs hea)
		{
			// Help that an earlier handler already marked as handled is not forwarded.
			if ((iTooltipClientHelpRequested != null) && (hea.Handled == false))
			{
				iTooltipClientHelpRequested(this, oea, hea);
			}
		}

		/// <summary>
		/// Gets the correct tooltip template appropriate to this instance if this instance manages the called tooltip... if not, null (Nothing in VB.Net) will be returned.
		/// </summary>
		/// <param name="destObject">Instance whose tooltip should be retrieved</param>
		/// <param name="ttEvent">Occured tooltip event</param>
		/// <returns>Corresponding tooltip if <paramref name="destObject"/> is supported, otherwise null</returns>
		public virtual ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
		{
			// Only plain controls with stored settings produce a template. Any other object,
			// including a client wrapped in nested arguments, yields null here.
			Control currentControl = destObject.Object as Control;
			TooltipInformation entry;
			if ((currentControl != null) && (tooltipControls.TryGetValue(currentControl, out entry)))
			{
				TooltipTemplate ttTemplate = TooltipTemplate.GetTemplateFromTooltipInformation(entry, ttEvent);
				// For control-relative placement, the template is anchored to the control the
				// event came from.
				if ((ttTemplate != null) && (ttTemplate.Position == TooltipPosition.Control))
				{
					ttTemplate.PositioningControl = currentControl;
				}
				return ttTemplate;
			}
			return null;
		}

		#endregion



		/// <summary>
		/// Empty hooks in the base; AdvancedTooltipRealProxy overrides them to subscribe to clients
		/// and chain proxies.
		/// </summary>
		protected virtual void OnRegisterITooltipClient(ITooltipClient tooltipClient) { }
		protected virtual void OnUnregisterITooltipClient(ITooltipClient tooltipClient) { }

		protected virtual void OnRegisterITooltipProxy(ITooltipProxy tooltipProxy) { }
		protected virtual void OnUnregisterITooltipProxy(ITooltipProxy tooltipProxy) { }

		protected virtual void OnInitializeTooltipProxy() { }
		protected virtual void OnReleaseTooltipProxy() { }
		#endregion
		#endregion
	}

	/// <summary>
	/// Proxy that manages nested clients and proxies and is itself a client of a higher manager.
	/// Events climb this chain and GetTooltip requests descend it.
	/// </summary>
	[ToolboxBitmap(typeof(ToolTip))]
	public class AdvancedTooltipRealProxy : AdvancedTooltipBase
	{
		/// <summary>
		/// Container created by InitializeComponent and disposed with this component.
		/// </summary>
		private IContainer components;

		public AdvancedTooltipRealProxy(IContainer container)
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
			InitializeComponent();
		}

		public AdvancedTooltipRealProxy()
		{
			InitializeComponent();
		}

		protected override void OnRegisterITooltipClient(ITooltipClient tooltipClient)
		{
			// Skipping self matters: this instance raises these same events, so subscribing to
			// them would make each handler re-raise the event it handles and recurse without end.
			if (!Object.ReferenceEquals(tooltipClient, this))
			{
				tooltipClient.TooltipMouseEnter += ITooltipClient_TooltipMouseEnter;
				tooltipClient.TooltipMouseLeave += ITooltipClient_TooltipMouseLeave;
				tooltipClient.TooltipHelpRequested += ITooltipClient_TooltipHelpRequested;
			}
		}

		protected override void OnUnregisterITooltipClient(ITooltipClient tooltipClient)
		{
			// Handlers are removed only while a manager is set.
			if (tooltipManager != null)
			{
				tooltipClient.TooltipMouseEnter -= ITooltipClient_TooltipMouseEnter;
				tooltipClient.TooltipMouseLeave -= ITooltipClient_TooltipMouseLeave;
				tooltipClient.TooltipHelpRequested -= ITooltipClient_TooltipHelpRequested;
			}
		}

		protected override void OnRegisterITooltipProxy(ITooltipProxy tooltipProxy)
		{
			// If this proxy already has a manager, a newly added proxy is chained at once with
			// this instance as its manager; otherwise that happens later in
			// OnInitializeTooltipProxy.
			if (tooltipManager != null)
			{
				tooltipProxy.InitializeTooltipProxy(this);
			}
		}

		protected override void OnUnregisterITooltipProxy(ITooltipProxy tooltipProxy)
		{
			if (tooltipManager != null)
			{
				tooltipProxy.ReleaseTooltipProxy();
			}
		}

		protected override void OnInitializeTooltipProxy()
		{
			// Registers with the upper manager, then passes itself down as manager to every proxy
			// collected so far. For example, if manager M initializes proxy P, P registers with M
			// and P's child C receives P, so C's events reach M through P.
			tooltipManager.RegisterTooltipClient((ITooltipClient)this);
			foreach (ITooltipProxy currentTooltipProxy in tooltipProxies)
			{
				currentTooltipProxy.InitializeTooltipProxy(this);
			}
		}

		protected override void OnReleaseTooltipProxy()
		{
			// Releases the child proxies first, then leaves the upper manager, reversing the order
			// used at initialization.
			foreach (ITooltipProxy currentTooltipProxy in tooltipProxies)
			{
				currentTooltipProxy.ReleaseTooltipProxy();
			}
			tooltipManager.UnregisterTooltipClient((ITooltipClient)this);
		}

		private void ITooltipClient_TooltipMouseEnter(object sender, ObjectEventArgs e)
		{
			// The client's own arguments are wrapped together with the client and re-raised with
			// this instance as sender, adding one level of nesting per proxy hop.
			OnTooltipMouseEnter(new NestedObjectEventArgs(sender, e));
		}

		private void ITooltipClient_TooltipMouseLeave(object sender, ObjectEventArgs e)
		{
			OnTooltipMouseLeave(new NestedObjectEventArgs(sender, e));
		}

		private void ITooltipClient_TooltipHelpRequested(object sender, ObjectEventArgs objectArgs, HelpEventArgs helpArgs)
		{
			OnTooltipHelpRequested(new NestedObjectEventArgs(sender, objectArgs), helpArgs);
		}

		public override ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
		{
			// Nested arguments whose object is one of this proxy's clients are unwrapped by one
			// level and handed to that client, which may itself be a proxy and unwrap further.
			if (destObject != null)
			{
				NestedObjectEventArgs neoea = destObject as NestedObjectEventArgs;
				ITooltipClient ttClient = destObject.Object as ITooltipClient;
				if ((neoea != null) && (ttClient != null) && (advancedTooltipControls.Contains(ttClient)))
				{
					ITooltipTemplate ttempl = ttClient.GetTooltip(neoea.NestedArgs, ttEvent);
					TooltipModificationEventArgs metea = new TooltipModificationEventArgs(ttempl, ttEvent, destObject);
					// TooltipRequested handlers see the template, the event and the original
					// arguments. Whatever Template the arguments hold afterwards is returned,
					// which may be null.
					OnTooltipRequested(metea);
					return metea.Template;
				}
			}
			// Any other arguments fall back to the plain-control lookup in the base class, and
			// that result also passes through TooltipRequested.
			ITooltipTemplate ttemp = base.GetTooltip(destObject, ttEvent);
			TooltipModificationEventArgs meta = new TooltipModificationEventArgs(ttemp, ttEvent, destObject);
			OnTooltipRequested(meta);
			return meta.Template;
		}

		#region Events

		/// <summary>
		/// Raised on every GetTooltip call on this proxy, whether the template came from a client
		/// or from stored control settings.
		/// </summary>
		public event TooltipModificationEventHandler TooltipRequested;

		protected virtual void OnTooltipRequested(TooltipModificationEventArgs e)
		{
			if (TooltipRequested != null)
			{
				TooltipRequested(this, e);
			}
		}


		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only on explicit disposal, not on the finalizer
			// path.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
	#endregion

}
