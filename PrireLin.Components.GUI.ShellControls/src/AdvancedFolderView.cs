/*
 * Gives the third-party folder tree the same label-edit key handling as the file view. Its one
 * constructor hooks the before and after label-edit events to toggle a flag, and IsInputKey
 * reports Return and Escape as input keys only while that flag is set.
 */
using System.Windows.Forms;

namespace PrireLin.Components.GUI.ShellControls
{
	public class AdvancedFolderView : LogicNP.FolderViewControl.FolderView
	{
		#region Members
		bool isEditing=false;
		#endregion

		#region Constructor
		public AdvancedFolderView():base()
		{
		  this.BeforeLabelEdit+=new LogicNP.FolderViewControl.BeforeLabelEditHandler(OnBeforeLabelEdit);
		  this.AfterLabelEdit+=new LogicNP.FolderViewControl.AfterLabelEditHandler(OnAfterLabelEdit);
		}
		#endregion

		#region LabelEdit Event Handling
		private void OnBeforeLabelEdit(object sender, LogicNP.FolderViewControl.FolderViewNodeLabelEditEventArgs e)
		{
			isEditing=true;
		}

		private void OnAfterLabelEdit(object sender, LogicNP.FolderViewControl.FolderViewNodeLabelEditEventArgs e)
		{
			isEditing=false;
		}
		#endregion

		#region IsInputKey Override
		protected override bool IsInputKey(Keys keyData)
		{	
		  if (isEditing && ((keyData & Keys.Alt)==0))
		  {
		    // Masking with KeyCode drops Shift and Control, so Shift+Return also counts while
		    // editing.
		    if (((keyData & Keys.KeyCode)==(Keys.Return)) || ((keyData & Keys.KeyCode)==(Keys.Escape)))
		    {
		      // For some reason the tree view interferes with pressing enter to finish a label edit, so we have to do this.
		      return(true);
		    }
		  }
		  return base.IsInputKey (keyData);
		}
		#endregion
	}
}
