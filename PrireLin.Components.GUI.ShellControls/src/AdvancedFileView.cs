/*
 * Extends the third-party file view so that Return and Escape reach the control while an item
 * label is being edited. Each constructor hooks the before and after label-edit events, which set
 * and clear a flag that the IsInputKey override reads.
 */
using System.Windows.Forms;

namespace PrireLin.Components.GUI.ShellControls
{
	public class AdvancedFileView : LogicNP.FileViewControl.FileView
	{
		#region Members
		/// <summary>
		/// True only between BeforeLabelEdit and AfterLabelEdit, so Return and Escape are claimed
		/// only during an edit.
		/// </summary>
		bool isEditing=false;
		#endregion

		#region Constructors
		public AdvancedFileView():base()
		{
		  this.BeforeLabelEdit+=new LogicNP.FileViewControl.BeforeLabelEditEventHandler(OnBeforeLabelEdit);
		  this.AfterLabelEdit+=new LogicNP.FileViewControl.AfterLabelEditEventHandler(OnAfterLabelEdit);
		}

		public AdvancedFileView(System.ComponentModel.IContainer container):base(container)
		{
		  this.BeforeLabelEdit+=new LogicNP.FileViewControl.BeforeLabelEditEventHandler(OnBeforeLabelEdit);
		  this.AfterLabelEdit+=new LogicNP.FileViewControl.AfterLabelEditEventHandler(OnAfterLabelEdit);
		}
		#endregion

		#region LabelEdit Event Handling
		private void OnBeforeLabelEdit(object sender, LogicNP.FileViewControl.ItemLabelEditEventArgs e)
		{
			isEditing=true;
		}

		private void OnAfterLabelEdit(object sender, LogicNP.FileViewControl.ItemLabelEditEventArgs e)
		{
			isEditing=false;
		}
		#endregion

		#region IsInputKey Override
		protected override bool IsInputKey(Keys keyData)
		{	
		  // Any Alt combination, such as Alt+Return, skips this branch and falls through to the
		  // base decision.
		  if (isEditing && ((keyData & Keys.Alt)==0))
		  {
		    if (((keyData & Keys.KeyCode)==(Keys.Return)) || ((keyData & Keys.KeyCode)==(Keys.Escape)))
		    {
		      // For some reason the list view interferes with pressing enter to finish a label edit, so we have to do this.
		      return(true);
		    }
		  }
		  return base.IsInputKey (keyData);
		}
		#endregion
	}
}
