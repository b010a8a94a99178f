using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
    /// <summary>
    /// The ordered parts of an explorer bar control (the expandos of a task pane, the items of an
    /// expando): adding a part adds it as child control of the owner and lays the owner out.
    /// </summary>
    public class ChildControlCollection<T> : IEnumerable where T : Control
    {
        private Control owner;
        private string layoutProperty;
        private List<T> items = new List<T>();

        internal ChildControlCollection(Control owner, string layoutProperty)
        {
            this.owner = owner;
            this.layoutProperty = layoutProperty;
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public void Add(T item)
        {
            Insert(items.Count, item);
        }

        public void AddRange(T[] items)
        {
            foreach (T item in items)
                Add(item);
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            owner.Controls.Add(item);
            owner.PerformLayout(item, layoutProperty);
        }

        public void Remove(T item)
        {
            items.Remove(item);
            owner.Controls.Remove(item);
        }

        public void Clear()
        {
            foreach (T item in items)
                owner.Controls.Remove(item);
            items.Clear();
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
