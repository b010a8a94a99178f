using System;
using BrinoLin.Infrastructure.AsynchronousExecution;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{

  /// <summary>
  /// The method that is called when entering a state
  /// </summary>
  public delegate void EntryHandler(SequenceContext context);

  /// <summary>
  /// The method that is called when exiting a state
  /// </summary>
  public delegate void ExitHandler(SequenceContext context);

  /// <summary>
  /// The method that is to be called when a transition is to be made.
  /// </summary>
  public delegate void ActionHandler(SequenceContext context, Object[] args);

  /// <summary>
  /// A guard to check for a transition to be allowed due to
  /// a condition.
  /// </summary>
  public delegate void GuardHandler(SequenceContext context, Object[] args);

}
