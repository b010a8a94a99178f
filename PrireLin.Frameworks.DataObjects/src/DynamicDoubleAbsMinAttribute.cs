/*
 * Tags a class or field, at most once, with an "AbsMin" double through the dynamic-value
 * initializer base.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicDoubleAbsMinAttribute : DynamicValueInitializerAttributeBase
    {
        /// <summary>
        /// Mirrors the dynamic AbsMax attribute except for the key string, wrapping the double in a
        /// DoubleValue.
        /// </summary>
        public DynamicDoubleAbsMinAttribute(double value)
            : base("AbsMin", new DoubleValue(value))
        {
        }
    }
}
