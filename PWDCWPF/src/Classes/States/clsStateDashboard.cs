/*
 * Supplies the dashboard view with the template list and with a caption and icon for the device
 * node currently selected in the model. Replacing the template list raises a change notification.
 * The caption and icon are computed afresh from the model on each read and raise no notification
 * of their own. The state is not stacked.
 */
using System;
using PWDCWPF.Controls.States;
using PWDCWPF.Classes.ViewModel;
using PWDCWPF.Classes.Extensions;
using System.Collections.Generic;
using System.Windows.Media;

namespace PWDCWPF.Classes.States
{
    internal class clsStateDashboard: clsState
    {
        private List<clsDataFileTemplateViewModel> m_TemplateList;

        public clsStateDashboard(clsStateMachine statemachine) : base(enumState.Dashboard, statemachine)
        {
            this.StackState=false;



        }

        public List<clsDataFileTemplateViewModel> TemplateList
        {
            get
            {
                return this.m_TemplateList;
            }

            set
            {
                this.m_TemplateList = value;
                this.OnPropertyChanged("TemplateList");
            }
        }

        public string ActiveDeviceCaption
        {
            get
            {
                // Stays an empty string when no device is selected; otherwise it becomes the
                // catalogue object's name.
                string result =  "";
                if (this.Model.SelectedDeviceProjectNode!=null)
                {
                    result= this.Model.SelectedDeviceProjectNode.CatalogueObject.Name;
                }

                return result;
            }
        }

        public ImageSource ActiveDeviceIcon
        {
            get
            {
                ImageSource result = null;
                // The icon is converted only when a node is selected and its catalogue object has
                // an icon; otherwise null is returned.
                if (this.Model.SelectedDeviceProjectNode != null&&this.Model.SelectedDeviceProjectNode.CatalogueObject.Icon!=null)
                {
                    result = this.Model.SelectedDeviceProjectNode.CatalogueObject.Icon.ToImageSource();
                }

                return result;
            }
        }

        public override Type UIType => typeof(ctrlStateWpfDashboard);
    }
}
