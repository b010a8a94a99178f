/*
 * Typed list of IFramedListItem objects over ObservableCollectionBase's List that reports itself
 * as neither fixed nor read-only; each member forwards to List.
 */
using System;


namespace PrireLin.Components.GUI.NativeControls.BaseControls {
	public class IFramedListItemCollection : ObservableCollectionBase {
		public virtual bool IsFixed {
			get {
				return false;
			}
		}

		public virtual bool IsReadOnly {
			get {
				return false;
			}
		}

		public virtual IFramedListItem this[int index] {
			get { 
				// The cast throws if the stored element is not an IFramedListItem.
				return (IFramedListItem) this.List[index]; 
			}
			set { 
				this.List[index] = value; 
			}
		}

		public virtual int IndexOf(IFramedListItem item) {
			return this.List.IndexOf(item);
		}

		public virtual int Add(IFramedListItem item) {
			return this.List.Add(item);
		}

		public virtual void Remove(IFramedListItem item) {
			this.List.Remove(item);
		}

		public virtual void CopyTo(Array array, int index) {
			this.List.CopyTo(array, index);
		}

		public virtual void AddRange(IFramedListItemCollection collection) {
			this.AddRange_(collection);
		}

		public virtual void AddRange(IFramedListItem[] collection) {
			this.AddRange_(collection);
		}

		public virtual bool Contains(IFramedListItem item) {
			return this.List.Contains(item);
		}

		public virtual void Insert(int index, IFramedListItem item) {
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Linear search that compares tags by reference, since both sides are typed object, and
		/// returns the first match or -1; a null tag matches the first item whose Tag is null.
		/// </summary>
		public virtual int GetItemIndexByTag(object tag) {
			for (int i = 0; i < this.List.Count; i++) {
				if ((this.List[i] as IFramedListItem).Tag == tag) {
					return i;
				}
			}
			return -1;
		}
	}
}
