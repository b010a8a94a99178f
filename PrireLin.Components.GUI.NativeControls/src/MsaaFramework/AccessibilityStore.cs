namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using IControl = System.Windows.Forms.Control;

	/// <summary>
	/// The <see cref="AccessibilityStore"/> contains the <see cref="AccessibleContainerObject"/>
	/// for the accessible MSAA representation of this custom control.
	/// </summary>
	/// <remarks>
	/// <para>The configuration of this object defines the field values which are "stored"
	/// in the custom accessible object and returned whenever requested by the MSAA API.</para>
	/// </remarks>
	public class AccessibilityStore : AccessibleContainerObject
	{
		#region Wrapper classes
		/// <summary>
		/// AccessibilityStore WrapperObject Extender.
		/// </summary>
		private class ControlAccessibleObjectExtender : IControl.ControlAccessibleObject, IAccessibilityStoreWrapper
		{
			private AccessibilityStore accessibilityStore;

			/// <summary>
			/// Extends the framework's control accessible object and redirects its properties and
			/// children to the store, falling back to the control's own values.
			/// </summary>
			public ControlAccessibleObjectExtender(AccessibilityStore store, IControl owner, bool addOwnerSubControls) : base(owner)
			{
				accessibilityStore = store;
				// Control children become an addin placed after the store's own children.
				if (addOwnerSubControls)
					accessibilityStore.AddControlChildrenProvider(owner);
				// The handle is copied on every handle creation, so a recreated window keeps the
				// right handle.
				owner.HandleCreated += new EventHandler(OwnerControlHandleChanged);
			}

			public IControl InvokeControl
			{
				get
				{
					return Owner;
				}
			}

			public override string Name
			{
				get
				{
					// A store property set to null, Default or None means "use the control's own
					// value".
					if (accessibilityStore.Name != null)
						return accessibilityStore.Name;
					return base.Name;
				}
				set
				{
					// The setter writes to the store only when it already has a name, so a store
					// name, once set, stays in use.
					if (accessibilityStore.Name != null)
						accessibilityStore.Name = value;
					else
						base.Name = value;
				}
			}
			public override string Value
			{
				get
				{
					if (accessibilityStore.Value != null)
						return accessibilityStore.Value;
					return base.Value;
				}
				set
				{
					if (accessibilityStore.Value != null)
						accessibilityStore.Value = value;
					else
						base.Value = value;
				}
			}
			public override AccessibleRole Role
			{
				get
				{
					if (accessibilityStore.Role != AccessibleRole.Default)
						return accessibilityStore.Role;
					return base.Role;
				}
			}
			public override AccessibleStates State
			{
				get
				{
					if (accessibilityStore.State != AccessibleStates.None)
						return accessibilityStore.State;
					return base.State;
				}
			}
			public override string Description
			{
				get
				{
					if (accessibilityStore.Description != null)
						return accessibilityStore.Description;
					return base.Description;
				}
			}
			public override string DefaultAction
			{
				get
				{
					if (accessibilityStore.DefaultAction != null)
						return accessibilityStore.DefaultAction;
					return base.DefaultAction;
				}
			}
			public override int GetChildCount()
			{
				// Children always come from the store, even when it has none, so the control's own
				// children show only through the addin.
				return accessibilityStore.GetChildCount();
			}
			public override AccessibleObject GetChild(int index)
			{
				return accessibilityStore.GetChild(index);
			}
			public override AccessibleObject Navigate(AccessibleNavigation navdir)
			{
				// Navigation the store cannot answer, such as moving among siblings, goes to the
				// wrapped object.
				AccessibleObject o = accessibilityStore.Navigate(navdir);
				if (o == null)
					o = base.Navigate(navdir);
				return o;
			}
			public override AccessibleObject HitTest(int x, int y)
			{
				AccessibleObject o = accessibilityStore.HitTest(x, y);
				// A point in the control's client area that no child contains resolves to the
				// control itself.
				if (o == null)
					if (Owner.RectangleToScreen(Owner.ClientRectangle).Contains(x, y))
						o = this;
				return o;
			}
			public override void DoDefaultAction()
			{
				// Goes through the store so a DoDefaultAction_ handler can take over before the
				// base behaviour runs.
				accessibilityStore.DoDefaultAction();
			}
			public void DoDefaultActionBase()
			{
				// Called back by the store when no handler marked the action as handled.
				base.DoDefaultAction ();
			}
			public override void Select(AccessibleSelection flags)
			{
				accessibilityStore.Select(flags);
			}
			public void SelectBase(AccessibleSelection flags)
			{
				base.Select(flags);
			}
			private void OwnerControlHandleChanged(object sender, EventArgs e)
			{
				// Assigning Handle links this object to the new window.
				Handle = (sender as IControl).Handle;
			}
		}
		/// <summary>
		/// AccessibilityStore MSAA Auto-Object-Extender.
		/// </summary>
		private class MsaaObjectWrapper : AccessibleObjectProxy, IAccessibilityStoreWrapper
		{
			private AccessibilityStore accessibilityStore;
			private IControl invokeControl;

			/// <summary>
			/// Wraps an arbitrary accessible object the same way the extender wraps a control;
			/// invokeControl supplies the window used for notifications.
			/// </summary>
			public MsaaObjectWrapper(AccessibilityStore store, AccessibleObject wrappedObject, bool addWrappedObjectChildObjects, IControl invokeControl) : base(wrappedObject)
			{
				accessibilityStore = store;
				this.invokeControl = invokeControl;
				if (addWrappedObjectChildObjects)
					accessibilityStore.AddMsaaObjectChildrenProvider(wrappedObject);
			}

			public IControl InvokeControl
			{
				get
				{
					return invokeControl;
				}
			}

			public override string Name
			{
				get
				{
					if (accessibilityStore.Name != null)
						return accessibilityStore.Name;
					return base.Name;
				}
				set
				{
					if (accessibilityStore.Name != null)
						accessibilityStore.Name = value;
					else
						base.Name = value;
				}
			}
			public override string Value
			{
				get
				{
					if (accessibilityStore.Value != null)
						return accessibilityStore.Value;
					return base.Value;
				}
				set
				{
					if (accessibilityStore.Value != null)
						accessibilityStore.Value = value;
					else
						base.Value = value;
				}
			}
			public override AccessibleRole Role
			{
				get
				{
					if (accessibilityStore.Role != AccessibleRole.Default)
						return accessibilityStore.Role;
					return base.Role;
				}
			}
			public override AccessibleStates State
			{
				get
				{
					if (accessibilityStore.State != AccessibleStates.None)
						return accessibilityStore.State;
					return base.State;
				}
			}
			public override string Description
			{
				get
				{
					if (accessibilityStore.Description != null)
						return accessibilityStore.Description;
					return base.Description;
				}
			}
			public override string DefaultAction
			{
				get
				{
					if (accessibilityStore.DefaultAction != null)
						return accessibilityStore.DefaultAction;
					return base.DefaultAction;
				}
			}
			public override int GetChildCount()
			{
				return accessibilityStore.GetChildCount();
			}
			public override AccessibleObject GetChild(int index)
			{
				return accessibilityStore.GetChild(index);
			}
			public override AccessibleObject Navigate(AccessibleNavigation navdir)
			{
				AccessibleObject o = accessibilityStore.Navigate(navdir);
				if (o == null)
					o = base.Navigate(navdir);
				return o;
			}
			public override AccessibleObject HitTest(int x, int y)
			{
				// Unlike the control extender, no fallback to the wrapped object; a miss returns
				// null.
				return accessibilityStore.HitTest(x, y);
			}
			public override void DoDefaultAction()
			{
				accessibilityStore.DoDefaultAction();
			}
			public void DoDefaultActionBase()
			{
				base.DoDefaultAction ();
			}
			public override void Select(AccessibleSelection flags)
			{
				accessibilityStore.Select(flags);
			}
			public void SelectBase(AccessibleSelection flags)
			{
				base.Select(flags);
			}
		}

		/// <summary>
		/// The instance of this <see cref="AccessibleObject"/> over which this store is bound to.
		/// </summary>
		private AccessibleObject storeAccessibleObject = null;

		public interface IAccessibilityStoreWrapper
		{
			IControl InvokeControl
			{
				get;
			}
			void DoDefaultActionBase();
			void SelectBase(AccessibleSelection flags);
		}
		#endregion
		/// <summary>
		/// Constructor initializing all final MSAA properties.
		/// </summary>
		public AccessibilityStore()
		{
		}

		/// <summary>
		/// Gets the underlying <see cref="AccessibleObject"/>. Useful when <see cref="AccessibilityStore"/>
		/// is used as a container only for the actual instance(s) embedded in a system-like object.
		/// </summary>
		public override AccessibleObject AccessibilityInstance
		{
			get
			{
				if (storeAccessibleObject != null)
					return storeAccessibleObject;
				return this;
			}
		}

		/// <summary>
		/// Internal property to get an <see cref="IControl">InvokeControl</see> for MSAA calls.
		/// </summary>
		protected override IControl InvokeControl
		{
			get
			{
				// Only set once a wrapper is created; before that the base control is used.
				if (storeAccessibleObject is IAccessibilityStoreWrapper)
					return (storeAccessibleObject as IAccessibilityStoreWrapper).InvokeControl;
				return base.InvokeControl;
			}
		}

		//
		// Notification system
		//
		/// <summary>
		/// Notifies nmull as object and calls to ChildNotifyClients
		/// </summary>
		/// <remarks>
		/// This notification will only be visible to the exact physical instances as represented in all hierarchies.
		/// If a certain container is used as the container of several windows (i.e. as a system-object emulation),
		/// the notification must be explitly achieved in all involved hierarchies as defined in this implementation.
		/// </remarks>
		public override void NotifyClients(AccessibleEvents changeEvent)
		{
			// A null child makes ChildNotifyClients send the event for the store itself, with
			// child id 0.
			ChildNotifyClients(null, changeEvent);
		}

		/// <summary>
		/// Notifies the MSAA clients of a change in a child object or in this object. When bound to a
		/// control with a created handle, a WinEvent is sent for it, else the base notification is used.
		/// </summary>
		/// <remarks>
		/// This notification will only be visible to the exact physical instances as represented in all hierarchies.
		/// If a certain container is used as the container of several windows (i.e. as a system-object emulation),
		/// the notification must be explitly achieved in all involved hierarchies as defined in this implementation.
		/// </remarks>
		public override void ChildNotifyClients(AccessibleObjectBase child, AccessibleEvents childEvent)
		{
			// WinEvents need a window handle; without one the base notification is used and the
			// child is not identified.
			if (storeAccessibleObject is IAccessibilityStoreWrapper &&
				(storeAccessibleObject as IAccessibilityStoreWrapper).InvokeControl != null &&
				(storeAccessibleObject as IAccessibilityStoreWrapper).InvokeControl.IsHandleCreated)
			{
				int i = 0;
				if (child != null)
				{
					// Child ids are 1-based, so own child 0 is reported as 1, and id 0 stands for
					// the object itself.
					i = GetChildIndex(child);
					if (i < 0)
						i = 0; // self-notification if no children are specified
					else
						i++;
				}
				// Always send notification with OBJID_CLIENT. 
	            Win32API.NotifyWinEvent((int)childEvent, (storeAccessibleObject as IAccessibilityStoreWrapper).InvokeControl.Handle, -4, i);
			}
			else
				base.NotifyClients(childEvent);
		}

		/// <summary>
		/// Handling of DoDefaultAction normally is coded in the wrapped control object - thus it is
		/// NEVER overrridable for AccessibilityStore Extender|Wrapper object instances.
		/// </summary>
		protected override void DoDefaultActionCore()
		{
			if (storeAccessibleObject is IAccessibilityStoreWrapper)
			{
				// Handled starts false, so the wrapped object's default action runs unless a
				// handler marks it handled.
				EventHandledEventArgs e = new EventHandledEventArgs(false);
				OnDoDefaultAction(e);
				if (!e.Handled)
					(storeAccessibleObject as IAccessibilityStoreWrapper).DoDefaultActionBase();
			}
			else
				base.DoDefaultActionCore();
		}

		/// <summary>
		/// Handling of Select normally is coded in the wrapped control object - thus it is
		/// NEVER overrridable for AccessibilityStore Extender|Wrapper object instances.
		/// </summary>
		protected override void SelectCore(AccessibleSelection flags)
		{
			if (storeAccessibleObject is IAccessibilityStoreWrapper)
			{
				MsaaSelectEventArgs e = new MsaaSelectEventArgs(false, flags);
				OnSelect(e);
				if (!e.Handled)
					(storeAccessibleObject as IAccessibilityStoreWrapper).SelectBase(flags);
			}
			else
				base.SelectCore(flags);
		}

		/// <summary>
		/// Gets an <see cref="IControl.ControlAccessibleObject">IControl.ControlAccessibleObject</see>
		/// based on this AccessibilityStore.
		/// </summary>
		public IControl.ControlAccessibleObject GetAccessibilityInstance(IControl accessibleControl)
		{
			return GetAccessibilityInstance(accessibleControl, true);
		}
		/// <summary>
		/// Gets an <see cref="IControl.ControlAccessibleObject">IControl.ControlAccessibleObject</see>
		/// based on this AccessibilityStore.
		/// </summary>
		public IControl.ControlAccessibleObject GetAccessibilityInstance(IControl accessibleControl, bool addControlChildControls)
		{
			// A store can back only one kind of wrapper; asking for the other kind throws.
			if (storeAccessibleObject != null && !(storeAccessibleObject is ControlAccessibleObjectExtender))
				throw new InvalidOperationException("AccessibilityStore is already in use by another accessiblity access!");
			// Later calls return the first extender and ignore the control and flag passed to
			// them.
			if (storeAccessibleObject == null)
				storeAccessibleObject = new ControlAccessibleObjectExtender(
					this, accessibleControl, addControlChildControls);
			return (storeAccessibleObject as IControl.ControlAccessibleObject);
		}

		/// <summary>
		/// Gets an <see cref="AccessibleObject">AccessibleObject</see> based on this AccessibilityStore.
		/// </summary>
		public AccessibleObject GetAccessibilityInstance(AccessibleObject wrappedObject, IControl invokeControl)
		{
			return GetAccessibilityInstance(wrappedObject, true, invokeControl);
		}

		/// <summary>
		/// Gets an <see cref="AccessibleObject">AccessibleObject</see> based on this AccessibilityStore.
		/// </summary>
		public AccessibleObject GetAccessibilityInstance(AccessibleObject wrappedObject, bool addWrappedObjectChildObjects, IControl invokeControl)
		{
			if (storeAccessibleObject != null && !(storeAccessibleObject is MsaaObjectWrapper))
				throw new InvalidOperationException("AccessibilityStore is already in use by another accessiblity access!");
			// Only the first call's wrapped object and invokeControl are kept.
			if (storeAccessibleObject == null)
				storeAccessibleObject = new MsaaObjectWrapper(this, wrappedObject,
					addWrappedObjectChildObjects, invokeControl);
			return storeAccessibleObject;
		}
	}
}
