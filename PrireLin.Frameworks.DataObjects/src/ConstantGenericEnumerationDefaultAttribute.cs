using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Default of a <see cref="GenericEnumDataObject{T}"/>: the given member of the enum type, held as its
    /// <see cref="GenericEnumValue{T}"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantGenericEnumerationDefaultAttribute : ConstantDefaultInitializerAttributeBase
    {
        public ConstantGenericEnumerationDefaultAttribute(Type enumType, object value)
            : base((CoDIAValue)Activator.CreateInstance(typeof(GenericEnumValue<>).MakeGenericType(enumType), Enum.ToObject(enumType, value)))
        {
        }
    }
}
