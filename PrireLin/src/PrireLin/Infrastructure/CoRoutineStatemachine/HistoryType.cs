namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
  /// <summary>
  /// Values that are used to selecting the type of the history state
  /// </summary>
  public enum HistoryType
  {
    /// <summary>
    /// No history is saved
    /// </summary>
    None,
    /// <summary>
    /// Shallow history is saved. Only the state can be saved in this mode.
    /// </summary>
    Shallow,
    /// <summary>
    /// Deep history is saved. In this mode the state and all substates can 
    /// be saved.
    /// </summary>
    Deep
  }
}
