/*
 * Keeps an observable list of history entries for one node in step with that node's diagnosis
 * history. The constructor copies the existing entries and subscribes to HistoryListAdded; the
 * handler appends new entries on the GUI thread, and Dispose unsubscribes. Only nodes implementing
 * IQuaneVelProjectNodeDiagnosis2 are copied or watched; for any other node the list stays empty.
 */
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.EventArgs;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;
using System;
using System.Collections.ObjectModel;

namespace PWDiagnosisDeviceStateManager.Classes.ViewModel
{
    internal class clsVMHistoryList : clsVMGridBase
    {
        /// <summary>
        /// Kept so Dispose can remove the same handler and so the handler can re-post itself to the
        /// GUI thread.
        /// </summary>
        EventHandler<QuaneVelEventProjectNodeArgs> m_HistoryListAddedEventCallback = null;

        public clsVMHistoryList(AddinBase addin, clsVMNodeItem nodeitem)
            :base()
        {
            IsSorted = true;
            Addin = addin;
            NodeItem = nodeitem;
            HistoryList = new ObservableCollection<clsVMHistoryItem>();
            var diagnodeext = nodeitem.ProjectNode as IQuaneVelProjectNodeDiagnosis2;
            if (diagnodeext != null)
            {
                foreach (var diagitem in diagnodeext.HistoryList)
                {
                    HistoryList.Add(new clsVMHistoryItem(diagitem));
                }
                m_HistoryListAddedEventCallback = new EventHandler<QuaneVelEventProjectNodeArgs>(ProjectNode_HistoryListAdded);
                diagnodeext.HistoryListAdded += m_HistoryListAddedEventCallback;
            }
        }

        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                var diagnodeext = NodeItem.ProjectNode as IQuaneVelProjectNodeDiagnosis2;
                if (diagnodeext != null)
                {
                    diagnodeext.HistoryListAdded -= m_HistoryListAddedEventCallback;
                }
            }
            return base.Dispose(disposing);
        }

        public AddinBase Addin
        {
            get;
            private set;
        }
        public clsVMNodeItem NodeItem
        {
            get;
            private set;
        }
        public ObservableCollection<clsVMHistoryItem> HistoryList
        {
            get;
            private set;
        }

        #region Data event handler
        void ProjectNode_HistoryListAdded(object sender, QuaneVelEventProjectNodeArgs e)
        {
            // Events may arrive off the GUI thread, so the same delegate is re-posted via
            // BeginInvoke and the collection bound to the UI is only changed on that thread.
            if (Addin.UIKernel.GUIThreadInvoker.InvokeRequired)
            {
                Addin.UIKernel.GUIThreadInvoker.BeginInvoke(m_HistoryListAddedEventCallback, sender, e);
            }
            else
            {
                var diagnode = NodeItem.ProjectNode as IQuaneVelProjectNodeDiagnosis2;
                if (diagnode != null)
                {
                    // Appends by index only the tail the collection lacks: with 3 items shown and
                    // 5 in the source, the items at index 3 and 4 are added. If the source holds
                    // fewer items than the collection, nothing is added or removed.
                    while (HistoryList.Count < diagnode.HistoryList.Count)
                    {
                        HistoryList.Add(new clsVMHistoryItem(diagnode.HistoryList[HistoryList.Count]));
                    }
                }
            }
        }
        #endregion
    }
}
