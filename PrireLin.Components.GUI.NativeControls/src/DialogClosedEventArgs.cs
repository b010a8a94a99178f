/*
 * Event data reporting how a dialog closed; the constructor stores the given DialogResult in a
 * public, writable field.
 */
using System;
using System.Windows.Forms;


namespace PrireLin.Components.GUI.NativeControls
	{
	public class DialogClosedEventArgs : EventArgs
		{
		#region Fields

		public DialogResult DialogResult;

		#endregion


		#region Constructors

		public DialogClosedEventArgs(DialogResult dialogResult)
			{
			this.DialogResult=dialogResult;
			}

		#endregion
		}
	}
