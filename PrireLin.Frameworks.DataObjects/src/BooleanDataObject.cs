/*
 * Wraps a single boolean in a data object and describes it through one shared static template.
 * Each instance keeps its current value as a BooleanValue in _value. StaticTemplate and
 * GetStaticTemplate return the same template, which is built lazily and declares Default,
 * TrueString, FalseString, TrueImage and FalseImage. The typed properties read these attributes
 * through the indexer. They write them by giving the attribute's data object a fresh value object.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  public class BooleanDataObject : SimpleDataObjectBase
  {
    public BooleanDataObject()
    {
      _value = BooleanValue.DefaultInstance;
    }

    public BooleanDataObject(bool value)
    {
      _value = new BooleanValue(value);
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
    private class StaticTemplateImpl : DataObjectTemplate
    {
      static StaticTemplateImpl _instance = null;
      StaticTemplateImpl()
        : base()
      {
        Parent = DataObjectBase.GetStaticTemplate;
        Name = "BooleanDataObjectStaticTemplate";
        // The Default attribute is itself a BooleanDataObject made with the parameterless
        // constructor, so it starts out holding BooleanValue.DefaultInstance.
        AddAttribute("Default", new BooleanDataObject());
        AddAttribute("TrueString", new LocalizedStringDataObject("PrireLin.DataObjects.Strings", "TRUESTRING", "e154d875-25f9-4c0c-902a-7119df24e5d0", "Enabled", "String to show when a value is TRUE"));
        AddAttribute("FalseString", new LocalizedStringDataObject("PrireLin.DataObjects.Strings", "FALSESTRING", "aacb29ee-5304-425f-b79b-acf613f165ee", "Disabled", "String to show when a value is FALSE"));
        AddAttribute("TrueImage", new LocalizedImageDataObject());
        AddAttribute("FalseImage", new LocalizedImageDataObject());
      }

      public static DataObjectTemplate Instance()
      {
        // Builds the template on the first call and hands back that same object on every later
        // call, so all BooleanDataObjects share one attribute set.
        if (_instance == null) _instance = new StaticTemplateImpl();
        return _instance;
      }
    }

    /// <summary>
    /// Gets or sets the Value.
    /// </summary>
    public bool Value
    {
      get
      {
        // The cast uses as, so when VariantValue holds anything other than a BooleanValue the
        // result is null and reading .Value throws NullReferenceException.
        return (VariantValue as BooleanValue).Value;
      }
      set
      {
        VariantValue = new BooleanValue(value);
      }
    }

    /// <summary>
    /// Gets or sets the Default.
    /// </summary>
    public bool Default
    {
      get
      {
        return (this["Default"] as BooleanValue).Value;
      }
      set
      {
        // Replaces the attribute's value with a new BooleanValue instead of changing the old one;
        // the getter reads the same attribute back through the indexer.
        this.GetAttributeDataObject("Default").VariantValue = new BooleanValue(value);
      }
    }

    /// <summary>
    /// Gets or sets the TrueImage.
    /// </summary>
    public LocalizedImage TrueImage
    {
      get
      {
        return (this["TrueImage"] as LocalizedImageValue).Value;
      }
      set
      {
        this.GetAttributeDataObject("TrueImage").VariantValue = new LocalizedImageValue(value);
      }
    }

    /// <summary>
    /// Gets or sets the FalseImage.
    /// </summary>
    public LocalizedImage FalseImage
    {
      get
      {
        return (this["FalseImage"] as LocalizedImageValue).Value;
      }
      set
      {
        this.GetAttributeDataObject("FalseImage").VariantValue = new LocalizedImageValue(value);
      }
    }

  }
}
