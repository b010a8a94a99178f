using System;
using System.ComponentModel;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.Xceed.Grid; 
using System.Collections.Generic;
using System.Windows.Forms;
using Calveto.Dortador.Shared;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBaseModule;
using Xceed.Grid;
using Xceed.Grid.Collections;
using Xceed.Grid.Editors;
using Xceed.Grid.Viewers; 

using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.StandardControls;
using System.Diagnostics.CodeAnalysis;
using Calveto.Dortador.Gui.Common;

namespace Calveto.Dortador.Gui.Offline
{
    public class OfflineGui : BaseForm
    {
        private DtmListAdapter dtmListAdapter;
        private bool gridDtmList_ValueChangedEventSuspended;

        private class GridUpdateHandler
        {
            private List<DataRow> rowsToUpdate = new List<DataRow> ();
            private OfflineGui gridHost;
            private bool isExternalUpdate;

            public GridUpdateHandler(
                OfflineGui gridHost,
                DataRow rowToUpdate = null,
                bool isExternalUpdate = false)
            {
                this.gridHost = gridHost;
                this.isExternalUpdate = isExternalUpdate;
                AddRow (rowToUpdate);
            }

            public bool IsExternalUpdate
            {
                get
                {
                    return isExternalUpdate;
                }
            }

            public int RowCount
            {
                get
                {
                    return rowsToUpdate.Count;
                }
            }

            public void AddRow(DataRow rowToUpdate)
            {
                if (rowToUpdate != null && !rowsToUpdate.Contains (rowToUpdate))
                {
                    rowsToUpdate.Add (rowToUpdate);
                }
            }

            public void Apply()
            {
                gridHost.UpdateVolatileStates (this);

                DtmData dtmData;
                foreach (DataRow row in rowsToUpdate)
                {
                    dtmData = row.Tag as DtmData;

                    DbC.Assert (
                        this,
                        dtmData != null,
                        "Row has no/invalid tag object!");

                    gridHost.UpdateDtmGridRow (row, dtmData);
                }
            }
        }

        private class DtmData
        {
            public ConfiguredDtm OriginalData
            {
                get;
                private set;
            }

            public ConfiguredDtm CurrentData
            {
                get;
                private set;
            }

            public bool IsConflicted
            {
                get;
                set;
            }

            public DtmData(ConfiguredDtm originalData)
            {
                OriginalData = originalData;
                CurrentData = originalData.Clone () as ConfiguredDtm;
            }

            public void Reset()
            {
                IsConflicted = false;
                CurrentData = OriginalData.Clone () as ConfiguredDtm;
            }

            public bool ConflictsWith(DtmData compData)
            {
                if (compData != null &&
                    compData.CurrentData.Channel == CurrentData.Channel &&
                    compData.CurrentData.Address == CurrentData.Address)
                {
                    return true;
                }

                return false;
            }
        }

        private IContainer components;

        protected ActionArea actionArea;

        private ExtendedGridControl gridDtmList;

        private Column columnDtmTag;

        private Column columnDtmAddress;

        private ExtendedDataRow dataRowTemplateDtmList;

        private ExtendedDataCell celldataRowTemplate1column1;

        private ExtendedDataCell celldataRowTemplate1column2;

        private GroupByRow groupByRow1;

        private ColumnManagerRow columnManagerRow1;

        private ColumnManagerCell cellcolumnManagerRow1column1;

        private ColumnManagerCell cellcolumnManagerRow1column2;

        private AdvancedPanel panelDtmList;

        private GroupingSection sectionMain;

        private Column columnDtmChannel;

        private ExtendedDataCell celldataRowTemplateDtmListcolumn1;

        private ColumnManagerCell cellcolumnManagerRow1column11;

        private IdentificationAreaOffline identificationArea;

        private Column columnManufacturer;

        private Column columnDeviceType;

        private ExtendedDataCell celldataRowTemplateDtmListcolumn11;

        private ExtendedDataCell celldataRowTemplateDtmListcolumn2;

        private ColumnManagerCell cellcolumnManagerRow1column12;

