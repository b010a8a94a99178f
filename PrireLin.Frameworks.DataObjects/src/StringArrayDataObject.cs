/*
 * Data object that holds an array of strings as a StringArrayValue. Its static template is a
 * lazily created singleton whose parent is the base data object template, and it registers a
 * 'Default' attribute holding a new StringArrayDataObject. Value reads and writes the object's
 * variant value, and Default reads and writes that named attribute. Each set wraps the array in a
 * new StringArrayValue.
 */
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    public class StringArrayDataObject : SimpleDataObjectBase
    {
        public override PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
        {
            get { return GetStaticTemplate; }
        }

        private class TemplateDataObject : DataObjectTemplate
        {
            /* *
             * This is a singleton implementation for the template dataobject
             * */
            private static TemplateDataObject _instance = null;
            private TemplateDataObject()
            {
                Parent = PrireLin.Frameworks.DataObjects.Framework.DataObjectBase.GetStaticTemplate;
                Name = "StringArrayDataObjectStaticTemplate";

                AddAttribute("Default", new PrireLin.Frameworks.DataObjects.StringArrayDataObject());
            }
            public static DataObjectTemplate Instance()
            {
                if (_instance == null)
                {
                    _instance = new TemplateDataObject();
                }
                return _instance;
            }
        }

        public static DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return TemplateDataObject.Instance();
            }
        }
        public StringArrayDataObject()
        {
            // Starts from StringArrayValue.DefaultInstance, so the Value getter has a
            // StringArrayValue to cast before the first set.
            _value = StringArrayValue.DefaultInstance;
        }
        public string[] Value
        {
            get
            {
                // The 'as' cast assumes VariantValue is a StringArrayValue; if it holds another
                // type, the cast yields null and reading .Value throws.
                return (VariantValue as StringArrayValue).Value;
            }
            set
            {
                VariantValue = new StringArrayValue(value);
            }
        }
        public string[] Default
        {
            get
            {
                // The getter reads through the indexer, while the setter goes through
                // GetAttributeDataObject to replace that attribute object's variant value.
                return (this["Default"] as StringArrayValue).Value;
            }
            set
            {
                GetAttributeDataObject("Default").VariantValue = new StringArrayValue(value);
            }
        }

    }
}
