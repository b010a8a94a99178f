/*
 * Event argument types for virtual controls: one carries the control an event concerns, one
 * describes a layout request, and one carries a preferred-size query.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls.VirtualControls
{
	public class VirtualControlEventArgs : EventArgs
	{
		private VirtualControl control;

		public VirtualControlEventArgs(VirtualControl control)
		{
			this.control = control;
		}

		public VirtualControl Control
		{
			get
			{
				return control;
			}
		}
	}

	public class VirtualControlLayoutEventArgs : EventArgs
	{
		private string affectedProperty;
		/// <summary>
		/// Settable so a handler can switch default or parent layout on or off for the raiser to
		/// read back.
		/// </summary>
		private bool performDefaultLayout;
		private bool performParentLayout;

		public VirtualControlLayoutEventArgs(string affectedProperty, bool performDefaultLayout, bool performParentLayout)
		{
			this.affectedProperty = affectedProperty;
			this.performDefaultLayout = performDefaultLayout;
			this.performParentLayout = performParentLayout;
		}

		public string AffectedProperty
		{
			get
			{
				return affectedProperty;
			}
		}

		public bool PerformDefaultLayout
		{
			get
			{
				return performDefaultLayout;
			}
			set
			{
				performDefaultLayout = value;
			}
		}

		public bool PerformParentLayout
		{
			get
			{
				return performParentLayout;
			}
			set
			{
				performParentLayout = value;
			}
		}
	}

	public class VirtualControlPreferredSizeEventArgs : EventArgs
	{
		private System.Drawing.Size sizeConstraint;
		/// <summary>
		/// Starts at the raiser's value; a handler may overwrite it, while SizeConstraint stays
		/// read-only.
		/// </summary>
		private System.Drawing.Size preferredSize;

		public VirtualControlPreferredSizeEventArgs(System.Drawing.Size sizeConstraint, System.Drawing.Size preferredSize)
		{
			this.sizeConstraint = sizeConstraint;
			this.preferredSize = preferredSize;
		}

		public System.Drawing.Size SizeConstraint
		{
			get
			{
				return sizeConstraint;
			}
		}

		public System.Drawing.Size PreferredSize
		{
			get
			{
				return preferredSize;
			}
			set
			{
				preferredSize = value;
			}
		}
	}
}
