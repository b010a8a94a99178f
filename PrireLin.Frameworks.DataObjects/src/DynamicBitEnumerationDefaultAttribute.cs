using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Attribute for defining the default value for a bit enumeration data object
  /// </summary>
  /// <design>
  ///   <realizes>839c19aa-f19a-4d72-8c3b-711984995c56</realizes>
  /// </design>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicBitEnumerationDefaultAttribute : DynamicDefaultInitializerAttributeBase
  {
    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="value">Default enum entry</param>
    public DynamicBitEnumerationDefaultAttribute(uint value) : base(new U32Value(value)) { }
  }
}
