/*
 * Attribute that gives a class or field a constant Boolean default by wrapping the flag in a
 * BooleanValue for the base initializer; at most one may be applied to each target.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  #region ConstantBooleanDefaultAttribute

  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class ConstantBooleanDefaultAttribute : ConstantDefaultInitializerAttributeBase
  {
    public ConstantBooleanDefaultAttribute(Boolean value) : base(new BooleanValue(value))
    {
    }
  }

  #endregion
}
