/*
 * Adds the name of a changed property to the node event arguments, stored exactly as given with no
 * check for null or empty.
 */
namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview {
	public class VirtualTreeNodePropertyChangedEventArgs : VirtualTreeNodeEventArgs {
		// attributes
		private string propertyName;

		// construction
		public VirtualTreeNodePropertyChangedEventArgs(VirtualTreeNode node, string propertyName) : base(node) {
			this.propertyName = propertyName;
		}

		public string PropertyName {
			get {
				return propertyName;
			}
		}

	}

}
