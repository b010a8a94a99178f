/*
 * Shows the devices supplied by a data adapter in a grid and lets the user edit each device's bus
 * address, checking its range and same-channel collisions before the list is written back. Each
 * adapter value becomes a set of rows, and each row carries a GridDeviceTag with the device data
 * that user edits change. Every change goes through a GridUpdateHandler, which first recomputes
 * conflicts and modified state over all rows and then redraws the affected rows. Command callbacks
 * lock the grid and show progress or an animation while refreshing or writing, and a second
 * adapter fills the log box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.IO;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;

using PrireLin;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBaseModule;
using PrireLin.DataTypes;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.Xceed.Grid;

using ObtanorDevice = Calveto.Dortador.Shared.ObtanorDevice;

using Xceed.Grid;
using Xceed.Grid.Editors;
using Xceed.Grid.Viewers;

namespace Calveto.Dortador.Gui.AddressManagement
{
    public partial class AddressManagementGui : BaseForm
    {
        /// <summary>
        /// Cached data representing a row of the grid.
        /// Assigned to DataRow.Tag objects to save their original values
        /// and other necessary information about rows.
        /// </summary>
        private class GridDeviceTag
        {
            /// <summary>
            /// Device data shown in this row. Address edits are written to its NewAddress and
            /// IsModified, and deviceListAdapter_GetWriteValue reads it back.
            /// </summary>
            public ObtanorDevice CurrentData
            {
                get;
                private set;
            }

            /// <summary>
            /// True while another row on the same channel has the same pending NewAddress. It is
            /// set only by UpdateVolatileStates and read by UpdateDeviceGridRow to decide on the
            /// error tooltip.
            /// </summary>
            public bool IsConflicted
            {
                get;
                set;
            }

            public GridDeviceTag(ObtanorDevice data)
            {
                // Holds what Clone returns rather than the adapter's own item, so grid edits
                // change this object only.
                CurrentData = data.Clone() as ObtanorDevice;
            }

            /// <summary>
            /// Clears the conflict flag and sets the pending address back to the device's current
            /// Address.
            /// </summary>
            public void Reset()
            {
                IsConflicted = false;
                CurrentData.NewAddress = CurrentData.Address;
            }

            /// <summary>
            /// Compares the pending NewAddress, not Address, and returns false for a null argument.
            /// </summary>
            public bool ConflictsWith(GridDeviceTag compData)
            {
                // Example: two tags both on channel 2 with NewAddress 10 conflict, even if their
                // current Address values differ. A tag on channel 3 with NewAddress 10 does not
                // conflict with either.
                return compData != null &&
                    compData.CurrentData.Channel == CurrentData.Channel &&
                    compData.CurrentData.NewAddress == CurrentData.NewAddress;
            }
        }

        /// <summary>
        /// Helper class that bundles all cell and row state updates in a single transaction,
        /// reducing cell and grid redrawing work.
        /// </summary>
        private class GridUpdateHandler
        {
            /// <summary>
            /// Rows to be redrawn when Apply runs. AddRow keeps this list free of duplicates and
            /// nulls.
            /// </summary>
            private List<Xceed.Grid.DataRow> rowsToUpdate = new List<Xceed.Grid.DataRow>();

            private AddressManagementGui gridHost;

            /// <summary>
            /// True when the rows were rebuilt from the adapter's value rather than changed by a
            /// user edit. UpdateVolatileStates uses it to choose between validating the adapter and
            /// writing through it.
            /// </summary>
            private bool isExternalUpdate;

            /// <summary>
            /// A null rowToUpdate is allowed and adds nothing, so a handler can start empty and
            /// gather rows later.
            /// </summary>
            public GridUpdateHandler(AddressManagementGui gridHost, Xceed.Grid.DataRow rowToUpdate = null, bool isExternalUpdate = false)
            {
                this.gridHost = gridHost;
                this.isExternalUpdate = isExternalUpdate;

                AddRow(rowToUpdate);
            }

            public bool IsExternalUpdate
            {
                get { return isExternalUpdate; }
            }

            public int RowCount
            {
                get { return rowsToUpdate.Count; }
            }

            public void AddRow(Xceed.Grid.DataRow rowToUpdate)
            {
                // A row can be queued both by the caller and by UpdateVolatileStates when its
                // conflict flag changes. The Contains check keeps each row from being redrawn
                // twice.
                if (rowToUpdate != null && !rowsToUpdate.Contains(rowToUpdate))
                {
                    rowsToUpdate.Add(rowToUpdate);
                }
            }

            /// <summary>
            /// Order matters. UpdateVolatileStates runs first because it may queue more rows whose
            /// conflict flag changed, and only then are all queued rows written to the grid.
            /// </summary>
            public void Apply()
            {
                gridHost.UpdateVolatileStates(this);

                foreach (var row in rowsToUpdate)
                {
                    var deviceTag = row.Tag as GridDeviceTag;
                    // Every queued row must carry a GridDeviceTag, because UpdateDeviceGridRow
                    // reads all its cell values from it.
                    DbC.Assert(this, deviceTag != null, "Row has no/invalid tag object!");
                    gridHost.UpdateDeviceGridRow(row, deviceTag);
                }
            }
        }

		public AddressManagementGui()
		{
			InitializeComponent();

			// Force reference to GuiBase module, necessary for standalone compile
			GuiBaseControlPort.ForceRealReference();

            // Keeps the Ident column sized to fill the width left over by the other columns.
            gridDeviceList.AutoSizeColumn = columnDeviceIdent;
            gridDeviceList.AutoSizeColumnMode = ColumnAutoSizeMode.Always;

			#region Assign Grid event Handlers

			// The handlers are attached to the template's cells so that rows created with
			// DataRows.AddNew take them over. Only the Address cell is watched for edits, and only
			// the Channel cell gets custom display text.
			dataRowTemplateDeviceList.Cells[columnDeviceAddress.Index].CellEditorManager.SettingControlAppearance +=
				new CellEditorEventHandler(this.gridDeviceList_CellEditorManager_ActivatingControl);

            dataRowTemplateDeviceList.Cells[columnDeviceAddress.Index].LeavingEdit +=
				new LeavingEditEventHandler(this.gridDeviceList_LeavingEdit);

            dataRowTemplateDeviceList.Cells[columnDeviceAddress.Index].ValidationError +=
                new CellValidationErrorEventHandler(this.gridDeviceList_ValidationError);

            dataRowTemplateDeviceList.Cells[columnDeviceAddress.Index].ValueChanged +=
                new EventHandler(this.gridDeviceList_ValueChanged);

            dataRowTemplateDeviceList.Cells[columnDeviceChannel.Index].CellViewerManager.QueryText +=
                new QueryViewerTextEventHandler(this.columnDtmChannel_CellViewerManager_QueryText);

			#endregion

            // Created here, but its frames are loaded in OnResourceManagerProviderInitialization
            // once the resource manager exists.
            busyAnimation = new APNGAnimation();

			// Links the refresh button to its command. The command's state and label then come
			// back through the two delegates below.
			commandExecuter.AddCommandExecutionControl(toolbuttonUpdateDeviceList,
                new DataPath("PbAddressManagement.UpdateDeviceList"),
				new CommandStateChangedDelegate(
				UpdateDeviceList_CommandStateChanged),
				new CommandPropertyChangedDelegate(
				UpdateDeviceList_CommandPropertyChanged));

            // The address-writing command has no control of its own, so a plain object serves as
            // its key. SetDeviceAddresses_CommandStateChanged looks up the command's state by this
            // key.
            commandExecuter.AddCommandExecutionControl(setDeviceAddressesCommandDataObject,
                new DataPath("PbAddressManagement.SetDeviceAddresses"),
                new CommandStateChangedDelegate(
                SetDeviceAddresses_CommandStateChanged));

            guiManager.Release += new EventHandler(guiManager_Release);
            guiManager.SessionStateChanged += new SessionStateChangedEventHandler(guiManager_SessionStateChanged);
		}

        void guiManager_SessionStateChanged(object sender, SessionStateChangedEventArgs e)
        {
            // Stops the write animation when the session drops back to uninitialized, so frame
            // changes no longer overwrite Status cells.
            if (e.SessionState == SessionState.Uninitialized)
            {
                busyAnimation.Enabled = false;
            }
        }

        void guiManager_Release(object sender, EventArgs e)
        {
            // On release, writes a Cancel command value to the cancel path so that running
            // commands are asked to stop.
            dataAccessManager.Write(0, new DataPath("PbAddressManagement.CancelCommands"), new CommandValue(ECommandState.Cancel), null);
        }

        private DeviceListAdapter deviceListAdapter;
        private LogListAdapter logListAdapter;

        private APNGAnimation busyAnimation;
        /// <summary>
        /// Identity-only key for the SetDeviceAddresses command registration. Its contents are
        /// never used.
        /// </summary>
        private object setDeviceAddressesCommandDataObject = new object();

        #region Gui-only event handlers

		#region Override inherited methods

        /// <summary>
        /// Lazy text loading/resource handling.
        /// </summary>
        protected override void OnResourceManagerProviderInitialization(object sender, EventArgs e)
        {
            // Runs before the adapters exist. Grid handlers that touch deviceListAdapter depend on
            // this method having run first.
            base.OnResourceManagerProviderInitialization(sender, e);

            var resourceMgr = resourceManagerProvider.ResourceManager;

            #region Load static string resources

            toolbuttonUpdateDeviceList.Image = resourceMgr.GetImage("Calveto.Dortador.Gui.AddressManagement.Images", "Refresh");

            sectionMain.HeaderCaption.Text = resourceMgr.GetString("Calveto.Dortador.Gui.AddressManagement.Strings",
                "SectionAddressManagement.Caption", "3d5b9503-d95c-416e-a576-527402e33087",
                "OBTANOR PA address management", "na");

            columnDeviceIdent.Title = resourceMgr.GetString(
                    "Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.ColumnDeviceIdent.Caption",
                    "74d2ba60-f268-4d60-9738-e9d23291663d", "Ident number", "na");

            columnDeviceChannel.Title = resourceMgr.GetString(
                    "Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.ColumnDeviceChannel.Caption",
                    "ebfa908b-fc56-4839-b79e-26bd250217ca", "Port", "na");

            columnDeviceAddress.Title = resourceMgr.GetString(
                    "Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.ColumnDeviceAdress.Caption",
                    "c07c1391-0c54-404b-9d75-02c02e860a04", "Address", "na");

            columnDeviceTag.Title = resourceMgr.GetString(
                    "Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.columnDeviceTag.Caption",
                    "4f1a4e95-3d2b-4f93-ae8b-8b7e2f69b9b0", "Tag", "na");

            columnOrderId.Title = resourceMgr.GetString(
                    "Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.columnOrderId.Caption",
                    "644f3ee5-b56a-4a72-9344-0843c70fec0d", "Device ID / Order ID", "na");

            textRowProgress.Text = resourceMgr.GetString(
                "Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.UpdateInProgressRow.Text",
                "b34e1a7f-fa42-4d02-b964-9d98ce2daa0e", "Updating device list...",
                "Text of row being visible while a device list update is in progress");

            #endregion

            #region Create & register data adapters

            // Each time this adapter's value changes, the grid is rebuilt. When the adapter needs
            // a value to write, it raises GetWriteValue and collects the rows' current data.
            deviceListAdapter = new DeviceListAdapter();
            deviceListAdapter.DataPath = new DataPath("PbAddressManagement.ObtanorDevices");
            deviceListAdapter.DataPathValid = true;
            deviceListAdapter.ValueChanged += new EventHandler(deviceListAdapter_ValueChanged);
            deviceListAdapter.GetWriteValue += new EventHandler<DeviceListAdapter.GetWriteValueEventArgs>(deviceListAdapter_GetWriteValue);
            guiManager.RegisterManageableControl(deviceListAdapter);

            logListAdapter = new LogListAdapter();
            logListAdapter.DataPath = new DataPath("PbAddressManagement.SetDeviceAddressesLog");
            logListAdapter.DataPathValid = true;
            logListAdapter.ValueChanged += new EventHandler(logListAdapter_ValueChanged);
            guiManager.RegisterManageableControl(logListAdapter);

            #endregion

            // The animation frames are read from a byte resource through a MemoryStream. Each
            // frame change then repaints the Status cells of modified rows.
            busyAnimation.Animation = new APNG(new MemoryStream((byte[])resourceMgr.GetObject(
                "Calveto.Dortador.Gui.AddressManagement.Images", "SetAddressProgress.Animation", "5466740f-2c24-40db-9ec9-6c6e3449a2ff")));

            busyAnimation.ImageChanged += new EventHandler(busyAnimation_ImageChanged);

            sectionLog.HeaderCaption.Text = resourceMgr.GetString("Calveto.Dortador.Gui.AddressManagement.Strings",
                "SectionLog.Caption", "9348d46c-7391-4bc0-859d-d33fdaabb6b6", "Log", "na");

            // The log starts collapsed. It is expanded when address writing starts or when a list
            // refresh fails.
            sectionLog.Collapsed = true;
        }

        void deviceListAdapter_ValueChanged(object sender, EventArgs e)
        {
            // All rows are discarded and rebuilt, so any pending address edits in the grid are
            // lost. The refresh button refuses to start for that reason while the session holds
            // validation state.
            gridDeviceList.DataRows.Clear();
            // Marked as external so that UpdateVolatileStates only triggers validation and does
            // not write the unchanged value back into the adapter.
            var gridUpdateHandler = new GridUpdateHandler(this, isExternalUpdate: true);

            foreach (var device in deviceListAdapter.Value)
            {
                Xceed.Grid.DataRow newRow = gridDeviceList.DataRows.AddNew();
                newRow.Tag = new GridDeviceTag(device);
                gridUpdateHandler.AddRow(newRow);
            }

            gridUpdateHandler.Apply();
        }

        void deviceListAdapter_GetWriteValue(object sender, DeviceListAdapter.GetWriteValueEventArgs e)
        {
            // Adds the result of Clone for each tagged row's current data, so later grid edits
            // don't change the list being written.
            foreach (var rowTag in gridDeviceList.GetTaggedRowsEnumerator<GridDeviceTag>(false))
            {
                e.DeviceList.Add(rowTag.CurrentData.Clone() as ObtanorDevice);
            }
        }

        void logListAdapter_ValueChanged(object sender, EventArgs e)
        {
            var logText = new StringBuilder();

            foreach (var msg in logListAdapter.Value)
            {
                // Puts a line break only between messages. For example, three messages give two
                // line breaks and no trailing break.
                if (logText.Length > 0)
                {
                    logText.AppendLine();
                }

                // Each log entry is a resource key that is resolved to localized text here.
                logText.Append(resourceManagerProvider.ResourceManager.GetString(msg.Value));
            }

            // Replaces the whole log text with the new list each time, not appending to it.
            textboxLog.SetTextAutoscroll(logText.ToString());
        }

        #endregion

        #region UI control event handlers

        private void toolbuttonUpdateDeviceList_Click(object sender, EventArgs e)
        {
            // If either validation flag is set in the session state, the list holds user changes.
            // Refreshing would rebuild the rows and drop them, so a message box is shown instead
            // of running the command.
            if ((guiManager.SessionState & (SessionState.ValidationOk | SessionState.ValidationFailed)) != 0)
            {
                var msgCaption = new LocalizedString("Calveto.Dortador.Gui.AddressManagement.Strings", "RefreshDeviceListOnModifiedTable.Title",
                    "3f58602f-b4cf-4753-901b-4696bdd03f1b", "Refresh currently not possible",
                    "messagebox shown when the user tries to refresh the device list while it contains (address) modifications which would be lost");
                var msgBody = new LocalizedString("Calveto.Dortador.Gui.AddressManagement.Strings", "RefreshDeviceListOnModifiedTable.Message",
                    "0f7d3c60-5eeb-4939-814f-9472e940201b", "The device list contains changes. Please Apply or Revert the changes before refreshing the list.",
                    "messagebox shown when the user tries to refresh the device list while it contains (address) modifications which would be lost");

                interactionManager.ShowFdtMessageBoxSure(msgCaption, msgBody, null);
            }
            else
            {
                commandExecuter.ExecuteControlCommand(toolbuttonUpdateDeviceList);
            }
        }

        /// <summary>
        /// Format displayed gateway channel as e.g. "Spur 1"
        /// </summary>
        void columnDtmChannel_CellViewerManager_QueryText(object sender, QueryViewerTextEventArgs e)
        {
            // Example: a channel value of 1 is shown as "Spur 1" with the default template. Only
            // the displayed text changes, and the cell value stays as it is.
            e.Text = resourceManagerProvider.ResourceManager.GetString(
                "Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.ChannelCell.Template",
                "6b0f773e-6a92-47b9-ace7-646d3621b9a7", "Spur {0}",
                "text for channel used in GUI's, {0} is replaced by 1-based channel index", e.Value);
        }

        #region Grid interactions

		// Make sure that the editor's background color highlights no matter
		// if the user enters the cell by clicking or using the keyboard
		private void gridDeviceList_CellEditorManager_ActivatingControl(object sender, CellEditorEventArgs e)
		{
			if (e.Control != null)
			{
				// The editor control is only present on some calls, so a null Control is skipped.
				e.Control.BackColor = SystemColors.Window;
			}
		}

		void gridDeviceList_LeavingEdit(object sender, LeavingEditEventArgs e)
		{
			// This handler expects a cell that belongs to both a column and a row, because the
			// row's tag is needed to see the device's current address.
			DbC.Assert(this, sender is ExtendedDataCell && ((ExtendedDataCell)sender).ParentColumn != null
				&& ((ExtendedDataCell)sender).ParentRow != null, "Modified cell has no parent column and/or parent row assigned!");

			var deviceTag = ((ExtendedDataCell)sender).ParentRow.Tag as GridDeviceTag;
			DbC.Assert(this, deviceTag != null, "Parent row of modified cell has no valid Tag assigned!");

			if (((ExtendedDataCell)sender).ParentColumn == this.columnDeviceAddress)
			{
				var newAddressValue = (ushort)e.NewValue;

				// Accepts 0 to 125. Address 1 is accepted only if the device already has address
				// 1. Example: a device at address 5 changed to 1 is rejected, a device at address
				// 1 may keep 1, and 126 is always rejected.
				if (newAddressValue < 0 || newAddressValue > 125 ||
					newAddressValue == 1 && deviceTag.CurrentData.Address != 1) // valid address ranges from 0 .. 125 (excluding 1)
				{
					// Cancelling keeps the cell in edit mode with the rejected value, so
					// ValueChanged does not run for it.
					e.Cancel = true; // dis-allow LeavingEdit
					interactionManager.ShowFdtMessageBoxSure(
						new LocalizedString("Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.InputError.MsgboxCaption",
						"85c4e845-0b1c-4056-98d6-66ef92fdd451", "Input Error",
						"Caption of message box shown when the user enters an invalid PA address"),
						new LocalizedString("Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.Address.InputError.MsgboxText",
						"d6382884-70dd-4817-a64c-3c91c88a09e2",
						"Entered value is not a valid address! Please enter a number between {0} and {1} (except 1 which is reserved for PA master).",
						"Text of message box shown when the user enters an invalid address ({0}=allowed min address;{1}=allowed max address)",
						0, 125), null); // reflect allowed address values in UI; out-of-bound values will trigger dialog

					return;
				}
			}
		}

		void gridDeviceList_ValidationError(object sender, CellValidationErrorEventArgs e)
		{
			// Does not cancel the edit on a validation error, so the cell stays in edit instead of
			// throwing away the input.
			e.CancelEdit = false;
		}

		/// <summary>
		/// Set while UpdateDeviceGridRow writes cell values. It stops those writes from coming back
		/// in here as if they were user edits and starting another update.
		/// </summary>
		private bool gridDeviceList_ValueChangedEventSuspended = false;
		void gridDeviceList_ValueChanged(object sender, EventArgs e)
		{
            if (gridDeviceList_ValueChangedEventSuspended)
            {
                return;
            }

            DbC.Assert(this, sender is ExtendedDataCell && ((ExtendedDataCell)sender).ParentColumn != null
                && ((ExtendedDataCell)sender).ParentRow != null, "Modified cell has no parent column and/or parent row assigned!");

            var deviceTag = ((ExtendedDataCell)sender).ParentRow.Tag as GridDeviceTag;
            DbC.Assert(this, deviceTag != null, "Parent row of modified cell has no valid Tag assigned!");

			var updateHandler = new GridUpdateHandler(this);

			if (((ExtendedDataCell)sender).ParentColumn == this.columnDeviceAddress)
			{
                // The cell value is stored as a ushort. IsModified is worked out fresh on each
                // change, so setting the address back to its original value clears the modified
                // state.
                deviceTag.CurrentData.NewAddress = (ushort)((ExtendedDataCell)sender).Value;
                deviceTag.CurrentData.IsModified = (deviceTag.CurrentData.NewAddress != deviceTag.CurrentData.Address);

                updateHandler.AddRow(((ExtendedDataCell)sender).ParentRow as Xceed.Grid.DataRow);
			}
			else
			{
				// Only the Address cell raises this event, so any other column means the handler
				// was wired to the wrong cell.
				DbC.Fail(this, "Unexpected DeviceList cell changed!");
			}

			// Apply runs even when no row was queued, so the conflict and modified state over all
			// rows is still recomputed.
			updateHandler.Apply();
		}



		#endregion

		#region Command Executer interaction

		void UpdateDeviceList_CommandStateChanged(object commandObject, bool visible, bool enabled)
		{
            toolbuttonUpdateDeviceList.Visible = visible;
            toolbuttonUpdateDeviceList.Enabled = enabled;

            // The grid's read-only state and the progress row follow whether the refresh command
            // is executing.
            var commandBusy = (commandExecuter[toolbuttonUpdateDeviceList].CommandState == ECommandState.Executing);

            // The progress row being visible means the command was running until now. A switch
            // from that to Failed opens the log so the error messages can be seen.
            if (textRowProgress.Visible && !commandBusy && (commandExecuter[toolbuttonUpdateDeviceList].CommandState == ECommandState.Failed))
            {
                // Show log if command failed due to some internal error
                sectionLog.Collapsed = false;
            }

            // Passing false to LeaveEdit drops an unfinished cell edit, because a running refresh
            // will rebuild the rows anyway.
            if (commandBusy && gridDeviceList.CurrentCell != null && gridDeviceList.CurrentCell.IsBeingEdited)
            {
                // Cancel pending cell modifications
                gridDeviceList.CurrentCell.LeaveEdit(false);
            }

            gridDeviceList.ReadOnly = commandBusy;
			textRowProgress.Visible = commandBusy;
		}

		void UpdateDeviceList_CommandPropertyChanged(object commandObject, BaseSubscriptionID id, LocalizedStringValue value)
		{
			if (id == BaseSubscriptionID.Label)
			{
				// The label and help text arrive as resource keys and are resolved to localized
				// text here.
				toolbuttonUpdateDeviceList.Text = resourceManagerProvider.ResourceManager.GetString(
					value.Value);
			}
			else if (id == BaseSubscriptionID.Help)
			{
                toolbuttonUpdateDeviceList.ToolTipText = resourceManagerProvider.ResourceManager.GetString(value.Value);
			}
		}

        private void SetDeviceAddresses_CommandStateChanged(object commandObject, bool visible, bool enabled)
        {
            // busyAnimation.Enabled tracks whether the UI is locked. Each lock is then paired with
            // exactly one unlock, even if the state callback fires several times with the same
            // state.
            var commandBusy = (commandExecuter[setDeviceAddressesCommandDataObject].CommandState == ECommandState.Executing);

            if (commandBusy && !busyAnimation.Enabled) // begin busy animation
            {
                guiManager.LockUserInterface();
                gridDeviceList.ReadOnly = true;
                
                // Starting the animation makes busyAnimation_ImageChanged paint a frame into the
                // Status cell of each modified row.
                busyAnimation.Enabled = true;
                sectionLog.Collapsed = false;

                return;
            }
            
            if (!commandBusy && busyAnimation.Enabled) // end busy animation
            {
                busyAnimation.Enabled = false;
                // Resetting sets the animation back to its first frame for the next write.
                busyAnimation.Reset();

                gridDeviceList.ReadOnly = false;
                guiManager.UnlockUserInterface();
            }
        }

        /// <summary>
        /// Animates the rows' Status columns if the current DeviceList shall be written to the device(s).
        /// </summary>
        private void busyAnimation_ImageChanged(object sender, EventArgs e)
        {
            // Only modified rows are animated. The Status cell is not watched by
            // gridDeviceList_ValueChanged, so these writes do not trigger grid updates.
            foreach (Xceed.Grid.DataRow row in gridDeviceList.DataRows)
            {
                var rowTag = row.Tag as GridDeviceTag;

                if (rowTag != null && rowTag.CurrentData.IsModified)
                {
                    row.Cells[columnStatus.Index].Value = busyAnimation.Animation[busyAnimation.AnimationIndex].Image;
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Update a grid row based on its current GridDeviceTag state.
        /// </summary>
        private void UpdateDeviceGridRow(Xceed.Grid.DataRow row, GridDeviceTag dtmData)
        {
            // Rewrites every display cell of the row from its tag, so after this call the row
            // matches the tag whatever it showed before.
            DbC.RequireParameterNotNull(this, row, dtmData);

            var resourceMgr = resourceManagerProvider.ResourceManager;

			// Set before any cell is written, so the Address cell write below does not reach
			// gridDeviceList_ValueChanged.
			gridDeviceList_ValueChangedEventSuspended = true;
			
			// Make sure we are in edit mode before proceeding to avoid multiple state changes
			if (!row.IsBeingEdited)
			{
				// Editing all cells inside one BeginEdit and EndEdit pair applies them as a single
				// row change. A row already in edit is not started again.
				row.BeginEdit();
			}

			// Update modified state marker
			row.Cells[columnStatus.Index].Value = dtmData.CurrentData.IsModified
                ? resourceManagerProvider.ResourceManager.GetImage("GUIBase.FdtIcons", "DataState.ValidModified", "e89c3dd9-b53b-4e21-a1c0-0716ada79733")
				: null;

            // Update common details
            row.Cells[columnDeviceIdent.Index].Value = dtmData.CurrentData.IdentNo;
            // The address cell shows the pending NewAddress, not the device's current Address.
            row.Cells[columnDeviceChannel.Index].Value = dtmData.CurrentData.ChannelNo;
            row.Cells[columnDeviceAddress.Index].Value = dtmData.CurrentData.NewAddress;
            row.Cells[columnDeviceTag.Index].Value = dtmData.CurrentData.Tag;
            row.Cells[columnOrderId.Index].Value = dtmData.CurrentData.DeviceIdOrOrderId;

			// Handle collisions
			if (dtmData.IsConflicted)
			{
                // A conflicted row gets the same tooltip on every cell. A row that is no longer
                // conflicted has its errors cleared so no old hint is left.
                string toolTipText = resourceMgr.GetString("Calveto.Dortador.Gui.AddressManagement.Strings", "PaDevicesTable.AddressCollisionHint",
                    "55b50ee6-5a5a-41ea-8aeb-6c7fd937f2e4",
                    "The address of this device conflicts with the address of another device on the same segment!",
                    "Tooltip text shown when user moves mouse over a cell of a conflicted device row.");

				foreach (Xceed.Grid.Cell cell in row.Cells)
				{
					cell.ErrorDescription = toolTipText;
				}
			}
			else
			{
				foreach (Xceed.Grid.Cell cell in row.Cells)
				{
					cell.ResetErrorDescription();
				}
			}

            // Submit cell changes and leave Edit mode
			row.EndEdit();

			// Cleared only after EndEdit, because committing the row can also raise cell value
			// changes.
			gridDeviceList_ValueChangedEventSuspended = false;
        }

        /// <summary>
        /// Update aggregated volatile state variables which depend on the state of all rows.
        /// </summary>
        private void UpdateVolatileStates(GridUpdateHandler updateHandler)
        {
            // Walks all rows, not only the queued ones, because one address change can create or
            // clear a conflict in another row on the same channel.
            bool isAnyDeviceInvalid = false;
            // Starts from the adapter's own modified flag, so the list still counts as modified
            // when no single row is marked.
            bool isAnyDeviceModified = deviceListAdapter.IsModified;

            foreach (Xceed.Grid.DataRow row in gridDeviceList.DataRows)
            {
                var rowTag = row.Tag as GridDeviceTag;

                if (rowTag != null)
                {
                    #region Aggregate modified state

                    isAnyDeviceModified |= rowTag.CurrentData.IsModified;

                    #endregion

                    #region Detect invalid addresses

                    // Check changed row against all other rows
                    bool isRowInvalid = false;
                    // Every row is compared with every other row, and the loop stops at the first
                    // match. Example: rows A and B on channel 2 both with NewAddress 10 each find
                    // the other, so both are marked conflicted.
                    foreach (var otherRowTag in gridDeviceList.GetTaggedRowsEnumerator<GridDeviceTag>())
                    {
                        if (otherRowTag != rowTag)
                        {
                            isRowInvalid = rowTag.ConflictsWith(otherRowTag);
                            if (isRowInvalid) break;
                        }
                    }

                    isAnyDeviceInvalid |= isRowInvalid;

                    // Only rows whose conflict flag actually changed are added for redrawing,
                    // along with the rows the caller already queued.
                    if (rowTag.IsConflicted != isRowInvalid)
                    {
                        rowTag.IsConflicted = isRowInvalid;
                        updateHandler.AddRow(row);
                    }

                    #endregion
                }
            }

            // Aggregate data valid state
            deviceListAdapter.IsValid = !isAnyDeviceInvalid;

            #region Update public data adapter

            // A rebuild from the adapter only needs its content validated. The adapter's value did
            // not change, so no value notification is sent.
            if (updateHandler.IsExternalUpdate)
            {
                // Handle changes from polling device by triggering adapter validation if necessary.
                // Note that the adapter must not receive a value changed notification since its value has not changed.
                deviceListAdapter.TriggerContentValidation();
            }
            else
            {
                // Handle changes originated from user interaction by writing through data adapter, e.g.
                // trigger its value notification firing out IsModified changes (if necessary).
                if (isAnyDeviceModified)
                {
                    // The handler is taken off during TriggerValueChanged and put back afterwards.
                    // Otherwise deviceListAdapter_ValueChanged would clear and rebuild every row
                    // in the middle of the user's edit.
                    deviceListAdapter.ValueChanged -= deviceListAdapter_ValueChanged;
                    deviceListAdapter.TriggerValueChanged();
                    deviceListAdapter.ValueChanged += deviceListAdapter_ValueChanged;
                    // Ends the edit on the adapter after it has been notified. Nothing is written
                    // through when no device and the adapter itself are unmodified.
                    deviceListAdapter.EditDone();
                }
            }

            #endregion
        }

        #endregion
    }
}
