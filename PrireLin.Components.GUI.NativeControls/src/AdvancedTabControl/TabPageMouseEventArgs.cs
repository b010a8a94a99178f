using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl {
	/// <summary>
	/// Provides data for all mouse event handlers dealing with <see cref="TabPage">TabPage</see> objects.
	/// </summary>
	public class TabPageMouseEventArgs : System.EventArgs {
		/// <summary>
		/// Lets later handlers see that an earlier one already consumed the mouse event.
		/// </summary>
		private bool handled;
		/// <summary>
		/// Handlers set this to ask for a repaint; it stays false unless one of them sets it.
		/// </summary>
		private bool repaintRequired;
		private MouseEventArgs mouseEventArgs;

		/// <summary>
		/// Gets the associated <see cref="MouseEventArgs">MouseEventArgs</see>.
		/// </summary>
		public MouseEventArgs MouseEventArgs {
			get { return mouseEventArgs; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the event has been already handled.
		/// </summary>
		public bool Handled {
			get { return handled; }
			set { handled = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating if the repaint is needed after the associated event has been handled.
		/// </summary>
		public bool RepaintRequired {
			get { return repaintRequired; }
			set { repaintRequired = value; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageMouseEventArgs">TabPageMouseEventArgs</see> class.
		/// </summary>
		/// <param name="mouseEventArgs">The associated <see cref="System.Windows.Forms.MouseEventArgs">MouseEventArgs</see> object.</param>
		public TabPageMouseEventArgs(MouseEventArgs mouseEventArgs) {
			// The wrapped MouseEventArgs is held as given and has no setter.
			this.mouseEventArgs = mouseEventArgs;
		}
	}
}
