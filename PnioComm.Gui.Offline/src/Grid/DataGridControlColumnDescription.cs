using System;
using System.Drawing;
using System.Collections.Generic;
using DevExpress.Utils;

namespace PnioComm.Gui.Offline.Grid
{
    /// <summary>
    /// Allows the user to describe a DataGridControl
    /// </summary>
    public class DataGridControlColumnDescription
    {
        /// <summary>
        /// Create an DataGridControlColumnDescription
        /// </summary>
        /// <param name="fieldname">the datafieldname of the column</param>
        public DataGridControlColumnDescription(string fieldname)
        {
            // The field name is the only value fixed at construction, and its private setter keeps
            // it unchanged afterwards; a null name is stored as given. The other properties can be
            // set freely and start from these defaults: ReadOnly is true, so a column is not
            // editable unless it is cleared; AllowSizing and AllowSort are true; BackColor is
            // Color.Empty; ButtonText is an empty string; and Width is zero. ComboItemList,
            // ButtonImage, Caption, Format and Tooltip stay null until assigned. ButtonText only
            // matters for button cells.
            this.FieldName = fieldname;
        }

        /// <summary>
        /// Column title
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Type of column
        /// </summary>
        public enumGridCellType CellType { get; set; }

        /// <summary>
        /// List of elements contained by the ComboBox
        /// </summary>
        public object[] ComboItemList { get; set; }

        /// <summary>
        /// Image assigned to the button in the rows of this column.
        /// </summary>
        public Image ButtonImage { get; set; }

        /// <summary>
        /// Specifies whether the column width can be changed.
        /// </summary>
        public bool AllowSizing { get; set; } = true;

        /// <summary>
        /// Specifies whether the column is sortable.
        /// </summary>
        public bool AllowSort { get; set; } = true;
	    
        /// <summary>
        /// Background color of the cells in this column
        /// </summary>
        public Color BackColor { get; set; } = Color.Empty;

        /// <summary>
        /// Text displayed on the cell button. Default is "". Only used, if <see cref="CellType"/> is <see cref="enumGridCellType.Button"/>.
        /// </summary>
        public string ButtonText { get; set; } = "";

        /// <summary>
        /// Sets the name of the column's data field.
        /// </summary>
        public string FieldName { get; private set; }

        /// <summary>
        /// Specifies the display format of values.
        /// </summary>
        public FormatType FormatType { get; set; }

        /// <summary>
        /// Gets or sets the display format of the column's values.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Specifies a column's content alignment.
        /// </summary>
        public HorzAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// Displayed tooltip on each cell of this column.
        /// </summary>
        public string Tooltip { get; set; }

        /// <summary>
        /// Specifies whether the column is not bound to any data source field. The default value is false.
        /// </summary>
        public bool Unbound { get; set; }

        /// <summary>
        /// Setting whether this column should be read only or not.
        /// </summary>
        public bool ReadOnly { get; set; } = true;

        /// <summary>
        /// Width of column
        /// </summary>
        public int Width { get; set; }

    }
}
