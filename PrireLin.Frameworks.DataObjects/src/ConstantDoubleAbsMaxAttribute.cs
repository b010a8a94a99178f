/*
 * Tags a class or field, at most once, with an "AbsMax" double through the constant-value
 * initializer base.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantDoubleAbsMaxAttribute : ConstantValueInitializerAttributeBase
    {
        /// <summary>
        /// The raw double is wrapped in a DoubleValue, and the base receives it paired with the
        /// fixed key.
        /// </summary>
        public ConstantDoubleAbsMaxAttribute(double value)
            : base("AbsMax", new DoubleValue(value))
        {
        }
    }
}
