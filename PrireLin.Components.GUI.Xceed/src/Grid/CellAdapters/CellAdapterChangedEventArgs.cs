using System;

namespace PrireLin.Components.GUI.Xceed.Grid.CellAdapters
{
    /// <summary>
    /// Stores information about a CellAdapter change inside of a grid.
    /// </summary>
    public class CellAdapterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the previously set CellAdapter.
        /// </summary>
        public CellAdapterBase OldCellAdapter
        {
            // Set only by the constructor, so the values cannot change after the event is raised.
            get;
            private set;
        }

        /// <summary>
        /// Gets the newly set CellAdapter.
        /// </summary>
        public CellAdapterBase NewCellAdapter
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes an instance of the CellAdapterChangedEventArgs.
        /// </summary>
        /// <param name="newCellAdapter">The newly set CellAdapter</param>
        /// <param name="oldCellAdapter">The previously set CellAdapter</param>
        public CellAdapterChangedEventArgs(CellAdapterBase oldCellAdapter, CellAdapterBase newCellAdapter)
        {
            this.OldCellAdapter=oldCellAdapter;
            this.NewCellAdapter=newCellAdapter;
        }
    }
}
