using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	/// <summary>
	/// Base class for accessible objects (Microsoft Active Accessibility) whose members are executed on the thread of their invoke control.
	/// </summary>
	public abstract class CustomAccessibleObject : AccessibleObjectBase
	{
		#region Events

		/// <summary>
		/// Created on first access through Events, so objects that never register a handler never
		/// allocate a list.
		/// </summary>
		private EventHandlerList events = null;

		/// <summary>
		/// Gets the list of event handlers that are attached to this <see cref="CustomAccessibleObject"/>.
		/// </summary>
		protected EventHandlerList Events
		{
			get
			{
				if(events==null)
					events=new EventHandlerList();
				return events;
			}
		}

		/// <summary>
		/// Key for the DoDefaultAction handler in Events; one shared instance is used as the key
		/// for all objects of this type.
		/// </summary>
		protected static readonly object EVENT_DoDefaultAction = new object();

		#endregion

		#region Implementation

		private object tag;
		/// <summary>
		/// An <see cref="object"/> that contains data about the <see cref="CustomAccessibleObject"/>.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag=value; }
		}

		protected string name;
		/// <summary>
		/// Gets the name of the accessible object.
		/// </summary>
		public string Name_
		{
			get { return name; }
			set
			{
				// Clients are notified only when the name actually changes, so assigning the same
				// string raises no NameChange.
				if(value!=name)
				{
					name=value;
					NotifyClients(AccessibleEvents.NameChange);
				}
			}
		}
		
		protected string value;
		/// <summary>
		/// Gets the value of an accessible object.
		/// </summary>
		public string Value_
		{
			get { return value; }
			set
			{
				// Here "value" is the setter argument and "this.value" is the field; swapping them
				// would compare the field with itself and never notify.
				if(value!=this.value)
				{
					this.value=value;
					NotifyClients(AccessibleEvents.ValueChange);
				}
			}
		}

		protected string description;
		protected AccessibleStates state;
		protected AccessibleRole role;
		protected string defaultAction;

		#region Overridden base properties

		/// <summary>
		/// Sealed so that subclasses customise behaviour through GetNameCore and SetNameCore, which
		/// this property always reaches on the thread of InvokeControl.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override string Name
		{
			get
			{
				Control invokeControl = InvokeControl;
				// When InvokeControl is null or already on its own thread, the core method runs
				// directly on the calling thread.
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (string)invokeControl.Invoke(new AccessibleDelegates.GetName(GetNameCore));
				else
					return GetNameCore();
			}
			set
			{
				Control invokeControl = InvokeControl;
				// Control.Invoke blocks until the UI thread has run SetNameCore; the value is
				// passed in the argument array.
				if(invokeControl!=null && invokeControl.InvokeRequired)
					invokeControl.Invoke(new AccessibleDelegates.SetName(SetNameCore), new object[] { value });
				else
					SetNameCore(value);
			}
		}

		/// <summary>
		/// Same marshalling rule as Name: overrides belong in GetValueCore and SetValueCore.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override string Value
		{
			get
			{
				Control invokeControl = InvokeControl;
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (string)invokeControl.Invoke(new AccessibleDelegates.GetValue(GetValueCore));
				else
					return GetValueCore();
			}
			set
			{
				Control invokeControl = InvokeControl;
				if(invokeControl!=null && invokeControl.InvokeRequired)
					invokeControl.Invoke(new AccessibleDelegates.SetValue(SetValueCore), new object[] { value });
				else
					SetValueCore(value);
			}
		}

		/// <summary>
		/// Gets the location and size of the accessible object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Rectangle Bounds
		{
			get 
			{
				Control invokeControl = InvokeControl;
				// Bounds is not sealed, but an override that skips this check loses the thread
				// marshalling.
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (Rectangle)invokeControl.Invoke(new AccessibleDelegates.GetBounds(GetBoundsCore));
				else
					return GetBoundsCore();
			}
		}

		/// <summary>
		/// Gets a description of the default action for an object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override string DefaultAction
		{
			get
			{
				Control invokeControl = InvokeControl;
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (string)invokeControl.Invoke(new AccessibleDelegates.GetDefaultAction(GetDefaultActionCore));
				else
					return GetDefaultActionCore();
			}
		}

		/// <summary>
		/// Gets a description of the visual appearance of the specified accessible object. Not all objects provide a description.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override string Description
		{
			get
			{
				Control invokeControl = InvokeControl;
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (string)invokeControl.Invoke(new AccessibleDelegates.GetDescription(GetDescriptionCore));
				else
					return GetDescriptionCore();
			}
		}

		/// <summary>
		/// Gets a description of what the accessible object does or how the object is used.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override string Help
		{
			get
			{
				Control invokeControl = InvokeControl;
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (string)invokeControl.Invoke(new AccessibleDelegates.GetHelp(GetHelpCore));
				else
					return GetHelpCore();
			}
		}

		/// <summary>
		/// Gets the object shortcut key or access key for an accessible object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override string KeyboardShortcut
		{
			get
			{
				Control invokeControl = InvokeControl;
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (string)invokeControl.Invoke(new AccessibleDelegates.GetKeyboardShortcut(GetKeyboardShortcutCore));
				else
					return GetKeyboardShortcutCore();
			}
		}

		/// <summary>
		/// Gets the role of this accessible object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override AccessibleRole Role
		{
			get
			{
				Control invokeControl = InvokeControl;
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (AccessibleRole)invokeControl.Invoke(new AccessibleDelegates.GetRole(GetRoleCore));
				else
					return GetRoleCore();
			}
		}

		/// <summary>
		/// Gets the state of this accessible object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override AccessibleStates State
		{
			get
			{
				Control invokeControl = InvokeControl;
				if(invokeControl!=null && invokeControl.InvokeRequired)
					return (AccessibleStates)invokeControl.Invoke(new AccessibleDelegates.GetState(GetStateCore));
				else
					return GetStateCore();
			}
		}
		#endregion

		#region Overridden base methods

		/// <summary>
		/// Performs the default action associated with this accessible object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void DoDefaultAction()
		{
			// The default action, and with it the OnDoDefaultAction handlers, runs on the UI
			// thread whenever InvokeControl needs marshalling.
			Control invokeControl = InvokeControl;
			if(invokeControl!=null && invokeControl.InvokeRequired)
				invokeControl.Invoke(new AccessibleDelegates.DoDefaultAction(DoDefaultActionCore));
			else
				DoDefaultActionCore();
		}

		/// <summary>
		/// Gets the Automation child for this object based on the specified identifier.
		/// </summary>
		/// <param name="index">The identifier of the child to retrieve.</param>
		/// <returns>An AccessibleObject for the child.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override AccessibleObject GetChild(int index)
		{
			Control invokeControl = InvokeControl;
			if(invokeControl!=null && invokeControl.InvokeRequired)
				return (AccessibleObject)invokeControl.Invoke(new AccessibleDelegates.GetChild(GetChildCore), new object[] { index });
			else
				return GetChildCore(index);
		}

		/// <summary>
		/// Gets the number of children belonging to an accessible object.
		/// </summary>
		/// <returns>The number of children belonging to an accessible object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override int GetChildCount()
		{
			Control invokeControl = InvokeControl;
			if(invokeControl!=null && invokeControl.InvokeRequired)
				return (int)invokeControl.Invoke(new AccessibleDelegates.GetChildCount(GetChildCountCore));
			else
				return GetChildCountCore();
		}

		/// <summary>
		/// Modifies the selection or moves the keyboard focus of the accessible object.
		/// </summary>
		/// <param name="flags">One of the <see cref='AccessibleSelection'/> values.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Select(AccessibleSelection flags)
		{
			Control invokeControl = InvokeControl;
			if(invokeControl!=null && invokeControl.InvokeRequired)
				invokeControl.Invoke(new AccessibleDelegates.Select(SelectCore), new object[] { flags });
			else
				SelectCore(flags);
		}

		/// <summary>
		/// Gets the currently selected child.
		/// </summary>
		/// <returns>An AccessibleObject that specifies the currently selected child.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override AccessibleObject GetSelected()
		{
			Control invokeControl = InvokeControl;
			if(invokeControl!=null && invokeControl.InvokeRequired)
				return (AccessibleObject)invokeControl.Invoke(new AccessibleDelegates.GetSelected(GetSelectedCore));
			else
				return GetSelectedCore();
		}

		/// <summary>
		/// Gets the child object that has the keyboard focus.
		/// </summary>
		/// <returns>An AccessibleObject that specifies the currently focused child. This property returns the calling object if the object itself is focused.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override AccessibleObject GetFocused()
		{
			Control invokeControl = InvokeControl;
			if(invokeControl!=null && invokeControl.InvokeRequired)
				return (AccessibleObject)invokeControl.Invoke(new AccessibleDelegates.GetFocused(GetFocusedCore));
			else
				return GetFocusedCore();
		}
        
		/// <summary>
		/// Retrieves the child object at the specified screen coordinates.
		/// </summary>
		/// <param name="x">The horizontal screen coordinate.</param>
		/// <param name="y">The vertical screen coordinate.</param>
		/// <returns>An AccessibleObject that specifies the child object at the given screen coordinates.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override AccessibleObject HitTest(int x, int y)
		{
			Control invokeControl = InvokeControl;
			if(invokeControl!=null && invokeControl.InvokeRequired)
				return (AccessibleObject)invokeControl.Invoke(new AccessibleDelegates.HitTest(HitTestCore), new object[] { x, y });
			else
				return HitTestCore(x, y);
		}

		/// <summary>
		/// Gets the Help topic identifier and the path to the Help file that is associated with the accessible object.
		/// </summary>
		/// <param name="fileName">The path to the Help file associated with the accessible object.</param>
		/// <returns>The Help topic identifier associated with the accessible object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override int GetHelpTopic(out string fileName)
		{
			Control invokeControl = InvokeControl;
			// An out parameter cannot cross Control.Invoke, so the help file name travels in this
			// mutable holder and is read back after the call.
			StringRef fileNameRef = new StringRef();
			int ret;

			if(invokeControl!=null && invokeControl.InvokeRequired)
			{
				ret = (int)invokeControl.Invoke(new AccessibleDelegates.GetHelpTopic(GetHelpTopicCore), new object[] { fileNameRef });
				fileName = fileNameRef.StringValue;
			}
			else
			{
				ret = GetHelpTopicCore(fileNameRef);
				fileName = fileNameRef.StringValue;
			}

			return ret;
		}
		#endregion

		#region Implementation

		#region Implementation of overridden base properties

		/// <summary>
		/// The Core methods run on the UI thread and return the stored fields; override them to
		/// supply live data.
		/// </summary>
		protected virtual string GetNameCore()
		{
			return name;
		}

		/// <summary>
		/// Writes the field directly, so this path raises no NameChange notification, unlike the
		/// Name_ setter.
		/// </summary>
		protected virtual void SetNameCore(string value)
		{
			name = value;
		}

		protected virtual string GetValueCore()
		{
			return value;
		}

		protected virtual void SetValueCore(string value)
		{
			this.value = value;
		}

		/// <summary>
		/// The Core methods that call base return the result of the standard AccessibleObject
		/// member.
		/// </summary>
		protected virtual System.Drawing.Rectangle GetBoundsCore()
		{
			return base.Bounds;
		}

		protected virtual string GetDefaultActionCore()
		{
			return defaultAction;
		}

		protected virtual string GetDescriptionCore()
		{
			return description;
		}

		protected virtual string GetHelpCore()
		{
			return base.Help;
		}

		protected virtual string GetKeyboardShortcutCore()
		{
			return base.KeyboardShortcut;
		}

		protected virtual AccessibleRole GetRoleCore()
		{
			return role;
		}

		protected virtual AccessibleStates GetStateCore()
		{
			return state;
		}
		#endregion

		#region Implementation of overridden base methods

		/// <summary>
		/// Handlers may set Handled to suppress the base default action; if none do, the base
		/// action still runs.
		/// </summary>
		protected virtual void DoDefaultActionCore()
		{
			EventHandledEventArgs e = new EventHandledEventArgs(false);

			this.OnDoDefaultAction(e);
			if(!e.Handled)
				base.DoDefaultAction();
		}

		protected virtual AccessibleObject GetChildCore(int index)
		{
			return base.GetChild(index);
		}

		protected virtual int GetChildCountCore()
		{
			return base.GetChildCount();
		}

		protected virtual void SelectCore(AccessibleSelection flags)
		{
			base.Select(flags);
		}

		protected virtual AccessibleObject GetSelectedCore()
		{
			return base.GetSelected();
		}

		protected virtual AccessibleObject GetFocusedCore()
		{
			return base.GetFocused();
		}

		protected virtual AccessibleObject HitTestCore(int x, int y)
		{
			return base.HitTest(x, y);
		}

		/// <summary>
		/// Copies the out value into the holder so that the public GetHelpTopic can return it to
		/// the caller's thread.
		/// </summary>
		protected virtual int GetHelpTopicCore(StringRef fileName)
		{
			string strFileName;
			int ret;

			ret = base.GetHelpTopic(out strFileName);
			fileName.StringValue = strFileName;
			return ret;
		}
		#endregion

		protected virtual void OnDoDefaultAction(EventHandledEventArgs e)
		{
			EventHandledEventHandler handler = Events[EVENT_DoDefaultAction] as EventHandledEventHandler;
			if(handler!=null)
				handler(this, e);
		}
		#endregion

		#endregion
	}
}
