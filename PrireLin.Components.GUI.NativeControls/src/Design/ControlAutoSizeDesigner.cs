/*
 * Design-time designer for controls implementing IAutoSizeControl. It adds sizing handles on the
 * axis the control does not auto-size, so the user can still drag that dimension in the designer.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.Design {
    public class ControlAutoSizeDesigner : ControlDesigner {
        public ControlAutoSizeDesigner() {
            AutoResizeHandles = true;
        }

        /// <summary>
        /// Starts from the base rules and only ever adds flags. Example: a Horizontal auto-size
        /// control with Dock None gains top and bottom handles, so only its height can be dragged.
        /// </summary>
        public override SelectionRules SelectionRules {
            get {
                SelectionRules result = base.SelectionRules;
                IAutoSizeControl autoSizeComponent = this.Component as IAutoSizeControl;
                // Docked controls keep the base rules unchanged. Fill fails here, and any other
                // dock style fails the inner None checks.
                if (autoSizeComponent != null && base.Control != null && base.Control.Dock != DockStyle.Fill) {
                    if (autoSizeComponent.AutoSizeDirection == AutoSizeDirection.Horizontal) {
                        if (base.Control.Dock == DockStyle.None) {
                            result |= SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
                        }
                    } else if (autoSizeComponent.AutoSizeDirection == AutoSizeDirection.Vertical && base.Control.Dock == DockStyle.None) {
                        result |= SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
                    }
                }
                return result;
            }
        }
    }
}
