using System;

namespace PrireLin.DataTypes
{
  /// <summary>
  /// Three state logic, similar to nullable boolean.
  /// </summary>
  public enum EBooleanThreeState
  {
    /// <summary>
    /// Boolean false
    /// </summary>
    False = 0,

    /// <summary>
    /// Boolean true
    /// </summary>
    True = 1,

    /// <summary>
    /// undefined / inderterminate
    /// </summary>
    Intermediate = 2,

    // The callers name the third state under these names as well.
    Indeterminate = Intermediate,
    Undefined = Intermediate,
    NotAvailable = Intermediate,
    Reserved = Intermediate,
  }
}
