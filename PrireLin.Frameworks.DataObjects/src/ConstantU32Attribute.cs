/*
 * Attributes that attach unsigned 32-bit values to a data object class or field. The default
 * attribute goes to the constant default initializer base. The limit attributes pass a key string,
 * 'Min', 'Max', 'AbsMin' or 'AbsMax', together with a U32Value to a constant or dynamic value
 * initializer base. Every class allows a single instance per target.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU32DefaultAttribute : ConstantDefaultInitializerAttributeBase
	{
        /// <summary>
        /// Unlike the limit attributes, the default passes no key string; the default initializer
        /// base receives only the U32Value.
        /// </summary>
        public ConstantU32DefaultAttribute(UInt32 value)
            : base(new U32Value(value))
        {
        }
	}

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU32MinAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantU32MinAttribute(UInt32 value)
            : base("Min", new U32Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicU32MinAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicU32MinAttribute(UInt32 value)
            : base("Min", new U32Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU32MaxAttribute : ConstantValueInitializerAttributeBase
	{
        public ConstantU32MaxAttribute(UInt32 value)
            : base("Max", new U32Value(value))
        {
        }
	}

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU32AbsMinAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantU32AbsMinAttribute(UInt32 value)
            : base("AbsMin", new U32Value(value))
        {
        }
	}

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicU32AbsMinAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicU32AbsMinAttribute(UInt32 value)
            : base("AbsMin", new U32Value(value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantU32AbsMaxAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantU32AbsMaxAttribute(UInt32 value)
            : base("AbsMax", new U32Value(value))
        {
        }
    }

    /// <summary>
    /// The UInt32 parameter bounds the value to 0 through 4294967295, so a negative or larger
    /// literal does not compile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicU32AbsMaxAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicU32AbsMaxAttribute(UInt32 value)
            : base("AbsMax", new U32Value(value))
        {
        }
    }
}
