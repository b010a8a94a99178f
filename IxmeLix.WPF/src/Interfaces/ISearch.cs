using System;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.GridControl;

namespace IxmeLix.WPF.Interfaces
{
  /// <summary>
  /// Search functions of a view model
  /// </summary>
  public interface ISearch
  {
    bool IsResetAllButtonVisible { get; }

    void ResetAllFilters();

    /// <summary>
    /// When backgroundsearch is true the implementation checks the helper for cancellation on every
    /// item.
    /// </summary>
    void SearchItems(bool backgroundsearch);

    string SearchText { get; set; }

    event EventHandler SearchTextChanged;

    void SetSearchHelper(clsSearchHelper searchhelper);

    /// <summary>
    /// Zero means idle and hides the progress display; values run up to 100.
    /// </summary>
    float Progress { get; set; }
  }

  /// <summary>
  /// Search functions of the catalogue
  /// </summary>
  public interface ISearchCatalogue : ISearch
  {
    EnhancedDataGrid DataGrid { get; }
  }
}
