/*
 * Extends the changed-event arguments with a settable Cancel flag, so a handler can ask that the
 * switch from old to new node not take place.
 */
namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview {
	public class VirtualTreeNodeChangingEventArgs : VirtualTreeNodeChangedEventArgs {
		// attributes
		private bool cancel;

		// construction
		public VirtualTreeNodeChangingEventArgs(VirtualTreeNode oldNode, VirtualTreeNode newNode) : base(oldNode, newNode) {
		}

		public bool Cancel {
			get {
				return cancel;
			}
			set {
				cancel = value;
			}
		}

	}

}
