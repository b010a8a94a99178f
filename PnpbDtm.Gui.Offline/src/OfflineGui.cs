/*
 * Shows the configured DTM list from the "TopologyManagement.ConfiguredDtms" data path in a grid
 * grouped by channel, lets the user edit each DTM's tag and address, and hands the edited list
 * back when written. When the adapter's value changes, the grid is rebuilt and each row's Tag
 * holds a DtmData pairing the received DTM with a working clone. Cell edits change only the clone
 * and its state. Each change queues rows in a GridUpdateHandler, whose Apply first recomputes
 * conflicts, validity and the dirty signal, then redraws the queued rows. A suspension flag keeps
 * those redraw writes from re-entering the cell change handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBaseModule;
using PnpbDtm.Gui.Common;
using PnpbDtm.Shared;
using Xceed.Grid;

namespace PnpbDtm.Gui.Offline
{
	public class OfflineGui : BaseForm
	{
		/// <summary>
		/// Bridge to the data path: its Value supplies the DTMs shown, its GetWriteValue event
		/// collects the edited list, and its IsValid, EditDone and trigger calls report state to
		/// the host.
		/// </summary>
		private DtmListAdapter dtmListAdapter;
		/// <summary>
		/// True only while UpdateDtmGridRow writes cell values, so those programmatic writes are
		/// not treated as user edits that would change DtmData state and start another update.
		/// </summary>
		private bool gridDtmList_ValueChangedEventSuspended = false;
		/// <summary>
		/// Localized format string whose {0} receives the DTM address; it stays null until
		/// OnResourceManagerProviderInitialization has run.
		/// </summary>
		private string admAutoAddressString;

		#region Windows Forms Controls
		private System.ComponentModel.IContainer components;
		protected PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedGridControl gridDtmList;
		private Xceed.Grid.Column columnDtmTag;
		private Xceed.Grid.Column columnDtmAddress;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataRow dataRowTemplateDtmList;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplate1column1;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplate1column2;
		private Xceed.Grid.GroupByRow groupByRow1;
		private Xceed.Grid.ColumnManagerRow columnManagerRow1;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column1;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column2;
		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelDtmList;
		private PrireLin.Components.GUI.NativeControls.GroupingSection sectionMain;
		private Xceed.Grid.Column columnDtmChannel;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplateDtmListcolumn1;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column11;
		private Xceed.Grid.Group groupChannel;
		private Xceed.Grid.GroupManagerRow groupManagerRow1;
		private PnpbDtm.Gui.Common.IdentificationAreaOffline identificationArea;
		private Xceed.Grid.Column columnManufacturer;
		private Xceed.Grid.Column columnDeviceType;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplateDtmListcolumn11;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplateDtmListcolumn2;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column12;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column21;
		private Xceed.Grid.Column columnStatus;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplateDtmListcolumn12;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column13;
		#endregion

		#region Constructors
		public OfflineGui() : base()
		{
			// Must run first: the column, template and grid fields used below are created here.
			this.InitializeComponent();
			GuiBaseControlPort.ForceRealReference();

			// adjust column description which shall be used when user widens DtmTag cell 
			this.gridDtmList.AutoSizeColumn = this.columnDtmTag;
			this.gridDtmList.AutoSizeColumnMode = ColumnAutoSizeMode.Always;

			// register for editing event in order to adjust gui design accordingly
			this.dataRowTemplateDtmList.Cells[this.columnDtmTag.Index].CellEditorManager.SettingControlAppearance += new Xceed.Grid.Editors.CellEditorEventHandler(this.gridDtmList_CellEditorManager_ActivatingControl);
			this.dataRowTemplateDtmList.Cells[this.columnDtmAddress.Index].CellEditorManager.SettingControlAppearance += new Xceed.Grid.Editors.CellEditorEventHandler(this.gridDtmList_CellEditorManager_ActivatingControl);

			// register for change events executed directly after each editing step
			this.dataRowTemplateDtmList.Cells[this.columnDtmTag.Index].ValueChanged += new EventHandler(this.gridDtmList_ValueChanged);
			// The address cell is checked in LeavingEdit before its value is committed, so the
			// ValueChanged handler can parse it without a fallback; the tag cell has no such check
			// and accepts any text.
			this.dataRowTemplateDtmList.Cells[this.columnDtmAddress.Index].LeavingEdit += new LeavingEditEventHandler(this.gridDtmList_LeavingEdit);
			this.dataRowTemplateDtmList.Cells[this.columnDtmAddress.Index].ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.gridDtmList_ValidationError);
			this.dataRowTemplateDtmList.Cells[this.columnDtmAddress.Index].ValueChanged += new EventHandler(this.gridDtmList_ValueChanged);

			// create the dtm list adapter and glue to list gui
			this.dtmListAdapter = new DtmListAdapter();
			// DataPathValid is set together with DataPath before registration, so the GUI manager
			// treats the adapter as bound from the start.
			this.dtmListAdapter.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.ConfiguredDtms");
			this.dtmListAdapter.DataPathValid = true;
			this.dtmListAdapter.ValueChanged += new System.EventHandler(this.dtmListAdapter_ValueChanged);
			this.dtmListAdapter.GetWriteValue += new EventHandler<DtmListAdapter.GetWriteValueEventArgs>(this.dtmListAdapter_GetWriteValue);
			this.guiManager.RegisterManageableControl(this.dtmListAdapter);
		}
		#endregion

		#region Lifecycle Callbacks
		protected override void OnResourceManagerProviderInitialization(object sender, EventArgs e)
		{
			base.OnResourceManagerProviderInitialization(sender, e);

			// initialize localization enabled resources
			IResourceManager resourceManager = this.resourceManagerProvider.ResourceManager;

			this.sectionMain.HeaderCaption.Text = resourceManager.GetString(
				"PnpbDtm.Gui.Offline.Strings",
				"SectionConfiguredDtms.Caption",
				"5cd2310c-61a3-41de-909f-929cc4e5fa71",
				"DTM address assignment",
				"na");

			this.columnDtmTag.Title = resourceManager.GetString(
				"PnpbDtm.Gui.Offline.Strings",
				"ConfiguredDtmsTable.ColumnDtmTag.Caption",
				"8c2339bf-c4a4-4f37-861f-ed1f47804cc3",
				"Tag",
				"na");

			this.columnDtmAddress.Title = resourceManager.GetString(
				"PnpbDtm.Gui.Offline.Strings",
				"ConfiguredDtmsTable.ColumnDtmAdress.Caption",
				"33d6cbf5-d495-41ab-9c7e-d4f5e0cae770",
				"Address",
				"na");

			this.columnManufacturer.Title = resourceManager.GetString(
				"PnpbDtm.Gui.Offline.Strings",
				"ConfiguredDtmsTable.ColumnManufacturer.Caption",
				"ed64896c-2164-4617-abf6-903b0479fcb4",
				"Manufacturer",
				"na");

			this.columnDeviceType.Title = resourceManager.GetString(
				"PnpbDtm.Gui.Offline.Strings",
				"ConfiguredDtmsTable.ColumnDeviceType.Caption",
				"8f0d2d41-519c-4d7e-a1f2-bd17b89ab87c",
				"Device type",
				"na");

			this.admAutoAddressString = resourceManager.GetString(
				"PnpbDtm.Gui.Offline.Strings",
				"ConfiguredDtmsTable.AdmAddress.AutoAddressString",
				"9974779b-568d-4ee2-bddf-8424b72a2caa",
				"AutoDetect ({0})",
				"Address string shown for ADM modules ({0} symbolic address shown in quanevel)");
		}
		#endregion

		#region Gui Event Handler
		/// <summary>
		/// Rebuilds every row from the adapter's list. The handler is created as external, so
		/// UpdateVolatileStates only triggers content validation and does not mark the controller
		/// dirty for data that came from outside. Rows are queued and applied once, so the
		/// all-pairs conflict scan runs once for the whole list rather than after each added row.
		/// An empty list leaves an empty grid and a valid adapter.
		/// </summary>
		private void dtmListAdapter_ValueChanged(object sender, EventArgs e)
		{
			// refresh dtm list table
			// for efficiant implementation we have to suspend table volatile state calculation while adding a bunch of dtms
			this.gridDtmList.DataRows.Clear();
			var updateHandler = new GridUpdateHandler(this, null, true);
			foreach (ConfiguredDtm dtm in this.dtmListAdapter.Value)
			{
				var newRow = gridDtmList.DataRows.AddNew();
				newRow.Tag = new DtmData(dtm);
				updateHandler.AddRow(newRow);
			}
			updateHandler.Apply();
		}

		/// <summary>
		/// Fills the outgoing list with clones of each row's CurrentData, so later grid edits do
		/// not alter objects already handed to the adapter. A DTM whose original state was New but
		/// is now Modified is written with state New, so editing a not yet saved DTM keeps it New;
		/// any other state is copied as is.
		/// </summary>
		private void dtmListAdapter_GetWriteValue(object sender, DtmListAdapter.GetWriteValueEventArgs e)
		{
			foreach (DtmData dtmData in this.gridDtmList.GetTaggedRowsEnumerator<DtmData>(false))
			{
				// Prepare original 
				if ((dtmData.CurrentData.State == ConfiguredDtm.DtmState.Modified) && (dtmData.OriginalData.State == ConfiguredDtm.DtmState.New))
				{
					e.DtmList.Add(
						ConfiguredDtm.Clone(
							dtmData.CurrentData, 
							new ConfiguredDtm.DtmState?(ConfiguredDtm.DtmState.New)));
				}
				else
				{
					e.DtmList.Add(dtmData.CurrentData.Clone() as ConfiguredDtm);
				}
			}
		}

		/// <summary>
		/// Gives the editor control of the tag and address cells the normal window background; a
		/// null control is ignored.
		/// </summary>
		private void gridDtmList_CellEditorManager_ActivatingControl(object sender, Xceed.Grid.Editors.CellEditorEventArgs e)
		{
			if (e.Control != null)
			{
				e.Control.BackColor = SystemColors.Window;
			}
		}

		private void gridDtmList_LeavingEdit(object sender, LeavingEditEventArgs e)
		{
			// Verify input
			ExtendedDataCell cell = sender as ExtendedDataCell;
			// Both handlers rely on every data row carrying a DtmData in its Tag, which
			// dtmListAdapter_ValueChanged sets for each row it adds.
			DbC.Assert(this, (cell != null) && (cell.ParentColumn != null) && (cell.ParentRow != null), "Modified cell has no parent column and/or parent row assigned!");
			DtmData data = cell.ParentRow.Tag as DtmData;
			DbC.Assert(this, (data != null), "Parent row of modified cell has no valid Tag assigned!");

			// Validate
			if (cell.ParentColumn == this.columnDtmAddress)
			{
				// Fetch potential address
				string newText = e.NewValue as string;
				uint newAddress = 0;
				if (String.IsNullOrEmpty(newText) || !UInt32.TryParse(newText, out newAddress) || newAddress < 3u || newAddress > 48u)
				{
					e.Cancel = true;
					this.interactionManager.ShowFdtMessageBoxSure(
						new LocalizedString(
							"PnpbDtm.Gui.Offline.Strings",
							"ConfiguredDtmsTable.InputError.MsgboxCaption",
							"b805f93c-6f74-4528-8e0d-82d420e6bffe",
							"Input Error",
							"Caption of message box shown when the user enters an invalid IP/tag"),
						new LocalizedString(
							"PnpbDtm.Gui.Offline.Strings",
							"ConfiguredDtmsTable.Address.InputError.MsgboxText",
							"0b2a3595-fbe2-476f-8223-a48c9b604322",
							"Entered value is not a valid address! Please enter a number between {0} and {1}",
							"Text of message box shown when the user enters an invalid address ({0}=allowed min address;{1}=allowed max address)",
							3,
							48),
						null);
				}
			}
		}

		/// <summary>
		/// Sets CancelEdit to false, so a validation error does not cancel the edit; rejecting bad
		/// addresses is left to LeavingEdit.
		/// </summary>
		private void gridDtmList_ValidationError(object sender, CellValidationErrorEventArgs e)
		{
			// Shall be fired in case of inproper entered address values - verified in LeavingEdit
			e.CancelEdit = false;
		}

		/// <summary>
		/// Copies the edited tag or address into the working clone and sets its state: Modified if
		/// the value differs from the original, otherwise the original state again. For example,
		/// original tag "A" marked Unchanged: typing "B" gives Modified, typing "A" again gives
		/// Unchanged.
		/// </summary>
		private void gridDtmList_ValueChanged(object sender, System.EventArgs e)
		{
			// Call my switch-off
			if (this.gridDtmList_ValueChangedEventSuspended)
			{
				return;
			}

			// Verify input
			ExtendedDataCell cell = sender as ExtendedDataCell;
			DbC.Assert(this, (cell != null) && (cell.ParentColumn != null) && (cell.ParentRow != null), "Modified cell has no parent column and/or parent row assigned!");
			DtmData data = cell.ParentRow.Tag as DtmData;
			DbC.Assert(this, (data != null), "Parent row of modified cell has no valid Tag assigned!");

			// Determine and perform changes
			var updateHandler = new GridUpdateHandler(this);
			if (cell.ParentColumn == this.columnDtmTag)
			{
				// A null cell value is stored as an empty tag.
				string newTag = cell.Value as string ?? String.Empty;
				data.CurrentData.Tag = newTag;
				data.CurrentData.State = (data.CurrentData.Tag != data.OriginalData.Tag) ? ConfiguredDtm.DtmState.Modified : data.OriginalData.State;
				updateHandler.AddRow(cell.ParentRow as DataRow);
			}
			else if (cell.ParentColumn == this.columnDtmAddress)
			{
				// Safe to parse only because LeavingEdit rejected non-numeric text; ADM rows show
				// formatted text here but their address cells are read-only and are not edited.
				data.CurrentData.Address = uint.Parse(cell.Value as string);
				data.CurrentData.State = (!data.CurrentData.Address.Equals(data.OriginalData.Address)) ? ConfiguredDtm.DtmState.Modified : data.OriginalData.State;
				updateHandler.AddRow(cell.ParentRow as DataRow);
			}
			else
			{
				DbC.Fail(this, "Unexpected DtmList cell changed!");
			}
			// Not external, so Apply can mark the controller dirty after the user's change.
			updateHandler.Apply();
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Writes one DtmData into its row's cells: status icon, tag, manufacturer, device type,
		/// channel title, address text and conflict hint. Must be called with a row whose Tag
		/// belongs to the given data; GridUpdateHandler.Apply is its caller.
		/// </summary>
		private void UpdateDtmGridRow(DataRow row, DtmData dtmData)
		{
			IResourceManager resManager = this.resourceManagerProvider.ResourceManager;
			DbC.RequireParameterNotNull(this, row, dtmData);

			// suspend event handling for allowing manual data change
			this.gridDtmList_ValueChangedEventSuspended = true;

			// open immediate change mode for changing cell data
			if (!row.IsBeingEdited)
			{
				row.BeginEdit();
			}

			// status
			row.Cells[this.columnStatus.Index].Value = (dtmData.CurrentData.State == ConfiguredDtm.DtmState.Modified) ? resourceManagerProvider.ResourceManager.GetImage("GUIBase.FdtIcons", "DataState.ValidModified", "18437981-c081-4520-bf88-28ae9b80ec4c") : null;

			// tag
			row.Cells[this.columnDtmTag.Index].Value = dtmData.CurrentData.Tag;

			// manufacturer and device type
			row.Cells[this.columnManufacturer.Index].Value = dtmData.CurrentData.UltimateManufacturer;
			row.Cells[this.columnDeviceType.Index].Value = dtmData.CurrentData.UltimateDeviceType;

			// channel
			if (dtmData.CurrentData.Channel == "ADMPort")
			{
				row.Cells[this.columnDtmChannel.Index].Value = resManager.GetString(
					"PnpbDtm.Shared.Strings", 
					"FdtChannel.Adm",
					"01cb99af-054d-4d1d-86cc-cac8c8bc34dd",
					"ADM channel ({0})",
					"title for channel used in GUI's, {0} is replaced by frame channel name which is used in frame tree",
					dtmData.CurrentData.Channel);
				// The address is passed to the localized format string as {0}.
				if (dtmData.CurrentData.Address == 999u)
				{
					// autodetect address
					row.Cells[this.columnDtmAddress.Index].Value = String.Format(this.admAutoAddressString, dtmData.CurrentData.Address);
				}
				else
				{
					// symbolic address (but not autodetect)
					row.Cells[this.columnDtmAddress.Index].Value = dtmData.CurrentData.Address.ToString();
				}
				row.Cells[this.columnDtmAddress.Index].ReadOnly = true;
			}
			else
			{
				// The channel number from ChannelIdent2ChannelNo is shown plus one, so channel
				// number 0 appears as "Segment 1".
				row.Cells[this.columnDtmChannel.Index].Value = resManager.GetString(
					"PnpbDtm.Shared.Strings", 
					"FdtChannel.PAChannel",
					"d9399663-0e51-4b6e-b6f8-cdcd47977c93",
					"Segment {1} ({0})",
					"title for channel used in GUI's, {0} is replaced by frame channel name which is used in frame tree, {1} is the 1 based channel number",
					dtmData.CurrentData.Channel,
					PnpbConst.Fdt.ChannelIdent2ChannelNo(dtmData.CurrentData.Channel) + 1u); // channel for data presentation shall be 1 based

				// regular dtm => address in editable
				row.Cells[this.columnDtmAddress.Index].Value = dtmData.CurrentData.Address.ToString();
			}

			// apply DTM address/tag conflicts
			if (dtmData.IsConflicted)
			{
				string conflictText = resourceManagerProvider.ResourceManager.GetString(
					"PnpbDtm.Gui.Offline.Strings",
					"ConfiguredDtmsTable.TagAddressCollisionHint",
					"01e792e6-0ac5-4632-8e6e-44406cd3324f",
					"The Address of this DTM conflicts with the Address of another DTM on the same segment!",
					"Tooltip text shown when user moves mouse over a cell of a conflicted DTM row.");
				foreach (Cell cell in row.Cells)
				{
					cell.ErrorDescription = conflictText;
				}
			}
			else
			{
				foreach (Cell cell in row.Cells)
				{
					cell.ResetErrorDescription();
				}
			}

			// close immediate view change mode
			row.EndEdit();

			// resume event handling
			this.gridDtmList_ValueChangedEventSuspended = false;
		}

		/// <summary>
		/// Recomputes, for all rows, whether there are unsaved changes and which DTMs conflict, and
		/// queues rows whose conflict flag changed into the given handler. Because Apply calls this
		/// before redrawing, rows queued here are redrawn in the same Apply.
		/// </summary>
		private void UpdateVolatileStates(GridUpdateHandler updateHandler)
		{
			// Fetch DTMs per gui channel and detect conflicts on the way
			bool addressConflictsFound = false;
			// Starts from the adapter's own modified flag; any row whose state is not Unchanged
			// also counts.
			bool unsavedChangesFound = this.dtmListAdapter.IsModified;
			foreach (DataRow row in this.gridDtmList.DataRows)
			{
				// Access
				DtmData dtm = row.Tag as DtmData;
				if (dtm != null)
				{
					// Determine unsaved changes state
					unsavedChangesFound |= dtm.CurrentData.State != ConfiguredDtm.DtmState.Unchanged;

					// Determine tag and address conflict - but skip removed rows
					bool isConflicted = false;
					// Every non-removed DTM is compared with every other non-removed DTM, so the
					// scan grows with the square of the row count. Two rows on the same channel
					// with address 5 are both flagged; if one of them is removed, neither is.
					if (dtm.CurrentData.State != ConfiguredDtm.DtmState.Removed)
					{
						foreach (DtmData compDtm in this.gridDtmList.GetTaggedRowsEnumerator<DtmData>(false))
						{
							if ((compDtm != dtm) && (compDtm.CurrentData.State != ConfiguredDtm.DtmState.Removed))
							{
								isConflicted = dtm.ConflictsWith(compDtm);
								if (isConflicted)
								{
									break;
								}
							}
						}
						addressConflictsFound |= isConflicted;
					}

					// Detect row update requests
					if (dtm.IsConflicted != isConflicted)
					{
						dtm.IsConflicted = isConflicted;
						updateHandler.AddRow(row);
					}
				}
			}

			// update DtmListAdapter's valid state
			this.dtmListAdapter.IsValid = !addressConflictsFound;

			// Check whether we are executed within an external change handling process
			if (updateHandler.IsExternalUpdate)
			{
				// Trigger content validation to signalize a validation state change to host
				this.dtmListAdapter.TriggerContentValidation();
			}
			else
			{
				// check whether we shall mark our controller dirty
				if (unsavedChangesFound)
				{
					// 1) remove value changed handler
					// 2) signalize value changed event manually
					// 3) insert value changed handler again
					// NOTE: This is necessary in order to prevent unnecessary gui refreshes
					this.dtmListAdapter.ValueChanged -= this.dtmListAdapter_ValueChanged;
					this.dtmListAdapter.TriggerValueChanged();
					this.dtmListAdapter.ValueChanged += this.dtmListAdapter_ValueChanged;

					// Trigger controller's default edit mode signalization
					// NOTE: In some scenarios the user is not able to press "apply" button when the content gets changed and we want to keep press changes after a screen change which triggers 
					//       executing ProcessData
					this.dtmListAdapter.EditDone();
				}
			}
		}
		#endregion

		#region Windows Forms Designer Generated Code
		/// <summary>
		/// Releases the designer component container when disposing, then lets the base form clean
		/// up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout: the grid fills a bordered panel inside the main section. VisibleIndex
		/// orders the columns as hidden Channel, Status, Address, Tag, Device type, Manufacturer.
		/// Rows are grouped by Channel, the group-by header row is hidden, and OK, Cancel and Apply
		/// buttons are shown.
		/// </summary>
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
			this.groupChannel = new Xceed.Grid.Group();
			this.groupManagerRow1 = new Xceed.Grid.GroupManagerRow();
			this.panelDtmList = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.sectionMain = new PrireLin.Components.GUI.NativeControls.GroupingSection();
			this.identificationArea = new PnpbDtm.Gui.Common.IdentificationAreaOffline();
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
			// interactionManager
			this.interactionManager.DefaultControl = ((PrireLin.Components.GUI.NativeControls.IDialogActionExecuter)(this.actionArea));
			// codiaTooltip
			this.codiaTooltip.InitialDelay = 2000;
			// messageArea
			this.messageArea.Size = new System.Drawing.Size(1048, 9);
			// panelIdentificationArea
			this.panelIdentificationArea.AutoSize = true;
			this.panelIdentificationArea.Controls.Add(this.identificationArea);
			this.panelIdentificationArea.Size = new System.Drawing.Size(1048, 64);
			// panelUserToolbar
			this.panelUserToolbar.Size = new System.Drawing.Size(959, 25);
			// panelContent
			this.panelContent.Controls.Add(this.sectionMain);
			this.panelContent.Location = new System.Drawing.Point(0, 99);
			this.panelContent.Padding = new System.Windows.Forms.Padding(3);
			this.panelContent.Size = new System.Drawing.Size(1048, 513);
			// panelActionArea
			this.panelActionArea.AutoSize = true;
			this.panelActionArea.Controls.Add(this.actionArea);
			this.panelActionArea.Location = new System.Drawing.Point(0, 612);
			this.panelActionArea.Size = new System.Drawing.Size(1048, 45);
			// actionArea
			this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.OkCancelApply;
			this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
			this.actionArea.CancelButton = PrireLin.Frameworks.GUIBase.SessionAction.Cancel;
			this.actionArea.DefaultButton = PrireLin.Frameworks.GUIBase.SessionAction.Ok;
			this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
			this.actionArea.Location = new System.Drawing.Point(0, 0);
			this.actionArea.Name = "actionArea";
			this.actionArea.Size = new System.Drawing.Size(1048, 45);
			this.actionArea.TabIndex = 0;
			// gridDtmList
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
			this.gridDtmList.GroupTemplates.Add(this.groupChannel);
			this.gridDtmList.Location = new System.Drawing.Point(0, 0);
			this.gridDtmList.Name = "gridDtmList";
			this.gridDtmList.RowSelectorPane.Visible = false;
			this.gridDtmList.SelectionMode = System.Windows.Forms.SelectionMode.One;
			this.gridDtmList.SingleClickEdit = true;
			this.gridDtmList.Size = new System.Drawing.Size(1024, 485);
			this.gridDtmList.TabIndex = 0;
			// columnDtmTag
			this.columnDtmTag.Title = "";
			this.columnDtmTag.VisibleIndex = 3;
			this.columnDtmTag.Width = 160;
			this.columnDtmTag.Initialize("Tag", typeof(string));
			// columnDtmAddress
			this.columnDtmAddress.Title = "";
			this.columnDtmAddress.VisibleIndex = 2;
			this.columnDtmAddress.Width = 120;
			this.columnDtmAddress.Initialize("Address", typeof(string));
			// columnDtmChannel
			this.columnDtmChannel.Title = "";
			this.columnDtmChannel.Visible = false;
			this.columnDtmChannel.VisibleIndex = 0;
			this.columnDtmChannel.Initialize("Channel", typeof(string));
			// columnManufacturer
			this.columnManufacturer.ReadOnly = true;
			this.columnManufacturer.Title = " ";
			this.columnManufacturer.VisibleIndex = 5;
			this.columnManufacturer.Width = 180;
			this.columnManufacturer.Initialize("Manufacturer", typeof(string));
			// columnDeviceType
			this.columnDeviceType.ReadOnly = true;
			this.columnDeviceType.Title = " ";
			this.columnDeviceType.VisibleIndex = 4;
			this.columnDeviceType.Width = 180;
			this.columnDeviceType.Initialize("DeviceType", typeof(string));
			// dataRowTemplateDtmList
			this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplate1column1);
			this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplate1column2);
			this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplateDtmListcolumn1);
			this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplateDtmListcolumn11);
			this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplateDtmListcolumn2);
			this.dataRowTemplateDtmList.Cells.Add(this.celldataRowTemplateDtmListcolumn12);
			this.dataRowTemplateDtmList.VerticalAlignment = Xceed.Grid.VerticalAlignment.Center;
			// celldataRowTemplate1column1
			this.celldataRowTemplate1column1.Initialize("Tag");
			// celldataRowTemplate1column2
			this.celldataRowTemplate1column2.Initialize("Address");
			// celldataRowTemplateDtmListcolumn1
			this.celldataRowTemplateDtmListcolumn1.Initialize("Channel");
			// celldataRowTemplateDtmListcolumn11
			this.celldataRowTemplateDtmListcolumn11.Initialize("Manufacturer");
			// celldataRowTemplateDtmListcolumn2
			this.celldataRowTemplateDtmListcolumn2.Initialize("DeviceType");
			// groupByRow1
			this.groupByRow1.Visible = false;
			// columnManagerRow1
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column2);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column11);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column12);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column21);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column13);
			// cellcolumnManagerRow1column1
			this.cellcolumnManagerRow1column1.Initialize("Tag");
			// cellcolumnManagerRow1column2
			this.cellcolumnManagerRow1column2.Initialize("Address");
			// cellcolumnManagerRow1column11
			this.cellcolumnManagerRow1column11.Initialize("Channel");
			// cellcolumnManagerRow1column12
			this.cellcolumnManagerRow1column12.Initialize("Manufacturer");
			// cellcolumnManagerRow1column21
			this.cellcolumnManagerRow1column21.Initialize("DeviceType");
			// groupChannel
			this.groupChannel.GroupBy = "Channel";
			this.groupChannel.HeaderRows.Add(this.groupManagerRow1);
			// groupManagerRow1
			this.groupManagerRow1.TitleFormat = "%GroupTitle%";
			// panelDtmList
			this.panelDtmList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelDtmList.Controls.Add(this.gridDtmList);
			this.panelDtmList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDtmList.Location = new System.Drawing.Point(8, 12);
			this.panelDtmList.Name = "panelDtmList";
			this.panelDtmList.Size = new System.Drawing.Size(1026, 487);
			this.panelDtmList.TabIndex = 0;
			// sectionMain
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionMain, true);
			this.sectionMain.Controls.Add(this.panelDtmList);
			this.sectionMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sectionMain.HeaderType = PrireLin.Components.GUI.NativeControls.GroupingSectionHeaderType.Standard;
			this.sectionMain.Location = new System.Drawing.Point(3, 3);
			this.sectionMain.Name = "sectionMain";
			this.sectionMain.PaddingInner = new System.Windows.Forms.Padding(8);
			this.sectionMain.Size = new System.Drawing.Size(1042, 507);
			this.sectionMain.TabIndex = 0;
			// identificationArea
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationArea, true);
			this.identificationArea.AutoSize = true;
			this.identificationArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.guiManager.SetManagedByGuiFramework(this.identificationArea, true);
			this.identificationArea.Location = new System.Drawing.Point(0, 0);
			this.identificationArea.Name = "identificationArea";
			this.identificationArea.Size = new System.Drawing.Size(1048, 64);
			this.identificationArea.TabIndex = 0;
			// columnStatus
			this.columnStatus.ReadOnly = true;
			this.columnStatus.Title = "";
			this.columnStatus.VisibleIndex = 1;
			this.columnStatus.Width = 32;
			this.columnStatus.Initialize("Status", typeof(System.Drawing.Image));

			this.cellcolumnManagerRow1column13.Initialize("Status");
			this.celldataRowTemplateDtmListcolumn12.Initialize("Status");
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
		#endregion

		#region Helper classes
		/// <summary>
		/// Pairs the DTM received from the adapter with a working clone; edits go to CurrentData
		/// only, so OriginalData stays the reference that decides whether a value counts as
		/// modified.
		/// </summary>
		private class DtmData
		{
			public ConfiguredDtm OriginalData { get; private set; }
			public ConfiguredDtm CurrentData { get; private set; }
			/// <summary>
			/// Set only by UpdateVolatileStates; UpdateDtmGridRow reads it to show or clear the
			/// conflict hint.
			/// </summary>
			public bool IsConflicted { get; set; }

			public DtmData(ConfiguredDtm originalData)
			{
				this.OriginalData = originalData;
				this.CurrentData = originalData.Clone() as ConfiguredDtm;
			}

			public void Reset()
			{
				this.IsConflicted = false;
				this.CurrentData = this.OriginalData.Clone() as ConfiguredDtm;
			}

			/// <summary>
			/// True when the other DTM's working copy has the same channel string and the same
			/// address; null gives false. Removed state is not checked here, so callers skip
			/// removed DTMs themselves.
			/// </summary>
			public bool ConflictsWith(DtmData compData)
			{
				if ((compData != null) && (compData.CurrentData.Channel == this.CurrentData.Channel) && (compData.CurrentData.Address == this.CurrentData.Address))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Collects rows to redraw after a change, without duplicates, and carries whether the
		/// change came from the adapter (external) or from the user.
		/// </summary>
		private class GridUpdateHandler
		{
			private OfflineGui gridHost;
			private bool isExternalUpdate;
			private List<DataRow> rowsToUpdate = new List<DataRow>();

			/// <summary>
			/// A null row is accepted and ignored by AddRow, so a handler can start with no queued
			/// rows.
			/// </summary>
			public GridUpdateHandler(OfflineGui gridHost, DataRow rowToUpdate = null, bool isExternalUpdate = false)
			{
				this.gridHost = gridHost;
				this.isExternalUpdate = isExternalUpdate;
				this.AddRow(rowToUpdate);
			}

			public bool IsExternalUpdate
			{
				get
				{
					return this.isExternalUpdate;
				}
			}

			public int RowCount
			{
				get
				{
					return this.rowsToUpdate.Count;
				}
			}

			/// <summary>
			/// Null rows and rows already queued are skipped, so each row is redrawn at most once
			/// per Apply.
			/// </summary>
			public void AddRow(DataRow rowToUpdate)
			{
				if ((rowToUpdate != null) && !this.rowsToUpdate.Contains(rowToUpdate))
				{
					this.rowsToUpdate.Add(rowToUpdate);
				}
			}

			/// <summary>
			/// Order matters: UpdateVolatileStates runs first so rows whose conflict flag changed
			/// are queued, then every queued row is redrawn. Each queued row must carry a DtmData
			/// tag.
			/// </summary>
			public void Apply()
			{
				this.gridHost.UpdateVolatileStates(this);
				foreach (DataRow row in this.rowsToUpdate)
				{
					DtmData data = row.Tag as DtmData;
					DbC.Assert(this, (data != null), "Row has no/invalid tag object!");
					this.gridHost.UpdateDtmGridRow(row, data);
				}
			}
		}
		#endregion
	}
}
