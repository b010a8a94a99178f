using System;
using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// An ordered collection that contains key-value pairs.
	/// </summary>
	public class IndexedListDictionary : IDictionary
	{
		/// <summary>
		/// Entries are kept as DictionaryEntry structs in insertion order, and every lookup is a
		/// linear scan using the stored key's Equals. Add does not look for an existing key, so a
		/// key can be stored twice. The indexer, Remove and Contains then act on the first match
		/// only.
		/// </summary>
		private ArrayList list;
		/// <summary>
		/// Raised by every mutating call. Enumerators compare it to the value they captured, so
		/// only inequality matters, not the amount it grows.
		/// </summary>
		private int revision;

		/// <summary>
		/// Initializes a new instance of the IndexedListDictionary class, which is empty, has the default initial
		/// capacity, and uses the default comparer.
		/// </summary>
		public IndexedListDictionary()
		{
			// initialize the internal list
			list = new ArrayList();
		}

		/// <summary>
		/// Initializes a new instance of the IndexedListDictionary class, which is empty, has the specified initial
		/// capacity, and uses the default comparer.
		/// </summary>
		/// <param name="capacity">The initial number of entries that the IndexedListDictionary can contain.</param>
		public IndexedListDictionary(int capacity)
		{
			// initialize the internal list
			list = new ArrayList(capacity);
		}

		/// <summary>
		/// Gets the revision number of this IndexedListDictionary.
		/// Used to detect modifications while enumerating.
		/// </summary>
		public int Revision
		{
			get { return this.revision; }
		}

		#region methods to be used with indexes

		/// <summary>
		/// Gets the entry for the specified index.
		/// </summary>
		/// <param name="index">The index to get the entry for.</param>
		/// <returns>The ListDictionary entry at the specified index.</returns>
		/// <remarks>
		/// The returned IDictionaryEntry is a value type, so all actions one does on it affect a copy that is
		/// returned from this method. They don't affect the IndexedListDictionary.
		/// The index must be between 0 and Count-1
		/// </remarks>
		public DictionaryEntry GetEntryAt(int index)
		{
			if (index < 0 || index >= this.list.Count)
				throw new ArgumentOutOfRangeException("index", index, "Has to be between 0 and " + (list.Count - 1));
			else
				return (DictionaryEntry)this.list[index];
		}

		/// <summary>
		/// Sets the entry for the specified index.
		/// </summary>
		/// <param name="index">The index to set the entry for.</param>
		/// <param name="entry">The new entry to set.</param>
		/// <remarks>
		/// The passed entry is a value type, so all actions one does on it affect a copy that is
		/// returned from this method. They don't affect the IndexedListDictionary in any way afterwards.
		/// The index must be between 0 and Count-1
		/// </remarks>
		public void SetEntryAt(int index, DictionaryEntry entry)
		{
			// All paths that store an entry reject a null key, so stored keys are never null and
			// the scans can call Key.Equals without a check.
			if (entry.Key == null)
				throw new ArgumentNullException("Key property of passed entry must not be null!");
			if (index < 0 || index >= this.list.Count)
				throw new ArgumentOutOfRangeException("index", index, "Has to be between 0 and " + (list.Count - 1));
			else
				this.list[index] = entry;
			// Some callers increment again after this one. Only the change is observed.
			revision++;
		}

		/// <summary>
		/// Gets the key for the specified index.
		/// </summary>
		/// <param name="index">The index to get the key for.</param>
		/// <returns>The key at the entry with the specified index.</returns>
		/// <remarks>
		/// The index must be between 0 and Count-1
		/// </remarks>
		public object GetKeyAt(int index)
		{
			return GetEntryAt(index).Key;
		}

		/// <summary>
		/// Sets the key for the specified index.
		/// </summary>
		/// <param name="index">The index to set the key for.</param>
		/// <param name="key">The new key.</param>
		/// <remarks>
		/// Key must not be null.
		/// The index must be between 0 and Count-1
		/// </remarks>
		public void SetKeyAt(int index, object key)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			else
			{
				// DictionaryEntry is a value type. The modified copy has to be written back
				// through SetEntryAt, or the list keeps the old key.
				DictionaryEntry entry = GetEntryAt(index);
				entry.Key = key;
				SetEntryAt(index, entry);
			}
			revision++;
		}

		/// <summary>
		/// Gets the value for the specified index.
		/// </summary>
		/// <param name="index">The index to get the value for.</param>
		/// <returns>The value at the entry with the specified index.</returns>
		/// <remarks>
		/// The index must be between 0 and Count-1
		/// </remarks>
		public object GetValueAt(int index)
		{
			return GetEntryAt(index).Value;
		}

		/// <summary>
		/// Sets the value for the specified index.
		/// </summary>
		/// <param name="index">The index to set the value for.</param>
		/// <param name="value">The new value.</param>
		/// <remarks>
		/// The index must be between 0 and Count-1
		/// </remarks>
		public void SetValueAt(int index, object value)
		{
			// Same write-back through SetEntryAt as in SetKeyAt, because the entry is only a copy.
			DictionaryEntry entry = GetEntryAt(index);
			entry.Value = value;
			SetEntryAt(index, entry);
			revision++;
		}
		#endregion

		#region methods to insert "in the middle" of the dictionary

		/// <summary>
		/// Inserts the specified key and value into the specified index in the ListDictionary.
		/// </summary>
		/// <param name="index">The index to add key and value to.</param>
		/// <param name="key">The key to add.</param>
		/// <param name="value">The value to add.</param>
		/// <remarks>
		/// Key must not be null.
		/// The index must be between 0 and Count (inclusive)
		/// </remarks>		
		public void Insert(int index, object key, object value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			Insert(index, new DictionaryEntry(key, value));
		}

		/// <summary>
		/// Inserts the specified entry into the ListDictionary at the specified index.
		/// </summary>
		/// <param name="index">The index to add the entry to.</param>
		/// <param name="entry">The entry to add.</param>
		/// <remarks>
		/// Key property of entry must not be null.
		/// The index must be between 0 and Count (inclusive)
		/// </remarks>
		public void Insert(int index, DictionaryEntry entry)
		{
			if (entry.Key == null)
				throw new ArgumentNullException("Key property of passed entry must not be null!");
			// Unlike the Get/Set methods, index may equal Count, which appends at the end.
			if (index < 0 || index > this.list.Count)
				throw new ArgumentOutOfRangeException("index", index, "Has to be between 0 and " + list.Count);
			else
				this.list.Insert(index, entry);
			revision++;
		}
		#endregion

		#region IDictionary Members

		/// <summary>
		/// Gets a value indicating whether the Dictionary is read-only..
		/// </summary>
		/// <value>false because this IndexedListDictionary is not read-only.</value>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the Dictionary has a fixed size.
		/// </summary>
		/// <value>false because this IndexedListDictionary does not have a fixed size.</value>
		public bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Returns an IDictionaryEnumerator that can iterate through the ListDictionary.
		/// </summary>
		/// <returns>An IDictionaryEnumerator for the ListDictionary.</returns>
		public IDictionaryEnumerator GetEnumerator()
		{
			return new IndexedListDictionaryEnumerator(this);
		}

		/// <summary>
		/// Gets or sets the value associated with the specified key.
		/// </summary>
		/// <param name="key">The key whose value to get or set.</param>
		/// <remarks>
		/// Gets the value without any type checking using the key specified
		/// without boxing/unboxing issues.
		/// 
		/// Get: key can be null (will return null)
		/// Set: key must not be null, key and value will be added if key does not already exist
		/// </remarks>
		public object this[object key]
		{
			get
			{
				// A null key and a missing key both return null, and so does a key stored with a
				// null value. Use Contains to tell these apart.
				if (key != null)
				{
					foreach (DictionaryEntry entryTemp in list)
					{
						if (entryTemp.Key.Equals(key))
						{
							return entryTemp.Value;
						}
					}
				}
				return null;
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException();
				for (int i = 0; i < list.Count; i++)
				{
					// An existing key keeps its position and only its value is replaced.
					if (((DictionaryEntry)list[i]).Key.Equals(key))
					{
						DictionaryEntry entry = (DictionaryEntry)list[i];
						entry.Value = value;
						this.list[i] = entry;
						revision++;
						return;
					}
				}
				// A missing key is appended at the end.
				Add(key, value);
				revision++;
			}
		}

		/// <summary>
		/// Adds an element with the specified key and value into the ListDictionary.
		/// </summary>
		/// <param name="key">The key of the element to add.</param>
		/// <param name="value">The value of the element to add.</param>
		/// <remarks>
		/// Key must not be null.
		/// </remarks>
		public void Add(object key, object value)
		{
			if (key == null)
				throw new ArgumentNullException("key", "key must not be null!");
			this.list.Add(new DictionaryEntry(key, value));
			revision++;
		}

		/// <summary>
		/// Removes the element with the specified key from the ListDictionary.
		/// </summary>
		/// <param name="key">The key of the element to remove.</param>
		public void Remove(object key)
		{
			// A null or missing key is ignored without an exception.
			if (key != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (((DictionaryEntry)list[i]).Key.Equals(key))
					{
						list.RemoveAt(i);
						revision++;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the ListDictionary contains a specific key.
		/// </summary>
		/// <param name="key">The key to check for membership in the ListDictionary.</param>
		/// <returns>true if the ListDictionary contains an element with the specified key; otherwise, false.</returns>
		public bool Contains(object key)
		{
			foreach (DictionaryEntry entryTemp in list)
			{
				if (entryTemp.Key.Equals(key))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes all elements from the ListDictionary.
		/// </summary>
		public void Clear()
		{
			this.list.Clear();
			revision++;
		}

		/// <summary>
		/// Gets an ICollection containing the keys of the ListDictionary.
		/// </summary>
		/// <returns>An ICollection containing the keys of the ListDictionary.</returns>
		/// <remarks>
		/// The returned ICollection is a new object containing a copy of all keys that were in the IndexedListDictionary
		/// when the Keys property was called. Neither changes made to the IndexedListDictionary nor changes made to the returned
		/// ICollection will affect the other.
		/// </remarks>
		public ICollection Keys
		{
			get
			{
				// Snapshot array in index order. Later changes to the dictionary do not show in
				// it.
				object[] keys = new object[list.Count];
				for (int i = 0; i < list.Count; i++)
				{
					keys[i] = ((DictionaryEntry)list[i]).Key;
				}
				return keys;
			}
		}

		/// <summary>
		/// Gets an ICollection containing the values in the ListDictionary.
		/// </summary>
		/// <returns>An ICollection containing the values in the ListDictionary.</returns>
		/// <remarks>
		/// The returned ICollection is a new object containing a copy of all values that were in the IndexedListDictionary
		/// when the Values property was called. Neither changes made to the IndexedListDictionary nor changes made to the returned
		/// ICollection will affect the other.
		/// </remarks>
		public ICollection Values
		{
			get
			{
				object[] values = new object[list.Count];
				for (int i = 0; i < list.Count; i++)
				{
					values[i] = ((DictionaryEntry)list[i]).Value;
				}
				return values;
			}
		}
		#endregion

		#region ICollection Members

		/// <summary>
		/// Gets a value indicating whether access to the ListDictionary is synchronized (thread-safe).
		/// </summary>
		/// <value>
		/// Always returns false, because ListDictionary is not thread-safe.
		/// </value>
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the number of elements contained in the ListDictionary.
		/// </summary>
		public int Count
		{
			get { return list.Count; }
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the ListDictionary.
		/// </summary>
		/// <returns>An object that can be used to synchronize access to the ListDictionary.</returns>
		public object SyncRoot
		{
			get { return list.SyncRoot; }
		}

		/// <summary>
		/// Copies the elements of the ListDictionary to an Array.
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the destination of the elements copied from ListDictionary.</param>
		/// <param name="index">The index in array at which copying begins.</param>
		/// <remarks>
		/// The elements are copied to the array in the same order they are copied in an enumeration of this IndexedListDictionary!
		/// </remarks>
		public void CopyTo(Array array, int index)
		{
			// Copies the boxed DictionaryEntry items themselves, in index order.
			list.CopyTo(array, index);
		}
		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns an IEnumerator that can iterate through the ListDictionary.
		/// </summary>
		/// <returns>An IEnumerator that can iterate through the ListDictionary.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return new IndexedListDictionaryEnumerator(this);
		}

		#endregion

		#region enumerator class
		/// <summary>
		/// Enumerates the elements of a ListDictionary.
		/// </summary>
		public class IndexedListDictionaryEnumerator : IDictionaryEnumerator
		{
			/// <summary>
			/// Captures the dictionary's revision at creation. Any later mutation makes every
			/// member except Reset throw.
			/// </summary>
			private IndexedListDictionary listDictionary;
			private int revision;
			private int index;

			/// <summary>
			/// Creates a new enumerator for the given IndexedListDictionary, positioned before the first entry.
			/// </summary>
			/// <param name="listDictionary">The IndexedListDictionary to enumerate.</param>
			public IndexedListDictionaryEnumerator(IndexedListDictionary listDictionary)
			{
				this.listDictionary = listDictionary;
				this.revision = this.listDictionary.Revision;
				// -1 means before the first entry, so the first MoveNext moves to index 0.
				this.index = -1;
			}

			private void AssertRevisionNotChanged()
			{
				if (listDictionary.Revision != this.revision)
					throw new InvalidOperationException("Assigned ListDictionary has been modified after this enumerator was created!");
			}

			private void AssertIndexValid()
			{
				if (index < 0 || index >= listDictionary.Count)
					throw new InvalidOperationException("This enumerator is positioned before the first entry of the ListDictionary or after the last entry.");
			}

			/// <summary>
			/// Gets the key of the current element of the enumerated ListDictionary.
			/// </summary>
			/// <exception cref="System.InvalidOperationException">
			/// The enumerator is positioned before the first element of the enumeration or after the last element, or
			/// the enumerated ListDictionary was modified after this enumerator was created.
			/// </exception>
			public object Key
			{
				get
				{
					AssertRevisionNotChanged();
					AssertIndexValid();
					return listDictionary.GetKeyAt(this.index);
				}
			}

			/// <summary>
			/// Gets the value of the current element of the enumerated ListDictionary.
			/// </summary>
			/// <exception cref="System.InvalidOperationException">
			/// The enumerator is positioned before the first element of the enumeration or after the last element, or
			/// the enumerated ListDictionary was modified after this enumerator was created.
			/// </exception>
			public object Value
			{
				get
				{
					AssertRevisionNotChanged();
					AssertIndexValid();
					return listDictionary.GetValueAt(this.index);
				}
			}

			/// <summary>
			/// Gets the DictionaryEntry value of the current element of the enumerated ListDictionary.
			/// </summary>
			/// <exception cref="System.InvalidOperationException">
			/// The enumerator is positioned before the first element of the enumeration or after the last element, or
			/// the enumerated ListDictionary was modified after this enumerator was created.
			/// </exception>
			public DictionaryEntry Entry
			{
				get
				{
					AssertRevisionNotChanged();
					AssertIndexValid();
					return listDictionary.GetEntryAt(this.index);
				}
			}

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first element in the collection.
			/// Note: This methods does neither raise an exception when listDictionary was revised nor does it throw
			/// an exception if the ListDictionary is emty.
			/// </summary>
			public void Reset()
			{
				// The captured revision is not refreshed, so an enumerator made stale by a
				// mutation still throws after Reset.
				this.index = -1;
			}

			/// <summary>
			/// Gets the current element in the enumerated ListDictionary.
			/// </summary>
			/// <exception cref="System.InvalidOperationException">
			/// The enumerator is positioned before the first element of the enumeration or after the last element, or
			/// the enumerated ListDictionary was modified after this enumerator was created.
			/// </exception>
			public object Current
			{
				get
				{
					// Boxes the DictionaryEntry. A foreach over DictionaryEntry unboxes it again.
					return this.Entry;
				}
			}

			/// <summary>
			/// Advances the enumerator to the next element of the enumerated ListDictionary.
			/// </summary>
			/// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the enumerated ListDictionary.</returns>
			/// <exception cref="System.InvalidOperationException">
			/// The enumerated ListDictionary was modified after the enumerator was created.
			/// </exception>
			public bool MoveNext()
			{
				AssertRevisionNotChanged();
				// The index stops at Count, so calls after the end keep returning false and never
				// wrap around.
				if (index < this.listDictionary.Count)
					index++;
				return index < this.listDictionary.Count;
			}
		}
		#endregion
	}
}
