/*
 * Builds a semicolon-separated string from pairs of arguments. Each pair is a boolean enable flag
 * followed by an object holding an I32 value. Pairs are matched by position to the entries of
 * AdditionalParameters. For each enabled pair, the parameter and its integer are appended, so the
 * result reads parameter;value;parameter;value.
 */
using System.ComponentModel;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
 
using PrireLin;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;
using PrireLin.Services;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Units;
using PrireLin.Frameworks.DataObjects.Framework;


namespace Caltevia.DeviceModel.DataObjects
{
    public class BiChannelMeasurementCycleDependency : ParameterDependencyBase
    {
        /// <summary>
        /// Callers must supply arguments in (flag, I32 holder) pairs, with exactly one additional
        /// parameter per pair, and a StringDataObject target; Calculate relies on this layout when
        /// it indexes i*2 and i*2+1.
        /// </summary>
        public override void PerformDbCChecks()
        {
            // Parameter Dependency is based on two list and one fix parameter
            DbC.Assert(this, Arguments.Length%2 == 0, "Invalid number of arguments");
            DbC.Assert(this, Arguments.Length/2 == AdditionalParameters.Length, "Invalid number of arguments");

            for (int idx = 0; idx < Arguments.Length; idx += 2)
            {
                DbC.Assert(this, Arguments[idx] is BooleanDataObject, "Invalid argument type!");
                DbC.Assert(this, Arguments[idx + 1].VariantValue is I32Value, "Invalid argument type!");
            }

            DbC.Assert(this, DataObject is StringDataObject, "Invalid target object type!");
        }

        public override void Calculate(object sender)
        {
            string result = "";
            for (int i = 0; i < Arguments.Length/2; i++)
            {

                if ((((Arguments[i*2] as BooleanDataObject)).Value))
                {
                    int onTimeIndex = ((Arguments[i*2 + 1].VariantValue) as I32Value).Value;

                    result += AdditionalParameters[i] + ";";
                    result += onTimeIndex + ";";
                } 
            }

            // Drops the trailing separator. For example, pairs (true,3), (false,5), (true,7) with
            // parameters A, B, C give "A;3;C;7". If no flag is set, the result stays empty.
            if (result.Length > 0)
                result = result.Substring(0, result.Length - 1);

            DataObject.VariantValue = new StringValue(result);

        }
    }
}
