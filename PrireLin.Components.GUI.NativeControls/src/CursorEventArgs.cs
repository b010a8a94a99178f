/*
 * Event data carrying a Windows Forms cursor; it is set once in the constructor and read back
 * through a getter-only property.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
	{
	public class CursorEventArgs : EventArgs
		{
		#region Fields

		private Cursor cursor;

		#endregion


		#region Properties

		public Cursor Cursor
			{
			get {return cursor;}
			}

		#endregion


		#region Constructors

		public CursorEventArgs(Cursor cursor)
			{
			this.cursor=cursor;
			}

		#endregion
		}
	}
