/*
 * Pairs a template data file with a read-write Delete flag that starts false. Both properties are
 * plain field wrappers and raise no change notification.
 */
using PWDCWPF.Classes.Data.DataFile;

namespace PWDCWPF.Classes.Data
{
    internal class clsGridDeleteTemplateItem
    {
        private bool m_Delete = false;
        private clsDataFileTemplate m_Template = null;

        public clsGridDeleteTemplateItem(clsDataFileTemplate template)
        {
            m_Template = template;
        }

        public bool Delete
        {
            get { return m_Delete; }
            set { m_Delete = value; }
        }

        public clsDataFileTemplate Template
        {
            get { return m_Template; }
            set { m_Template = value; }
        }
    }
}
