namespace PrireLin.Components.GUI.Xceed.Grid
{
    /// <summary>
    /// Specifies the type of automatic sizing for columns.
    /// </summary>
    public enum ColumnAutoSizeMode
    {
        /// <summary>
        /// Sizing happens only once, at the start.
        /// </summary>
        InitialOnly = 0,
        /// <summary>
        /// Sizing continues until the user first resizes the column by hand.
        /// </summary>
        UntilFirstManualResize = 1,
        Always = 2
    }


}
