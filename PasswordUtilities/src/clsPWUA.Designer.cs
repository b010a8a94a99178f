using System;
using System.Threading;
using System.Windows;

using Microsoft.VisualBasic.CompilerServices;

using Microsoft.Win32;

using PWID;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

using IxmeLix5;

namespace PasswordUtilities
{


	public class clsPWUA : clsPWBase, IQuaneVelUserAuthenticationInt, IQuaneVelControlInformation
	{
		private const string LANGDESFILE = "PWUALNG";

		private QuaneVelEnumUserRole m_UserRole;
		private string m_ExtendedSettings;
		private bool m_UserAuthenticationActive;

		private Exception m_UserManagementInitializeException;
		internal Exception UserManagementInitializeException
		{
			get
			{
				return m_UserManagementInitializeException;
			}
		}
		internal string SetExtendedSettings
		{
			set
			{
				m_ExtendedSettings = value;
			}
		}
		public QuaneVelEnumUserRole SetUserRole
		{
			set
			{
				m_UserRole = value;
			}
		}


		protected override string IQuaneVelDescriptor_id
		{
			get
			{
				return "{F23058D1-6C6B-4442-A7D9-850A0CCB4523}";
			}
		}

		protected override QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
		{
			get
			{
				return QuaneVelEnumObjectTyp.SpecialProgram;
			}
		}


		#region "BeginInitialize & EndInitialize"

