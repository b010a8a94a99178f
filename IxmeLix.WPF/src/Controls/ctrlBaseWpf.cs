using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using IxmeLix.WPF.Classes.Helper;
using IxmeLix.WPF.Classes.ViewModel;

namespace IxmeLix.WPF.Controls
{
    /// <summary>
    /// Base user control of the WPF screens, the twin of wndBaseWpf: it gathers the controls to
    /// translate and applies one language section to all of them.
    /// </summary>
    public class ctrlBaseWpf : UserControl
    {
        public ctrlBaseWpf()
        {
            // The section name defaults to the runtime type name, so a derived control reads its
            // texts from a section named after its own class.
            m_LanguageSectionName = this.GetType().Name;
        }

        private string m_LanguageSectionName = "";
        public string LanguageSectionName
        {
            get { return m_LanguageSectionName; }
            protected set { m_LanguageSectionName = value; }
        }

        /// <summary>
        /// Controls are translated in registration order whenever SetLanguage runs.
        /// </summary>
        private List<clsLanguageDesc> m_LanguageControlList = new List<clsLanguageDesc>();

        protected void AddTranslateControl(ctrlBaseWpf ctrl)
        {
            m_LanguageControlList.Add(new clsLanguageDescCtrlBaseWpf(ctrl));
        }

        protected void AddTranslateControl(ctrlSearch ctrl)
        {
            m_LanguageControlList.Add(new clsLanguageDescCtrlSearch(ctrl));
        }

        protected void AddTranslateControl(ContentControl ctrl)
        {
            m_LanguageControlList.Add(new clsLanguageDescContentControl(ctrl));
        }

        protected void AddTranslateControl(TextBlock ctrl)
        {
            m_LanguageControlList.Add(new clsLanguageDescTextBlock(ctrl));
        }

        protected void AddTranslateControl(DataGrid ctrl)
        {
            m_LanguageControlList.Add(new clsLanguageDescDataGrid(ctrl));
        }

        /// <summary>
        /// Registered controls are translated first, then the view model if the DataContext derives
        /// from clsVMBase. A null language leaves all texts as they are.
        /// </summary>
        public virtual void SetLanguage(IxmeLix.Language.Classes.Language language)
        {
            if (language == null)
            {
                return;
            }

            foreach (clsLanguageDesc desc in m_LanguageControlList)
            {
                desc.SetText(m_LanguageSectionName, language);
            }

            if (this.DataContext is clsVMBase)
            {
                ((clsVMBase)this.DataContext).SetLanguage(language);
            }
        }
    }
}
