using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// DataObject which contains a value of type LocalizedStringValue 
    /// Additional information about the general parameters of this DataObject
    /// and in particular about the restricted variant types can be found in [ref1]
    /// </summary>
    public class LocalizedStringDataObject : SimpleDataObjectBase
    {
        /// <summary>
        /// creates a new instance of a LocalizedStringDataObject
        /// </summary>
        public LocalizedStringDataObject()
        {
            // Starts from LocalizedStringValue.Empty, so Id, DefaultText and the other
            // pass-through getters have a value to read before anything is assigned.
            _value = LocalizedStringValue.Empty;
        }

        /// <summary>
        /// creates a new instance of a LocalizedStringDataObject
        /// </summary>
        /// <param name="value">the value object of this data object</param>
        public LocalizedStringDataObject(LocalizedStringValue value)
        {
            // The value is stored as given; a null here makes Id, ResourceNamespace, Uuid,
            // DefaultText and StringArgs throw when read.
            _value = value;
        }

        /// <summary>
        /// creates a new instance of a LocalizedStringDataObject
        /// </summary>
        /// <param name="ns">Namespace</param>
        /// <param name="id">Id</param>
        /// <param name="uuid">Uuid</param>
        /// <param name="defaultText">DefaultText</param>
        /// <param name="metaInfo">MetaInfo</param>
        /// <param name="stringArgs">StringArgs</param>
        public LocalizedStringDataObject(String ns, String id, String uuid, String defaultText, String metaInfo, params object[] stringArgs) : this(new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo, stringArgs))
        {
        }

        /// <summary>
        /// Gets the StaticTemplate as a DataObjectTemplate
        /// </summary>
        /// <value>The StaticTemplate</value>
        public override DataObjectTemplate StaticTemplate { get { return GetStaticTemplate; } }

        /// <summary>
        /// gets the DataObject's template which represents the complete static data including all static attributes
        /// </summary>
        /// <value>The DataObject's template</value>
        public static new DataObjectTemplate GetStaticTemplate { get { return LocalizedStringDataObjectStaticTemplate.Instance(); } }

        /// <summary>
        /// Gets or sets the Default Attribute
        /// </summary>
        /// <value>The default</value>
        public LocalizedStringValue Default
        {
            // Gives null instead of throwing when the Default attribute holds some other value
            // type.
            get { return this["Default"] as LocalizedStringValue; }
            set { GetAttributeDataObject("Default").VariantValue = value; }
        }

        /// <summary>
        /// Gets or sets the Variant value of this DataObject
        /// </summary>
        /// <value>The Variant value</value>
        public LocalizedStringValue Value
        {
            // The "as" cast gives null for a non-LocalizedStringValue, and every pass-through
            // getter below then throws NullReferenceException.
            get { return VariantValue as LocalizedStringValue; }
            set { VariantValue = value; }
        }

        /// <summary>
        /// Gets the Id of the Value
        /// </summary>
        /// <value>The Id of the Value</value>
        public string Id
        {
            // No null guard: reads through Value, so it needs a LocalizedStringValue to be
            // present.
            get { return Value.Id; }
        }

        /// <summary>
        /// Gets the ResourceNamespace of the Value
        /// </summary>
        /// <value>The ResourceNamespace of the Value</value>
        public string ResourceNamespace
        {
            get { return Value.ResourceNamespace; }
        }

        /// <summary>
        /// Gets the Uuid of the Value
        /// </summary>
        /// <value>The Uuid of the Value</value>
        public string Uuid
        {
            get { return Value.Uuid; }
        }

        /// <summary>
        /// Gets the DefaultText of the Value
        /// </summary>
        /// <value>The DefaultText of the Value</value>
        public string DefaultText
        {
            get { return Value.DefaultText; }
        }

        /// <summary>
        /// Gets the StringArgs of the Value
        /// </summary>
        /// <value>The StringArgs of the Value</value>
        public Object[] StringArgs
        {
            get { return Value.StringArgs; }
        }
        /// <summary>
        /// Template class for LocalizedStringDataObject
        /// </summary>
        private class LocalizedStringDataObjectStaticTemplate : DataObjectTemplate
        {
            /// <summary>
            /// Ctor
            /// </summary>
            private LocalizedStringDataObjectStaticTemplate()
            {
                // Parent
                Parent = DataObjectBase.GetStaticTemplate;
                Name = "LocalizedStringDataObjectStaticTemplate";
                // The template's Default is a fresh object whose value is
                // LocalizedStringValue.Empty.
                AddAttribute("Default", new LocalizedStringDataObject());
            }
            // singleton instance
            private static LocalizedStringDataObjectStaticTemplate _instance;

            /// <summary>
            /// Method to access a single instance of LocalizedStringDataObjectStaticTemplate
            /// </summary>
            /// <returns>the instance of LocalizedStringDataObjectStaticTemplate</returns>
            public static DataObjectTemplate Instance()
            {
                // Lazy singleton with no lock; two threads arriving together can each build an
                // instance, and the last one written wins.
                if (_instance == null)
                    _instance = new LocalizedStringDataObjectStaticTemplate();
                return _instance;
            }
        }
    }
}
