/*
 * Class or field attribute that wraps the given text in a StringValue and passes it to the
 * constant default initializer base.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using System;

namespace PrireLin.Frameworks.DataObjects
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class ConstantStringDefaultAttribute : ConstantDefaultInitializerAttributeBase
  {
    public ConstantStringDefaultAttribute(string value)
      : base(new StringValue(value))
    {
    }
  }
}
