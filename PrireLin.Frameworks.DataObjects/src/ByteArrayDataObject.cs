/*
 * Wraps a byte array as a data object, keeping the value as a ByteArrayValue in the inherited
 * variant slot. Every instance shares one template, built on first use, that gives it a Default
 * attribute. The typed properties convert between Byte[] and ByteArrayValue on each read and
 * write, so callers never handle the variant type directly.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  #region ByteArrayDataObject

  public class ByteArrayDataObject : SimpleDataObjectBase
  {
    /// <summary>
    /// Starts from the shared ByteArrayValue.DefaultInstance, so the object holds a value before
    /// any write.
    /// </summary>
    public ByteArrayDataObject() { _value = ByteArrayValue.DefaultInstance; }

    public ByteArrayDataObject(Byte[] value) { _value = new ByteArrayValue(value, false); }

    #region SimpleDataObjectBase Members

    public override DataObjectTemplate StaticTemplate
    {
      get { return GetStaticTemplate; }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Every instance returns the same template object, built once by
    /// ByteArrayStaticTemplate.Instance.
    /// </summary>
    public static DataObjectTemplate GetStaticTemplate
    {
      get { return ByteArrayStaticTemplate.Instance(); }
    }

    public Byte[] Value
    {
      get { return (VariantValue as ByteArrayValue).Value; }
      set { VariantValue = new ByteArrayValue(value, false); }
    }

    public Int32 Length
    {
      get { return Value.Length; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The range is taken from the current ByteArrayValue and wrapped in a new ByteArrayValue; this
    /// object's own value is left as it is.
    /// </summary>
    public ByteArrayValue GetRange(Int32 minIndex, Int32 maxIndex)
    {
      return new ByteArrayValue((VariantValue as ByteArrayValue).GetRange(minIndex, maxIndex), false);
    }

    #endregion

    #region Attribute Properties

    /// <summary>
    /// Reads and writes the Default attribute data object, not this object's own value.
    /// </summary>
    public Byte[] Default
    {
      get { return (this["Default"] as ByteArrayValue).Value; }
      set { GetAttributeDataObject("Default").VariantValue = new ByteArrayValue(value, false); }
    }

    #endregion

    #region Attribute Declaration

    private class ByteArrayStaticTemplate : DataObjectTemplate
    {
      private static ByteArrayStaticTemplate _instance;

      private ByteArrayStaticTemplate()
      {
        Parent = DataObjectBase.GetStaticTemplate;
        Name = "ByteArrayDataObjectStaticTemplate";
        // Attribute Default
        AddAttribute("Default", new ByteArrayDataObject());
      }

      /// <summary>
      /// Builds the template on the first call and returns that same instance on every later call.
      /// </summary>
      public static DataObjectTemplate Instance()
      {
        if (_instance == null)
          _instance = new ByteArrayStaticTemplate();
        return _instance;
      }
    }

    #endregion
  }

  #endregion
}
