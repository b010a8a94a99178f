/*
 * Attributes for a class or field, at most one each per target, that store a double under the key
 * "Min", "Max" or "AbsMin". Each passes its key and the number wrapped in a DoubleValue to its
 * base. The Constant and Dynamic forms of a key differ only in which base class receives them.
 */
using System;

using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantDoubleMinAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantDoubleMinAttribute(double value) : base("Min", new DoubleValue(value)) { }
    }


    /// <summary>
    /// Same key and value as ConstantDoubleMinAttribute, handed to the dynamic base.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicDoubleMinAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicDoubleMinAttribute(double value) : base("Min", new DoubleValue(value)) { }
    }


    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantDoubleMaxAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantDoubleMaxAttribute(double value) : base("Max", new DoubleValue(value)) { }
    }


    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicDoubleMaxAttribute : DynamicValueInitializerAttributeBase
    {
        public DynamicDoubleMaxAttribute(double value) : base("Max", new DoubleValue(value)) { }
    }

    /// <summary>
    /// Only a constant form is defined for AbsMin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantDoubleAbsMinAttribute : ConstantValueInitializerAttributeBase
    {
        public ConstantDoubleAbsMinAttribute(double value) : base("AbsMin", new DoubleValue(value)) { }
    }

}
