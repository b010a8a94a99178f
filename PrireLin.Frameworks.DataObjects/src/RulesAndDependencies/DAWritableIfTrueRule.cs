/*
 * Makes the owning data object DA-writable only while every one of its boolean source objects is
 * true, and recalculates whenever a source value changes.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    public class DAWritableIfTrueRule : ArgumentListeningDependencyBase
    {
        public override void PerformDbCChecks()
        {
            // At least one argument is required and each must be a BooleanDataObject, so the cast
            // in Calculate always finds a boolean source.
            DbC.Require(this, Arguments.Length >= 1, "DAWritableIfTrueRule requires at least one argument");
            foreach (IAttribute attribute in Arguments)
            {
                DbC.Require(this, attribute is BooleanDataObject, "Source data objects shall be of type BooleanDataObject");
            }
        }

        public override bool Calculatable()
        {
            return true;
        }

        public override void Calculate(object sender)
        {
            foreach (IAttribute attribute in Arguments)
            {
                // The first false source disables writing and ends the loop; for example, sources
                // {true, false} give IsDAWritable false, and {true, true} give true.
                if (!(attribute as BooleanDataObject).Value)
                {
                    (base.DataObject as IDataObjectStateWritable).IsDAWritable = false;
                    return;
                }
            }

            // all attributes result in a true
            (base.DataObject as IDataObjectStateWritable).IsDAWritable = true;
        }

        protected override bool NeedsCalculate(object sender, IPublishingReasons reason, object argument)
        {
            // Only value changes trigger Calculate; other publishing reasons leave the writable
            // state as it is.
            return reason.ValueChanged;
        }
    }
}
