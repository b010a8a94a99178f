/*
 * Maps numeric message ids to user-facing text and shows that text in a message box through the UI
 * kernel. GetMessage asks MainLanguage for the id's key in the "Errors" section and falls back to
 * a built-in German text. ShowMessage(short) takes that text, fills the %s placeholders from a
 * single string, formats it, and passes it to ShowMessage(string). ShowMessage(string) calls the
 * kernel's begin and end message-box calls one after the other. PrintLangFile sends ids 1 to 2000
 * through GetMessage and hands each text it finds back to MainLanguage with the same key.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using PWID.Enumerations;
using static QuaneVel.modGlobalVariables;
using IxmeLix5;

namespace QuaneVel
{
    static partial class modMessage
    {
        /// <summary>
        /// The ids are the keys in the "Errors" section of the language file and the case labels in
        /// GetMessage. Changing a number breaks both lookups.
        /// </summary>
        public const short MSG_INIT_DEVICECATALOG = 1;

        /// <summary>
        /// Case 2 in GetMessage; its text puts the single %s inside literal double quotes.
        /// </summary>
        public const short MSG_NO_CHILDS_AVAILABLE = 2;

        /// <summary>
        /// The built-in text for this id has two %s markers, so ShowMessage fills both from its one
        /// fstr string.
        /// </summary>
        public const short ERR_OBJ_NOT_FOUND = 3;

        /// <summary>
        /// The built-in text for this id has three %s markers and two literal \n sequences.
        /// </summary>
        public const short ERR_OBJ_LOAD = 4;

        /// <summary>
        /// Case 5 in GetMessage; the device name goes into its single %s.
        /// </summary>
        public const short MSG_NO_PARAMETER = 5;

        public const short ERR_OBJ_DOES_NOT_SUPPORT_PWID = 6;

        public const short MSG_ADDIN_DISABLE = 7;

        public const short MSG_UNLOAD_ADDIN_NOT_POSSIBLE = 8;

        /// <summary>
        /// Id 9 names one module in quotes; id 31 is the wording for a selection of several nodes.
        /// </summary>
        public const short MSG_REMOVE_MODULE = 9;

        public const short MSG_DELETE_NOT_POSSIBLE_CONNECT = 10;

        public const short MSG_ERRORTRACE_ADDIN_NOT_FOUND = 11;

        public const short MSG_XMLSCHEMA_NOT_FOUND = 12;

        public const short MSG_REMOVE_PLANTNODE = 13;

        public const short MSG_RESTORE_PROJECT_STATE = 14;

        public const short MSG_REMOVE_PLANTICON = 15;

        public const short MSG_OPTION_AVAILABLE_AFTER_RESTART = 16;

        public const short MSG_CANNOT_START_PROFILE_LOAD = 17;

        public const short MSG_CANNOT_START_LAYOUT_LOAD = 18;

        /// <summary>
        /// Ids 17 to 24 are the texts for restoring a profile, its layouts and its DTM connections.
        /// </summary>
        public const short MSG_CANNOT_START_CONNECT_DTMS = 19;

        public const short MSG_CANT_LOAD_MDI_LAYOUT = 20;

        public const short MSG_CANT_LOAD_DOCKING_LAYOUT = 21;

        public const short MSG_CONNECT_DTMS_FAILED = 22;

        public const short MSG_LAYOUT_LOAD_FAILED = 23;

        public const short MSG_PROFILE_LOAD_DEACTIVATED = 24;

        /// <summary>
        /// The built-in text for this id asks the user to confirm cancelling the action named by
        /// %s.
        /// </summary>
        public const short MSG_CANCEL_ACTION = 25;

        public const short MSG_DOWNLOAD_MODULE = 26;

        public const short MSG_DIAGNOSIS_SCAN_ACTIVE = 27;

        public const short MSG_CANT_LOAD_TOOL_STRIPS_LAYOUT = 28;

        public const short MSG_EXCHANGEPROJECTNODE_FAILED = 29;

        public const short MSG_NOHELP_INSTALLED = 30;

        public const short MSG_REMOVE_MODULES = 31;

        public const short MSG_DOWNLOAD_PROJECT = 32;

        /// <summary>
        /// This is the highest id. Every id from 1 up to this one has exactly one built-in case in
        /// GetMessage.
        /// </summary>
        public const short MSG_DOWNLOAD_LIST = 33;

        /// <summary>
        /// A Microsoft.VisualBasic Collection that is created once when the type loads and shared
        /// by every caller.
        /// </summary>
        public static Collection NoWarningCol = new Collection();

        /// <summary>
        /// For ids 1 to 2000, passes each non-empty message to GetString as the default for its
        /// key. Ids with no text are skipped.
        /// </summary>
        public static void PrintLangFile()
        {
            // Probing starts at 1, so id 0 and negative ids are never looked up.
            short id = 1;
            // Because this is a do-while loop, the body runs before the test, so with the start at
            // 1 it runs exactly 2000 times.
            do
            {
                // GetMessage takes id by ref but never assigns it, so the loop counter is not
                // disturbed.
                string message = GetMessage(ref id);
                // CompareString with textCompare false compares ordinally, and VB treats a null
                // string as equal to "", so null results are skipped as well.
                if (Operators.CompareString(message, "", false) != 0)
                {
                    // The return value is discarded. The key is built the same way as in
                    // GetMessage, so id 12 uses the key "12" in both places.
                    MainLanguage.GetString("Errors", Strings.LTrim(Conversion.Str(id)), message);
                }

                // The loop ends at 2001, well inside the range of short, so the checked increment
                // cannot overflow.
                id = checked((short)(unchecked(id) + 1));
            }
            while (id <= 2000);
        }

        /// <summary>
        /// Looks up the language file first. The built-in German text is used only when that lookup
        /// yields "". An id with neither returns "". The id is passed by ref but is never changed.
        /// </summary>
        public static string GetMessage(ref short id)
        {
            // Str adds a leading space for non-negative numbers, for example Str(7) = " 7", so
            // LTrim turns the key into "7".
            string text = MainLanguage.GetString("Errors", Strings.LTrim(Conversion.Str(id)), "");
            // Only an empty lookup falls through to the switch, so a language-file entry always
            // takes priority over the German text.
            if (Operators.CompareString(text, "", false) == 0)
            {
                // An id with no matching case leaves text as the "" that the lookup returned.
                switch (unchecked(id))
                {
                    case 30:
                        {
                            text = "Auf Ihrem System ist keine Hilfe installiert. Bitte installieren Sie die Vollversion von QuaneVel.";
                            break;
                        }
                    // ShowMessage fills the %s with the error text from fstr.
                    case 29:
                        {
                            // The literal backslash-n and the %s markers are left as they are here
                            // and handled by the string utilities when the message is shown.
                            text = "Beim Austauschen der Geräte ist ein Fehler aufgetreten.\\nFehler: %s.";
                            break;
                        }
                    case 26:
                        {
                            text = "Wollen Sie die Daten wirklich auf das Gerät <%s> übertragen?";
                            break;
                        }
                    case 32:
                        {
                            text = "Wollen Sie die Daten des gesamten Projekts auf die angeschlossenen Geräte übertragen?";
                            break;
                        }
                    case 33:
                        {
                            text = "Wollen Sie die Daten der ausgwählten Projektknoten auf die angeschlossenen Geräte übertragen?";
                            break;
                        }
                    case 13:
                        {
                            text = "Wollen Sie den Knoten <%s> wirklich entfernen?";
                            break;
                        }
                    case 15:
                        {
                            text = "Wollen Sie den, dem Knoten <%s> zugeordneten Icon, wirklich entfernen?";
                            break;
                        }
                    case 12:
                        {
                            text = "Schema <%s> not found!";
                            break;
                        }
                    case 10:
                        {
                            text = "Es ist nicht möglich Geräte vom Projekt zu entfernen, während eine Geräteverbindung offen ist.";
                            break;
                        }
                    case 1:
                        {
                            text = "Wollen Sie die QuaneVel Gerätedatenbank neu erstellen?";
                            break;
                        }
                    case 2:
                        {
                            // The escaped quotes become literal double quotes around the device
                            // name in the message.
                            text = "Mit dem Gerät \"%s\" können keine zusätzlichen Geräte verbunden werden!";
                            break;
                        }

                    case 3:
                        {
                            // The first %s is the object kind and the second is the object name,
                            // and both come from the same fstr.
                            text = "QuaneVel konnte das %s Object <%s> nicht finden!";
                            break;
                        }
                    case 4:
                        {
                            text = "QuaneVel konnte das %s Object <%s> nicht laden!\\n\\nFehler: %s";
                            break;
                        }

                    case 6:
                        {
                            text = "Das Object <%s> unterstützt die QuaneVel Interface Schnittstelle PWID nicht!";
                            break;
                        }

                    case 5:
                        {
                            text = "Das Gerät %s hat keine einstellbaren Parameter.";
                            break;
                        }

                    case 7:
                        {
                            text = "Das Addin <%s> konnte nicht geladen werden. Es wird deaktiviert!";
                            break;
                        }

                    case 8:
                        {
                            text = "Das Addin konnte nicht entladen werden!";
                            break;
                        }
                    case 9:
                        {
                            text = "Wollen Sie das Modul \"%s\" wirklich entfernen?";
                            break;
                        }

                    case 31:
                        {
                            text = "Wollen Sie die ausgewählten Knoten wirklich entfernen?";
                            break;
                        }

                    case 11:
                        {
                            text = "Das Fehler Monitor Addin konnte nicht gefunden werden. Bitte prüfen Sie, ob das Addin geladen ist.";
                            break;
                        }


                    case 14:
                        {
                            text = "Wollen Sie den letzten Zustand des Projektes wiederherstellen?";
                            break;
                        }

                    case 16:
                        {
                            text = "Die Änderung der Einstellung \"%s\" wird erst beim nächsten Programmstart aktiv.";
                            break;
                        }
                    case 17:
                        {
                            text = "Profil-laden konnte nicht gestartet werden";
                            break;
                        }
                    case 18:
                        {
                            // Id 18 has the constant name MSG_CANNOT_START_LAYOUT_LOAD, but its
                            // text talks about restoring the project state.
                            text = "Projektzustand konnte nicht wiederhergestellt werden. Möglicherweise Profil ist korrupt oder wird nicht unterstützt.";
                            break;
                        }
                    case 19:
                        {
                            text = "DTMs konnten nicht verbunden werden. Möglicherweise Profil ist korrupt oder wird nicht unterstützt.";
                            break;
                        }
                    case 20:
                        {
                            text = "Der letzter MDI-Fenster-Ansicht konnte nicht wiederhergestellt werden. Ansicht-Datei ist alt oder korrupt.";
                            break;
                        }
                    case 21:
                        {
                            text = "Der letzter Ansicht der dockbare Fenster konnte nicht wiederhergestellt werden. Ansicht-Datei ist alt oder korrupt.";
                            break;
                        }
                    case 22:
                        {
                            text = "Bei automatischer Verbindungsaufbau konnte die Verbindung zu einige DTMs nicht auf-/abgebaut werden.";
                            break;
                        }
                    case 23:
                        {
                            text = "Beim Wiederherstellen des Projektzustandes konnten einige Dialoge nicht geöffnet werden.";
                            break;
                        }
                    case 24:
                        {
                            text = "Profil nicht geladen: alle Profil-Optionen sind deaktiviert.";
                            break;
                        }
                    case 25:
                        {
                            text = "Wollen Sie die Aktion \"%s\" wirklich abbrechen? Der Abbruch kann zu Fehlern im Programm oder defekten Projekten führen.";
                            break;
                        }
                    case 27:
                        {
                            text = "Der vorherige Diagnose-Scan ist noch aktiv! Bitte später erneut versuchen.";
                            break;
                        }
                    case 28:
                        {
                            text = "Das letzte Layout der Symbolleisten konnte nicht wieder hergestellt werden. Die Datei ist defekt.";
                            break;
                        }
                }
            }
            // The result is the language-file text, otherwise the built-in text, otherwise "".
            return text;
        }

        /// <summary>
        /// fstr supplies the text for the %s placeholders. Messages with several placeholders take
        /// all of their values from this one string.
        /// </summary>
        public static QuaneVelEnumMessageReturn ShowMessage(short id, QuaneVelEnumMessageTypes buttons = QuaneVelEnumMessageTypes.ICON_INFORMATION, long helpid = 0L, string fstr = "")
        {
            // id is a by-value parameter here, so passing it by ref cannot change the caller's
            // variable.
            string message = GetMessage(ref id);
            // Every id from 1 to 33 has a built-in text, so only ids outside that range, or ones
            // the language file blanks out with no case, reach this point.
            if (Operators.CompareString(message, "", false) == 0)
            {
                // An unknown id falls back to the "Default" entry plus the number. For id 99 this
                // gives "Programmfehler! Fehlernummer 99", and the space comes from Str.
                message = MainLanguage.GetString("Errors", "Default", "Programmfehler! Fehlernummer");
                message = message + Conversion.Str(id);
            }

            // Placeholders are filled before FormatString runs, so text inserted from fstr also
            // passes through FormatString.
            message = clsStringUtil.FillString(message, fstr);
            // Message 29, for example, still contains the literal backslash-n at this point, and
            // FormatString receives it together with the inserted text.
            message = clsStringUtil.FormatString(message);
            // The finished text is passed on with the same buttons and helpid.
            return ShowMessage(message, buttons, helpid);
        }

        public static QuaneVelEnumMessageReturn ShowMessage(string text, QuaneVelEnumMessageTypes buttons = QuaneVelEnumMessageTypes.ICON_INFORMATION, long helpid = 0L)
        {

            // IDCANCEL is returned when BeginShowMessageBox gives no async result.
            var result = QuaneVelEnumMessageReturn.IDCANCEL;
            // The caption is the frmMessage entry of the language file, and "QuaneVel" is passed
            // as the default text.
            var trans = MainLanguage.GetString("frmMessage", "frmMessage", "QuaneVel");
            // Each call passes a newly generated GUID from clsGuid as the message box's id.
            var asyncResult = PWPOUiKernel.BeginShowMessageBox(clsGuid.GetGuid(false), null, text, trans, buttons, null, null);
            // The begin and end calls are made one after the other on the caller's thread, so this
            // method returns only once EndShowMessageBox has returned.
            if (asyncResult != null)
            {
                result = PWPOUiKernel.EndShowMessageBox(asyncResult);
            }

            return result;
        }
    }

}
