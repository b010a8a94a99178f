/*
 * Three sealed attributes, each allowed once per class or field, attach a fixed unsigned value to
 * their target. The Max attribute hands its base the name "Max" with a 32-bit value; the two
 * Default attributes hand a default-initializer base a 32-bit or 16-bit value.
 */
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicU32MaxAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// The uint is wrapped in a U32Value and paired with the name "Max", so the base receives a
    /// named value rather than a bare default.
    /// </summary>
    public DynamicU32MaxAttribute(uint value)
      : base("Max", new BrinoLin.BasicDataTypes.U32Value(value))
    {
    }
  }
  [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicU32DefaultAttribute : DynamicDefaultInitializerAttributeBase
  {
    public DynamicU32DefaultAttribute(uint value)
      : base(new BrinoLin.BasicDataTypes.U32Value(value))
    {
    }
  }
  [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicU16DefaultAttribute : DynamicDefaultInitializerAttributeBase
  {
    public DynamicU16DefaultAttribute(ushort value)
      : base(new BrinoLin.BasicDataTypes.U16Value(value))
    {
    }
  }
}
