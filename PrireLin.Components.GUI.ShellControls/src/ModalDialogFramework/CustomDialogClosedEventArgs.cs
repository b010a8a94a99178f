using System.Windows.Forms;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	/// <summary>
	/// A delegate type for hooking up CustomDialogClosed events.
	/// </summary>
	public delegate void CustomDialogClosedEventHandler(object sender, CustomDialogClosedEventArgs e);
}
