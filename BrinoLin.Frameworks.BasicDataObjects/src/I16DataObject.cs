/*
 * Data object for a 16-bit signed integer, held as an I16Value for both current and default, with
 * short properties that convert on each access. A field attribute declares an I16Value default.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  /// <summary>
  /// Implementation of the 16-bit signed integer BrinoLin data type.
  /// </summary>
  /// <version major="0" minor="1" />
  public class I16DataObject : Numeric
  {
    #region Instance construction

    public I16DataObject()
    {
      _value        = I16Value.DefaultInstance;
      DefaultValue  = I16Value.DefaultInstance;
    }

    public I16DataObject( short value )
    {
      _value        = new I16Value( value );
      // The default stays the shared DefaultInstance even when an initial value is given.
      DefaultValue  = I16Value.DefaultInstance;
    }

    #endregion

    #region Representation

    public short Value
    {
      // A current value of any other type makes the as cast null and this read throws.
      get { return (VariantValue as I16Value).Value; }
      set { VariantValue = new I16Value( value ); }
    }

    public short Default
    {
      get { return (DefaultValue as I16Value).Value; }
      set { DefaultValue = new I16Value( value ); }
    }

    #endregion
  }

  [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
  public sealed class I16DefaultAttribute : BasicDefaultInitializerAttributeBase
  {
    /// <summary>
    /// Wraps the short in an I16Value for the default-initializer base; at most one per field.
    /// </summary>
    public
      I16DefaultAttribute( short value )
      : base( new I16Value( value ) )
    {
    }
  }
}
