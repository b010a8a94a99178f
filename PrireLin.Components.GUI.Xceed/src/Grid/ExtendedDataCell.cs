using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using PrireLin.Components.GUI.Xceed.Grid.CellAdapters;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using PrireLin.Components.GUI.Xceed.Grid;


namespace PrireLin.Components.GUI.Xceed.Grid
{
	#region ExtendedDataCell Class

	/// <summary>
	/// Represents a data Cell in a DetailGrid that when displayed visually calls and uses all 
	/// of the methods, events and properties of the CellAdapter associated with this Cell.
	/// Overrides the standard DataCell class behaviors
	/// </summary>
	public class ExtendedDataCell : global::Xceed.Grid.DataCell
	{
		#region private fields

		/// <summary>
		/// Per-cell overrides live in the grid's property store under these identity keys. An
		/// absent key means the cell is ambient.
		/// </summary>
		private static readonly object PropertyKey_TopBorder		= new object();
		private static readonly object PropertyKey_BottomBorder		= new object();
		private static readonly object PropertyKey_LeftBorder		= new object();
		private static readonly object PropertyKey_RightBorder		= new object();
		private static readonly object PropertyKey_BackColorMasterCell = new object();
		private static readonly object PropertyKey_CellAdapterBackColor = new object();
		private static readonly object PropertyKey_CellAdapterForeColor = new object();

		/// <summary>
		/// Handlers are kept in the base event store under this key rather than in a delegate
		/// field.
		/// </summary>
		private static readonly object EventKey_CellAdapterChanged			= new object();
		
		private AccessibilityStore			accessibilityStore		= null;
		private CellAdapterBase				cellAdapter				= null;
		/// <summary>
		/// Set by OnValueChanged. SetValueConfirmed uses it to tell whether an assignment actually
		/// changed the value.
		/// </summary>
		private bool						newValueSet				= false;
		private string						tooltip					= null;
 
		#endregion


		#region Constructors


		/// <summary>
		/// Initializes a new instance of the ExtendedDataCell class
		/// </summary>
		public ExtendedDataCell() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ExtendedDataCell class 
		/// whose Column is bound to the specified "fieldName" string
		/// </summary>
		public ExtendedDataCell( String fieldName ) : base( fieldName )
		{
		}

		/// <summary>
		/// Initializes a new instance of ExtendedDataCell class with the specified parentColumn
		/// </summary>
		public ExtendedDataCell( global::Xceed.Grid.Column parentColumn ) : base( parentColumn )
		{
		}

		/// <summary>
		/// Clones a cell for editing purposes. This method is called internally to 
		/// clone the Cell whose properties will be exposed by the PropertyGrid.
		/// </summary>
		protected ExtendedDataCell( global::Xceed.Grid.DataCell template ) : base( template )
		{
		}

		/// <summary>
		/// Returns a new ExtendedDataCell with the Cell properties of the current ExtendedDataCell
		/// </summary>
		/// <returns>Returns a new Cell</returns>
		protected override global::Xceed.Grid.Cell CreateInstance()
		{
			// The clone must be an ExtendedDataCell so that copies made by the grid keep the
			// extended behaviour.
			return new ExtendedDataCell( this );
		}
		#endregion //Constructors


		#region Public Methods
		/// <summary>
		/// Gets or sets a value that indicates the CellAdapter associated with this cell
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public CellAdapters.CellAdapterBase CellAdapter
		{
			get
			{
				return ( this.cellAdapter );
			}
			set
			{
				// Assigning the same adapter again does nothing, so the adapter is not reassigned
				// and no event is raised.
				if( value != this.cellAdapter )
				{
					// The event args are built before the field changes so that they capture the
					// old adapter.
					CellAdapterChangedEventArgs e = new CellAdapterChangedEventArgs( this.cellAdapter, value );

					this.cellAdapter = value;

					// The cell is linked to the adapter before the event is raised, so handlers
					// see an adapter that is already configured. A null value only detaches the
					// adapter.
					if( this.cellAdapter != null )
						this.cellAdapter.AssignedCell = this;

					base.RaiseEvent( ExtendedDataCell.EventKey_CellAdapterChanged, e );
				}
			}
		}
		
		///<summary>
		/// Raised after the CellAdapter associated with this cell is changed
		///</summary>
		public event CellAdapterChangedEventHandler CellAdapterChanged
		{
			add
			{
				base.AddHandler( ExtendedDataCell.EventKey_CellAdapterChanged, value );
			}
			remove
			{
				base.RemoveHandler( ExtendedDataCell.EventKey_CellAdapterChanged, value );
			}
		}

