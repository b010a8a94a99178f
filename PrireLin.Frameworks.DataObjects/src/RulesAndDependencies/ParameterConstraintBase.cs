using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
  /// <summary>
  /// Base class for constraints on the <see cref="IDataObjectBase.DataObject"/>
  /// <para>
  /// Implements <see cref="AdditionalParameters"/> property.
  /// </para>
  /// </summary>
  public abstract class ParameterConstraintBase : ConstraintBase
  {

    #region Public protected Methods

    /// <summary>
    /// Array of <see cref="Object"/> which can be of any type - forwarded in the
    /// XML configuration file as additonal property of the constraint tag used.
    /// </summary>
    public object[] AdditionalParameters
    {
      // This may be null when the configuration gives no additional parameters. Derived
      // constraints must check it before indexing.
      get;
      set;
    }

    #endregion

  } // End ParameterConstraintBase
} // End namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
