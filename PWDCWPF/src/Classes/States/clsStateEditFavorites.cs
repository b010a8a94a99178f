/*
 * Lets the user pick saved favorite templates, then delete them or export them into one zip
 * package. The constructor builds the Delete, Export and Cancel actions, loads the template list
 * in editable form and subscribes to each item's selection change. Delete and Export are enabled
 * only while at least one item is selected. Both a confirmed Delete and a successful Export finish
 * by running the Cancel action, which sets the machine to the Favorites state. The state is modal
 * and not stacked.
 */
using System;
using System.Collections.Generic;

using IxmeLix.WPF.Classes.General;
using PWDCWPF.Controls.States;
using System.Windows.Input;
using PWDCWPF.Classes.ViewModel;
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data.DataFile;
using Ionic.Zip;

namespace PWDCWPF.Classes.States
{
    internal class clsStateEditFavorites : clsState
    {
        private clsPWDCAction m_ActionCancel;
        private clsPWDCAction m_ActionDelete;
        private clsPWDCAction m_ActionExport;
        private List<clsDataFileTemplateViewModel> m_TemplateList;
        private ICommand m_CommandSelectAll;

        public clsStateEditFavorites(clsStateMachine statemachine) : base(enumState.EditFavorites, statemachine)
        {
            this.StackState = false;
            this.Modal = true;
            // Starts disabled because no template is selected yet; TemplateItem_SelectedChanged
            // switches it on and off.
            this.m_ActionDelete = new clsPWDCAction(statemachine, "btDelete", "Delete", null, this.Delete_Click)
            {

                EnabledFlag = false
            };

            this.AddAction(m_ActionDelete);


            this.m_ActionExport = new clsPWDCAction(statemachine, "btExport", "Export", null, this.Export_Click)
            {

                EnabledFlag = false
            };
            AddAction(m_ActionExport);

            m_ActionCancel = new clsPWDCAction(statemachine, "btCancel", "Cancel", null, () =>
            {
                statemachine.SetState(enumState.Favorites);
           })
            { CancelFlag=true};
            this.AddAction(m_ActionCancel);

            // The true argument asks for the editable form of the list. Only the items present at
            // this point get the selection handler.
            this.m_TemplateList = clsDataFileTemplateViewModel.FactoryGetList(this.StateMachine,true);

            foreach (clsDataFileTemplateViewModel viewmodel in this.m_TemplateList)
            {
                viewmodel.SelectedChanged += this.TemplateItem_SelectedChanged;
            }

            this.m_CommandSelectAll = new clsCommand(SelectAll_Click);


        }

        public ICommand CommandSelectAll
        {
            get
            {
                return this.m_CommandSelectAll;
            }
        }
        public bool Editable
        {
            get
            {
                return true;
            }
        }

        
        public List<clsDataFileTemplateViewModel> TemplateList
        {
            get
            {
                return this.m_TemplateList;
            }


        }

        public override Type UIType => typeof(ctrlStateWpfEditFavorites);

        /// <summary>
        /// Rescans the whole list on every change instead of keeping a count. For example,
        /// selecting two items and clearing one leaves both actions enabled, and clearing the
        /// second disables them.
        /// </summary>
        private void TemplateItem_SelectedChanged(object sender, EventArgs e)
        {
            bool anySelected = false;

            foreach (clsDataFileTemplateViewModel viewmodel in this.m_TemplateList)
            {
                if (viewmodel.Selected)
                {
                    anySelected = true;
                }
            }
            this.m_ActionDelete.EnabledFlag = anySelected;
            this.m_ActionExport.EnabledFlag = anySelected;
        }

        private void SelectAll_Click()
        {
            foreach (var item in this.m_TemplateList)
            {
                item.Selected = true;
            }

        }

        private void Delete_Click()
        {
           // This callback and actionCancel are both passed to the message box. When it runs, it
           // collects the selected favorites and deletes them through the model only if at least
           // one was found; it then leaves the state in either case.
           Action actionDelete =  ()=>
            {
                List<clsDataFileTemplate> list=new List<clsDataFileTemplate>();

                foreach (clsDataFileTemplateViewModel viewmodel in this.m_TemplateList)
                {
                    if (viewmodel.Selected)
                    {
                        list.Add(viewmodel.Favorite);
                    }
                }
                if (list.Count>0)
                {
                    this.Model.MyScanDelete(list);
                }
                // Reuses the Cancel action's command to leave this state, which returns the
                // machine to Favorites.
                this.m_ActionCancel.Command.Execute(null);

            };

            Action actionCancel = () =>
            {
                this.m_ActionCancel.Command.Execute(null);

            };


            this.StateMachine.MainUi.MessageBox(this.Addin.GetText(enumTextItem.MsgDeleteFavorites), IxmeLix.WPF.Interfaces.enumMsgBoxButtons.YesNo, actionDelete,actionCancel);

        }

       private void Export_Click()
        {

            // The dialog suggests the .pwdcpck extension and asks before overwriting an existing
            // file.
            Microsoft.Win32.SaveFileDialog filedialog = new Microsoft.Win32.SaveFileDialog()
            {
                Filter = "DC Package|*.pwdcpck",
                FilterIndex = 0,
                DefaultExt = "pwdcpck",
                OverwritePrompt = true
            };

            string filename= "";
           
            if (filedialog.ShowDialog(this.StateMachine.MainUi.Parent) == true)
            {
                filename  = filedialog.FileName;
            }

            // filename stays empty when the dialog is dismissed, which skips the export entirely.
            if (filename != "")
            {

                try
                {
                    ZipFile zip = new ZipFile();

                    // Zip64 is used only when sizes require it. Errors throw so that they reach
                    // the catch below.
                    zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                   
                    zip.ZipErrorAction = ZipErrorAction.Throw;
                    // With DotNetZip, a threshold of 0 applies parallel deflate to entries of
                    // every size.
                    zip.ParallelDeflateThreshold = 0;
                    
                    // UTF-8 is used for entry names only when the default encoding cannot
                    // represent them.
                    zip.AlternateEncoding = System.Text.UTF8Encoding.UTF8;
                    zip.AlternateEncodingUsage = ZipOption.AsNecessary;

                    foreach (clsDataFileTemplateViewModel item in this.m_TemplateList)
                    {
                        if (item.Selected)
                        {
                            // Each selected favorite adds two files, its data file and its
                            // template file, both at the archive root because the directory path
                            // is empty. AddFile throws when an entry with the same name already
                            // exists, and the catch below turns that into an error state.
                            zip.AddFile(item.Favorite.Filename, "");
                            zip.AddFile(item.Favorite.TemplateFile, "");
                        }
                    }

                    zip.Save(filename);

                    // Leaves for Favorites only after Save succeeds. On any exception the state
                    // stays, and SetStateError reports the message.
                    this.m_ActionCancel.Command.Execute(null);


                }

                catch (Exception ex1)
                {
                    this.StateMachine.SetStateError(false, "Export", ex1.Message);

                }
            }
        }


    }
}
