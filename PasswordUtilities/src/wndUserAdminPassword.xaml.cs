/*
 * Provides a modal WPF prompt that accepts only the password stored for role index 4, the slot
 * ctrlUserLogin labels Administrator. FactoryShowDialog is the only way to create it and returns
 * true only when btOK_Click has set DialogResult after a successful check. A wrong password shows
 * the blocked-input window and leaves the prompt open, with its text selected.
 */
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace PasswordUtilities
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class wndUserAdminPassword : wndBaseWpf
    {
        public static bool FactoryShowDialog(System.Windows.Window parent)
        {
            bool rc = false;
            var frmPasswordInput = new wndUserAdminPassword();
            frmPasswordInput.Owner = parent;
            // ShowDialog returns a nullable bool, so both false and null make the method return
            // false.
            if (frmPasswordInput.ShowDialog() == true)
            {
                rc = true;
            }
            return rc;
        }
        private wndUserAdminPassword()
        {
            InitializeComponent();

            this.AddTranslateControl(this);
            this.AddTranslateControl(lblPassword);
            this.AddTranslateControl(btOK);
            this.AddTranslateControl(btCancel);

            this.SetLanguage(modGlobalVariables.MainWPFLanguage);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtPassword.Focus();
        }
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // These changes are made once base.OnSourceInitialized has run and the native window
            // exists; without a close button the dialog can only be ended through its own buttons.
            clsWindowHelper.RemoveIcon(this);
            clsWindowHelper.RemoveMinimizeButton(this);
            clsWindowHelper.RemoveMaximizeButton(this);
            clsWindowHelper.RemoveCloseButton(this);
        }
        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            if (clsHash.ValidatePassword(4, txtPassword.Password, ""))
            {
                // close login dialog
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                var parent = clsFormsParentWrapper.GetParentWindow(this);

                wndPasswordInputBlocked.FactoryShowDialog(parent);
                txtPassword.Focus();
                // select content because user normally wants to enter a new password
                txtPassword.SelectAll();
            }
        }
    }
}
