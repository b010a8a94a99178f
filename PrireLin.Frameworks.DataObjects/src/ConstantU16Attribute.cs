/*
 * Attributes that attach unsigned 16-bit values to a data object class or field. The Default
 * attribute wraps its value in a U16Value and passes it to the constant default initializer base.
 * The other attributes pass the same kind of value with a key string, 'Min', 'Max', 'AbsMin' or
 * 'AbsMax', to a constant or dynamic value initializer base. The key string is all that separates
 * the Min, Max, AbsMin and AbsMax classes, so changing it changes which named value the attribute
 * sets. Because the constructor argument is a UInt16, a literal outside 0 to 65535 does not
 * compile.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU16DefaultAttribute : ConstantDefaultInitializerAttributeBase
    {
        public ConstantU16DefaultAttribute(UInt16 value)
            : base(new U16Value(value))
        {
        }
    }

    /// <summary>
    /// The Constant and Dynamic variants pass the same key. Only the base class differs: one is the
    /// constant value initializer and the other is the dynamic one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU16MinAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantU16MinAttribute(UInt16 value)
            : base("Min", new U16Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicU16MinAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicU16MinAttribute(UInt16 value)
            : base("Min", new U16Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU16MaxAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantU16MaxAttribute(UInt16 value)
            : base("Max", new U16Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicU16MaxAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicU16MaxAttribute(UInt16 value)
            : base("Max", new U16Value(value))
        {
        }
    }

    /// <summary>
    /// AbsMin and AbsMax are stored under keys of their own, so they are set separately from Min
    /// and Max and do not replace them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU16AbsMinAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantU16AbsMinAttribute(UInt16 value)
            : base("AbsMin", new U16Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicU16AbsMinAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicU16AbsMinAttribute(UInt16 value)
            : base("AbsMin", new U16Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU16AbsMaxAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantU16AbsMaxAttribute(UInt16 value)
            : base("AbsMax", new U16Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicU16AbsMaxAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicU16AbsMaxAttribute(UInt16 value)
            : base("AbsMax", new U16Value(value))
        {
        }
    }
}
