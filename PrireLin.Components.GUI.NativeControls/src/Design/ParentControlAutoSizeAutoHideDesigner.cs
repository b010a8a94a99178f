using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.Design
{
	/// <summary>
	/// Designer for controls that both hide themselves automatically and size themselves: keeps
	/// AutoHide in a shadow property (see <see cref="ParentControlAutoHideDesigner"/>) and opens
	/// the edges across the auto-sized direction for resizing.
	/// </summary>
	public class ParentControlAutoSizeAutoHideDesigner : ParentControlAutoHideDesigner
	{
		public ParentControlAutoSizeAutoHideDesigner()
		{
			AutoResizeHandles = true;
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules sr = base.SelectionRules;
				IAutoSizeControl ctl = Component as IAutoSizeControl;
				if (ctl != null && Control != null && Control.Dock == DockStyle.None)
				{
					if (ctl.AutoSizeDirection == AutoSizeDirection.Horizontal)
						sr |= SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
					else if (ctl.AutoSizeDirection == AutoSizeDirection.Vertical)
						sr |= SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
				}
				return sr;
			}
		}
	}
}
