/*
 * View models behind the login, corrupted-authentication, options and change-password screens of
 * the role-based password check. The login model lists only the roles whose password slot, 0 to 4,
 * is set in clsHash, and preselects the role stored in the user registry. The options model holds
 * one clsVMUserRole row per role; toggling a row either deletes that slot's password or asks for a
 * new one, and the row's state changes only when that action went through. The corrupted model
 * shows the exception that clsPWUA's initialize action recorded.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Microsoft.Win32;

using PWID;
using PWID.Enumerations;

using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;

using IxmeLix5;

namespace PasswordUtilities
{
	internal class clsVMUserAuthenticationCorrupted : clsVMBase
	{
		private string m_ErrorInfo;

		public string ErrorInfo
		{
			get
			{
				return m_ErrorInfo;
			}
		}


		/// <summary>
		/// Produces the text for the corrupted-authentication screen. clsPWUA's constructor
		/// preloads a "not initialized" exception, so before initialization runs this shows that
		/// message rather than the null-info placeholder.
		/// </summary>
		public clsVMUserAuthenticationCorrupted(clsPWUA pwua)
		{
			m_ErrorInfo = "";
			if (pwua is null)
			{
				m_ErrorInfo = "INTERNAL ERROR PWUA NOTHING";
				return ;
			}

			// A null exception means initialization succeeded, so this screen should not have been
			// opened.
			if (pwua.UserManagementInitializeException is null)
			{
				m_ErrorInfo = "INTERNAL ERROR NO USER MANAGEMENT ERROR INFO";
				return ;
			}

			m_ErrorInfo = pwua.UserManagementInitializeException.Message;
		}
	}


	internal class clsVMUserLogin : clsVMBase
	{
		private clsComboItem m_SelecetedUserRole;
		private List<clsComboItem> m_UserRoleList;
		private string m_Password;

		public clsComboItem SelectedUserRole
		{
			get
			{
				return m_SelecetedUserRole;
			}

			set
			{
				m_SelecetedUserRole = value;
			}
		}

		public List<clsComboItem> UserRoleList
		{
			get
			{
				return m_UserRoleList;
			}
		}

		public string Password
		{
			get
			{
				return m_Password;
			}

			set
			{
				m_Password = value;
			}
		}


		public clsVMUserLogin()
		{
			m_SelecetedUserRole = null;
			m_UserRoleList = new List<clsComboItem>();
			m_Password = "";
			// The registry default "4" preselects the slot labeled Administrator when nothing is
			// stored.
			int selektedId = IxmeLix5.ToolFunctions.ToInt(clsRegistry.GetRegValue(
									 Registry.CurrentUser,
									 modGlobalVariables.QuaneVel.LocalMachineRegistryPath,
									 "Settings",
									 "UserRole", "4"));
			string sTmp;
			clsComboItem aTmp;

			// Slots without a password are left out of the list, so a role with no password cannot
			// be chosen here.
			for (int i = 0; i <= 4; i++)
			{
				if (clsHash.PasswordAvailable(i))
				{
					switch (i)
					{
						case 0:
							{
								sTmp = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Observer", "Beobachter");
								break;
							}

						case 1:
							{
								sTmp = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Operator", "Bediener");
								break;
							}

						case 2:
							{
								sTmp = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Maintenance", "Wartungs-Personal");
								break;
							}

						case 3:
							{
								sTmp = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Planning", "Planungs Ingenieur");
								break;
							}

						case 4:
							{
								sTmp = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Administrator", "Administrator");
								break;
							}

						default:
							{
								sTmp = "";
								break;
							}
					}

					aTmp = new clsComboItem(sTmp, i);
					if (i == selektedId) m_SelecetedUserRole = aTmp;
					m_UserRoleList.Add(aTmp);
				}
			}

			// Falls back to the first listed role when the stored slot has no password. With an
			// empty list the selection stays null.
			if (m_SelecetedUserRole is null && m_UserRoleList.Count > 0) m_SelecetedUserRole = m_UserRoleList[0];
		}
	}


	internal class clsVMOptions : clsVMGridBase
	{
		private clsVMUserRole m_SelecetedUserRole;
		private List<clsVMUserRole> m_UserRoleList;
		private string m_Password;

		public clsVMUserRole SelectedUserRole
		{
			get
			{
				return m_SelecetedUserRole;
			}

			set
			{
				m_SelecetedUserRole = value;
			}
		}

		public List<clsVMUserRole> UserRoleList
		{
			get
			{
				return m_UserRoleList;
			}
		}

		public string Password
		{
			get
			{
				return m_Password;
			}

			set
			{
				m_Password = value;
			}
		}


		public clsVMOptions(UserAdminOptionsControl ui)
		{
			m_SelecetedUserRole = null;
			m_UserRoleList = new List<clsVMUserRole>();
			m_Password = "";

			// Adds one row per enum value from Observer through Administrator, relying on the
			// roles being consecutive integers in that order.
			for (int i = (int)QuaneVelEnumUserRole.Observer, loopTo = (int)QuaneVelEnumUserRole.Administrator; i <= loopTo; i++)
				m_UserRoleList.Add(new clsVMUserRole((QuaneVelEnumUserRole)i, ui));
			// The first row, Observer, is selected initially.
			m_SelecetedUserRole = m_UserRoleList[0];
		}
	}


	internal class clsVMUserRole : clsVMGridRowItemBase
	{
		private bool m_IsActive;
		private QuaneVelEnumUserRole m_UserRole;
		private int m_UserRoleId;
		private string m_UserRoleName;
		private UserAdminOptionsControl m_Ui;

		public QuaneVelEnumUserRole UserRole
		{
			get
			{
				return m_UserRole;
			}
		}

		public string UserRoleName
		{
			get
			{
				return m_UserRoleName;
			}
		}

		public bool IsActive
		{
			get
			{
				return m_IsActive;
			}

			set
			{
				// The done flag records that the change must not be applied. The checkbox then
				// keeps its old state, and no change notification is raised.
				if (value != m_IsActive)
				{
					bool done = false;
					if (!value)
					{
						// comming here, we want to deactivate an user role
						if (m_UserRole == QuaneVelEnumUserRole.Administrator)
						{
							// kind of warning if the administrator gets disables!!!!
							if (modMessage.ShowMessage(
								 1004,
								 QuaneVelEnumMessageTypes.YesNo,
								 "",
								 modMessage.GetMessage(1005),
								 m_Ui.SourceObject) == QuaneVelEnumMessageReturn.Yes)
							{
								// Confirming the Administrator warning removes the passwords of
								// slots 0 to 3 and stores an empty Administrator password. The row
								// itself stays active because done is set either way. An empty
								// Administrator password lets clsPWUA's login action log in as
								// Administrator without showing a window.
								for (int i = 0; i <= 3; i++) clsHash.DeletePassword(i);
								clsHash.SavePassword(this.m_UserRoleId, "");
								m_Ui.CloseUi();
							}
							done = true;
						}

						// Any other role is switched off by deleting its slot's password. The row
						// then shows as inactive.
						if (!done) clsHash.DeletePassword(m_UserRoleId);
					}
					else
					{
						// comming here, we want to activate an user role
						// done = NOT changePassword
						done = !ChangePassword();
					}

					if (done == false)
					{
						m_IsActive = value;

						// update ui
						OnPropertyChanged("IsActive");
						// IsActiveImage depends on m_IsActive, so the binding is refreshed
						// together with IsActive.
						OnPropertyChanged("IsActiveImage");
					}
				}
			}
		}

		public System.Windows.Controls.Viewbox IsActiveImage
		{
			get
			{
				System.Windows.Controls.Viewbox returnvalue = null;
				// Returns null for an inactive role, so no image is shown.
				if (m_IsActive) returnvalue = clsWpfHelper.GetImage("ImageActive");
				return returnvalue;
			}
		}

		private clsCommand m_CommandChangePassword;
		public clsCommand CommandChangePassword
		{
			get
			{
				return m_CommandChangePassword;
			}
		}

		public clsVMUserRole(QuaneVelEnumUserRole userrole, UserAdminOptionsControl ui)
		{
			m_UserRole = userrole;
			m_Ui = ui;
			switch (userrole)
			{
				case QuaneVelEnumUserRole.Observer:
					m_UserRoleName = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Observer", "Beobachter");
					break;
				case QuaneVelEnumUserRole.Operator:
					m_UserRoleName = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Operator", "Bediener");
					break;
				case QuaneVelEnumUserRole.Maintenance:
					m_UserRoleName = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Maintenance", "Wartungs-Personal");
					break;
				case QuaneVelEnumUserRole.Planning:
					m_UserRoleName = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Planning", "Planungs Ingenieur");
					break;
				case QuaneVelEnumUserRole.Administrator:
					m_UserRoleName = modGlobalVariables.MainLanguage.GetString("clsPWUA", "Administrator", "Administrator");
					break;
			}

			// The clsHash slot index is one below the enum's integer value. Every clsHash call in
			// this row uses this index.
			m_UserRoleId = ((int)userrole - 1);
			// Row state is derived from whether a password is stored, not kept separately.
			m_IsActive = clsHash.PasswordAvailable(m_UserRoleId);
			m_CommandChangePassword = new clsCommand(CommandChangePassword_Action);
		}

		public bool ChangePassword(bool isadministratorinitialpassword = false)
		{
			bool returnvalue = false;
			string pass = "";
			// The password is stored only when the dialog returns true. When it is cancelled,
			// nothing changes and false is returned, which makes the IsActive setter leave the row
			// inactive.
			if (wndUserChangePassword.FactoryShowDialog(clsFormsParentWrapper.GetParentWindow(m_Ui), m_UserRoleName, ref pass, isadministratorinitialpassword))
			{
				clsHash.SavePassword(m_UserRoleId, pass);
				returnvalue = true;
			}
			return returnvalue;
		}

		/// <summary>
		/// Command handler. Exceptions are shown through PWDebug rather than propagated into the
		/// WPF command pipeline.
		/// </summary>
		private void CommandChangePassword_Action(object parameter)
		{
			try
			{
				PWDebug.TraceIn();
				ChangePassword();
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}
	}


	internal class clsVMUserChangePassword : clsVMBase
	{
		private bool m_IsInitialAdminPassword;
		private string m_Title;
		private string m_NewPassword;

		public bool IsInitialAdminPassword
		{
			get
			{
				return m_IsInitialAdminPassword;
			}
		}

		public string Title
		{
			get
			{
				return m_Title;
			}
		}

		public string NewPassword
		{
			get
			{
				return m_NewPassword;
			}
		}

		public clsVMUserChangePassword(string userrolename, bool initialadminpassword)
		{
			m_NewPassword = "";
			m_Title = "Change password for " + userrolename;
			m_IsInitialAdminPassword = initialadminpassword;
		}

		/// <summary>
		/// Returns true and keeps password1 only when both entries match. An empty entry is
		/// rejected only for the initial Administrator password.
		/// </summary>
		public bool SaveNewPassword(string password1, string password2)
		{
			bool returnvalue = false;
			if (password1 == password2)
			{
				// initial administrator password must not be empty
				if(m_IsInitialAdminPassword && password1 == "")
				{
					modMessage.ShowMessage(1001, QuaneVelEnumMessageTypes.Information, "", null, null);
				}
				else
				{
					m_NewPassword = password1;
					returnvalue = true;
				}
			}
			else
			{
				// Mismatched entries show message 1002 and leave NewPassword unchanged.
				modMessage.ShowMessage(1002, QuaneVelEnumMessageTypes.Information, "", null, null);
			}
			return returnvalue;

		}
	}

}
