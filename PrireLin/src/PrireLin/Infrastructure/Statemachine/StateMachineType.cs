namespace PrireLin.Infrastructure.Statemachine
{
  /// <summary>
  /// Enum for selecting the type of a statemachine
  /// </summary>
  public enum StateMachineType
  {
    /// <summary>
    /// Passive statemachine only changes the state if it receives an event.
    /// All timeouts are ignored until an Event arrives.
    /// </summary>
    Passive,
    /// <summary>
    /// Active statemachine also changes its state if a transition specified 
    /// with a timeout is specified.
    /// </summary>
    Active
  }
}
