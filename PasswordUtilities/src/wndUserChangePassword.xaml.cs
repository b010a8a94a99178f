/*
 * WPF dialog that takes a new password twice and returns it to the caller. FactoryShowDialog
 * builds the view model from the role name and flag, binds it as DataContext and also keeps its
 * own reference. btOK_Click passes both password boxes to SaveNewPassword and closes with true
 * only when that call succeeds; otherwise it refocuses the first box. After a true result the
 * factory copies NewPassword into the ref argument.
 */
using IxmeLix.WPF.Windows;
using System;
using System.Windows;

namespace PasswordUtilities
{
	public partial class wndUserChangePassword : wndBaseWpf
	{
		private clsVMUserChangePassword m_Viewmodel;

		public static bool FactoryShowDialog(Window parent, string userrolename, ref string newpassword, bool initialadminpassword = false)
		{
			bool result = false;
			clsVMUserChangePassword viewmodel = new clsVMUserChangePassword(userrolename, initialadminpassword);
			wndUserChangePassword wndUserChangePassword = new wndUserChangePassword();
			wndUserChangePassword.DataContext = viewmodel;
			// Kept as well as bound because btOK_Click calls the view model directly.
			wndUserChangePassword.m_Viewmodel = viewmodel;
			wndUserChangePassword.Owner = parent;
			if (wndUserChangePassword.ShowDialog() == true)
			{
				// When the dialog is not confirmed, newpassword keeps the value the caller passed
				// in.
				newpassword = viewmodel.NewPassword;
				result = true;
			}
			return result;
		}

		private wndUserChangePassword()
			: base()
		{
			InitializeComponent();
			AddTranslateControl(lblPassword);
			AddTranslateControl(lblPasswordConfirm);
			AddTranslateControl(lblNoAdminPassword);
			AddTranslateControl(btOK);
			AddTranslateControl(btCancel);
			SetLanguage(modGlobalVariables.MainWPFLanguage);
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			// The helpers run after the base call, once the native window handle exists, and strip
			// the icon and the minimize, maximize and close buttons.
			base.OnSourceInitialized(e);
			IxmeLix.WPF.Classes.General.clsWindowHelper.RemoveIcon(this);
			IxmeLix.WPF.Classes.General.clsWindowHelper.RemoveMinimizeButton(this);
			IxmeLix.WPF.Classes.General.clsWindowHelper.RemoveMaximizeButton(this);
			IxmeLix.WPF.Classes.General.clsWindowHelper.RemoveCloseButton(this);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			txtPassword1.Focus();
		}

		private void btOK_Click(object sender, RoutedEventArgs e)
		{
			if (m_Viewmodel.SaveNewPassword(txtPassword1.Password, txtPassword2.Password))
			{
				base.DialogResult = true;
				Close();
			}
			else
			{
				// On rejection the first box is focused and fully selected, so the next keystrokes
				// replace the old entry.
				txtPassword1.Focus();
				txtPassword1.SelectAll();
			}
		}
	}
}
