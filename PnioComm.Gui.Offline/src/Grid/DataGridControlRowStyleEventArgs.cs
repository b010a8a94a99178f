using System;
using System.Drawing;

namespace PnioComm.Gui.Offline.Grid
{
    /// <summary>
    /// Class which provides information about the style of a row.
    /// </summary>
    public class DataGridControlRowStyleEventArgs : EventArgs
    {
        /// <summary>
        /// BackColor and Font start with the values passed in and have public setters so handlers
        /// can replace them. The row is read-only and only this assembly can create these
        /// arguments.
        /// </summary>
        internal DataGridControlRowStyleEventArgs(object row, Color backcolor, Font font)
        {
            this.Row = row;
            this.BackColor = backcolor;
            this.Font = font;
        }

        /// <summary>
        /// The represented row.
        /// </summary>
        public object Row { get; private set; }

        /// <summary>
        /// Background color of the row.
        /// </summary>
        public Color BackColor { get; set; }


        /// <summary>
        /// Font of the row.
        /// </summary>
        public Font Font { get; set; }
    }
}
