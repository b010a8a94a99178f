/*
 * Edits the passwords of five slots in a dialog with OK and Cancel buttons. Slots 0 to 3 each have
 * a check box and a change button, and slot 4 has only a button. The button handler collects new
 * passwords in memory, and the check boxes turn their row's button on or off. Nothing is written
 * until the parent form closes with OK. Closing then asks for the admin password first, and the
 * form stays open if that dialog is declined.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using PWID.Enumerations;

using IxmeLix5;

namespace PasswordUtilities
{

	public partial class ctrlOptions
	{
	
		//==================================================================
		//
		//	Private Member
		//
		//==================================================================
	
		private clsPWUA m_Source;
	
		/// <summary>
		/// Both arrays are indexed by slot, 0 to 4. A slot's entry in m_Passwords is written only
		/// when its flag in m_PasswordChanged is set.
		/// </summary>
		private bool[] m_PasswordChanged;
		private string[] m_Passwords;
		private System.Collections.Generic.List<System.Windows.Forms.CheckBox> m_ChkUserList;
		/// <summary>
		/// Decides whether closing with OK has to ask for the admin password and write anything.
		/// </summary>
		private bool m_Changed;
	
		private clsControlLanguageHelper m_Language;
	
	
		//==================================================================
		//
		//	Ereignisbehandlung
		//
		//==================================================================
	
		protected override bool OnInitialized()
		{
			bool functionReturnValue = false;
			try
			{
				PWDebug.TraceIn();
	
				functionReturnValue = base.OnInitialized();
				// m_Source is only taken from Source when base initialisation succeeds.
				if (functionReturnValue)
				{
	
					// Quelle
					m_Source = (clsPWUA)Source;
				}
				PWDebug.TraceOut();
			}
			catch (System.Exception ex)
			{
				PWDebug.ShowException(ex);
			}
			return functionReturnValue;
		}
	
	
		protected override void OnLanguage()
		{
			try
			{
				PWDebug.TraceIn();
	
				// Fonts und Sprache einstellen
				base.OnLanguage();
				// The language LCID is switched before SetLanguage so that the caption is read in
				// the new language.
				modGlobalVariables.MainLanguage.SetLanguageLcid(Language, false);
				SetLanguage();
				PWDebug.TraceOut();
			}
			catch (System.Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}
	
		protected override bool OnUnload()
		{
			bool functionReturnValue = false;
			try
			{
				PWDebug.TraceIn();
	
				functionReturnValue = base.OnUnload();
				if (functionReturnValue)
				{
					m_Source = null;
				}
				PWDebug.TraceOut();
			}
			catch (System.Exception ex)
			{
				PWDebug.ShowException(ex);
			}
			return functionReturnValue;
		}
	
		private void btPassword_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Button btPassword = sender as System.Windows.Forms.Button;
			if (btPassword != null)
			{
				int index = (int)clsControl.GetControlIndex(btPassword);
				string newPassword = "";
				// A new password is stored only when the dialog returns true, so cancelling it
				// leaves the slot unchanged.
				if (frmUserChangePassword.FactoryShowDialog(this, clsControl.GetLabelObj(base.Controls, "lblUser", index).Text, ref newPassword))
				{
					m_PasswordChanged[index] = true;
					m_Passwords[index] = newPassword;
					m_Changed = true;
				}
			}
		}
	
		protected override void OnLoad(System.EventArgs e)
		{
			try
			{
				PWDebug.TraceIn();
	
				// Zugriffsrecht auf den Benutzer-Schlüssel in der Registry prüfen
				bool OwnAllowed = true;
				// If this registry check fails, the check boxes, every password button and OK are
				// all disabled, so the dialog can only be cancelled.
				if (! clsRegistry.RegActionAllowed(Registry.LocalMachine, modGlobalVariables.QuaneVel.LocalMachineRegistryPath + "\\Users", 1))
				{
					modMessage.ShowMessage(1003, PWID.Enumerations.QuaneVelEnumMessageTypes.FormatError);
					OwnAllowed = false;
				}
	
	
				// Buttons
				ParentForm.AcceptButton = btOK;
				ParentForm.CancelButton = btCancel;
	
				// Form-Closing
				ParentForm.FormClosing += Parent_FormClosing;
	
				// Global
				for (short i = 0; i <= 4; i++)
				{
					// Clears passwords left from any earlier load.
					m_Passwords[i] = "";
				}
	
				// Benutzer
				short index = 0;
				while (index <= 3)
				{
	
					// Zugriffsberechtigung setzen, Haken setzen, wenn ein Passwort vorhanden ist
					System.Windows.Forms.CheckBox chkUser = m_ChkUserList[index];
					chkUser.Enabled = OwnAllowed;
					// This assignment can raise chkUser_CheckedChanged, which enables the row's
					// button and sets m_Changed.
					chkUser.Checked = clsHash.PasswordAvailable(index);
					System.Windows.Forms.Control.ControlCollection argControls = base.Controls;
					// Set after Checked so that this line, which also needs OwnAllowed, overrides
					// the handler's check-only result.
					modButton.GetButtonObj(ref argControls, "btPassword", index).Enabled = chkUser.Checked & OwnAllowed;
					index += 1;
				}
	
				// Admin
				btPassword4.Enabled = OwnAllowed;
				btOK.Enabled = OwnAllowed;
	
				// Clears the m_Changed flag that the Checked assignments above may have raised, so
				// that opening and pressing OK asks for nothing.
				m_Changed = false;
				PWDebug.TraceOut();
			}
			catch (System.Exception ex)
			{
				PWDebug.ShowException(ex);
			}
	
			base.OnLoad(e);
		}
	
		private void chkUser_CheckedChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.CheckBox chkUser = (System.Windows.Forms.CheckBox)sender;
	
			long index = clsControl.GetControlIndex(chkUser);
			bool check = Conversions.ToBoolean(clsCheckbox.GetCheckbox(chkUser, true, false));
			System.Windows.Forms.Control.ControlCollection argControls = base.Controls;
			// Unchecking keeps any password already entered for the row, but closing deletes
			// unchecked rows anyway.
			modButton.GetButtonObj(ref argControls, "btPassword", index).Enabled = check;
	
			m_Changed = true;
		}
	
		private void Parent_FormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only OK saves; Cancel closes without writing anything.
			if (ParentForm.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				bool saveSuccessful = false;
				if (m_Changed)
				{
					// If the admin dialog is declined, saveSuccessful stays false and the close is
					// cancelled.
					if (frmUserAdminPassword.FactoryShowDialog(this))
					{
						for (int i = 0; i <= 3; i++)
						{
							if (m_ChkUserList[i].Checked)
							{
								if (m_PasswordChanged[i])
								{
									clsHash.SavePassword(i, m_Passwords[i]);
								}
								else if (! clsHash.PasswordAvailable(i))
								{
									clsHash.SavePassword(i, "");
								}
							}
							else
							{
								clsHash.DeletePassword(i);
							}
						}
						// Slot 4 has no check box, so it is only ever saved, never deleted.
						if (m_PasswordChanged[4])
						{
							clsHash.SavePassword(4, m_Passwords[4]);
						}
						saveSuccessful = true;
					}
				}
				else
				{
					saveSuccessful = true;
				}
				if (! saveSuccessful)
				{
					e.Cancel = true;
				}
			}
		}


		//==================================================================
		//
		//	Activities - Behandlung
		//
		//==================================================================

		private void SetLanguage()
		{
			string ctrlName = Microsoft.VisualBasic.CompilerServices.Versioned.TypeName(this);
			m_Language.Update();
			// The caption is looked up by this control's type name, with the German default text
			// used as the fallback.
			base.Wnd.BeginSetCaption(clsGuid.GetGuid(false), modGlobalVariables.MainLanguage.GetString(ctrlName, ctrlName, "Benutzerverwaltung"), null, null);
		}
	
	}
}
