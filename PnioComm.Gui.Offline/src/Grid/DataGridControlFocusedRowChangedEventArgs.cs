using System;

namespace PnioComm.Gui.Offline.Grid
{
    /// <summary>
    /// Class which provides information about new focused row.
    /// </summary>
    public class DataGridControlFocusedRowChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        internal DataGridControlFocusedRowChangedEventArgs(object row)
        {
            // The row is fixed when the event is raised. The internal constructor means only this
            // assembly can create these arguments.
            this.Row = row;
        }

        /// <summary>
        /// New focused row.
        /// </summary>
        public object Row { get; private set; }
    }
}
