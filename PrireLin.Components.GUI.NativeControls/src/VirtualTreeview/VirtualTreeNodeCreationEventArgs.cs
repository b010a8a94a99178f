/*
 * Passes a node template and a string dictionary of user attributes to a handler, which may supply
 * the node to use by setting NewNode.
 */
using System;
using System.Collections.Specialized;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview {

	public class VirtualTreeNodeCreationEventArgs : EventArgs {
		// attributes
		private StringDictionary userAttributes;
		private VirtualTreeNodeTemplate template;
		private VirtualTreeNode newNode;

		// construction
		public VirtualTreeNodeCreationEventArgs(VirtualTreeNodeTemplate template, StringDictionary userAttributes) {
			this.userAttributes = userAttributes;
			this.template = template;
		}

		// properties
		public StringDictionary UserAttributes {
			get {
				return userAttributes;
			}
		}

		public VirtualTreeNodeTemplate Template {
			get {
				return template;
			}
		}

		/// <summary>
		/// Stays null unless a handler assigns it; the constructor takes no value for it.
		/// </summary>
		public VirtualTreeNode NewNode {
			get {
				return newNode;
			}
			set {
				newNode = value;
			}
		}

	}

}
