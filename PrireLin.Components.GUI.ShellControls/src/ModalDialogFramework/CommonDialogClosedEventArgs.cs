using System.Windows.Forms;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	/// <summary>
	/// A delegate type for hooking up CommonDialogClosed events.
	/// </summary>
	public delegate void CommonDialogClosedEventHandler(object sender, CommonDialogClosedEventArgs e);
}
