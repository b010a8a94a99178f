using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrinoLin.BasicDataTypes;

namespace PrireLin.DataTypes
{
	/// <summary>
	/// Wrapper class for holding a list of enumeration list entries.
	/// </summary>
	[Serializable]
	public class EnumerationListValue : GenericListValueBase<EnumerationListEntry> 
	{
		/// <summary>
		/// Constructor for serialization.
		/// </summary>
		/// <remarks>You normally don't use the parameterless constructor</remarks>
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  EnumerationListValue ()
		{
		}

		///<summary>
		///Constructor for copy and clone operator.
		///</summary>
		///<param name="value">Value.</param>
		public  EnumerationListValue (IList<EnumerationListEntry> value) 
			: base(value)
		{
		}

		/// <summary>
		/// Constructor for copy and clone operator.
		/// </summary>
		/// <param name="value">the list of possible values</param>
		/// <param name="newEntry">the entry that need to be added to the list of possible values</param>
		public EnumerationListValue(IList<EnumerationListEntry> value, EnumerationListEntry newEntry)
			:base(Merge(value, newEntry))
		{
		}

		///<summary>
		///Merges a list into an new list
		///</summary>
		///<param name="value">The original list.</param>
		///<param name="newEntry">The entry.</param>
		///<returns>New list of the original list + the new entry.</returns>
		private static IList<EnumerationListEntry> Merge(IList<EnumerationListEntry> value, EnumerationListEntry newEntry)
		{
			// Builds a new array one element longer, so the caller's list is never changed.
			// Example: 3 entries plus newEntry gives 4, with newEntry at index 3.
			EnumerationListEntry[] newEntryList = new EnumerationListEntry[value.Count + 1];
			value.CopyTo(newEntryList, 0);
			newEntryList[newEntryList.Length - 1] = newEntry;
			return newEntryList;
		}

		/// <summary>
		/// Gets the enumeration list entry with the given value.
		/// </summary>
		public EnumerationListEntry this[int value]
		{
			get
			{
				// A linear scan that returns the first entry whose value matches; with duplicate
				// values, the later entries cannot be reached.
				foreach(EnumerationListEntry entry in Value)
					if(entry.Value.Value == value)
						return entry;
				// Returns null rather than throwing when nothing matches, which is what Contains
				// relies on.
				return null;
			}
		}

		/// <summary>
		/// Gets the enumeration list entry with the given value.
		/// </summary>
		public EnumerationListEntry this[I32Value value]
		{
			get
			{
				// A null I32Value throws here before the lookup.
				return this[value.Value];
			}
		}

		/// <summary>
		/// Checks if the list contains an item with the given value.
		/// </summary>
		/// <param name="value">the requested enumeration value</param>
		/// <returns><code>true</code> if the enumeration contains the given value; otherwise, <code>false</code>.</returns>
		public bool Contains(I32Value value)
		{
			return this[value] != null;
		}

		/// <summary>
		/// Checks if the list contains an item with the given value.
		/// </summary>
		/// <param name="value">the requested enumeration value</param>
		/// <returns><code>true</code> if the enumeration contains the given value; otherwise, <code>false</code>.</returns>
		public bool Contains(int value)
		{
			return this[value] != null;
		}

	    public override object Clone()
	    {
	        // CloneInternal returns a deep copy and the base constructor clones it again, so each
	        // element is cloned twice.
	        return new EnumerationListValue(CloneInternal());
	    }

        /// <summary>
        /// Use this Empty instance instead of creating an empty instance again and again in the
        /// set lines. Use this Empty variable as the common default Empty instance for the entire life time of the
        /// application.
        /// </summary>		
        public static readonly EnumerationListValue DefaultInstance = new EnumerationListValue();
    }
}
