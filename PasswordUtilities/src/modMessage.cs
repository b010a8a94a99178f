/*
 * Maps numeric message ids to text and shows that text in a message box through the UI kernel.
 * GetMessage looks for a translated entry in the "Errors" section of MainLanguage first, then
 * falls back to built-in text. ShowMessage fills in the title and a fallback error text, formats
 * the message, and returns the user's button choice. Both MainLanguage and PWPOUiKernel must be
 * set before any of this runs.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace PasswordUtilities
{
	internal static class modMessage
	{

		/// <summary>
		/// Message ids are offsets from this base, so they run from 1000 to 1007.
		/// </summary>
		private const short MSG_START = (short)1000;
		// Fehlermeldungen
		public const short MSG_NO_USERINFO = MSG_START + 0;
		public const short MSG_ADMINPASSWORD_EMPTY = MSG_START + 1;
		public const short MSG_PASSWORD_NOT_MATCH = MSG_START + 2;
		public const short MSG_CHG_MACHINEREG_NOT_ALLOWED = MSG_START + 3;
		public const short MSG_DEACTIVATE_USERROLE_MANAGMENT = MSG_START + 4;
		public const short MSG_DEACTIVATE_USERROLE_MANAGMENT_TITLE = MSG_START + 5;
		public const short MSG_USERAUTH_NOINSTALLKEYFOUNT = MSG_START + 6;
		public const short MSG_USERAUTH_CORRUPPTED = MSG_START + 7;

		// print language file
		public static void PrintLangFile()
		{
			// Fehlermeldungen
			short i = MSG_START;
			// Visits every id from 1000 to 2000 inclusive, passing each built-in text as the
			// default to the language lookup.
			do
			{
				string id = GetMessage(i);
				if (Operators.CompareString(id, "", false) != 0)
				{
					modGlobalVariables.MainLanguage.GetString("Errors", Strings.LTrim(Conversion.Str(i)), id);
				}
				i = (short)(i + 1);
			}
			while (i <= checked((short)(MSG_START + 1000)));
		}

		// get messages (string from id)
		public static string GetMessage(short id)
		{
			// Conversion.Str puts a leading space before a non-negative number, and LTrim removes
			// it. So the key for 1002 is "1002", not " 1002".
			string ret = modGlobalVariables.MainLanguage.GetString("Errors", Strings.LTrim(Conversion.Str((object)id)), "");
			// Only an empty translation falls through to the built-in texts. An id not listed
			// there stays "".
			if (Operators.CompareString(ret, "", false) == 0)
			{
				switch (id)
				{
					case MSG_USERAUTH_NOINSTALLKEYFOUNT:
						{
							ret = "QuaneVel installkey not found.";
							break;
						}

					case MSG_USERAUTH_CORRUPPTED:
						{
							ret = "User authentication settings corrupted. The activation data could not be decrypted.";
							break;
						}

					case MSG_ADMINPASSWORD_EMPTY:
						{
							ret = "Das Administrator-Passwort darf nicht leer sein.";
							break;
						}

					case MSG_CHG_MACHINEREG_NOT_ALLOWED:
						{
							// The escaped "\\n" puts a literal backslash and the letter n into the
							// string, not a line break.
							ret = "Änderungen in den QuaneVel Benutzerdaten können nicht gespeichert werden.\\n" + "Ihr Windows Benutzerkonto erlaubt keinen schreibenden Zugriff auf maschinen globale Einstellungen.";
							break;
						}

					case MSG_NO_USERINFO:
						{
							ret = "QuaneVel konnte keine Benutzerinformationen finden. Bitte installieren Sie das Programm mit der Option \"Default Password\" neu.";
							break;
						}

					case MSG_PASSWORD_NOT_MATCH:
						{
							ret = "Passwort und Passwort Bestätigung stimmen nicht überein!";
							break;
						}

					case MSG_DEACTIVATE_USERROLE_MANAGMENT:
						{
							ret = "Sie deaktivieren die Benutzerrolle Administrator. Durch das Deaktivieren der Benutzerrolle Administrator wird das Benutzerrollen-Managment in QuaneVel vollständig deaktiviert. Nach der Deaktivierung der Benutzerrolle Administrator wird der Dialog geschlossen.\\n\\nWollen Sie die Benutzerrolle jetzt deaktivieren?";
							break;
						}

					case MSG_DEACTIVATE_USERROLE_MANAGMENT_TITLE:
						{
							ret = "Benutzerrolle Administrator deaktivieren";
							break;
						}
				}
			}
			return ret;
		}

		public static QuaneVelEnumMessageReturn ShowMessage(short id, QuaneVelEnumMessageTypes buttons = QuaneVelEnumMessageTypes.QuaneVelMBOK, string fstr = "", string title = null, IQuaneVelDescriptor source = null)
		{
			// This is overwritten by the message box result below.
			QuaneVelEnumMessageReturn ret = QuaneVelEnumMessageReturn.QuaneVelMRIgnore;

			if (title is null || string.IsNullOrEmpty(title))
			{
				title = modGlobalVariables.MainLanguage.GetString("frmMessage", "frmMessage", "QuaneVel");
			}
			string strErrorMsg = GetMessage(id);
			// When the id is unknown, the default text gets the id appended with Str's leading
			// space. For example, id 1050 gives "Programmfehler! Fehlernummer 1050".
			if (Operators.CompareString(strErrorMsg, "", false) == 0)
			{
				strErrorMsg = modGlobalVariables.MainLanguage.GetString("Errors", "Default", "Programmfehler! Fehlernummer");
				strErrorMsg = strErrorMsg + Conversion.Str(id);
			}

			// fstr goes through FillString before FormatString, so inserted text is formatted as
			// well.
			strErrorMsg = clsStringUtil.FillString(strErrorMsg, fstr);
			strErrorMsg = clsStringUtil.FormatString(strErrorMsg);

			ret = IxmeLix5.AsyncActionHelper.ShowMessageBox(modGlobalVariables.PWPOUiKernel, source, strErrorMsg, title, buttons);
			return ret;
		}

		/// <summary>
		/// Does the same as the id overload, but uses msg as given, with no lookup and no fallback.
		/// </summary>
		public static QuaneVelEnumMessageReturn ShowMessage(string msg, QuaneVelEnumMessageTypes buttons = QuaneVelEnumMessageTypes.QuaneVelMBOK, string fstr = "", string title = null, IQuaneVelDescriptor source = null)
		{
			QuaneVelEnumMessageReturn ret = QuaneVelEnumMessageReturn.QuaneVelMRIgnore;

			if (title is null || string.IsNullOrEmpty(title))
			{
				title = modGlobalVariables.MainLanguage.GetString("frmMessage", "frmMessage", "QuaneVel");
			}
			string strErrorMsg = msg;
			strErrorMsg = clsStringUtil.FillString(strErrorMsg, fstr);
			strErrorMsg = clsStringUtil.FormatString(strErrorMsg);

			ret = IxmeLix5.AsyncActionHelper.ShowMessageBox(modGlobalVariables.PWPOUiKernel, source, strErrorMsg, title, buttons);
			return ret;
		}
	}
}
