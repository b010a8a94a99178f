/*
 * Tags a class or field, at most once, with an "AbsMax" double through the dynamic-value
 * initializer base.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicDoubleAbsMaxAttribute : DynamicValueInitializerAttributeBase
    {
        /// <summary>
        /// Same key as the constant variant; only the base class differs, and the double is wrapped
        /// as a DoubleValue.
        /// </summary>
        public DynamicDoubleAbsMaxAttribute(double value)
            : base("AbsMax", new DoubleValue(value))
        {
        }
    }
}