        private ColumnManagerCell cellcolumnManagerRow1column21;
        private Column columnStatus;
        private ExtendedDataCell celldataRowTemplateDtmListcolumn12;
        private ColumnManagerCell cellcolumnManagerRow1column13;

        public OfflineGui()
        {
            InitializeComponent();

            // necessary so that DesignView can display the custom designer for our control.
            GuiBaseControlPort.ForceRealReference();

            gridDtmList.AutoSizeColumn = columnDtmTag;
            gridDtmList.AutoSizeColumnMode = ColumnAutoSizeMode.Always;

            // (1) catch editing 'start' to be able t customize our failure hints
            // (2) catch value changes to be able to detect modified/erroneous states

            dataRowTemplateDtmList.Cells[columnDtmTag.Index].CellEditorManager.SettingControlAppearance += gridDtmList_CellEditorManager_ActivatingControl;
            dataRowTemplateDtmList.Cells[columnDtmTag.Index].ValueChanged += gridDtmList_ValueChanged;

            // Tag query delegates can be registered during implemenation
            // for read only columns
            dataRowTemplateDtmList.Cells[columnDtmChannel.Index].CellViewerManager.QueryText += columnDtmChannel_CellViewerManager_QueryText;
            dataRowTemplateDtmList.Cells[columnDtmAddress.Index].CellViewerManager.QueryText += columnDtmAddress_CellViewerManager_QueryText;

            dtmListAdapter = new DtmListAdapter ();
            dtmListAdapter.DataPath = new DataPath ("TopologyManagement.ConfiguredDtms");
            dtmListAdapter.DataPathValid = true;
            dtmListAdapter.ValueChanged += dtmListAdapter_ValueChanged;
            dtmListAdapter.GetWriteValue += dtmListAdapter_GetWriteValue;
            guiManager.RegisterManageableControl (dtmListAdapter);
        }

        protected override void OnResourceManagerProviderInitialization(object sender, EventArgs e)
        {
            base.OnResourceManagerProviderInitialization(sender, e);

            IResourceManager resourceMgr = resourceManagerProvider.ResourceManager;

            sectionMain.HeaderCaption.Text = resourceMgr
                .GetString("Calveto.Dortador.Gui.Offline.Strings",
                "SectionConfiguredDtms.Caption",
                "85a22d31-64b4-4905-80ff-95b7f7a5e697",
                "DTM configuration");

            columnDtmTag.Title = resourceMgr
                .GetString("Calveto.Dortador.Gui.Offline.Strings",
                "ConfiguredDtmsTable.ColumnDtmTag.Caption",
                "6a143900-e26e-4484-b402-e6be608909dc",
                "Tag");
            columnDtmChannel.Title = resourceMgr
                .GetString("Calveto.Dortador.Gui.Offline.Strings",
                "ConfiguredDtmsTable.ColumnDtmChannel.Caption",
                "f1a7a72d-e2f9-476f-a1f0-e6c7fec1c094",
                "Port");
            columnDtmAddress.Title = resourceMgr
                .GetString("Calveto.Dortador.Gui.Offline.Strings",
                "ConfiguredDtmsTable.ColumnDtmAdress.Caption",
                "52743581-4fec-4dbf-ba15-5f1a2a4ed50d",
                "Address");
            columnManufacturer.Title = resourceMgr
                .GetString("Calveto.Dortador.Gui.Offline.Strings",
                "ConfiguredDtmsTable.ColumnManufacturer.Caption",
                "fc9e04b5-5b99-4c2a-ae0a-b4848741fdf7",
                "Manufacturer");
            columnDeviceType.Title = resourceMgr
                .GetString("Calveto.Dortador.Gui.Offline.Strings",
                "ConfiguredDtmsTable.ColumnDeviceType.Caption",
                "0012b96b-f120-47da-9a8d-d30a3601f22c",
                "Device type");
        }

