/*
 * Combines a ring of constraints into a single satisfied flag on the target data object.
 * CalculateInternal evaluates this constraint if it is calculatable and, on the first false
 * result, marks the target unsatisfied and stops. Otherwise it hands the same arguments to Next,
 * until Next is the constraint the walk started from, and then marks the target satisfied.
 */
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;


namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
  /// <summary>
  /// Common Implementation for all constraints
  /// </summary>
  public abstract class ConstraintBase : ConstraintAndDependencyBase
  {
    #region Public protected properties

    /// <summary>
    /// Target of this constraint, type cast to <see cref="IDataObjectBase"/>
    /// </summary>
    public new IDataObjectBase DataObject
    {
      get { return base.DataObject as IDataObjectBase; }
    }

    #endregion

    #region Public protected Methods

    /// <summary>
    /// <seealso cref="IConstraint.Calculate"/>
    /// </summary>
    public abstract bool Calculate ();

    /// <summary>
    /// <seealso cref="IConstraint.PerformDbCChecks"/>
    /// </summary>
    public override void PerformDbCChecks ()
    {
      DbC.Require (this, DataObject.IsDataObject, "Constraints cannot be applied to attributes");
    }

    #endregion

    #region Protected internal methods

    /// <summary>
    /// <seealso cref="ConstraintAndDependencyBase.SetCalculatable"/>
    /// </summary>
    internal override void SetCalculatable (IAttribute target, bool calculatable)
    {
      // Writes only when the flag is out of step: calculatable true with the flag set to true
      // clears it; a flag already opposite to calculatable is left unchanged.
      if (target.ConstraintsNotCalculatable == calculatable)
        target.ConstraintsNotCalculatable = !calculatable;
    }

    /// <summary>
    /// <seealso cref="ConstraintAndDependencyBase.CalculateInternal"/>
    /// </summary>
    protected internal override void CalculateInternal (ConstraintAndDependencyBase startingPoint, object sender, IPublishingReasons reason, object argument)
    {
      bool answer = false;

      // A constraint that cannot be calculated keeps answer false, so the whole walk ends as
      // unsatisfied.
      if (Calculatable ())
      {
        answer = Calculate ();
      }

      if (!answer)
      {
        DataObject.AreConstraintsSatisfied = false;
        return;
      }
      else
      {
        // The last link is the one whose Next is startingPoint; that end condition needs the chain
        // to loop back to its start.
        if (Next != startingPoint)
        {
          Next.CalculateInternal (startingPoint, sender, reason, argument);
          return;
        }
        else
        {
          // Reached only when every constraint visited in this walk returned true.
          DataObject.AreConstraintsSatisfied = true;
        }
      }
    }

    #endregion

  } // End class ConstraintBase
} // End namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
