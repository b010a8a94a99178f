using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using PWID.Enumerations;
using PWID.Interfaces;
using PWUpdateManager.Classes;
using IxmeLix5;

namespace PWUpdateManager
{
    partial class ctrlUpdateManager
    {
        // Connection to quanevelID - call the update functions.
        private IQuaneVelUpdateManager2 m_UpdateManager;

        #region Data
        /// <summary>
        /// Content the data from the update server.
        /// </summary>
        private List<clsUpdateItem> m_DataList;

        /// <summary>
        /// Cache with the buttons.
        /// </summary>
        private Dictionary<string, RepositoryItemButtonEdit> m_BtList;
        #endregion

        #region Private function

        /// <summary>
        /// Refresh the complete update grid.
        /// </summary>
        private void RefreshDataGrid()
        {
            // Load the data from the update manager.
            ReadOnlyCollection<IQuaneVelUpdatePackage>
                currentData = this.m_UpdateManager.UpdatePackageList;

            string lastUpdate = "-/-";

            // Without a value the field shows "-/-". Otherwise it shows the short date followed by
            // the long time in the current culture.
            if (this.m_UpdateManager.LastUpdate.HasValue)
            {
                lastUpdate =
                    this.m_UpdateManager.LastUpdate.Value.ToShortDateString() + " " +
                    this.m_UpdateManager.LastUpdate.Value.ToLongTimeString();
            }
            this.txtLastUpdate.Text = lastUpdate;

            // The data source is cleared before the list is replaced, so the grid never binds to a
            // list while it is rebuilt. RefreshRow and the progress handler index into this same
            // new list.
            this.gridData.DataSource = null;
            this.m_DataList =
                new List<clsUpdateItem>();

            foreach (IQuaneVelUpdatePackage item in currentData)
            {
                // Filter the filetype in the list.
                if (item.UpdateInfoType != QuaneVelEnumUpdateInfoType.ID_SYSTEM_FILE)
                {
                    this.m_DataList.Add(
                        new clsUpdateItem(item, base.SourceObject.UIKernel));
                }
            }

            // Set the dataset to the controls
            this.gridData.DataSource = this.m_DataList;
            this.btReloadList.Enabled = true;
        }

        /// <summary>
        /// One line in the data-grid was changed and should be visible in GUI.
        /// </summary>
        /// <param name="dataItem"></param>
        private void RefreshRow(clsUpdateItem dataItem)
        {
            for (int i = 0; i < this.m_DataList.Count; i++)
            {
                // Rows are matched by reference. An item that is no longer in the list, for
                // example after a reload, refreshes nothing.
                if (this.m_DataList[i] == dataItem)
                {
                    this.gridDataView.RefreshRow(
                        this.gridDataView.GetRowHandle(i));
                    break;
                }
            }
        }
        #endregion
    }
}
