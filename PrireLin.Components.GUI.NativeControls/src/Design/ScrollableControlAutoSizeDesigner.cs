namespace PrireLin.Components.GUI.NativeControls.Design
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	/// <summary>
	/// Designer for auto-sizing scrollable controls that enables the resize handles along the
	/// direction in which the control does not size itself.
	/// </summary>
	public class ScrollableControlAutoSizeDesigner : ScrollableControlDesigner
	{
		/// <summary>
		/// Gets the selection rules, extended by the resize handles allowed for the auto-size direction.
		/// </summary>
		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules selectionRules = base.SelectionRules;
				IAutoSizeControl ctrl = Component as IAutoSizeControl;
				// Fill docking sizes the control on both axes, so no handles are added then.
				if(ctrl != null && (Control !=null && Control.Dock != DockStyle.Fill))
				{
					if(ctrl.AutoSizeDirection == AutoSizeDirection.Horizontal)
					{
						// The height may be set by hand only when the control is not docked;
						// docked controls keep the base rules.
						if(Control.Dock == DockStyle.None)
						{
							selectionRules |= SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
						}
					}
					else if(ctrl.AutoSizeDirection == AutoSizeDirection.Vertical)
					{
						// Vertically auto-sized, undocked controls get width handles.
						if(Control.Dock == DockStyle.None)
						{
							selectionRules |= SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
						}
					}
				}
				return selectionRules;
			}
		}

		/// <summary>
		/// Initializes the class.
		/// </summary>
		public ScrollableControlAutoSizeDesigner()
		{
			this.AutoResizeHandles = true;
		}
	}
}
