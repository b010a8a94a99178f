/*
 * Enumerates a chain of ILinkedList nodes by following Next from a root. It starts before the
 * root, so the first MoveNext yields the root itself and each later call yields the next node
 * until Next is null.
 */
using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    public class LinkedListEnumerator : IEnumerator
    {
        public LinkedListEnumerator(ILinkedList root)
        {
            _root = root;
        }      

        #region IEnumerator Members

        void System.Collections.IEnumerator.Reset()
        {
            // Clearing _current returns the enumerator to its starting state, so the next MoveNext
            // yields the root again.
            _current = null;
        }

        public ILinkedList Current
        {
            get
            {
                return _current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// A null _current means "before the start". After the end is reached, _current is null
        /// again, so a further call starts over at the root. A null root makes every call return
        /// false.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            if (_current == null)
            {
                _current = _root;
            }
            else
            {
                _current = _current.Next;
            }

            return (_current != null);
        }

        #endregion

        private ILinkedList _root;

        private ILinkedList _current;        
    }
}
