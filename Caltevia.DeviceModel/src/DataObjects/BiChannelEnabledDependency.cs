/*
 * Keeps a boolean target in step with a binary-input channel's mode. When the channel flag
 * (Argument1) is set and the mode (Argument2) is Counter or Frequency, the target is forced to
 * false and made read-only. In any other case it becomes writable again but keeps whatever value
 * it holds.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
 
using PrireLin;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;
using PrireLin.Services;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Units;
using PrireLin.Infrastructure.Helper;


namespace Caltevia.DeviceModel.DataObjects
{
    public class BiChannelEnabledDependency:
    ArgumentListeningDependencyBase<BooleanDataObject, BooleanDataObject, NonExtendableEnumerationDataObject>
    {
        public override void Calculate(object sender)
        {
            bool modeCounter = (Argument1.Value && (Argument2.Value == (int)EBiMode.Counter ||
                                                    Argument2.Value == (int)EBiMode.Frequency));

            if (modeCounter && TargetObject.Value == true)
            {
                TargetObject.Value = false;
            }

            //Set isAttributeWritable
            TargetObject.IsDAWritable = !modeCounter;
        }
    }
}
