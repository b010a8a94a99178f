using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// A visitor class that allows visiting each node of a dataobject tree and collecting its members based on their flags property
    /// </summary>
    public class DataObjectCollectorVisitor : IDataObjectVisitor
    {
        private EDataObjectFlags _setFlagsMask;
        private EDataObjectFlags _unsetFlagsMask;
        private IDictionary _setContextItems;
        private List<IDataObjectBase> _collectedDataObjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataObjectCollectorVisitor" /> class.
        /// </summary>
        /// <param name="setFlagsMask">The set flags mask.</param>
        /// <param name="unsetFlagsMask">The unset flags mask.</param>
        /// <param name="setContextItems">The set context items.</param>
        public DataObjectCollectorVisitor(EDataObjectFlags setFlagsMask, EDataObjectFlags unsetFlagsMask, IDictionary setContextItems = null)
        {
            _setFlagsMask = setFlagsMask;
            _unsetFlagsMask = unsetFlagsMask;
            _setContextItems = setContextItems;
            _collectedDataObjects = new List<IDataObjectBase>();
        }

        #region IDataObjectVisitor Members

        /// <summary>
        /// Visits a single dataobject
        /// </summary>
        /// <param name="dataObject">the dataobject</param>
        void IDataObjectVisitor.VisitDataObject(IDataObjectBase dataObject)
        {
            // A None mask disables that check. Otherwise at least one bit of the set mask must be
            // present.
            if (_setFlagsMask != EDataObjectFlags.None && ((dataObject as IFlagsProvider).FlagsEnum & _setFlagsMask) == EDataObjectFlags.None)
                return;
            // Rejected if any bit of the unset mask is present.
            if (_unsetFlagsMask != EDataObjectFlags.None && ((dataObject as IFlagsProvider).FlagsEnum & _unsetFlagsMask) != EDataObjectFlags.None)
                return;

            if (_setContextItems != null)
            {
                // Every context entry must match; the first mismatch drops the object.
                foreach (DictionaryEntry d in _setContextItems)
                {
                    if (d.Value == null)
                    {
                        // A null expected value needs the key to be present with a null value; a
                        // missing key does not match.
                        if (dataObject.Context.Contains(d.Key) && dataObject.Context[d.Key] == null)
                        {
                            continue;// its fine, continue to check next item
                        }
                        return;
                    }
                    // Compared by the expected value's Equals; a missing key is read as whatever
                    // the context indexer returns.
                    if (!d.Value.Equals(dataObject.Context[d.Key]))
                        return;
                }
            }
            // Only objects that pass every check are collected, in visit order.
            _collectedDataObjects.Add(dataObject);
        }

        /// <summary>
        /// Called by the visited tree node if it is going to descend to one of its children
        /// </summary>
        /// <param name="descendingTo">the child node</param>
        void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
        {
            // everything is visited, doing nothing here
        }

        /// <summary>
        /// Called by the visited child node if it is going to ascend to one its parents
        /// </summary>
        /// <param name="ascendingFrom">the child node</param>
        void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
        {
            // everything is visited, doing nothing here
        }

        #endregion

        /// <summary>
        /// Gets the collected dataobjects
        /// </summary>
        /// <returns>the collected objects</returns>
        public ICollection<IDataObjectBase> GetDataObjects()
        {
            // Returns the internal list itself, so later visits are seen by the caller.
            return _collectedDataObjects;
        }
    }
}
