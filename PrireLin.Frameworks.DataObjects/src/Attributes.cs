using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
#region Float

  /// <summary>
  /// ABS-Max value of a float data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class ConstantFloatAbsMaxAttribute : ConstantValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor ABS-Max value of a float data object
    /// </summary>
    public ConstantFloatAbsMaxAttribute( float value )
      : base( "AbsMax", new FloatValue( value ) )
    {
    }
  }

  /// <summary>
  /// ABS-Max value of a float data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class DynamicFloatAbsMaxAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor ABS-Max value of a float data object
    /// </summary>
    public DynamicFloatAbsMaxAttribute( float value )
      : base( "AbsMax", new FloatValue( value ) )    
    {
    }
  }

#endregion

#region I8

  /// <summary>
  /// Default value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class ConstantI8DefaultAttribute : ConstantDefaultInitializerAttributeBase
  {
    /// <summary>
    /// Constructor Default value of an I8 data object
    /// </summary>
    public ConstantI8DefaultAttribute( sbyte value )
      : base( new I8Value( value ) )
    {
    }
  }

  /// <summary>
  /// Default value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class DynamicI8DefaultAttribute : DynamicDefaultInitializerAttributeBase
  {
    /// <summary>
    /// Constructor Default value of an I8 data object
    /// </summary>
    public DynamicI8DefaultAttribute( sbyte value )
      : base( new I8Value( value ) )    
    {
    }
  }

  /// <summary>
  /// Min value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class ConstantI8MinAttribute : ConstantValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor Min value of an I8 data object
    /// </summary>
    public ConstantI8MinAttribute( sbyte value )
      : base( "Min", new I8Value( value ) )
    {
    }
  }

  /// <summary>
  /// Min value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class DynamicI8MinAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor Min value of an I8 data object
    /// </summary>
    public DynamicI8MinAttribute( sbyte value )
      : base( "Min", new I8Value( value ) )    
    {
    }
  }

  /// <summary>
  /// Max value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class ConstantI8MaxAttribute : ConstantValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor Max value of an I8 data object
    /// </summary>
    public ConstantI8MaxAttribute( sbyte value )
      : base( "Max", new I8Value( value ) )
    {
    }
  }

  /// <summary>
  /// Max value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class DynamicI8MaxAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor Max value of an I8 data object
    /// </summary>
    public DynamicI8MaxAttribute( sbyte value )
      : base( "Max", new I8Value( value ) )    
    {
    }
  }

  /// <summary>
  /// ABS-Min value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class ConstantI8AbsMinAttribute : ConstantValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor ABS-Min value of an I8 data object
    /// </summary>
    public ConstantI8AbsMinAttribute( sbyte value )
      : base( "AbsMin", new I8Value( value ) )
    {
    }
  }

  /// <summary>
  /// ABS-Min value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class DynamicI8AbsMinAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor ABS-Min value of an I8 data object
    /// </summary>
    public DynamicI8AbsMinAttribute( sbyte value )
      : base( "AbsMin", new I8Value( value ) )    
    {
    }
  }

  /// <summary>
  /// ABS-Max value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class ConstantI8AbsMaxAttribute : ConstantValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor ABS-Max value of an I8 data object
    /// </summary>
    public ConstantI8AbsMaxAttribute( sbyte value )
      : base( "AbsMax", new I8Value( value ) )
    {
    }
  }

  /// <summary>
  /// ABS-Max value of an I8 data object
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
  public sealed class DynamicI8AbsMaxAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// Constructor ABS-Max value of an I8 data object
    /// </summary>
    public DynamicI8AbsMaxAttribute( sbyte value )
      : base( "AbsMax", new I8Value( value ) )    
    {
    }
  }

#endregion

}
