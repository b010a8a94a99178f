using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
	public partial class CollapsibleSplitter
	{
		/// <summary>
		/// Gets whether the splitter is docked left or right, i.e. it resizes the width of its
		/// target (otherwise the height).
		/// </summary>
		private bool Horizontal
		{
			get { return Dock == DockStyle.Left || Dock == DockStyle.Right; }
		}

		/// <summary>
		/// Finds the control the splitter resizes: the visible sibling docked on the same side
		/// whose edge touches the splitter. Returns null when there is none.
		/// </summary>
		private Control FindTarget()
		{
			if (Parent == null)
				return null;
			foreach (Control control in Parent.Controls)
			{
				if (control == this || !control.Visible || control.Dock != Dock)
					continue;
				switch (Dock)
				{
					case DockStyle.Left:
						if (control.Right == Left) return control;
						break;
					case DockStyle.Right:
						if (control.Left == Right) return control;
						break;
					case DockStyle.Top:
						if (control.Bottom == Top) return control;
						break;
					case DockStyle.Bottom:
						if (control.Top == Bottom) return control;
						break;
				}
			}
			return null;
		}
	}
}