		public AccessibilityStore AccessibilityStore
		{
			get
			{
				// The store is built lazily, and only once. If the adapter has no accessible
				// objects, or there is no adapter, null is returned and the build is retried on
				// the next access.
				if( this.accessibilityStore == null )
				{
					if( this.cellAdapter != null )
					{
						StringCollection objectIdentifiers = new StringCollection();
						this.cellAdapter.GetAccessibleObjects( objectIdentifiers );

						if( objectIdentifiers.Count > 0 )
						{
							this.accessibilityStore = new AccessibilityStore();

							// The adapter itself supplies the custom accessible objects that it
							// listed.
							this.accessibilityStore.AddCustomAccessibleObjectProvider( this.cellAdapter );
						}
					}
				}

				return this.accessibilityStore;
			}
		}

		[System.ComponentModel.DefaultValue( null )]
		public String Tooltip
		{
			get
			{
				return this.tooltip;
			}
			set
			{
				this.tooltip = value;
			}
		}

		protected override bool DefaultCanBeCurrent
		{
			get
			{
				// A value set explicitly on an extended column wins. Otherwise the base grid
				// default applies.
				if( base.ParentColumn is IExtendedColumn
					&& !( base.ParentColumn as IExtendedColumn ).IsCanBeCurrentAmbient )
				{
					return ( base.ParentColumn as IExtendedColumn ).CanBeCurrent;
				}

				return base.DefaultCanBeCurrent;
			}
		}
		/// <summary>
		/// Gets or sets the Cell whose backcolor will be used
		/// to paint itself.
		///
		/// The BackColorMasterCell property allows a Cell backcolor to use that of any other Cell.
		/// </summary>
		/// <returns>A Cell whose backcolor will be used to paint itself. </returns>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public global::Xceed.Grid.Cell BackColorMasterCell
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_BackColorMasterCell );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return propertyValue as global::Xceed.Grid.Cell;

