using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.DataTypes;
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// A non-Extendable enumeration dataobject cannot have manufacturer specific enumeration entries. 
  /// Entries can be defined in the constructor of the derived class. The entries of this dataobject
  /// are internally used to keep track of the allowable values.
  /// </summary>
  public class NonExtendableEnumerationDataObject : EnumerationDataObjectBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NonExtendableEnumerationDataObject"/> class.
    /// </summary>
    public NonExtendableEnumerationDataObject()
      : base()
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="NonExtendableEnumerationDataObject"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public NonExtendableEnumerationDataObject(int value)
      : base(value)
    {
    }

    /// <summary>
    /// Sets the variant value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="flagsToSet">The flags to set.</param>
    /// <param name="flagsToReset">The flags to reset.</param>
    protected internal override void SetVariantValue(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
    {
      // Only I32 values are accepted. Device values of another width must pass through a filter
      // such as U8ToI32 or U16ToI32 first.
      DbC.Assert(this, value is I32Value, "New value has wrong datatype! (Did you forgot to add a DeviceFilter like U16ToI32 to the dataobject?))");
      // An enumeration with no entries is treated as misconfigured, because no value could ever be
      // valid.
      DbC.Assert(this, EnumEntries.Length > 0, "Consistency problem: Enum does not have any allowed value (No entries in EnumEntry list)");
      // Any value that is not in EnumEntries fails. Unlike an extendable enumeration,
      // manufacturer-specific values are not allowed in here.
      if (EnumEntries.Contains(value as I32Value) == false)
        DbC.Fail(this, "This enumeration value is unknown to this enumeration data object (did you want to use EnumerationDataObject instead?): " + value);
      // The base setter runs only after the type and membership checks, so a rejected value is
      // never stored unless DbC failures are configured not to stop execution.
      base.SetVariantValue(value, flagsToSet, flagsToReset);
    }
  }
}
