using System;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.BasicDataTypes
{
  /// <summary>
  /// Class BooleanValue
  /// </summary>
  [Serializable]
  public class BooleanValue : GenericNumericTypeBase<System.Boolean>
  {
    /// <summary>
    /// Gets the default Boolean.
    /// </summary>
    /// <value></value>
    public static readonly BooleanValue DefaultInstance = new BooleanValue();
    /// <summary>
    /// A boolean equals true
    /// </summary>
    private const string TrueString = "true";
    /// <summary>
    /// A boolean equals false
    /// </summary>
    private const string FalseString = "false";

    /// <summary>
    /// C-tor
    /// </summary>
    [System.Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public BooleanValue()
    {
    }

    /// <summary>
    /// C-tor
    /// </summary>
    public BooleanValue(bool initial)
      : base(initial)
    {
    }

    /// <summary>
    /// Serializes a value-type object into an xml-element.
    /// </summary>
    /// <param name="e">xml-element the data of the instance will be serialized into</param>
    public override void Serialize(XmlElement e)
    {
      // Written as lowercase "true" or "false", the only two forms Deserialize accepts.
      if (Value)
        e.InnerText = TrueString;
      else
        e.InnerText = FalseString;
    }

    /// <summary>
    /// Deserializes a xml-element into a value-type object.
    /// </summary>
    /// <param name="e"> xml-element which stores data of an instance of this class </param>
    /// <returns> deserialized instance </returns>
    public override object Deserialize(XmlElement e)
    {
      // The comparison is case-sensitive and exact, so "True" or " true" fails the contract below.
      if (e.InnerText == TrueString)
        return new BooleanValue(true);
      else if (e.InnerText == FalseString)
        return new BooleanValue(false);

      DbC.Fail(this, "Cannot deserialize entry: " + e.InnerText);
      // Reached only if DbC.Fail returns without throwing; callers then get null.
      return null;
    }
  }
}
