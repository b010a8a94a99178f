/*
 * Wraps another AccessibleObject and forwards each overridden member to it, so navigation, parent,
 * bounds, texts, role, state, children, focus, selection and actions all come from the wrapped
 * instance. Subclasses override chosen members and reach the wrapped instance through
 * RealAccessibleObject. Members not overridden here keep AccessibleObject's own behavior. The
 * wrapped object is stored as given in the constructor and used by every forwarded call.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	/// <summary>
	/// This class provides a tiny layer above the protected accessible
	/// object wrapper by providing auto-delegate code calls to the underlying accessible object.
	/// </summary>
	public class AccessibleObjectProxy : AccessibleObject
	{
		/// <summary>
		/// The single wrapped instance; it is set only in the constructor, so every forwarded call
		/// reaches the same object.
		/// </summary>
		private AccessibleObject realAccessibleObject;

		/// <summary>
		/// Simple initialization constructor.
		/// </summary>
		public AccessibleObjectProxy(AccessibleObject realAccessibleObject)
		{
			this.realAccessibleObject = realAccessibleObject;
		}

		/// <summary>
		/// Provides access to the real accessible object instance.
		/// </summary>
		protected AccessibleObject RealAccessibleObject
		{
			get
			{
				return realAccessibleObject;
			}
		}

		/// <summary>
		/// Forwarded to the real accessible object.
		/// </summary>
		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			// The object the wrapped instance navigates to is returned as is, not wrapped in a new
			// proxy.
			return realAccessibleObject.Navigate(navdir);
		}

		/// <summary>
		/// Forwarded to the real accessible object.
		/// </summary>
		public override AccessibleObject Parent
		{
			get
			{
				return realAccessibleObject.Parent;
			}
		}

		// Public member functions
		public override System.Runtime.Remoting.ObjRef CreateObjRef(Type requestedType)
		{
			return realAccessibleObject.CreateObjRef(requestedType);
		}

		public override bool Equals(object obj)
		{
			// Equality is decided by the wrapped object: comparing a proxy with its wrapped
			// instance runs that instance's Equals against itself.
			return realAccessibleObject.Equals(obj);
		}

		public override int GetHashCode()
		{
			// Hashing matches the wrapped object, which keeps it consistent with the forwarded
			// Equals.
			return realAccessibleObject.GetHashCode();
		}

		public override object InitializeLifetimeService()
		{
			return realAccessibleObject.InitializeLifetimeService();
		}

		public override string ToString()
		{
			return realAccessibleObject.ToString();
		}

		// Public properties
		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				return realAccessibleObject.Bounds;
			}
		}

		public override string DefaultAction
		{
			get
			{
				return realAccessibleObject.DefaultAction;
			}
		}

		public override string Description
		{
			get
			{
				return realAccessibleObject.Description;
			}
		}

		public override void DoDefaultAction()
		{
			realAccessibleObject.DoDefaultAction();
		}

		public override AccessibleObject GetChild(int index)
		{
			return realAccessibleObject.GetChild(index);
		}

		public override int GetChildCount()
		{
			return realAccessibleObject.GetChildCount();
		}

		public override AccessibleObject GetFocused()
		{
			return realAccessibleObject.GetFocused();
		}

		public override int GetHelpTopic(out string fileName)
		{
			return realAccessibleObject.GetHelpTopic(out fileName);
		}

		public override AccessibleObject GetSelected()
		{
			return realAccessibleObject.GetSelected();
		}

		public override string Help
		{
			get
			{
				return realAccessibleObject.Help;
			}
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			return realAccessibleObject.HitTest(x, y);
		}

		public override string KeyboardShortcut
		{
			get
			{
				return realAccessibleObject.KeyboardShortcut;
			}
		}

		public override string Name
		{
			get
			{
				return realAccessibleObject.Name;
			}
			set
			{
				// The setter writes through to the wrapped object; the proxy keeps no copy of the
				// name.
				realAccessibleObject.Name = value;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				return realAccessibleObject.Role;
			}
		}

		public override void Select(AccessibleSelection flags)
		{
			realAccessibleObject.Select(flags);
		}

		public override AccessibleStates State
		{
			get
			{
				return realAccessibleObject.State;
			}
		}

		public override string Value
		{
			get
			{
				return realAccessibleObject.Value;
			}
			set
			{
				// The value is stored by the wrapped object only, so a later get reads it back
				// from there.
				realAccessibleObject.Value = value;
			}
		}
	}
}
