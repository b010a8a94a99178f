namespace PrireLin.Components.GUI.NativeControls.Classes
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	/// <summary>
	/// A wrapper class that implements the IUIActionItem interface for ToolStrip items.
	/// </summary>
	public class UIActionToolStripItemItem : IUIActionItem
	{
		#region construction

		/// <summary>
		/// Initializes a new instance of UIActionToolStripItemItem.
		/// </summary>
		/// <param name="assignedItem">The item this action is assigned to.</param>
		public UIActionToolStripItemItem(ToolStripItem assignedItem)
		{
			// Thrown at construction so every member below can use assignedItem without checks.
			if (assignedItem == null)
                throw new ArgumentNullException("assignedItem");
            this.assignedItem = assignedItem;
        }

        #endregion

        #region IUIActionItem interface implementation

        /// <summary>
        /// Gets or sets the text of the assigned menu item.
        /// </summary>
        public string Text
        {
            get { return this.assignedItem.Text; }
            set { this.assignedItem.Text = value; }
        }

        /// <summary>
        /// Gets or sets the image of the assigned menu item.
        /// </summary>
        public Image Image
        {
            get { return this.assignedItem.Image; }
            set { this.assignedItem.Image = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the assigned menu item can raise events.
        /// </summary>
        public bool Enabled
        {
            get { return this.assignedItem.Enabled; }
            set { this.assignedItem.Enabled = value; }
        }

        /// <summary>
        /// Adds or removes an event handler which listens to the click event of the assigned menu item.
        /// </summary>
        public event EventHandler Click
        {
            // Handlers are attached to the ToolStripItem itself, so removal must pass the same
            // handler.
            add { this.assignedItem.Click += value; }
            remove { this.assignedItem.Click -= value; }
        }

		#endregion

		#region protected members

		/// <summary>
		/// Gets the assigned menu item.
		/// </summary>
		protected ToolStripItem assignedItem;

		#endregion
	}
}
