/*
 * Attribute for a class or field, at most one per target, that supplies a constant double default
 * by wrapping the number in a DoubleValue for the base initializer.
 */
using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{

#region ConstraintDefaultInitializers

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantDoubleDefaultAttribute : ConstantDefaultInitializerAttributeBase
    {
        public ConstantDoubleDefaultAttribute(double value) : base(new DoubleValue(value)) { }
    }

#endregion ConstraintDefaultInitializers

}
