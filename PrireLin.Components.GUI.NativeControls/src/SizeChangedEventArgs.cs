/*
 * Event data carrying a Size; the constructor copies the struct into a public, writable field.
 */
using System;
using System.Drawing;


namespace PrireLin.Components.GUI.NativeControls
	{
	public class SizeChangedEventArgs : EventArgs
		{
		#region Fields

		public Size Size;

		#endregion


		#region Constructors

		public SizeChangedEventArgs(Size size)
			{
			this.Size = size;
			}

		#endregion
		}
	}
