using System;

namespace PnioComm.Gui.Offline.Grid
{
    /// <summary>
    /// Class which provides information about validation over a DataGridControlRow.
    /// </summary>
    public class DataGridControlRowValidateEventArgs : EventArgs
    {
        /// <summary>
        /// Tells whether the data is valid or not. Default is "true".
        /// </summary>
        public bool Valid { get; set; } = true;

        /// <summary>
        /// The error description in case of <see cref="Valid"/> is "false". Default is "".
        /// </summary>
        public string ErrorText { get; set; } = "";

        /// <summary>
        /// Valid starts as true and ErrorText starts empty. A handler that rejects the row should
        /// set Valid to false and fill in ErrorText. The row itself cannot be replaced.
        /// </summary>
        internal DataGridControlRowValidateEventArgs(object row)
        {
            this.Row = row;
        }

        /// <summary>
        /// Row to validate.
        /// </summary>
        public object Row { get; private set; }
    }
}
