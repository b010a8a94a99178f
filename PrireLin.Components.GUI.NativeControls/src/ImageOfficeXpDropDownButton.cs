namespace PrireLin.Components.GUI.NativeControls
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using PrireLin.Components.GUI.NativeControls.Classes;

	/// <summary>
	/// A button similar to Office XP buttons, including an image and full text rendering
	/// and a drop down menu.
	/// </summary>
	/// <remarks>
	/// Main properties: Image, Text, DropDownMenu, Ellipsis, UseMnemonic.
	/// </remarks>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(ImageButton))]
	public class ImageOfficeXpDropDownButton : ImageOfficeXpButton
	{
		#region public types

		/// <summary>
		/// Defines the position of the drop down menu.
		/// </summary>
		public enum DropDownPosition
		{
            /// <summary>
            /// The menu will pop up in the top right corner.
            /// </summary>
            RightTop,
            /// <summary>
            /// The drop down will be in the lower right hand corner.
            /// </summary>
            LowerRight,
            /// <summary>
            /// This is the default. The menu will pop up in the lower left hand corner.
            /// </summary>
            BottomLeft
		}

		#endregion

		#region private members

		private ContextMenu dropDownMenu;
		private ContextMenuStrip dropDownMenuStrip;
		private bool dropDownMenuActive;
		private bool dropDownMenuClosed;
		private DropDownPosition dropDownAlign = DropDownPosition.BottomLeft;
		/// <summary>
		/// Time the menu last closed; MinValue means no recent close.
		/// </summary>
		private DateTime dropDownClosedTime = DateTime.MinValue;

		#endregion

		#region construction

		/// <summary>
		/// Creates a new instance of ImageOfficeXpDropDownButton.
		/// </summary>
		public ImageOfficeXpDropDownButton()
		{
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the drop down menu of this button.
        /// </summary>
        /// <value>
        /// An instance of the class <see cref="System.Windows.Forms.ContextMenu"/>.
        /// If set to <see langword="null"/>, no drop down menu is shown.
        /// </value>
        [DefaultValue(null)]
        public ContextMenu DropDownMenu
        {
            get { return this.dropDownMenu; }
            set { this.dropDownMenu = value; }
        }

        /// <summary>
        /// Gets or sets the drop down menu of this button.
        /// </summary>
        /// <value>
        /// An instance of the class <see cref="System.Windows.Forms.ContextMenuStrip"/>.
        /// If set to <see langword="null"/>, no drop down menu is shown.
        /// </value>
        [DefaultValue(null)]
        public ContextMenuStrip DropDownMenuStrip
        {
            get { return this.dropDownMenuStrip; }
            set { this.dropDownMenuStrip = value; }
        }

        #endregion


        /// <summary>
        /// Determines the position of the dropdown. It can be BottomLeft, LowerRight, RightTop.
        /// The default value is "BottomLeft".
        /// </summary>
        [DefaultValue(DropDownPosition.BottomLeft)]
		[Category("Appearance")]
		public DropDownPosition DropDownAlign
		{
			get{ return dropDownAlign; }
			set{ this.dropDownAlign = value; }
		}

		/// <summary>
		/// Gets or sets the current state of the drop down menu
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DropDownMenuActive
		{
			get { return dropDownMenuActive; }
		}

		/// <summary>
		/// Gets the color to use for the button fill
		/// </summary>
		protected override Color FillColor
		{
			get 
			{
                // Keeps the hover look while the menu is open, even after the mouse has left the
                // button.
                return (this.Enabled && this.dropDownMenuActive && this.ButtonState == BaseControls.CustomButtonState.Normal) ? this.FillColorHovered : base.FillColor; 
            }
		}

		/// <summary>
		/// Gets the color to use for button borders
		/// </summary>
		protected override Color BorderColor
		{
			get
			{
                return (this.Enabled && this.dropDownMenuActive && this.ButtonState == BaseControls.CustomButtonState.Normal) ? this.BorderColorHovered : base.BorderColor; 
            }
		}

		/// <summary>
		/// Raises the <see cref="MouseDown"/> event.
		/// Records if the dropdown menu has just been closed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A mouse-down within 100 ms of the menu closing is the same click that closed it, so
			// it is flagged to stop OnClick from reopening the menu.
			dropDownMenuClosed = false;
			if (DateTime.Now - dropDownClosedTime < TimeSpan.FromMilliseconds(100))
			{
				// Reset so only a single click is suppressed.
				dropDownClosedTime = DateTime.MinValue;
				dropDownMenuClosed = true;
			}

			base.OnMouseDown (e);
		}

		/// <summary>
		/// Raises the <see cref="Click"/> event. If the dropdown menu
		/// is not <see langword="null"/>, sets focus to the button and
		/// displays the drop down menu.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			if (!dropDownMenuClosed)
			{
                // The strip takes priority when both menus are set.
                if (this.dropDownMenuStrip != null)
                {
                    this.dropDownMenuActive = true;
                    // The strip is shown without blocking, so the active state is cleared in the
                    // Closed handler, which also unhooks itself.
                    this.dropDownMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(DropDownMenuStrip_Closed);
                    this.dropDownMenuStrip.Show(this, this.GetMenuPosition());
                }
                else if (this.dropDownMenu != null)
                {
				    this.dropDownMenuActive = true;
				    // ContextMenu.Show blocks until the menu closes, so the lines after it run
				    // once the menu is dismissed.
				    this.dropDownMenu.Show(this, this.GetMenuPosition());
				    this.dropDownMenuActive = false;
				    dropDownClosedTime = DateTime.Now;
				    this.Invalidate();
                }
            }
		}

        private void DropDownMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.dropDownMenuStrip.Closed -= new ToolStripDropDownClosedEventHandler(DropDownMenuStrip_Closed);
            this.dropDownMenuActive = false;
            this.dropDownClosedTime = DateTime.Now;
            this.Invalidate();
        }

		/// <summary>
		/// Gets the point at which to display the drop down menu
		/// </summary>
		/// <returns></returns>
		private Point GetMenuPosition()
		{
			// Menu position is in button coordinates: BottomLeft on a 80 x 24 button gives (0,
			// 24), LowerRight (80, 24) and RightTop (80, 0).
			switch (this.dropDownAlign)
			{
				case DropDownPosition.BottomLeft:
					return new Point(0, this.Height);
				case DropDownPosition.LowerRight:
					return new Point(this.Width, this.Height);
                case DropDownPosition.RightTop:
                    return new Point(this.Width, 0);
				default:
					return Point.Empty;
			}
        }
    }
}
