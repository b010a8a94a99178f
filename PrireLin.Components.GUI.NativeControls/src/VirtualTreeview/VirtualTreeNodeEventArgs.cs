/*
 * Wraps a single tree node for events about that node; the node is set once at construction and
 * only read afterwards.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview {

	public class VirtualTreeNodeEventArgs : EventArgs {
		// attributes
		private VirtualTreeNode node;

		// construction
		public VirtualTreeNodeEventArgs(VirtualTreeNode node) {
			this.node = node;
		}

		// properties
		public VirtualTreeNode Node {
			get {
				return node;
			}
		}

	}

}
