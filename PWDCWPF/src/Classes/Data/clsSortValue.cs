/*
 * Groups communication catalogue items under a caption. The list is created empty and handed out
 * directly, so callers fill and change it in place.
 */
using System.Collections.Generic;

namespace PWDCWPF.Classes.Data
{
    public class clsSortValue
    {
        private List<clsCatalogueItemCommunication> m_CatalogueList;
        private string m_Caption = "";
        public clsSortValue(string caption)
        {
            m_Caption = caption;
            m_CatalogueList = new List<clsCatalogueItemCommunication>();
        }
        public string Caption => m_Caption;

        public List<clsCatalogueItemCommunication> CatalogueList => m_CatalogueList;
    }
}
