using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PnpbDtm.DeviceModel.Structure
{
   /// <summary>
   /// A forwarder that adds a VIS_NOT_IN_VALUE_RANGE flag if value to be set is not contained in the
   /// associated enumeration entry list OR does not match any of the enum entries which are not marked as hidden.
   /// </summary>
   public class MaskedBitEnumVariantValueAndFlagsForwarder : VariantValueAndFlagsForwarder
   {
      public override void PerformDbCChecks()
      {
         DbC.Require(this, DataObject is BitEnumerationDataObjectBase, "Destination data object must be BitEnumerationDataObjectBase");
      }

      protected override void BeforeSettingValueAndFlags(ref CoDIAValue value, 
                                                      ref PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags flagsToSet, 
                                                      ref PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags flagsToReset)
      {
         // Only acts when the caller intends to clear the out-of-range flag. A value is accepted
         // only if it contains at least one visible entry.
         if ((flagsToReset & EDataObjectFlags.VIS_NOT_IN_VALUE_RANGE) != 0)
         {
            BitEnumerationDataObjectBase destDO = DataObject as BitEnumerationDataObjectBase;
            BitEnumerationListEntry[] bitentries = destDO.EnumEntries.Value;
            // Assumes the incoming value is a U32Value. Any other type throws
            // InvalidCastException.
            UInt32 newval = ((U32Value)value).Value;

            // check if at least one of the bit enumeration entries is contained in the new value AND is visible, 
            // do not change flag if this is the case and the flag is set
            bool deviceValueValid = false;
            foreach (BitEnumerationListEntry item in bitentries)
            {
               if (item.IsContainedIn(newval) && item.Visible)
               {
                  deviceValueValid = true;
                  break;
               }
            }

            // Instead of clearing the flag, it is forced on. A value of 0, or one matching only
            // hidden entries, is therefore marked out of range.
            if (!deviceValueValid)
            {
               flagsToReset = flagsToReset & ~(EDataObjectFlags.VIS_NOT_IN_VALUE_RANGE);
               flagsToSet = flagsToSet | EDataObjectFlags.VIS_NOT_IN_VALUE_RANGE;
            }
         }
      }
   }
}
