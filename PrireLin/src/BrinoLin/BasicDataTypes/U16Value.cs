using System;
using System.Xml;


namespace BrinoLin.BasicDataTypes
{
  /// <summary>
  /// Class U16Value
  /// </summary>
  [Serializable]
  public class U16Value : GenericNumericTypeBase<System.UInt16>
  {
    /// <summary>
    /// Gets the default U16Value.
    /// </summary>
    /// <value></value>
    public static readonly U16Value DefaultInstance = new U16Value();

    /// <summary>
    /// C-tor.
    /// </summary>
    [System.Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public U16Value()
    {
    }
    /// <summary>
    /// C-tor.
    /// </summary>
    public U16Value(UInt16 value)
      : base(value)
    {
    }

    /// <summary>
    /// Deserializes a xml-element into a value-type object.
    /// </summary>
    /// <param name="e"> xml-element which stores data of an instance of this class </param>
    /// <returns> deserialized instance </returns>
    public override object Deserialize(XmlElement e)
    {
      // The value is read through the base helper, and a new instance is returned; this instance
      // is not changed.
      return new U16Value(this.DeserializeInternal(e));
    }
  }
}
