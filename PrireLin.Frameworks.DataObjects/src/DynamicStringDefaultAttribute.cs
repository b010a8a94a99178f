/*
 * Class or field attribute that wraps the given text in a StringValue and passes it to the dynamic
 * default initializer base.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using System;

namespace PrireLin.Frameworks.DataObjects
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicStringDefaultAttribute : DynamicDefaultInitializerAttributeBase
  {
    public DynamicStringDefaultAttribute(string value)
      : base(new StringValue(value))
    {
    }
  }
}
