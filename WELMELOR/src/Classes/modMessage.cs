using IxmeLix5;

namespace WELMELOR.Classes
{
    /// <summary>The messages of PWDO, by their key in the "Errors" section of the language file.</summary>
    internal enum enumMessage
    {
        InvalidProjectFile,
        CatalogueEntryNotFound,
        DtmNotInstalled,
        AddNodeNoCommunicationChannel,
        DeleteDtmFailed
    }

    /// <summary>
    /// Looks a message up in the language file (section "Errors", the enum name as key); the
    /// built-in German text is used when the file has none. %s1, %s2... are filled from the
    /// arguments.
    /// </summary>
    internal static class modMessage
    {
        internal static string GetMessage(clsLanguage language, enumMessage id, params string[] args)
        {
            string text;
            switch (id)
            {
                case enumMessage.InvalidProjectFile:
                    text = "Die Datei ist keine gültige QuaneVel Projektdatei.";
                    break;
                case enumMessage.CatalogueEntryNotFound:
                    text = "Der Katalogeintrag %s1 wurde nicht gefunden.";
                    break;
                case enumMessage.DtmNotInstalled:
                    text = "Der DTM %s1 ist nicht installiert.";
                    break;
                case enumMessage.AddNodeNoCommunicationChannel:
                    text = "Es gibt keinen passenden Kommunikationskanal für das Gerät.";
                    break;
                default:
                    text = "Der DTM konnte nicht gelöscht werden: %s1";
                    break;
            }
            if (language != null)
            {
                text = language.GetString("Errors", id.ToString(), text);
            }
            for (int i = 0; i < args.Length; i++)
            {
                text = text.Replace("%s" + (i + 1).ToString(), args[i]);
            }
            return text;
        }
    }
}
