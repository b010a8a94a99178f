/*
 * Two field attributes. PersistentAttribute marks a data object for inclusion in persistence when
 * it is applied, and ByteArrayDefaultAttribute declares a byte array default.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  ///<summary>
  /// Attribute implementation of <see cref="IDataObjectDecoratorAttribute"/>
  /// to declare BrinoLin Basic-DataObjects as persistent.
  ///</summary>
  /// <seealso cref="IBasicDataObjectFlagsReadable"/>
  /// <seealso cref="IBasicDataObjectFlagsValue"/>
  /// <seealso cref="IBasicDataObjectFlagsWritable"/>
  [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
  public sealed class PersistentAttribute: Attribute, IDataObjectDecoratorAttribute
  {
    /// <summary>
    /// First asserts that the current value implements IPersistenceSerializer, then sets
    /// IncludeInPersistence. The cast requires the data object to also implement
    /// IBasicDataObjectFlagsWritable.
    /// </summary>
    void IDataObjectDecoratorAttribute.ApplyToDataObject( IBasicDataObjectBase dataObject )
    {
      DbC.Assert( this
          , dataObject.VariantValue is IPersistenceSerializer
          , "PersistentAttribute can only be applied to DataTypes that implement IPersistenceSerializer!"  );
      
      {
        ((IBasicDataObjectFlagsWritable)dataObject).IncludeInPersistence = true;
      }
    }
  }

  [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
  public sealed class ByteArrayDefaultAttribute : BasicDefaultInitializerAttributeBase
  {
    public byte[] Values
    {
      // Reads the bytes back from the stored ByteArrayValue.
      get { return (Value as ByteArrayValue).Value; }
    }

    /// <summary>
    /// params lets the bytes be listed directly, so ByteArrayDefault(1, 2, 3) gives a three-byte
    /// default; with no arguments, values is an empty array.
    /// </summary>
    public 
      ByteArrayDefaultAttribute( params byte[] values )
      : base( new ByteArrayValue( values, false ) )
    { }
  }
}
