using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.VirtualControls {
	/// <summary>
	/// Represents a <see cref="IVirtualControl">IVirtualControl</see> object with an associated <see cref="System.Windows.Forms.Control">Control</see> object.
	/// </summary>
	public class VirtualBoxedControl : VirtualControl {
		private Control boxedControl;


		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualBoxedControl">VirtualBoxedControl</see> class.
		/// </summary>
		/// <param name="boxedControl">The control to box in.</param>
		public VirtualBoxedControl(Control boxedControl) {
			// The boxed control is required, because every property and method below forwards to
			// it.
			if (boxedControl == null) {
				throw new System.ArgumentNullException("boxedControl");
			}
			else {
				this.boxedControl = boxedControl;
			}
		}


		/// <summary>
		/// Gets the control boxed in object.
		/// </summary>
		public Control BoxedControl {
			get { return boxedControl; }
		}

		/// <summary>
		/// Gets or sets the bounds of the boxed control.
		/// </summary>
		public override Rectangle Bounds {
			// Bounds lives only on the boxed control, so moving this virtual control moves the
			// native control directly.
			get { return boxedControl.Bounds; }
			set { boxedControl.Bounds = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the boxed control is enabled for user interaction.
		/// </summary>
		public override bool Enabled {
			get { return boxedControl.Enabled; }
			// Setting Enabled has no effect; the value always comes from the boxed control.
			set { }
		}

		/// <summary>
		/// Gets or sets a value indicating if the boxed control is visible.
		/// </summary>
		public override bool Visible {
			get { return boxedControl.Visible; }
			// The setter writes the boxed control first, so the base state's change handlers and
			// layout already read the new value; the getter reads the boxed control.
			set { boxedControl.Visible = value; base.Visible = value; }
		}


		/// <summary>
		/// Gets the currently visibility state of the boxed control.
		/// </summary>
		/// <returns>true if the boxed control was both visible and in a parent object that is visible, otherwise false.</returns>
		public override bool IsVisible() {
			// Unlike Visible, this also takes the parent chain into account through
			// DotNetEnvironment.
			return DotNetEnvironment.IsControlVisible(boxedControl);
		}

		/// <summary>
		/// Gets the currently enabled state of the boxed control.
		/// </summary>
		/// <returns>true if the boxed control and its parent control are both enabled, otherwise false.</returns>
		public override bool IsEnabled() {
			return DotNetEnvironment.IsControlEnabled(boxedControl);
		}

		/// <summary>
		/// Gets the preferred size of the boxed control.
		/// </summary>
		/// <param name="sizeConstraint">The maximum size of a rectangular region.</param>
		/// <returns>A set of values indicating the preferred size and aspect ratio of the boxed control.</returns>
		public override Size GetPreferredSize(Size sizeConstraint) {
			return boxedControl.GetPreferredSize(sizeConstraint);
		}
	}
}
