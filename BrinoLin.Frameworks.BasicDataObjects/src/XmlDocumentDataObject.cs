/*
 * Data object holding XML as an XmlDocumentValue for both current and default. It accepts and
 * returns either an XmlDocument or its string form, and each write stores a new XmlDocumentValue
 * through the VariantValue setter.
 */
using System.Xml;
using PrireLin.DataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  ///<summary>
  /// <see cref="PrireLin.DataTypes.XmlDocumentValue"/> based implementation of <see cref="IBasicDataObject"/>.
  ///</summary>
  public class XmlDocumentDataObject : SimpleBasicDataObjectBase
    {
      /// <summary>
      /// Current and default both start as the shared DefaultInstance; no constructor takes an
      /// initial document.
      /// </summary>
      public
        XmlDocumentDataObject()
      {
        _value = XmlDocumentValue.DefaultInstance;
        DefaultValue = XmlDocumentValue.DefaultInstance;
      }
    
      public XmlDocument Value
      {
        get { return (VariantValue as XmlDocumentValue).Value; }
        set { VariantValue = new XmlDocumentValue( value ); }
      }

      public string StringValue
      {
        get { return (VariantValue as XmlDocumentValue).StringValue; }
        // Uses the XmlDocumentValue constructor that takes a string, so Value and StringValue
        // write the same underlying current value.
        set { VariantValue = new XmlDocumentValue( value ); }
      }
    
      public XmlDocument Default
      {
        get { return (DefaultValue as XmlDocumentValue).Value; }
        set { DefaultValue = new XmlDocumentValue( value ); }
      }
    }
}
