/*
 * Limits which identification-number choices are visible in the target enumeration according to a
 * mode argument. Modes 0 and 1 each show a fixed set of four entries, where Automatic and the raw
 * value 1 are common to both. If the current value would become hidden, the target is moved back
 * to Automatic. Any other mode fails a contract check and changes nothing.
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
    public class IdentNumberAdaptionDependency : ArgumentListeningDependencyBase<NonExtendableEnumerationDataObject, NonExtendableEnumerationDataObject>
    {
        /// <summary>
        /// Always reports the dependency as calculable, so argument state never keeps Calculate
        /// from running.
        /// </summary>
        public override bool Calculatable()
        {
            return true;
        }

        public override void Calculate(object sender)
        {
            // Mode 0 offers Automatic, raw value 1, FD0_VC and raw value 0.
            if (Argument1.Value == 0)
            {
                TargetObject.EnumEntries =
                    new EnumerationListValue(
                        EnumListGenerator.SetEnumerationListVisibility(TargetObject.EnumEntries.Value,
                                                                       new int[] { (int)EIdentNumber.Automatic, 1, (int)EIdentNumber.FD0_VC, 0 }));

                // A value outside the visible set falls back to Automatic so the target never
                // holds a hidden option.
                if (TargetObject.Value != (int)EIdentNumber.Automatic && TargetObject.Value != (int)EIdentNumber.FD0_VC &&
                    TargetObject.Value != 1 && TargetObject.Value != 0)
                {
                    TargetObject.Value = (int)EIdentNumber.Automatic;
                }
            }
            else if (Argument1.Value == 1)
            {
                // Mode 1 swaps FD0_VC and 0 for FD0_BI and Profile_BI;
                // Automatic and 1 stay available.
                TargetObject.EnumEntries =
                    new EnumerationListValue(
                        EnumListGenerator.SetEnumerationListVisibility(TargetObject.EnumEntries.Value,
                                                                       new int[] { (int)EIdentNumber.Automatic, 1, (int)EIdentNumber.FD0_BI, (int)EIdentNumber.Profile_BI }));

                // For example, a target holding FD0_VC when the mode changes to 1 is not in the
                // new set and becomes Automatic, while a target holding 1 keeps its value.
                if (TargetObject.Value != (int)EIdentNumber.Automatic && TargetObject.Value != (int)EIdentNumber.FD0_BI &&
                    TargetObject.Value != 1 && TargetObject.Value != (int)EIdentNumber.Profile_BI)
                {
                    TargetObject.Value = (int)EIdentNumber.Automatic;
                }
            }
            else
            {
                // Reached for any mode other than 0 or 1; neither the visible entries nor the
                // value are touched in that case.
                DbC.Fail(this, "Unknown enum value!");
            }
        }
    }
}
