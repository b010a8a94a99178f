/*
 * Class or field attribute that wraps a flag in a BooleanValue and passes it to the dynamic
 * default initializer base.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using System;

namespace PrireLin.Frameworks.DataObjects
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicBooleanDefaultAttribute : DynamicDefaultInitializerAttributeBase
  {
    public DynamicBooleanDefaultAttribute(bool value)
      : base(new BooleanValue(value))
    {
    }
  }
}
