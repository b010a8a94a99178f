/*
 * Shows a localized hint only when the channel flag (Argument1) is true and the mode (Argument2)
 * is Counter or Frequency. Every other combination flags the hint as not applicable. The hint's
 * text is never changed here; only its applicability follows the arguments.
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
using PrireLin.Frameworks.DataObjects.Framework;


namespace Caltevia.DeviceModel.DataObjects
{
    public class BiChannelHintApplicableDependency :
    ArgumentListeningDependencyBase<LocalizedStringDataObject, BooleanDataObject, NonExtendableEnumerationDataObject>
    {

        public override void Calculate(object sender)
        {
            bool modeCounter = (Argument1.Value && (Argument2.Value == (int)EBiMode.Counter ||
                                                    Argument2.Value == (int)EBiMode.Frequency));

            TargetObject.IsNotApplicable = !modeCounter;

        }
    }
}
