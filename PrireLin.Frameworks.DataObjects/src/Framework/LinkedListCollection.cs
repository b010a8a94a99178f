using System.Collections;

using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// Collection class that supports enumeration of all active references to any node in an ILinkedList. It's node allows to navigate the list from there and suports late onset of iterations over the list when it actually is being modified by another listener.
    /// </summary>
    /// <seealso cref="ILinkedList"/>
    /// <seealso cref="ILinkedListNode"/>
    public class LinkedListCollection : IEnumerable
    {
        private ILinkedList _root;

        /// <summary>
        /// Constructs a collection.
        /// </summary>
        /// <param name="root">the root of the list</param>
        public LinkedListCollection(ILinkedList root)
        {
            // Stored as given; each enumeration begins from this root.
            _root = root;
        }

        #region IEnumerable Members

        /// <summary>
        /// Creates an enumerator of the list.
        /// </summary>
        /// <returns>an enumerator</returns>
        /// <seealso cref="IEnumerator"/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Each call creates a fresh enumerator, so several walks can run at once.
            return new LinkedListEnumerator(_root);
        }

        #endregion

    }
}
