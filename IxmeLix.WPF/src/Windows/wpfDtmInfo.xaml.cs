using System;
using System.Windows;

using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;

namespace IxmeLix.WPF.Windows
{
    /// <summary>
    /// Interaction logic for wpfDtmInfo.xaml: the version data of one DTM version, opened from the
    /// version list of ctrlWPFDTMVersionInfo.
    /// </summary>
    public partial class wpfDtmInfo : wndBaseWpf
    {
        /// <summary>
        /// Shows the dialog modally; a null parent leaves it without an owner.
        /// </summary>
        public static void FactoryShowDialog(Window parent, clsVMDTMVersionInfo viewmodel)
        {
            wpfDtmInfo wnd = new wpfDtmInfo();
            wnd.Owner = parent;
            wnd.ctrlWPFDTMVersionInfo.SetViewmodel(viewmodel);
            if (Statics.Language != null)
            {
                wnd.SetLanguage(Statics.Language);
            }

            wnd.ShowDialog();

            if (parent != null)
            {
                clsWPFWindowHelper.BringWindowToFront(parent);
            }
        }

        private wpfDtmInfo()
        {
            InitializeComponent();

            AddTranslateControl(this);
            AddTranslateControl(ctrlWPFDTMVersionInfo);
            AddTranslateControl(btOK);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            clsWindowHelper.RemoveIcon(this);
            clsWindowHelper.RemoveMinimizeButton(this);
        }

        public override void SetLanguage(IxmeLix.Language.Classes.Language language)
        {
            base.SetLanguage(Statics.Language);
        }

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
