namespace PrireLin.Components.GUI.NativeControls.Classes
{
	using System.Windows.Forms;

	/// <summary>
	/// A wrapper class that implements the IUIActionItem interface for ToolStrip menu items.
	/// </summary>
	public class UIActionToolStripMenuItemItem : UIActionToolStripItemItem, IUICheckableActionItem
	{
		#region construction

		/// <summary>
		/// Initializes a new instance of UIActionToolStripMenuItemItem.
		/// </summary>
		/// <param name="assignedItem">The item this action is assigned to.</param>
		public UIActionToolStripMenuItemItem(ToolStripMenuItem assignedItem)
			: base(assignedItem)
		{}

		#endregion

		#region IUICheckableActionItem interface implementation

		/// <summary>
		/// Indicates whether the action is checked.
		/// </summary>
		public bool Checked
		{
			// The cast holds because the constructor only takes a ToolStripMenuItem.
			get { return (this.assignedItem as ToolStripMenuItem).Checked; }
			set { (this.assignedItem as ToolStripMenuItem).Checked = value; }
		}

		/// <summary>
		/// Indicates whether the value of <see cref="Checked"/> should be toggled
		/// when the user selects the item.
		/// </summary>
		/// <value>
		/// The default is <see langword="false"/>.
		/// </value>
		public bool CheckOnClick
		{
			get { return (this.assignedItem as ToolStripMenuItem).CheckOnClick; }
			set { (this.assignedItem as ToolStripMenuItem).CheckOnClick = value; }
		}

		#endregion
	}
}
