/*
 * Presents an existing Windows Forms AccessibleObject through the AccessibleObjectBase type by
 * forwarding each shown property, method and navigation call to the wrapped object, so its answers
 * are the wrapped object's answers. The constructor stores the object once, and the Name and Value
 * setters write through, changing the wrapped object itself.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	public class AccessibleObjectWrapper : AccessibleObjectBase
	{
		/// <summary>
		/// Set only by the constructor; every member dereferences it, so a null passed in makes
		/// each later call throw NullReferenceException.
		/// </summary>
		private AccessibleObject wrappedObject = null;

		public AccessibleObjectWrapper(AccessibleObject wrappedObject): base() {
			this.wrappedObject = wrappedObject;
		}

		/// <summary>
		/// Gives subclasses direct access to the wrapped object when they override the forwarding
		/// members.
		/// </summary>
		protected AccessibleObject WrappedObject { get { return wrappedObject; } }

		/// <summary>
		/// Navigation is forwarded through the base class's NavigateCore hook rather than by
		/// overriding Navigate here.
		/// </summary>
		protected override AccessibleObject NavigateCore(AccessibleNavigation navdir) {
			return wrappedObject.Navigate(navdir);
		}

		public override System.Drawing.Rectangle Bounds {
			get {
				return wrappedObject.Bounds;
			}
		}

		public override string DefaultAction {
			get {
				return wrappedObject.DefaultAction;
			}
		}

		public override string Description {
			get {
				return wrappedObject.Description;
			}
		}

		public override void DoDefaultAction() {
			wrappedObject.DoDefaultAction();
		}

		public override AccessibleObject GetChild(int index) {
			return wrappedObject.GetChild(index);
		}

		public override int GetChildCount() {
			return wrappedObject.GetChildCount();
		}

		public override AccessibleObject GetFocused() {
			return wrappedObject.GetFocused();
		}

		public override int GetHelpTopic(out string fileName) {
			return wrappedObject.GetHelpTopic(out fileName);
		}

		public override AccessibleObject GetSelected() {
			return wrappedObject.GetSelected();
		}

		public override string Help {
			get {
				return wrappedObject.Help;
			}
		}

		public override AccessibleObject HitTest(int x, int y) {
			return wrappedObject.HitTest(x, y);
		}

		public override string KeyboardShortcut {
			get {
				return wrappedObject.KeyboardShortcut;
			}
		}

		public override string Name {
			get { return wrappedObject.Name;}
			set { wrappedObject.Name = value; }
		}

		public override AccessibleRole Role {
			get {
				return wrappedObject.Role;
			}
		}

		public override void Select(AccessibleSelection flags) {
			wrappedObject.Select(flags);
		}

		public override AccessibleStates State {
			get {
				return wrappedObject.State;
			}
		}

		public override string Value {
			get { return wrappedObject.Value;}
			set { wrappedObject.Value = value; }
		}
	}
}
