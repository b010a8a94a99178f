namespace PrireLin.Components.GUI.NativeControls.Classes
{
	using System.Windows.Forms;

	/// <summary>
	/// A wrapper class that implements the IUIActionItem interface for ToolStrip buttons.
	/// </summary>
	public class UIActionToolStripButtonItem : UIActionToolStripItemItem, IUICheckableActionItem
	{
		#region construction

		/// <summary>
		/// Initializes a new instance of UIActionToolStripButtonItem.
		/// </summary>
		/// <param name="assignedItem">The item this action is assigned to.</param>
		public UIActionToolStripButtonItem(ToolStripButton assignedItem)
			: base(assignedItem)
		{}

		#endregion

		#region IUICheckableActionItem interface implementation

		/// <summary>
		/// Indicates whether the action is checked.
		/// </summary>
		public bool Checked
		{
			// The cast holds because the constructor only takes a ToolStripButton.
			get { return (this.assignedItem as ToolStripButton).Checked; }
			set { (this.assignedItem as ToolStripButton).Checked = value; }
		}

		/// <summary>
		/// Indicates whether the value of <see cref="Checked"/> should be toggled
		/// when the user selects the button.
		/// </summary>
		/// <value>
		/// The default is <see langword="false"/>.
		/// </value>
		public bool CheckOnClick
		{
			get { return (this.assignedItem as ToolStripButton).CheckOnClick; }
			set { (this.assignedItem as ToolStripButton).CheckOnClick = value; }
		}

		#endregion

	}
}