				return null;
			}
			set
			{
				// Forward the call to Reset if we receive a null value.
				if( value == null )
				{
					// Null is treated as a reset, which removes the stored cell and unhooks its
					// event.
					ResetBackColorMasterCell();
					return;
				}

				global::Xceed.Grid.Cell currentValue = this.BackColorMasterCell;

				// Set the value only if it is different.
				if( value != currentValue )
				{
					// Unsubscribe to the previous value BackColorChanged event if it has a valid value.
					if ( currentValue != null )
						currentValue.BackColorChanged -= new EventHandler( this.BackColorMasterCell_BackColorChanged );

					// Set the new BackColor property value.
					this.SetPropertyValue( ExtendedDataCell.PropertyKey_BackColorMasterCell, value );

					// Subscribe to the new BackColor BackColorChanged event.
					value.BackColorChanged += new EventHandler( this.BackColorMasterCell_BackColorChanged );

					// Invalidate to force a repaint.
					this.Invalidate();

					// We call OnBackColorChanged to forwards this event to the subscribed delegates.
					this.OnBackColorChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Resets the Cell background color to its default value.
		/// </summary>
		public void ResetBackColorMasterCell()
		{
			// Does nothing when no master cell is stored, so no change notification is raised.
			object propertyValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_BackColorMasterCell );

			if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
			{
				global::Xceed.Grid.Cell masterCell = propertyValue as global::Xceed.Grid.Cell;
				masterCell.BackColorChanged -= new EventHandler( this.BackColorMasterCell_BackColorChanged );

				this.RemovePropertyValue( ExtendedDataCell.PropertyKey_BackColorMasterCell );

				this.Invalidate();
				this.OnBackColorChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Returns a value that indicates if the BackColorMasterCell have been set.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public bool IsBackColorMasterCellDefined
		{
			get
			{
				return ( this.GetPropertyValue( ExtendedDataCell.PropertyKey_BackColorMasterCell ) != global::Xceed.Grid.GridElementBase.PropertyNotSetObject );
			}
		}


		/// <summary>
		/// Called when the backcolor of the BackColorMasterCell changes.
		/// </summary>
		private void BackColorMasterCell_BackColorChanged( object sender, EventArgs e )
		{
			this.Invalidate();
			this.OnBackColorChanged( EventArgs.Empty );
		}


		/// <summary>
		/// Gets or sets the cell adapter background color of the Cell.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public Color CellAdapterBackColor
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_CellAdapterBackColor );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( Color )propertyValue;

				return Color.Empty;
			}
			set
			{
				// Forward the call to Reset if we receive an empty Color.
				if( value.IsEmpty )
				{
					this.ResetCellAdapterBackColor();
					return;
				}

				Color currentValue = this.CellAdapterBackColor;

				// Set the value only if it is different.
				if( value != currentValue )
				{
					// Set the new BackColor property value.
					this.SetPropertyValue( ExtendedDataCell.PropertyKey_CellAdapterBackColor, value );

					// Invalidate to force a repaint.
					this.Invalidate();

					// We call OnBackColorChanged to forwards this event to the subscribed delegates.
					this.OnBackColorChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Resets the Cell cell adapter background color to its default value.
		/// </summary>
		public void ResetCellAdapterBackColor()
		{
			// Only a stored value is removed, which avoids repaint and event noise when nothing
			// changes.
			if( this.IsPropertyDefined( ExtendedDataCell.PropertyKey_CellAdapterBackColor ) )
			{
				this.RemovePropertyValue( ExtendedDataCell.PropertyKey_CellAdapterBackColor );

				this.Invalidate();
				this.OnBackColorChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Returns a value that indicates if the Cell CellAdapterBackColor value have been set.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public bool IsCellAdapterBackColorDefined
		{
			get
			{
				return ( this.GetPropertyValue( PropertyKey_CellAdapterBackColor ) != global::Xceed.Grid.GridElementBase.PropertyNotSetObject );
			}
		}

		/// <summary>
		/// Returns the ambient BackColor of the ExtendedDataCell. The backcolor of the
		/// BackColorMasterCell is used if it has been set, otherwise the cell adapter
		/// backcolor is used if it has been set. If neither has been set, the
		/// base ambient backcolor is returned instead. 
		/// </summary>
		protected override Color AmbientBackColor
		{
			get
			{
				// Priority order: master cell's BackColor, then the adapter colour, then the base
				// ambient colour. For example, with both a master cell and an adapter colour set,
				// the master cell wins.
				object propertyBackColorMasterCell = this.GetPropertyValue( PropertyKey_BackColorMasterCell );

				// When the BackColorMasterCell is set, its backcolor is always used
				// to paint current cell, even if the current cell backcolor has been set.
				if( propertyBackColorMasterCell != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( propertyBackColorMasterCell as global::Xceed.Grid.Cell ).BackColor;

				object propertyCellAdapterBackColor = this.GetPropertyValue( ExtendedDataCell.PropertyKey_CellAdapterBackColor );

				if ( propertyCellAdapterBackColor != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( Color )propertyCellAdapterBackColor;

				return base.AmbientBackColor;
			}
		}


		/// <summary>
		/// Gets or sets the cell adapter foreground color of the Cell.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public Color CellAdapterForeColor
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_CellAdapterForeColor );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( Color )propertyValue;

				return Color.Empty;
			}
			set
			{
				// Forward the call to Reset if we receive an empty Color.
				if( value.IsEmpty )
				{
					this.ResetCellAdapterForeColor();
					return;
				}

				Color currentValue = this.CellAdapterForeColor;

				// Set the value only if it is different.
				if( value != currentValue )
				{
					// Set the new ForeColor property value.
					this.SetPropertyValue( ExtendedDataCell.PropertyKey_CellAdapterForeColor, value );

					// Invalidate to force a repaint.
					this.Invalidate();

					// We call OnForeColorChanged to forwards this event to the subscribed delegates.
					this.OnForeColorChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Resets the Cell cell adapter foreground color to its default value.
		/// </summary>
		public void ResetCellAdapterForeColor()
		{
			if( this.IsPropertyDefined( ExtendedDataCell.PropertyKey_CellAdapterForeColor ) )
			{
				this.RemovePropertyValue( ExtendedDataCell.PropertyKey_CellAdapterForeColor );

				this.Invalidate();
				this.OnForeColorChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Returns a value that indicates if the Cell CellAdapterForeColor value have been set.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public bool IsCellAdapterForeColorDefined
		{
			get
			{
				return ( this.GetPropertyValue( PropertyKey_CellAdapterForeColor ) != global::Xceed.Grid.GridElementBase.PropertyNotSetObject );
			}
		}

		/// <summary>
		/// Returns the ambient ForeColor of the Cell. The cell adapter ForeColor is used
		/// if it has been set, otherwise the base ambient foreground color is returned instead. 
		/// </summary>
		protected override Color AmbientForeColor
		{
			get
			{
				// Color.Empty from the getter means "not set", so the base ambient colour is used
				// instead.
				Color propertyCellAdapterForeColor = this.CellAdapterForeColor;

				if( !propertyCellAdapterForeColor.IsEmpty )
					return propertyCellAdapterForeColor;

				return base.AmbientForeColor;
			}
		}

		protected override global::Xceed.Grid.HorizontalAlignment AmbientHorizontalAlignment
		{
			get
			{
				// Priority order: column, then row or ambient parent, then the adapter's default,
				// then the cell default. The adapter is consulted only when neither the column nor
				// the parent sets an alignment.
				if( base.ParentColumn != null && !base.ParentColumn.IsHorizontalAlignmentAmbient )
					return base.ParentColumn.HorizontalAlignment;

				if( this.AmbientParent != null && !this.AmbientParent.IsHorizontalAlignmentAmbient )
					return this.AmbientParent.HorizontalAlignment;

				// We want the cell adapter to take care of the alignment if it has a specific one
				if( cellAdapter != null && cellAdapter.IsDefaultHorizontalAlignmentDefined )
				{
					// The adapter states alignment in Windows Forms terms, so it is mapped onto
					// the grid's own enum. Unmapped values fall through to the cell default.
					switch( cellAdapter.DefaultHorizontalAlignment )
					{
						case System.Windows.Forms.HorizontalAlignment.Left: return global::Xceed.Grid.HorizontalAlignment.Left;
						case System.Windows.Forms.HorizontalAlignment.Right: return global::Xceed.Grid.HorizontalAlignment.Right;
						case System.Windows.Forms.HorizontalAlignment.Center: return global::Xceed.Grid.HorizontalAlignment.Center;
						default: break;
					}
				}

				return this.DefaultHorizontalAlignment;
			}
		}

		protected override bool AmbientWordWrap
		{
			get
			{
				// Same priority order as horizontal alignment: column, then parent, then adapter,
				// then default.
				if( base.ParentColumn != null && !base.ParentColumn.IsWordWrapAmbient )
					return base.ParentColumn.WordWrap;

				if( this.AmbientParent != null && !this.AmbientParent.IsWordWrapAmbient )
					return this.AmbientParent.WordWrap;

				if( cellAdapter != null && cellAdapter.IsDefaultWordWrapDefined )
					return cellAdapter.DefaultWordWrap;

				return this.DefaultWordWrap;
			}
		}

		/// <summary>
		/// Gets or sets the Borders of the Cell.
		///
		/// You can use this property to access to the current cell borders
		/// thickness and color values. Theses values are normally inherited from
		/// the current cell Row or Column or from the GridControl. You can also override
		/// these values for a specific cell.
		/// </summary>
		/// <returns>The thicknesses(in pixels) and color of the cell borders.
		/// If the current Cell hasn't specified these properties it returns the
		/// value of the Row or Column properties.</returns>
		public override global::Xceed.Grid.Borders Borders
		{
			get
			{
				// Starts from the base borders and replaces only the sides that have an explicit
				// override somewhere in the chain.
				global::Xceed.Grid.Borders bd = base.Borders;

				IExtendedColumn c = base.ParentColumn as IExtendedColumn;
				IExtendedRow r = base.ParentRow as IExtendedRow;

				// For top and bottom borders the row is checked before the column. For left and
				// right borders the column comes first. The owner that runs along the edge wins.
				if( !this.IsTopBorderAmbient )
				{
					bd.Top = this.TopBorder;
				}
				else if( r != null && !r.IsCellTopBorderAmbient )
				{
					bd.Top = r.CellTopBorder;
				}
				else if( c != null && !c.IsCellTopBorderAmbient )
				{
					bd.Top = c.CellTopBorder;
				}

				if( !this.IsBottomBorderAmbient )
				{
					bd.Bottom = this.BottomBorder;
				}
				else if( r != null && !r.IsCellBottomBorderAmbient )
				{
					bd.Bottom = r.CellBottomBorder;
				}
				else if( c != null && !c.IsCellBottomBorderAmbient )
				{
					bd.Bottom = c.CellBottomBorder;
				}

				if( !this.IsLeftBorderAmbient )
				{
					bd.Left = this.LeftBorder;
				}
				else if( c != null && !c.IsCellLeftBorderAmbient )
				{
					bd.Left = c.CellLeftBorder;
				}
				else if( r != null && !r.IsCellLeftBorderAmbient )
				{
					bd.Left = r.CellLeftBorder;
				}

				if( !this.IsRightBorderAmbient )
				{
					bd.Right = this.RightBorder;
				}
				else if( c != null && !c.IsCellRightBorderAmbient )
				{
					bd.Right = c.CellRightBorder;
				}
				else if( r != null && !r.IsCellRightBorderAmbient )
				{
					bd.Right = r.CellRightBorder;
				}

				// When the grid auto-sizes a column, the last visible column drops its right
				// border. This overrides any value set above.
				if( this.GridControl is ExtendedGridControl
					&& this.ParentColumn != null
					&& ( this.GridControl as ExtendedGridControl ).AutoSizeColumn != null
					&& ( this.GridControl as ExtendedGridControl ).LastVisibleColumn == this.ParentColumn )
				{
					bd.Right = 0;
				}

				return bd;
			}
		}

		/// <summary>
		/// Gets a value that indicates if TopBorder have been set.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public bool IsTopBorderAmbient
		{
			get
			{
				return ( !base.IsPropertyDefined( ExtendedDataCell.PropertyKey_TopBorder ) );
			}
		}

		/// <summary>
		/// Gets or sets the thickness, in pixels of the Cell top border line
		/// </summary>
		/// <returns> The thickness, in pixel of the Cell top border line</returns>
		[System.ComponentModel.DefaultValue( -1 )]
		public int TopBorder
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_TopBorder );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( int )propertyValue;

				return -1;
			}
			set
			{
				object currentValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_TopBorder );

				// Any negative value clears the cell override, so the border falls back to the
				// row, column or base value.
				if( value < 0 )
				{
					if( currentValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					{
						this.RemovePropertyValue( ExtendedDataCell.PropertyKey_TopBorder );
					}
				}
				else if( ( currentValue == global::Xceed.Grid.GridElementBase.PropertyNotSetObject ) || ( value != ( int )currentValue ) )
				{
					this.SetPropertyValue( ExtendedDataCell.PropertyKey_TopBorder, value );
				}
			}
		}

		/// <summary>
		/// Gets a value that indicates if BottomBorder have been set.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public bool IsBottomBorderAmbient
		{
			get
			{
				return ( !base.IsPropertyDefined( ExtendedDataCell.PropertyKey_BottomBorder ) );
			}
		}

		/// <summary>
		/// Gets or sets the thickness, in pixels, of the Cell bottom border line
		/// </summary>
		[System.ComponentModel.DefaultValue( -1 )]
		public int BottomBorder
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_BottomBorder );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( int )propertyValue;

				return -1;
			}
			set
			{
				object currentValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_BottomBorder );

				if( value < 0 )
				{
					if( currentValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					{
						this.RemovePropertyValue( ExtendedDataCell.PropertyKey_BottomBorder );
					}
				}
				else if( ( currentValue == global::Xceed.Grid.GridElementBase.PropertyNotSetObject ) || ( value != ( int )currentValue ) )
				{
					this.SetPropertyValue( ExtendedDataCell.PropertyKey_BottomBorder, value );
				}
			}
		}

		/// <summary>
		/// Gets a value that indicates if LeftBorder have been set
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public bool IsLeftBorderAmbient
		{
			get
			{
				return ( !base.IsPropertyDefined( ExtendedDataCell.PropertyKey_LeftBorder ) );
			}
		}

		/// <summary>
		/// Gets or sets the thickness, in pixels, of the Cell left border line
		/// </summary>
		[System.ComponentModel.DefaultValue( -1 )]
		public int LeftBorder
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_LeftBorder );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( int )propertyValue;

				return -1;
			}
			set
			{
				object currentValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_LeftBorder );

				if( value < 0 )
				{
					if( currentValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					{
						this.RemovePropertyValue( ExtendedDataCell.PropertyKey_LeftBorder );
					}
				}
				else if( ( currentValue == global::Xceed.Grid.GridElementBase.PropertyNotSetObject ) || ( value != ( int )currentValue ) )
				{
					this.SetPropertyValue( ExtendedDataCell.PropertyKey_LeftBorder, value );
				}
			}
		}

		/// <summary>
		/// Gets a value that indicates if RightBorder have been set
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public bool IsRightBorderAmbient
		{
			get
			{
				return ( !base.IsPropertyDefined( ExtendedDataCell.PropertyKey_RightBorder ) );
			}
		}

		/// <summary>
		/// Gets or sets the thickness, in pixels, of the Cell right border line
		/// </summary>
		[System.ComponentModel.DefaultValue( -1 )]
		public int RightBorder
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_RightBorder );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( int )propertyValue;

				return -1;
			}
			set
			{
				object currentValue = this.GetPropertyValue( ExtendedDataCell.PropertyKey_RightBorder );

				if( value < 0 )
				{
					if( currentValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					{
						this.RemovePropertyValue( ExtendedDataCell.PropertyKey_RightBorder );
					}
				}
				else if( ( currentValue == global::Xceed.Grid.GridElementBase.PropertyNotSetObject ) || ( value != ( int )currentValue ) )
				{
					this.SetPropertyValue( ExtendedDataCell.PropertyKey_RightBorder, value );
				}
			}
		}
		#endregion //Public Methods

		#region Protected Methods
		/// <summary>
		/// The base handling runs first, and then the cell is forwarded to the extended grid's
		/// cell-level mouse event. Plain grids get no forwarding.
		/// </summary>
		protected override void OnMouseEnter( EventArgs e )
		{
			base.OnMouseEnter( e );

			if( this.GridControl is ExtendedGridControl )
				( this.GridControl as ExtendedGridControl ).RaiseCellMouseEnter( this );
		}

		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );

			if( this.GridControl is ExtendedGridControl )
				( this.GridControl as ExtendedGridControl ).RaiseCellMouseLeave( this );
		}

		/// <summary>
		/// Returns true only when the assignment raised ValueChanged. Setting an equal value
		/// returns false, provided the base class raises no change for it.
		/// </summary>
		public bool SetValueConfirmed( object value )
		{
			// The flag must be cleared before assigning, because OnValueChanged sets it
			// synchronously during the assignment.
			this.newValueSet = false;
			this.Value = value;

			return this.newValueSet;
		}
		#endregion //Protected Methods


		#region Private Methods

		/// <summary>
		/// Records that a new value has been set before raising the ValueChanged event
		/// </summary>
		protected override void OnValueChanged( EventArgs e )
		{
			// Set before the base raises the event, so the flag is already true when handlers run.
			newValueSet = true;

			base.OnValueChanged( e );
		}

		/// <summary>
		/// Customized Invalidation behavior for cell
		/// </summary>
		public void SmartInvalidate2( bool affectsMinimum, bool affectsAllContents )
		{
			// With no parent row, a change that affects either size mode recomputes layout.
			// Otherwise only a repaint happens.
			bool bUpdateRectangles = ( affectsMinimum || affectsAllContents );
			global::Xceed.Grid.Row theRow = this.ParentRow;
			if( null != theRow )
			{
				global::Xceed.Grid.AutoHeightMode theAutoHeightMode = theRow.AutoHeightMode;
				// Layout is recomputed only when the change matters for the row's auto-height
				// mode. For example, a change to the minimum-contents size in an AllContents row
				// only repaints.
				bUpdateRectangles = ( ( ( theAutoHeightMode == global::Xceed.Grid.AutoHeightMode.MinimumContents ) && ( affectsMinimum != false ) )
					|| ( ( theAutoHeightMode == global::Xceed.Grid.AutoHeightMode.AllContents ) && ( affectsAllContents != false ) ) );
			}

			if( bUpdateRectangles )
			{
				global::Xceed.Grid.DetailGrid theDetailGrid = this.ParentGrid;
				if( null != theDetailGrid )
				{
					theDetailGrid.UpdateRectangles();
				}
			}
			else
			{
				this.Invalidate();
			}
		}

		public override global::Xceed.Grid.StatelessVisualGridElementStyle GetDisplayVisualStyle( global::Xceed.Grid.VisualGridElementState visualGridElementState )
		{
			global::Xceed.Grid.StatelessVisualGridElementStyle style = base.GetDisplayVisualStyle( visualGridElementState );

			global::Xceed.Grid.GridControl gridControl = this.GridControl;
			// A disabled grid paints every cell in the system grey text and control colours,
			// overriding the cell's own style and the UI theme.
			if( gridControl != null && !gridControl.Enabled )
			{
				style.OverrideUIStyle = true;
				style.ForeColor = SystemColors.GrayText;
				style.BackColor = SystemColors.Control;
			}

			return style;
		}
		#endregion //Privated Methods
	}
	#endregion //DataCell Class
}
