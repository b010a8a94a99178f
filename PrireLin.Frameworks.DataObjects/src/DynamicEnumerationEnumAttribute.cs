using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using System;
using PrireLin.Infrastructure.Helper;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Use this attribute to define a dynamic enumaration list in a non-constant enum dataobject.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public class DynamicEnumerationEnumAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEnumerationEnumAttribute"/> class.
    /// </summary>
    public DynamicEnumerationEnumAttribute()
      : base("EnumerationList", EnumerationListValue.DefaultInstance) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEnumerationEnumAttribute"/> class.
    /// </summary>
    /// <param name="enumType">Type of the enum.</param>
    public DynamicEnumerationEnumAttribute(Type enumType)
      : base("EnumerationList", new EnumerationListValue(EnumListGenerator.CreateEnumerationList(enumType))) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEnumerationEnumAttribute"/> class.
    /// </summary>
    /// <param name="enumType">Type of the enum.</param>
    /// <param name="visibleItems">The visible items.</param>
    public DynamicEnumerationEnumAttribute(Type enumType, params int[] visibleItems)
      : base("EnumerationList", new EnumerationListValue(EnumListGenerator.CreateEnumerationList(enumType, visibleItems))) { }


    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEnumerationEnumAttribute"/> class.
    /// </summary>
    /// <param name="enumType">Type of the enum.</param>
    /// <param name="overallItemVisibility">The overall item visibility.</param>
    public DynamicEnumerationEnumAttribute(Type enumType, bool overallItemVisibility)
      : base("EnumerationList", new EnumerationListValue(EnumListGenerator.CreateEnumerationList(enumType, overallItemVisibility))) { }


    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEnumerationEnumAttribute"/> class.
    /// </summary>
    /// <param name="baseEnumType">Type of the base enum.</param>
    /// <param name="extEnumType">Type of the ext enum.</param>
    public DynamicEnumerationEnumAttribute(Type baseEnumType, Type extEnumType)
      : base("EnumerationList", new EnumerationListValue(EnumListGenerator.CreateEnumerationList(baseEnumType, extEnumType))) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEnumerationEnumAttribute"/> class.
    /// </summary>
    /// <param name="baseEnumType">Type of the base enum.</param>
    /// <param name="extEnumType">Type of the ext enum.</param>
    /// <param name="visibleItems">The visible items.</param>
    public DynamicEnumerationEnumAttribute(Type baseEnumType, Type extEnumType, params int[] visibleItems)
      : base("EnumerationList", new EnumerationListValue(EnumListGenerator.CreateEnumerationList(baseEnumType, extEnumType, visibleItems))) { }


    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEnumerationEnumAttribute"/> class.
    /// </summary>
    /// <param name="baseEnumType">Type of the base enum.</param>
    /// <param name="extEnumType">Type of the ext enum.</param>
    /// <param name="overallItemVisibility">The overall item visibility.</param>
    public DynamicEnumerationEnumAttribute(Type baseEnumType, Type extEnumType, bool overallItemVisibility)
      : base("EnumerationList", new EnumerationListValue(EnumListGenerator.CreateEnumerationList(baseEnumType, extEnumType, overallItemVisibility))) { }
  }
}
