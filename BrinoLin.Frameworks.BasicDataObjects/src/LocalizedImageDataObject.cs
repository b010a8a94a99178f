/*
 * Holds a LocalizedImageValue as a data object's current value, with Empty as the default unless
 * one is set. The string constructors build the value from a resource namespace and id, optionally
 * adding a uuid and meta information, then chain to the value constructor. Value and Default pass
 * the value object itself rather than unwrapping a primitive. Id, Uuid and ResourceNamespace read
 * those parts of the current value.
 */
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  ///<summary>
  /// <see cref="BrinoLin.BasicDataTypes.LocalizedImageValue"/> based implementation of <see cref="IBasicDataObject"/>.
  ///</summary>
  public class LocalizedImageDataObject: SimpleBasicDataObjectBase
  {
    public 
      LocalizedImageDataObject()
    {
      _value        = LocalizedImageValue.Empty;
      DefaultValue  = LocalizedImageValue.Empty;
    }

    public 
      LocalizedImageDataObject( LocalizedImageValue value )
    {
      // The passed value is stored without a null check.
      _value        = value;
      DefaultValue  = LocalizedImageValue.Empty;
    }

    public
      LocalizedImageDataObject( string ns, string id )
      : this( new LocalizedImageValue( ns, id ) )
    {
    }

    public
      LocalizedImageDataObject( string ns, string id, string uuid )
      : this( new LocalizedImageValue( ns, id, uuid ) )
    {
    }

    public
      LocalizedImageDataObject( string ns, string id, string uuid, string metaInfo )
      : this( new LocalizedImageValue( ns, id, uuid, metaInfo ) )
    {
    }

    #region ValueType and its implementation

    public LocalizedImageValue Default
    {
      get
      {
        return DefaultValue as LocalizedImageValue;
      }
      set   
      { 
        DefaultValue = value;
      }
    }

    public LocalizedImageValue Value
    {
      // Because of the as cast, this returns null rather than throwing if the current value is of
      // another type.
      get { return VariantValue as LocalizedImageValue; }
      set   
      {
        VariantValue = value;
      }
    }

    public string Id
    {
      // Unlike Value, this getter dereferences the cast result, so a current value of another type
      // throws here; Uuid and ResourceNamespace do the same.
      get { return (VariantValue as LocalizedImageValue).Id; }
    }

    public string Uuid
    {
      get { return (VariantValue as LocalizedImageValue).Uuid; }
    }

    public string ResourceNamespace
    {
      get { return (VariantValue as LocalizedImageValue).ResourceNamespace; }
    }
    #endregion
  }
}
