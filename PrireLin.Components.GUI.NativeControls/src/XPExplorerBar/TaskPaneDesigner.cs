/*
 * Design-time support for a scrollable task pane. It hides BackColor, DrawGrid and ForeColor from
 * the property list and always turns off the design-surface grid.
 */
using System.Collections;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar{
	internal class TaskPaneDesigner : System.Windows.Forms.Design.ScrollableControlDesigner {
		public TaskPaneDesigner() {
			
		}
		protected override void PreFilterProperties(IDictionary properties) {
			base.PreFilterProperties(properties);

			properties.Remove("BackColor");
			properties.Remove("DrawGrid");
			properties.Remove("ForeColor");
		}
		protected override bool DrawGrid {
			get {
				return false;
			}
			// Assignments are ignored, so the grid stays off.
			set {
			}
		}
	}
}
