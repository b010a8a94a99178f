using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Attribute, realizing an U8DataObject as constant sized, and providing a minimum
  /// to this DataObject.
  /// </summary>
  /// <design>
  ///   <hlr-ref ref="EA.1385"/>
  ///   <tested-by ref="ITC.60796"/>
  /// </design>
  /// <design>
  ///   <realizes>c90cefdc-d937-496c-a7ef-ead69f2606c1</realizes>
  /// </design>
  [System.AttributeUsage(System.AttributeTargets.Class|System.AttributeTargets.Field, AllowMultiple =false)]
  public sealed class ConstantU8MinAttribute: ConstantValueInitializerAttributeBase
  {
    /// <design>
    ///   <usage internal-from="DataObjectContainer"/>
    /// </design>
    public ConstantU8MinAttribute(byte value) : base("Min", new U8Value(value)){}
  }
}
