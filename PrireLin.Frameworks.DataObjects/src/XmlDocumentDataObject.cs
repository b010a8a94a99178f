using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using System.Xml;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// DataObject for XML documents.
    /// </summary>
    public class XmlDocumentDataObject : SimpleDataObjectBase
    {
        /// <summary>
        /// Constructor without parameter creates %DataObject with default value.
        /// The value will be an empty XML document (XmlDocument.OuterXml=="").
        /// Default attribute value is not set and the %DataObject is NOT Writable.
        /// </summary>
        public XmlDocumentDataObject()
        {
            // The shared default instance is stored, and per the class summary it is an empty
            // document with OuterXml "". Writers must replace it, never edit it.
            _value = XmlDocumentValue.DefaultInstance;
        }

        /// <summary>
        /// Static template for type.
        /// </summary>
        public override PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
        {
            get
            {
                return GetStaticTemplate;
            }
        }

        /// <summary>
        /// Static template for type.
        /// </summary>
        public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return StaticTemplateClass.Instance();
            }
        }

        private class StaticTemplateClass : PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate
        {
            private static StaticTemplateClass _instance;

            private StaticTemplateClass()
            {
                Parent = PrireLin.Frameworks.DataObjects.Framework.DataObjectBase.GetStaticTemplate;
                Name = "XmlDocumentDataObjectStaticTemplate";
                // The Default attribute is itself an XmlDocumentDataObject with an empty document.
                // So resetting to default yields an empty document unless it is reconfigured.
                AddAttribute("Default", new XmlDocumentDataObject());
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                if (_instance == null)
                    _instance = new StaticTemplateClass();
                return _instance;
            }
        }



        /// <summary>
        /// Get or set the value of the XML document.
        /// </summary>
        public XmlDocument Value
        {
            get
            {
                // This returns the XmlDocument held inside the value. Changing that document
                // directly bypasses the setter, so no observers fire and no change flags are set.
                return (VariantValue as XmlDocumentValue).Value;
            }
            set
            {
                VariantValue = new XmlDocumentValue(value);
            }
        }


        /// <summary>
        /// Get or set the value of the XML document as string.
        /// </summary>
        public string StringValue
        {
            get
            {
                return (VariantValue as XmlDocumentValue).StringValue;
            }
            set
            {
                // The string goes through the value constructor. Any parse failure surfaces from
                // that constructor, before the data object is touched.
                VariantValue = new XmlDocumentValue(value);
            }
        }


        /// <summary>
        /// Default value of this XmlDocumentDataObject.
        /// </summary>
        public XmlDocument Default
        {
            get
            {
                return (this["Default"] as XmlDocumentValue).Value;
            }
            set
            {
                GetAttributeDataObject("Default").VariantValue = new XmlDocumentValue(value);
            }
        }
    }
}
