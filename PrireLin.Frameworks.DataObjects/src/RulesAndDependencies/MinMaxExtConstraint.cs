/*
 * A range constraint like the plain Min/Max check, except that a value outside [Min, Max] still
 * passes when it equals one of the AdditionalParameters. When there are none, only the range
 * counts.
 */
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    using BrinoLin.BasicDataTypes;
    using PrireLin.Frameworks.DataObjects.Framework;

    public class MinMaxExtConstraint : ParameterConstraintBase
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
            var val = ((IAttribute)this.DataObject).VariantValue as NumericType;
            int compResMin = val.CompareTo(min);
            int compResMax = val.CompareTo(max);

            if ((compResMin >= 0) && (compResMax <= 0))
                return true;

            for (int i = 0; AdditionalParameters != null && i < AdditionalParameters.Length; i++)
            {
                // Equals on boxed values also compares type, so a boxed ushort 0 does not equal a
                // boxed int 0. With range 1 to 10 and an extra ushort 0, a ushort value of 0
                // passes.
                if(val.BoxedValue.Equals(AdditionalParameters[i]))
                    return true;
            }
            return false;
        }
    }
}
