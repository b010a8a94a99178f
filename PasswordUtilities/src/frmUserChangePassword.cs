/*
 * Modal dialog that asks for a password twice and returns it through a ref argument.
 * FactoryShowDialog sets the description, shows the form, and then reads m_Cancel and m_Password.
 * Only btOK_Click clears m_Cancel.
 */
using PWID.Enumerations;
using IxmeLix5;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PasswordUtilities
{

	internal partial class frmUserChangePassword : frmBaseForm
	{
		public static bool FactoryShowDialog(IWin32Window parent, string desc, ref string password)
		{
			bool ret = false;
			using (frmUserChangePassword frm = new frmUserChangePassword())
			{
				frm.m_Desc = desc;
				frm.ShowDialog(parent);
				// The constructor sets m_Cancel to true, so closing by Cancel, Escape or the close
				// box returns false and leaves password unchanged.
				if (!frm.m_Cancel)
				{
					password = frm.m_Password;
					ret = true;
				}
			}
			return ret;
		}

		private frmUserChangePassword() : base()
		{

			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
			this.Font = new Font(System.Windows.Forms.SystemInformation.MenuFont, FontStyle.Regular);
			m_Cancel = true;

			m_Language = new clsControlLanguageHelper(modGlobalVariables.MainLanguage, this, null);
			m_Language.Update();
		}

		private void btCancel_Click(object eventSender, EventArgs eventArgs)
		{
			this.Close();
		}

		private void btOK_Click(object eventSender, EventArgs eventArgs)
		{
			bool check_ok = true;

			// The comparison is ordinal and case-sensitive. Two empty boxes match and are
			// accepted.
			if (!string.Equals(txtPassword0.Text, txtPassword1.Text))
			{
				modMessage.ShowMessage(modMessage.MSG_PASSWORD_NOT_MATCH);
				check_ok = false;
			}

			if (check_ok)
			{
				m_Password = txtPassword0.Text;
				m_Cancel = false;
				this.Close();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			try
			{

				IxmeLix5.PWDebug.TraceIn();
				// This runs here rather than in the constructor because m_Desc is assigned only
				// after construction.
				this.Text = clsStringUtil.FillString(this.Text, m_Desc);
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
			base.OnLoad(e);
		}

	} // End of Class
}
