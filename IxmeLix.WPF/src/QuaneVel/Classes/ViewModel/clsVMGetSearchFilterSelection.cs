using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using IxmeLix5;
using IxmeLix.WPF;
using IxmeLix.WPF.Interfaces;
using IxmeLix.WPF.Classes.Action;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Classes.GridControl;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Classes.General;

namespace QuaneVel.Classes.ViewModel
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// ViewModel for selecting search filter
  /// </summary>
  /// ------------------------------------------------------------------------------

  public class clsVMGetSearchFilterSelection : clsVMBase, ISearch
  {
    /// <summary>
    /// Translation section for every text in this dialog.
    /// </summary>
    public const string CLNGSECTION = @"wndGetSearchFilterSelection";

    private float m_Progress;
    /// <summary>
    /// Last progress value that forced a UI refresh; used to limit refreshes to steps of more than
    /// 5.
    /// </summary>
    private float m_ProgressOld;
    private clsSearchHelper m_SearchHelper; // its the main serach helper, set by the main window
    private clsSearchFilterItem m_SelectedItem;

    // text to search
    private string m_SearchText = "";

    // additional information which is translated later
    private string m_AdditionalInfo = "";


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="searchcaption"></param>
    /// <param name="filterlist">list of possible filter items, changes in yes/no flag are ment for search</param>
    public clsVMGetSearchFilterSelection(string searchcaption, List<clsColumnFilterItem> filterlist)
    {

      // The command parameter must be the clicked element; the handler walks the visual tree up
      // from it.
      CommandColumnPopup = new clsCommand(CommandCommandColumnPopup_Action);
      SearchCaption = searchcaption;
      FilterList = filterlist;

      // Built with the same order as filterlist; SaveSelection depends on index i in both lists
      // being the same item.
      AllItemList = new List<clsSearchFilterItem>();

      // Filter items are translated instances
      foreach (clsColumnFilterItem item in filterlist)
      {
        // Only the display text and the current UseAsFilter are copied; CompareValue stays in
        // FilterList.
        AllItemList.Add(new clsSearchFilterItem(item.Value, item.UseAsFilter));
      }
    }

    /// <summary>
    /// Save user selection to Filter List
    /// </summary>
    public void SaveSelection() 
    { 
      // Writes back by position, so FilterList must not be reordered or shortened after
      // construction.
      for(int i=0;i< AllItemList.Count; i++)
      {
        FilterList[i].UseAsFilter = AllItemList[i].IsChecked; 
      }
    }

    /// <summary>
    /// additional info like DTM available
    /// </summary>
    public string AdditionalInfo { get { return m_AdditionalInfo; } }

    /// <summary>
    /// commmand to show the context men
    /// </summary>
    public ICommand CommandColumnPopup { get; private set; }

    /// <summary>
    /// Catpion is corresponding with search button in main window
    /// </summary>
    public string SearchCaption { get; private set; }

    /// <summary>
    /// List of user selection state for searching the columns
    /// </summary>
    public List<clsColumnFilterItem> FilterList { get; set; }

    /// <summary>
    /// List with all items for selection
    /// </summary>
    public List<clsSearchFilterItem> AllItemList { get; set; }

    /// <summary>
    /// List with filter items
    /// </summary>
    public ObservableCollection<clsSearchFilterItem> ItemList { get; set; }



    /// <summary>
    /// progress flag to control progress bar
    /// </summary>
    public float Progress
    {
      get
      {
        return m_Progress;
      }
      set
      {
        if (m_Progress != value)
        {
          bool changed = false;
          // A change to or from zero switches ProgressVisible, so that property is raised as well.
          if (m_Progress <= 0 || value <= 0)
          {
            // informat visibility is changed
            changed = true;
          }
          m_Progress = value;
          OnPropertyChanged("Progress");
          if (changed)
          {
            m_ProgressOld = m_Progress;
            OnPropertyChanged("ProgressVisible");
          }
          else
          {
            // the update is moved to GUI queue otherwise the context menu
            // can be distracted by "Unable to perform synchronous operation"
            if (m_Progress > m_ProgressOld + 5)
            {
              m_ProgressOld = m_Progress;
              // Application.Current must exist and the call blocks until the dispatcher has
              // processed the queue up to this priority.
              Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                              new Action(() => { }));
            }
          }
        }
      }
    }


    /// <summary>
    /// only visible when progress is higher 0
    /// </summary>
    public bool ProgressVisible { get { return m_Progress > 0; } }

    public clsSearchFilterItem SelectedItem
    {
      get
      {
        return m_SelectedItem;
      }
      set
      {
        m_SelectedItem = value;
        OnPropertyChanged("SelectedItem");
      }
    }

    bool ISearch.IsResetAllButtonVisible
    {
      get
      {
        return false; // no button now !! (only xml setting like Close X)
      }
    }

    /// <summary>
    /// reset all column filters and text to search
    /// </summary>
    void ISearch.ResetAllFilters()
    {
      SearchText = "";
    }

    /// <summary>
    /// Search DTM for item in current filter list
    /// </summary>
    void ISearch.SearchItems(bool backgroundsearch)
    {
      //--- #PAC24276: progress bar for longer search
      Progress = 1;
      bool cancelflag = false;
      const int cFirstOffset = 10;
      // With Progress 1 the offset is 11 and the scale 89; item 5 of 10 gives 11 + 44 = 55.
      int offset = (int)Progress + cFirstOffset;  // 0 is not visible
      float scale = 100 - offset;
      int i = 0;

      ObservableCollection<clsSearchFilterItem> itemlist = new ObservableCollection<clsSearchFilterItem>();

      foreach (clsSearchFilterItem aItem in AllItemList)
      {
        if (backgroundsearch)
        {
          // m_SearchHelper must have been set before a background search starts, otherwise this
          // throws.
          cancelflag = m_SearchHelper.BackgroundSearchCancled;
          if (cancelflag)
          {
            break;
          }
        }
        i++;
        // AllItemList cannot be empty here because the loop only runs with items, so there is no
        // division by zero.
        int prog = offset + (int)(((float)i / AllItemList.Count) * scale);
        if (prog > Progress)
        {
          Progress = prog;
        }
        //---

        bool addflag = true;

        if (!string.IsNullOrEmpty(m_SearchText)) // if filter is defined, user text and compare value
        {
          // Case-insensitive substring match; an empty search text keeps all items.
          addflag = (aItem.Text != null && aItem.Text.IndexOf(m_SearchText, StringComparison.OrdinalIgnoreCase) >= 0);
        }



        // do it
        if (addflag)
        {
          itemlist.Add(aItem);
        }

      }
      // info for user about search result
      if (!cancelflag)
      {
        ItemList = itemlist;

        if (ItemList.Count == 0)
        {
          // no DTMs available.
          m_AdditionalInfo = Statics.Language.GetString(CLNGSECTION, "SearchNothingFound",
            "No items available.");
        }
        else if(string.IsNullOrEmpty(m_SearchText))
        {
          // The localized text replaces %s1 with the item count, for example "12 items available."
          m_AdditionalInfo = Statics.Language.GetString(CLNGSECTION, "SearchItemsFound",
            "%s1 items available.", ItemList.Count.ToString());
        }
        else
        {
          // filter statistics
          m_AdditionalInfo = "";

          // text display
          if (!string.IsNullOrEmpty(m_SearchText))
          {
            // The searchtext fragment built here is passed as %s3 of the summary, for example "3
            // from 12 compatible items for  searchtext <ab>  available."
            m_AdditionalInfo += (m_AdditionalInfo != "" ? "; " : " ") +
              Statics.Language.GetString(CLNGSECTION, "SearchText", "searchtext <%s1>", m_SearchText) + " ";
          }

          // summary 
          m_AdditionalInfo = Statics.Language.GetString(CLNGSECTION, "SearchSummary",
            "%s1 from %s2 compatible items for %s3 available.", ItemList.Count.ToString(), AllItemList.Count.ToString(), m_AdditionalInfo);

        }

        // The selection is cleared because the selected item may not be in the new list.
        SelectedItem = null;
        OnPropertyChanged("ItemList");
        OnPropertyChanged("AdditionalInfo");
      }

      //--- #PAC24276: progress bar for longer search
      Progress = 100;
      Progress = 0;
      //---
    }

    /// <summary>
    /// set the main search helper
    /// </summary>
    /// <param name="searchhelper"></param>
    void ISearch.SetSearchHelper(clsSearchHelper searchhelper)
    {
      m_SearchHelper = searchhelper;

      // Starts a search at once so the list is filled as soon as the helper is known.
      SearchItems(); // main search helper is up to date, all catalouge items are known
    }

    /// <summary>
    /// start the search again after filter is changed
    /// </summary>
    public void SearchItems()
    {
      // No search runs until SetSearchHelper has been called.
      if (m_SearchHelper != null)
      {
        m_SearchHelper.SearchItems();
      }

    }

    /// <summary>
    /// text to search
    /// </summary>
    public string SearchText
    {
      get
      {
        return m_SearchText;
      }
      set
      {
        if (m_SearchText != value)
        {
          m_SearchText = value;
          OnPropertyChanged("SearchText");
          // Raised only on a real change; listeners then start a new search.
          SearchTextChanged?.Invoke(this, new EventArgs());
        }
      }
    }

    /// <summary>
    /// id user text have changed
    /// </summary>
    public event EventHandler SearchTextChanged;

    /// <summary>
    /// Open conext menu for column
    /// </summary>
    /// <param name="parameter"></param>
    private void CommandCommandColumnPopup_Action(object parameter)
    {
      try
      {
        PWDebug.TraceIn();

        UIElement root = parameter as UIElement;

        // show context menumenu
        DependencyObject dep = (DependencyObject)parameter;
        // First walks up to the column header so that only clicks inside a header open the menu.
        while (dep != null && !(dep is System.Windows.Controls.Primitives.DataGridColumnHeader))
        {
          // search grid column header
          dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
        }
        // search main window
        while (dep != null && !(dep is EnhancedDataGrid))
        {
          // search grid column header
          dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
        }



        //--- conext menumenu
        if (dep is EnhancedDataGrid)
        {
          // create context menu
          System.Windows.Controls.ContextMenu aCM = new System.Windows.Controls.ContextMenu();
          clsAction aAction;
          Action<clsAction> aActionMethode;

          aActionMethode = new Action<clsAction>(
          (info) =>
          {
            // Works only on the items currently shown, not on AllItemList; a null ItemList throws
            // inside the action.
            foreach (clsSearchFilterItem item in ItemList)
            {
              item.IsChecked = true;
            }
          });
          aAction = new clsAction(Statics.Language.GetString(CLNGSECTION, "ColumnPopupSelectAll", @"Select all"), aActionMethode);
          aCM.Items.Add(aAction.GetMenuItem());

          aActionMethode = new Action<clsAction>(
          (info) =>
          {
            foreach (clsSearchFilterItem item in ItemList)
            {
              item.IsChecked = false;
            }
          });
          aAction = new clsAction(Statics.Language.GetString(CLNGSECTION, "ColumnPopupUnselectAll", @"Unselect all"), aActionMethode);
          aCM.Items.Add(aAction.GetMenuItem());

          aCM.PlacementTarget = root;
          aCM.IsOpen = true;
        }
        //---

        PWDebug.TraceOut();
      }
      catch (Exception ex)
      {
        PWDebug.ShowException(ex);
      }
    }
  }
}
