/*
 * Keeps LMDObject elements in two parallel stores: a list that holds insertion order and can be
 * sorted with the subclass comparer, and a dictionary keyed by each element's Identifier. Add and
 * Clear change both stores, reset the sorted flag and call ReleaseUpdateRequest. LMDUpdate walks
 * the list and updates only the elements with a pending update. The copy constructor fills fresh
 * stores with each source element's Clone result and keeps the source's order and sorted flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Components.LicensingServer.LicenseManagerData
{
    public abstract class LMDObjectList<T> : LMDObject, IEnumerable<T> where T : LMDObject
    {
        #region member-private

        /// <summary>
        /// Cached once from the abstract Comparer property and used by Sort.
        /// </summary>
        private readonly IComparer<T> _comparer;

        protected readonly List<T> _innerArrayList;
        /// <summary>
        /// Keys must be unique, so a second element with the same Identifier makes Add throw.
        /// </summary>
        protected readonly Dictionary<string, T> _innerHashTable;
        protected bool _isSorted;

        #endregion

        #region member-protected

        protected abstract IComparer<T> Comparer { get; }

        #endregion

        #region constructor/destructor

        protected LMDObjectList()
        {
            _innerArrayList = new List<T>();
            _innerHashTable = new Dictionary<string, T>();

            // The subclass constructor body has not run yet when this reads the abstract property,
            // so its value must not depend on state that constructor sets.
            _comparer = Comparer;
        }

        #endregion

        #region access

        /// <summary>
        /// List accessor method. No boundary checks!
        /// Use Count to determine if it is allowed to access "i"
        /// </summary>
        /// <param name="index">List index (base = 0)</param>
        /// <returns>The element on the index position</returns>
        public T this[int index]
        {
            get { return _innerArrayList[index]; }
        }

        public T[] ToArray()
        {
            return _innerArrayList.ToArray();
        }

        public void Add(T obj, bool addListToUpdateReference)
        {
            if (addListToUpdateReference)
                obj.AddUpdateReference(this);

            // The dictionary is filled first, so a duplicate Identifier throws ArgumentException
            // before the list changes, and the two stores keep the same elements.
            _innerHashTable.Add(obj.Identifier, obj);
            _innerArrayList.Add(obj);
            // Any addition may break the order, so IsSorted stays false until Sort runs again.
            _isSorted = false;
            ReleaseUpdateRequest();
        }

        #endregion

        #region update-methods

        public override bool LMDUpdate()
        {
            bool hasChanged = false;
            // Every pending element is visited even after one reports a change, and the result is
            // true if any of them changed.
            foreach (T lmdElement in _innerArrayList)
            {
                if (((LMDObject)lmdElement).IsUpdatePending)
                {
                    if (((LMDObject)lmdElement).LMDUpdate())
                        hasChanged = true;
                }
            }
            // The list's own request is cleared only after all its elements have been processed.
            ClearPendingUpdateRequest();
            return hasChanged;
        }

        #endregion

        #region IEnumerable support

        public IEnumerator<T> GetEnumerator()
        {
            return (IEnumerator<T>)_innerArrayList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)_innerArrayList.GetEnumerator();
        }

        #endregion

        public int Count { get { return _innerArrayList.Count; } }

        /// <summary>
        /// Sorts the internal list based on a specialized comparer implementation (customizable per object type)
        /// </summary>
        public void Sort()
        {
            _innerArrayList.Sort(_comparer);
            _isSorted = true;
        }

        /// <summary>
        /// Clears internal data lists.
        /// </summary>
        public void Clear()
        {
            _innerArrayList.Clear();
            _innerHashTable.Clear();
            _isSorted = false;

            ReleaseUpdateRequest();
        }

        protected LMDObjectList(LMDObjectList<T> list) : base(list)
        {
            _innerArrayList = new List<T>();
            _innerHashTable = new Dictionary<string, T>();

            _comparer = Comparer;

            foreach (T listItem1 in list._innerArrayList)
            {
                // Clones are added in source order, so the copy's sequence matches the source and
                // its sorted flag stays valid.
                T listItem2 = listItem1.Clone() as T;
                _innerArrayList.Add(listItem2);
                _innerHashTable.Add(listItem2.Identifier, listItem2);
            }

            _isSorted = list._isSorted;
        }

        public bool IsSorted
        {
            get { return _isSorted; }
        }

        public override string Identifier
        {
            // The list itself has no key, so it cannot be stored in another list's dictionary,
            // which rejects null keys.
            get { return null; }
        }
    }
}
