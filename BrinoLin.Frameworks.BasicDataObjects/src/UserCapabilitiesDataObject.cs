/*
 * Data object holding an EUserCapabilities value wrapped in a GenericEnumValue. It can start from
 * the shared default, a given wrapper or a raw enum value, and Value unwraps and rewraps on each
 * access. No constructor sets DefaultValue.
 */
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  ///<summary>
  /// <see cref="PrireLin.DataTypes.EUserCapabilities"/> based implementation of <see cref="IBasicDataObject"/>.
  ///</summary>
  public class UserCapabilitiesDataObject : SimpleBasicDataObjectBase
  {
    public 
      UserCapabilitiesDataObject()
    {
      _value = GenericEnumValue<EUserCapabilities>.DefaultInstance;
    }


    public 
      UserCapabilitiesDataObject( GenericEnumValue<EUserCapabilities> initial )
    {
      // The wrapper is stored as given, without a null check.
      _value = initial;
    }

    public
      UserCapabilitiesDataObject( EUserCapabilities initial )
    {
      _value = new GenericEnumValue<EUserCapabilities>( initial );
    }

    public EUserCapabilities Value
    {
      get   
      {
        return (VariantValue as GenericEnumValue<EUserCapabilities>).Value;
      }
      set
      {
        VariantValue = new GenericEnumValue<EUserCapabilities>( value );
      }
    }
  }
}
