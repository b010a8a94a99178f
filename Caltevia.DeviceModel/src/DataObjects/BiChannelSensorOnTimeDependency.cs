/*
 * Adapts the sensor on-time choice list (the target) to a binary-input channel's mode and to
 * whether other channels are enabled. Argument1 is the mode, Argument2 this channel's enable flag,
 * and Arguments 3 to 5 three further channel flags. When this channel is the only one enabled, the
 * list shrinks to ConstantlyOn and that value is selected. When others are enabled too, Frequency
 * mode shows the full list with each visible entry labelled by its lowest frequency, and Counter
 * mode shows the plain full list. In both of those modes a ConstantlyOn selection is replaced by
 * 1000. A disabled channel, or Binary mode with others enabled, leaves the target unchanged.
 */
using System.Collections.Generic;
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
    public class BiChannelSensorOnTimeDependency :
        ArgumentListeningDependencyBase
            <EnumerationDataObject, NonExtendableEnumerationDataObject, BooleanDataObject, BooleanDataObject, BooleanDataObject, BooleanDataObject>
    {
        public override void Calculate(object sender)
        {
            if (Argument2.Value)
            {
                if (!Argument3.Value && !Argument4.Value && !Argument5.Value)
                {
                    TargetObject.EnumEntries =
                                        new EnumerationListValue(EnumListGenerator.CreateEnumerationList(typeof(ESensorOnTime), new int[] { (int)(ESensorOnTime.ConstantlyOn) }));
                    TargetObject.Value = (int)(ESensorOnTime.ConstantlyOn);
                    return;
                }
                else
                {
                    if (Argument1.Value == (int)EBiMode.Frequency)
                    {

                        IList<EnumerationListEntry> values = EnumListGenerator.CreateEnumerationList(typeof(ESensorOnTime));
                        foreach (EnumerationListEntry enumEntry in values)
                        {
                            if (enumEntry.Visible == true)
                            {
                                // The lowest frequency is 1000 / (value / 2.0), formatted to at
                                // most two decimals. For example, an entry with value 1000 shows 2
                                // and one with value 300 shows 6.67, each followed by the hertz
                                // label. Hidden entries keep their plain label.
                                enumEntry.Label = new LocalizedStringValue(
                                    new UnlocalizedString("{0}  (lowest frequency: {1:0.##}{2})",
                                                          enumEntry.Label.Value, 1000 / (enumEntry.Value.Value / 2.0),
                                                          EnumAttributeExtractor.GetEnumEntryLabel(UnitEnum.UnitHertz)));
                            }
                        }

                        TargetObject.EnumEntries = new EnumerationListValue(values);
                        if (TargetObject.Value == (int)ESensorOnTime.ConstantlyOn)
                        {
                            TargetObject.Value = 1000;
                        }
                        return;
                    }
                    else if (Argument1.Value == (int)EBiMode.Counter)
                    {
                        TargetObject.EnumEntries =
                            new EnumerationListValue(EnumListGenerator.CreateEnumerationList(typeof(ESensorOnTime)));
                        if (TargetObject.Value == (int)ESensorOnTime.ConstantlyOn)
                            TargetObject.Value = 1000;
                        return;
                    }
                }
            }
        }
    }
}
