/*
 * Carries one document entry: a label, help text, classification, language id, and the file, URL,
 * program and program arguments that go with it. The constructor stores every value as given
 * without checks, and the virtual getters return them unchanged. No setter exists, so after
 * construction the values change only through the protected fields in a subclass.
 */
using PWID.Enumerations;


namespace PWID.Classes
{
    public class QuaneVelDocument
    {
        protected QuaneVelEnumDocumentClassification m_Classification;
        protected long m_LanguageId;
        protected string m_Label = "";
        protected string m_Help = "";
        protected string m_File = "";
        protected string m_Url = "";
        protected string m_Exe = "";
        protected string m_ExeParameter = "";


        /// <summary>
        /// The arguments come in a different order from the fields. Label and help come first, then
        /// classification and language id, then file, URL, program and its parameters.
        /// </summary>
        public QuaneVelDocument(string label,
            string help,
            QuaneVelEnumDocumentClassification classification,
            long languageid,
            string file,
            string url,
            string exe,
            string exeparameter)
        {
            m_Label = label;
            m_Help = help;
            m_Classification = classification;
            m_LanguageId = languageid;
            m_File = file;
            m_Url = url;
            m_Exe = exe;
            m_ExeParameter = exeparameter;
        }

        public virtual string Label
        {
            get { return m_Label; }
        }

        public virtual string Help
        {
            get { return m_Help; }
        }

        public virtual QuaneVelEnumDocumentClassification Classification
        {
            get { return m_Classification; }
        }

        public virtual long LanguageId
        {
            get { return m_LanguageId; }
        }

        public virtual string File
        {
            get { return m_File; }
        }

        public virtual string Url
        {
            get { return m_Url; }
        }

        public virtual string Exe
        {
            get { return m_Exe; }
        }

        public virtual string ExeParameter
        {
            get { return m_ExeParameter; }
        }
    }
}
