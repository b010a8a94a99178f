/*
 * Typed list of VirtualControl items on ObservableCollectionBase: single-item members go through
 * CollectionBase's List, so each add, insert, set or remove raises a before and an after
 * CollectionChanged notice. Both AddRange overloads pass the whole range on as one pair of
 * notices.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls.VirtualControls
{
	public class VirtualControlCollection : ObservableCollectionBase
	{
		public virtual bool IsFixed
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public virtual VirtualControl this[int index]
		{
			get
			{
				return (VirtualControl)List[index];
			}
			set
			{
				// Replacing through the indexer raises ReplacingItem and ItemReplaced rather than
				// a remove and an add.
				List[index] = value;
			}
		}

		public virtual int IndexOf(VirtualControl item)
		{
			return List.IndexOf(item);
		}

		public virtual int Add(VirtualControl item)
		{
			return List.Add(item);
		}

		public virtual void Remove(VirtualControl item)
		{
			// CollectionBase's List.Remove throws ArgumentException when the item is not in the
			// list.
			List.Remove(item);
		}

		public virtual void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		public virtual void AddRange(VirtualControlCollection collection)
		{
			AddRange_(collection);
		}

		public virtual void AddRange(VirtualControl[] collection)
		{
			AddRange_(collection);
		}

		public virtual bool Contains(VirtualControl item)
		{
			return List.Contains(item);
		}

		public virtual void Insert(int index, VirtualControl item)
		{
			List.Insert(index, item);
		}
	}
}
