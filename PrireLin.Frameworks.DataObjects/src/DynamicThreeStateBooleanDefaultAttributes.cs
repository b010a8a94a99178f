/*
 * Two attributes, one for a constant default and one for a dynamic default, each wrap a single
 * EBooleanThreeState in a GenericEnumValue and pass it to their initializer base class; both apply
 * to a class or field and allow one use per target.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantBooleanThreeStateDefaultAttribute : ConstantDefaultInitializerAttributeBase
    {
        public ConstantBooleanThreeStateDefaultAttribute(
            EBooleanThreeState value)
            : base(new GenericEnumValue<EBooleanThreeState>(value))
        {
        }
    }


    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicBooleanThreeStateDefaultAttribute :
        DynamicDefaultInitializerAttributeBase
    {
        public DynamicBooleanThreeStateDefaultAttribute(
            EBooleanThreeState value)
            : base(new GenericEnumValue<EBooleanThreeState>(value))
        {
        }
    }
}
