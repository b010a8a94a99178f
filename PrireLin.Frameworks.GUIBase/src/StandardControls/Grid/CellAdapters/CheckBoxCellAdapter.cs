/*
 * Shows a boolean data type adapter as a check box cell in an Xceed grid and keeps the two in
 * step. The constructor accepts only an adapter that implements IBooleanAdapter, starts it as
 * read-only and subscribes to its state, value, reset and tooltip events. Assigning a cell puts it
 * into a grey, read-only state with no viewer or editor. The StateChanged handler then attaches a
 * per-grid shared CheckBoxViewer and, when editing is allowed, a CheckBoxEditorManager, and copies
 * the adapter value into the cell as a BooleanThreeState. While the editor is active, the manager
 * calls EditBegin, forwards check changes and key presses to the adapter, and calls EditDone on
 * deactivation.
 */
namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters
{
    using System;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;

    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
    using PrireLin.Components.GUI.NativeControls.Classes;
    using PrireLin.Components.GUI.Xceed;
    using PrireLin.Components.GUI.Xceed.Grid;
    using PrireLin.Frameworks.GUIBase.AggregationClasses;
    using PrireLin.Frameworks.GUIBase.DataTypeAdapters;

    using Xceed.Editors;
    using Xceed.Grid;
    using Xceed.Grid.Editors;
    using Xceed.Grid.Viewers;
    using Xceed.UI;

    /// <summary>
    /// A cell adapter for <see cref="IBooleanAdapter"/>.
    /// </summary>
    public class CheckBoxCellAdapter : CodiaCellAdapterBase
    {
        /// <summary>
        /// Guaranteed by the constructor to implement IBooleanAdapter, so every cast to
        /// IBooleanAdapter in this class yields a non-null reference.
        /// </summary>
        private DataTypeAdapterBase dataTypeAdapter;
        /// <summary>
        /// Holds the active WinCheckBox between editor activation and deactivation and is null
        /// otherwise; tooltip placement and CellEditorControl_CheckStateChanged depend on it.
        /// </summary>
        private Control editorControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCellAdapter"/> class.
        /// </summary>
        /// <param name="dataTypeAdapter">The data type adapter.</param>
        /// <exception cref="T:ArgumentException">
        /// <paramref name="dataTypeAdapter"/> is not of type <see cref="IBooleanAdapter"/>.
        /// </exception>
        /// <remarks>The adbapter' <see cref="CodiaControlBase.ControlType"/> property is being set to
        /// <see cref="ParameterControlType.ReadOnly"/></remarks>
        public CheckBoxCellAdapter(DataTypeAdapterBase dataTypeAdapter)
            : base()
        {
            if (!(dataTypeAdapter is IBooleanAdapter))
            {
                throw new ArgumentException(
                    "dataTypeAdapter must be of type IBooleanAdapter", "dataTypeAdapter");
            }
            this.dataTypeAdapter = dataTypeAdapter;
            // The adapter stays ReadOnly until a StateChanged event reports a visible, enabled,
            // non-read-only state with a writable bool value.
            this.dataTypeAdapter.ControlType = ParameterControlType.ReadOnly;
            this.dataTypeAdapter.StateChanged += this.dataTypeAdapter_StateChanged;
            this.dataTypeAdapter.ValueChanged += this.dataTypeAdapter_ValueChanged;
            this.dataTypeAdapter.ObtainEditTooltipLocation += this.dataTypeAdapter_ObtainEditTooltipLocation;
            this.dataTypeAdapter.Reseted += this.dataTypeAdapter_Reseted;
        }

        #region Overriden Properties

        /// <summary>
        /// Gets the <see cref="DataTypeAdapters"/>
        /// used by this CellAdapter.
        /// </summary>
        public override DataTypeAdapterBaseBase[] DataTypeAdapters
        {
            get
            {
                // A new one-element array is built on each read, so callers cannot replace the
                // stored adapter through it.
                return new DataTypeAdapterBaseBase[]
                    {
                        this.dataTypeAdapter
                    };
            }
        }

        /// <summary>
        /// Gets the type of the column data.
        /// </summary>
        /// <value>The type of the column data.</value>
        public static readonly Type ColumnDataType = typeof(BooleanThreeState);

        /// <summary>
        /// Gets or sets the assigned cell.
        /// </summary>
        /// <value>The assigned cell.</value>
        public override ExtendedDataCell AssignedCell
        {
            get
            {
                return base.AssignedCell;
            }
            set
            {
                // Rejected because this setter and every event handler dereference AssignedCell.
                if (value == null)
                {
                    throw new ArgumentNullException("AssignedCell");
                }
                base.AssignedCell = value;

                // Leaves the cell in the same hidden state that StateChanged produces when
                // e.Visible is false. With no viewer attached, the ValueChanged and Reseted
                // handlers do not write the cell value.
                this.AssignedCell.CellViewerManager = null;
                this.AssignedCell.CellEditorManager = null;
                this.AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                this.AssignedCell.ReadOnly = true;
                this.AssignedCell.CanBeCurrent = false;
                base.SetCellAdapterBackColor(false, true);

                // Only a CodiaCell becomes the adapter's state summarizer and root path provider;
                // for other cell types these stay unset and DataPathValid is not set here.
                CodiaCell cell = value as CodiaCell;
                if (cell != null)
                {
                    this.dataTypeAdapter.StateSummarizer = cell;
                    this.dataTypeAdapter.RootPathProvider = cell;
                    this.dataTypeAdapter.DataPathValid = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the
        /// default Horizontal alignment has been defined.
        /// </summary>
        public override bool IsDefaultHorizontalAlignmentDefined
        {
            get
            {
                // Always true, so the grid takes the alignment from DefaultHorizontalAlignment.
                return true;
            }
        }

        /// <summary>
        /// Gets the default horizontal alignment.
        /// </summary>
        public override HorizontalAlignment DefaultHorizontalAlignment
        {
            get
            {
                return HorizontalAlignment.Center;
            }
        }
        #endregion

        #region Events Handling
        /// <summary>
        /// Steps run in a fixed order: a hidden state resets the cell and returns; otherwise the
        /// viewer is ensured, the editable or read-only branch is chosen, and finally fore color
        /// and CanBeCurrent follow e.Enabled alone.
        /// </summary>
        private void dataTypeAdapter_StateChanged(object sender, ControlStateChangedEventArgs e)
        {
            if (!e.Visible)
            {
                // Clearing the value makes GetCheckState see null and draw Indeterminate if a
                // viewer is attached again before a value arrives.
                this.AssignedCell.Value = null;
                this.AssignedCell.CellViewerManager = null;
                this.AssignedCell.CellEditorManager = null;
                this.AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                this.AssignedCell.CanBeCurrent = false;
                this.AssignedCell.ReadOnly = true;
                base.SetCellAdapterBackColor(false, true);
                this.dataTypeAdapter.ControlType = ParameterControlType.ReadOnly;
                return;
            }

            // The viewer is attached only on the first visible state. The value handler runs right
            // after because ValueChanged ignores changes while no viewer is attached, so a value
            // set while hidden would otherwise not be shown.
            if (this.AssignedCell.CellViewerManager == null)
            {
                ExtendedGridControl grid = this.AssignedCell.GridControl as ExtendedGridControl;
                // One CheckBoxViewer per grid is shared by all check box cells, stored in the
                // grid's CellManagers under the identity-only StaticIdentifier.
                if (!grid.CellManagers.TryGetValue(CheckBoxViewer.StaticIdentifier, out object cellManager))
                {
                    cellManager = new CheckBoxViewer();
                    grid.CellManagers.Add(CheckBoxViewer.StaticIdentifier, cellManager);
                }
                this.AssignedCell.CellViewerManager = cellManager as CheckBoxViewer;
                this.dataTypeAdapter_ValueChanged(this, EventArgs.Empty);
            }

            // Any one of three conditions makes the cell read-only. For example, Enabled true,
            // ReadOnly false and BoolValueWritable false still takes this branch.
            if (!e.Enabled ||
                e.ReadOnly ||
                !(this.dataTypeAdapter as IBooleanAdapter).BoolValueWritable)
            {
                // The third argument is true when the cell is read-only or not writable, and false
                // when it is only disabled.
                base.SetCellAdapterBackColor(true, e.Enabled, e.ReadOnly || !(this.dataTypeAdapter as IBooleanAdapter).BoolValueWritable);
                this.AssignedCell.ReadOnly = true;
                this.dataTypeAdapter.ControlType = ParameterControlType.ReadOnly;
            }
            else
            {
                // The editor manager is attached once and kept. The read-only branch does not
                // remove it and only marks the cell ReadOnly.
                if (this.AssignedCell.CellEditorManager == null)
                {
                    ExtendedGridControl grid = this.AssignedCell.GridControl as ExtendedGridControl;
                    if (!grid.CellManagers.TryGetValue(CheckBoxEditorManager.StaticIdentifier,
                                                       out object cellManager))
                    {
                        cellManager = new CheckBoxEditorManager();
                        grid.CellManagers.Add(CheckBoxEditorManager.StaticIdentifier, cellManager);
                    }

                    this.AssignedCell.CellEditorManager = cellManager as CheckBoxEditorManager;
                }

                base.SetCellAdapterBackColor(true, true);
                this.AssignedCell.ResetReadOnly();
                this.dataTypeAdapter.ControlType = ParameterControlType.UserChangeable;
            }

            // A read-only but enabled cell keeps its default fore color and can become current.
            // GrayText here also makes the viewer draw the disabled glyph.
            if (!e.Enabled)
            {
                this.AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                this.AssignedCell.CanBeCurrent = false;
            }
            else
            {
                this.AssignedCell.ResetCellAdapterForeColor();
                this.AssignedCell.ResetCanBeCurrent();
            }
        }

        /// <summary>
        /// Writes nothing while no viewer is attached. Two-state adapters are mapped to True or
        /// False, so the cell always holds a BooleanThreeState, which SetControlValueCore casts.
        /// </summary>
        private void dataTypeAdapter_ValueChanged(object sender, EventArgs e)
        {
            if (this.AssignedCell.CellViewerManager != null)
            {
                IBooleanAdapter adapter = this.dataTypeAdapter as IBooleanAdapter;
                if (adapter.SupportsThreeState)
                {
                    this.AssignedCell.Value = adapter.BoolThreeStateValue;
                }
                else
                {
                    this.AssignedCell.Value = adapter.BoolValue ? BooleanThreeState.True : BooleanThreeState.False;
                }
            }
        }

        /// <summary>
        /// Sets Undefined whether or not the adapter supports three states.
        /// </summary>
        private void dataTypeAdapter_Reseted(object sender, EventArgs e)
        {
            if (this.AssignedCell.CellViewerManager != null)
            {
                this.AssignedCell.Value = BooleanThreeState.Undefined;
            }
        }

        /// <summary>
        /// With an active editor, the tooltip is placed below-left of it. Otherwise it appears at
        /// the cell's bottom-left screen corner; for example, a cell rectangle at (100,40) of size
        /// 80x20 gives the point (100,60).
        /// </summary>
        private void dataTypeAdapter_ObtainEditTooltipLocation(object sender, TooltipLocationEventArgs e)
        {
            if (this.editorControl != null)
            {
                e.Position = TooltipPosition.BelowLeft;
                e.PositioningControl = this.editorControl;
            }
            else
            {
                Rectangle rect = this.CellScreenRect;
                e.Position = TooltipPosition.AtPoint;
                e.PositioningPoint = new Point(rect.Left, rect.Bottom);
            }
        }
        #endregion

        /// <summary>
        /// Read by the editor manager's SetControlAppearanceCore to set WinCheckBox.ThreeState for
        /// the cell being edited.
        /// </summary>
        private bool CellEditorControl_SupportThreeState
        {
            get
            {
                return (this.dataTypeAdapter as IBooleanAdapter).SupportsThreeState;
            }
        }

        /// <summary>
        /// Called from the editor manager's ActivateControlCore before the check and key handlers
        /// are attached. EditBegin here is paired with EditDone in
        /// CellEditorManager_DeactivateControlCore.
        /// </summary>
        private void CellEditorManager_ActivateControlCore(Control editorControl)
        {
            this.editorControl = editorControl;
            this.dataTypeAdapter.EditBegin();
        }

        /// <summary>
        /// Pushes every check change into the adapter immediately, not only on deactivation. In
        /// two-state mode both Unchecked and Indeterminate become false.
        /// </summary>
        private void CellEditorControl_CheckStateChanged(object sender, System.EventArgs e)
        {
            IBooleanAdapter adapter = this.dataTypeAdapter as IBooleanAdapter;
            if (adapter.SupportsThreeState)
            {
                adapter.BoolThreeStateValue = ((WinCheckBox)this.editorControl).CheckState.ConvertToBooleanThreeState();
            }
            else
            {
                adapter.BoolValue = ((WinCheckBox)this.editorControl).CheckState == CheckState.Checked;
            }
        }

        private void CellEditorControl_KeyDown(object sender, KeyEventArgs e)
        {
            this.dataTypeAdapter.EditKeyDown(sender, e);
        }

        /// <summary>
        /// EditDone closes the edit opened in CellEditorManager_ActivateControlCore. editorControl
        /// is cleared afterwards, so later tooltip requests fall back to the cell rectangle.
        /// </summary>
        private void CellEditorManager_DeactivateControlCore(Control editorControl)
        {
            this.dataTypeAdapter.EditDone();
            this.editorControl = null;
        }

        /// <summary>
        /// Draws the cell value as a centered 13x13 check box image taken from a static cache
        /// shared by all viewers.
        /// </summary>
        private class CheckBoxViewer : CellViewerManager
        {
            /// <summary>
            /// Identity-only object that serves as the key for this viewer in each grid's
            /// CellManagers.
            /// </summary>
            public static readonly object StaticIdentifier = new object();

            /// <summary>
            /// Holds one bitmap per theme and UI-state combination. The same Bitmap instance is
            /// returned to every cell with that combination.
            /// </summary>
            private static ListDictionary _cachedCheckboxImages = new ListDictionary();

            protected override ImageArea DefaultImageArea
            {
                get
                {
                    return ImageArea.Center;
                }
            }

            protected override Size DefaultImageSize
            {
                get
                {
                    return new Size(13, 13);
                }
            }

            /// <summary>
            /// Null, DBNull, an empty string or the format's NullValue map to Indeterminate. Any
            /// other value must be a BooleanThreeState, or the cast throws InvalidCastException.
            /// </summary>
            protected virtual CheckState GetCheckState(object value,
                                                       CellTextFormatInfo formatInfo,
                                                       GridElement gridElement)
            {
                if (value == null ||
                    value == System.DBNull.Value ||
                    string.Empty.Equals(value) ||
                    value.Equals(formatInfo.NullValue))
                {
                    return CheckState.Indeterminate;
                }
                return ((BooleanThreeState) value).ConvertToCheckState();
            }

            protected override Image GetImageCore(object value,
                                                  CellImageFormatInfo formatInfo,
                                                  GridElement gridElement)
            {
                // A missing theme falls back to WindowsClassic and empty colors to window system
                // colors. These colors are not part of the cache key, so a cached bitmap keeps the
                // colors it was first painted with.
                Theme theme = formatInfo.Theme;

                if (theme == null)
                    theme = ThemeCache.WindowsClassic;

                Color backColor = formatInfo.BackColor;
                if (backColor == Color.Empty)
                {
                    backColor = SystemColors.Window;
                }

                Color foreColor = formatInfo.ForeColor;
                if (foreColor == Color.Empty)
                {
                    foreColor = SystemColors.WindowText;
                }

                CheckState state = this.GetCheckState(value, formatInfo, gridElement);

                // Flag bits: Unchecked leaves 0. For example, an Indeterminate value in a GrayText
                // cell yields Mixed | Disabled.
                int uiState = 0;

                switch (state)
                {
                    case CheckState.Checked:
                        uiState |= CheckBoxUIState.Checked;
                        break;

                    case CheckState.Indeterminate:
                        uiState |= CheckBoxUIState.Mixed;
                        break;
                }

                // GrayText on the grid element is what the cell adapter sets for hidden or
                // disabled cells. The second test covers a grey-on-Control format.
                if (gridElement.ForeColor == SystemColors.GrayText ||
                    (formatInfo.ForeColor == SystemColors.GrayText
                     && formatInfo.BackColor == SystemColors.Control))
                {
                    uiState |= CheckBoxUIState.Disabled;
                }

                CachedCheckBoxImageKey imageKey =
                    new CachedCheckBoxImageKey(theme, uiState);

                Bitmap image = _cachedCheckboxImages[imageKey] as Bitmap;

                if (image == null)
                {
                    // Painted only once per key and then stored in the cache.
                    image = new Bitmap(13, 13);
                    image.MakeTransparent(Color.Black);
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        theme.PaintCheckBox(g, new Rectangle(0, 0, 13, 13),
                                            new CheckBoxUIState(uiState),
                                            foreColor, backColor, 1.0);
                    }

                    _cachedCheckboxImages[imageKey] = image;
                }
                return image;
            }

            /// <summary>
            /// ListDictionary compares keys with Equals, so the theme check (using Theme's !=
            /// operator) and the UIState check decide cache hits. GetHashCode XORs the same two
            /// fields to stay consistent with Equals.
            /// </summary>
            private struct CachedCheckBoxImageKey
            {
                public Theme Theme;
                public int UIState;

                public CachedCheckBoxImageKey(Theme theme, int uiState)
                {
                    this.Theme = theme;
                    this.UIState = uiState;
                }

                public override int GetHashCode()
                {
                    return this.Theme.GetHashCode() ^ this.UIState;
                }

                public override bool Equals(object obj)
                {
                    if (!(obj is CachedCheckBoxImageKey))
                    {
                        return false;
                    }
                    CachedCheckBoxImageKey other = (CachedCheckBoxImageKey)obj;

                    if (this.Theme != other.Theme)
                    {
                        return false;
                    }

                    if (this.UIState != other.UIState)
                    {
                        return false;
                    }

                    return true;
                }
            }
        }

        /// <summary>
        /// One instance per grid edits every check box cell of that grid. Activation binds the
        /// WinCheckBox to the cell's CheckBoxCellAdapter, and deactivation undoes each binding.
        /// </summary>
        private class CheckBoxEditorManager : CheckBoxEditor
        {
            public static readonly object StaticIdentifier = new object();

            /// <summary>
            /// Delegate to WinCheckBox's non-public UpdateCheck instance method, created by the
            /// first constructor call and shared by all instances.
            /// </summary>
            private static DynamicMethodDelegateFactory.DynamicMethodDelegate _updateCheckDelegate = null;

            public CheckBoxEditorManager()
                : base(new AccessibleWinCheckBox(typeof(CheckBoxEditorManager)))
            {
                InitializeUpdateCheckDelegate();
            }

            public CheckBoxEditorManager(AccessibleWinCheckBox template)
                : base(template)
            {
                InitializeUpdateCheckDelegate();
            }

            protected CheckBoxEditorManager(WinCheckBox templateControl, bool handleActivationClick)
                : base(templateControl, handleActivationClick)

            {
                InitializeUpdateCheckDelegate();
            }

            /// <summary>
            /// Resolves the method via reflection and throws if it or its delegate cannot be
            /// obtained. Construction therefore fails early instead of at a later MouseUp.
            /// </summary>
            private static void InitializeUpdateCheckDelegate()
            {
                if (_updateCheckDelegate == null)
                {
                    Type winCheckBoxType = typeof(WinCheckBox);

                    if (winCheckBoxType == null)
                    {
                        throw new Exception("Unable to resolve 'Xceed.Editors.WinCheckBox' type via reflection.");
                    }

                    MethodInfo updateCheckMethod = winCheckBoxType.GetMethod("UpdateCheck",
                        BindingFlags.Instance | BindingFlags.NonPublic);

                    if (updateCheckMethod == null)
                    {
                        throw new Exception("Unable to resolve 'Xceed.Editors.WinCheckBox.UpdateCheck()' method via reflection.");
                    }

                    _updateCheckDelegate = DynamicMethodDelegateFactory.Create(updateCheckMethod);
                    if (_updateCheckDelegate == null)
                    {
                        throw new Exception("Unable to create DynamicMethod for calling 'Xceed.Editors.WinCheckBox.UpdateCheck()'.");
                    }
                }
            }

            /// <summary>
            /// Throws InvalidOperationException unless the cell is an ExtendedDataCell whose
            /// CellAdapter is a CheckBoxCellAdapter.
            /// </summary>
            private CheckBoxCellAdapter GetCellAdapterFromCell(Cell cell)
            {
                ExtendedDataCell extendedDataCell = cell as ExtendedDataCell;
                if (extendedDataCell != null)
                {
                    CheckBoxCellAdapter cellAdapter = extendedDataCell.CellAdapter as CheckBoxCellAdapter;
                    if (cellAdapter != null)
                        return cellAdapter;
                }

                throw new InvalidOperationException("CheckBoxEditorManager may only be used in conjunction with ExtendedDataCells having a CheckBoxCellAdapter assigned!");
            }

            /// <summary>
            /// Set on each appearance setup, because the shared editor may serve cells whose
            /// adapters differ in three-state support.
            /// </summary>
            protected override void SetControlAppearanceCore(Control control, Cell cell)
            {
                base.SetControlAppearanceCore(control, cell);

                CheckBoxCellAdapter cellAdapter = this.GetCellAdapterFromCell(cell);

                ((WinCheckBox) control).ThreeState =cellAdapter.CellEditorControl_SupportThreeState;
            }

            /// <summary>
            /// Relies on the cell holding a BooleanThreeState, which the value and reset handlers
            /// store once a viewer is attached.
            /// </summary>
            protected override void SetControlValueCore(Control control, Cell cell)
            {
                ((WinCheckBox)control).CheckState = ((BooleanThreeState)cell.Value).ConvertToCheckState();
            }

            /// <summary>
            /// The adapter is notified before its handlers are attached and before base activation
            /// runs.
            /// </summary>
            protected override void ActivateControlCore(Control control, Cell cell)
            {
                CheckBoxCellAdapter cellAdapter = this.GetCellAdapterFromCell(cell);
                cellAdapter.CellEditorManager_ActivateControlCore(control);
                ((WinCheckBox)control).CheckStateChanged += cellAdapter.CellEditorControl_CheckStateChanged;
                ((WinCheckBox)control).KeyDown += cellAdapter.CellEditorControl_KeyDown;
                control.Click += this.control_Click;
                control.MouseDown += this.control_MouseDown;
                control.MouseUp += this.control_MouseUp;
                control.MouseLeave += this.control_MouseLeave;
                base.ActivateControlCore(control, cell);
            }

            #region Bugfix: w/o this "Quick Double Click" would't work with checkboxes
            /// <summary>
            /// Screen position of the last MouseDown on the active control. Click and MouseLeave
            /// clear it, so it is still set at MouseUp only when the press produced no Click.
            /// </summary>
            Point? mouseScreenLocation = null;

            private void control_MouseDown(object sender, MouseEventArgs e)
            {
                this.mouseScreenLocation = Cursor.Position;
            }

            private void control_Click(object sender, EventArgs e)
            {
                this.mouseScreenLocation = null;
            }

            private void control_MouseLeave(object sender, EventArgs e)
            {
                this.mouseScreenLocation = null;
            }

            /// <summary>
            /// A release within one pixel of the press point invokes UpdateCheck through the
            /// delegate. For example, a press at (200,150) and a release at (201,149) invoke it,
            /// while a release at (203,150) does not. The position is cleared in both cases.
            /// </summary>
            private void control_MouseUp(object sender, MouseEventArgs e)
            {
                if (this.mouseScreenLocation != null)
                {
                    Point currentPosition = Cursor.Position;
                    if (currentPosition.X >= this.mouseScreenLocation.Value.X - 1 &&
                       currentPosition.X <= this.mouseScreenLocation.Value.X + 1 &&
                       currentPosition.Y >= this.mouseScreenLocation.Value.Y - 1 &&
                       currentPosition.Y <= this.mouseScreenLocation.Value.Y + 1)
                    {
                        // mouse was down on control until up, fake the click
                        _updateCheckDelegate.Invoke(sender, new object [] {});
                    }
                    
                    this.mouseScreenLocation = null;
                }
            }
            #endregion

            /// <summary>
            /// Returns a BooleanThreeState whatever returnDataType is requested.
            /// </summary>
            protected override object GetControlValueCore(Control control, Cell cell, Type returnDataType)
            {
                return ((WinCheckBox)control).CheckState.ConvertToBooleanThreeState();
            }

            /// <summary>
            /// Detaches exactly what ActivateControlCore attached, then lets the adapter call
            /// EditDone before base deactivation.
            /// </summary>
            protected override void DeactivateControlCore(Control control, Cell cell)
            {
                CheckBoxCellAdapter cellAdapter = this.GetCellAdapterFromCell(cell);
                ((WinCheckBox)control).CheckStateChanged -= cellAdapter.CellEditorControl_CheckStateChanged;
                ((WinCheckBox)control).KeyDown -= cellAdapter.CellEditorControl_KeyDown;
                control.Click -= this.control_Click;
                control.MouseDown -= this.control_MouseDown;
                control.MouseUp -= this.control_MouseUp;
                control.MouseLeave -= this.control_MouseLeave;
                cellAdapter.CellEditorManager_DeactivateControlCore(control);
                base.DeactivateControlCore(control, cell);
            }
        }

        /// <inheritdoc />
        public override ITooltipTemplate GetTooltip(TooltipEvent ttEvent)
        {
            // An adapter-specific tooltip takes precedence; the base tooltip is used only when
            // none is returned.
            ITooltipTemplate tooltip = this.GetTooltip(ttEvent, this.dataTypeAdapter);
            return tooltip ?? base.GetTooltip(ttEvent);
        }


        /// <inheritdoc />
        public override void GetAccessibleObjects(StringCollection objectIdentifiers)
        {
            // Adds the three identifiers that GetAccessibleObject answers beyond the base ones.
            base.GetAccessibleObjects(objectIdentifiers);
            objectIdentifiers.Add(MsaaValueIdentifier);
            objectIdentifiers.Add(MsaaUnitIdentifier);
            objectIdentifiers.Add(MsaaParameterStateIdentifier);
        }

        /// <inheritdoc />
        public override object GetAccessibleObject(string objectIdentifier)
        {
            switch (objectIdentifier)
            {
                case MsaaValueIdentifier:
                    // Text follows three-state support: BoolThreeStateValue's ToString, or
                    // "True"/"False" from BoolValue.
                    return (this.dataTypeAdapter as IBooleanAdapter).SupportsThreeState ? (this.dataTypeAdapter as IBooleanAdapter).BoolThreeStateValue.ToString() : (this.dataTypeAdapter as IBooleanAdapter).BoolValue.ToString();
                case MsaaUnitIdentifier:
                    // A null unit is reported as an empty string.
                    return this.dataTypeAdapter.Unit ?? "";
                case MsaaParameterStateIdentifier:
                    return this.dataTypeAdapter.DataState.ToString() ?? "";
                default:
                    return base.GetAccessibleObject(objectIdentifier);
            }
        }
    }
}
