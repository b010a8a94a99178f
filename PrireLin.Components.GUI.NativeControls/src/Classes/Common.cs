/*
 * Provides a generic inclusive range with set-style operations, and a most-recently-used list
 * stored in the registry and mirrored into an optional menu. Range methods that combine two ranges
 * first check IsValid on both, so null or reversed bounds make them return false or null instead
 * of comparing. MRUList keeps its in-memory list, the registry values and the menu items in step:
 * each change calls Save and then UpdateUIList, and a click on a rebuilt menu item raises
 * EntryClicked with that item's text.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
	public class Range<T> : IEquatable<Range<T>>, IComparable<Range<T>>, ICloneable where T : IComparable<T>
	{
		#region Delimiters

		public T Minimum { get; set; }
		public T Maximum { get; set; }

		#endregion Delimiters

		#region CTORs

		public Range()
		{
		}

		public Range(T minimum, T maximum)
		{
			Minimum = minimum;
			Maximum = maximum;
		}

		#endregion CTORs

		#region Methods

		/// <summary>
		/// Valid means both bounds are non-null and Minimum &lt;= Maximum; an equal pair such as
		/// [3,3] is a valid single-value range.
		/// </summary>
		public bool IsValid()
		{
			return Minimum != null && Maximum != null && Minimum.CompareTo(Maximum) <= 0;
		}

		/// <summary>
		/// Both ends are inclusive, and no validity check is made here.
		/// </summary>
		public bool ContainsValue(T value)
		{
			return Minimum.CompareTo(value) <= 0 && value.CompareTo(Maximum) <= 0;
		}

		public bool IsInsideRange(Range<T> range)
		{
			return IsValid() && range.IsValid() && range.ContainsValue(Minimum) && range.ContainsValue(Maximum);
		}

		public bool ContainsRange(Range<T> range)
		{
			return IsValid() && range.IsValid() && ContainsValue(range.Minimum) && ContainsValue(range.Maximum);
		}

		/// <summary>
		/// Ranges that only touch still intersect: [1,3] and [3,5] give true, [1,2] and [4,5] give
		/// false.
		/// </summary>
		public bool IntersectsWith(Range<T> range)
		{
			return IsValid() && range.IsValid() && range.Minimum.CompareTo(Maximum) <= 0 && range.Maximum.CompareTo(Minimum) >= 0;
		}

		/// <summary>
		/// Narrows this range in place to the overlap and returns true; without an intersection it
		/// returns false and leaves this range unchanged.
		/// </summary>
		public bool Intersect(Range<T> range)
		{
			if(IntersectsWith(range))
			{
				if(range.Minimum.CompareTo(Minimum) > 0)
					Minimum = range.Minimum;
				if(range.Maximum.CompareTo(Maximum) < 0)
					Maximum = range.Maximum;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Works on a copy and leaves this range untouched; null means the ranges do not intersect.
		/// </summary>
		public Range<T> GetIntersect(Range<T> range)
		{
			if(IntersectsWith(range))
			{
				Range<T> newRange = new Range<T>(this.Minimum, this.Maximum);
				newRange.Intersect(range);
				return newRange;
			}
			return null;
		}

		/// <summary>
		/// Widens this range in place only when the ranges intersect, so [1,3] with [3,5] becomes
		/// [1,5], while disjoint ranges return false unchanged.
		/// </summary>
		public bool Union(Range<T> range)
		{
			if(IntersectsWith(range))
			{
				if(range.Minimum.CompareTo(Minimum) < 0)
					Minimum = range.Minimum;
				if(range.Maximum.CompareTo(Maximum) > 0)
					Maximum = range.Maximum;
				return true;
			}
			return false;
		}

		public Range<T> GetUnion(Range<T> range)
		{
			if(IntersectsWith(range))
			{
				Range<T> newRange = new Range<T>(this.Minimum, this.Maximum);
				newRange.Union(range);
				return newRange;
			}
			return null;
		}

		#endregion Methods

		#region ToString

		public override string ToString()
		{
			return String.Format("[{0} - {1}]", Minimum, Maximum);
		}

		public string ToString(string format)
		{
			return String.Format(format, Minimum, Maximum);
		}

		#endregion ToString

		#region IEquatable<Range<T>> Members

		/// <summary>
		/// Bounds are compared with CompareTo rather than Equals, and a null bound matches only
		/// another null bound.
		/// </summary>
		public bool Equals(Range<T> other)
		{
			if(other == null)
				return false;
			bool result = true;
			if(Minimum == null)
				result &= (other.Minimum == null);
			else
				result &= (Minimum.CompareTo(other.Minimum) == 0);
			if(Maximum == null)
				result &= (other.Maximum == null);
			else
				result &= (Maximum.CompareTo(other.Maximum) == 0);
			return result;
		}

		#endregion IEquatable<Range<T>> Members

		#region IComparable<Range<T>> Members

		/// <summary>
		/// Returns -1 or +1 only when both bounds lie on the same side; overlapping or nested
		/// ranges give 0, e.g. [1,5] against [2,4] yields minimum -1 and maximum +1, hence 0. A
		/// null bound sorts before a non-null one.
		/// </summary>
		public int CompareTo(Range<T> other)
		{
			if(other == null)
				return 1;
			int minimumResult = Minimum != null ? (other.Minimum != null ? Minimum.CompareTo(other.Minimum) : +1) : (other.Minimum != null ? -1 : 0);
			int maximumResult = Maximum != null ? (other.Maximum != null ? Maximum.CompareTo(other.Maximum) : +1) : (other.Maximum != null ? -1 : 0);
			if(minimumResult < 0 && maximumResult < 0)
				return -1;
			if(minimumResult > 0 && maximumResult > 0)
				return +1;
			return 0;
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// MemberwiseClone copies the two bound values; for a reference-type T the clone shares the
		/// same bound objects.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		#endregion
	}

	public class MRUList
	{
		#region Public events

		public event EventHandler<MruListItemClickedEventArgs> EntryClicked;

		#endregion Public events

		#region Fields (and Constants)

		/// <summary>
		/// Entries are stored under this subkey as values named "1", "2" and so on, with "1"
		/// holding the most recent entry.
		/// </summary>
		private const string MruRegSubkey = @"MRU";
		private const int MaxEntriesDefault = 6;

		// private members
		private readonly List<string> entries = new List<string>();
		private readonly ToolStripItemCollection uiList;
		private readonly RegistryKey settingsKey;
		private int maxEntries = MaxEntriesDefault;

		#endregion Fields (and Constants)

		#region CTORs

		/// <summary>
		/// Load runs here with the default maximum of six, and a later MaxEntries change does not
		/// reload.
		/// </summary>
		public MRUList(RegistryKey settingsKey, ToolStripItemCollection uiList = null)
		{
			this.settingsKey = settingsKey;
			this.uiList = uiList;
			Load();
		}

		#endregion CTORs

		#region Properties

		public int MaxEntries
		{
			get { return maxEntries; }
			set
			{
				if(value == maxEntries)
					return;
				maxEntries = value;
			}
		}

		public string[] Entries
		{
			get { return entries.ToArray(); }
		}

		public int Count
		{
			get { return entries.Count; }
		}

		/// <summary>
		/// Comparison is case-insensitive via ToLowerInvariant, so differently cased spellings of
		/// one path count as one entry.
		/// </summary>
		public int IndexOf(string filename)
		{
			for(int index = 0; index < entries.Count; index++)
			{
				if(entries[index].ToLowerInvariant() == filename.ToLowerInvariant())
					return index;
			}
			return -1;
		}

		public string MostCurrentEntry
		{
			get { return entries.Count > 0 ? entries[0] : null; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// A repeated filename moves to the front instead of being duplicated; the list is then
		/// trimmed to maxEntries - 1 so the insertion leaves at most maxEntries items, e.g. with
		/// six slots full the oldest is dropped before the new one goes in at index 0.
		/// </summary>
		public void Add(string filename)
		{
			// Do not add duplicates
			int index = IndexOf(filename);
			if(index >= 0)
				entries.RemoveAt(index);
			// Insert new item at front
			while(entries.Count >= maxEntries)
				entries.RemoveAt(entries.Count - 1);
			entries.Insert(0, filename);
			Save();
			UpdateUIList();
		}

		public void Remove(string filename)
		{
			int index = IndexOf(filename);
			if(index >= 0)
			{
				entries.RemoveAt(index);
				Save();
				UpdateUIList();
			}

		}

		private void Load()
		{
			entries.Clear();
			RegistryKey subKey = settingsKey.CreateSubKey(MruRegSubkey, RegistryKeyPermissionCheck.Default);
			if(subKey != null)
			{
				// Slots 1 to maxEntries are read; missing or empty values are skipped, so the
				// loaded list has no gaps.
				for(int index = 1; index < maxEntries + 1; index++)
				{
					string entry = subKey.GetValue(index.ToString()) as string;
					if(!String.IsNullOrEmpty(entry))
						entries.Add(entry);
				}
			}
			subKey.Close();
			UpdateUIList();
		}

		private void Save()
		{
			RegistryKey subKey = settingsKey.CreateSubKey(MruRegSubkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
			// Each slot up to maxEntries is either written or deleted, so values beyond the
			// current count do not survive from an earlier, longer list.
			for(int index = 0; index < maxEntries; index++)
			{
				string registryKeyName = (index + 1).ToString();
				if(index < entries.Count)
					subKey.SetValue(registryKeyName, entries[index]);
				else
					subKey.DeleteValue(registryKeyName, false);
			}
			subKey.Close();
		}

		/// <summary>
		/// The menu collection is cleared and rebuilt each time, one item per entry in list order.
		/// </summary>
		private void UpdateUIList()
		{
			if(uiList != null)
			{
				uiList.Clear();
				for(int index = 0; index < entries.Count; index++)
				{
					ToolStripMenuItem item = new ToolStripMenuItem(entries[index]);
					item.Click += new EventHandler(mruItem_Click);
					uiList.Add(item);
				}
			}
		}

		#endregion Methods

		#region Event Handlers

		private void mruItem_Click(object sender, EventArgs e)
		{
			if(EntryClicked != null)
				EntryClicked(this, new MruListItemClickedEventArgs((sender as ToolStripMenuItem).Text));
		}

		#endregion Event Handlers
	}

	public class MruListItemClickedEventArgs : EventArgs
	{
		public string Filename
		{
			get; private set;
		}
		public MruListItemClickedEventArgs(string filename)
		{
			Filename = filename;
		}
	}
}
