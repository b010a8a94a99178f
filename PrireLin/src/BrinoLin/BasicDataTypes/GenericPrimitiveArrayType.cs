using System;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.BasicDataTypes
{
  /// <summary>
  /// Imported binary data type. Contains specified number of bytes.
  /// </summary>
  [Serializable]
  public sealed class GenericPrimitiveArrayType<T>
    : GenericPrimitiveArrayTypeBase<T>, IPersistenceSerializer where T : struct
  {
    /// <summary>
    /// Gets the default GenericPrimitiveArrayType.
    /// </summary>
    /// <value></value>
    public static readonly GenericPrimitiveArrayType<T> DefaultInstance = new GenericPrimitiveArrayType<T>(DefaultValue);

    /// <summary>
    /// Parameterless C-tor needed for deserializing.
    /// </summary>
    [System.Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public GenericPrimitiveArrayType()
    {
    }

    /// <summary>
    /// C-tor.
    /// </summary>
    /// <param name="value">Array used to init the type.</param>
    public GenericPrimitiveArrayType(T[] value)
      : base(value, false)
    {
    }

    #region IPersistenceSerializer Members

    /// <summary>
    /// Serializes a value-type object into an xml-element.
    /// </summary>
    /// <param name="e">xml-element the data of the instance will be serialized into</param>
    public void Serialize(XmlElement e)
    {
      // Serialization is done by the base class helper; this only exposes it through
      // IPersistenceSerializer.
      this.SerializeInternal(e);
    }

    /// <summary>
    /// Deserializes a xml-element into a value-type object.
    /// </summary>
    /// <param name="e"> xml-element which stores data of an instance of this class </param>
    /// <returns> deserialized instance </returns>
    public object Deserialize(XmlElement e)
    {
      // Returns a new instance built from the element; this instance, often DefaultInstance, stays
      // unchanged.
      return new GenericPrimitiveArrayType<T>(this.DeserializeInternal(e));
    }
    #endregion

    /// <summary>
    /// Makes a deep copy of this type.
    /// </summary>
    /// <returns></returns>
    public override Object Clone()
    { 
      // Array.Clone copies elements one level deep, which is a full copy because T is a struct
      // type.
      return new GenericPrimitiveArrayType<T>((T[]) Value.Clone());
    }
  }
}
