using System.Windows;
using System.Windows.Controls;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace PasswordUtilities
{
    [DesignerGenerated()]
    public partial class LoginControl : ctrlPWBaseWPFControl
    {

        public LoginControl()
        {
            m_Viewmodel = null;
            InitializeComponent();

            AddTranslateControl(lblUserrole);
            AddTranslateControl(lblPassword);
            AddTranslateControl(btOK);
            AddTranslateControl(btCancel);
            SetLanguage(modGlobalVariables.MainWPFLanguage);
            m_Viewmodel = new clsVMUserLogin();
            DataContext = m_Viewmodel;
        }

        private void ctrlPWBaseWPFControl_Loaded(object sender, RoutedEventArgs e)
        {
            txtPassword.Focus();
            System.Windows.Input.Keyboard.Focus(txtPassword);
        }

        clsVMUserLogin m_Viewmodel;

        protected override bool OnControlInitialise()
        {
            Wnd.BeginSetCaption(IxmeLix5.clsGuid.GetGuid(false), modGlobalVariables.MainLanguage.GetString(Name, Name, "QuaneVel Login"), null, null);
            return base.OnControlInitialise();
        }
        protected override void OnLanguage()
        {
            base.OnLanguage();
            SetLanguage(modGlobalVariables.MainWPFLanguage);

        }
        // Cancel closes the log-in without a role, as the WinForms twin does.
        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Wnd.BeginUnload(IxmeLix5.clsGuid.GetGuid(false), null, null);
        }

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            bool wrongPassword = true;
            if (m_Viewmodel.SelectedUserRole != null)
            {
                int SelectedPasswordLevel = checked((int)m_Viewmodel.SelectedUserRole.Id);
                if (clsHash.ValidatePassword(SelectedPasswordLevel, txtPassword.Password, ""))
                {
                    (this.SourceObject as clsPWUA).SetUserRole = (PWID.Enumerations.QuaneVelEnumUserRole)(SelectedPasswordLevel + 1);

                    IxmeLix5.clsRegistry.SetRegValue(Microsoft.Win32.Registry.CurrentUser, modGlobalVariables.QuaneVel.LocalMachineRegistryPath, "Settings", "UserRole", SelectedPasswordLevel.ToString());
                    this.Wnd.BeginUnload(IxmeLix5.clsGuid.GetGuid(false), null, null);
                    wrongPassword = false;
                }
                else
                {
                    wrongPassword = true;
                }

            }

            if (wrongPassword == true)
            {
                wndPasswordInputBlocked.FactoryShowDialog(clsFormsParentWrapper.GetParentWindow(this));
                txtPassword.Focus();
                System.Windows.Input.Keyboard.Focus(txtPassword);
                txtPassword.SelectAll();
            }
        }

    }
}
