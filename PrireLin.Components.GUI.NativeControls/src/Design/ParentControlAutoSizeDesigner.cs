using System.Windows.Forms.Design;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.BaseControls;

namespace PrireLin.Components.GUI.NativeControls.Design
{
	/// <summary>
	/// <see cref="ParentControlAutoSizeDesigner"/> provides the auto size handling for the <see cref="FramedListBase"/> Control.
	/// </summary>
	public class ParentControlAutoSizeDesigner : ParentControlDesigner
	{
		/// <summary>
		/// Instantiates a new instance of the <see cref="ParentControlAutoSizeDesigner"/> class.
		/// </summary>
		public ParentControlAutoSizeDesigner()
		{
			// Lets the designer recompute the resize handles whenever the selection rules change,
			// so the extra sizing edges added below appear without reselecting the control.
			AutoResizeHandles = true;
		}

		/// <summary>
		/// Gets the selection rules that indicate the movement capabilities of a component.
		/// </summary>
		/// <returns>A bitwise combination of <see cref="SelectionRules"/> values.
		/// </returns>
		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules sr = base.SelectionRules;

				IAutoSizeControl ctl = Component as IAutoSizeControl;

				// Fill docking sizes the control from its parent, so no handles are added in that
				// case.
				if( ctl != null && Control != null && Control.Dock != DockStyle.Fill )
				{
					// Only the edges across the auto-sized direction are opened. Any other docking
					// keeps the base rules unchanged.
					if( ctl.AutoSizeDirection == AutoSizeDirection.Horizontal )
					{
						if( Control.Dock == DockStyle.None )
							sr |= SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
					}
					else if( ctl.AutoSizeDirection == AutoSizeDirection.Vertical )
					{
						if( Control.Dock == DockStyle.None )
							sr |= SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
					}
				}

				return sr;
			}
		}
	}
}
