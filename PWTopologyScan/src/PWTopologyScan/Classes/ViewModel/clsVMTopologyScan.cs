/*
 * Mirrors the scan engine's topology nodes as node items, filters them into the bound NodeList,
 * and starts, follows and stops verify and live-list scans over the checked devices. m_NodeListAll
 * holds every item in tree order and is the input of each filter pass. The result of a filter pass
 * is posted to the GUI thread, where it replaces the visible list. Scan engine events add, remove
 * and highlight items and feed the counters shown in SummaryText, moving to the GUI thread first
 * where they need to. SearchItems does nothing until a search helper has been set through
 * ISearch.SetSearchHelper, and Dispose undoes the subscriptions and the program parameter change
 * made by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using PWBaseAddin;
using PWBaseAddin.TopologyScan;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.ComDtm;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Classes.Action;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.GridControl;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Interfaces;
using IxmeLix.WPF.Windows;
using IxmeLix5;

namespace PWTopologyScan.Classes.ViewModel
{
  /// <summary>
  /// Implements ISearch so that a search helper can drive the filter pass in the explicit
  /// ISearch.SearchItems below, either in the foreground or in the background with cancellation.
  /// </summary>
  internal class clsVMTopologyScan : clsVMBase, ISearch
  {
    #region private constants

    /// <summary>
    /// Language section for this view's own texts, such as the details caption and the Options menu
    /// entry.
    /// </summary>
    private const string CLNGSECTION = "ctrlUIWPFTopologyScan";

    /// <summary>
    /// Fallback caption, used until SetLanguage finds a translated entry.
    /// </summary>
    private const string CDEF_SHOWDETAILSCAPTION = "Show details";

    #endregion

    #region private declarations

    private clsPWAddin m_Addin;
    private clsCommand m_CommandColumnPopup;
    private clsCommand m_CommandStopScan;

    /// <summary>
    /// Text shown under the list, rebuilt by UpdateAdditionalInfoText from the two parts below.
    /// </summary>
    private string m_AdditionalInfo = "";
    /// <summary>
    /// Description of the active filters, built by the filter pass; empty when no filter is active.
    /// </summary>
    private string m_AdditionalInfoSearchText = "";
    /// <summary>
    /// Count of checked nodes, built by UpdateCheckedText; empty when nothing is checked.
    /// </summary>
    private string m_AdditionalInfoCheckedText = "";

    /// <summary>
    /// Scan, add and error counters fill SummaryText; setting IsScanActive to true resets all three
    /// to zero.
    /// </summary>
    private int m_DeviceScanCount;
    private int m_DeviceAddCount;
    private int m_DeviceErrorCount;
    /// <summary>
    /// Free-text filter per column; a key exists only while its text is non-empty, and every entry
    /// must match for a node to stay visible.
    /// </summary>
    private Dictionary<enumNodeColumn, string> m_ColumnSearchTextList = new Dictionary<enumNodeColumn, string>();
    private bool m_IsSorted;
    private bool m_IsTopologyLiveListScanActive;
    private bool m_IsTopologyVerifyActive;

    /// <summary>
    /// Progress runs from 0 to 100 during a filter pass; 0 means no bar is shown.
    /// </summary>
    private float m_Progress;
    private float m_ProgressOld;

    /// <summary>
    /// Cache of all filter choices offered for a column, built once by GetFilterList; each item's
    /// UseAsFilter flag marks whether it is chosen.
    /// </summary>
    private Dictionary<enumNodeColumn, SortedList<string, clsColumnFilterItem>> m_ColumnFilterItemList = new Dictionary<enumNodeColumn, SortedList<string, clsColumnFilterItem>>();

    /// <summary>
    /// Chosen filter items per column; a column is removed once none of its items is chosen, so any
    /// key here means an active value filter.
    /// </summary>
    private Dictionary<enumNodeColumn, List<clsColumnFilterItem>> m_ColumnFilterItemMatchList = new Dictionary<enumNodeColumn, List<clsColumnFilterItem>>();

    /// <summary>
    /// Filtered subset bound to the grid; only RefreshList refills it.
    /// </summary>
    private ObservableCollection<clsVMNodeItem> m_NodeList = new ObservableCollection<clsVMNodeItem>();

    /// <summary>
    /// Every node item in tree order, with each parent before its subtree; it also serves as the
    /// lock for changes to itself.
    /// </summary>
    private List<clsVMNodeItem> m_NodeListAll = new List<clsVMNodeItem>();
    private clsScanEngine m_ScanEngine;
    private clsVMNodeItem m_SelectedItem;

    /// <summary>
    /// Set when the constructor switched the device-error dialog parameter off, so that Dispose
    /// switches it back on.
    /// </summary>
    private bool m_ShowDialogOnDeviceErrorActive;
    private enumLangItem m_Summary;
    private clsTopologyScanEngine m_TopologyScanEngine;
    private IxmeLix.WPF.Classes.General.clsSearchHelper m_SearchHelper;

    /// <summary>
    /// Stored delegate, so that marshalling to the GUI thread re-enters the same handler.
    /// </summary>
    private Action<object, clsTopologyNode> m_ScanEngineNodeAddedDlgt;
    /// <summary>
    /// One shared handler instance, so that the same delegate can be unsubscribed in RemoveNode and
    /// Dispose.
    /// </summary>
    private EventHandler m_NodeCheckChangedDlgt;
    private IxmeLix.WPF.Classes.GridControl.EnhancedDataGrid m_DataGrid;
    private string m_SearchText = "";
    private string m_ShowDetailsCaption = CDEF_SHOWDETAILSCAPTION;

    #endregion

    #region public constructors

    public clsVMTopologyScan(clsPWAddin addin, string rootsystemtag)
    {
      m_Addin = addin;

      m_ScanEngineNodeAddedDlgt = ScanEngine_OnNodeAdded;
      m_NodeCheckChangedDlgt = NodeItem_CheckedChanged;

      CommandActionMenu = new clsCommand(CommandActionMenu_Action);
      m_CommandColumnPopup = new clsCommand(CommandCommandColumnPopup_Action);
      CommandVerifyNetwork = new clsCommand(CommandVerifyNetwork_Action);
      CommandScanLiveList = new clsCommand(CommandScanLivelist_Action);
      m_CommandStopScan = new clsCommand(CommandStopScan_Action);
      CommandShowDetails = new clsCommand(CommandShowDetails_Action);

      // Takes the engine's current nodes first; its change events are subscribed only at the end
      // of the constructor.
      m_ScanEngine = m_Addin.CreateScanEngine("");

      // Only nodes with a project node become items. A parent is found only if it was added
      // earlier in this loop, so a child listed before its parent gets no parent link.
      foreach (clsTopologyNode node in m_ScanEngine.NodeList)
      {
        if (node.ProjectNode != null)
        {
          clsVMNodeItem nodeparrent = GetNode(node.ParentSystemTag);
          var nodeitem = new clsVMNodeItem(this, node, nodeparrent);
          nodeitem.CheckedChanged += m_NodeCheckChangedDlgt;
          m_NodeListAll.Add(nodeitem);
        }
      }

      // With a root tag, the matching item is checked and selected, all other branches are
      // collapsed, and the chain up to the root plus the whole subtree below the match is
      // expanded.
      if (!string.IsNullOrEmpty(rootsystemtag))
      {
        foreach (clsVMNodeItem nodeitemsearch in m_NodeListAll)
        {
          if (rootsystemtag == nodeitemsearch.TopologyNode.SystemTag)
          {
            nodeitemsearch.IsChecked = true;
            m_SelectedItem = nodeitemsearch;
            break;
          }
        }

        // When no item has the root tag, the expansion state is left as the items start.
        if (m_SelectedItem != null)
        {
          foreach (clsVMNodeItem nodeitem in m_NodeListAll)
          {
            nodeitem.IsExpanded = false;
          }

          // Walks up through Parent until the top, expanding each ancestor so that the selected
          // item is reachable in the tree.
          clsVMNodeItem nodeitem2 = m_SelectedItem;
          while (nodeitem2 != null)
          {
            nodeitem2.IsExpanded = true;
            nodeitem2 = nodeitem2.Parent;
          }

          foreach (clsVMNodeItem nodeitem in m_SelectedItem.ChildList)
          {
            ExpandNodeItem(nodeitem);
          }
        }
      }

      // The UI kernel may also expose program parameters; each interface is used only if present.
      IQuaneVelProgramParameter interfaceProgramParameter = m_Addin.UIKernel as IQuaneVelProgramParameter;
      IQuaneVelUIKernel interfaceUIKernel = m_Addin.UIKernel;
      if (interfaceUIKernel != null)
      {
        // Both normal and modal window requests go to one handler, which blocks error windows
        // while this view exists.
        interfaceUIKernel.ShowWindowValidEvent += new EventHandler<QuaneVelEventShowWindowValidArgs>(UI_ShowWindowValidEvent);
        interfaceUIKernel.ShowModalWindowValidEvent += new EventHandler<QuaneVelEventShowWindowValidArgs>(UI_ShowWindowValidEvent);
        interfaceUIKernel.ShowMessageBoxValidEvent += new EventHandler<QuaneVelEventShowMessageBoxValidArgs>(UI_ShowMessageBoxValidEvent);
      }

      // If the ShowDialogOnDeviceError attribute is "1", it is written back as "0" for the life of
      // this view and the flag is kept so that Dispose can restore it.
      if (interfaceProgramParameter != null)
      {
        string parameterxml = interfaceProgramParameter.Parameter;
        clsXml xml = new clsXml();
        xml.XmlStream = parameterxml;
        var parameters = xml.GetFirstElement("x:QuaneVel/x:Parameters/x:ShowDialogOnDeviceError");
        if (parameters != null)
        {
          if (parameters.HasAttribute("showDialogOnDeviceError"))
          {
            if (parameters.Attributes["showDialogOnDeviceError"].Value.Trim() == "1")
            {
              m_ShowDialogOnDeviceErrorActive = true;
              parameters.Attributes["showDialogOnDeviceError"].Value = "0";
              interfaceProgramParameter.BeginSetParameter(clsGuid.GetGuid(false), xml.DocumentElement.OuterXml, null, null);
            }
          }
        }
      }

      // Requests the first filter pass and shows the initial summary before live engine events
      // start arriving.
      SearchItems();
      SetSummaryText(enumLangItem.SummaryInitial);

      m_ScanEngine.OnNodeAdded += ScanEngine_OnNodeAdded;
      m_ScanEngine.OnNodeRemoved += ScanEngine_OnNodeRemoved;
      m_ScanEngine.OnScanNodeStart += ScanEngine_OnScanNodeStart;
    }

    #endregion

    #region dispose

    /// <summary>
    /// Releases in order: search helper, save copy, UI kernel events, the restored parameter, scan
    /// engine, then node items. Fields are nulled even when disposing is false.
    /// </summary>
    protected override bool Dispose(bool disposing)
    {
      if (disposing)
      {
        if (m_SearchHelper != null)
        {
          m_SearchHelper.Dispose();
        }

        if (m_Addin != null)
        {
          IQuaneVelUIKernel interfaceUIKernel = m_Addin.UIKernel;
          // Reads UIKernel.QuaneVelKernel without a null check on UIKernel, unlike the check that
          // follows.
          IQuaneVelAction interfaceAction = m_Addin.UIKernel.QuaneVelKernel as IQuaneVelAction;
          if (interfaceAction != null)
          {
            interfaceAction.BeginKillSaveCopy(clsGuid.GetGuid(false), "", null, null);
          }

          if (interfaceUIKernel != null)
          {
            // Removing a newly built delegate works because delegates compare equal when target
            // and method match.
            interfaceUIKernel.ShowWindowValidEvent -= new EventHandler<QuaneVelEventShowWindowValidArgs>(UI_ShowWindowValidEvent);
            interfaceUIKernel.ShowModalWindowValidEvent -= new EventHandler<QuaneVelEventShowWindowValidArgs>(UI_ShowWindowValidEvent);
            interfaceUIKernel.ShowMessageBoxValidEvent -= new EventHandler<QuaneVelEventShowMessageBoxValidArgs>(UI_ShowMessageBoxValidEvent);
          }

          // Restores the device-error dialog parameter only if this instance switched it off and
          // it still reads "0".
          if (m_ShowDialogOnDeviceErrorActive)
          {
            IQuaneVelProgramParameter interfaceProgramParameter = m_Addin.UIKernel as IQuaneVelProgramParameter;
            if (interfaceProgramParameter != null)
            {
              clsXml xml = new clsXml();
              string parameterxml = interfaceProgramParameter.Parameter;
              xml.XmlStream = parameterxml;
              var parameters = xml.GetFirstElement("x:QuaneVel/x:Parameters/x:ShowDialogOnDeviceError");
              if (parameters != null)
              {
                if (parameters.HasAttribute("showDialogOnDeviceError"))
                {
                  if (parameters.Attributes["showDialogOnDeviceError"].Value.Trim() == "0")
                  {
                    parameters.Attributes["showDialogOnDeviceError"].Value = "1";
                    interfaceProgramParameter.BeginSetParameter(clsGuid.GetGuid(false), xml.DocumentElement.OuterXml, null, null);
                  }
                }
              }
            }
          }
        }

        // Unsubscribes before disposing, so that the engine stops calling into this instance.
        if (m_ScanEngine != null)
        {
          m_ScanEngine.OnNodeAdded -= ScanEngine_OnNodeAdded;
          m_ScanEngine.OnNodeRemoved -= ScanEngine_OnNodeRemoved;
          m_ScanEngine.OnScanNodeStart -= ScanEngine_OnScanNodeStart;
          m_ScanEngine.Dispose();
        }

        // Detaches and disposes every item under the list lock, then empties both lists.
        lock (m_NodeListAll)
        {
          foreach (clsVMNodeItem nodeitem in m_NodeListAll)
          {
            nodeitem.CheckedChanged -= m_NodeCheckChangedDlgt;
            nodeitem.Dispose();
          }
          m_NodeListAll.Clear();
          m_NodeList.Clear();
        }
      }

      m_SelectedItem = null;
      m_SearchHelper = null;
      m_ScanEngine = null;
      m_Addin = null;

      return base.Dispose(disposing);
    }

    #endregion

    #region public events

    /// <summary>
    /// Raised after a scan step moves the selection, so that the view can bring the item into
    /// sight.
    /// </summary>
    public event EventHandler UpdateSelectedItem;

    protected void OnUpdateSelectedItem()
    {
      if (UpdateSelectedItem != null)
      {
        UpdateSelectedItem(this, new EventArgs());
      }
    }

    /// <summary>
    /// Raised on every assignment to IsScanActive, whether or not the value changed.
    /// </summary>
    public event EventHandler ScanActiveChanged;

    protected void OnScanActiveChanged()
    {
      if (ScanActiveChanged != null)
      {
        ScanActiveChanged(this, new EventArgs());
      }
    }

    #endregion

    #region public properties

    public string ShowDetailsCaption
    {
      get => m_ShowDetailsCaption;
    }

    public clsPWAddin Addin
    {
      get
      {
        return m_Addin;
      }
    }


    public string AdditionalInfo
    {
      get => m_AdditionalInfo;
      private set
      {
        if (m_AdditionalInfo != value)
        {
          m_AdditionalInfo = value;
          OnPropertyChanged(value: "AdditionalInfo");
        }
      }
    }

    public ICommand CommandActionMenu { get; private set; }

    public ICommand CommandColumnPopup
    {
      get => m_CommandColumnPopup;
    }

    public ICommand CommandVerifyNetwork { get; private set; }

    public ICommand CommandScanLiveList { get; private set; }

    public ICommand CommandShowDetails { get; private set; }

    public ICommand CommandStopScan
    {
      get => m_CommandStopScan;
    }

    /// <summary>
    /// True while either scan kind runs.
    /// </summary>
    public bool IsScanActive
    {
      get =>
        IsTopologyLiveListScanActive || IsTopologyVerifyActive;

      // Assigning always notifies. True resets the three counters and shows the active summary.
      // False shows the finished summary and clears both scan flags; each flag setter calls back
      // here only when its flag actually changes, so the nested calls stop.
      set
      {
        int deviceerrorcount = 0;
        foreach (clsVMNodeItem node in m_NodeList)
        {
          if (node.ErrorLogList.Count > 0)
          {
            deviceerrorcount++;
          }
        }

        if (value)
        {
          m_DeviceAddCount = 0;
          m_DeviceScanCount = 0;
          m_DeviceErrorCount = 0;
          SetSummaryText(enumLangItem.SummaryScanActive);
        }
        else
        {
          SetSummaryText(enumLangItem.SummaryScanFinished);
          IsTopologyLiveListScanActive = false;
          IsTopologyVerifyActive = false;
        }
        OnPropertyChanged(value: "IsScanActive");
        OnScanActiveChanged();
      }
    }

    /// <summary>
    /// On change, the new value is pushed to every item from a copy taken under the lock, so that
    /// the items are not iterated while the lock is held.
    /// </summary>
    public bool IsSorted
    {
      get => m_IsSorted;
      set
      {
        if (m_IsSorted != value)
        {
          m_IsSorted = value;
          OnPropertyChanged(value: "IsSorted");

          List<clsVMNodeItem> nodelist;
          lock (m_NodeListAll)
          {
            nodelist = new List<clsVMNodeItem>(m_NodeListAll);
          }
          foreach (clsVMNodeItem node in nodelist)
          {
            node.IsSorted = value;
          }
        }
      }
    }

    /// <summary>
    /// A change here also sets IsScanActive to the same value, which for true resets the counters.
    /// </summary>
    public bool IsTopologyLiveListScanActive
    {
      get =>
        m_IsTopologyLiveListScanActive;

      set
      {
        if (m_IsTopologyLiveListScanActive != value)
        {
          m_IsTopologyLiveListScanActive = value;
          IsScanActive = value;
          OnPropertyChanged(value: "IsTopologyLiveListScanActive");
        }
      }
    }

    /// <summary>
    /// Same coupling to IsScanActive as the live-list flag.
    /// </summary>
    public bool IsTopologyVerifyActive
    {
      get => m_IsTopologyVerifyActive;

      set
      {
        if (m_IsTopologyVerifyActive != value)
        {
          m_IsTopologyVerifyActive = value;
          IsScanActive = value;
          OnPropertyChanged(value: "IsTopologyVerifyActive");
        }
      }
    }

    public ObservableCollection<clsVMNodeItem> NodeList
    {
      get => m_NodeList;
    }

    /// <summary>
    /// ProgressVisible is notified only when the bar crosses zero. For example, 0→1 and 100→0
    /// notify it, while 1→33 does not, because neither value is at or below zero.
    /// </summary>
    public float Progress
    {
      get => m_Progress;

      set
      {
        if (m_Progress != value)
        {
          bool progressvisible = false;
          if ((m_Progress <= 0) || (value <= 0))
          {
            progressvisible = true;
          }

          m_Progress = value;
          OnPropertyChanged("Progress");

          if (progressvisible)
          {
            m_ProgressOld = m_Progress;
            OnPropertyChanged("ProgressVisible");
          }
          else
          {
            // Outside the crossing case, m_ProgressOld follows only in steps of more than 5; for
            // example, from an old value of 11 it stays at 11 for 15 and moves to 17.
            if (m_Progress > (m_ProgressOld + 5))
            {
              m_ProgressOld = m_Progress;
            }
          }
        }
      }
    }

    public bool ProgressVisible
    {
      get =>
        m_Progress > 0;
    }

    /// <summary>
    /// On change, every visible item's IsSelected is set, so that only the chosen item reads true;
    /// items that are not visible keep their flag.
    /// </summary>
    public clsVMNodeItem SelectedItem
    {
      get => m_SelectedItem;

      set
      {
        if (m_SelectedItem != value)
        {
          m_SelectedItem = value;
          lock (m_NodeList)
          {
            foreach (clsVMNodeItem item in m_NodeList)
            {
              item.IsSelected = item == m_SelectedItem;
            }
          }
          OnPropertyChanged(value: "SelectedItem");
        }
      }
    }

    /// <summary>
    /// Fills the current summary text with the scan, error and add counts, in that order.
    /// </summary>
    public string SummaryText
    {
      get => GetString(
          m_Summary,
          m_DeviceScanCount.ToString(),
          m_DeviceErrorCount.ToString(),
          m_DeviceAddCount.ToString()
        );
    }

    #endregion

    #region public methods

    public void SetDataGrid(EnhancedDataGrid datagrid)
    {
      m_DataGrid = datagrid;
    }
    /// <summary>
    /// Clears the scan state first, which updates the summary, and then asks the running topology
    /// engine to stop; it does nothing when no scan is active.
    /// </summary>
    public void StopScan()
    {
      try
      {
        PWDebug.TraceIn();
        if (IsScanActive)
        {
          IsScanActive = false;
          if (m_TopologyScanEngine != null)
          {
            m_TopologyScanEngine.StopScan();
          }
        }
        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    #endregion

    #region protected methods

    #region translations

    /// <summary>
    /// Refreshes the details caption from the language section, with the English default as
    /// fallback.
    /// </summary>
    public override void SetLanguage(Language language)
    {
      base.SetLanguage(language);

      m_ShowDetailsCaption = language.GetString(CLNGSECTION, "ShowDetailsCaption", CDEF_SHOWDETAILSCAPTION);
    }

    /// <summary>
    /// Looks up a language item by its enum name, using its description as default text, with the
    /// fill values inserted.
    /// </summary>
    internal string GetString(enumLangItem item, params string[] filllist) =>
        m_Addin.GetString(item.ToString(), item.GetDescription(), filllist);

    #endregion

    #endregion

    #region private methods

    /// <summary>
    /// Depth-first: expands the item and every descendant.
    /// </summary>
    private void ExpandNodeItem(clsVMNodeItem item)
    {
      item.IsExpanded = true;
      foreach (clsVMNodeItem child in item.ChildList)
      {
        ExpandNodeItem(child);
      }
    }

    /// <summary>
    /// Collects checked items from the full list, so that items hidden by a filter still count. A
    /// checked connection is skipped when it has more than one child and its first child is an
    /// action gateway. An empty result shows a warning, and the caller still receives the empty
    /// list.
    /// </summary>
    private List<clsVMNodeItem> GetCurrentlySelectedDeviceNodes()
    {
      var devicenodelist = new List<clsVMNodeItem>();
      lock (m_NodeListAll)
      {
        foreach (clsVMNodeItem item in m_NodeListAll)
        {
          if (item.IsChecked)
          {
            bool deviceselected = true;
            if (item.TopologyNode.NodeType == enumTopologyNodeType.Connection && item.ChildList.Count > 1 && item.ChildList[0].TopologyNode.NodeType == enumTopologyNodeType.DtmActionGateway)
            {
              deviceselected = false;
            }

            if (deviceselected)
            {
              devicenodelist.Add(item);
            }
          }
        }
      }

      if (devicenodelist.Count == 0)
      {
        AsyncActionHelper.ShowMessageBox(
          m_Addin.UIKernel,
          m_Addin,
          GetString(enumLangItem.MessageBoxTextNoDeviceSelected),
          GetString(enumLangItem.MessageBoxTitleNoDeviceSelected),
          QuaneVelEnumMessageTypes.Warning
        );
      }

      return devicenodelist;
    }

    /// <summary>
    /// Linear search for the first item with this system tag; a null or empty tag returns null
    /// without searching.
    /// </summary>
    private clsVMNodeItem GetNode(string systemtag)
    {
      clsVMNodeItem node = null;
      if (!string.IsNullOrEmpty(systemtag))
      {
        lock (m_NodeListAll)
        {
          foreach (clsVMNodeItem node2 in m_NodeListAll)
          {
            if (node2.Systemtag == systemtag)
            {
              node = node2;
              break;
            }
          }
        }
      }

      return node;
    }

    /// <summary>
    /// Removes the item from both lists under one lock. Only if it was in the full list is it
    /// unhooked, the checked count recomputed and the item detached from its parent, which is
    /// looked up by system tag. The info text is refreshed in every case.
    /// </summary>
    private void RemoveNode(clsVMNodeItem nod)
    {
      bool removed = false;
      lock (m_NodeListAll)
      {
        if (m_NodeListAll.Contains(nod))
        {
          m_NodeListAll.Remove(nod);
          removed = true;
        }
        if (m_NodeList.Contains(nod))
        {
          m_NodeList.Remove(nod);
        }
      }

      if (removed)
      {
        nod.CheckedChanged -= m_NodeCheckChangedDlgt;
        UpdateCheckedText();

        //remove child from parent
        clsVMNodeItem parent;
        if (nod.TopologyNode != null)
        {
          parent = GetNode(nod.TopologyNode.ParentSystemTag);
          if (parent != null)
          {
            parent.RemoveChild(nod);
          }
        }
      }

      UpdateAdditionalInfoText();
    }

    /// <summary>
    /// Clears every filter kind: value choices, match lists, column texts and the global text.
    /// Passing false leaves running the next filter pass to the caller.
    /// </summary>
    private void ResetSearch(bool startnewsearch = true)
    {
      foreach (var columnFilters in m_ColumnFilterItemList)
      {
        foreach (var filterEntry in columnFilters.Value)
        {
          filterEntry.Value.UseAsFilter = false;
        }
      }

      m_ColumnFilterItemMatchList.Clear();
      m_ColumnSearchTextList.Clear();
      SearchText = "";

      if (startnewsearch)
      {
        SearchItems();
      }
    }

    #region private methods devices

    /// <summary>
    /// Without filters the text is "nothing found" only when there are no nodes at all, otherwise
    /// the visible count. With filters it is visible of total count plus the filter description.
    /// The checked part is appended after " / ".
    /// </summary>
    private void UpdateAdditionalInfoText()
    {
      string additionalInfo = "";
      if (m_AdditionalInfoSearchText == "")
      {
        if (m_NodeListAll.Count == 0)
        {
          additionalInfo = GetString(enumLangItem.SearchNothingFound);
        }
        else
        {
          additionalInfo = GetString(enumLangItem.SearchItemsFound, m_NodeList.Count.ToString());
        }
      }
      else
      {
        additionalInfo = GetString(
          enumLangItem.SearchSummary,
          m_NodeList.Count.ToString(),
          m_NodeListAll.Count.ToString(),
          m_AdditionalInfoSearchText
        );
      }

      if (m_AdditionalInfoCheckedText != "")
      {
        if (additionalInfo != "")
        {
          additionalInfo += " / ";
        }
        additionalInfo += m_AdditionalInfoCheckedText;
      }

      AdditionalInfo = additionalInfo;
    }

    /// <summary>
    /// Counts checked items across the full list, including hidden ones; zero clears the checked
    /// part.
    /// </summary>
    private void UpdateCheckedText()
    {
      int checkedcount = 0;
      lock (m_NodeListAll)
      {
        foreach (clsVMNodeItem item in m_NodeListAll)
        {
          if (item.IsChecked)
          {
            checkedcount++;
          }
        }
      }

      if (checkedcount > 0)
      {
        m_AdditionalInfoCheckedText = GetString(enumLangItem.SummarySelectedForScan, checkedcount.ToString());
      }
      else
      {
        m_AdditionalInfoCheckedText = "";
      }

      UpdateAdditionalInfoText();
    }

    /// <summary>
    /// Recomputes the error count from scratch as the number of items with at least one error log
    /// entry, then notifies SummaryText.
    /// </summary>
    private void UpdateErrorCount()
    {
      m_DeviceErrorCount = 0;
      lock (m_NodeListAll)
      {
        foreach (clsVMNodeItem item in m_NodeListAll)
        {
          if (item.ErrorLogList.Count > 0)
          {
            m_DeviceErrorCount++;
          }
        }
      }
      OnPropertyChanged(value: "SummaryText");
    }

    /// <summary>
    /// The chosen item is only stored here; SummaryText fills in the counters each time it is read.
    /// </summary>
    private void SetSummaryText(enumLangItem summary)
    {
      m_Summary = summary;
      OnPropertyChanged(value: "SummaryText");
    }

    #endregion

    #region private methods search

    /// <summary>
    /// Builds the filter choices of a column once and caches them, even when empty. Column kinds
    /// other than Visible and State get an empty list, which makes the popup offer a text filter
    /// instead. A SortedList keyed by the language item name orders the menu by those key strings.
    /// </summary>
    private SortedList<string, clsColumnFilterItem> GetFilterList(enumNodeColumn columnindex)
    {
      SortedList<string, clsColumnFilterItem> filterlist = null;
      if (m_ColumnFilterItemList.ContainsKey(columnindex))
      {
        filterlist = m_ColumnFilterItemList[columnindex];
      }
      else
      {
        filterlist = new SortedList<string, clsColumnFilterItem>();
        switch (columnindex)
        {
          // Four fixed choices carrying the values 1, 0, -1 and -2, which MatchColumn compares
          // against each item.
          case enumNodeColumn.Visible:
            {
              filterlist.Add(
                enumLangItem.ScanSelected.ToString(),
                new clsColumnFilterItem(
                  GetString(enumLangItem.ScanSelected),
                  1,
                  "",
                  null
                )
              );
              filterlist.Add(
                enumLangItem.ScanNotSelected.ToString(),
                new clsColumnFilterItem(
                  GetString(enumLangItem.ScanNotSelected),
                  0,
                  "",
                  null
                )
              );
              filterlist.Add(
                enumLangItem.ScanNotScannable.ToString(),
                new clsColumnFilterItem(
                  GetString(enumLangItem.ScanNotScannable),
                  -1,
                  "",
                  null
                )
              );
              filterlist.Add(
                enumLangItem.ScanScannable.ToString(),
                new clsColumnFilterItem(
                  GetString(enumLangItem.ScanScannable),
                  -2,
                  "",
                  null
                )
              );
              break;
            }

          // One choice per node state except ScanActive, each with an image named after its state.
          case enumNodeColumn.State:
            {
              foreach (enumNodeState state in Enum.GetValues(typeof(enumNodeState)))
              {
                if (state != enumNodeState.ScanActive)
                {
                  // The language item is found by name as "NodeState" plus the state name, falling
                  // back to NodeStateScanActive if no such item exists.
                  enumLangItem langitem = ToolFunctions.ParseEnum("NodeState" + state.ToString(), enumLangItem.NodeStateScanActive);
                  filterlist.Add(
                    langitem.ToString(),
                    new clsColumnFilterItem(
                      GetString(langitem),
                      state,
                      "ImageNodeState" + state.ToString(),
                      null
                    )
                  );
                }
              }
              break;
            }
        }

        m_ColumnFilterItemList[columnindex] = filterlist;
      }

      return filterlist;
    }

    /// <summary>
    /// Replaces the bound collection's contents in the given order; it runs on the GUI thread,
    /// because the filter pass posts it there.
    /// </summary>
    private void RefreshList(List<clsVMNodeItem> list)
    {
      lock (m_NodeList)
      {
        m_NodeList.Clear();
        foreach (clsVMNodeItem item in list)
        {
          m_NodeList.Add(item);
        }
      }

      UpdateAdditionalInfoText();
    }

    /// <summary>
    /// Builds the header popup for one column: reset, the sort entries when the column is sortable,
    /// the select entries for the Visible column, then either one toggle per filter choice or a
    /// text-filter entry.
    /// </summary>
    private void ShowColumnPopup(UIElement element, EnhancedDataGrid grid, DataGridColumnHeader header, enumNodeColumn columnindex)
    {
      var popup = new ContextMenu();

      Action<clsAction> dlg = null;
      var filterlist = GetFilterList(columnindex);

      // Clears the chosen flags of this column. When a value filter exists, only that is removed;
      // the column's text filter is removed only when no value filter exists.
      dlg = (action) =>
      {
        if (m_ColumnFilterItemList.ContainsKey(columnindex))
        {
          foreach (var item in m_ColumnFilterItemList[columnindex])
          {
            item.Value.UseAsFilter = false;
          }
        }

        if (m_ColumnFilterItemMatchList.ContainsKey(columnindex))
        {
          m_ColumnFilterItemMatchList.Remove(columnindex);
        }
        else if (m_ColumnSearchTextList.ContainsKey(columnindex))
        {
          m_ColumnSearchTextList.Remove(columnindex);
        }
        SearchItems();
      };
      popup.Items.Add(new clsAction(GetString(enumLangItem.ColumnPopupResetFilter), dlg).GetMenuItem());

      if (header.Column.CanUserSort)
      {
        if (popup.Items.Count > 0)
        {
          popup.Items.Add(new Separator());
        }

        // Clears the value filters of all columns and the global text, but not the column texts,
        // runs a filter pass and resets the grid's sort.
        dlg = (action) =>
        {
          foreach (var columnFilters in m_ColumnFilterItemList)
          {
            foreach (var filterEntry in columnFilters.Value)
            {
              filterEntry.Value.UseAsFilter = false;
            }
          }

          m_ColumnFilterItemMatchList.Clear();

          SearchText = "";
          SearchItems();

          grid.ResetSort();
          IsSorted = false;
        };
        popup.Items.Add(new clsAction(GetString(enumLangItem.ColumnPopupProjectViewNoSort), dlg).GetMenuItem());

        // Finds the grid column whose name equals this column's enum name; if none matches,
        // nothing is sorted.
        dlg = (action) =>
        {
          string columnname = columnindex.ToString();
          DataGridColumn column = grid.GetColumn(columnname);
          if (column != null)
          {
            grid.SetSort(column, System.ComponentModel.ListSortDirection.Ascending);
          }
        };
        popup.Items.Add(new clsAction(GetString(enumLangItem.ColumnPopupAscending), dlg).GetMenuItem());

        dlg = (action) =>
        {
          string columnname = columnindex.ToString();
          DataGridColumn column = grid.GetColumn(columnname);
          if (column != null)
          {
            grid.SetSort(column, System.ComponentModel.ListSortDirection.Descending);
          }
        };
        popup.Items.Add(new clsAction(GetString(enumLangItem.ColumnPopupDescending), dlg).GetMenuItem());
      }

      if (columnindex == enumNodeColumn.Visible)
      {
        if (popup.Items.Count > 0)
        {
          popup.Items.Add(new Separator());
        }

        // Checks each visible scannable item unless some visible scannable item has it as parent
        // device, so that only the lowest scannable level is checked. For example, with gateway G
        // and device D both scannable and D's parent device G, only D is checked.
        dlg = (action) =>
        {
          foreach (clsVMNodeItem node in m_NodeList)
          {
            bool scannode = node.IsScanable;
            if (scannode)
            {
              //do not check device nodes without child
              foreach (clsVMNodeItem node2 in m_NodeList)
              {
                if (node2.TopologyNode.ParentDevice != null)
                {
                  if (node2.TopologyNode.ParentDevice.SystemTag == node.TopologyNode.SystemTag)
                  {
                    if (node2.IsScanable)
                    {
                      scannode = false;
                    }
                  }
                }
              }
            }

            if (scannode)
            {
              node.IsChecked = true;
            }
          }
        };
        popup.Items.Add(new clsAction(GetString(enumLangItem.ColumnPopupSelectAll), dlg).GetMenuItem());

        // Unchecks only the visible items; items hidden by a filter keep their state.
        dlg = (action) =>
        {
          foreach (clsVMNodeItem node in m_NodeList)
          {
            node.IsChecked = false;
          }
        };
        popup.Items.Add(new clsAction(GetString(enumLangItem.ColumnPopupUnselectAll), dlg).GetMenuItem());
      }

      popup.Items.Add(new Separator());
      if (filterlist != null && filterlist.Count > 0)
      {
        foreach (var pair in filterlist)
        {
          // Each toggle flips its own choice, rebuilds the column's match list from all chosen
          // items and drops the key when none is left. Each loop iteration captures its own pair.
          dlg = (action) =>
          {
            pair.Value.UseAsFilter = !pair.Value.UseAsFilter;

            var filterlist2 = new List<clsColumnFilterItem>();
            foreach (var pair2 in filterlist)
            {
              if (pair2.Value.UseAsFilter)
              {
                filterlist2.Add(pair2.Value);
              }
            }
            if (filterlist2.Count > 0)
            {
              m_ColumnFilterItemMatchList[columnindex] = filterlist2;
            }
            else
            {
              if (m_ColumnFilterItemMatchList.ContainsKey(columnindex))
              {
                m_ColumnFilterItemMatchList.Remove(columnindex);
              }
            }

            SearchItems();
          };
          clsColumnFilterItem item = pair.Value;
          // The menu tick mirrors the flag at the time the popup is built.
          var popupitem = new clsAction(item.Value, item.Value, item.ImageName, dlg).GetMenuItem();
          popupitem.IsChecked = pair.Value.UseAsFilter;
          popup.Items.Add(popupitem);
        }
      }
      else
      {
        // Opens a text dialog pre-filled with the column's current text. On confirm, a non-empty
        // text is stored and an empty one removes the filter; cancelling changes nothing.
        dlg = (action) =>
        {
          string searchtext = "";
          if (m_ColumnSearchTextList.ContainsKey(columnindex))
          {
            searchtext = m_ColumnSearchTextList[columnindex];
          }
          if (wndGetSearchText.FactoryShowDialog(
            Window.GetWindow(element),
            GetString(ToolFunctions.ParseEnum("Column" + columnindex.ToString(), enumLangItem.ColumnAddress)),
            ref searchtext)
          )
          {
            // The dialog title comes from the item named "Column" plus the column name, falling
            // back to ColumnAddress.
            if (searchtext != "")
            {
              m_ColumnSearchTextList[columnindex] = searchtext;
            }
            else
            {
              if (m_ColumnSearchTextList.ContainsKey(columnindex))
              {
                m_ColumnSearchTextList.Remove(columnindex);
              }
            }
            SearchItems();
          }
        };
        popup.Items.Add(new clsAction(GetString(enumLangItem.ColumnPopupSetSearchFilter), dlg).GetMenuItem());
      }

      popup.PlacementTarget = element;
      popup.IsOpen = true;
    }

    #endregion

    #region private command actions

    /// <summary>
    /// Shows a one-entry popup at the clicked element; a parameter that is not a UIElement shows
    /// nothing.
    /// </summary>
    private void CommandActionMenu_Action(object parameter)
    {
      try
      {
        PWDebug.TraceIn();

        var origin = parameter as UIElement;
        if (origin != null)
        {
          var popup = new ContextMenu();

          Action<clsAction> dlg = null;
          dlg = (action) =>
          {
            AsyncActionHelper.ShowModalWindow(
              m_Addin.UIKernel,
              m_Addin,
              QuaneVelEnumUserinterfaceType.PWTopologyScan_SettingsWindow
            );
            // After the settings window call returns, copies the add-in's current master
            // configuration onto every node, hidden ones included.
            foreach (clsVMNodeItem item in m_NodeListAll)
            {
              item.TopologyNode.MasterConfiguration = m_Addin.MasterConfiguration;
            }
          };
          popup.Items.Add(new clsAction(m_Addin.LanguageWpf.GetString(CLNGSECTION, "btOptions", "Options"), dlg).GetMenuItem());

          popup.PlacementTarget = origin;
          popup.IsOpen = true;
        }

        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    /// <summary>
    /// Finds the header and then the grid by walking up the visual tree from the clicked element.
    /// </summary>
    private void CommandCommandColumnPopup_Action(object parameter)
    {
      try
      {
        PWDebug.TraceIn();
        DependencyObject dependencyobject = (DependencyObject)parameter;
        var elem = parameter as UIElement;
        for (; dependencyobject != null && !(dependencyobject is DataGridColumnHeader); dependencyobject = VisualTreeHelper.GetParent(dependencyobject)) ;
        DataGridColumnHeader header = dependencyobject as DataGridColumnHeader;
        for (; dependencyobject != null && !(dependencyobject is EnhancedDataGrid); dependencyobject = VisualTreeHelper.GetParent(dependencyobject)) ;
        EnhancedDataGrid grid = dependencyobject as EnhancedDataGrid;

        if (grid != null)
        {
          // The column's name must parse, case-sensitively, to an enumNodeColumn value; other
          // names only get a warning.
          string colindexname = DataGridUtil.GetName(header.Column);
          if (!Enum.TryParse(colindexname, false, out enumNodeColumn columnindex))
          {
            AsyncActionHelper.ShowMessageBox(m_Addin.UIKernel, m_Addin, "FUNCTION NOT IMPLEMENTED YET! (COLUMN: " + colindexname + ")", "PWTopologyScan", QuaneVelEnumMessageTypes.Warning);
          }
          else
          {
            ShowColumnPopup(elem, grid, header, columnindex);
          }
        }

        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    /// <summary>
    /// Does nothing while a scan runs. Setting the flag resets the counters before the device list
    /// is collected. With no devices the flag is cleared again, so the scan state is never left set
    /// without an engine.
    /// </summary>
    private void CommandVerifyNetwork_Action()
    {
      try
      {
        PWDebug.TraceIn();

        if (!IsScanActive)
        {
          SetSummaryText(enumLangItem.SummaryScanActive);
          IsTopologyVerifyActive = true;
          try
          {
            List<clsVMNodeItem> currentlyselecteddevicenodes = GetCurrentlySelectedDeviceNodes();
            if (currentlyselecteddevicenodes.Count > 0)
            {
              // Filters are cleared before the scan starts, so that nodes added during the scan
              // are visible.
              ResetSearch();
              m_TopologyScanEngine = new clsTopologyScanEngine(this, m_ScanEngine, currentlyselecteddevicenodes, TopologyScanEngine_ScanFinished, enumScanMode.VerifyNetwork);
            }
            else
            {
              IsTopologyVerifyActive = false;
            }
          }
          catch (Exception exception)
          {
            // On failure the engine reference and flag are cleared before the exception is passed
            // on to the outer handler, which shows it.
            m_TopologyScanEngine = null;
            IsTopologyVerifyActive = false;
            throw exception;
          }
        }

        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    /// <summary>
    /// Same flow as the verify command, creating the engine in LiveList mode.
    /// </summary>
    private void CommandScanLivelist_Action()
    {
      try
      {
        PWDebug.TraceIn();

        if (!IsScanActive)
        {
          SetSummaryText(enumLangItem.SummaryScanActive);
          IsTopologyVerifyActive = true;
          try
          {
            List<clsVMNodeItem> currentlyselecteddevicenodes = GetCurrentlySelectedDeviceNodes();
            if (currentlyselecteddevicenodes.Count > 0)
            {
              ResetSearch();
              m_TopologyScanEngine = new clsTopologyScanEngine(this, m_ScanEngine, currentlyselecteddevicenodes, TopologyScanEngine_ScanFinished, enumScanMode.LiveList);
            }
            else
            {
              IsTopologyVerifyActive = false;
            }
          }
          catch (Exception exception)
          {
            m_TopologyScanEngine = null;
            IsTopologyVerifyActive = false;
            throw exception;
          }
        }

        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    /// <summary>
    /// Needs both a selected item and a selected error log entry on it; the dialog owner is the
    /// window of the clicked element, or none.
    /// </summary>
    private void CommandShowDetails_Action(object parameter)
    {
      try
      {
        PWDebug.TraceIn();

        clsVMNodeItem nodeitem = SelectedItem;
        if (nodeitem != null)
        {
          clsErrorLogEntry errorlog = nodeitem.SelectedErrorLogItem;
          if (errorlog != null)
          {
            Window window = null;
            var origin = parameter as UIElement;
            if (origin != null)
            {
              window = Window.GetWindow(origin);
            }

            wndLogDetails.FactoryShowDialog(
              m_Addin.UIKernel,
              window,
              new clsLogListItem(
                errorlog.ErrorLogClass.ToString(),
                errorlog.ErrorText,
                errorlog.TimeStamp
              )
            );
          }
        }

        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    /// <summary>
    /// Clears only the global search text and requests a new filter pass.
    /// </summary>
    private void CommandSearchReset_Action()
    {
      try
      {
        PWDebug.TraceIn();

        SearchText = "";
        SearchItems();

        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    /// <summary>
    /// Requests a filter pass with the current filters.
    /// </summary>
    private void CommandSearchStart_Action()
    {
      try
      {
        PWDebug.TraceIn();

        SearchItems();

        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    private void CommandStopScan_Action()
    {
      try
      {
        PWDebug.TraceIn();

        StopScan();

        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    #endregion

    #region private events

    /// <summary>
    /// Any check change on an item recomputes the checked part of the info text.
    /// </summary>
    private void NodeItem_CheckedChanged(object source, EventArgs e)
    {
      UpdateCheckedText();
    }

    /// <summary>
    /// Calls from other threads are re-posted to the GUI thread through the stored delegate. On the
    /// GUI thread, the new item is inserted into the full list and a filter pass is requested.
    /// </summary>
    private void ScanEngine_OnNodeAdded(object source, clsTopologyNode node)
    {
      try
      {
        PWDebug.TraceIn();
        if (!IsDisposed)
        {
          if (m_Addin != null)
          {
            if (m_Addin.UIKernel.GUIThreadInvoker.InvokeRequired)
            {
              m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(m_ScanEngineNodeAddedDlgt, source, node);
            }
            else
            {
              int i = 0;
              int nodelevel = 0;
              // Gateway and project nodes are not counted as added devices.
              if (node.NodeType != enumTopologyNodeType.DtmActionGateway && node.NodeType != enumTopologyNodeType.Project)
              {
                m_DeviceAddCount++;
              }
              UpdateErrorCount();
              lock (m_NodeListAll)
              {
                // Finds the index and Level of the item for the parent's project node; if none is
                // found, the index runs to the end and the item is appended.
                if (node.Parent != null && node.Parent.ProjectNode != null)
                {
                  while (i < m_NodeListAll.Count)
                  {
                    if (node.Parent.ProjectNode.Id == m_NodeListAll[i].Systemtag)
                    {
                      nodelevel = m_NodeListAll[i].Level;
                      break;
                    }
                    i++;
                  }
                }

                // Starting after the parent, skips entries deeper than the parent so that the item
                // lands at the end of the parent's subtree. For example, with levels [0, 1, 2, 1]
                // and the parent at index 1, the index stops at 3 and the item goes before the
                // second level-1 entry.
                if (i < m_NodeListAll.Count)
                {
                  i++;
                }
                while (i < m_NodeListAll.Count)
                {
                  if (nodelevel >= m_NodeListAll[i].Level)
                  {
                    break;
                  }
                  i++;
                }
                var nodeparrent = GetNode(node.ParentSystemTag);
                if (nodeparrent != null)
                {
                  nodeparrent.IsExpanded = true;
                }
                var nodeitem = new clsVMNodeItem(this, node, nodeparrent);
                nodeitem.CheckedChanged += m_NodeCheckChangedDlgt;
                // Gateways and connections found during a scan start checked, so that the running
                // scan includes them.
                if (node.NodeType == enumTopologyNodeType.DtmActionGateway || node.NodeType == enumTopologyNodeType.Connection)
                {
                  nodeitem.IsChecked = IsScanActive;
                }
                m_NodeListAll.Insert(i, nodeitem);
              }
              SearchItems();
            }
          }
        }
        PWDebug.TraceOut();
      }
      catch (Exception exception)
      {
        PWDebug.ShowException(exception);
      }
    }

    /// <summary>
    /// Re-posts itself to the GUI thread when needed, then removes the first item whose system tag
    /// matches.
    /// </summary>
    private void ScanEngine_OnNodeRemoved(object source, clsTopologyNode node)
    {
      if (!IsDisposed)
      {
        if (m_Addin != null)
        {
          if (m_Addin.UIKernel.GUIThreadInvoker.InvokeRequired)
          {
            m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<object, clsTopologyNode>(ScanEngine_OnNodeRemoved), source, node);
          }
          else
          {
            int i = 0;
            clsVMNodeItem nod = null;
            lock (m_NodeListAll)
            {
              while (i < m_NodeListAll.Count)
              {
                if (node.SystemTag == m_NodeListAll[i].Systemtag)
                {
                  nod = m_NodeListAll[i];
                  break;
                }
                i++;
              }
            }
            if (nod != null)
            {
              RemoveNode(m_NodeListAll[i]);
            }
          }
        }
      }
    }

    /// <summary>
    /// Moves the selection to the node being scanned and expands its parent and the node itself,
    /// then counts the scan and recounts errors.
    /// </summary>
    private void ScanEngine_OnScanNodeStart(object source, clsTopologyNode node)
    {
      clsVMNodeItem nodeitem = GetNode(node.SystemTag);
      if (nodeitem != null)
      {
        // Clearing first forces a change notification even when the same node is scanned again.
        if (SelectedItem == nodeitem)
        {
          SelectedItem = null;
        }
        SelectedItem = nodeitem;

        if ((nodeitem.Parent != null) && (!nodeitem.Parent.IsExpanded))
        {
          nodeitem.Parent.IsExpanded = true;
        }

        if ((nodeitem.IsExpandable) && (!nodeitem.IsExpanded))
        {
          nodeitem.IsExpanded = true;
        }

        OnUpdateSelectedItem();

        m_DeviceScanCount++;
        UpdateErrorCount();
      }
    }

    /// <summary>
    /// Completion callback of the topology engine: clears the scan state and shows any error
    /// message as a warning.
    /// </summary>
    private void TopologyScanEngine_ScanFinished(object source, Exception exception)
    {
      IsScanActive = false;
      if (exception != null)
      {
        AsyncActionHelper.ShowMessageBox(
          m_Addin.UIKernel,
          m_Addin,
          exception.Message,
          "PWTopologyScan",
          QuaneVelEnumMessageTypes.Warning
        );
      }
    }

    /// <summary>
    /// While this view exists, window requests whose source is an error user interface are
    /// cancelled.
    /// </summary>
    private void UI_ShowWindowValidEvent(object sender, QuaneVelEventShowWindowValidArgs e)
    {
      if (e.Source.ObjectTyp == QuaneVelEnumObjectTyp.ErrorUserinterface)
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Message box requests are handed to the scan engine.
    /// </summary>
    private void UI_ShowMessageBoxValidEvent(object sender, QuaneVelEventShowMessageBoxValidArgs e)
    {
      if (m_ScanEngine != null)
      {
        m_ScanEngine.AddMessageBox(e);
      }
    }

    #endregion

    #endregion

    #region ISearch

    bool IxmeLix.WPF.Interfaces.ISearch.IsResetAllButtonVisible
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Clears all filters without starting a filter pass.
    /// </summary>
    void IxmeLix.WPF.Interfaces.ISearch.ResetAllFilters()
    {
      ResetSearch(false);
    }

    /// <summary>
    /// Storing a helper triggers a filter pass at once; a null helper only clears the reference.
    /// </summary>
    void IxmeLix.WPF.Interfaces.ISearch.SetSearchHelper(IxmeLix.WPF.Classes.General.clsSearchHelper searchhelper)
    {
      m_SearchHelper = searchhelper;
      if (m_SearchHelper != null)
      {
        SearchItems();
      }
    }

    /// <summary>
    /// Filters a snapshot of the full list. An item stays visible only if it matches the global
    /// text in any column, every column text and every column value filter. When a background pass
    /// is cancelled, the previous list and description are kept.
    /// </summary>
    void IxmeLix.WPF.Interfaces.ISearch.SearchItems(bool backgroundsearch)
    {
      Progress = 1;

      bool aborted = false;
      // Progress starts at 1, so the loop maps onto 11 to 100. For example, with 4 items the
      // second step gives 11 + (2/4)·89 = 55 after truncation to an integer.
      int initprogr = ((int)Progress) + 10;
      float maxprogr = 100 - initprogr;
      int sprogr = 0;
      bool userdefinedsearch = false;

      List<clsVMNodeItem> searchlist = new List<clsVMNodeItem>();
      List<clsVMNodeItem> nodelist;
      lock (m_NodeListAll)
      {
        nodelist = new List<clsVMNodeItem>(m_NodeListAll);
      }

      foreach (clsVMNodeItem node in nodelist)
      {
        if (backgroundsearch)
        {
          aborted = m_SearchHelper.BackgroundSearchCancled;
          if (aborted)
          {
            break;
          }
        }

        sprogr++;
        int progr = initprogr + (int)(((float)sprogr / (float)nodelist.Count) * maxprogr);
        if (progr > Progress)
        {
          Progress = progr;
        }

        bool searchok = true;

        if (!string.IsNullOrEmpty(m_SearchText))
        {
          // A null column asks the item to match the text in any of its columns.
          searchok = node.MatchSearchText(null, m_SearchText);
        }

        if (searchok)
        {
          foreach (var item in m_ColumnSearchTextList)
          {
            searchok = node.MatchSearchText(item.Key, item.Value);
            if (!searchok)
            {
              break;
            }
          }
        }

        if (searchok)
        {
          foreach (var item in m_ColumnFilterItemMatchList)
          {
            searchok = node.MatchColumn(item.Key, item.Value);
            if (!searchok)
            {
              break;
            }
          }
        }

        if (searchok)
        {
          searchlist.Add(node);
        }
      }

      if (!aborted)
      {
        m_AdditionalInfoSearchText = "";
        if (nodelist.Count > 0)
        {
          // Builds the description from the global text, each value filter as "column <a, b>" and
          // each column text as "column <text>", joined with "; ". The first part gets a leading
          // space.
          if (!string.IsNullOrEmpty(m_SearchText) || m_ColumnFilterItemMatchList.Count > 0 || m_ColumnSearchTextList.Count > 0)
          {
            userdefinedsearch = true;
            if (!string.IsNullOrEmpty(m_SearchText))
            {
              m_AdditionalInfoSearchText += (m_AdditionalInfoSearchText != "" ? "; " : " ") + GetString(enumLangItem.SearchText, new string[] { m_SearchText });
            }

            foreach (var item in m_ColumnFilterItemMatchList)
            {
              string search = "";

              foreach (var filterItem in item.Value)
              {
                search += (search != "" ? ", " : "") + filterItem.Value;
              }

              if (search != "")
              {
                search = "<" + search + ">";
                search = item.Key.GetDescription() + " " + search;
                m_AdditionalInfoSearchText += (m_AdditionalInfoSearchText != "" ? "; " : " ") + search;
              }
            }

            foreach (var item in m_ColumnSearchTextList)
            {
              m_AdditionalInfoSearchText += (m_AdditionalInfoSearchText != "" ? "; " : " ") + item.Key.GetDescription() + " <" + item.Value + ">";
            }
          }
        }

        // Any active filter clears the selection and switches items to sorted display; no filter
        // restores tree order.
        if (userdefinedsearch)
        {
          SelectedItem = null;
        }

        IsSorted = userdefinedsearch;

        // Posted even when already on the GUI thread, so the visible list changes after this
        // method returns.
        m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<List<clsVMNodeItem>>(RefreshList), searchlist);
      }

      // 100 then 0 hides the bar, since each step away from or down to zero notifies
      // ProgressVisible.
      Progress = 100;
      Progress = 0;


      // For every enum column present in the grid, the header's filter button is shown only while
      // that column has chosen values or a non-empty text. This step also runs after a cancelled
      // pass.
      var grid = m_DataGrid;
      if (grid != null)
      {
        foreach (enumNodeColumn columnindex in Enum.GetValues(typeof(enumNodeColumn)))
        {
          DataGridColumn column = null;
          foreach (DataGridColumn column2 in grid.Columns)
          {
            if (DataGridUtil.GetName(column2) == columnindex.ToString())
            {
              column = column2;
              break;
            }
          }

          if (column != null)
          {
            bool searchactive = false;
            foreach (var item in m_ColumnFilterItemMatchList)
            {
              if (item.Key == columnindex)
              {
                if (item.Value.Count > 0)
                {
                  searchactive = true;
                  break;
                }
              }
            }
            if (!searchactive)
            {
              foreach (var item in m_ColumnSearchTextList)
              {
                if (item.Key == columnindex)
                {
                  if (!string.IsNullOrEmpty(item.Value))
                  {
                    searchactive = true;
                    break;
                  }
                }
              }
            }

            DataGridColumnHeader header = DataGridUtil.GetColumnHeaderFromColumn(grid, column);
            if (header != null)
            {
              var btn = DataGridUtil.FindChild<System.Windows.Controls.Button>(header, "btSearchFilter");
              if (btn != null)
              {
                btn.Visibility = searchactive ? Visibility.Visible : Visibility.Collapsed;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Asks the helper to run a filter pass; without a helper this does nothing.
    /// </summary>
    public void SearchItems()
    {
      if (m_SearchHelper != null)
      {
        m_SearchHelper.SearchItems();
      }
    }

    public event EventHandler SearchTextChanged;

    /// <summary>
    /// On change, notifies bindings and raises SearchTextChanged; the filter pass itself is not
    /// started here.
    /// </summary>
    public string SearchText
    {
      get => m_SearchText;
      set
      {
        if (m_SearchText != value)
        {
          m_SearchText = value;
          OnPropertyChanged(value: "SearchText");

          if (SearchTextChanged != null)
          {
            SearchTextChanged(this, new EventArgs());
          }
        }
      }
    }

    #endregion
  }
}
