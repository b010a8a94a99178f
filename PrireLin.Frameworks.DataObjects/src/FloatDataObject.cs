/*
 * Wraps a single-precision float in a numeric data object whose range and default are attributes
 * on one shared static template. Each instance keeps its current FloatValue in _value. Min, Max,
 * AbsMin, AbsMax and Default are read through the indexer. They are written by assigning a fresh
 * FloatValue to the named attribute's data object. The template is built on the first Instance
 * call and reused for every FloatDataObject after that.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  public class FloatDataObject : Numeric
  {
    public FloatDataObject()
    {
      _value = FloatValue.DefaultInstance;
    }

    public FloatDataObject(float value)
    {
      _value = new FloatValue(value);
    }						
		
    public override DataObjectTemplate StaticTemplate
    {
      get
      {
        return GetStaticTemplate;
      }
    }

    public static DataObjectTemplate GetStaticTemplate
    {
      get
      {
        return StaticTemplateImpl.Instance();
      }
    }
  
    /// <summary>
    /// Gets or sets the Value.
    /// </summary>
    public float Value
    {
      get
      {
        return (VariantValue as FloatValue).Value;
      }
      set
      {
        // Each assignment stores a new FloatValue instead of changing the existing one.
        VariantValue = new FloatValue(value);
      }
    }

    /// <summary>
    /// Gets or sets the Min.
    /// </summary>
    public float Min
    {
      get
      {
        // If the Min attribute holds a value of another type, as yields null and .Value throws
        // NullReferenceException; the other attribute getters behave the same way.
        return (this["Min"] as FloatValue).Value;
      }
      set
      {
        this.GetAttributeDataObject("Min").VariantValue = new FloatValue(value);
      }
    }

    /// <summary>
    /// Gets or sets the Max.
    /// </summary>
    public float Max
    {
      get
      {
        return (this["Max"] as FloatValue).Value;
      }
      set
      {
        this.GetAttributeDataObject("Max").VariantValue = new FloatValue(value);
      }
    }

    /// <summary>
    /// Gets or sets the AbsMin.
    /// </summary>
    public float AbsMin
    {
      get
      {
        return (this["AbsMin"] as FloatValue).Value;
      }
      set
      {
        this.GetAttributeDataObject("AbsMin").VariantValue = new FloatValue(value);
      }
    }

    /// <summary>
    /// Gets or sets the AbsMax.
    /// </summary>
    public float AbsMax
    {
      get
      {
        return (this["AbsMax"] as FloatValue).Value;
      }
      set
      {
        this.GetAttributeDataObject("AbsMax").VariantValue = new FloatValue(value);
      }
    }

    /// <summary>
    /// Gets or sets the Default.
    /// </summary>
    public float Default
    {
      get
      {
        return (this["Default"] as FloatValue).Value;
      }
      set
      {
        this.GetAttributeDataObject("Default").VariantValue = new FloatValue(value);
      }
    }

    private class StaticTemplateImpl : DataObjectTemplate
    {
      static StaticTemplateImpl _instance = null;

      StaticTemplateImpl() : base()
      {
        // The parent template comes from Numeric, which is also this class's base type.
        Parent = Numeric.GetStaticTemplate;
        Name = "FloatDataObjectStaticTemplate";
        // The range attributes start unbounded: Min and AbsMin at negative infinity, Max and
        // AbsMax at positive infinity. Any finite float, such as -1e30f, is therefore greater than
        // Min and less than Max until these are narrowed.
        AddAttribute("Min", new FloatDataObject(float.NegativeInfinity));
        AddAttribute("Max", new FloatDataObject(float.PositiveInfinity));
        AddAttribute("AbsMin", new FloatDataObject(float.NegativeInfinity));
        AddAttribute("AbsMax", new FloatDataObject(float.PositiveInfinity));
        // The integer literal 0 converts implicitly to 0f for the float constructor.
        AddAttribute("Default", new FloatDataObject(0));
      }

      public static DataObjectTemplate Instance()
      {
        if (_instance == null) _instance = new StaticTemplateImpl();
        return _instance;
      }
    }
  }
}
