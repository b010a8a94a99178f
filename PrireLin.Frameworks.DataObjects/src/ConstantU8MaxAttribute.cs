using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Attribute, realizing an U8DataObject as constant sized, and providing a maximum
  /// to this DataObject.
  /// </summary>
  /// <design>
  ///   <hlr-ref ref="EA.1385"/>
  ///   <tested-by ref="ITC.66475"/>
  /// </design>
  /// <design>
  ///   <realizes>ddad423a-6b3b-49a6-98da-55e0dbc1e62e</realizes>
  /// </design>
  [System.AttributeUsage(System.AttributeTargets.Class|System.AttributeTargets.Field, AllowMultiple=false)]
  public sealed class ConstantU8MaxAttribute: ConstantValueInitializerAttributeBase
  {
    /// <design>
    ///   <usage internal-from="DataObjectContainer"/>
    /// </design>
    public ConstantU8MaxAttribute(byte value) : base("Max", new U8Value(value)) { }
  }
}
