namespace IxmeLix.WPF.Classes.General
{
  /// <summary>
  /// Current mode of the search helper.
  /// </summary>
  public enum enumSearchState
  {
    // Search not active
    Stopped,
    // first: normal search 
    BackgroundSearch,
    // abortion of ongoing search 
    ForegroundSerach,
  }
}
