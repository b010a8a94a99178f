/*
 * Data object holding an EPrivateDialogSetting wrapped in a GenericEnumValue. It can start from
 * the shared default instance, an existing wrapper or a raw enum value, and Value unwraps and
 * rewraps on each access. None of its constructors sets DefaultValue.
 */
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  ///<summary>
  /// <see cref="PrireLin.DataTypes.EPrivateDialogSetting"/> based implementation of <see cref="IBasicDataObject"/>.
  ///</summary>
  public class PrivateDialogSettingDataObject : SimpleBasicDataObjectBase
  {
    public 
      PrivateDialogSettingDataObject()
    {
      _value = GenericEnumValue<EPrivateDialogSetting>.DefaultInstance;
    }
    
    public 
      PrivateDialogSettingDataObject( GenericEnumValue<EPrivateDialogSetting> initial )
    {
      // The wrapper is stored as given, without a null check.
      _value = initial;
    }

    public
      PrivateDialogSettingDataObject( EPrivateDialogSetting initial )
    {
      _value = new GenericEnumValue<EPrivateDialogSetting>( initial );
    }

    public EPrivateDialogSetting Value
    {
      get { return (VariantValue as GenericEnumValue<EPrivateDialogSetting>).Value; }
      set { VariantValue = new GenericEnumValue<EPrivateDialogSetting>( value ); }
    }
  }
}
