/*
 * Keeps a keyed, 1-based collection of objects whose keys are compared in upper case. Two parallel
 * Visual Basic Collections are kept in step: m_Col holds the items, and m_KeyCol holds a
 * clsCollectionItem per item recording its upper-cased key. The lookups scan m_KeyCol linearly to
 * detect duplicate or missing keys before touching m_Col. Add and both Remove overloads change
 * m_KeyCol only after the matching change to m_Col succeeds, so both stay the same length and
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace IxmeLix5
{
	public class clsCollection
	{

		#region Public Methods
		/// <summary>
		/// Returns false instead of throwing when the key already exists or m_Col rejects the item.
		/// For example, after Add(x, "abc") the key is stored as "ABC", so Add(y, "Abc") finds it
		/// and returns false. A null key skips the duplicate scan.
		/// </summary>
		public bool Add(object item, string key = null, object before = null, object after = null)
		{
			bool result = true;
			if (key != null)
			{
				key = Strings.UCase(key);
				for (int i = 1, loopTo = m_KeyCol.Count; i <= loopTo; i++)
				{
					clsCollectionItem tmpItem;
					try
					{
						tmpItem = (clsCollectionItem)m_KeyCol[i];
					}
					catch (Exception ex)
					{
						result = false;
						break;
					}
					if (Operators.CompareString(tmpItem.Key, key, false) == 0)
					{
						result = false;
						break;
					}
				}
			}
			if (result == true)
			{
				try
				{
					m_Col.Add(item, key, before, after);
				}
				catch (Exception ex)
				{
					result = false;
				}
				if (result == true)
				{
					var tmpItem = new clsCollectionItem(item, key);
					m_KeyCol.Add(tmpItem, key, before, after);
				}
			}
			return result;
		}

		public bool Remove(string key)
		{
			bool result = false;
			// Add stores keys upper-cased, so the lookup is upper-cased too; an unknown key
			// returns false without touching either collection.
			key = Strings.UCase(key);
			for (int i = 1, loopTo = m_KeyCol.Count; i <= loopTo; i++)
			{
				if (Operators.CompareString(((clsCollectionItem)m_KeyCol[i]).Key, key, false) == 0)
				{
					result = true;
					break;
				}
			}
			if (result == true)
			{
				try
				{
					m_Col.Remove(key);
				}
				catch (Exception ex)
				{
					result = false;
				}
				if (result == true)
				{
					m_KeyCol.Remove(key);
				}
			}
			return result;
		}

		public bool Remove(int index)
		{
			bool result = false;
			// Visual Basic Collection positions run from 1 to Count, so 0 or Count+1 returns
			// false.
			result = (index > 0) & (index <= m_Col.Count);
			if (result == true)
			{
				try
				{
					m_Col.Remove(index);
				}
				catch (Exception ex)
				{
					result = false;
				}
				if (result == true)
				{
					m_KeyCol.Remove(index);
				}
			}
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			return m_Col.GetEnumerator();
		}

		/// <summary>
		/// A string index is looked up by key; any other index is taken as a 1-based position. When
		/// neither matches, or the read throws, defvalue is returned.
		/// </summary>
		public object Item(object index, object defvalue = null)
		{
			object result = defvalue;
			bool found = false;
            if (index is string)
            {
                index = Strings.UCase((string)index);
                for (int i = 1, loopTo = m_KeyCol.Count; i <= loopTo; i++)
                {
                    if (Operators.ConditionalCompareObjectEqual(((clsCollectionItem)m_KeyCol[i]).Key, index, false))
                    {
                        found = true;
                        break;
                    }
                }
            }
            else
            {
                found = Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectGreater(index, 0, false), Operators.CompareObjectLessEqual(index, m_Col.Count, false)));
            }
			if (found == true)
			{
				try
				{
					result = m_Col[index];
				}
				catch (Exception ex)
				{
				}
			}
			return result;
		}

		public string Key(int index)
		{
			string result;
			// Reads the key from m_KeyCol at the same position, relying on both collections
			// sharing one order; an out-of-range index gives null.
			if ((index > 0) & (index <= m_Col.Count))
			{
				result = ((clsCollectionItem)m_KeyCol[index]).Key;
			}
			else
			{
				result = null;
			}
			return result;
		}
		#endregion

		#region Public Properties
		public int Count
		{
			get
			{
				return m_Col.Count;
			}
		}
		#endregion

		#region Public Methods (2)
		/// <summary>
		/// Builds a new instance over fresh collections filled in the same order; the items and
		/// clsCollectionItem records themselves are shared with this instance, not copied.
		/// </summary>
		public object Clone()
		{
			var newcol = new Microsoft.VisualBasic.Collection();
			var newkeycol = new Microsoft.VisualBasic.Collection();

			foreach (object item in m_Col)
			{
				newcol.Add(item, null, null, null);
			}

			foreach (object item in m_KeyCol)
			{
				newkeycol.Add(item, null, null, null);
			}

			return new clsCollection(newcol, newkeycol);
		}

		public object SyncRoot
		{
			get
			{
				return m_LockObject;
			}
		}
		#endregion

		#region Constructors

		// New object with new collections
		public clsCollection()
		{
			m_LockObject = new object();
			m_Col = new Microsoft.VisualBasic.Collection();
			m_KeyCol = new Microsoft.VisualBasic.Collection();
		}

		internal clsCollection(Microsoft.VisualBasic.Collection col, Microsoft.VisualBasic.Collection keycol)
		{
			m_Col = col;
			m_KeyCol = keycol;
			m_LockObject = new object();
		}
		#endregion
		private Microsoft.VisualBasic.Collection m_Col;
		private Microsoft.VisualBasic.Collection m_KeyCol;
		private object m_LockObject;
	}
}
