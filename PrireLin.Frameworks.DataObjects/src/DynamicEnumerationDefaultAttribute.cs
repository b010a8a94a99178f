using BrinoLin.BasicDataTypes;
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Use this attribute to define a a dynamic enumeration default in an evtl. non constant enum dataobject.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicEnumerationDefaultAttribute : DynamicDefaultInitializerAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEnumerationDefaultAttribute"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public DynamicEnumerationDefaultAttribute(int value)
      : base(new I32Value(value))
    {
    }
  }
}
