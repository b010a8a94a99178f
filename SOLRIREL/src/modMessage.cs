using System;
using PWID.Enumerations;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// The kernel's messages: the text of a message id comes from the language file (section
    /// "Errors", key = id); it is shown through the UI kernel's message box.
    /// </summary>
    internal static class modMessage
    {
        public static QuaneVelEnumMessageReturn ShowMessage(short id, QuaneVelEnumMessageTypes buttons = QuaneVelEnumMessageTypes.ID_MSG_INFORMATION, long helpid = 0L, string fstr = "")
        {
            string message = GetDefaultMessage(id);
            if (modGlobalVariables.MainLanguage != null)
            {
                message = modGlobalVariables.MainLanguage.GetString("Errors", id.ToString(), message);
                if (message == "")
                {
                    message = modGlobalVariables.MainLanguage.GetString("Errors", "Default", "Programmfehler! Fehlernummer") + " " + id.ToString();
                }
            }
            else if (message == "")
            {
                message = "Programmfehler! Fehlernummer " + id.ToString();
            }
            message = clsStringUtil.FillString(message, fstr);
            message = clsStringUtil.FormatString(message);
            return ShowMessage(message, buttons, helpid);
        }

        /// <summary>
        /// The built-in texts of the component load messages (as the UI kernel has them); the other
        /// messages come from the language file only.
        /// </summary>
        private static string GetDefaultMessage(short id)
        {
            switch (id)
            {
                case 3:
                    return "QuaneVel konnte das %s Object <%s> nicht finden!";
                case 4:
                    return "QuaneVel konnte das %s Object <%s> nicht laden!\\n\\nFehler: %s";
                case 6:
                    return "Das Object <%s> unterstützt die QuaneVel Interface Schnittstelle PWID nicht!";
                default:
                    return "";
            }
        }

        public static QuaneVelEnumMessageReturn ShowMessage(string text, QuaneVelEnumMessageTypes buttons = QuaneVelEnumMessageTypes.ID_MSG_INFORMATION, long helpid = 0L)
        {
            // IDCANCEL is the answer when there is no UI kernel or it gives no async result.
            QuaneVelEnumMessageReturn result = QuaneVelEnumMessageReturn.IDCANCEL;
            PWDebug.ShowData(enumDebugType.WARNING, text);
            if (modGlobalVariables.PWPOUiKernel != null)
            {
                string title = modGlobalVariables.MainLanguage != null ? modGlobalVariables.MainLanguage.GetString("frmMessage", "frmMessage", "QuaneVel") : "QuaneVel";
                IAsyncResult asyncResult = modGlobalVariables.PWPOUiKernel.BeginShowMessageBox(clsGuid.GetGuid(false), null, text, title, buttons, null, null);
                if (asyncResult != null)
                {
                    result = modGlobalVariables.PWPOUiKernel.EndShowMessageBox(asyncResult);
                }
            }
            return result;
        }
    }
}
