/*
 * Exposes a VirtualControlContainer to accessibility clients by reading its name, role, value and
 * state from the owner on each request.
 */
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.VirtualControls {
	public class VirtualControlContainerAccessibleObject : AccessibleContainerObject {
		VirtualControlContainer owner;
		public VirtualControlContainerAccessibleObject(VirtualControlContainer owner) {
			this.owner = owner;
		}

		protected override string GetNameCore() {
			return owner.Name;
		}

		protected override Rectangle GetBoundsCore() {
			// Screen coordinates: the owner's client origin converted by PointToScreen, paired
			// with the owner's full Size.
			return new Rectangle(owner.PointToScreen(Point.Empty), owner.Size);
		}

		protected override AccessibleStates GetStateCore() {
			// Disabled adds Unavailable and hidden adds Invisible; an enabled, visible owner
			// reports None.
			AccessibleStates state = AccessibleStates.None;
			if (!owner.Enabled) {
				state |= AccessibleStates.Unavailable;
			}
			if (!owner.Visible) {
				state |= AccessibleStates.Invisible;
			}

			return state;
		}

		protected override AccessibleRole GetRoleCore() {
			return owner.AccessibleRole;
		}

		protected override string GetValueCore() {
			return owner.AccessibleValue;
		}
	}
}
