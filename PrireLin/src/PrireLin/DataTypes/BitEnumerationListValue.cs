/*
 * Keeps a list of BitEnumerationListEntry items that are looked up by their 32-bit value. A lookup
 * scans the list and returns the first entry whose value matches, or null. The Contains methods
 * and ContainsAllBits build on that lookup, and Clone wraps CloneInternal in a new instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using BrinoLin.BasicDataTypes;

namespace PrireLin.DataTypes
{
	[Serializable]
	public class BitEnumerationListValue : GenericListValueBase<BitEnumerationListEntry>
	{
		public static readonly BitEnumerationListValue DefaultInstance = new BitEnumerationListValue();

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
		public BitEnumerationListValue()
			: base()
		{
		}

		public BitEnumerationListValue(IList<BitEnumerationListEntry> value)
			: base(value)
		{
		}

		public BitEnumerationListValue(IList<BitEnumerationListEntry> value, IList<BitEnumerationListEntry> newEntries)
			: base(Merge(value, newEntries))
		{
		}

		/// <summary>
		/// Concatenates both lists into one array with the old entries first; duplicates are kept,
		/// and a later lookup returns the earlier one.
		/// </summary>
		private static IList<BitEnumerationListEntry> Merge(IList<BitEnumerationListEntry> value, IList<BitEnumerationListEntry> newEntries)
		{
			BitEnumerationListEntry[] mergedEntries = new BitEnumerationListEntry[value.Count + newEntries.Count];
			value.CopyTo(mergedEntries, 0);
			newEntries.CopyTo(mergedEntries, value.Count);
			return mergedEntries;
		}

		public BitEnumerationListEntry this[uint value]
		{
			get
			{
				foreach (BitEnumerationListEntry entry in Value)
					if (entry.Value.Value == value) return entry;
				return null;
			}
		}

		public BitEnumerationListEntry this[U32Value value]
		{
			get { return this[value.Value]; }
		}

		public bool Contains(U32Value value)
		{
			return (this[value.Value] != null);
		}
		public bool Contains(uint value)
		{
			return this[value] != null;
		}
		/// <summary>
		/// Treats each set bit of the key as a separate entry value to find. For key 5 the loop
		/// checks entries 1 and 4 and fails if either is absent; key 0 has no bits and yields true.
		/// </summary>
		public bool ContainsAllBits(U32Value value)
		{
			uint key = value.Value;
			if (key == 0) return true;
			uint keyValue = 1;
			for (int i = 0; i < 32; i++)
			{
				if ((key & keyValue) != 0 && // bit is set in key
					!Contains(keyValue)) return false; // but bit not set in list
				keyValue <<= 1;
			}
			return true;
		}

		#region ICloneable Members

		public override object Clone()
		{
			return new BitEnumerationListValue(CloneInternal());
		}

		#endregion
	}
}
