using System;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	/// <summary>
	/// Die List Klasse für die Klasse Section
	/// </summary>
	public class SectionList : System.Collections.CollectionBase
	{
		/// <summary>
		/// Gibt ein Wert der angibt, ob die List fest ist
		/// </summary>
		public virtual bool IsFixed
		{
			get
			{
				// Always false: the list can grow and shrink.
				return false;
			}
		}

		/// <summary>
		/// Gibt ein Wert der angibt, ob die List schreibgeschützt ist
		/// </summary>
		public virtual bool IsReadOnly
		{
			get
			{
				// Always false: items can be replaced through the indexer.
				return false;
			}
		}

		/// <summary>
		/// Indexer für die Section-Eigenschaft
		/// </summary>
		/// <param name="index">Der Index</param>
		/// <returns>Ein Verweis auf die Section-Eigenschaft (Item)</returns>
		public virtual Section this[int index]
		{
			// CollectionBase stores plain objects, so an item added through the untyped IList
			// interface that is not a Section makes this cast throw InvalidCastException.
			get{ return (Section) List[index]; }
			set{ List[index] = value; }
		}

		/// <summary>
		/// Sucht den angegeben zu findenden Parameter und gibt den Index des 
		/// ersten gefunden Vorkommens zurück
		/// </summary>
		/// <param name="item">der zu findende Parameter</param>
		/// <returns>der Index (beginnend mit 0) oder -1 wenn der Parameter nicht gefunden wurde</returns>
		public virtual int IndexOf( Section item  )
		{
			return( List.IndexOf(item) ) ;
		}

		/// <summary>
		/// Reiht am Ende der Liste einen Section (Item) ein
		/// </summary>
		/// <param name="item">Auf der Item-Eigenschaft mit welcher die Liste um einen Value erweitert wird</param>
		/// <returns>Der Index des neues Elementes (beginnend mit 0)</returns>
		public virtual int Add( Section item )
		{
			return( List.Add( item ) ) ;
		}

		/// <summary>
		/// Entfernt das erste Vorkommen des angegebenen Items aus der Liste
		/// </summary>
		/// <param name="item">Die Item-Eigenschaft welche aus der Liste entfernt werden soll</param>
		public virtual void Remove( Section item  )
		{
			// Matching uses Equals. If the item is not in the list, nothing happens and no
			// exception is raised.
			List.Remove( item ) ;
		}

		/// <summary>
		/// Kopiert die Liste oder einen Teil der Liste in ein
		/// eindimensionales Array
		/// </summary>
		/// <param name="array">Das Eindimensionale Array an das die List kopiert werden soll</param>
		/// <param name="index">Der Index des Arrays ab welchem das Array kopiert werden soll</param>
		public virtual void CopyTo( Array array, int index )
		{
			// The target array needs room for Count elements starting at index, otherwise the copy
			// throws.
			List.CopyTo( array, index ); 
		}

		/// <summary>
		/// Stellt fest, ob eine Liste einen
		/// spezifischen Wert enthält
		/// </summary>
		/// <param name="item">der Section-Wert (Item) nach dem die Liste durchsucht werden soll</param>
		/// <returns>
		/// true, wenn sich <I>Item</I> der Eigenschaft <B>Section</B> in der Liste befindet, 
		/// andernfalls false
		/// </returns>
		public virtual bool Contains( Section item )
		{
			return List.Contains( item );
		}

		/// <summary>
		/// Fügt ein Element im Format der Section-Klasse in die Liste
		/// an spezifischer Stelle ein
		/// </summary>
		/// <param name="index">Der nullbasierte Index, an dem <I>Item</I> eingefügt werden soll.</param>
		/// <param name="item">Der einzufügende Wert</param>
		public virtual void Insert( int index, Section item )
		{
			// The index may equal Count, which appends. A larger or negative index throws
			// ArgumentOutOfRangeException.
			List.Insert( index, item );
		}


		/// <summary>
		/// Gibt das letzte Item der Liste zurück oder null, wenn die Liste leer ist
		/// </summary>
		public Section Last	  
		{
			get
			{
				// Guards the empty case so Last yields null instead of reading index -1, which
				// would throw.
				if (Count>0)
					return (Section)List[Count-1];
				else
					return null;
			}
		}

		/// <summary>
		/// Gibt den spezielles Item aus der Sectionsammlung zurück 
		/// </summary>
		/// <param name="type">der Typ des zu suchenden Eintrages</param>
		/// <returns>die gefundene Section oder null wenn keine vom Typ gefunden wurde</returns>
		public Section GetSection(Section.Types type)
		{
			// First match wins, so later sections of the same type are never returned by this
			// lookup. An empty list skips the loop.
			for(int I=0;I<List.Count;I++)
				if (((Section)List[I]).Type == type) 
					return (Section)List[I];
			// Reached when the list is empty or no section has the requested type, so callers must
			// check for null.
			return null;
		}
	}
}
