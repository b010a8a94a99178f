/*
 * Extends the Xceed column with column-level defaults for a cell's four border thicknesses and for
 * whether cells can become current, keeping each value in the base property store under its own
 * private key. Each value has an "ambient" check that is true while nothing is stored, and a
 * getter that falls back to -1 or to DefaultCanBeCurrent. Setters write only on a change, and a
 * negative border removes the stored entry so the value becomes ambient again. ExtendedDataCell
 * reads these through IExtendedColumn only when the cell's own value is ambient.
 */
using System;

namespace PrireLin.Components.GUI.Xceed.Grid
{
	/// <summary>
	/// Represents a class that behaves like the Column class (in terms of access 
	/// to the rows Cells) except that it is not directly or automatically part 
	/// of any GridControl or VirtualGrid
	/// </summary>
	public class ExtendedColumn : global::Xceed.Grid.Column, IExtendedColumn
	{
		#region private fields

		/// <summary>
		/// Each key is a distinct object whose identity alone addresses its entry in the property
		/// store, so the five values never collide.
		/// </summary>
		private static readonly object PropertyKey_CellTopBorder = new object();
		private static readonly object PropertyKey_CellBottomBorder = new object();
		private static readonly object PropertyKey_CellLeftBorder = new object();
		private static readonly object PropertyKey_CellRightBorder = new object();
		private static readonly object PropertyKey_CanBeCurrent = new object();

		#endregion

		#region Constructors
		
		public ExtendedColumn() : base()
		{
		}

		public ExtendedColumn( String fieldName ) : base( fieldName )
		{
		}

		protected ExtendedColumn( global::Xceed.Grid.Column template ) : base( template )
		{
		}

		public ExtendedColumn( String fieldName, Type dataType ) : base( fieldName, dataType )
		{
		}

		#endregion //Constructors

		#region Public Members
		/// <summary>
		/// Fallback for CanBeCurrent while nothing is stored. ExtendedDataCell consults the column
		/// only when IsCanBeCurrentAmbient is false, so this default never reaches a cell through
		/// that path.
		/// </summary>
		public virtual bool DefaultCanBeCurrent
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Becomes false after the first CanBeCurrent assignment; the setter stores a value but
		/// never removes one.
		/// </summary>
		public bool IsCanBeCurrentAmbient
		{
			get
			{
				return !base.IsPropertyDefined( ExtendedColumn.PropertyKey_CanBeCurrent );
			}
		}

		public bool CanBeCurrent
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CanBeCurrent );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( bool )propertyValue;

