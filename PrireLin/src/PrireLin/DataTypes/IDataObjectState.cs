using System.Runtime.CompilerServices;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;

namespace PrireLin.DataTypes
{
  /// <summary>
  /// Interface describing a DataObject State
  /// </summary>
  public interface IDataObjectState : IBasicDataObjectState
  {
    /// <summary>
    /// Instance and related instances unchanged
    /// </summary>
    bool IsInsecure { get; }

    /// <summary>
    /// Session is modified
    /// </summary>
    bool IsSessionModified { get; }

    /// <summary>
    /// Constraints are satisfied or no constraints exist
    /// </summary>
    bool AreConstraintsSatisfied { get; }

  }
}
