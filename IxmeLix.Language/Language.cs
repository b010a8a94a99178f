using System.Collections.Generic;
using System.Text;

namespace IxmeLix.Language.Classes
{
    /// <summary>
    /// Reads the texts of one INI language file set (file.ENG, file.GER, ...) found in the
    /// LANGUAGE folder below the given application path, or in the path itself. The languages
    /// are found and read as in IxmeLix5.clsLanguage; a language without a file gives the default
    /// text back.
    /// </summary>
    public class Language : IxmeLix5.clsLanguage
    {
        private readonly List<LanguageDescription> m_LanguageList = new List<LanguageDescription>();

        /// <param name="path">Application path, ending with a path separator.</param>
        /// <param name="file">File name of the language files without extension.</param>
        /// <param name="ext">Extension of the default language, taken when no file has it.</param>
        /// <param name="name">Name of the default language.</param>
        /// <param name="lcid">LCID of the default language.</param>
        /// <param name="helpfile">Help file of a language whose file has no Help entry.</param>
        public Language(string path, string file, string ext, string name, int lcid, string helpfile = null)
            : base(path, file, helpfile ?? "", ext, name, lcid)
        {
            for (int index = 0; index < LanguageCount; index++)
            {
                m_LanguageList.Add(new LanguageDescription(this[index], get_Type(index)));
            }
        }

        /// <summary>
        /// The available languages, in the order they were found.
        /// </summary>
        public List<LanguageDescription> LanguageList
        {
            get { return new List<LanguageDescription>(m_LanguageList); }
        }

        /// <summary>
        /// The selected entry of LanguageList.
        /// </summary>
        public LanguageDescription SelectedLanguage
        {
            get
            {
                int index = SelectedIndex;
                return (index >= 0 && index < m_LanguageList.Count) ? m_LanguageList[index] : null;
            }
        }

        /// <summary>
        /// The file extension of the selected language, the value that LanguageDescription.FileExtension
        /// and SetLanguage take.
        /// </summary>
        public string SelectedName
        {
            get { return SelectedType; }
        }

        public string HelpFile
        {
            get { return Helpfile; }
        }

        /// <summary>
        /// The text of key name in section, else defvalue, with its placeholders %s1, %s2, ...
        /// filled from fillitems.
        /// </summary>
        public string GetString(string section, string name, string defvalue, params string[] fillitems)
        {
            return FillString(base.GetString(section, name, defvalue), fillitems);
        }

        /// <summary>
        /// Selects the first language with this LCID; an unknown LCID keeps the selection.
        /// </summary>
        public bool SetLanguageLCID(int lcid)
        {
            return SetLanguageLcid(lcid, true);
        }

        /// <summary>
        /// Selects the language with this file extension, ignoring case.
        /// </summary>
        public bool SetLanguage(string fileextension)
        {
            return SetLanguage(fileextension, true);
        }

        /// <summary>
        /// Replaces %s1 with the first fill item, %s2 with the second and so on; a null item
        /// gives an empty text. Higher numbers are replaced first, so %s1 does not take the front
        /// of %s10.
        /// </summary>
        public static string FillString(string text, params string[] fillitems)
        {
            if (text == null || fillitems == null)
            {
                return text;
            }
            StringBuilder sb = new StringBuilder(text);
            for (int index = fillitems.Length; index >= 1; index--)
            {
                sb.Replace("%s" + index.ToString(), fillitems[index - 1] ?? "");
            }
            return sb.ToString();
        }
    }
}
