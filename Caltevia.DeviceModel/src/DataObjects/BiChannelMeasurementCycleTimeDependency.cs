/*
 * Produces a localized summary of the measurement cycle time for binary-input channels. Arguments
 * come in pairs of a boolean selection flag and a numeric on-time. Calculate counts the selected
 * channels and adds up their on-times. With no selection it shows "-". With one selection it shows
 * the constantly-on label while ConstantlyOnSupported is true. Otherwise it shows the summed
 * on-time followed by the seconds unit label.
 */
using System;
using System.ComponentModel;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
 
using PrireLin;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;
using PrireLin.Services;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Units;


namespace Caltevia.DeviceModel.DataObjects
{
    public class BiChannelMeasurementCycleTimeDependency : ExtendedListeningDependencyBase
    {

        /// <summary>
        /// Subclasses override this with false to drop the single-channel constantly-on case and
        /// always show the summed seconds.
        /// </summary>
        protected virtual bool ConstantlyOnSupported
        {
            get { return true; }
        }

        public override void PerformDbCChecks()
        {
            DbC.Assert(this, Arguments.Length % 2 == 0, "Invalid number of arguments");

            for (int idx = 0; idx < Arguments.Length; idx += 2)
            {
                DbC.Assert(this, Arguments[idx] is BooleanDataObject, "Invalid argument type!");
                DbC.Assert(this, Arguments[idx + 1].VariantValue is NumericType, "Invalid argument type!");
            }

            DbC.Assert(this, DataObject is LocalizedStringDataObject, "Invalid target object type!");
        }

        public override void Calculate(object sender)
        {
            //count selected Channels
            int numSelectedChannels = 0;
            int sumOnTime = 0;

            for (int i = 0; i < Arguments.Length/2; i++)
            {
                if ((Arguments[i*2] as BooleanDataObject).Value)
                {
                    numSelectedChannels++;
                    // Convert.ToInt32 on the boxed value accepts whichever numeric type the checks
                    // allowed. For example, two selected channels with on-times 2 and 5 produce 7
                    // followed by the seconds label.
                    sumOnTime += Convert.ToInt32((Arguments[i*2 + 1].VariantValue.BoxedValue));
                }
            }
            if (numSelectedChannels == 0)
            {
                DataObject.VariantValue = new LocalizedStringValue(new UnlocalizedString("-"));
            }
            else if (numSelectedChannels == 1 && ConstantlyOnSupported)
            {
                DataObject.VariantValue = new LocalizedStringValue(EnumAttributeExtractor.GetEnumEntryLabel(ESensorOnTime.ConstantlyOn));
            }
            else
            {
                DataObject.VariantValue = new LocalizedStringValue(
                    new UnlocalizedString(@"{0} {1}", sumOnTime,
                                          EnumAttributeExtractor.GetEnumEntryLabel(UnitEnum.UnitSecondsNoUnit)));

            }
        }
    }
}
