/*
 * Extends the Xceed grid with three layout features, plus tooltip, help and accessibility hooks.
 * The first sizes the control's height to the sum of its visible rows; the second stretches one
 * column to fill the width left by the others; the third corrects mouse-up locations when the
 * control shifts under a stationary cursor. The autoHeight/autoSizeHeight pair is shared by the
 * AutoHeight setter, UpdateHeight and SetBoundsCore. The scrollbar children found in the
 * constructor are watched for visibility changes. Work that arrives during batch initialization is
 * deferred: EndInit runs it, or marks it pending for OnVisibleChanged to run. Cell mouse enter and
 * leave are raised as cell events and then as tooltip events, which GetTooltip answers.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Xceed.Grid;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;

namespace PrireLin.Components.GUI.Xceed.Grid
{
    /// <summary>
    /// Grid control that also serves as a tooltip client: GetTooltip builds the tooltip for a cell
    /// the tooltip framework hands back from the TooltipMouseEnter/Leave events.
    /// </summary>
    public class ExtendedGridControl : global::Xceed.Grid.GridControl, ITooltipClient
    {
        #region Nested classes

        /// <summary>
        /// Describes why a column auto-size was requested, so that PerformColumnAutoSize can cap
        /// how many times a single source may retrigger it.
        /// </summary>
        private class AutoSizeColumnArgs
        {
            /// <summary>
            /// Shared instance built by the private constructor: Identifier is null,
            /// PreventFollowUp is false and MaxLoops is 0, so it always passes the follow-up gate
            /// and clears any cached arguments.
            /// </summary>
            public static readonly AutoSizeColumnArgs Empty = new AutoSizeColumnArgs();

            public object Identifier;
            /// <summary>
            /// When true, repeated requests with the same Identifier are counted, and they stop
            /// being processed once the count reaches MaxLoops.
            /// </summary>
            public bool PreventFollowUp;
            public int MaxLoops;

            private AutoSizeColumnArgs()
            {
            }

            /// <summary>
            /// Used by scrollbar handlers. The identifier is compared by reference against the
            /// cached arguments.
            /// </summary>
            public AutoSizeColumnArgs(object identifier, int maxLoops)
            {
                this.Identifier = identifier;
                this.PreventFollowUp = true;
                this.MaxLoops = maxLoops;
            }
        }

        /// <summary>
        /// Accessibility wrapper that lets rows implementing ICustomMsaaProviderRow supply their
        /// own accessible object in place of the grid's default child.
        /// </summary>
        public class GridAccessibleObject : ControlAccessibleObjectProxy
        {
            public GridAccessibleObject(GridControl wrappedGrid, AccessibleObject wrappedGridAccessibleObject)
                : base(wrappedGrid, wrappedGridAccessibleObject)
            {
            }

            /// <summary>
            /// Pairs the default child with a data row by comparing the row's AccessibleName to the
            /// child's Name. The first matching row in DataRows wins.
            /// </summary>
            public override AccessibleObject GetChild(int index)
            {
                AccessibleObject wrappedAcc = base.RealControlAccessibleObject.GetChild(index);

                DataRow row = null;

                foreach (DataRow r in ((GridControl)this.Owner).DataRows)
                {
                    if (r.AccessibleName == wrappedAcc.Name)
                    {
                        row = r;
                        break;
                    }
                }

                // When no row matched, row is null, the type test fails and the default child is
                // returned unchanged.
                if (row is ICustomMsaaProviderRow)
                    return ((ICustomMsaaProviderRow)row).GetRowAccessibleObject(wrappedAcc);

                return wrappedAcc;
            }
        }

        #endregion Nested classes

        /// <summary>
        /// Runs once, before any instance is created, so the grid library has its license key
        /// before the base constructor executes.
        /// </summary>
        static ExtendedGridControl()
        {
            global::Xceed.Grid.Licenser.LicenseKey = Licenses.GetLicense(typeof(global::Xceed.Grid.Licenser));
        }

        public ExtendedGridControl()
            : base()
        {
            // Same value as the DefaultValue attribute on the redeclared property below, so the
            // designer sees the constructor's setting as the default.
            this.UIVirtualizationMode = UIVirtualizationMode.None;
            this.DataRowTemplate = new ExtendedDataRow();

            // The scrollbars are located once, by type name, among the child controls. If either
            // is absent, its field stays null and no visibility handler is attached.
            horizontalScrollbar = this.GetHorizontalScrollBar();

			if (horizontalScrollbar != null)
				horizontalScrollbar.VisibleChanged += new EventHandler(HorizontalScrollbar_VisibleChanged);

            verticalScrollbar = this.GetVerticalScrollBar();

			if (verticalScrollbar != null)
				verticalScrollbar.VisibleChanged += new EventHandler(VerticalScrollbar_VisibleChanged);

            // Baseline for OnSizeChanged, which reacts only when the client width differs from
            // this cached value.
            cachedClientSize = this.ClientSize;
        }

        #region COMPONENT

        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion COMPONENT

        #region EVENTS

        /// <summary>
        /// Keys into the inherited Events list. Each key is a distinct object, so handlers for
        /// different events never mix.
        /// </summary>
        private static readonly Object EventCellMouseEnter = new Object();
        private static readonly Object EventCellMouseLeave = new Object();

        private static readonly Object EventTooltipMouseEnter = new Object();
        private static readonly Object EventTooltipMouseLeave = new Object();
        private static readonly Object EventTooltipHelpRequested = new Object();

        #region Propagated events

        public event ObjectEventHandler CellMouseEnter
        {
            add { this.Events.AddHandler(EventCellMouseEnter, value); }
            remove { this.Events.RemoveHandler(EventCellMouseEnter, value); }
        }

        public event ObjectEventHandler CellMouseLeave
        {
            add { this.Events.AddHandler(EventCellMouseLeave, value); }
            remove { this.Events.RemoveHandler(EventCellMouseLeave, value); }
        }

        #endregion Propagated events

        #region Tooltip events

        public event ObjectEventHandler TooltipMouseEnter
        {
            add { this.Events.AddHandler(EventTooltipMouseEnter, value); }
            remove { this.Events.RemoveHandler(EventTooltipMouseEnter, value); }
        }

        public event ObjectEventHandler TooltipMouseLeave
        {
            add { this.Events.AddHandler(EventTooltipMouseLeave, value); }
            remove { this.Events.RemoveHandler(EventTooltipMouseLeave, value); }
        }

        public event ObjectHelpEventHandler TooltipHelpRequested
        {
            add { this.Events.AddHandler(EventTooltipHelpRequested, value); }
            remove { this.Events.RemoveHandler(EventTooltipHelpRequested, value); }
        }

        #endregion Tooltip events

        #endregion EVENTS

        #region PROPETIES

        #region CellManagers

        /// <summary>
        /// Returned by reference from CellManagers, so callers add and remove entries directly in
        /// this dictionary.
        /// </summary>
        Dictionary<object, object> cellManagers = new Dictionary<object, object>();

        [Browsable(false)]
        public Dictionary<object, object> CellManagers
        {
            get { return this.cellManagers; }
        }

        #endregion CellManagers

        [DefaultValue(UIVirtualizationMode.None)]
        public new UIVirtualizationMode UIVirtualizationMode
        {
            get
            {
                return base.UIVirtualizationMode;
            }
            set
            {
                base.UIVirtualizationMode = value;
            }
        }

        /// <summary>
        /// Grid controls get no outer margin by default when placed in a layout container.
        /// </summary>
        [Browsable(false)]
        protected override System.Windows.Forms.Padding DefaultMargin
        {
            get
            {
                return System.Windows.Forms.Padding.Empty;
            }
        }

        #region AutoHeight

        private bool autoHeight = false;
        /// <summary>
        /// Last visible data row in sorted order, recomputed by UpdateLastVisibleRow. It is set to
        /// null when AutoHeight is turned off.
        /// </summary>
        private DataRow lastVisibleRow = null;

        [Category("Layout")]
        [DefaultValue(false)]
        public bool AutoHeight
        {
            get
            {
                return this.autoHeight;
            }
            set
            {
                // Setting the same value again does nothing, so no height recalculation is
                // triggered.
                if (value != this.autoHeight)
                {
                    this.autoHeight = value;

                    if (this.autoHeight)
                    {
                        // Captures the current client height right away, because SetBoundsCore
                        // starts replacing every requested height with autoSizeHeight as soon as
                        // autoHeight is true.
                        this.autoSizeHeight = this.ClientSize.Height;
                        
                        // During batch initialization the work is left to EndInit or to
                        // OnVisibleChanged, through endInitPending.
                        if (!this.InBatchInitialization)
                        {
                            this.UpdateLastVisibleRow();
                            this.UpdateHeight();
                        }
                    }
                    else
                    {
                        this.lastVisibleRow = null;
                    }
                }
            }
        }

        #endregion AutoHeight

        #region AutoSizeColumn

        /// <summary>
        /// Always keeps the column stretched for good. UntilFirstManualResize clears AutoSizeColumn
        /// after the first visible sizing or after a user drag, as handled in OnVisibleChanged and
        /// Column_WidthChanged.
        /// </summary>
        private ColumnAutoSizeMode autoSizeColumnMode = ColumnAutoSizeMode.Always;
        private Column autoSizeColumn = null;

        /// <summary>
        /// Visible column with the highest VisibleIndex, maintained by UpdateLastVisibleColumn and
        /// the horizontal scrollbar handler.
        /// </summary>
        private Column lastVisibleColumn = null;

        [DefaultValue(null)]
        public Column AutoSizeColumn
        {
            get
            {
                return this.autoSizeColumn;
            }
            set
            {
                if (value != this.autoSizeColumn)
                {
                    this.autoSizeColumn = value;

                    if (this.autoSizeColumn != null)
                    {
                        // The last visible column is refreshed before sizing, so the grid's
                        // rectangles reflect the current column set when the width is applied.
                        if (!this.InBatchInitialization)
                        {
                            this.UpdateLastVisibleColumn();
                            this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);
                        }
                    }
                    else
                    {
                        // Clearing the column also drops the cached last visible column, which is
                        // only maintained while auto-sizing is active.
                        this.lastVisibleColumn = null;
                    }
                }
            }
        }

        #region Private and protected methods

        /// <summary>
        /// Re-entrancy guard: assigning targetColumn.Width raises Column_WidthChanged, which calls
        /// back into PerformColumnAutoSize. While this flag is set, that nested call does nothing.
        /// </summary>
        private bool isColumnAutoSizing;
        /// <summary>
        /// Arguments of the last processed follow-up-limited request. They are cleared whenever a
        /// request without PreventFollowUp is processed.
        /// </summary>
        private AutoSizeColumnArgs cachedColumnAutoSizeArgs;
        
        private Size cachedClientSize;

        /// <summary>
        /// Found once in the constructor; either may be null if the grid has no such child control.
        /// </summary>
        private Control verticalScrollbar;
        private Control horizontalScrollbar;

        /// <summary>
        /// Sizes the configured AutoSizeColumn. Callers check that it is not null first.
        /// </summary>
        private void PerformColumnAutoSize(AutoSizeColumnArgs args)
        {
            this.PerformColumnAutoSize(this.autoSizeColumn, args);
        }

        /// <summary>
        /// Public entry point that sizes any column to fill the remaining width, with no follow-up
        /// limit.
        /// </summary>
        public void PerformColumnAutoSize(Column targetColumn)
        {
            this.PerformColumnAutoSize(targetColumn, AutoSizeColumnArgs.Empty);
        }

        private void PerformColumnAutoSize(Column targetColumn, AutoSizeColumnArgs args)
        {
            // Decides whether this request may run. For example, VerticalScrollbar_VisibleChanged
            // passes MaxLoops 2. The first request caches the arguments with a count of 1. A
            // second request with the same identifier passes because 2 > 1 and raises the count to
            // 2. A third is refused because 2 > 2 is false. Any Empty request resets the cache.
            bool processArgs = (this.cachedColumnAutoSizeArgs == null ||
                !args.PreventFollowUp || args.Identifier != this.cachedColumnAutoSizeArgs.Identifier ||
                args.MaxLoops > this.cachedColumnAutoSizeArgs.MaxLoops);

            // Skips the request when called re-entrantly, refused by the gate above, targeting a
            // hidden column, or while the control is being torn down. A refused request leaves the
            // cache unchanged.
            if (!this.isColumnAutoSizing && processArgs && targetColumn.Visible && !this.Disposing && !this.IsDisposed)
            {
                if (args.PreventFollowUp)
                {
                    if (this.cachedColumnAutoSizeArgs == null || args.Identifier != this.cachedColumnAutoSizeArgs.Identifier)
                    {
                        this.cachedColumnAutoSizeArgs = args;
                        // The caller's args instance becomes the cache, and its MaxLoops is
                        // overwritten with the run count.
                        this.cachedColumnAutoSizeArgs.MaxLoops = 1;
                    }
                    else
                    {
                        this.cachedColumnAutoSizeArgs.MaxLoops++;
                    }
                }
                else
                {
                    this.cachedColumnAutoSizeArgs = null;
                }
                
                // Lock ...
                this.isColumnAutoSizing = true;

                // Adds up the width taken by everything except the target: the row selector pane,
                // the fixed column splitter, the visible side margins of each group template and
                // every other visible column.
                int gridUsedWidth = 0;

                if (this.RowSelectorPane.Visible)
                    gridUsedWidth = this.RowSelectorPane.Width;

                if (this.FixedColumnSplitter.Visible)
                    gridUsedWidth += this.FixedColumnSplitter.Width;

                foreach (Group g in this.GroupTemplates)
                    if (g.SideMargin.Visible)
                        gridUsedWidth += g.SideMargin.Width;

                foreach (Column col in this.Columns)
                    if (col != targetColumn && col.Visible)
                        gridUsedWidth += col.Width;

                // Available width is the full client width minus the vertical scrollbar (when
                // visible) and the border.
                int gridAvailableWidth = this.ClientRectangle.Width;

                if (DotNetEnvironment.IsControlVisible(verticalScrollbar))
                    gridAvailableWidth -= verticalScrollbar.Width;


                #region Border calculation (GridControl)

                // Border deduction is 4 pixels for Fixed3D and 2 for FixedSingle; any other style
                // deducts nothing.
                if (this.BorderStyle == BorderStyle.Fixed3D)
                    gridAvailableWidth -= 4;
                else if (this.BorderStyle == BorderStyle.FixedSingle)
                    gridAvailableWidth -= 2;

                #endregion Border calculation (GridControl)

                #region Prepare new Width

                // Worked example: client width 500, visible vertical scrollbar 17, Fixed3D border
                // gives 500 - 17 - 4 = 479. A row selector of 20 plus other columns of 100 and 150
                // gives 270 used, so the target becomes 209 wide.
                int newWidth = gridAvailableWidth - gridUsedWidth;

                #endregion Prepare new Width

                // A negative or very small result is raised to AutoSizeColumnMinWidth, which is 0
                // by default. The lock set above stays on during this assignment so the resulting
                // WidthChanged cannot recurse.
                targetColumn.Width = Math.Max(autoSizeColumnMinWidth, newWidth);

                // ... unlock
                this.isColumnAutoSizing = false;
            }
        }

        #region VerticalScrollbar_VisibleChanged

        /// <summary>
        /// Showing or hiding the vertical scrollbar changes the available width. Passing the
        /// scrollbar as identifier with a limit of 2 stops the resize and scrollbar toggles from
        /// feeding each other endlessly.
        /// </summary>
        private void VerticalScrollbar_VisibleChanged(object sender, EventArgs e)
        {
            if (this.autoSizeColumn != null)
            {
                this.PerformColumnAutoSize(new AutoSizeColumnArgs(verticalScrollbar, 2));
            }
        }

        #endregion VerticalScrollbar_VisibleChanged

        #region HorizontalScrollbar_VisibleChanged

        /// <summary>
        /// The horizontal scrollbar height is part of the auto height, so its visibility change
        /// requires a height recalculation first.
        /// </summary>
        private void HorizontalScrollbar_VisibleChanged(object sender, EventArgs e)
        {
            if (this.autoHeight)
            {
                this.UpdateHeight();
            }

            if (this.autoSizeColumn != null)
            {
                if ((sender as Control).Visible)
                {
                    // While the horizontal scrollbar is shown, the last visible column is dropped
                    // and the rectangles are rebuilt. When it hides, the column is looked up
                    // again.
                    this.lastVisibleColumn = null;
                    this.CurrentGrid.UpdateRectangles();
                }
                else
                {
                    this.UpdateLastVisibleColumn();
                }
            }
        }

        #endregion HorizontalScrollbar_VisibleChanged

        #endregion Private and protected methods
        #endregion AutoSizeColumn

        #region AutoSizeColumnMinWidth

        private int autoSizeColumnMinWidth = 0;

        [DefaultValue(0)]
        public int AutoSizeColumnMinWidth
        {
            get
            {
                return this.autoSizeColumnMinWidth;
            }
            set
            {
                // Negative minimum widths are rejected before any state changes.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("AutoSizeColumnMinWidth",
                        "AutoSizeColumnMinWidth has to be greater than or equal to 0!");

                if (value != this.autoSizeColumnMinWidth)
                {
                    this.autoSizeColumnMinWidth = value;

                    // Applies the new minimum at once unless the grid is still initializing.
                    if (this.autoSizeColumn != null && !this.InBatchInitialization)
                        this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);
                }
            }
        }

        #endregion AutoSizeColumnMinWidth

        #region AutoSizeColumnMode

        /// <summary>
        /// Setting the mode has no immediate effect; it is read only when the grid becomes visible
        /// and when a column width changes.
        /// </summary>
        [DefaultValue(ColumnAutoSizeMode.Always)]
        public ColumnAutoSizeMode AutoSizeColumnMode
        {
            get
            {
                return this.autoSizeColumnMode;
            }
            set
            {
                this.autoSizeColumnMode = value;
            }
        }

        #endregion AutoSizeColumnMode

        #region CellAdapterBackColorMode

        private CellAdapterBackColorMode cellAdapterBackColorMode =
            CellAdapterBackColorMode.Default;

        [DefaultValue(CellAdapterBackColorMode.Default)]
        public CellAdapterBackColorMode CellAdapterBackColorMode
        {
            get
            {
                return this.cellAdapterBackColorMode;
            }
            set
            {
                this.cellAdapterBackColorMode = value;
            }
        }

        #endregion CellAdapterBackColorMode

        #region ForwardReturnKey

        private bool forwardReturnKey;

        [DefaultValue(false)]
        public bool ForwardReturnKey
        {
            get
            {
                return forwardReturnKey;
            }
            set
            {
                forwardReturnKey = value;
            }
        }

        #endregion ForwardReturnKey

        #region CellViewerContainer

        private ContainerControl cellViewerContainer;
        
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public ContainerControl CellViewerContainer
        {
            get
            {
                // Created lazily on first access and added as a child of the grid.
                if (cellViewerContainer == null)
                {
                    cellViewerContainer = new ContainerControl();
                    // The bounds lie entirely at negative coordinates, so the container sits
                    // outside the grid's visible client area. It is also removed from tab
                    // navigation.
                    cellViewerContainer.Bounds = new Rectangle(-100, -100, 100, 100);
                    cellViewerContainer.TabStop = false;

                    this.Controls.Add(cellViewerContainer);
                }

                return cellViewerContainer;
            }
        }

        #endregion CellViewerContainer

        #endregion PROPERTIES

        #region INTERNAL ACCESSORS

        /// <summary>
        /// Only meaningful while AutoHeight is on; it is null otherwise.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal DataRow LastVisibleRow
        {
            get
            {
                return this.lastVisibleRow;
            }
        }

        /// <summary>
        /// Only meaningful while AutoSizeColumn is set; it is null otherwise, and also while the
        /// horizontal scrollbar is visible.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal Column LastVisibleColumn
        {
            get
            {
                return this.lastVisibleColumn;
            }
        }

        #endregion INTERNAL ACCESSORS

        #region OVERRIDES

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Forces an immediate repaint so the enabled or disabled appearance is applied at
            // once.
            this.Refresh();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Height updates are suppressed while the base visibility handling runs. The
            // recalculation is done once afterwards, below.
            heightUpdateSuspended = true;
            base.OnVisibleChanged(e);
            heightUpdateSuspended = false;

            if (this.Visible)
            {
                // Work deferred by EndInit during batch initialization is completed the first time
                // the grid becomes visible.
                if (this.endInitPending)
                {
                    this.PerformEndInitActions();

                    // In UntilFirstManualResize mode the column is auto-sized once and then
                    // released, so later layout changes leave its width alone.
                    if (this.autoSizeColumn != null && this.autoSizeColumnMode == ColumnAutoSizeMode.UntilFirstManualResize)
                        this.AutoSizeColumn = null;
                }
                else
                {
                    if (this.autoHeight)
                        this.UpdateHeight();

                    if (this.autoSizeColumn != null)
                    {
                        this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);

                        if (this.autoSizeColumnMode == ColumnAutoSizeMode.UntilFirstManualResize)
                            this.AutoSizeColumn = null;
                    }
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            Size clientSize = this.ClientSize;

            // Only a width change matters. Height changes, including those made by auto height, do
            // not resize the column.
            if (this.autoSizeColumn != null && clientSize.Width != cachedClientSize.Width && !this.InBatchInitialization)
                this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);

            // The cache is updated on every size change, even when no resize was performed.
            cachedClientSize = clientSize;
        }

        /// <summary>
        /// The last visible row depends on sort order, so it is recomputed after sorting.
        /// </summary>
        protected override void OnSorted(EventArgs e)
        {
            base.OnSorted(e);

            if (this.autoHeight)
            {
                this.UpdateLastVisibleRow();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // I) Avoid unexpected freezes on first overwritten events revealed by debugging
            mouseScreenLocation = Cursor.Position;
            // Records the press location in both screen and client coordinates. If they already
            // disagree, no correction is attempted.
            mouseCtrlLocation = new Point?(e.Location);

            if (this.PointToClient(mouseScreenLocation) != mouseCtrlLocation.Value)
                mouseCtrlLocation = null;
            //  I)

            base.OnMouseDown(e);

            // II) Release pending lock and avoid wrong location processing
            if (mouseCtrlLocation != null)
            {
                // The saved location is kept only if the cursor has not moved and base handling
                // changed the client mapping of that screen point. OnMouseUp and OnNotifyMessage
                // then substitute it; otherwise it is discarded.
                if (Cursor.Position == mouseScreenLocation && // not released while invalid (screen vs. ctrl)... 
                    this.PointToClient(mouseScreenLocation) != mouseCtrlLocation.Value)
                {
                    return; // ... so keep pending lock to ensure right process
                }
                else
                {
                    mouseCtrlLocation = null;
                }
            }
            // II)
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Entering or leaving the control discards any saved press location so it cannot leak
            // into a later, unrelated click.
            mouseCtrlLocation = null;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseCtrlLocation = null;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            #region OVERRIDE

            // While a saved location exists and the cursor has not moved since the press, the
            // mouse-up is reported at the press location instead of the event's location. Any
            // cursor movement drops the saved location.
            if (this.mouseCtrlLocation != null)
            {
                if (Cursor.Position == this.mouseScreenLocation)
                {
                    e = new MouseEventArgs(e.Button, e.Clicks, this.mouseCtrlLocation.Value.X,
                        this.mouseCtrlLocation.Value.Y, e.Delta);
                }
                else
                {
                    this.mouseCtrlLocation = null;
                }
            }

            #endregion OVERRIDE

            // Marks a mouse-up that releases capture. A column width change raised during
            // base.OnMouseUp is then treated as a manual resize by Column_WidthChanged.
            if (this.Capture) isReleasingCapture = true;
            base.OnMouseUp(e);
            isReleasingCapture = false;
        }

		protected override bool IsInputKey(Keys keyData)
		{
			// Only Tab and this combined key value get special handling; every other key follows
			// the base behaviour.
			const Keys specialKey = Keys.LButton | Keys.Back | Keys.Shift;

			// Returning true for an edited cell lets the editor receive the key.
			if (keyData != Keys.Tab && keyData != specialKey)
				return base.IsInputKey(keyData);

            // If a Cell is in edit mode, override the behaviour to route Tab and SpecialKey to the edited Cell
            if (this.CurrentCell != null && this.CurrentCell.IsBeingEdited)
				return true;

			// Avoid any chance to route this keys onto a cell editor
			CellRow cellRow = this.CurrentRow as CellRow;

            // Any row-level edit in progress is ended, and false is returned, so the key is
            // processed as a dialog key rather than by the grid.
            if (cellRow != null && cellRow.IsBeingEdited)
				cellRow.EndEdit();

			return false;
		}

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // With ForwardReturnKey set, Enter key-down still reaches the base processing, but
            // false is returned so the key is not reported as handled and continues through normal
            // processing.
            if (this.forwardReturnKey && msg.Msg == 0x100 && keyData == Keys.Return) // Keys: WM_KEYDOWN, Enter
            {
                base.ProcessCmdKey(ref msg, keyData);
                return false;
            }

			return  base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message m)
        {
            // While auto height is active, mouse-wheel messages skip the grid's own WndProc
            // handling and go to the default window procedure.
            if (m.Msg == 0x20A /*WM_MOUSEWHEEL*/ && this.autoHeight)
            {
                this.DefWndProc(ref m);
                return;
            }

            base.WndProc(ref m);
        }

        #region MOUSEFIX

        /// <summary>
        /// Press location in client coordinates, set by OnMouseDown. When non-null, later mouse-up
        /// messages are rewritten to use it.
        /// </summary>
        Point? mouseCtrlLocation = null;
        Point mouseScreenLocation;
        /// <summary>
        /// True only during base.OnMouseUp when the control held mouse capture.
        /// </summary>
        private bool isReleasingCapture;

        // Prevent unexpected mouse crash
        protected override void OnNotifyMessage(Message m)
        {
            if (mouseCtrlLocation != null)
            {
                #region OVERRIDE

                // Only button-up and double-click messages are rewritten; these message numbers
                // carry the pointer position in LParam.
                bool containsLocation =
                    m.Msg == 514 || // Keys: WM_LBUTTONUP
                    m.Msg == 515 || // Keys: WM_LBUTTONDBLCLK
                    m.Msg == 517 || // Keys: WM_RBUTTONUP
                    m.Msg == 518 || // Keys: WM_RBUTTONDBLCLK
                    m.Msg == 520 || // Keys: WM_MBUTTONUP
                    m.Msg == 521 || // Keys: WM_MBUTTONDBLCLK
                    m.Msg == 524 || // Keys: WM_XBUTTONUP
                    m.Msg == 525;   // Keys: WM_XBUTTONDBLCLK

                if (containsLocation)
                {
                    if (Cursor.Position == mouseScreenLocation)
                    {
                        // Packs the saved position into LParam with Y in the high word and X in
                        // the low word, matching the mouse-message layout.
                        m.LParam = (IntPtr)((mouseCtrlLocation.Value.Y << 16) | mouseCtrlLocation.Value.X);
                    }
                    else
                    {
                        // Once the cursor has moved, the saved location no longer applies and is
                        // discarded.
                        this.mouseCtrlLocation = null;
                    }
                }

                #endregion OVERRIDE
            }

            base.OnNotifyMessage(m);
        }

        #endregion MOUSEFIX

        #endregion OVERRIDES

        #region EndInit helper

        #region EndInit support

        /// <summary>
        /// The base EndInit runs first. If the grid is still in batch initialization afterwards,
        /// the follow-up work is flagged for OnVisibleChanged or a later EndInit.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();

            if (!this.InBatchInitialization)
            {
                this.PerformEndInitActions();
            }
            else
            {
                this.endInitPending = true;
            }
        }

        /// <summary>
        /// Runs the layout work skipped during initialization: auto height, column auto-size, and
        /// hooking mouse events on fixed header cells.
        /// </summary>
        private void PerformEndInitActions()
        {
            // The pending flag is cleared before the disposal check, so a disposed grid does not
            // retry on the next visibility change.
            this.endInitPending = false;

            if (this.Disposing || this.IsDisposed) return;

            if (this.autoHeight)
            {
                this.UpdateLastVisibleRow();
                this.UpdateHeight();
            }

            if (this.autoSizeColumn != null)
            {
                this.UpdateLastVisibleColumn();
                this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);
            }

            if (this.FixedHeaderRows != null)
            {
                foreach (Row row in this.FixedHeaderRows)
                {
                    if (row is ColumnManagerRow)
                    {
                        foreach (Cell cell in ((CellRow)(row as ColumnManagerRow)).Cells)
                        {
                            // Handlers are removed before being added, so repeated calls leave
                            // exactly one subscription per cell.
                            cell.MouseEnter -= FixedHeaderRowCell_MouseEnter;
                            cell.MouseLeave -= FixedHeaderRowCell_MouseLeave;

                            cell.MouseEnter += FixedHeaderRowCell_MouseEnter;
                            cell.MouseLeave += FixedHeaderRowCell_MouseLeave;
                        }
                    }
                }
            }
        }

        #endregion EndInit support
        
        #endregion EndInit helper

        #region Self-managed scrollbars hack

        /// <summary>
        /// Finds the horizontal scrollbar child by its runtime type name and returns null when none
        /// is present.
        /// </summary>
        public Control GetHorizontalScrollBar()
        {
            foreach (Control control in this.Controls)
                if (control.GetType().Name == "WinHorizontalScrollBar")
                    return control;

            return null;
        }

        /// <summary>
        /// Returns 0 when the scrollbar is missing or hidden, so callers can add the result
        /// directly to a height.
        /// </summary>
        public int GetHorizontalScrollBarHeight()
        {
            Control scrollBar = this.GetHorizontalScrollBar();
            
            if (scrollBar != null && scrollBar.Visible)
            {
                return scrollBar.Height;
            }
            else
            {
                return 0;
            }
        }

        public Control GetVerticalScrollBar()
        {
            foreach (Control control in this.Controls)
                if (control.GetType().Name == "WinVerticalScrollBar")
                    return control;

            return null;
        }

        /// <summary>
        /// Returns 0 when the scrollbar is missing or hidden.
        /// </summary>
        public int GetVerticalScrollBarWidth()
        {
            Control scrollBar = this.GetVerticalScrollBar();
            
            if (scrollBar != null && scrollBar.Visible)
            {
                return scrollBar.Width;
            }
            else
            {
                return 0;
            }
        }

        #endregion Self-managed scrollbars hack

        #region EVENT_HANDLING

        #region Exposed methods

        public new void Clear()
        {
            // Clearing the grid also replaces the data row template below.
            base.Clear();

            // Make sure to re-use a clean set of row templates
            this.DataRowTemplate = new ExtendedDataRow();
        }
        #endregion Exposed methods

        #region Collection management

        protected override void OnColumnAdded(ColumnAddedEventArgs e)
        {
            base.OnColumnAdded(e);
            // Every added column is watched for visibility and width changes, which feed column
            // auto-size and auto height.
            e.Column.VisibleChanged += new EventHandler(Column_VisibleChanged);
            e.Column.WidthChanged += new EventHandler(Column_WidthChanged);

            // During batch initialization these steps are skipped; PerformEndInitActions covers
            // them afterwards.
            if (!this.InBatchInitialization)
            {
                if (this.autoSizeColumn != null)
                {
                    this.UpdateLastVisibleColumn();
                    this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);
                }

                if (this.FixedHeaderRows != null)
                {
                    foreach (Row row in this.FixedHeaderRows)
                    {
                        // Hooks the header cell at the new column's index so hovering it raises
                        // CellMouseEnter/Leave like other header cells.
                        if (row is ColumnManagerRow)
                        {
                            (row as ColumnManagerRow).Cells[e.Column.Index].MouseEnter += FixedHeaderRowCell_MouseEnter;
                            (row as ColumnManagerRow).Cells[e.Column.Index].MouseLeave += FixedHeaderRowCell_MouseLeave;
                        }
                    }
                }
            }
        }
        
        protected override void OnColumnRemoved(ColumnRemovedEventArgs e)
        {
            base.OnColumnRemoved(e);
            // Removal works with new delegate instances because delegate equality compares target
            // and method.
            e.Column.VisibleChanged -= new EventHandler(Column_VisibleChanged);
            e.Column.WidthChanged -= new EventHandler(Column_WidthChanged);

            // The setter clears the cached last visible column as well.
            if (e.Column == this.autoSizeColumn)
            {
                // Resizing from a removed master column would cause performance hazard
                // so we have to clear it from this grid instance ...
                this.AutoSizeColumn = null;
            }

            if (this.autoSizeColumn != null && !this.InBatchInitialization)
            {
                this.UpdateLastVisibleColumn();
                this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);
            }
        }

        #endregion Collection management

        #region Propagated handlers

        private void Column_VisibleChanged(object sender, EventArgs e)
        {
            if (this.autoSizeColumn != null && !this.InBatchInitialization)
            {
                this.UpdateLastVisibleColumn();
                this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);
            }
        }

        private void Column_WidthChanged(object sender, EventArgs e)
        {
            if (this.autoSizeColumn != null)
            {
                // A width change during a captured mouse-up is treated as a user drag and releases
                // the auto-size column in UntilFirstManualResize mode. Any other change
                // re-stretches the column.
                if (this.isReleasingCapture && this.autoSizeColumnMode == ColumnAutoSizeMode.UntilFirstManualResize)
                    this.AutoSizeColumn = null;
                else if (!this.InBatchInitialization)
                    this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);
            }

            // Wider or narrower columns can change row heights or the horizontal scrollbar, so the
            // auto height is recalculated.
            if (this.autoHeight && !this.InBatchInitialization)
            {
                this.UpdateHeight();
            }
        }

        protected override void OnAddingDataRow(AddingDataRowEventArgs e)
        {
            base.OnAddingDataRow(e);
            // Each new row is watched for visibility, height and edit-end changes so the auto
            // height can follow it.
            e.DataRow.VisibleChanged += new EventHandler(DataRow_VisibleChanged);
            e.DataRow.HeightChanged += new EventHandler(DataRow_HeightChanged);
            e.DataRow.EditEnded += new EventHandler(DataRow_EditEnded);

            // Only ExtendedDataRow exposes a Removed event, so only those rows are detached on
            // removal.
            if (e.DataRow is ExtendedDataRow)
                (e.DataRow as ExtendedDataRow).Removed += new EventHandler(DataRow_Removed);

            if (this.autoHeight && !this.InBatchInitialization)
                this.UpdateHeight();
        }
        
        protected override void OnDataRowsChanged(EventArgs e)
        {
            base.OnDataRowsChanged(e);

            if (this.autoHeight && !this.InBatchInitialization)
                this.UpdateLastVisibleRow();
        }

        /// <summary>
        /// Unsubscribes itself on the first edit end, so each row triggers this height update once.
        /// </summary>
        private void DataRow_EditEnded(object sender, EventArgs e)
        {
            (sender as DataRow).EditEnded -= new EventHandler(DataRow_EditEnded);

            if (this.autoHeight && !this.InBatchInitialization)
                this.UpdateHeight();
        }

        /// <summary>
        /// A row's visibility can change both the total height and which row is last visible.
        /// </summary>
        private void DataRow_VisibleChanged(object sender, EventArgs e)
        {
            if (this.autoHeight && !this.InBatchInitialization)
            {
                this.UpdateHeight();
                this.UpdateLastVisibleRow();
            }
        }

        private void DataRow_HeightChanged(object sender, EventArgs e)
        {
            if (this.autoHeight && !this.InBatchInitialization)
                this.UpdateHeight();
        }

        /// <summary>
        /// Detaches the per-row handlers from a removed row and recalculates the height without it.
        /// </summary>
        private void DataRow_Removed(object sender, EventArgs e)
        {
            (sender as ExtendedDataRow).VisibleChanged -= new EventHandler(DataRow_VisibleChanged);
            (sender as ExtendedDataRow).HeightChanged -= new EventHandler(DataRow_HeightChanged);
            (sender as ExtendedDataRow).Removed -= new EventHandler(DataRow_Removed);
            
            if (this.autoHeight && !this.InBatchInitialization)
                this.UpdateHeight();
        }

        #endregion Propagated handlers

        #region Modified handlers

        /// <summary>
        /// Returns whatever TaggedRowsEnumerator&lt;T&gt;.GetInstance yields for this grid,
        /// optionally limited to selected rows.
        /// </summary>
        public TaggedRowsEnumerator<T> GetTaggedRowsEnumerator<T>(bool selectedRowsOnly = false) where T : class
        {
            return TaggedRowsEnumerator<T>.GetInstance(this, selectedRowsOnly);
        }

        protected override void OnGroupingUpdated(EventArgs e)
        {
            base.OnGroupingUpdated(e);

            // (╪ important) Width is not influenced by Scrollbar inits when grouping
            if (this.autoSizeColumn != null)
            {
                // Grouping changes group side margins and the rows shown, so the auto-size column
                // is recalculated.
                this.PerformColumnAutoSize(AutoSizeColumnArgs.Empty);
            }
        }

        #endregion Modified handlers

        #endregion EVENT_HANDLING

        #region HEIGHT_HANDLING

        /// <summary>
        /// Set only while base.OnVisibleChanged runs; UpdateHeight returns immediately while it is
        /// true.
        /// </summary>
        private bool heightUpdateSuspended = false;
        /// <summary>
        /// Set when EndInit finishes inside batch initialization. OnVisibleChanged and
        /// PerformEndInitActions consume it.
        /// </summary>
        private bool endInitPending = false;
        
        #region PRIVATE_FIELDS

        /// <summary>
        /// The height SetBoundsCore enforces while auto height is on. UpdateHeight and the
        /// AutoHeight setter are the only places it changes.
        /// </summary>
        private int autoSizeHeight;

        #endregion PRIVATE_FIELDS

        /// <summary>
        /// While auto height is on, every requested height, from layout, docking or the designer,
        /// is replaced by autoSizeHeight.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (this.autoHeight)
            {
                height = this.autoSizeHeight;
            }

            base.SetBoundsCore(x, y, width, height, specified);
        }

        #region UpdateHeight

        public virtual void UpdateHeight()
        {
            // Leaves the height unchanged when the control is being disposed, auto height is off,
            // or updates are suspended.
            if (this.Disposing || this.IsDisposed || !this.autoHeight || this.heightUpdateSuspended) return;

            int newHeight = 0;

            // The designer has no real rows, so a single fixed row height is used.
            if (this.DesignMode)
            {
                newHeight = 22; // default row height ===> 22
            }
            else
            {
                #region OVERRIDE
                
                // Totals the heights of all visible rows in display order: fixed headers, headers,
                // header rows of visible groups, data rows, footers and fixed footers.
                foreach (Row row in this.FixedHeaderRows)
                {
                    if (row.Visible)
                    {
                        newHeight += row.Height;
                    }
                }

                foreach (Row row in this.HeaderRows)
                {
                    if (row.Visible)
                    {
                        newHeight += row.Height;
                    }
                }
                    
                // Only group header rows are counted; group footer rows are not included in the
                // total.
                foreach (Group paramGroup in this.Groups)
                {
                    if (paramGroup.Visible)
                    {
                        foreach (Row row in paramGroup.HeaderRows)
                        {
                            if (row.Visible)
                            {
                                newHeight += row.Height;
                            }
                        }
                    }
                }

                foreach (DataRow row2 in this.DataRows)
                {
                    if (row2.Visible)
                    {
                        newHeight += row2.Height;
                    }
                }
                
                foreach (Row row in this.FooterRows)
                {
                    if (row.Visible)
                    {
                        newHeight += row.Height;
                    }
                }

                foreach (Row row in this.FixedFooterRows)
                {
                    if (row.Visible)
                    {
                        newHeight += row.Height;
                    }
                }

                // Example: fixed header 22, two visible data rows of 20 (a third hidden), no
                // horizontal scrollbar and a FixedSingle border give 22 + 40 + 0 + 2 = 64.
                newHeight += this.GetHorizontalScrollBarHeight();

                #region Border calculation (GridControl)
                
                if (this.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
                    newHeight += 4;
                else if (this.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                    newHeight += 2;

                #endregion Border calculation (GridControl)

                #endregion OVERRIDE
            }

            // autoSizeHeight is written before Height so that SetBoundsCore, which substitutes it,
            // lets the new value through.
            this.autoSizeHeight = newHeight;
            this.Height = newHeight;
        }

        #endregion UpdateHeight

        #region UpdateLastVisibleColumn (could optionally be put into the wrapper class)

        /// <summary>
        /// Picks the visible column with the greatest VisibleIndex. Ties keep the first in
        /// collection order because the comparison is strict.
        /// </summary>
        public virtual void UpdateLastVisibleColumn()
        {
            if (this.Disposing || this.IsDisposed)
                return;

            #region LastVisibleColumn lookup

            Column lastVisibleColumn = null;
            int lastVisibleIndex = -1;

            if (this.Columns != null)
            {
                for (int index = 0; index < this.Columns.Count; index++)
                {
                    // Example: A at VisibleIndex 0, hidden B at 2, and C at 1 gives C.
                    if (this.Columns[index].Visible && this.Columns[index].VisibleIndex > lastVisibleIndex)
                    {
                        lastVisibleColumn = this.Columns[index];
                        lastVisibleIndex = this.Columns[index].VisibleIndex;
                    }
                }
            }

            // Rectangles are rebuilt only when the result changes, avoiding a relayout on every
            // call.
            if (lastVisibleColumn != this.lastVisibleColumn)
            {
                this.lastVisibleColumn = lastVisibleColumn;
                this.CurrentGrid.UpdateRectangles();
            }

            #endregion LastVisibleColumn lookup
        }

        #endregion UpdateLastVisibleColumn (could optionally be put into the wrapper class)

        #region UpdateLastVisibleRow (could optionally be put into the wrapper class)

        /// <summary>
        /// Walks the sorted data rows from the end and takes the first visible one. The result is
        /// null when no row is visible.
        /// </summary>
        public virtual void UpdateLastVisibleRow()
        {
            if (this.Disposing || this.IsDisposed)
                return;

            #region LastVisibleRow lookup
            
            DataRow lastRow = null;
            global::Xceed.Grid.Collections.ReadOnlyDataRowList sortedRowList =
                this.GetSortedDataRows(false);
            
            for (int index = sortedRowList.Count - 1; index >= 0; index--)
            {
                if (sortedRowList[index].Visible)
                {
                    lastRow = sortedRowList[index];
                    break;
                }
            }

            // As with columns, the grid layout is refreshed only when the last visible row
            // actually changes.
            if (lastRow != this.lastVisibleRow)
            {
                this.lastVisibleRow = lastRow;
                this.CurrentGrid.UpdateRectangles();
            }

            #endregion LastVisibleRow lookup
        }

        #endregion UpdateLastVisibleRow (could optionally be put into the wrapper class)

        #endregion HEIGHT_HANDLING

        #region TOOLTIP_HANDLING

        #region Propagated events

        /// <summary>
        /// Entry point for data cells to report hover, so cell and tooltip events share one path
        /// with header cells.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RaiseCellMouseEnter(ExtendedDataCell sender)
        {
            this.OnCellMouseEnter(new ObjectEventArgs(sender));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RaiseCellMouseLeave(ExtendedDataCell sender)
        {
            this.OnCellMouseLeave(new ObjectEventArgs(sender));
        }

        /// <summary>
        /// Fixed header cells are hooked directly in PerformEndInitActions and OnColumnAdded, and
        /// their mouse events are routed here.
        /// </summary>
        private void FixedHeaderRowCell_MouseEnter(object sender, EventArgs e)
        {
            this.OnCellMouseEnter(new ObjectEventArgs(sender));
        }

        private void FixedHeaderRowCell_MouseLeave(object sender, EventArgs e)
        {
            this.OnCellMouseLeave(new ObjectEventArgs(sender));
        }

        /// <summary>
        /// The cell event is raised first and the tooltip event second, both with the same argument
        /// object.
        /// </summary>
        protected void OnCellMouseEnter(ObjectEventArgs e)
        {
            ObjectEventHandler handler = (ObjectEventHandler)(this.Events[EventCellMouseEnter]);

            if (handler != null)
                handler(this, e);

            this.OnTooltipMouseEnter(e);
        }

        protected void OnCellMouseLeave(ObjectEventArgs e)
        {
            ObjectEventHandler handler = (ObjectEventHandler)(this.Events[EventCellMouseLeave]);

            if (handler != null)
                handler(this, e);

            this.OnTooltipMouseLeave(e);
        }

        #endregion Propagated events

        #region Tooltip events

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // Help is requested at a screen position, which is converted to client coordinates to
            // find the element under it. Non-cell elements raise no tooltip event.
            Cell cell = this.GetVisualGridElementAtPoint(this.PointToClient(hevent.MousePos)) as Cell;
                
            // The tooltip help event is raised before the base handling, so its subscribers run
            // first.
            if (cell != null)
                this.OnTooltipHelpRequested(this, new ObjectEventArgs(cell), hevent);

            base.OnHelpRequested(hevent);
        }

        private void OnTooltipMouseEnter(ObjectEventArgs e)
        {
            ObjectEventHandler handler = (ObjectEventHandler)(this.Events[EventTooltipMouseEnter]);

            if (handler != null)
                handler(this, e);
        }

        private void OnTooltipMouseLeave(ObjectEventArgs e)
        {
            ObjectEventHandler handler = (ObjectEventHandler)(this.Events[EventTooltipMouseLeave]);

            if (handler != null)
                handler(this, e);
        }

        private void OnTooltipHelpRequested(object sender, ObjectEventArgs objectArgs, HelpEventArgs helpArgs)
        {
            ObjectHelpEventHandler handler = (ObjectHelpEventHandler)(this.Events[EventTooltipHelpRequested]);

            // The grid itself is passed as sender, not the sender parameter.
            if (handler != null)
                handler(this, objectArgs, helpArgs);
        }

        #endregion Tooltip events

        #region Tooltip accessing

        /// <summary>
        /// Chooses tooltip text in priority order: the cell adapter's template, then the cell's own
        /// Tooltip, then the display text. Returns null when none applies, including for a null
        /// argument or a non-cell object.
        /// </summary>
        public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
        {
            string tooltip = null;

            Cell cell = destObject != null ? destObject.Object as Cell : null;

            if (cell != null)
            {
                ExtendedDataCell extDataCell;

                extDataCell = cell as ExtendedDataCell;

                if (extDataCell != null)
                {
                    #region CellAdapter tooltip
                    
                    // A template from the adapter is returned as is, skipping all the fallbacks
                    // below.
                    if (extDataCell.CellAdapter != null)
                    {
                        ITooltipTemplate tooltipType = extDataCell.CellAdapter.GetTooltip(ttEvent);

                        if (tooltipType != null)
                            return tooltipType;
                    }

                    #endregion CellAdapter tooltip

                    tooltip = extDataCell.Tooltip;
                }

                if (string.IsNullOrEmpty(tooltip))
                {
                    object value = cell.Value;
                    // Display text is used only for string or value-type values. For example, a
                    // cell holding 42 with no Tooltip shows its formatted display text, while a
                    // cell holding another reference type shows nothing.
                    if (value is string || value is System.ValueType)
                        tooltip = cell.GetDisplayText();
                }

                if (!string.IsNullOrEmpty(tooltip))
                {
                    TooltipTemplate tooltipType =
                        TooltipTemplate.CreateByEvent(ttEvent, (Control)null);
                    
                    tooltipType.Text = tooltip;

                    // A client-fixed position is converted to a screen-fixed point at the cell's
                    // bottom-left corner, because the template is created without a control to
                    // resolve client coordinates against.
                    if (tooltipType.Position == TooltipPosition.ClientBoundPointFixed)
                    {
                        Rectangle cellRect = cell.ClientRectangleToGrid(cell.ClientRectangle);

                        tooltipType.Position = TooltipPosition.ScreenBoundPointFixed;
                        tooltipType.PositioningPoint = this.PointToScreen(new Point(cellRect.Left, cellRect.Bottom));
                    }

                    return tooltipType;
                }
            }

            return null;
        }

        #endregion Tooltip accessing

        #endregion TOOLTIP_HANDLING

        #region ACCESSIBILITY

        /// <summary>
        /// Wraps the default accessible object so its children can be replaced per row by
        /// GridAccessibleObject.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            AccessibleObject gridAccessibleObject = base.CreateAccessibilityInstance();
            return new GridAccessibleObject(this, gridAccessibleObject);
        }

        #endregion ACCESSIBILITY
    }
}
