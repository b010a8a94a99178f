/*
 * Answers accessibility queries for a VirtualControl by reading the owner's name, screen bounds,
 * enabled and visible flags, role and value on every call, so nothing is cached here.
 */
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;

namespace PrireLin.Components.GUI.NativeControls.VirtualControls {
    public class VirtualControlAccessibleObject : CustomAccessibleObject {
        private VirtualControl owner;

        public VirtualControlAccessibleObject(VirtualControl owner) {
            this.owner = owner;
        }

        protected override string GetNameCore() {
            return owner.Name;
        }

        protected override System.Drawing.Rectangle GetBoundsCore() {
            // The owner's local origin mapped to screen coordinates, paired with its size, gives
            // the screen rectangle.
            return new Rectangle(owner.PointToScreen(Point.Empty), owner.Size);
        }

        protected override AccessibleStates GetStateCore() {
            AccessibleStates states = AccessibleStates.None;

            // Flags accumulate; an enabled, visible owner reports None.
            if (!owner.Enabled) states |= AccessibleStates.Unavailable;
            if (!owner.Visible) states |= AccessibleStates.Invisible;

            return states;
        }

        protected override AccessibleRole GetRoleCore() {
            return owner.AccessibleRole;
        }

        protected override string GetValueCore() {
            return owner.AccessibleValue;
        }
    }
}
