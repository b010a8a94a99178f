/*
 * Shows the saved favorite templates read-only and offers commands to switch to editing or
 * importing them. The template list is loaded once in the constructor with the non-editable flag,
 * and Editable reports false where the edit state reports true. Edit and Import only ask the state
 * machine to change to the EditFavorites or ImportFavorites state.
 */
using System;
using System.Collections.Generic;

using PWDCWPF.Controls.States;
using PWDCWPF.Classes.ViewModel;
using System.Windows.Input;
using IxmeLix.WPF.Classes.General;

namespace PWDCWPF.Classes.States
{
    internal class clsStateFavorites : clsState
    {
        private List<clsDataFileTemplateViewModel> m_TemplateList;
        private ICommand m_CommandEdit;
        private ICommand m_CommandImport;

        public clsStateFavorites(clsStateMachine statemachine) : base(enumState.Favorites, statemachine)
        {
            this.StackState = false;
            // Loaded once here and never reassigned, so the list does not follow later changes to
            // the favorites while this state object lives.
            this.m_TemplateList = clsDataFileTemplateViewModel.FactoryGetList(this.StateMachine,false);
            this.m_CommandEdit = new clsCommand(this.Edit_Click);
            this.m_CommandImport = new clsCommand(this.Import_Click);

        }

        public bool Editable
        {
            get
            {
                return false;
            }
        }
        public ICommand CommandEdit
        {
            get
            {
                return this.m_CommandEdit;
            }
        }
        public ICommand CommandImport
        {
            get
            {
                return this.m_CommandImport;
            }
        }

        public List<clsDataFileTemplateViewModel> TemplateList
        {
            get
            {
                return this.m_TemplateList;
            }
        }


        public override Type UIType => typeof(ctrlStateWpfFavorites);

        private void Edit_Click()
        {
            this.StateMachine.SetState(enumState.EditFavorites);
        }

        private void Import_Click()
        {
            this.StateMachine.SetState(enumState.ImportFavorites);
        }
    }


}
