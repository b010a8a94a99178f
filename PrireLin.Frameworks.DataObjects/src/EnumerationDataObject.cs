using System;
using System.Linq;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// A DataObject that supports an enumeration type data structure.
  /// If not value is set, the first from it's EnumEntries
  /// is shown.
  /// </summary>
  /// <design>
  ///   <use-case ref="6.Application/UseCases/SetEmbeddedParameter"/>
  ///   <use-case ref="6.Application/UseCases/SetEnumerationValue"/>
  /// </design>
  /// <design>
  ///   <hlr-ref ref="EA.843"/>
  ///   <tested-by ref="ITC.93227"/>
  ///   <hlr-ref ref="EA.844"/>
  ///   <tested-by ref="ITC.93231"/>
  /// </design>
/// <design>
///   <realizes>83830fba-8863-4a40-8ff2-d8dfa56e2c65</realizes>
///   <realizes>240a5774-6b8e-4d63-8e8f-4754280b3bf9</realizes>
///   <realizes>169510dd-345d-44f5-a20c-f84b88dbf1ec</realizes>
///   <realizes>16b257dd-f783-4177-b139-b6170556a92b</realizes>
///   <realizes>04576b86-586a-41b7-8c0d-ae8f73aeb2f4</realizes>
///   <realizes>534956f8-7e82-44ea-acb5-d40b9f21ec3e</realizes>
/// </design>
public class EnumerationDataObject: EnumerationDataObjectBase
  {
  /// <summary>
    /// Create a new instance
    /// </summary>
    public EnumerationDataObject() { }
    /// <summary>
    /// Create a new instance, initialized with <paramref name="value"/>
    /// </summary>
    public EnumerationDataObject(int value): base(value){}

    /// <summary>
    /// We restrict the EnumerationList attribute to be mutable
    /// </summary>
    public override void PrototypeCreationFinished()
    {
      // The base part of the prototype creation runs first, so the instance attributes exist
      // before the check below looks them up.
      base.PrototypeCreationFinished();
      // SetVariantValue replaces this instance attribute's value whenever it meets an unknown
      // entry, so the attribute has to exist on each instance.
      DbC.Assert(this, GetInstanceAttributeDataObject("EnumerationList") != null, "The EnumerationList attribute of this DataObject must be writable (use DynamicEnumerationValueListAttribute; " +
                                                                                  "if constant is desired, use NonExtendableEnumerationDataObject)");
    }

    /// <inheritdoc/>
    protected internal override void SetVariantValue( BrinoLin.BasicDataTypes.CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
    {
      var val = value as I32Value;
      // An unknown value is added to the list rather than rejected, so a device value the
      // enumeration does not define can still be stored and shown.
      if (!EnumEntries.Contains(val))
      {
        // The enumeration entry is unknown, yet add it to the list of known values so that
        // the value is at least displayed
        EnumerationListAttributeDataObject enumAttrib = GetInstanceAttributeDataObject("EnumerationList") as EnumerationListAttributeDataObject;
        // A new list value is built from the current entries plus one, and the new entry carries
        // the raw number. For example, 7 is shown as "Unknown (7)".
        enumAttrib.VariantValue = new EnumerationListValue(enumAttrib.Value, new EnumerationListEntry(
          new LocalizedStringValue("PrireLin.DataObjects.Strings", "UNKNOWN_ENUM_ENTRY", "1c5c01ba-e4d1-4896-a6dc-e00d1e894238", "Unknown ({0})", "Invalid enumeration value display value", val.Value), 
          new LocalizedStringValue("PrireLin.DataObjects.Strings", "UNKNOWN_ENUM_ENTRY_HELP", "7d94fb41-5e47-46ac-b315-f0b8545346b1", "Unknown enumeration value. May happen when application is outdated. Check for more recent version of this software.", "Invalid enumeration value help"), 
          val.Value));
      }
      // This runs after the list update, so the value being set already has a matching entry.
      base.SetVariantValue(value, flagsToSet, flagsToReset);
    }
  }
}
