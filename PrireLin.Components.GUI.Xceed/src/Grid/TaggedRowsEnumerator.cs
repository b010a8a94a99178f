using System;
using System.Collections;
using System.Collections.Generic;
using PrireLin.Components.GUI.Xceed.Grid;

namespace PrireLin.Components.GUI.Xceed.Grid
{
	/// <summary>
	/// Provides an enumerator on, optionally, the selected DataRows tagged
	/// with an instance of T
	/// </summary>
	public class TaggedRowsEnumerator<T> : IEnumerable<T>, IEnumerator<T> where T : class
	{
		/// <summary>
		/// The underlying row enumerator is shared, so this object is both the sequence and its
		/// only cursor.
		/// </summary>
		private IEnumerator rowsEnumerator;
		private T currentTag = default( T );

		/// <summary>
		/// When selectedRowsOnly is true, only selected rows are walked. Otherwise every data row
		/// is walked. In both cases, rows whose Tag is not a T are skipped.
		/// </summary>
		public static TaggedRowsEnumerator<T> GetInstance( global::Xceed.Grid.GridControl grid, bool selectedRowsOnly = false )
		{
			if( selectedRowsOnly )
			{
				return new TaggedRowsEnumerator<T>( grid.SelectedRows.GetEnumerator() );
			}

			return new TaggedRowsEnumerator<T>( grid.DataRows.GetEnumerator() );
		}

		private TaggedRowsEnumerator( IEnumerator rowsEnumerator )
		{
			this.rowsEnumerator = rowsEnumerator;
		}
		
		/// <summary>
		/// Gets the DataRow associated with the Current tag object
		/// </summary>
		public global::Xceed.Grid.DataRow CurrentRow
		{
			get
			{
				// A null tag means the cursor is before the start or past the end, so no row is
				// reported there.
				if( currentTag == null )
					return null;

				return this.rowsEnumerator.Current as global::Xceed.Grid.DataRow;
			}
		}

		#region IEnumerable<T> Members
		
		/// <summary>
		/// Returns itself rather than a fresh cursor, so a second foreach continues where the first
		/// stopped unless Reset is called.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return this;
		}
		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this;
		}

		#endregion

		#region IEnumerator<T> Members

		public T Current
		{
			get
			{
				return this.currentTag;
			}
		}

		#endregion

		#region IEnumerator Members

		object IEnumerator.Current
		{
			get
			{
				return this.currentTag;
			}
		}

		public bool MoveNext()
		{
			// Rows that are not DataRows, and DataRows whose Tag is null or of another type, are
			// passed over silently. An empty grid yields nothing.
			while( this.rowsEnumerator.MoveNext() )
			{
				global::Xceed.Grid.DataRow leafRow = this.rowsEnumerator.Current as global::Xceed.Grid.DataRow;

				if( leafRow != null )
				{
					T tag = leafRow.Tag as T;
					if( tag != null )
					{
						this.currentTag = tag;

						return true;
					}
				}
			}

			// Clearing the tag on exhaustion makes Current and CurrentRow return null once
			// enumeration ends.
			this.currentTag = default( T );
			return false;
		}

		public void Reset()
		{
			this.rowsEnumerator.Reset();
			this.currentTag = default( T );
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// The shared enumerator is kept: foreach disposes this cursor, and Reset or a later
			// foreach still uses it.
		}
		#endregion
	}
}
