/*
 * Carries the node that was current before a change and the node after it, both fixed at
 * construction and only read afterwards.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview {

	public class VirtualTreeNodeChangedEventArgs : EventArgs {
		// attributes
		private VirtualTreeNode oldNode;
		private VirtualTreeNode newNode;

		// construction
		public VirtualTreeNodeChangedEventArgs(VirtualTreeNode oldNode, VirtualTreeNode newNode) {
			this.oldNode = oldNode;
			this.newNode = newNode;
		}

		// properties
		public VirtualTreeNode NewNode {
			get {
				return newNode;
			}
		}

		public VirtualTreeNode OldNode {
			get {
				return oldNode;
			}
		}

	}

}
