using System.ComponentModel;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	/// <summary>
	/// A custom dialog that stands in for a common dialog (file, folder, print) where modal
	/// windows are not allowed. It works on the common dialog it was given and reports that one
	/// back when it closes.
	/// </summary>
	[ToolboxItem(false)]
	public class ImitatedCommonDialog : CustomDialogTemplate
	{
		/// <summary>
		/// The common dialog whose settings the imitation shows and fills in.
		/// </summary>
		protected CommonDialog assignedCommonDialog;

		public CommonDialog AssignedCommonDialog
		{
			get { return assignedCommonDialog; }
		}
	}
}
