using System;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl {
	/// <summary>
	/// Provides data for all event handlers dealing with <see cref="TabPage">TabPage</see> objects.
	/// </summary>
	public class TabPageEventArgs : System.EventArgs {
		/// <summary>
		/// Stored as given; a null tab page is not rejected, so handlers must allow for it.
		/// </summary>
		private AdvancedTabPageBase tabPage;

		/// <summary>
		/// Gets the <see cref="TabPage">TabPage</see> involved in the event.
		/// </summary>
		public AdvancedTabPageBase TabPage {
			get { return tabPage; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageEventArgs">TabPageEventArgs</see> class.
		/// </summary>
		/// <param name="tabPage">The <see cref="TabPage">TabPage</see> involved in the event. </param>
		public TabPageEventArgs(AdvancedTabPageBase tabPage) {
			// The event args never replace the tab page after construction, so every handler sees
			// the same page.
			this.tabPage = tabPage;
		}
	}


	/// <summary>
	/// Provides data for all event handlers dealing with property changes of <see cref="TabPage">TabPage</see>.
	/// </summary>
	public class TabPagePropertyChangedEventArgs : TabPageEventArgs {
		/// <summary>
		/// The changed property is identified by name only; the string is passed through unchecked.
		/// </summary>
		private string property;

		/// <summary>
		/// Gets the property which had its value changed.
		/// </summary>
		public string Property {
			get { return property; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="TabPagePropertyChangedEventArgs">TabPagePropertyChangedEventArgs</see> class.
		/// </summary>
		/// <param name="tabPage">The <see cref="TabPage">TabPage</see> involved in the event. </param>
		/// <param name="changedProperty">The property which had its value changed.</param>
		public TabPagePropertyChangedEventArgs(AdvancedTabPageBase tabPage, string changedProperty) : base(tabPage) {
			property = changedProperty;
		}
	}


	/// <summary>
	/// Provides data for all cancelable event handlers dealing with <see cref="TabPage">TabPage</see> objects.
	/// </summary>
	public class TabPageCancelEventArgs : TabPageEventArgs {
		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		public bool Cancel;


		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageCancelEventArgs">TabPageCancelEventArgs</see> class.
		/// </summary>
		/// <param name="tabPage">The <see cref="TabPage">TabPage</see> involved in the event. </param>
		/// <param name="initialCancelValue">Value indicating if the event should initially be canceled.</param>
		public TabPageCancelEventArgs(AdvancedTabPageBase tabPage, bool initialCancelValue) : base(tabPage) {
			// Handlers may flip Cancel; the raiser reads it back after they run, so its initial
			// value is only a default.
			Cancel = initialCancelValue;
		}
	}
}
