/*
 * Design-time behaviour for tab pages. Resize handles are removed while the page sits inside an
 * AdvancedTabControlBase, and only AdvancedTabControlDesignerBase designers may host it. A dashed
 * border is painted: red with a "linked to" label when PageControl is set, otherwise a lighter or
 * darker shade of the page colour.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design
{
	internal class AdvancedTabPageDesigner : ScrollableControlDesigner
	{
		private AdvancedTabPageBase tabPage;

		#region IDesigner overrides

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			// The as cast yields null for other components, and OnPaintAdornments then draws
			// nothing.
			this.tabPage = component as AdvancedTabPageBase;
		}

		#endregion

		#region ControlDesigner overrides

		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules sr = base.SelectionRules;
				// The parent tab control sizes the page, so every edge resize handle is removed.
				if (this.Control.Parent is AdvancedTabControlBase)
					sr = sr & ~(
						SelectionRules.LeftSizeable |
						SelectionRules.TopSizeable |
						SelectionRules.RightSizeable |
						SelectionRules.BottomSizeable);
				return sr;
			}
		}

		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			return parentDesigner is AdvancedTabControlDesignerBase;
		}

		protected override void OnPaintAdornments(PaintEventArgs pe)
		{

			if (this.tabPage != null)
			{
				Pen p;
				if (this.tabPage.PageControl != null)
				{
					TextRenderer.DrawText(pe.Graphics, "...linked to '" + this.tabPage.PageControl.Name + "'", 
						this.tabPage.Font, new Point(3,3), Color.Red);
					p = new Pen(Color.Red, 1);
				}
				else if (this.tabPage.BackColor.GetBrightness() < 0.5f)
					p = new Pen(ControlPaint.Light(this.tabPage.BackColor), 1);
				else
					p = new Pen(ControlPaint.Dark(this.tabPage.BackColor), 1);

				p.DashStyle = DashStyle.Dash;
				// One pixel is subtracted so the border stays inside the page bounds.
				pe.Graphics.DrawRectangle(p, 0, 0, this.tabPage.Width - 1, this.tabPage.Height - 1);
			}
		}

		#endregion
	}
}
