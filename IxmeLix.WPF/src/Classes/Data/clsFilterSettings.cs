using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxmeLix.WPF.Classes.Data
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// Filter settings for search function
  /// </summary>
  /// ------------------------------------------------------------------------------

  public class clsFilterSettings
  {
    //
    // Data Lists
    //
    public ObservableCollection<ViewModel.clsVMCatalogueNodeItem> CatalogueList { get; } = new ObservableCollection<ViewModel.clsVMCatalogueNodeItem>();

    //
    //  Column filter
    //
    public Dictionary<Interfaces.enumCatalogueNodeColumn, SortedList<string, clsColumnFilterItem>> ColumnFilterItemList { get; } = new Dictionary<Interfaces.enumCatalogueNodeColumn, SortedList<string, clsColumnFilterItem>>();

    /// <summary>
    /// only to show additional info to the user
    /// </summary>
    public string AdditionalInfo { get; set; } = "";

    //
    //  Text Search
    //

    /// <summary>
    /// text to search
    /// </summary>
    public string SearchText { get; set; }

    /// <summary>
    /// Per-column match values; ResetAllFilters clears the whole dictionary.
    /// </summary>
    public Dictionary<Interfaces.enumCatalogueNodeColumn, List<object>> ColumnFilterItemMatchList { get; } = new Dictionary<Interfaces.enumCatalogueNodeColumn, List<object>>();

    /// <summary>
    /// Per-column search text; ResetAllFilters clears it together with the match list.
    /// </summary>
    public Dictionary<Interfaces.enumCatalogueNodeColumn, string> ColumnSearchTextList { get; } = new Dictionary<Interfaces.enumCatalogueNodeColumn, string>();

    /// <summary>
    /// Search helper to search item in background
    /// </summary>
    public General.clsSearchHelper SearchHelper { get; set; }

    /// <summary>
    /// is catalogue admin possible (not allowed in windows basic user)
    /// </summary>
    public bool IsCatalogueAdmin { get; set; }

    /// <summary>
    /// Replaces the list contents in place, so bindings to CatalogueList keep the same collection
    /// instance. The lock only helps if other code locks CatalogueList as well.
    /// </summary>
    public void RefreshList(List<ViewModel.clsVMCatalogueNodeItem> list)
    {

      lock (CatalogueList)
      {
        // Clear raises a Reset notification, followed by one Add notification for each node.
        CatalogueList.Clear();
        foreach (ViewModel.clsVMCatalogueNodeItem aNode in list)
        {
          CatalogueList.Add(aNode);
        }
      }
    }

    /// <summary>
    /// clear column filter lists
    /// </summary>
    public void ResetAllFilters()
    {
      // Keeps every column's item list and only unchecks UseAsFilter, so the selectable values
      // stay available after a reset.
      foreach (KeyValuePair<Interfaces.enumCatalogueNodeColumn, SortedList<string, clsColumnFilterItem>> aSettings in ColumnFilterItemList)
      {
        foreach (KeyValuePair<string, clsColumnFilterItem> item in aSettings.Value)
        {
          item.Value.UseAsFilter = false;
        }
      }

      ColumnFilterItemMatchList.Clear();
      ColumnSearchTextList.Clear();
    }

    /// <summary>
    /// serch the items
    /// </summary>
    public void SearchItems()
    {
      // Does nothing while no search helper has been assigned.
      if (SearchHelper != null)
      {
        SearchHelper.SearchItems();
      }
    }


  }
}
