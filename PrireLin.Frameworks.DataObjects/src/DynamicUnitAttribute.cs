using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Units;
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Use this attribute to define a dataobject as a unit dataobject. It's a dynamic labelattribute.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicUnitAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// The unit label is read from the enum entry's own label, so it is fixed when the attribute is
    /// constructed.
    /// </summary>
    public DynamicUnitAttribute(UnitEnum unit)
      : base("Unit", new LocalizedStringValue(EnumAttributeExtractor.GetEnumEntryLabel(unit)))
    {
    }

    /// <summary>
    /// For unit enums other than UnitEnum. The int is the raw value of the entry in enumUnit.
    /// </summary>
    public DynamicUnitAttribute(Type enumUnit, int unit)
      : base("Unit", new LocalizedStringValue(EnumAttributeExtractor.GetEnumEntryLabel(enumUnit, unit)))
    {
    }
  }
}
