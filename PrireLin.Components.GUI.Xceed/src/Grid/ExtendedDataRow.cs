/*
 * Extends the grid's data row so that optional row and cell-relative border widths, and a flag for
 * tinting selected or hot rows with their own back color, are kept in the base element's property
 * store under private static keys. The Borders getter merges the stored top and bottom widths into
 * the base borders, then zeroes some edges according to settings of the owning
 * ExtendedGridControl. Remove brackets the base removal with Removing and Removed events. Cells
 * are created as ExtendedDataCell and copies as ExtendedDataRow, which the column indexer and the
 * accessibility wrapper rely on when they cast cells.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using Xceed.Grid;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PrireLin.Components.GUI.Xceed.Grid
{
    // based on a hint by the Xceed Support:
    // subclass DataRow instead of Row in order to get top and bottom borders
    /// <summary>
    /// Extends the standard Xceed DataRow class with
    /// * 4 extended borders for outlining a group of cells/selected cells
    /// * proper Track Hot behaviour (not used for now)
    /// * an option to preserve a rows back color when the row is selected (see PreserveBackColorWhenSelected)
    /// * an accessibility wrapper for proper interaction with accessibility tools
    /// </summary>
    public class ExtendedDataRow : DataRow, IExtendedRow, ICustomMsaaProviderRow
    {
        public ExtendedDataRow()
            : base()
        {

        }

        public ExtendedDataRow( RowSelector rowSelector )
            : base( rowSelector )
        {

        }

        /// <summary>
        /// Copy constructor reached only through CreateInstance, so the grid's template mechanism
        /// produces ExtendedDataRow copies rather than plain DataRow ones.
        /// </summary>
        protected ExtendedDataRow( ExtendedDataRow template )
            : base( template )
        {

        }

        /// <summary>
        /// Order matters here: the row's stored top and bottom widths are applied first and the
        /// grid-level rules afterwards, so they win. Example: BottomBorder is 2, the grid has
        /// AutoHeight on and this row is its LastVisibleRow, so the returned Bottom is 0.
        /// </summary>
        public override Borders Borders
        {
            get
            {
                Borders _Borders = base.Borders;

                // Only a stored value overrides the base top border; when none is stored the base
                // value is kept unchanged.
                if ( !this.IsTopBorderAmbient )
                {
                    _Borders.Top = this.TopBorder;
                }

                if ( !this.IsBottomBorderAmbient )
                {
                    _Borders.Bottom = this.BottomBorder;
                }

                // With an auto-size column the right edge is always drawn with width 0, whatever
                // the row or base borders say.
                if ( base.GridControl is ExtendedGridControl && ( base.GridControl as ExtendedGridControl ).AutoSizeColumn != null )
                {
                    _Borders.Right = 0;
                }

                // Under AutoHeight the last visible row loses its bottom border, even one set
                // explicitly through BottomBorder.
                if ( base.GridControl is ExtendedGridControl && ( base.GridControl as ExtendedGridControl ).AutoHeight && ( base.GridControl as ExtendedGridControl ).LastVisibleRow == this )
                {
                    _Borders.Bottom = 0;
                }

                return _Borders;
            }
        }

        /// <summary>
        /// Looks the cell up by the column's Index; yields null instead of throwing when that cell
        /// is not an ExtendedDataCell.
        /// </summary>
        public ExtendedDataCell this[ Column column ]
        {
            get { return this.Cells[ column.Index ] as ExtendedDataCell; }
        }

        /// <summary>
        /// Handlers are kept in the element's handler store under EVENT_REMOVING rather than in a
        /// field, and are invoked through OnRemoving when Remove runs.
        /// </summary>
        public event EventHandler Removing
        {
            add
            {
                this.AddHandler( EVENT_REMOVING, value );
            }
            remove
            {
                this.RemoveHandler( EVENT_REMOVING, value );
            }
        }

        /// <summary>
        /// Stored under EVENT_REMOVED and invoked through OnRemoved after the base removal has
        /// finished.
        /// </summary>
        public event EventHandler Removed
        {
            add
            {
                this.AddHandler( EVENT_REMOVED, value );
            }
            remove
            {
                this.RemoveHandler( EVENT_REMOVED, value );
            }
        }

        #region Border Management_obsolete
        /// <summary>
        /// True while no top border value is stored; the Borders getter only replaces the base top
        /// border when this is false.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public bool IsTopBorderAmbient
        {
            get { return !this.IsPropertyDefined( ExtendedDataRow.PropertyKey_TopBorder ); }
        }

        [DefaultValue( -1 )]
        public int TopBorder
        {
            // Returns the -1 sentinel when nothing is stored, matching the DefaultValue attribute.
            get
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_TopBorder );

                if ( objValue != GridElementBase.PropertyNotSetObject )
                {
                    return ( int )objValue;
                }

                return -1;
            }

            // Any negative value clears the stored width, so -1 and -5 act alike; a non-negative
            // value is written only when it differs from what is stored. Example: setting 3 stores
            // it, setting 3 again does nothing, setting -5 removes it so the getter returns -1 and
            // IsTopBorderAmbient becomes true.
            set
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_TopBorder );

                if ( value < 0 )
                {
                    // Remove the top border now
                    if ( objValue != GridElementBase.PropertyNotSetObject )
                    {
                        this.RemovePropertyValue( ExtendedDataRow.PropertyKey_TopBorder );
                    }
                }
                else if ( ( objValue == GridElementBase.PropertyNotSetObject ) || ( value != ( int )objValue ) )
                {
                    // Set or update the top border now
                    this.SetPropertyValue( ExtendedDataRow.PropertyKey_TopBorder, value );
                }
            }
        }

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public bool IsBottomBorderAmbient
        {
            get { return !this.IsPropertyDefined( ExtendedDataRow.PropertyKey_BottomBorder ); }
        }

        /// <summary>
        /// Same storage rules as TopBorder: negative clears, -1 is the unset sentinel, equal values
        /// are not rewritten.
        /// </summary>
        [DefaultValue( -1 )]
        public int BottomBorder
        {
            get
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_BottomBorder );

                if ( objValue != GridElementBase.PropertyNotSetObject )
                {
                    return ( int )objValue;
                }

                return -1;
            }

            set
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_BottomBorder );

                if ( value < 0 )
                {
                    // Remove the bottom border now
                    if ( objValue != GridElementBase.PropertyNotSetObject )
                    {
                        this.RemovePropertyValue( ExtendedDataRow.PropertyKey_BottomBorder );
                    }
                }
                else if ( ( objValue == GridElementBase.PropertyNotSetObject ) || ( value != ( int )objValue ) )
                {
                    // Set or update the bottom border now
                    this.SetPropertyValue( ExtendedDataRow.PropertyKey_BottomBorder, value );
                }
            }
        }
        #endregion

        /// <summary>
        /// Each key is a distinct new object, so they are compared by identity and can never
        /// collide with one another or with base-class keys.
        /// </summary>
        private static readonly object PropertyKey_CellTopBorder = new object();
        private static readonly object PropertyKey_CellBottomBorder = new object();
        private static readonly object PropertyKey_CellLeftBorder = new object();
        private static readonly object PropertyKey_CellRightBorder = new object();

        #region Border Management_obsolete
        private static readonly object PropertyKey_TopBorder = new object();
        private static readonly object PropertyKey_BottomBorder = new object();
        #endregion

        #region PreserveBackColorWhenSelected

        /// <summary>
        /// False is represented by the absence of a stored value, so the getter returns false
        /// whenever nothing is set.
        /// </summary>
        [ DefaultValue( false ) ]
        public bool PreserveBackColorWhenSelected {
            get {
                object objValue = GetPropertyValue( PropertyKey_PreserveBackColorWhenSelected );

                return
                    ( objValue != GridElementBase.PropertyNotSetObject && ( bool ) objValue );
            }

            // Setting false removes any stored value; setting true always writes, even when true
            // is already stored.
            set {
                object objValue = GetPropertyValue( PropertyKey_PreserveBackColorWhenSelected );

                if ( objValue != GridElementBase.PropertyNotSetObject && !value ) {
                    RemovePropertyValue( PropertyKey_PreserveBackColorWhenSelected );
                } else if ( value ) {
                    SetPropertyValue( PropertyKey_PreserveBackColorWhenSelected, value );
                }
            }
        }

        #endregion

        /// <summary>
        /// Every cell created by this row is an ExtendedDataCell, which the indexer and the
        /// accessible GetChild cast to.
        /// </summary>
        protected override Cell CreateCell(Column parentColumn)
        {
            return new ExtendedDataCell(parentColumn);
        }

        protected override Row CreateInstance()
        {
            return new ExtendedDataRow(this);
        }

        /// <summary>
        /// Overrides that skip the base call stop the Removing handlers from being raised.
        /// </summary>
        protected internal virtual void OnRemoving(EventArgs e)
        {
            this.RaiseEvent(EVENT_REMOVING, e);
        }

        protected internal virtual void OnRemoved(EventArgs e)
        {
            this.RaiseEvent(EVENT_REMOVED, e);
        }

        /// <summary>
        /// Removing fires while the row is still in the grid and Removed after base.Remove returns;
        /// if the base removal throws, Removed is not raised.
        /// </summary>
        public override void Remove()
        {
            this.OnRemoving(EventArgs.Empty);

            base.Remove();

            this.OnRemoved(EventArgs.Empty);
        }

        private static readonly object PropertyKey_PreserveBackColorWhenSelected = new object();

        #region AutoHeight Solution
        /// <summary>
        /// int.MinValue marks that no fitted height was computed yet, so the first computation
        /// always counts as a change.
        /// </summary>
        private int cachedRowHeight = int.MinValue;

        /// <summary>
        /// Under AutoHeightMode.Rows each fitted height that differs from the last one raises
        /// HeightChanged. Example: a cached 20 and a new fit of 34 raise the event once and cache
        /// 34; a later fit of 34 raises nothing. In other modes the cache is left as is.
        /// </summary>
        protected override int GetFittedDisplayHeight(AutoHeightMode mode, System.Drawing.Graphics graphics, bool printing)
        {
            int fittedRowHeight = base.GetFittedDisplayHeight(mode, graphics, printing);

            if ((this.AutoHeightMode == AutoHeightMode.Rows) && (fittedRowHeight != this.cachedRowHeight))
            {
                this.cachedRowHeight = fittedRowHeight;
                this.OnHeightChanged(EventArgs.Empty);
            }

            return fittedRowHeight;
        }
        #endregion

        private static readonly object EVENT_REMOVING = new object();
        private static readonly object EVENT_REMOVED = new object();

        /// <summary>
        /// After the base selection painting, overlays the row's own BackColor at alpha 64 of 255,
        /// so the row color shows faintly through the selection. Skipped when the back color is
        /// ambient or the mouse is over the row; PaintHotState applies the same overlay without the
        /// mouse check.
        /// </summary>
        protected override void PaintSelectedState( GridPaintEventArgs e ) {
            base.PaintSelectedState( e );

            // A new SolidBrush is created for every paint call that passes the check.
            if ( PreserveBackColorWhenSelected && !IsBackColorAmbient && !IsMouseOver)
                e.Graphics.FillRectangle( new SolidBrush( Color.FromArgb( 64, this.BackColor ) ), e.ClientRectangle );
        }

        /// <summary>
        /// Same tint as for the selected state, drawn after the base hot painting so it lies on top
        /// of it.
        /// </summary>
        protected override void PaintHotState( GridPaintEventArgs e ) {
            base.PaintHotState( e );

            if ( PreserveBackColorWhenSelected && !IsBackColorAmbient)
                e.Graphics.FillRectangle( new SolidBrush( Color.FromArgb( 64, this.BackColor ) ), e.ClientRectangle );
        }

        #region cell-relative borders

        /// <summary>
        /// The four cell-relative borders follow the same rules as TopBorder: -1 when unset,
        /// negative clears, equal values are not rewritten. The Borders getter of this row does not
        /// read them.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public bool IsCellTopBorderAmbient
        {
            get { return !this.IsPropertyDefined( ExtendedDataRow.PropertyKey_CellTopBorder ); }
        }

        [DefaultValue( -1 )]
        public int CellTopBorder
        {
            get
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_CellTopBorder );

                if ( objValue != GridElementBase.PropertyNotSetObject )
                {
                    return ( int )objValue;
                }

                return -1;
            }

            set
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_CellTopBorder );

                // Negative means no cell-relative top border; the stored entry is removed only
                // when one exists.
                if ( value < 0 )
                {
                    // Remove the CellTopBorder border now
                    if ( objValue != GridElementBase.PropertyNotSetObject )
                    {
                        this.RemovePropertyValue( ExtendedDataRow.PropertyKey_CellTopBorder );
                    }
                }
                else if ( ( objValue == GridElementBase.PropertyNotSetObject ) || ( value != ( int )objValue ) )
                {
                    // Set or update the CellTopBorder border now
                    this.SetPropertyValue( ExtendedDataRow.PropertyKey_CellTopBorder, value );
                }
            }
        }

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public bool IsCellBottomBorderAmbient
        {
            get { return !this.IsPropertyDefined( ExtendedDataRow.PropertyKey_CellBottomBorder ); }
        }

        [DefaultValue( -1 )]
        public int CellBottomBorder
        {
            get
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_CellBottomBorder );

                if ( objValue != GridElementBase.PropertyNotSetObject )
                {
                    return ( int )objValue;
                }

                return -1;
            }

            set
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_CellBottomBorder );

                // Negative clears the stored bottom width, just as for the top edge.
                if ( value < 0 )
                {
                    // Remove the CellBottomBorder border now
                    if ( objValue != GridElementBase.PropertyNotSetObject )
                    {
                        this.RemovePropertyValue( ExtendedDataRow.PropertyKey_CellBottomBorder );
                    }
                }
                else if ( ( objValue == GridElementBase.PropertyNotSetObject ) || ( value != ( int )objValue ) )
                {
                    // Set or update the CellBottomBorder border now
                    this.SetPropertyValue( ExtendedDataRow.PropertyKey_CellBottomBorder, value );
                }
            }
        }

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public bool IsCellLeftBorderAmbient
        {
            get { return !this.IsPropertyDefined( ExtendedDataRow.PropertyKey_CellLeftBorder ); }
        }

        [DefaultValue( -1 )]
        public int CellLeftBorder
        {
            get
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_CellLeftBorder );

                if ( objValue != GridElementBase.PropertyNotSetObject )
                {
                    return ( int )objValue;
                }

                return -1;
            }

            set
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_CellLeftBorder );

                // Negative clears the stored left width; non-negative values are written only when
                // they change.
                if ( value < 0 )
                {
                    // Remove the CellLeftBorder border now
                    if ( objValue != GridElementBase.PropertyNotSetObject )
                    {
                        this.RemovePropertyValue( ExtendedDataRow.PropertyKey_CellLeftBorder );
                    }
                }
                else if ( ( objValue == GridElementBase.PropertyNotSetObject ) || ( value != ( int )objValue ) )
                {
                    // Set or update the CellLeftBorder border now
                    this.SetPropertyValue( ExtendedDataRow.PropertyKey_CellLeftBorder, value );
                }
            }
        }

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public bool IsCellRightBorderAmbient
        {
            get { return !this.IsPropertyDefined( ExtendedDataRow.PropertyKey_CellRightBorder ); }
        }

        [DefaultValue( -1 )]
        public int CellRightBorder
        {
            get
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_CellRightBorder );

                if ( objValue != GridElementBase.PropertyNotSetObject )
                {
                    return ( int )objValue;
                }

                return -1;
            }

            set
            {
                object objValue = this.GetPropertyValue( ExtendedDataRow.PropertyKey_CellRightBorder );

                // Negative clears the stored right width; non-negative values are written only
                // when they change.
                if ( value < 0 )
                {
                    // Remove the CellRightBorder border now
                    if ( objValue != GridElementBase.PropertyNotSetObject )
                    {
                        this.RemovePropertyValue( ExtendedDataRow.PropertyKey_CellRightBorder );
                    }
                }
                else if ( ( objValue == GridElementBase.PropertyNotSetObject ) || ( value != ( int )objValue ) )
                {
                    // Set or update the CellRightBorder border now
                    this.SetPropertyValue( ExtendedDataRow.PropertyKey_CellRightBorder, value );
                }
            }
        }
        #endregion

        #region accessibility
        /// <summary>
        /// Wraps the accessible object built by the base grid so that cell children can be swapped
        /// for custom instances.
        /// </summary>
        public AccessibleObject GetRowAccessibleObject( AccessibleObject baseAccessibleObject ) {
            return new ExtendedDataRowAccessibleObject( this, baseAccessibleObject );
        }

        /// <summary>
        /// Proxy that forwards to the wrapped accessible object and only alters how children are
        /// resolved.
        /// </summary>
        class ExtendedDataRowAccessibleObject : AccessibleObjectProxy {
            /// <summary>
            /// The row whose Cells are searched when a child is requested.
            /// </summary>
            private DataRow wrappedRow;

            public ExtendedDataRowAccessibleObject( DataRow wrappedRow, AccessibleObject wrappedRowAccessibleObject )
                : base( wrappedRowAccessibleObject ) {
                this.wrappedRow = wrappedRow;
            }

            /// <summary>
            /// Takes the base child, finds the row's cell by the child's Name, and when that cell
            /// is an ExtendedDataCell with an AccessibilityStore returns the store's instance for
            /// it and the grid; otherwise the base child is returned unchanged.
            /// </summary>
            public override AccessibleObject GetChild( int index ) {
                AccessibleObject result = base.GetChild( index );

                ExtendedDataCell extendedCell = wrappedRow.Cells[ result.Name ] as ExtendedDataCell;

                if ( extendedCell != null ) {
                    AccessibilityStore accessibilityStore = extendedCell.AccessibilityStore;

                    // A cell without an AccessibilityStore keeps the base accessible child.
                    if ( accessibilityStore != null )
                        return accessibilityStore.GetAccessibilityInstance( result, wrappedRow.GridControl );
                }

                return result;
            }
        }
        #endregion
    }
}
