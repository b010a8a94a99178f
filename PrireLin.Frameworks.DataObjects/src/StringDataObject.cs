/*
 * Provides a string-valued simple data object whose metadata is stored as named attribute data
 * objects: default, validation regex, error help, minimum length and maximum length. Those entries
 * are defined once on a lazily built StringTemplate shared by all instances, whose parent is the
 * DataObjectBase static template. The typed properties read and write the entries through the
 * indexer, wrapping and unwrapping the basic value types.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;
using System.Text.RegularExpressions;

namespace PrireLin.Frameworks.DataObjects
{
    public class StringDataObject : SimpleDataObjectBase
    {
        public StringDataObject()
        {
            // New instances start from StringValue.DefaultInstance rather than from a null value.
            _value = StringValue.DefaultInstance;
        }

        #region Istring Implementation

        // Here we define a basic template for the StringDataObject
        public override DataObjectTemplate StaticTemplate
        {
            get { return GetStaticTemplate; }
        }

        public static DataObjectTemplate GetStaticTemplate
        {
            get { return StringTemplate.Instance(); }
        }

        private class StringTemplate : DataObjectTemplate
        {
            /// <summary>
            /// Created on the first Instance() call and then returned by every later call, so all
            /// StringDataObjects share one template.
            /// </summary>
            private static StringTemplate _instance = null;

            private StringTemplate()
            {
                Parent = Framework.DataObjectBase.GetStaticTemplate;
                Name = "StringDataObjectStaticTemplate";

                AddAttribute("Default", new StringDataObject());
                AddAttribute("ValidationRegex", new RegexDataObject());
                AddAttribute("ErrorHelp", new LocalizedStringDataObject("PrireLin.DataObjects.Strings", "StringErrorHelp", "0ecd31d1-adee-4a64-ac97-e0ab16b98dcd", "Entered text is invalid.\r\nValidation expression is: #chars", "Default error help text from DataObjects Framework"));

                AddAttribute("MinLength", new I32DataObject(-1));
                AddAttribute("MaxLength", new I32DataObject(-1));
            }

            public static DataObjectTemplate Instance()
            {
                if (_instance == null)
                {
                    _instance = new StringTemplate();
                }

                return _instance;
            }
        }

        #endregion

        #region IString Implementation

        public string Value
        {
            get
            {
                // The as-cast yields null if the variant holds anything other than a StringValue,
                // and reading .Value then throws. Length and IsEmpty rely on the same assumption.
                return (VariantValue as StringValue).Value;
            }
            set
            {
                VariantValue = new StringValue(value);
            }
        }

        public string Default
        {
            get
            {
                // These accessors look up entries by attribute name through the indexer, so the
                // names must match those added in StringTemplate's constructor.
                return (this["Default"] as StringValue).Value;
            }
            set
            {
                this["Default"] = new StringValue(value);
            }
        }

        public Regex ValidationRegex
        {
            get
            {
                return (this["ValidationRegex"] as RegexValue).Value;
            }
            set
            {
                this["ValidationRegex"] = new RegexValue(value);
            }
        }

        public int MinLength
        {
            get
            {
                return (this["MinLength"] as I32Value).Value;
            }
            set
            {
                this["MinLength"] = new I32Value(value);
            }
        }

        public int MaxLength
        {
            get
            {
                return (this["MaxLength"] as I32Value).Value;
            }
            set
            {
                this["MaxLength"] = new I32Value(value);
            }
        }

        public int Length
        {
            get
            {
                // Throws if Value is null; an empty string gives 0.
                return Value.Length;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return (VariantValue as StringValue).IsEmpty;
            }
        }

        #endregion
    }
}
