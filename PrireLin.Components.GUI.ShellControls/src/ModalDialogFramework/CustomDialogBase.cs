/*
 * Two event-argument types pass the closed dialog to handlers along with its DialogResult, which
 * goes to the DialogClosedEventArgs base: one for CustomDialogTemplate dialogs and one for
 * WinForms CommonDialog dialogs.
 */
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	public class CustomDialogClosedEventArgs : DialogClosedEventArgs
	{
		public CustomDialogClosedEventArgs(CustomDialogTemplate dialog, DialogResult dialogResult) : base(dialogResult)
		{
			Dialog			= dialog;
		}
		/// <summary>
		/// A public field set only by the constructor, so any handler can overwrite it.
		/// </summary>
		public CustomDialogTemplate		Dialog;
	}

	public class CommonDialogClosedEventArgs : DialogClosedEventArgs
	{
		public CommonDialogClosedEventArgs(System.Windows.Forms.CommonDialog dialog, DialogResult dialogResult) : base(dialogResult)
		{
			Dialog			= dialog;
		}
		public System.Windows.Forms.CommonDialog	Dialog;
	}
}
