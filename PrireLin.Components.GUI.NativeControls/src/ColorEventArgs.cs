using System;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls
	{
	/// <summary>
	/// Provides a EventArgs that includes an attached color.
	/// </summary>
	public class ColorEventArgs : EventArgs
		{
		#region Properties

		/// <summary>
		/// Settable, so a handler can change the colour the raiser then reads back.
		/// </summary>
		public Color Color {get; set;}

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ColorEventArgs"/> class.
		/// </summary>
		/// <param name="color">The passed color.</param>
		public ColorEventArgs(Color color)
			{
			this.Color=color;
			}

		#endregion
		}
	}
