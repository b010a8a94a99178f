/*
 * A DataGrid that tracks its current sort order, reapplies that order when ItemsSource changes,
 * and persists the sort order and column widths in the registry. The sort list is seeded from
 * column SortDirection values at initialization, replaced by RestoreFromRegistry or SetSort, and
 * refreshed from the collection view after every user sort. OnItemsSourceChanged copies it onto
 * each new view. Saved widths are held until the grid is initialized and then applied by
 * RestoreSettings, so RestoreFromRegistry may run before or after initialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using IxmeLix5;

namespace IxmeLix.WPF.Classes.GridControl
{
  public class EnhancedDataGrid : DataGrid, INotifyPropertyChanged
  {
    public event RoutedEventHandler SortedChanged;

    public bool RestoreSort { get; set; }

    private bool m_Sorted;

    /// <summary>
    /// Raises PropertyChanged and SortedChanged only when the value actually changes.
    /// </summary>
    public bool Sorted
    {
      get { return m_Sorted; }
      set
      {
        if (m_Sorted != value)
        {
          m_Sorted = value;

          OnPropertyChanged("Sorted");

          var sortedChanged = SortedChanged;
          if (sortedChanged != null)
          {
            sortedChanged(this, new RoutedEventArgs());
          }
        }
      }
    }

    /// <summary>
    /// Saved widths keyed by column name, or null when nothing was stored.
    /// </summary>
    private Dictionary<string, int> m_InitialColumnWidth;

    /// <summary>
    /// The last known sort order. It is null until one is seeded, restored or set, and may be empty
    /// after the user clears sorting.
    /// </summary>
    private List<SortDescription> m_SortDescriptionList;

    protected override void OnInitialized(EventArgs e)
    {
      base.OnInitialized(e);

      List<SortDescription> sortdescriptionlist = new List<SortDescription>();

      foreach (var column in Columns)
      {
        // Only columns that declare both a direction and a SortMemberPath contribute, in column
        // order.
        if (column.SortDirection != null && !string.IsNullOrEmpty(column.SortMemberPath))
        {
          sortdescriptionlist.Add(new SortDescription(column.SortMemberPath, (ListSortDirection)column.SortDirection));
        }
      }

      if (sortdescriptionlist.Count > 0)
      {
        m_SortDescriptionList = sortdescriptionlist;
      }

      RestoreSettings();
    }

    protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
    {
      base.OnItemsSourceChanged(oldValue, newValue);

      if (m_SortDescriptionList != null)
      {
        // A new view starts unsorted, so the stored order is applied to it and each column's sort
        // arrow is set to match. Columns without a matching description show no arrow.
        var collection = CollectionViewSource.GetDefaultView(newValue);
        if (collection != null)
        {
          foreach (var column in Columns)
          {
            column.SortDirection = null;
          }

          collection.SortDescriptions.Clear();

          foreach (var next in m_SortDescriptionList)
          {
            collection.SortDescriptions.Add(next);

            var column = Columns.FirstOrDefault(c => c.SortMemberPath == next.PropertyName);
            
            if (column != null)
            {
              column.SortDirection = next.Direction;
            }
          }
        }
      }
    }

    protected override void OnSorting(DataGridSortingEventArgs eventArgs)
    {
      base.OnSorting(eventArgs);

      // Runs after base sorting has updated the view, so the copied descriptions include the
      // user's click.
      UpdateSorting();
    }

    public void RestoreFromRegistry(RegistryKey key, string name)
    {
      string[] list;

      if (RestoreSort)
      {
        // The Sort value looks like "Name=ASC;Date=DESC;". The empty token after the final
        // semicolon and entries with any other direction are skipped, and the direction text is
        // compared case-insensitively.
        list = clsRegistry.GetRegValueString(key, name, "", Name + "Sort", "").Split(';');

        List<SortDescription> sortdescriptionlist = new List<SortDescription>();

        if (list != null && list.Length > 0)
        {
          foreach (var next in list)
          {
            string[] tok = next.Split('=');
            if (tok != null && tok.Length >= 2)
            {
              ListSortDirection? lsd = null;

              switch (tok[1].ToUpper())
              {
                case "ASC":
                  lsd = ListSortDirection.Ascending;
                  break;
                case "DESC":
                  lsd = ListSortDirection.Descending;
                  break;
              }

              if (lsd != null)
              {
                sortdescriptionlist.Add(new SortDescription(tok[0], (ListSortDirection)lsd));
              }
            }
          }
        }

        if (sortdescriptionlist.Count > 0)
        {
          m_SortDescriptionList = sortdescriptionlist;

          // Each SetSort call replaces the list with its single description, so when a view exists
          // only the last matching column's sort remains. When ItemsSource is still null, SetSort
          // does nothing and the full list waits for OnItemsSourceChanged.
          foreach (var nextsortdescription in sortdescriptionlist)
          {
            foreach (var nextcolumn in Columns)
            {
              if (nextcolumn.SortMemberPath == nextsortdescription.PropertyName)
              {
                SetSort(nextcolumn, nextsortdescription.Direction);
                break;
              }
            }
          }
        }
      }

      list = clsRegistry.GetRegValueString(key, name, "", Name + "ColumnWidth", "").Split(';');

      m_InitialColumnWidth = new Dictionary<string, int>();

      if (list != null && list.Length > 0)
      {
        foreach (var next in list)
        {
          string[] tok = next.Split('=');
          if (tok != null && tok.Length >= 2)
          {
            int w = 0;

            try
            {
              // A value that doesn't parse is stored as 0, which RestoreSettings then raises to
              // the column's MinWidth.
              w = Convert.ToInt32(tok[1]);
            }
            catch
            {
            }

            m_InitialColumnWidth[tok[0]] = w;
          }
        }
      }

      if (m_InitialColumnWidth.Count > 0)
      {
        RestoreSettings();
      }
      else
      {
        // Setting null when nothing was read keeps RestoreSettings from touching the columns and
        // discards widths read earlier.
        m_InitialColumnWidth = null;
      }
    }

    private void RestoreSettings()
    {
      // Before initialization this does nothing. OnInitialized calls it again, so widths read
      // earlier still get applied.
      if (IsInitialized)
      {
        if (m_InitialColumnWidth != null)
        {
          foreach (var next in m_InitialColumnWidth)
          {
            foreach (var nextcolumn in Columns)
            {
              if (nextcolumn.CanUserResize)
              {
                // Only resizable columns with a fixed pixel width and a matching name are changed,
                // and the saved value is clamped to MinWidth and MaxWidth; for example, 20 with a
                // MinWidth of 40 becomes 40.
                if (!nextcolumn.Width.IsStar && !nextcolumn.Width.IsAuto && DataGridUtil.GetName(nextcolumn) == next.Key)
                {
                  if (next.Value < nextcolumn.MinWidth)
                  {
                    nextcolumn.Width = nextcolumn.MinWidth;
                  }
                  else if (next.Value > nextcolumn.MaxWidth)
                  {
                    nextcolumn.Width = nextcolumn.MaxWidth;
                  }
                  else
                  {
                    nextcolumn.Width = next.Value;
                  }
                  break;
                }
              }
            }
          }
        }
      }
    }

    public void SaveToRegistry(RegistryKey key, string name)
    {
      string list;

      if (RestoreSort)
      {
        list = "";

        if (m_SortDescriptionList != null)
        {
          foreach (var next in m_SortDescriptionList)
          {
            list += next.PropertyName + "=" + (next.Direction == ListSortDirection.Ascending ? "ASC" : "DESC") + ";";
          }
        }

        clsRegistry.SetRegValue(key, name, "", Name + "Sort", list);
      }

      list = "";

      foreach (var next in Columns)
      {
        string n = DataGridUtil.GetName(next);
        if (n != "")
        {
          // Writes the integer part of Width.Value, so 120.7 is written as 120. Columns whose name
          // is empty are left out.
          list += n + "=" + ((int)next.Width.Value).ToString() + ";";
        }
      }

      clsRegistry.SetRegValue(key, name, "", Name + "ColumnWidth", list);
    }

    public void ResetSort()
    {
      CollectionViewSource.GetDefaultView(ItemsSource).SortDescriptions.Clear();

      foreach (var next in Columns)
      {
        next.SortDirection = null;
      }

      UpdateSorting();
    }

    public void SetSort(DataGridColumn sortcolumn, ListSortDirection sortdir)
    {
      var collection = CollectionViewSource.GetDefaultView(ItemsSource);
      if (collection != null)
      {
        var sortdescription = new SortDescription(sortcolumn.SortMemberPath, sortdir);

        m_SortDescriptionList = new List<SortDescription>();
        m_SortDescriptionList.Add(sortdescription);

        collection.SortDescriptions.Clear();
        collection.SortDescriptions.Add(sortdescription);

        foreach (var next in Columns)
        {
          next.SortDirection = null;
        }

        sortcolumn.SortDirection = sortdir;

        UpdateSorting();
      }
    }

    public DataGridColumn GetColumn(string name)
    {
      DataGridColumn ret = null;

      foreach (var next in Columns)
      {
        if (DataGridUtil.GetName(next) == name)
        {
          ret = next;
          break;
        }
      }

      return ret;
    }

    private void UpdateSorting()
    {
      var collection = CollectionViewSource.GetDefaultView(ItemsSource);
      bool sorted = false;

      if (collection != null)
      {
        // Copies the view's descriptions so that later changes to the view don't alter the stored
        // list, and Sorted follows whether any descriptions remain.
        m_SortDescriptionList = new List<SortDescription>(collection.SortDescriptions);
        sorted = m_SortDescriptionList.Count > 0;
      }

      Sorted = sorted;
    }

    protected void OnPropertyChanged(string propertyName)
    {
      var changed = PropertyChanged;
      if (changed != null)
      {
        changed(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