		private void ActionInitialize(object state)
		{
			try
			{
				PWDebug.TraceIn();
				bool returnvalue = false;
				ActionParameterResult1<IQuaneVelKernel> par = (ActionParameterResult1<IQuaneVelKernel>)state;
				var result = ((AsyncResult<bool>)par.AsyncResult);
				Exception ex = null;
				try
				{
					m_UserManagementInitializeException = null;
					modGlobalVariables.SOLRIREL = par.Result1;
					modGlobalVariables.QuaneVel = modGlobalVariables.SOLRIREL.UserInterface.SystemInformation;
					modGlobalVariables.MainLanguage = new global::IxmeLix5.clsLanguage(modGlobalVariables.QuaneVel, LANGDESFILE, "PWUAGER.HLP", "GER", "Deutsch", 1031);
					modGlobalVariables.MainWPFLanguage = new global::IxmeLix.Language.Classes.Language(modGlobalVariables.QuaneVel.Path, LANGDESFILE, "ENG", "English", 1033, null);
					modGlobalVariables.MainLanguage.SetLanguageLcid(modGlobalVariables.SOLRIREL.UserInterface.Language, false);
					modGlobalVariables.MainWPFLanguage.SetLanguageLCID(modGlobalVariables.SOLRIREL.UserInterface.Language);
					modGlobalVariables.SOLRIRELError = modGlobalVariables.SOLRIREL.ErrorHandler;
					modGlobalVariables.PWPOUiKernel = (IQuaneVelUIKernel2)modGlobalVariables.SOLRIREL.UserInterface;
					try
					{
						object cnt = 0;
						for (int i = 0, loopTo = 4; i <= loopTo; i++)
						{
							if (clsHash.PasswordAvailable(i)) cnt = Operators.AddObject(
								 cnt,
								 1);
						}
						if (Operators.ConditionalCompareObjectEqual(cnt, 0, false)) throw new Exception(modMessage.GetMessage(1000));
						object value = clsRegistry.GetRegValue(
									  Registry.LocalMachine,
									  @"Software\QuaneVel\QuaneVel 6.0\",
									  "Users",
									  "INSTALLKEY",
									  "");
						if (!string.IsNullOrEmpty(Conversions.ToString(value)))
						{
							object hash = clsEncryption.Decrypt(Conversions.ToString(value), "<install-key-passphrase>");
							if (Operators.ConditionalCompareObjectNotEqual(hash, clsHash.Salt, false))
							{
								// changed, new initial admin password
								if (Operators.ConditionalCompareObjectEqual(cnt, 1, false) &&
								   clsHash.PasswordAvailable(4) &&
								   clsHash.ValidatePassword(4, "", Conversions.ToString(hash)))
								{
									clsHash.SavePassword(4, "");
									clsRegistry.SetRegValue(
									 Registry.LocalMachine,
									 @"Software\QuaneVel\QuaneVel 6.0\",
									 "Users",
									 "INSTALLKEY",
									 clsEncryption.Encrypt(clsHash.Salt, "<install-key-passphrase>"));
								}
								else
								{
									throw new Exception(modMessage.GetMessage(1007));
								}
							}
						}
						else
						{
							throw new Exception(modMessage.GetMessage(1006));
						}
					}
					catch (Exception sex)
					{
						m_UserManagementInitializeException = sex;
					}

					returnvalue = true;
				}
				catch (Exception exception1)
				{
					ex = exception1;
				}

				if (ex is object)
					result.SetAsCompleted(ex, false); else
					result.SetAsCompleted(returnvalue, false);
				PWDebug.TraceOut();
			}
			catch (Exception ex_2)
			{
				PWDebug.ShowException(ex_2);
			}
		}
		public IAsyncResult BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
			   new ActionParameterResult1<IQuaneVelKernel>(
				 new AsyncResult<bool>(callback, state), "", kernel),
				new WaitCallback(ActionInitialize));
		}
		public bool EndInitialise(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}


		#endregion // BeginInitialize & EndInitialize

		#region "BeginLogin & EndLogin"

		private void ActionLogin(object state)
		{
			try
			{
				PWDebug.TraceIn();
				bool returnvalue = false;
				var par = (ActionParameter)state;
				var result = ((AsyncResult<bool>)par.AsyncResult);
				Exception ex = null;
				try
				{
					returnvalue = true;
					string msgid = "";
					if (m_UserManagementInitializeException is null)
					{
						// administrator without password logs in directly
						if (clsHash.ValidatePassword(4, "", ""))
							m_UserRole = QuaneVelEnumUserRole.Administrator; 
						else
						  msgid = "USERLOGIN";
					}
					else
						msgid = "USERAUTHENTICATIONCORRUPTED";

					// only show UI, if necessary
					if (!string.IsNullOrEmpty(Conversions.ToString(msgid)))
					{
						AsyncActionHelper.ShowModalWindow(
							 modGlobalVariables.PWPOUiKernel,
							 this,
							 QuaneVelEnumUserinterfaceType.SubControl,
							 Conversions.ToString(msgid),
							 null);

						m_UserAuthenticationActive = true;
					}
				}
				catch (Exception exception1)
				{
					ex = exception1;
				}

				if (ex is object)
					result.SetAsCompleted(ex, false); else
					result.SetAsCompleted(returnvalue, false);
				PWDebug.TraceOut();
			}
			catch (Exception ex_2)
			{
				PWDebug.ShowException(ex_2);
			}
		}
		public IAsyncResult BeginLogin(AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
			   new ActionParameter(
				 new AsyncResult<bool>(callback, state), ""),
				new WaitCallback(ActionLogin));
		}
		public bool EndLogin(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}


		#endregion // BeginLogin & EndLogin

		#region "BeginSetLanguage & EndSetLanguage"

		private void ActionSetLanguage(object state)
		{
			try
			{
				PWDebug.TraceIn();
				bool returnvalue = false;
				ActionParameterResult1<int> par = (ActionParameterResult1<int>)state;
				var result = ((AsyncResult<bool>)par.AsyncResult);
				Exception ex = null;
				try
				{
					modGlobalVariables.MainLanguage.SetLanguageLcid(par.Result1, false);
					modGlobalVariables.MainWPFLanguage.SetLanguageLCID(par.Result1);
					returnvalue = true;
				}
				catch (Exception exception1)
				{
					ex = exception1;
				}

				if (ex is object)
					result.SetAsCompleted(ex, false); else
					result.SetAsCompleted(returnvalue, false);
				PWDebug.TraceOut();
			}
			catch (Exception ex_2)
			{
				PWDebug.ShowException(ex_2);
			}
		}
		public IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
			   new ActionParameterResult1<int>(
				 new AsyncResult<bool>(callback, state), "", languageid),
				new WaitCallback(ActionSetLanguage));
		}
		public bool EndSetLanguage(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}


		#endregion // BeginSetLanguage & EndSetLanguage

		#region "BeginTerminate & EndTerminate"

		private void ActionTerminate(object state)
		{
			try
			{
				PWDebug.TraceIn();
				bool returnvalue = false;
				ActionParameter par = (ActionParameter)state;
				var result = ((AsyncResult<bool>)par.AsyncResult);
				Exception ex = null;
				try
				{
					returnvalue = true;
				}
				catch (Exception exception1)
				{
					ex = exception1;
				}

				if (ex is object)
					result.SetAsCompleted(ex, false); else
					result.SetAsCompleted(returnvalue, false);
				PWDebug.TraceOut();
			}
			catch (Exception ex_2)
			{
				PWDebug.ShowException(ex_2);
			}
		}
		public IAsyncResult BeginTerminate(AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
			   new ActionParameter(
				 new AsyncResult<bool>(callback, state), ""),
				new WaitCallback(ActionTerminate));
		}
		public void EndTerminate(IAsyncResult asyncResult)
		{
			AsyncResultFactory.EndActionBool(asyncResult);
		}


		#endregion // BeginTerminate & EndTerminate

		#region "Get-Properties"

		string IQuaneVelUserAuthenticationInt.ExtendedSettings => get_ExtendedSettings();
		int IQuaneVelUserAuthenticationInt.Language => get_Language();
		bool IQuaneVelUserAuthenticationInt.UserAuthenticationActive => get_UserAuthenticationActive();
		string IQuaneVelUserAuthenticationInt.UserName => get_UserName();
		QuaneVelEnumUserRole IQuaneVelUserAuthenticationInt.UserRole => get_UserRole();

		public string get_ExtendedSettings()
		{
			return m_ExtendedSettings;
		}

		public int get_Language()
		{
			return modGlobalVariables.MainLanguage.SelectedLCID;
		}

		public bool get_UserAuthenticationActive()
		{
			return m_UserAuthenticationActive;
		}
		public string get_UserName()
		{
			string returnvalue = "";
			var typ = Versioned.TypeName(this);
			switch (m_UserRole)
			{
				case QuaneVelEnumUserRole.Administrator:
					{
						returnvalue = modGlobalVariables.MainLanguage.GetString(typ, "Administrator", "Administrator");
						break;
					}

				case QuaneVelEnumUserRole.Maintenance:
					{
						returnvalue = modGlobalVariables.MainLanguage.GetString(typ, "Maintenance", "Wartungs-Personal");
						break;
					}

				case QuaneVelEnumUserRole.Observer:
					{
						returnvalue = modGlobalVariables.MainLanguage.GetString(typ, "Observer", "Beobachter");
						break;
					}

				case QuaneVelEnumUserRole.Operator:
					{
						returnvalue = modGlobalVariables.MainLanguage.GetString(typ, "Operator", "Bediener");
						break;
					}

				case QuaneVelEnumUserRole.Planning:
					{
						returnvalue = modGlobalVariables.MainLanguage.GetString(typ, "Planning", "Planungs Ingenieur");
						break;
					}
			}

			return returnvalue;
		}

		public QuaneVelEnumUserRole get_UserRole()
		{
			return m_UserRole;
		}


		#endregion // Get-Properties

		#region "BeginGetUserInterfaceInfo & EndGetUserInterfaceInfo"

		private void ActionGetUserInterfaceInfo(object state)
		{
			try
			{
				PWDebug.TraceIn();
				var par = (ActionParameterResult2<QuaneVelEnumUserinterfaceType, string>)state;
				var result = ((AsyncResult<QuaneVelUserInterfaceInformation>)par.AsyncResult);
				Exception ex = null;
				QuaneVelUserInterfaceInformation returnvalue = null;
				try
				{
					string p2type = "";
					if (par.Result2 is string pp) p2type = pp;
					switch (par.Result1)
					{
						case QuaneVelEnumUserinterfaceType.SubControl:
							if (Operators.CompareString(p2type, "USERLOGIN", false) == 0)
							{
								if (modGlobalVariables.PWPOUiKernel.WPFUiSupported)
								{
									returnvalue = new QuaneVelUserInterfaceInformation("LoginControl");
								}
								else
								{
									returnvalue = new QuaneVelUserInterfaceInformation("ctrlUserLogin");
								}
							}
							else if (Operators.CompareString(p2type, "USERAUTHENTICATIONCORRUPTED", false) == 0)
							{
								if (modGlobalVariables.PWPOUiKernel.WPFUiSupported)
								{
									returnvalue = new QuaneVelUserInterfaceInformation("AuthenticationCorruptedControl");
								}
								else
								{
									throw new Exception(string.Format("{0} only supported in WPF mode.", "USERAUTHENTICATIONCORRUPTED"));
								}
							}
							break;
						case QuaneVelEnumUserinterfaceType.Options:
							if (modGlobalVariables.PWPOUiKernel.WPFUiSupported)
							{
								returnvalue = new QuaneVelUserInterfaceInformation("UserAdminOptionsControl");
							}
							else
							{
								returnvalue = new QuaneVelUserInterfaceInformation("ctrlOptions");
							}

							break;
					}
				}
				catch (Exception exception1)
				{
					ex = exception1;
				}

				if (ex is object)
					result.SetAsCompleted(ex, false); else
					result.SetAsCompleted(returnvalue, false);
				PWDebug.TraceOut();
			}
			catch (Exception ex_2)
			{
				PWDebug.ShowException(ex_2);
			}
		}
		IAsyncResult IQuaneVelControlInformation.BeginGetUserInterfaceInfo(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
			   new ActionParameterResult2<QuaneVelEnumUserinterfaceType, string>(
				 new AsyncResult<QuaneVelUserInterfaceInformation>(callback, state), "", typ, typinfo),
				new WaitCallback(ActionGetUserInterfaceInfo));
		}
		QuaneVelUserInterfaceInformation IQuaneVelControlInformation.EndGetUserInterfaceInfo(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndAction<QuaneVelUserInterfaceInformation>(asyncResult);
		}


		#endregion // BeginGetUserInterfaceInfo & EndGetUserInterfaceInfo
		#region "New"

		public clsPWUA() : base()
		{
			// QuaneVel user roles are hardcoded
			m_UserRole = QuaneVelEnumUserRole.None;
			m_UserAuthenticationActive = false;
			m_UserManagementInitializeException = new Exception("PWUA not initialized");
			m_UserRole = QuaneVelEnumUserRole.None;
		}
		#endregion

	}

}
