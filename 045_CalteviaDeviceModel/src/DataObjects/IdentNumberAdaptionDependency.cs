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
    /// <summary>
    /// Restricts the selectable address options by the argument's mode and resets the value if it
    /// is no longer offered.
    /// </summary>
    public class IdentNumberAdaptionDependency : ArgumentListeningDependencyBase<NonExtendableEnumerationDataObject, NonExtendableEnumerationDataObject>
    {
        public override bool Calculatable()
        {
            return true;
        }

        public override void Calculate(object sender)
        {
            // Mode 0 offers ShortAddress, raw value 1, UseShortAdress and raw value 0.
            if (((I32DataObject)Argument1).Value == 0)
            {
                TargetObject.EnumEntries =
                    new EnumerationListValue(
                        EnumListGenerator.SetEnumerationListVisibility(TargetObject.EnumEntries.Value,
                                                                       new int[] { (int)ELongShortAddress.ShortAddress, 1, (int)ELongShortAddress.UseShortAdress, 0 }));

                // A value outside the visible set falls back to ShortAddress so the target never
                // holds a hidden option.
                if (TargetObject.Value != (int)ELongShortAddress.ShortAddress && TargetObject.Value != (int)ELongShortAddress.UseShortAdress &&
                    TargetObject.Value != 1 && TargetObject.Value != 0)
                {
                    TargetObject.Value = (int)ELongShortAddress.ShortAddress;
                }
            }
            else if (((I32DataObject)Argument1).Value == 1)
            {
                // Mode 1 swaps UseShortAdress and 0 for ShortIdent and AlternateShortIdent;
                // ShortAddress and 1 stay available.
                TargetObject.EnumEntries =
                    new EnumerationListValue(
                        EnumListGenerator.SetEnumerationListVisibility(TargetObject.EnumEntries.Value,
                                                                       new int[] { (int)ELongShortAddress.ShortAddress, 1, (int)ELongShortAddress.ShortIdent, (int)ELongShortAddress.AlternateShortIdent }));

                if (TargetObject.Value != (int)ELongShortAddress.ShortAddress && TargetObject.Value != (int)ELongShortAddress.ShortIdent &&
                    TargetObject.Value != 1 && TargetObject.Value != (int)ELongShortAddress.AlternateShortIdent)
                {
                    TargetObject.Value = (int)ELongShortAddress.ShortAddress;
                }
            }
            else
            {
                // Only modes 0 and 1 are handled; any other value is a contract failure and leaves
                // the target unchanged.
                DbC.Fail(this, "Unknown enum value!");
            }
        }
    }
}
