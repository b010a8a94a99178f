using System;

namespace PrireLin.Infrastructure.Statemachine
{

  /// <summary>
  /// The method that is called when entering a state
  /// </summary>
  public delegate void EntryHandler();

  /// <summary>
  /// The method that is called when exiting a state
  /// </summary>
  public delegate void ExitHandler();

  /// <summary>
  /// The method that is to be called when a transition is to be made.
  /// </summary>
  public delegate void ActionHandler(Object[] args);

  /// <summary>
  /// A guard to check for a transition to be allowed due to
  /// a condition.
  /// </summary>
  public delegate bool GuardHandler(Object[] args);

}
