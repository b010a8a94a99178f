/*
 * A constraint that passes when the data object's numeric value lies between its own Min and Max
 * attributes, with both ends inclusive. AddArguments must run before Calculate, because Calculate
 * reads Min and Max from Arguments[0] and Arguments[1].
 */
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    using BrinoLin.BasicDataTypes;
    using PrireLin.Frameworks.DataObjects.Framework;

    public class MinMaxConstraint : ConstraintBase
    {
        public override void AddArguments()
        {
            Arguments = new IAttribute[2];
            Arguments[0] = this.DataObject.GetAttributeDataObject("Min");
            Arguments[1] = this.DataObject.GetAttributeDataObject("Max");
        }

        public override bool Calculate()
        {
            var min = Arguments[0].VariantValue as NumericType;
            var max = Arguments[1].VariantValue as NumericType;
            var val = ((IAttribute)DataObject).VariantValue as NumericType;
            int compResMin = val.CompareTo(min);
            int compResMax = val.CompareTo(max);

            // With Min 0 and Max 100, a value of 100 passes and 101 fails.
            return ((compResMin >= 0) && (compResMax <= 0));
        }
    }
}
