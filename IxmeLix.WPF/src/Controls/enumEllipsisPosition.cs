namespace IxmeLix.WPF.Controls
{
  /// <summary>
  /// Position of the ellipsis in a shortened text
  /// </summary>
  public enum enumEllipsisPosition
  {
    /// <summary>
    /// Where the ellipsis goes when a text is shortened to fit.
    /// </summary>
    Start = 0,
    Middle = 1,
    End = 2,
  }
}