        private void dtmListAdapter_ValueChanged(object sender, EventArgs e)
        {
            // remove existing entries and repopulate the table
            gridDtmList.DataRows.Clear ();

            // we want to update grid, userselection may have to be cleared
            // or simply revalidated
            GridUpdateHandler gridUpdater = new GridUpdateHandler (
                this,
                null,
                true);

            DataRow newRow;
            foreach (ConfiguredDtm dtm in dtmListAdapter.Value)
            {
                newRow = gridDtmList.DataRows.AddNew ();

                newRow.Tag = new DtmData (dtm);

                gridUpdater.AddRow (newRow);
            }

            gridUpdater.Apply ();
        }

        private void dtmListAdapter_GetWriteValue(object sender, DtmListAdapter.GetWriteValueEventArgs e)
        {
            foreach (DtmData dtmData in gridDtmList.GetTaggedRowsEnumerator<DtmData> (false))
            {
                if (dtmData.CurrentData.State == ConfiguredDtm.DtmState.Modified &&
                    dtmData.OriginalData.State == ConfiguredDtm.DtmState.Added)
                {
                    e.DtmList.Add (ConfiguredDtm.Clone (dtmData.CurrentData, ConfiguredDtm.DtmState.Added));
                }
                else
                {
                    e.DtmList.Add (dtmData.CurrentData.Clone () as ConfiguredDtm);
                }
            }
        }

        private void columnDtmChannel_CellViewerManager_QueryText(object sender, QueryViewerTextEventArgs e)
        {
            e.Text = resourceManagerProvider.ResourceManager.GetString(
                "Calveto.Dortador.Gui.Offline.Strings",
                "ConfiguredDtmsTable.ChannelCell.Template",
                "e4913508-3af3-48b4-9d14-47f245356a8d",
                "Spur {0}",
                "text for channel used in GUI's, {0} is replaced by 1-based channel index",
                e.Value);
        }

        private void columnDtmAddress_CellViewerManager_QueryText(object sender, QueryViewerTextEventArgs e)
        {
            e.Text = resourceManagerProvider.ResourceManager.GetString(
                "Calveto.Dortador.Gui.Offline.Strings",
                "ConfiguredDtmsTable.AddressCell.Template",
                "5b597d01-38c4-410b-8812-cf1247657177",
                "AutoDetect ({0})",
                "template for address cell. parameter is the currently detected address.",
                e.Value);
        }

