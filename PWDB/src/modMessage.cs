using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using IxmeLix5;

namespace PWDB
{
	internal static class modMessage
	{
		/// <summary>
		/// The ids are the keys in the "Errors" section of the language file PWDBLNG and the case
		/// labels in GetMessage.
		/// </summary>
		public const short MSG_INVALID_PROJECTFILE = 700;
		public const short MSG_FILE_EXISTS = 704;
		public const short MSG_SAVE_FAILED = 706;

		/// <summary>
		/// Looks up the language file first; the built-in text is used only when that lookup yields
		/// "". The %s placeholders are filled from fstr.
		/// </summary>
		public static string GetMessage(short id, string fstr)
		{
			string text = modGlobalVariables.MainLanguage.GetString("Errors", Strings.LTrim(Conversion.Str(id)), "");
			if (Operators.CompareString(text, "", false) == 0)
			{
				switch (id)
				{
					case MSG_INVALID_PROJECTFILE:
						text = "Die Datei ist keine gültige QuaneVel Projektdatei oder hat eine nicht unterstützte Version. %s";
						break;
					case MSG_FILE_EXISTS:
						text = "Die Datei existiert bereits und darf nicht überschrieben werden. %s";
						break;
					case MSG_SAVE_FAILED:
						text = "Beim Speichern der Projektdatei ist ein Fehler aufgetreten.\\nFehler: %s";
						break;
					default:
						text = modGlobalVariables.MainLanguage.GetString("Errors", "Default", "Programmfehler! Fehlernummer") + Conversion.Str(id);
						break;
				}
			}
			text = clsStringUtil.FillString(text, fstr);
			return clsStringUtil.FormatString(text);
		}

		/// <summary>
		/// Shows message id with info filled in; returncode gets the button the user chose.
		/// </summary>
		public static void ShowMessage(ref short id, ref QuaneVelEnumMessageTypes messagetyp, ref long returncode, ref string info)
		{
			string title = modGlobalVariables.MainLanguage.GetString("frmMessage", "frmMessage", "QuaneVel");
			returncode = (long)AsyncActionHelper.ShowMessageBox(modGlobalVariables.PWPOUiKernel, null, GetMessage(id, info), title, messagetyp);
		}
	}
}
