/*
 * Holds a signed 8-bit integer as a data object, keeping it as an I8Value in the inherited variant
 * slot. All instances share one template, built on first use, whose attributes Min, Max, AbsMin,
 * AbsMax and Default are themselves I8DataObjects. The typed properties read these attributes
 * through the indexer and write them through their attribute data objects.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{

  #region I8DataObject

  public class I8DataObject : Integer
  {
    public I8DataObject() { _value = I8Value.DefaultInstance; }

    /// <summary>
    /// Lets the template create attribute objects that start with fixed values.
    /// </summary>
    public I8DataObject(SByte value) { _value = new I8Value(value); }

    #region Properties

    public static DataObjectTemplate GetStaticTemplate
    {
      get { return I8StaticTemplate.Instance(); }
    }
    public override DataObjectTemplate StaticTemplate
    {
      get { return GetStaticTemplate; }
    }
    /// <summary>
    /// Each read casts VariantValue to I8Value, and each write replaces it with a new I8Value.
    /// </summary>
    public SByte Value
    {
      get { return (VariantValue as I8Value).Value; }
      set { VariantValue = new I8Value(value); }
    }

    /// <summary>
    /// Changes the Min attribute data object, not this object's value; Max, AbsMin, AbsMax and
    /// Default below work the same way.
    /// </summary>
    public SByte Min
    {
      get { return (this["Min"] as I8Value).Value; }
      set { GetAttributeDataObject("Min").VariantValue = new I8Value(value); }
    }
    public SByte Max
    {
      get { return (this["Max"] as I8Value).Value; }
      set { GetAttributeDataObject("Max").VariantValue = new I8Value(value); }
    }
    public SByte AbsMin
    {
      get { return (this["AbsMin"] as I8Value).Value; }
      set { GetAttributeDataObject("AbsMin").VariantValue = new I8Value(value); }
    }

    public SByte AbsMax
    {
      get { return (this["AbsMax"] as I8Value).Value; }
      set { GetAttributeDataObject("AbsMax").VariantValue = new I8Value(value); }
    }

    public SByte Default
    {
      get { return (this["Default"] as I8Value).Value; }
      set { GetAttributeDataObject("Default").VariantValue = new I8Value(value); }
    }

    #endregion

    #region Attribute Declaration
    private class I8StaticTemplate : DataObjectTemplate
    {
      private static I8StaticTemplate _instance;

      /// <summary>
      /// Attribute defaults span the full SByte range: Min and AbsMin start at -128, Max and AbsMax
      /// at 127, and Default at 0. The parent template is Numeric's.
      /// </summary>
      private I8StaticTemplate()
      {
        Parent = Numeric.GetStaticTemplate;
        Name = "I8DataObjectStaticTemplate";

        // Attribute Min
        AddAttribute("Min", new I8DataObject(SByte.MinValue));
        // Attribute Max
        AddAttribute("Max", new I8DataObject(SByte.MaxValue));
        // Attribute AbsMin
        AddAttribute("AbsMin", new I8DataObject(SByte.MinValue));
        // Attribute AbsMax
        AddAttribute("AbsMax", new I8DataObject(SByte.MaxValue));
        // Attribute Default
        AddAttribute("Default", new I8DataObject(0));
      }

      public static DataObjectTemplate Instance()
      {
        if (_instance == null)
          _instance = new I8StaticTemplate();
        return _instance;
      }
    }

    #endregion
  }

  #endregion
}
