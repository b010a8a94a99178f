using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Interfaces;

namespace IxmeLix.WPF.Controls
{
    /// <summary>
    /// Search box of a list: the text goes to the view model's SearchText, each change starts a
    /// delayed background search through the search helper that this control hands to the view
    /// model, the reset button clears all filters and searches again, and the bar shows the
    /// view model's Progress while it is above zero.
    /// </summary>
    public partial class ctrlSearch : UserControl
    {
        private ISearch m_Search;
        private clsSearchHelper m_SearchHelper;

        public ctrlSearch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Joins the control to a view model; null detaches it and ends the search helper.
        /// </summary>
        public void SetSearchInterface(ISearch search)
        {
            if (m_Search != null)
            {
                m_Search.SearchTextChanged -= Search_SearchTextChanged;
                if (m_Search is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged)m_Search).PropertyChanged -= Search_PropertyChanged;
                }
                m_Search.SetSearchHelper(null);
            }

            if (m_SearchHelper != null)
            {
                m_SearchHelper.Dispose();
                m_SearchHelper = null;
            }

            m_Search = search;

            if (m_Search != null)
            {
                txtSearch.Text = m_Search.SearchText ?? "";
                btResetAll.Visibility = m_Search.IsResetAllButtonVisible ? Visibility.Visible : Visibility.Collapsed;
                ShowProgress(m_Search.Progress);

                m_Search.SearchTextChanged += Search_SearchTextChanged;
                if (m_Search is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged)m_Search).PropertyChanged += Search_PropertyChanged;
                }

                m_SearchHelper = new clsSearchHelper(m_Search);
                m_Search.SetSearchHelper(m_SearchHelper);
            }
        }

        /// <summary>
        /// Reads the control's texts in the section of its holder, under the control's name
        /// followed by "Search" and "ResetAll".
        /// </summary>
        public void SetLanguage(string section, string name, IxmeLix.Language.Classes.Language language)
        {
            txtSearch.ToolTip = language.GetString(section, name + "Search", "Search");
            btResetAll.Content = language.GetString(section, name + "ResetAll", "Reset all filters");
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_Search != null && m_Search.SearchText != txtSearch.Text)
            {
                m_Search.SearchText = txtSearch.Text;
            }
        }

        private void Search_SearchTextChanged(object sender, EventArgs e)
        {
            // The view model may change the text itself (reset); the box follows it.
            if (txtSearch.Text != m_Search.SearchText)
            {
                txtSearch.Text = m_Search.SearchText ?? "";
            }

            if (m_SearchHelper != null)
            {
                m_SearchHelper.TriggerSearch();
            }
        }

        private void btResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (m_Search != null)
            {
                m_Search.ResetAllFilters();
                if (m_SearchHelper != null)
                {
                    m_SearchHelper.SearchItems();
                }
            }
        }

        private void Search_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Progress")
            {
                ISearch search = m_Search;
                if (search != null)
                {
                    // Background searches report their progress from their own thread.
                    Dispatcher.BeginInvoke(new Action<float>(ShowProgress), search.Progress);
                }
            }
        }

        private void ShowProgress(float progress)
        {
            prgSearch.Value = progress;
            prgSearch.Visibility = progress > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
