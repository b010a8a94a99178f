/*
 * Keeps host filter configurations in insertion order in an ArrayList and tracks the first and the
 * most recently added one. Add is the only way to insert, so the first filter is set once, on the
 * first Add, and the last filter moves on every Add. Both stay null while the collection is empty.
 */
#region Using directives
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;

#endregion End of using directives

namespace BrinoLin.Components.Hosts.FDT12Host.BaseFilter
{
    public class FilterCollection : IEnumerable
    {
        #region Fields
        private IHostFilterConfiguration _firstFilter;
        private IHostFilterConfiguration _lastFilter;
        private readonly ArrayList _arrayCollection;

        #endregion

        #region constructors
        public FilterCollection()
            : this(5)
        { }

        public FilterCollection(int capacity)
        {
            _arrayCollection = new ArrayList(capacity);
            _firstFilter = null;
            _lastFilter = null;
        }
        #endregion


        /// <summary>
        /// Returns the zero-based position of the new filter, so the first filter gets 0. A null
        /// filter is rejected before anything is changed.
        /// </summary>
        public int Add(IHostFilterConfiguration nextFilter)
        {
            DbC.RequireParameterNotNull(this, nextFilter);
            if (_arrayCollection.Count == 0)
                _firstFilter = nextFilter;
            _lastFilter = nextFilter;

            return _arrayCollection.Add(nextFilter);
        }

        public IHostFilterConfiguration this[int index] => _arrayCollection[index] as IHostFilterConfiguration;

        public IHostFilterConfiguration FirstFilter => _firstFilter;

        public IHostFilterConfiguration LastFilter => _lastFilter;

        public int Count => _arrayCollection.Count;

        public bool IsEmpty()
        {
            return _arrayCollection.Count == 0;
        }

        public IEnumerator GetEnumerator()
        {
            return _arrayCollection.GetEnumerator();
        }
    }
}
