/*
 * Event data holding a control's visible, enabled and read-only flags; the constructor copies each
 * one into a public, writable field.
 */
using System;


namespace PrireLin.Components.GUI.NativeControls
	{
	public class ControlStateChangedEventArgs : EventArgs
		{
		#region Fields

		public bool Visible;
		public bool Enabled;
		public bool ReadOnly;

		#endregion


		#region Constructors

		public ControlStateChangedEventArgs(bool visible,bool enabled,bool readOnly)
			{
			this.Visible=visible;
			this.Enabled=enabled;
			this.ReadOnly=readOnly;
			}

		#endregion
		}
	}
