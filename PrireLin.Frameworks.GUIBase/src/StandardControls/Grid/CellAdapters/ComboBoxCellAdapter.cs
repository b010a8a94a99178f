/*
 * Binds a grid cell to a data type adapter that also implements IListAdapter, and shows the label
 * of the list entry whose value equals the adapter's ListValue, optionally followed by the unit.
 * The adapter's events drive the cell. StateChanged switches the cell between a grey read-only
 * setup and one with a viewer and, when writable, an editor. ValueChanged, ListChanged and
 * UnitChanged all end in UpdateCellValue. The nested editor manager fills a cloned WinComboBox
 * from the cached listEntries and wires selection and key events to the adapter between activation
 * and deactivation. Viewer and editor managers are shared per grid through its CellManagers
 * dictionary.
 */
using System;
using System.Collections.Generic;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using Xceed.Grid;
using System.Drawing;
using Xceed.Grid.Viewers;
using Xceed.Grid.Editors;
using Xceed.Editors;
using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters
{
    /// <summary>
    /// Adapter of editable/view-only combo boxes. Actually it may be used to lookup the value with a selected entry of a registered list.
    /// </summary>
    public class ComboBoxCellAdapter : CodiaCellAdapterBase
    {
        /// <summary>
        /// The cell's value is the label text (plus an optional unit) that UpdateCellValue writes,
        /// so the column holds strings rather than list values.
        /// </summary>
        public static readonly Type ColumnDataType = typeof(string);

        /// <summary>
        /// Upper bound for visible drop-down rows. SetControlValueCore takes the smaller of this
        /// and the list size, so 3 entries give 3 rows and 20 entries give 8.
        /// </summary>
        private int maxDropDownItems = 8;

        /// <summary>
        /// Held as the base type for the common adapter API. The constructor guarantees it also
        /// implements IListAdapter, which makes the repeated casts below succeed.
        /// </summary>
        private DataTypeAdapterBase dataTypeAdapter;

        /// <summary>
        /// Set only while an editor is active, from CellEditorManager_ActivateControlCore until
        /// CellEditorManager_DeactivateControlCore. The tooltip and selection handlers depend on
        /// it.
        /// </summary>
        private Control editorControl;
        /// <summary>
        /// Cache of the adapter's list, shared with the nested editor manager. It stays null until
        /// first needed and is replaced on every ListChanged.
        /// </summary>
        private IList<IListAdapterEntry> listEntries;

        /// <summary>
        /// Constructor of comboboxes with list adapters.
        /// </summary>
        /// <param name="dataTypeAdapter">Data type adapter which must implement <see cref="IListAdapter"/></param>
        public ComboBoxCellAdapter(DataTypeAdapterBase dataTypeAdapter)
        {
            // Every value lookup goes through IListAdapter, so other adapters are rejected here
            // before any event is subscribed.
            IListAdapter listAdapter = dataTypeAdapter as IListAdapter;
            if (listAdapter == null)
            {
                throw new ArgumentException("dataTypeAdapter must be of type IListAdapter", "dataTypeAdapter");
            }

            this.dataTypeAdapter = dataTypeAdapter;
            // The adapter starts read-only; StateChanged switches it to UserChangeable only when
            // the cell is visible, enabled and writable.
            this.dataTypeAdapter.ControlType = ParameterControlType.ReadOnly;
            this.dataTypeAdapter.StateChanged += new ControlStateChangedEventHandler(dataTypeAdapter_StateChanged);
            this.dataTypeAdapter.ValueChanged += new EventHandler(dataTypeAdapter_ValueChanged);
            this.dataTypeAdapter.ObtainEditTooltipLocation += new TooltipLocationEventHandler(dataTypeAdapter_ObtainEditTooltipLocation);
            this.dataTypeAdapter.Reseted += new EventHandler(dataTypeAdapter_Reseted);
            // ListChanged belongs to the IListAdapter interface, so it is subscribed through the
            // cast reference.
            listAdapter.ListChanged += new EventHandler(dataTypeAdapter_ListChanged);
        }

        public override DataTypeAdapterBaseBase[] DataTypeAdapters
        {
            // A new one-element array is built on each call, so callers cannot alter the adapter
            // field through it.
            get { return new DataTypeAdapterBaseBase[] { dataTypeAdapter }; }
        }

        public override ExtendedDataCell AssignedCell
        {
            get
            {
                return base.AssignedCell;
            }
            set
            {
                // A null cell throws before the base property is changed, so the adapter never
                // runs with a half-configured cell.
                if (value == null)
                {
                    throw new ArgumentNullException("AssignedCell");
                }

                base.AssignedCell = value;
                // Both managers are cleared so that the visible branch of StateChanged installs a
                // viewer (and editor) afresh; until then the cell stays grey, read-only and cannot
                // become current.
                AssignedCell.CellViewerManager = null;
                AssignedCell.CellEditorManager = null;
                AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                AssignedCell.ReadOnly = true;
                AssignedCell.CanBeCurrent = false;

                SetCellAdapterBackColor(false, true, false);

                // Only a CodiaCell serves as state summarizer and root path provider; for other
                // cell types these stay unset and DataPathValid is not touched.
                CodiaCell cell = value as CodiaCell;
                if (cell != null)
                {
                    dataTypeAdapter.StateSummarizer = cell;
                    dataTypeAdapter.RootPathProvider = cell;
                    dataTypeAdapter.DataPathValid = true;
                }
            }
        }

        private bool addUnitToValue = false;

        /// <summary>
        /// Adds the Unit reported by ParameterAdapter to the value reported by the ListAdapter, separated by a blank.
        /// Default is false.
        /// </summary>
        public bool AddUnitToValue
        {
            get { return addUnitToValue; }
            set
            {
                // The equality check keeps UnitChanged subscribed at most once. Removing with a
                // new delegate instance works because delegates compare by target and method.
                if (value != addUnitToValue)
                {
                    if (addUnitToValue)
                    {
                        dataTypeAdapter.UnitChanged -= new EventHandler(dataTypeAdapter_UnitChanged);
                    }

                    addUnitToValue = value;

                    if (addUnitToValue)
                    {
                        dataTypeAdapter.UnitChanged += new EventHandler(dataTypeAdapter_UnitChanged);
                    }

                    // UpdateCellValue writes to AssignedCell, so the display is refreshed only
                    // once a cell is assigned.
                    if (AssignedCell != null)
                    {
                        UpdateCellValue();
                    }
                }
            }
        }

        /// <summary>
        /// Not validated; the value is read each time the editor is filled in SetControlValueCore.
        /// </summary>
        public int MaxDropDownItems
        {
            get { return maxDropDownItems; }
            set { maxDropDownItems = value; }
        }

        #region Event Handling

        private void dataTypeAdapter_StateChanged(object sender, ControlStateChangedEventArgs e)
        {
            // When hidden, the value is cleared and the cell returns to the same read-only setup
            // the AssignedCell setter applies, including removing both managers so a later visible
            // state reinstalls them.
            if (!e.Visible)
            {
                AssignedCell.Value = null;
                AssignedCell.CellViewerManager = null;
                AssignedCell.CellEditorManager = null;
                AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                AssignedCell.CanBeCurrent = false;
                AssignedCell.ReadOnly = true;
                SetCellAdapterBackColor(false, true, false);
                dataTypeAdapter.ControlType = ParameterControlType.ReadOnly;
            }
            else
            {
                // The viewer is installed once per visible phase. The instance is looked up, or
                // created and stored, in the grid's CellManagers under the class's
                // StaticIdentifier, so all combo cells of one grid share it.
                if (AssignedCell.CellViewerManager == null)
                {
                    ExtendedGridControl egc = AssignedCell.GridControl as ExtendedGridControl;

                    if (egc.CellManagers.ContainsKey(ComboBoxCellViewerManager.StaticIdentifier))
                    {
                        AssignedCell.CellViewerManager = egc.CellManagers[ComboBoxCellViewerManager.StaticIdentifier] as ComboBoxCellViewerManager;
                    }
                    else
                    {
                        ComboBoxCellViewerManager cbcvm = new ComboBoxCellViewerManager();

                        egc.CellManagers.Add(ComboBoxCellViewerManager.StaticIdentifier, cbcvm);

                        AssignedCell.CellViewerManager = cbcvm;
                    }

                    // The value was cleared while hidden, so it is recomputed right after the
                    // viewer appears.
                    dataTypeAdapter_ValueChanged(this, EventArgs.Empty);
                }

                // The cell is read-only if it is disabled, marked read-only, or the list value
                // cannot be written. The third colour argument combines the last two conditions.
                if (!e.Enabled || e.ReadOnly || !(dataTypeAdapter as IListAdapter).ListValueWritable)
                {
                    SetCellAdapterBackColor(true, e.Enabled, e.ReadOnly || !(dataTypeAdapter as IListAdapter).ListValueWritable);
                    AssignedCell.ReadOnly = true;
                    dataTypeAdapter.ControlType = ParameterControlType.ReadOnly;
                }
                else
                {
                    // The editor manager is shared per grid in the same way as the viewer manager.
                    if (AssignedCell.CellEditorManager == null)
                    {
                        ExtendedGridControl egc = AssignedCell.GridControl as ExtendedGridControl;
                        if (egc.CellManagers.ContainsKey(ComboBoxCellEditorManager.StaticIdentifier))
                        {
                            AssignedCell.CellEditorManager = egc.CellManagers[ComboBoxCellEditorManager.StaticIdentifier] as ComboBoxCellEditorManager;
                        }
                        else
                        {
                            ComboBoxCellEditorManager cbcem = new ComboBoxCellEditorManager();

                            egc.CellManagers.Add(ComboBoxCellEditorManager.StaticIdentifier, cbcem);

                            AssignedCell.CellEditorManager = cbcem;
                        }
                    }

                    SetCellAdapterBackColor(true, true, false);
                    // ResetReadOnly returns the property to its default instead of forcing false.
                    AssignedCell.ResetReadOnly();
                    dataTypeAdapter.ControlType = ParameterControlType.UserChangeable;
                }

                // Text colour and CanBeCurrent depend only on Enabled. For example, an enabled but
                // read-only cell keeps normal text and can still become current.
                if (e.Enabled)
                {
                    AssignedCell.ResetCellAdapterForeColor();
                    AssignedCell.ResetCanBeCurrent();
                }
                else
                {
                    AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                    AssignedCell.CanBeCurrent = false;
                }
            }
        }

        private void dataTypeAdapter_ValueChanged(object sender, EventArgs e)
        {
            UpdateCellValue();
        }

        private void dataTypeAdapter_ListChanged(object sender, EventArgs e)
        {
            // The cache is refreshed before redrawing, so the label lookup never matches against
            // stale entries.
            listEntries = (dataTypeAdapter as IListAdapter).List;

            UpdateCellValue();
        }

        private void dataTypeAdapter_UnitChanged(object sender, EventArgs e)
        {
            UpdateCellValue();
        }

        private void dataTypeAdapter_Reseted(object sender, EventArgs e)
        {
            // Only the displayed value is cleared here; UpdateCellValue is not called, so no unit
            // appears until the next value, list or unit change.
            AssignedCell.Value = null;
        }

        private void dataTypeAdapter_ObtainEditTooltipLocation(object sender, TooltipLocationEventArgs e)
        {
            // While an editor is open, the tooltip anchors below its centre. Otherwise it sits
            // above-right of the cell's bottom-left corner in screen coordinates.
            if (editorControl != null)
            {
                e.Position = TooltipPosition.BelowCenter;
                e.PositioningControl = editorControl;
            }
            else
            {
                Rectangle cellScreenRect = CellScreenRect;

                e.Position = TooltipPosition.AboveRight;
                e.PositioningPoint = new Point(cellScreenRect.Left, cellScreenRect.Bottom);
            }
        }

        #endregion

        #region Cell Editor Support

        /// <summary>
        /// Used by SetControlValueCore to preselect the combo item whose value equals the current
        /// list value.
        /// </summary>
        private object CellEditorControl_InitialValue
        {
            get
            {
                return (dataTypeAdapter as IListAdapter).ListValue;
            }
        }

        /// <summary>
        /// The control is stored before EditBegin, so tooltip positioning requested during editing
        /// can already anchor to it.
        /// </summary>
        private void CellEditorManager_ActivateControlCore(Control editorControl)
        {
            this.editorControl = editorControl;

            dataTypeAdapter.EditBegin();
        }
        
        /// <summary>
        /// Each selection writes straight through to ListValue, so the adapter sees the new value
        /// before editing ends.
        /// </summary>
        private void CellEditorControl_SelectedValueChanged(object sender, EventArgs e)
        {
            (dataTypeAdapter as IListAdapter).ListValue = (editorControl as WinComboBox).SelectedValue;
        }

        private void CellEditorControl_KeyDown(object sender, KeyEventArgs e)
        {
            dataTypeAdapter.EditKeyDown(sender, e);
        }       

        /// <summary>
        /// EditDone comes first, then the control reference is dropped. The final UpdateCellValue
        /// replaces whatever the editor left with the label of the committed value.
        /// </summary>
        private void CellEditorManager_DeactivateControlCore(Control editorControl)
        {
            dataTypeAdapter.EditDone();

            this.editorControl = null;

            UpdateCellValue();
        }

        #endregion

        #region Worker Functions

        /// <summary>
        /// Finds the label of the first entry whose value Equals ListValue, then appends the unit
        /// if enabled. Example: ListValue 2, entries {1:"Low", 2:"High"}, Unit "bar",
        /// AddUnitToValue true gives "High bar". A null or unmatched value leaves an empty label,
        /// so the cell shows " bar".
        /// </summary>
        private void UpdateCellValue()
        {
            object value = (dataTypeAdapter as IListAdapter).ListValue;
            string cellValue = "";

            if (value != null)
            {
                // The cache is filled lazily if no ListChanged has arrived yet.
                if (listEntries == null)
                {
                    listEntries = (dataTypeAdapter as IListAdapter).List;
                }

                if (listEntries != null)
                {
                    foreach (IListAdapterEntry le in listEntries)
                    {
                        if (value.Equals(le.ListAdapterEntryValue))
                        {
                            cellValue = le.ListAdapterEntryLabel;
                            break;
                        }
                    }
                }
            }

            // The unit is appended even when no label matched, which yields a leading blank.
            if (addUnitToValue && !string.IsNullOrEmpty(dataTypeAdapter.Unit))
            {
                cellValue = cellValue + " " + dataTypeAdapter.Unit;
            }

            AssignedCell.Value = cellValue;
        }

        #endregion

        #region Cell Manager Classes

        /// <summary>
        /// Adds nothing to the base viewer; it exists so its StaticIdentifier can key a shared
        /// instance in CellManagers.
        /// </summary>
        private class ComboBoxCellViewerManager : CellViewerManager
        {
            public static readonly object StaticIdentifier = new object();
        }

        private class ComboBoxCellEditorManager : CellEditorManager
        {
            /// <summary>
            /// A per-class object identity used as the dictionary key in the grid's CellManagers.
            /// </summary>
            public static readonly object StaticIdentifier = new object();

            /// <summary>
            /// The template has a hidden Value column and a displayed Label column, with
            /// ValueMember set to Value, so SelectedValue yields the entry value while the user
            /// sees the label. AllowFreeText false limits input to list items.
            /// </summary>
            public ComboBoxCellEditorManager()
                : base(new WinComboBox(EnhancedBorderStyle.None), "SelectedValue", true, true)
            {
                WinComboBox wcbTemplate = TemplateControl as WinComboBox;

                wcbTemplate.Columns.Add(new ColumnInfo("Value", typeof(object)));
                wcbTemplate.Columns.Add(new ColumnInfo("Label", typeof(string)));
                wcbTemplate.Columns["Value"].Visible = false;

                wcbTemplate.DisplayFormat = "%Label%";

                wcbTemplate.AllowFreeText = false;

                wcbTemplate.TextPadding = new Margins(2, 2, 0, 0);
                wcbTemplate.TextBoxArea.SelectOnFocus = true;

                wcbTemplate.ValueMember = "Value";
            }

            protected override CreateControlMode CreateControlMode
            {
                // Each editor is a clone of the template built in the constructor, so the column
                // and display setup applies to every editor.
                get { return CreateControlMode.CloneTemplate; }
            }

            protected override Control CreateControl()
            {
                return (TemplateControl as WinComboBox).Clone() as WinComboBox;
            }

            /// <summary>
            /// Throws for any cell that is not an ExtendedDataCell carrying a ComboBoxCellAdapter.
            /// </summary>
            private ComboBoxCellAdapter GetCellAdapterFromCell(Cell cell)
            {
                ExtendedDataCell edc = cell as ExtendedDataCell;
                if (edc != null)
                {
                    ComboBoxCellAdapter cbca = edc.CellAdapter as ComboBoxCellAdapter;
                    if (cbca != null)
                    {
                        return cbca;
                    }
                }

                throw new InvalidOperationException("ComboBoxCellEditorManager may only be used in conjunction with ExtendedDataCells having a ComboBoxCellAdapter assigned!");
            }
            
            protected override void SetControlAppearanceCore(Control control, Cell cell)
            {
                base.SetControlAppearanceCore(control, cell);

                // The editor background is forced to the window colour after the base appearance
                // is applied.
                control.BackColor = SystemColors.Window;
            }

            /// <summary>
            /// Rebuilds the items on every call from the adapter's cached list and skips entries
            /// that are not selectable. The row limit uses the full list count, unselectable
            /// entries included. If several entries equal the initial value, the last one added
            /// stays selected.
            /// </summary>
            protected override void SetControlValueCore(Control control, Cell cell)
            {
                ComboBoxCellAdapter cbca = GetCellAdapterFromCell(cell);

                WinComboBox wcbEditor = control as WinComboBox;

                wcbEditor.Items.Clear();

                if (cbca.listEntries == null)
                {
                    cbca.listEntries = (cbca.dataTypeAdapter as IListAdapter).List;
                }

                wcbEditor.MaxDropDownItems = Math.Min(cbca.MaxDropDownItems, cbca.listEntries.Count);

                foreach (IListAdapterEntry le in cbca.listEntries)
                {
                    if (le.ListAdapterEntrySelectable)
                    {
                        ComboBoxItem cbi = new ComboBoxItem(new object[] { le.ListAdapterEntryValue, le.ListAdapterEntryLabel });

                        wcbEditor.Items.Add(cbi);

                        if (le.ListAdapterEntryValue.Equals(cbca.CellEditorControl_InitialValue))
                        {
                            wcbEditor.SelectedItem = cbi;
                        }
                    }
                }
            }

            /// <summary>
            /// The adapter records the control and begins editing before the handlers are attached
            /// and before base activation runs.
            /// </summary>
            protected override void ActivateControlCore(Control control, Cell cell)
            {
                ComboBoxCellAdapter cbca = GetCellAdapterFromCell(cell);

                cbca.CellEditorManager_ActivateControlCore(control);

                (control as WinComboBox).SelectedValueChanged += new EventHandler(cbca.CellEditorControl_SelectedValueChanged);
                (control as WinComboBox).TextBoxArea.KeyDown += new KeyEventHandler(cbca.CellEditorControl_KeyDown);

                base.ActivateControlCore(control, cell);
            }
          
            /// <summary>
            /// Returns the displayed text, meaning the label; the list value itself reaches the
            /// adapter through the SelectedValueChanged handler.
            /// </summary>
            protected override object GetControlValueCore(Control control, Cell cell, Type returnDataType)
            {
                return (control as WinComboBox).TextBoxArea.RawText;
            }

            /// <summary>
            /// Handlers are detached before the adapter ends editing and clears its control
            /// reference, so no selection event reaches it afterwards.
            /// </summary>
            protected override void DeactivateControlCore(Control control, Cell cell)
            {
                ComboBoxCellAdapter cbca = GetCellAdapterFromCell(cell);

                (control as WinComboBox).SelectedValueChanged -= new EventHandler(cbca.CellEditorControl_SelectedValueChanged);
                (control as WinComboBox).TextBoxArea.KeyDown -= new KeyEventHandler(cbca.CellEditorControl_KeyDown);

                cbca.CellEditorManager_DeactivateControlCore(control);

                base.DeactivateControlCore(control, cell);
            }
        }
        #endregion

        #region Tooltip Support

        /// <summary>
        /// A tooltip from the data type adapter takes precedence; the base tooltip is used only
        /// when that returns null.
        /// </summary>
        public override ITooltipTemplate GetTooltip(TooltipEvent ttEvent)
        {
            ITooltipTemplate toolTip = GetTooltip(ttEvent, dataTypeAdapter);
            if (toolTip != null)
                return toolTip;

            return base.GetTooltip(ttEvent);
        }

        #endregion

        #region Accessibility Support

        /// <summary>
        /// Adds three identifiers after the base ones; GetAccessibleObject answers each of them.
        /// </summary>
        public override void GetAccessibleObjects(System.Collections.Specialized.StringCollection objectIdentifiers)
        {
            base.GetAccessibleObjects(objectIdentifiers);

            objectIdentifiers.Add(MsaaValueIdentifier);
            objectIdentifiers.Add(MsaaUnitIdentifier);
            objectIdentifiers.Add(MsaaParameterStateIdentifier);
        }


        public override object GetAccessibleObject(string objectIdentifier)
        {
            switch (objectIdentifier)
            {
                case MsaaValueIdentifier:
                    // Returns the raw list value as text, not its label; a null value gives "".
                    return ((dataTypeAdapter as IListAdapter).ListValue ?? "").ToString();
                case MsaaUnitIdentifier:
                    return dataTypeAdapter.Unit ?? "";
                case MsaaParameterStateIdentifier:
                    return dataTypeAdapter.DataState.ToString() ?? "";
                default:
                    return base.GetAccessibleObject(objectIdentifier);
            }
        }

        #endregion
    }
}