        private void gridDtmList_CellEditorManager_ActivatingControl(object sender, CellEditorEventArgs e)
        {
            if (e.Control != null)
            {
                e.Control.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        private void gridDtmList_ValueChanged(object sender, EventArgs e)
        {
            if (gridDtmList_ValueChangedEventSuspended)
            {
                return;
            }
            ExtendedDataCell cell = sender as ExtendedDataCell;

            DbC.Assert (
                this,
                cell != null && cell.ParentColumn != null && cell.ParentRow != null,
                "Modified cell has no parent column and/or parent row assigned!");

            DtmData rowData = cell.ParentRow.Tag as DtmData;

            DbC.Assert (
                this,
                rowData != null,
                "Parent row of modified cell has no valid Tag assigned!");

            // we have do explictly update the grid, because we want to update row colors
            GridUpdateHandler gridUpdater = new GridUpdateHandler (this);

            if (cell.ParentColumn == columnDtmTag)
            {
                string currentCellValue = cell.Value as string ?? "";

                rowData.CurrentData.Tag = currentCellValue;

                rowData.CurrentData.State = rowData.CurrentData.Tag != rowData.OriginalData.Tag ? ConfiguredDtm.DtmState.Modified : rowData.OriginalData.State;

                gridUpdater.AddRow (cell.ParentRow as DataRow);
            }
            else if (cell.ParentColumn == columnDtmAddress)
            {
                // address column is currently readonly, we do not expect changes here... 
                DbC.Assert (
                    this,
                    false,
                    "Adress is not editable anymore. We should not get here!");
            }
            else
            {
                DbC.Fail (
                    this,
                    "Unexpected DtmList cell changed!");
            }

            gridUpdater.Apply ();
        }

        private void UpdateDtmGridRow(DataRow row, DtmData dtmData)
        {
            DbC.RequireParameterNotNull (
                this,
                row,
                dtmData);

            IResourceManager resourceManager = resourceManagerProvider.ResourceManager;

            // we want changes as one block to avoid annoying flickering
            gridDtmList_ValueChangedEventSuspended = true;

            if (row.IsBeingEdited == false)
            {
                row.BeginEdit ();
            }

            row.Cells[columnStatus.Index].Value =
            dtmData.CurrentData.State == ConfiguredDtm.DtmState.Modified ? resourceManagerProvider.ResourceManager.GetImage("GUIBase.FdtIcons", "DataState.ValidModified", "df61704e-c2a5-432d-a420-6ca2027721d0") : null;

            row.Cells[columnDtmTag.Index].Value = dtmData.CurrentData.Tag;
            row.Cells[columnManufacturer.Index].Value =
                dtmData.CurrentData.UltimateManufacturer;

            row.Cells[columnDeviceType.Index].Value =
                dtmData.CurrentData.UltimateDeviceType;

            row.Cells[columnDtmChannel.Index].Value =
                (int) DortadorConst.Fdt.ChannelIdent2ChannelNo(dtmData.CurrentData.Channel) + 1;

            row.Cells[columnDtmAddress.Index].Value = (int) dtmData.CurrentData.Address;

            // is our device conflicted to another on the same channel ?then reflect this
            // state to the affected row
            if (dtmData.IsConflicted)
            {
                string hint  = resourceManagerProvider
                    .ResourceManager
                    .GetString("Calveto.Dortador.Gui.Offline.Strings",
                    "ConfiguredDtmsTable.TagAddressCollisionHint",
                    "908db4ed-6d5b-4e36-80a2-6aef08866e8a",
                    "The Address of this DTM conflicts with the Address of another DTM on the same segment!",
                    "Tooltip text shown when user moves mouse over a cell of a conflicted DTM row.");

                foreach (Cell cell in row.Cells)
                {
                    cell.ErrorDescription = hint;
                }
            }
            else
            {
                foreach (Cell cell in row.Cells)
                {
                    cell.ResetErrorDescription();
                }
            }

            row.EndEdit ();

            gridDtmList_ValueChangedEventSuspended = false;
        }

        private void UpdateVolatileStates(GridUpdateHandler updateHandler)
        {
            bool isModified = false;

            bool isModified2 = dtmListAdapter.IsModified;

            bool gridDataValid = true;
            foreach (DataRow row in gridDtmList.DataRows)
            {
                DtmData dtmData = row.Tag as DtmData;

                if (dtmData != null)
                {
                    isModified2 |= (dtmData.CurrentData.State != ConfiguredDtm.DtmState.Unchanged);

                    // DTMs to delete are not involved in any collision checks anymore
                    bool isConflicted = false;
                    if (dtmData.CurrentData.State != ConfiguredDtm.DtmState.Removed)
                    {
                        foreach (DtmData compData in gridDtmList.GetTaggedRowsEnumerator<DtmData> (false))
                        {
                            if (compData != dtmData && compData.CurrentData.State != ConfiguredDtm.DtmState.Removed)
                            {
                                isConflicted = dtmData.ConflictsWith (compData);

                                if (isConflicted)
                                {
                                    break;
                                }
                            }
                        }

                        isModified |= isConflicted;
                    }

                    // does the flag change ?
                    if (dtmData.IsConflicted != isConflicted)
                    {
                        dtmData.IsConflicted = isConflicted;

                        // if so, row must be updated
                        updateHandler.AddRow (row);
                    }
                }
            }

            // set the config data as valid if no errors were detected
            dtmListAdapter.IsValid = (!isModified);

            if (updateHandler.IsExternalUpdate)
            {
                // on external updates only content validation is triggered. ValueChanged() event must not be
                // raised again (otherwise we'd get our update back which we created ourself !)
                dtmListAdapter.TriggerContentValidation ();
            }
            else
            {
                if (isModified2)
                {
                    // remove ValueChanged handler, because it updates the User selected field !
                    dtmListAdapter.ValueChanged -= dtmListAdapter_ValueChanged;

                    // push validation state to DortadorDeviceBrowserAdapterObject
                    dtmListAdapter.TriggerValueChanged ();

                    // add ValueChanged handler again!
                    dtmListAdapter.ValueChanged += dtmListAdapter_ValueChanged;

                    // mark the state as MODIFIED !
                    dtmListAdapter.EditDone ();
                }
            }

            // if we changed data ourself, we must not update rows again (deadlock
            // handled by UiLibrary because adapters cannot propagate parameter
            // changes again during an ongoing one). Rows must be updated at a later time by explicit calls 
            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
            this.gridDtmList = new PrireLin.Components.GUI.Xceed.Grid.ExtendedGridControl();
            this.columnDtmTag = new Xceed.Grid.Column();
            this.columnDtmAddress = new Xceed.Grid.Column();
            this.columnDtmChannel = new Xceed.Grid.Column();
            this.columnManufacturer = new Xceed.Grid.Column();
            this.columnDeviceType = new Xceed.Grid.Column();
            this.dataRowTemplateDtmList = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataRow();
            this.celldataRowTemplate1column1 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
            this.celldataRowTemplate1column2 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
            this.celldataRowTemplateDtmListcolumn1 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
            this.celldataRowTemplateDtmListcolumn11 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
            this.celldataRowTemplateDtmListcolumn2 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
            this.groupByRow1 = new Xceed.Grid.GroupByRow();
            this.columnManagerRow1 = new Xceed.Grid.ColumnManagerRow();
            this.cellcolumnManagerRow1column1 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column2 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column11 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column12 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column21 = new Xceed.Grid.ColumnManagerCell();
            this.panelDtmList = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.sectionMain = new PrireLin.Components.GUI.NativeControls.GroupingSection();
            this.identificationArea = new Calveto.Dortador.Gui.Common.IdentificationAreaOffline();
            this.columnStatus = new Xceed.Grid.Column();
            this.cellcolumnManagerRow1column13 = new Xceed.Grid.ColumnManagerCell();
            this.celldataRowTemplateDtmListcolumn12 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
            this.panelIdentificationArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelActionArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDtmList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplateDtmList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).BeginInit();
            this.panelDtmList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionMain)).BeginInit();
            this.sectionMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // interactionManager
            // 
            this.interactionManager.DefaultControl = this.actionArea;
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.InitialDelay = 2000;
            // 
            // messageArea
            // 
            this.messageArea.Size = new System.Drawing.Size(1048, 9);
            // 
            // panelIdentificationArea
            // 
            this.panelIdentificationArea.AutoSize = true;
            this.panelIdentificationArea.Controls.Add(this.identificationArea);
            this.panelIdentificationArea.Size = new System.Drawing.Size(1048, 64);
            // 
            // panelUserToolbar
            // 
            this.panelUserToolbar.Size = new System.Drawing.Size(959, 25);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.sectionMain);
            this.panelContent.Location = new System.Drawing.Point(0, 99);
            this.panelContent.Padding = new System.Windows.Forms.Padding(3);
            this.panelContent.Size = new System.Drawing.Size(1048, 513);
            // 
            // panelActionArea
            // 
            this.panelActionArea.AutoSize = true;
            this.panelActionArea.Controls.Add(this.actionArea);
            this.panelActionArea.Location = new System.Drawing.Point(0, 612);
            this.panelActionArea.Size = new System.Drawing.Size(1048, 45);
            // 
            // actionArea
            // 
            this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.OkCancelApply;
            this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
            this.actionArea.CancelButton = PrireLin.Frameworks.GUIBase.SessionAction.Cancel;
            this.actionArea.DefaultButton = PrireLin.Frameworks.GUIBase.SessionAction.Apply;
            this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.actionArea.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
            this.actionArea.Name = "actionArea";
            this.actionArea.Size = new System.Drawing.Size(1048, 45);
            this.actionArea.TabIndex = 0;
            // 
            // gridDtmList
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.gridDtmList, true);
            this.gridDtmList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridDtmList.Columns.Add(this.columnDtmTag);
            this.gridDtmList.Columns.Add(this.columnDtmAddress);
            this.gridDtmList.Columns.Add(this.columnDtmChannel);
            this.gridDtmList.Columns.Add(this.columnManufacturer);
            this.gridDtmList.Columns.Add(this.columnDeviceType);
            this.gridDtmList.Columns.Add(this.columnStatus);
            this.gridDtmList.DataRowTemplate = this.dataRowTemplateDtmList;
            this.gridDtmList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDtmList.ErrorBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.gridDtmList.ErrorBlinkRate = 500;
            this.gridDtmList.ErrorForeColor = System.Drawing.SystemColors.WindowText;
            this.gridDtmList.FixedColumnSplitter.Visible = false;
            this.gridDtmList.FixedHeaderRows.Add(this.groupByRow1);
            this.gridDtmList.FixedHeaderRows.Add(this.columnManagerRow1);
            this.gridDtmList.Location = new System.Drawing.Point(0, 0);
            this.gridDtmList.Name = "gridDtmList";
            this.gridDtmList.RowSelectorPane.Visible = false;
            this.gridDtmList.SelectionMode = System.Windows.Forms.SelectionMode.One;
            this.gridDtmList.SingleClickEdit = true;
            this.gridDtmList.Size = new System.Drawing.Size(1024, 485);
            this.gridDtmList.SortedColumns.AddRange(new Xceed.Grid.Column[] {
            this.columnDtmChannel});
            this.gridDtmList.TabIndex = 0;
            // 
            // columnDtmTag
            // 
            this.columnDtmTag.Initialize("Tag", System.Type.GetType("System.String"));
            this.columnDtmTag.SortDirection = Xceed.Grid.SortDirection.Ascending;
            this.columnDtmTag.Title = "";
            this.columnDtmTag.VisibleIndex = 3;
            this.columnDtmTag.Width = 160;
            // 
            // columnDtmAddress
            // 
            this.columnDtmAddress.Initialize("Address", System.Type.GetType("System.Int32"));
            this.columnDtmAddress.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;
            this.columnDtmAddress.ReadOnly = true;
            this.columnDtmAddress.SortDirection = Xceed.Grid.SortDirection.Ascending;
            this.columnDtmAddress.Title = "";
            this.columnDtmAddress.VisibleIndex = 2;
            this.columnDtmAddress.Width = 120;
            // 
            // columnDtmChannel
            // 
            this.columnDtmChannel.Initialize("Channel", System.Type.GetType("System.Int32"));
            this.columnDtmChannel.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;
            this.columnDtmChannel.ReadOnly = true;
            this.columnDtmChannel.SortDirection = Xceed.Grid.SortDirection.Descending;
            this.columnDtmChannel.Title = "";
            this.columnDtmChannel.VisibleIndex = 1;
            this.columnDtmChannel.Width = 120;
            // 
            // columnManufacturer
            // 
            this.columnManufacturer.Initialize("Manufacturer", System.Type.GetType("System.String"));
            this.columnManufacturer.ReadOnly = true;
            this.columnManufacturer.SortDirection = Xceed.Grid.SortDirection.Ascending;
            this.columnManufacturer.Title = " ";
            this.columnManufacturer.VisibleIndex = 5;
            this.columnManufacturer.Width = 180;
            // 
            // columnDeviceType
            // 
            this.columnDeviceType.Initialize("DeviceType", System.Type.GetType("System.String"));
            this.columnDeviceType.ReadOnly = true;
            this.columnDeviceType.SortDirection = Xceed.Grid.SortDirection.Ascending;
            this.columnDeviceType.Title = " ";
            this.columnDeviceType.VisibleIndex = 4;
            this.columnDeviceType.Width = 180;
            // 
            // dataRowTemplateDtmList
            // 
            this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplate1column1);
            this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplate1column2);
            this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplateDtmListcolumn1);
            this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplateDtmListcolumn11);
            this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplateDtmListcolumn2);
            this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplateDtmListcolumn12);
            this.dataRowTemplateDtmList.VerticalAlignment = Xceed.Grid.VerticalAlignment.Center;
            // 
            // celldataRowTemplate1column1
            // 
            this.celldataRowTemplate1column1.Initialize("Tag");
            // 
            // celldataRowTemplate1column2
            // 
            this.celldataRowTemplate1column2.Initialize("Address");
            // 
            // celldataRowTemplateDtmListcolumn1
            // 
            this.celldataRowTemplateDtmListcolumn1.Initialize("Channel");
            // 
            // celldataRowTemplateDtmListcolumn11
            // 
            this.celldataRowTemplateDtmListcolumn11.Initialize("Manufacturer");
            // 
            // celldataRowTemplateDtmListcolumn2
            // 
            this.celldataRowTemplateDtmListcolumn2.Initialize("DeviceType");
            // 
            // groupByRow1
            // 
            this.groupByRow1.Visible = false;
            // 
            // columnManagerRow1
            // 
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column2);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column11);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column12);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column21);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column13);
            // 
            // cellcolumnManagerRow1column1
            // 
            this.cellcolumnManagerRow1column1.Initialize("Tag");
            // 
            // cellcolumnManagerRow1column2
            // 
            this.cellcolumnManagerRow1column2.Initialize("Address");
            // 
            // cellcolumnManagerRow1column11
            // 
            this.cellcolumnManagerRow1column11.Initialize("Channel");
            // 
            // cellcolumnManagerRow1column12
            // 
            this.cellcolumnManagerRow1column12.Initialize("Manufacturer");
            // 
            // cellcolumnManagerRow1column21
            // 
            this.cellcolumnManagerRow1column21.Initialize("DeviceType");
            // 
            // panelDtmList
            // 
            this.panelDtmList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelDtmList.Controls.Add(this.gridDtmList);
            this.panelDtmList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDtmList.Location = new System.Drawing.Point(8, 12);
            this.panelDtmList.Name = "panelDtmList";
            this.panelDtmList.Size = new System.Drawing.Size(1026, 487);
            this.panelDtmList.TabIndex = 0;
            // 
            // sectionMain
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionMain, true);
            this.sectionMain.Controls.Add(this.panelDtmList);
            this.sectionMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sectionMain.HeaderType = PrireLin.Components.GUI.NativeControls.GroupingSectionHeaderType.Standard;
            this.sectionMain.Location = new System.Drawing.Point(3, 3);
            this.sectionMain.Name = "sectionMain";
            this.sectionMain.PaddingInner = new System.Windows.Forms.Padding(8);
            this.sectionMain.Size = new System.Drawing.Size(1042, 507);
            this.sectionMain.TabIndex = 0;
            // 
            // identificationArea
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationArea, true);
            this.identificationArea.AutoSize = true;
            this.identificationArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.identificationArea.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.identificationArea, true);
            this.identificationArea.Name = "identificationArea";
            this.identificationArea.Size = new System.Drawing.Size(1048, 64);
            this.identificationArea.TabIndex = 0;
            // 
            // columnStatus
            // 
            this.columnStatus.Initialize("Status", typeof(System.Drawing.Image));
            this.columnStatus.ReadOnly = true;
            this.columnStatus.Title = "";
            this.columnStatus.VisibleIndex = 0;
            this.columnStatus.Width = 32;
            // 
            // cellcolumnManagerRow1column13
            // 
            this.cellcolumnManagerRow1column13.Initialize("Status");
            // 
            // celldataRowTemplateDtmListcolumn12
            // 
            this.celldataRowTemplateDtmListcolumn12.Initialize("Status");
            // 
            // OfflineGui
            // 
            this.Name = "OfflineGui";
            this.Size = new System.Drawing.Size(1048, 680);
            this.panelIdentificationArea.ResumeLayout(false);
            this.panelIdentificationArea.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelActionArea.ResumeLayout(false);
            this.panelActionArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDtmList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplateDtmList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).EndInit();
            this.panelDtmList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sectionMain)).EndInit();
            this.sectionMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
