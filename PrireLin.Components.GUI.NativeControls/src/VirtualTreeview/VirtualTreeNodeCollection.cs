/*
 * Holds the child nodes of one VirtualTreeNode and routes every change back to that node, which
 * reparents the nodes and informs the tree view. The CollectionBase hooks enforce a read-only rule
 * for collections with no owner, which serve as result lists. The internal methods raise a
 * one-shot flag that lets the next single change through. Clearing first copies the current nodes
 * into a shadow list, so the owner can still reach the removed nodes after the inner list is
 * emptied.
 */
using System;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview
{
    /// <summary>
    /// A strongly typed collection of <see cref="VirtualTreeNode"/> objects.
    /// </summary>
    public class VirtualTreeNodeCollection : CollectionBase
    {
        /// <summary>
        /// A null owner makes the collection read-only for public changes and silences all node
        /// callbacks.
        /// </summary>
        internal VirtualTreeNodeCollection(VirtualTreeNode owner)
        {
            this.owner = owner;
        }


        #region properties
        public virtual bool IsFixed
        {
            get { return false; }
        }


        public virtual bool IsReadOnly
        {
            get
            {
                // no owner means that the collection is a temporare one and not fully initialized.
                return (owner == null);
            }
        }


        public virtual VirtualTreeNode this[int index]
        {
            get { return ((VirtualTreeNode) List[index]); }
            // Replacing an item runs the OnSet hooks, which report the old node as removed and the
            // new one as added.
            set { List[index] = value; } 
        }


        internal VirtualTreeNodeCollection ShadowList
        {
            get { return shadowList; }
        }
        #endregion


        #region methods
        public virtual int Add(VirtualTreeNode item)
        {
            // Goes through List, so the CollectionBase hooks check the read-only state and notify
            // the owner.
            return List.Add(item);
        }


        internal virtual int AddInternal(VirtualTreeNode item)
        {
            // The flag lets the next insert pass the read-only check; OnInsert resets it, so it
            // covers only one change.
            internalAction = true;
            return List.Add(item);
        }


        public virtual int IndexOf(VirtualTreeNode item)
        {
            return List.IndexOf(item);
        }


        public virtual void Remove(VirtualTreeNode item)
        {
            List.Remove(item);
        }


        internal virtual void RemoveInternal(VirtualTreeNode item)
        {
            internalAction = true;
            List.Remove(item);
        }


        public virtual void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }


        /// <summary>
        /// Adds a collection to this collection.
        /// </summary>
        /// <param name="collection"></param>
        public virtual void AddRange(VirtualTreeNodeCollection collection)
        {
            // Each node is added through List, so the CollectionBase hooks run and the owner is
            // notified. This explicit owner check rejects the call before any node is added.
            if (this.owner == null)
            {
                throw new InvalidOperationException("This collection can not be modified!");
            }

            // The source is copied to an array first: when it is another node's child list, each
            // add moves a node out of it, which would change it during enumeration.
            VirtualTreeNode[] nodes = new VirtualTreeNode[collection.Count];
            collection.CopyTo(nodes, 0);
            foreach (VirtualTreeNode node in nodes)
            {
                List.Add(node);
            }
        }


        /// <summary>
        /// Adds an array to this collection.
        /// </summary>
        /// <param name="collection"></param>
        public virtual void AddRange(VirtualTreeNode[] collection)
        {
            // Same owner check as the other overload; adding nodes does not change the array, so
            // it is enumerated directly.
            if (this.owner == null)
            {
                throw new InvalidOperationException("This collection can not be modified!");
            }

            foreach (VirtualTreeNode node in collection)
            {
                List.Add(node);
            }
        }


        public virtual bool Contains(VirtualTreeNode item)
        {
            return List.Contains(item);
        }


        public virtual void Insert(int index, VirtualTreeNode item)
        {
            List.Insert(index, item);
        }


        internal void InsertInternal(int index, VirtualTreeNode item)
        {
            internalAction = true;
            List.Insert(index, item);
        }


        /// <summary>
        /// Internal clear call that bypasses the readonly check.
        /// </summary>
        internal void ClearInternal()
        {
            internalAction = true;
            // Clear runs OnClear and OnClearComplete; the flag lets OnClear pass the read-only
            // check.
            Clear();
        }


        /// <summary>
        /// Sorts the collection with the nodes comparer.
        /// </summary>
        public void Sort()
        {
            if (owner != null)
            {
                // Uses the owner node's Comparer, which a node subclass can override; ownerless
                // result lists fall back to comparing by Text.
                Sort(owner.Comparer);
            }
            else
            {
                Sort(new PrireLin.Components.GUI.NativeControls.VirtualTreeview.VirtualTreeNode.VirtualTreeNodeComparer());
            }
        }


        public void Sort(IComparer comparer)
        {
            // Sorts the inner list directly, so no insert or remove hooks run; the owner is told
            // once afterwards.
            InnerList.Sort(comparer);

            if (owner != null)
            {
                owner.OnNodesSorted(EventArgs.Empty);
            }
        }
        #endregion


        #region CollectionBase overrides
        protected override void OnInsert(int index, object value)
        {
            // A public change to an ownerless collection is rejected. An internal one passes once,
            // because the flag is reset right after; the remove, clear and set hooks follow the
            // same rule.
            if (IsReadOnly && !internalAction)
            {
                throw new InvalidOperationException("Can not change a readonly collection!");
            }

            internalAction = false;
            base.OnInsert(index, value);
        }


        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            if (owner != null)
            {
                // Reported after the node is in the list; the owner then detaches it from any
                // former parent and attaches it here.
                owner.OnNodeAdded(new VirtualTreeNodeEventArgs((VirtualTreeNode) value));
            }
        }


        protected override void OnRemove(int index, object value)
        {
            if (IsReadOnly && !internalAction)
            {
                throw new InvalidOperationException("Can not change a readonly collection!");
            }

            internalAction = false;
            base.OnRemove(index, value);
        }


        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            if (owner != null)
            {
                // The owner receives the removed node and detaches it from the tree.
                owner.OnNodeRemoved(new VirtualTreeNodeEventArgs((VirtualTreeNode) value));
            }
        }


        protected override void OnClear()
        {
            if (IsReadOnly && !internalAction)
            {
                throw new InvalidOperationException("Can not change a readonly collection!");
            }

            internalAction = false;

            // The nodes are copied into a new ownerless shadow list before the inner list is
            // emptied, and OnNodeRemoved reads them from it to detach each one. They are added
            // through InnerList, so the shadow list's own read-only hooks are bypassed.
            shadowList = new VirtualTreeNodeCollection(null);

            for (int i = 0; i < InnerList.Count; i++)
            {
                shadowList.InnerList.Add(InnerList[i]);
            }

            base.OnClear();
        }


        protected override void OnClearComplete()
        {
            base.OnClearComplete();

            if (owner != null)
            {
                // A null node tells the owner that the whole collection was cleared.
                owner.OnNodeRemoved(new VirtualTreeNodeEventArgs(null));
            }

            if (shadowList != null)
            {
                // The shadow list is dropped once the owner has processed the clear, so it exists
                // only during a clear.
                shadowList = null;
            }
        }


        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (IsReadOnly && !internalAction)
            {
                throw new InvalidOperationException("Can not change a readonly collection!");
            }

            internalAction = false;
            base.OnSet(index, oldValue, newValue);
        }


        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);

            if (owner != null)
            {
                // The old node is detached before the new one is attached.
                owner.OnNodeRemoved(new VirtualTreeNodeEventArgs((VirtualTreeNode) oldValue));
                owner.OnNodeAdded(new VirtualTreeNodeEventArgs((VirtualTreeNode) newValue));
            }
        }
        #endregion


        #region private/internal fields
        private VirtualTreeNode owner;
        private VirtualTreeNodeCollection shadowList;
        /// <summary>
        /// One-shot permission for the next change to a read-only collection; whichever change hook
        /// runs first resets it.
        /// </summary>
        private bool internalAction;
        #endregion
    }
}
