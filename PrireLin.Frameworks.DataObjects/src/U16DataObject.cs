/*
 * Wraps an unsigned 16-bit integer in a data object whose range limits and default are attributes
 * on one shared static template. Each instance keeps its current U16Value in _value. Min, Max,
 * AbsMin, AbsMax and Default are read through the indexer. They are written by replacing the named
 * attribute data object's VariantValue with a new U16Value. Instance builds the template on first
 * use and returns it for every later call.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  public class U16DataObject : Integer
  {
    public U16DataObject()
    {
      _value = U16Value.DefaultInstance;
    }

    public U16DataObject(ushort value)
    {
      _value = new U16Value(value);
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
    public ushort Value
    {
      get
      {
        // Returns the raw ushort. If VariantValue is not a U16Value, the as cast gives null and
        // .Value throws NullReferenceException.
        return (VariantValue as U16Value).Value;
      }
      set
      {
        VariantValue = new U16Value(value);
      }
    }

    /// <summary>
    /// Gets or sets the Min.
    /// </summary>
    public ushort Min
    {
      get
      {
        return (this["Min"] as U16Value).Value;
      }
      set
      {
        // The ushort parameter already limits input to 0..65535, and this setter itself does no
        // comparison against Max or AbsMax.
        this.GetAttributeDataObject("Min").VariantValue = new U16Value(value);
      }
    }

    /// <summary>
    /// Gets or sets the Max.
    /// </summary>
    public ushort Max
    {
      get
      {
        return (this["Max"] as U16Value).Value;
      }
      set
      {
        this.GetAttributeDataObject("Max").VariantValue = new U16Value(value);
      }
    }

    /// <summary>
    /// Gets or sets the AbsMin.
    /// </summary>
    public ushort AbsMin
    {
      get
      {
        return (this["AbsMin"] as U16Value).Value;
      }
      set
      {
        this.GetAttributeDataObject("AbsMin").VariantValue = new U16Value(value);
      }
    }

    /// <summary>
    /// Gets or sets the AbsMax.
    /// </summary>
    public ushort AbsMax
    {
      get
      {
        return (this["AbsMax"] as U16Value).Value;
      }
      set
      {
        this.GetAttributeDataObject("AbsMax").VariantValue = new U16Value(value);
      }
    }

    /// <summary>
    /// Gets or sets the Default.
    /// </summary>
    public ushort Default
    {
      get
      {
        return (this["Default"] as U16Value).Value;
      }
      set
      {
        this.GetAttributeDataObject("Default").VariantValue = new U16Value(value);
      }
    }

    private class StaticTemplateImpl : DataObjectTemplate
    {
      static StaticTemplateImpl _instance = null;

      StaticTemplateImpl() : base()
      {
        Parent = Numeric.GetStaticTemplate;
        Name = "U16DataObjectStaticTemplate";
        // The limits cover the whole ushort range, 0 to 65535 (ushort.MaxValue), so by default no
        // value the type can hold falls outside them; the int literals are constants that fit and
        // convert implicitly to ushort.
        AddAttribute("Min", new U16DataObject(0));
        AddAttribute("Max", new U16DataObject(65535));
        AddAttribute("AbsMin", new U16DataObject(0));
        AddAttribute("AbsMax", new U16DataObject(65535));
        AddAttribute("Default", new U16DataObject(0));
      }

      public static DataObjectTemplate Instance()
      {
        // Creates the template only on the first call; every later call, from any U16DataObject,
        // returns this same object.
        if (_instance == null) _instance = new StaticTemplateImpl();
        return _instance;
      }
    }
  }
}
