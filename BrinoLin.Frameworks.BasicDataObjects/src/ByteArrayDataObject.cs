/*
 * Wraps a byte array as a data object whose current and default values are ByteArrayValue
 * instances. Every write creates a new ByteArrayValue through the VariantValue setter, and Length
 * and GetRange read from the current value.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  ///<summary>
  /// <see cref="BrinoLin.BasicDataTypes.ByteArrayValue"/> based implementation of <see cref="IBasicDataObject"/>.
  ///</summary>
  public class ByteArrayDataObject : SimpleBasicDataObjectBase
  {
    public 
      ByteArrayDataObject()
    {
      _value        = ByteArrayValue.DefaultInstance;
      DefaultValue  = ByteArrayValue.DefaultInstance;
    }
    
    public 
      ByteArrayDataObject( byte[]  value )
    {
      // Every ByteArrayValue built in this file gets false as its second argument.
      _value        = new ByteArrayValue( value, false );
      // The default stays the shared DefaultInstance even when an initial array is given.
      DefaultValue  = ByteArrayValue.DefaultInstance;
    }

    public byte[] Value
    {
      get   
      {
        return (VariantValue as ByteArrayValue).Value;
      }
      set   
      {
        VariantValue = new ByteArrayValue( value, false );
      }
    }

    public int Length
    {
      // Goes through Value and so through the VariantValue getter on each call.
      get { return Value.Length; }
    }

    public ByteArrayValue GetRange( int minIndex, int maxIndex )
    {
      // Asks the current ByteArrayValue for the range and wraps the result in a new
      // ByteArrayValue, so the caller gets a separate value object.
      return new ByteArrayValue(
        (VariantValue as ByteArrayValue).GetRange( minIndex, maxIndex ), false );
    }

    public byte[] Default
    {
      get { return (DefaultValue as ByteArrayValue).Value; }
      set { DefaultValue = new ByteArrayValue( value, false ); }
    }
  }
}
