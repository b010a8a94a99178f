using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.ProtocolSpecific.Profinet;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
    /// <summary>
    /// A forwarder that converts the NameOfStation from its protocol representation to the user representation.
    /// </summary>
    public class NameOfStationProtocolToUserForwarder : VariantValueAndFlagsForwarder
    {
        public override void PerformDbCChecks()
        {
            // The conversion below produces a StringValue, so the destination must hold strings.
            DbC.Require(this, DataObject is StringDataObject, "Destination data object must be StringDataObject");
        }

        /// <summary>
        /// Called always before the value gets set, so the derived class might change the values (using ref parameters).
        /// </summary>
        /// <param name="value">Value to set.</param>
        /// <param name="flagsToSet">Flags to set.</param>
        /// <param name="flagsToReset">Flags to reset.</param>
        protected override void BeforeSettingValueAndFlags(ref CoDIAValue value,
                                                            ref EDataObjectFlags flagsToSet,
                                                            ref EDataObjectFlags flagsToReset)
        {
            // The incoming value is cast directly; any value that is not a StringValue throws
            // here.
            string name = ((StringValue)value).Value;

            // Leading and trailing NUL and space characters are removed before conversion, so
            // padding on the wire does not reach the converter.
            name = name.Trim(new[] {'\x0', ' '});
            string error;
            string encodedName = ProfinetHelper.ConvertNameOfStation_Protocol2User(name, out error, true);
            // When the conversion reports an error, the value is left unchanged (the trimmed name
            // is not written back), and the failure is only logged at debug level.
            if (!string.IsNullOrEmpty(error))
            {
                Log.Debug(this, string.Format("Converting NameOfStation ('{0}') from protocol to user failed !: {1}", name, error), null);
                return;
            }
            value = new StringValue(encodedName);
        }
    }

}
