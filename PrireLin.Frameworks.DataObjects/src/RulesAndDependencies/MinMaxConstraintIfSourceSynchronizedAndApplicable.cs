/*
 * Keeps the Min/Max check but reports it as not calculatable while any Min or Max argument is both
 * not source-synchronized and not applicable. Null arguments are skipped.
 */
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    using PrireLin.Frameworks.DataObjects.Framework;

    public class MinMaxConstraintIfSourceSynchronizedAndApplicable : MinMaxConstraint
    {
        public override bool Calculatable()
        {
            foreach (var justification in Arguments)
                if ((justification != null))
                    if ((!((IDataObjectStateWritable)justification).IsSourceSynchronized))
                        if (((IDataObjectStateWritable)justification).IsNotApplicable)
                            return false;

            return true;
        }
    }
}
