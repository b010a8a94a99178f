namespace PnioComm.Gui.Offline.Grid
{
    /// <summary>
    /// <para>Grid cell types for column.</para>
    /// </summary>
    public enum enumGridCellType
    {
        /// <summary>
        /// <para>Text in the column.</para>
        /// <para>The default cell type.</para>
        /// </summary>
        Text = 0,

        /// <summary>
        /// <para>ComboBox in the column.</para>
        /// </summary>
        ComboBox = 1,

        /// <summary>
        /// <para>Button in the column.</para>
        /// <para>Button text can assigned to image.</para>
        /// </summary>
        Button = 2,

        /// <summary>
        /// <para>Checkbox in the column.</para>
        /// </summary>
        Checkbox = 3,

        /// <summary>
        /// <para>Image in the column.</para>
        /// </summary>
        Picture = 4
    }
}
