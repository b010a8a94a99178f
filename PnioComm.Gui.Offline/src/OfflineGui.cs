using System;
using System.Collections.Generic;
using System.Drawing;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using IxmeLix.GridControl.Classes;
using PnioComm.Shared;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBaseModule;

namespace PnioComm.Gui.Offline
{
    /// <summary>
    /// Offline screen of the PNIO communication DTM (the function manager's "OfflineGui"): the device
    /// DTMs configured below the DTM, one grid row each, bound to "TopologyManagement.ConfiguredDtms"
    /// through the <see cref="DtmListAdapter"/>. The station name and the IP address can be edited; an
    /// edited row is written back as modified, and rows that share a station name or address mark the
    /// list invalid.
    /// </summary>
    public partial class OfflineGui : BaseForm
    {
        private readonly DtmListAdapter dtmListAdapter;
        private readonly List<DtmData> dtmRows = new List<DtmData>();

        public OfflineGui()
        {
            this.InitializeComponent();
            GuiBaseControlPort.ForceRealReference();

            this.gridDtmList.Changed += this.gridDtmList_Changed;
            this.gridDtmList.RowStyle += this.gridDtmList_RowStyle;

            // the dtm list adapter glues the configured DTMs of the topology container to the grid
            this.dtmListAdapter = new DtmListAdapter();
            this.dtmListAdapter.DataPath = new DataPath("TopologyManagement.ConfiguredDtms");
            this.dtmListAdapter.DataPathValid = true;
            this.dtmListAdapter.ValueChanged += this.dtmListAdapter_ValueChanged;
            this.dtmListAdapter.GetWriteValue += this.dtmListAdapter_GetWriteValue;
            this.guiManager.RegisterManageableControl(this.dtmListAdapter);
        }

        protected override void OnResourceManagerProviderInitialization(object sender, EventArgs e)
        {
            base.OnResourceManagerProviderInitialization(sender, e);

            IResourceManager resourceManager = this.resourceManagerProvider.ResourceManager;

            this.AddColumn("STATUS", "", enumGridCellType.Picture, true, 32);
            this.AddColumn("DTMTAG", resourceManager.GetString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.ColumnDtmTag.Caption", "0d4f6a8e-5c8e-4f0b-9b53-6f1f2c1a0b01", "Tag", "na"), enumGridCellType.Text, true, 0);
            this.AddColumn("STATIONNAME", resourceManager.GetString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.ColumnNameOfStation.Caption", "0d4f6a8e-5c8e-4f0b-9b53-6f1f2c1a0b02", "Name of station", "na"), enumGridCellType.Text, false, 0);
            this.AddColumn("IPADDRESS", resourceManager.GetString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.ColumnIpAddress.Caption", "0d4f6a8e-5c8e-4f0b-9b53-6f1f2c1a0b03", "IP address", "na"), enumGridCellType.Text, false, 0);
            this.AddColumn("DEVICETYPE", resourceManager.GetString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.ColumnDeviceType.Caption", "0d4f6a8e-5c8e-4f0b-9b53-6f1f2c1a0b04", "Device type", "na"), enumGridCellType.Text, true, 0);
            this.AddColumn("MANUFACTURER", resourceManager.GetString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.ColumnManufacturer.Caption", "0d4f6a8e-5c8e-4f0b-9b53-6f1f2c1a0b05", "Manufacturer", "na"), enumGridCellType.Text, true, 0);
        }

        private void AddColumn(string fieldName, string caption, enumGridCellType cellType, bool readOnly, int width)
        {
            DataGridControlColumnDescription column = new DataGridControlColumnDescription(fieldName);
            column.Caption = caption;
            column.CellType = cellType;
            column.ReadOnly = readOnly;
            column.Width = width;
            this.gridDtmList.AddColumn(column);
        }

        /// <summary>
        /// Rebuilds every row from the adapter's value; earlier edits and conflict flags are dropped.
        /// </summary>
        private void dtmListAdapter_ValueChanged(object sender, EventArgs e)
        {
            this.dtmRows.Clear();
            List<ConfiguredDtm> dtms = this.dtmListAdapter.Value;
            if (dtms != null)
            {
                foreach (ConfiguredDtm dtm in dtms)
                    this.dtmRows.Add(new DtmData(dtm, this.resourceManagerProvider.ResourceManager));
            }
            this.gridDtmList.DataSource = this.dtmRows;
            this.UpdateVolatileStates(true);
            this.gridDtmList.RefreshDatasource();
        }

        /// <summary>
        /// Supplies the list to write back: a clone of each row's current data.
        /// </summary>
        private void dtmListAdapter_GetWriteValue(object sender, DtmListAdapter.GetWriteValueEventArgs e)
        {
            foreach (DtmData dtmData in this.dtmRows)
                e.DtmList.Add(dtmData.CurrentData.Clone() as ConfiguredDtm);
        }

        /// <summary>
        /// An edited station name or address is checked (the row's message box on a wrong value) and
        /// taken over; the row counts as modified while its data differs from the original.
        /// </summary>
        private void gridDtmList_Changed(object sender, DataGridControlCellChangedEventArgs e)
        {
            DtmData data = e.Row as DtmData;
            DbC.Assert(this, data != null, "Changed row has no DtmData!");

            if (!data.Validate(this.interactionManager))
            {
                data.Reset();
            }
            else
            {
                bool modified = (data.CurrentData.NameOfStationUser != data.OriginalData.NameOfStationUser) || !data.CurrentData.Ip.Equals(data.OriginalData.Ip);
                data.CurrentData.State = modified ? ConfiguredDtm.DtmState.DtmChanged : data.OriginalData.State;
            }
            this.UpdateVolatileStates(false);
            this.gridDtmList.RefreshDatasource();
        }

        /// <summary>Conflicting rows are shown on a red background.</summary>
        private void gridDtmList_RowStyle(object sender, DataGridControlRowStyleEventArgs e)
        {
            DtmData data = e.Row as DtmData;
            if (data != null && data.IsConflicted)
                e.BackColor = Color.MistyRose;
        }

        /// <summary>
        /// Recomputes the conflicts of all rows (same station name, or same address that is not the
        /// automatic one) and hands the result to the adapter: after a change from the grid the
        /// adapter is marked edited, after an update from the device model its validity is checked.
        /// </summary>
        private void UpdateVolatileStates(bool isExternalUpdate)
        {
            bool conflictsFound = false;
            bool unsavedChangesFound = this.dtmListAdapter.IsModified;
            foreach (DtmData dtm in this.dtmRows)
            {
                unsavedChangesFound |= dtm.CurrentData.State != dtm.OriginalData.State;
                bool isConflicted = false;
                foreach (DtmData compDtm in this.dtmRows)
                {
                    if (compDtm != dtm && dtm.ConflictsWith(compDtm))
                    {
                        isConflicted = true;
                        break;
                    }
                }
                dtm.IsConflicted = isConflicted;
                conflictsFound |= isConflicted;
            }

            this.dtmListAdapter.IsValid = !conflictsFound;
            if (isExternalUpdate)
            {
                this.dtmListAdapter.TriggerContentValidation();
            }
            else if (unsavedChangesFound)
            {
                // signal the change without rebuilding the rows from the adapter's old value
                this.dtmListAdapter.ValueChanged -= this.dtmListAdapter_ValueChanged;
                this.dtmListAdapter.TriggerValueChanged();
                this.dtmListAdapter.ValueChanged += this.dtmListAdapter_ValueChanged;
                this.dtmListAdapter.EditDone();
            }
        }
    }
}
