using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure;
using PrireLin.DataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    /// <summary>
    /// Forwarder class used to propagate an enumeration %DataObject to a unit. The label of the current entry of the argument
    /// enumeration determines the unit of the %DataObject the dependency is attached to.
    /// </summary>
    public class UnitForwarderDependency: ArgumentListeningDependencyBase<DataObjectBase, EnumerationDataObjectBase>
    {
        /// <summary>
        /// Returns <c>true</c> always.
        /// </summary>
        /// <returns><c>true</c>.</returns>
        override public bool Calculatable()
        {
            // This overrides the insecure-argument test, so the unit is always marked
            // calculatable.
            return true;
        }

        /// <summary>
        /// Indicate if <see cref="Calculate"/> should be called when argument %DataObject is <c>Is_SessionModified</c>.
        /// </summary>
        /// <remarks>
        /// Remarks: Restore mechanisms of Controllers set parameters to default when they are <c>Is_SessionModified</c>.
        /// </remarks>
        virtual protected bool CalculateWhenSessionModified
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Calculate the dependecy.
        /// </summary>
        /// <param name="sender">Who has fired the dependency.</param>
        /// <remarks>
        /// This dependency sets the unit to the label of the current enumeration entry.
        /// </remarks>
        override public void Calculate(object sender)
        {
            EnumerationDataObjectBase d = Argument1;
            // By default a session-modified enum does not push its label. This keeps the unit from
            // changing while controller restore code resets such parameters to default.
            if ((d.IsSessionModified == false) || (CalculateWhenSessionModified == true))
            {
                // If no entry matches the current value, the unit is left unchanged. If several
                // entries match, the last one wins.
                foreach (EnumerationListEntry e in d.EnumEntries.Value)
                    if (e.Value.Value == d.Value)
                        TargetObject.Unit = e.Label;
            }
        }
    }
}