				return this.DefaultCanBeCurrent;
			}
			set
			{
				// The cast is reached only when the key is defined, so a bool is stored there; an
				// equal value skips SetPropertyValue.
				if( !base.IsPropertyDefined( ExtendedColumn.PropertyKey_CanBeCurrent )
					|| ( value != ( bool )this.GetPropertyValue( ExtendedColumn.PropertyKey_CanBeCurrent ) ) )
				{
					this.SetPropertyValue( ExtendedColumn.PropertyKey_CanBeCurrent, value );
				}
			}
		}

		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public bool IsCellTopBorderAmbient
		{
			get
			{
				return ( !base.IsPropertyDefined( ExtendedColumn.PropertyKey_CellTopBorder ) );
			}
		}

		/// <summary>
		/// -1 means "not set"; it matches both the DefaultValue attribute and the getter's
		/// fallback.
		/// </summary>
		[System.ComponentModel.DefaultValue( -1 )]
		public int CellTopBorder
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CellTopBorder );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( int )propertyValue;

				return -1;
			}
			set
			{
				object currentValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CellTopBorder );

				// A negative value clears rather than stores: setting -5 removes any entry, so the
				// getter returns -1 and IsCellTopBorderAmbient becomes true. Setting 2 when 2 is
				// already stored does nothing.
				if( value < 0 )
				{
					if( currentValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					{
						this.RemovePropertyValue( ExtendedColumn.PropertyKey_CellTopBorder );
					}
				}
				else if( ( currentValue == global::Xceed.Grid.GridElementBase.PropertyNotSetObject ) || ( value != ( int )currentValue ) )
				{
					this.SetPropertyValue( ExtendedColumn.PropertyKey_CellTopBorder, value );
				}
			}
		}

		/// <summary>
		/// For top and bottom borders, ExtendedDataCell checks the row's value before this
		/// column's, so a row override wins.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public bool IsCellBottomBorderAmbient
		{
			get
			{
				return ( !base.IsPropertyDefined( ExtendedColumn.PropertyKey_CellBottomBorder ) );
			}
		}

		/// <summary>
		/// Follows the same store, clear-on-negative and skip-if-equal rules as CellTopBorder.
		/// </summary>
		[System.ComponentModel.DefaultValue( -1 )]
		public int CellBottomBorder
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CellBottomBorder );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( int )propertyValue;

				return -1;
			}
			set
			{
				object currentValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CellBottomBorder );

				if( value < 0 )
				{
					if( currentValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					{
						this.RemovePropertyValue( ExtendedColumn.PropertyKey_CellBottomBorder );
					}
				}
				else if( ( currentValue == global::Xceed.Grid.GridElementBase.PropertyNotSetObject ) || ( value != ( int )currentValue ) )
				{
					this.SetPropertyValue( ExtendedColumn.PropertyKey_CellBottomBorder, value );
				}
			}
		}

		/// <summary>
		/// For left and right borders, ExtendedDataCell checks this column before the row, the
		/// reverse of top and bottom.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public bool IsCellLeftBorderAmbient
		{
			get
			{
				return ( !base.IsPropertyDefined( ExtendedColumn.PropertyKey_CellLeftBorder ) );
			}
		}

		/// <summary>
		/// Same rules as the other borders: any negative value makes it ambient, and 0 is stored as
		/// a real thickness.
		/// </summary>
		[System.ComponentModel.DefaultValue( -1 )]
		public int CellLeftBorder
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CellLeftBorder );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( int )propertyValue;

				return -1;
			}
			set
			{
				object currentValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CellLeftBorder );

				if( value < 0 )
				{
					if( currentValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					{
						this.RemovePropertyValue( ExtendedColumn.PropertyKey_CellLeftBorder );
					}
				}
				else if( ( currentValue == global::Xceed.Grid.GridElementBase.PropertyNotSetObject ) || ( value != ( int )currentValue ) )
				{
					this.SetPropertyValue( ExtendedColumn.PropertyKey_CellLeftBorder, value );
				}
			}
		}

		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public bool IsCellRightBorderAmbient
		{
			get
			{
				return ( !base.IsPropertyDefined( ExtendedColumn.PropertyKey_CellRightBorder ) );
			}
		}

		/// <summary>
		/// ExtendedDataCell forces the right border to 0 for the last visible column whenever the
		/// ExtendedGridControl has an AutoSizeColumn, regardless of this value.
		/// </summary>
		[System.ComponentModel.DefaultValue( -1 )]
		public int CellRightBorder
		{
			get
			{
				object propertyValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CellRightBorder );

				if( propertyValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					return ( int )propertyValue;

				return -1;
			}
			set
			{
				object currentValue = this.GetPropertyValue( ExtendedColumn.PropertyKey_CellRightBorder );

				// Removing only when an entry exists avoids touching the store for repeated
				// negative assignments.
				if( value < 0 )
				{
					if( currentValue != global::Xceed.Grid.GridElementBase.PropertyNotSetObject )
					{
						this.RemovePropertyValue( ExtendedColumn.PropertyKey_CellRightBorder );
					}
				}
				else if( ( currentValue == global::Xceed.Grid.GridElementBase.PropertyNotSetObject ) || ( value != ( int )currentValue ) )
				{
					this.SetPropertyValue( ExtendedColumn.PropertyKey_CellRightBorder, value );
				}
			}
		}
		#endregion //Public Members
	}
}
