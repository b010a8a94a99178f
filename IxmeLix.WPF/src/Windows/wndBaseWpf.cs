/*
 * Base window for the dialogs: it keeps a list of registered controls and, on SetLanguage, asks
 * each to fetch its text from the translation section named after the concrete window class.
 * Subclasses register controls in their constructors through the AddTranslateControl overloads;
 * their factories call SetLanguage before showing.
 */
using System.Collections.Generic;
using System.Windows;

using IxmeLix.WPF.Classes.Helper;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Controls;

namespace IxmeLix.WPF.Windows
{
    public class  wndBaseWpf : Window
    {



        public wndBaseWpf()
        {
            // GetType returns the runtime subclass, so a wndGetSearchText instance reads the
            // section "wndGetSearchText" unless a subclass replaces it through the protected
            // setter.
            m_LanguageSectionName = this.GetType().Name;

        }

        // get and set section of control translation
        // goto method SetLanguage ==> all texts will be translate
        private string m_LanguageSectionName = "";
        public string LanguageSectionName
            {
            get { return m_LanguageSectionName; }
            protected set { m_LanguageSectionName = value; }
            }

        /// <summary>
        /// Controls are translated in the order they were registered; registering the same control
        /// twice translates it twice.
        /// </summary>
        private List<clsLanguageDesc> m_LanguageControlList = new List<clsLanguageDesc>();

        protected void AddTranslateControl(Window wnd)
            {
            m_LanguageControlList.Add(new clsLanguageDescWindow(wnd));
            }

        protected void AddTranslateControl(ctrlBaseWpf ctrl)
            {
            m_LanguageControlList.Add(new clsLanguageDescCtrlBaseWpf(ctrl));
            }


        protected void AddTranslateControl(ctrlSearch ctrl)
            {
            m_LanguageControlList.Add(new clsLanguageDescCtrlSearch(ctrl));
            }

        protected void AddTranslateControl(System.Windows.Controls.ContentControl ctrl)
            {
            m_LanguageControlList.Add(new clsLanguageDescContentControl(ctrl));
            }

        protected void AddTranslateControl(System.Windows.Controls.TextBlock ctrl)
            {
            m_LanguageControlList.Add(new clsLanguageDescTextBlock(ctrl));
            }

        protected void AddTranslateControl(System.Windows.Controls.DataGrid ctrl)
            {
            m_LanguageControlList.Add(new clsLanguageDescDataGrid(ctrl));
            }




        /// <summary>
        /// Each registered wrapper sets its own text first, then a clsVMBase view model in
        /// DataContext receives the same language; a null or other DataContext is skipped.
        /// </summary>
        public virtual void SetLanguage(IxmeLix.Language.Classes.Language language)
            {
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
