/*
 * Attribute that gives a class or field a constant "EnumerationList" value built from enum types
 * by EnumListGenerator. Every constructor passes that same key to the base. They differ only in
 * which generator overload they call. The input is either a single enum or a base enum plus an
 * extension enum. Either form can be limited by a set of visible item values or by one visibility
 * flag for all items. At most one may be applied per target.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Sets a enumeration list derived from an enum class
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public class ConstantEnumerationEnumAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantEnumerationEnumAttribute(Type enumType)
            : base(
                "EnumerationList",
                new EnumerationListValue(EnumListGenerator.CreateEnumerationList(enumType))
            )
        {
        }

        /// <summary>
        /// visibleItems is a params array, so the item values can be listed directly after the enum
        /// type where the attribute is applied.
        /// </summary>
        public ConstantEnumerationEnumAttribute(Type enumType, params int[] visibleItems)
            : base(
                "EnumerationList",
                new EnumerationListValue(EnumListGenerator.CreateEnumerationList(enumType, visibleItems))
            )
        {
        }

        public ConstantEnumerationEnumAttribute(Type enumType, bool overallItemVisibility)
            : base(
                "EnumerationList",
                new EnumerationListValue(EnumListGenerator.CreateEnumerationList(enumType, overallItemVisibility))
            )
        {
        }

        /// <summary>
        /// Hands both the base and the extension enum type to the generator.
        /// </summary>
        public ConstantEnumerationEnumAttribute(Type baseEnumType, Type extEnumType)
            : base(
                "EnumerationList",
                new EnumerationListValue(EnumListGenerator.CreateEnumerationList(baseEnumType, extEnumType))
            )
        {
        }

        public ConstantEnumerationEnumAttribute(Type baseEnumType, Type extEnumType, params int[] visibleItems)
            : base(
                "EnumerationList",
                new EnumerationListValue(EnumListGenerator.CreateEnumerationList(baseEnumType, extEnumType, visibleItems))
            )
        {
        }

        public ConstantEnumerationEnumAttribute(Type baseEnumType, Type extEnumType, bool overallItemVisibility)
            : base(
                "EnumerationList",
                new EnumerationListValue(EnumListGenerator.CreateEnumerationList(baseEnumType, extEnumType, overallItemVisibility))
                )
        {
        }
    }
}
