/*
 * Read-only modal dialog showing the source and description of one log entry. Both
 * FactoryShowDialog overloads follow the same sequence: build the view model, translate, restore
 * the saved window position, show modally, save the position after closing, then bring the parent
 * back to the front.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using PWID.Interfaces;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;

namespace IxmeLix.WPF.Windows
{
    /// <summary>
    /// Interaction logic for wndLogDetails.xaml
    /// </summary>
    public partial class wndLogDetails : wndBaseWpf
        {

        /// <summary>
        /// Takes source and description from the log list item; item must not be null because its
        /// members are read directly.
        /// </summary>
        public static void FactoryShowDialog(IQuaneVelUIKernel uikernel, Window parent, clsLogListItem item)
            {
            wndLogDetails wnd = new wndLogDetails();
            wnd.m_Viewmodel = new clsVMLogDetails(item.Source, item.Description);
            wnd.Owner = parent;

            if (Statics.Language != null)
                {
                wnd.SetLanguage(Statics.Language);
                }
            

            // Position is restored before the window is shown and saved after ShowDialog returns,
            // so the size and place the user left are used next time; both calls use the same
            // empty key.
            clsWindowHelper.RestorePosition(uikernel, wnd, true, true, "");
            wnd.ShowDialog();
            clsWindowHelper.SavePosition(uikernel, wnd, "");

            if (parent != null)
                {
                clsWPFWindowHelper.BringWindowToFront(parent);
                }

            }

        /// <summary>
        /// Same sequence as the item overload, for callers that hold only the two strings.
        /// </summary>
        public static void FactoryShowDialog(IQuaneVelUIKernel uikernel, Window parent, string source, string description)
            {
            wndLogDetails wnd = new wndLogDetails();
            wnd.m_Viewmodel = new clsVMLogDetails(source, description);
            wnd.Owner = parent;

            if (Statics.Language != null)
                {
                wnd.SetLanguage(Statics.Language);
                }

            clsWindowHelper.RestorePosition(uikernel, wnd, true, true, "");
            wnd.ShowDialog();
            clsWindowHelper.SavePosition(uikernel, wnd, "");

            if (parent != null)
                {
                clsWPFWindowHelper.BringWindowToFront(parent);
                }
            }

        public wndLogDetails()
            {
            InitializeComponent();

            AddTranslateControl(this);
            AddTranslateControl(btOK);
            }

        protected override void OnSourceInitialized(EventArgs e)
            {
            this.DataContext = m_Viewmodel;
            clsWindowHelper.RemoveIcon(this);
            clsWindowHelper.RemoveMinimizeButton(this);
            }

        public override void SetLanguage(IxmeLix.Language.Classes.Language language)
            {
            base.SetLanguage(Statics.Language);
            }





        /// <summary>
        /// Neither factory reads the dialog result, so OK only closes the window.
        /// </summary>
        private void btOK_Click(object sender, RoutedEventArgs e)
            {
            Close();
            }



        clsVMLogDetails m_Viewmodel;

        }
}
