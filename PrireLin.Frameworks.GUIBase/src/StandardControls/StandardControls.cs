namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    /// <summary>
    /// Event handler for FilterList events
    /// </summary>
    public delegate void QueryCommandArgsEventHandler(object sender, QueryCommandArgsEventArgs e);

    /// <summary>
    /// Enumeration type to control StandardPage buttonset visibility
    /// </summary>
    public enum ButtonSet
    {
        None = (int)SessionAction.None,
        OkOnly = (int)SessionAction.Ok,
        /// <summary>
        /// Each member ORs the SessionAction values of the buttons it shows, so every bit stands
        /// for one button. For example, Ok (16) | Cancel (32) gives 48. Those SessionAction values
        /// must stay distinct powers of two, or sets would overlap.
        /// </summary>
        OkCancel = (int)(SessionAction.Ok | SessionAction.Cancel),
        /// <summary>
        /// Ok (16) | Cancel (32) | Apply (2) gives 50.
        /// </summary>
        OkCancelApply = (int)(SessionAction.Ok | SessionAction.Cancel | SessionAction.Apply),
        /// <summary>
        /// Apply (2) | Revert (4) gives 6.
        /// </summary>
        ApplyRevert = (int)(SessionAction.Apply | SessionAction.Revert),
        /// <summary>
        /// Apply (2) | Revert (4) | Close (8) gives 14. Close alone is 8, so a bit test for Close
        /// matches both CloseOnly and ApplyRevertClose.
        /// </summary>
        ApplyRevertClose = (int)(SessionAction.Apply | SessionAction.Revert | SessionAction.Close),
        CloseOnly = (int)SessionAction.Close
    }

    /// <summary>
    /// This enum specifies the visibility of the image in the status list control
    /// </summary>
    public enum FlagsStatusListEnumImageVisibility
    {
        /// <summary>
        /// Image is never shown
        /// </summary>
        Never = 0,

        /// <summary>
        /// Shows image for checked items 
        /// </summary>
        Checked = 1,

        /// <summary>
        /// Shows image for unchecked items
        /// </summary>
        Unchecked = 2,

        /// <summary>
        /// Shows image for checked and unchecked items
        /// </summary>
        CheckedAndUnchecked = 3,
    }
}
