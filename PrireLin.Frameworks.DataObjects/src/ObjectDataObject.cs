using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Wraps an arbitrary CLR object as a data object value.
    /// </summary>
    internal class ObjectDataObject : SimpleDataObjectBase
    {
        /// <summary>
        /// One empty ObjectValue is shared by every default-constructed instance, so it must not be
        /// changed in place.
        /// </summary>
        private static readonly ObjectValue _defaultValue = new ObjectValue();

        public ObjectDataObject()
            : base()
        {
            _value = _defaultValue;
        }

        public ObjectDataObject(object value)
            : base()
        {
            // Wraps the given object, null included, in a new ObjectValue.
            _value = new ObjectValue(value);
        }

        public override DataObjectTemplate StaticTemplate { get { return GetStaticTemplate; } }

        /// <summary>
        /// gets the DataObject's template which represents the complete static data including all static attributes
        /// </summary>
        /// <value>The DataObject's template</value>
        public new static DataObjectTemplate GetStaticTemplate { get { return ObjectDataObjectStaticTemplate.Instance(); } }

        public new object Value
        {
            // Throws NullReferenceException if the variant value is not an ObjectValue.
            get { return (VariantValue as ObjectValue).Value; }
            // Each set wraps the value in a new ObjectValue and never changes the shared default.
            set { VariantValue = new ObjectValue(value); }
        }

        /// <summary>
        /// Template class for ObjectDataObject
        /// </summary>
        private class ObjectDataObjectStaticTemplate : DataObjectTemplate
        {
            /// <summary>
            /// Ctor
            /// </summary>
            private ObjectDataObjectStaticTemplate()
            {
                // Parent
                Parent = DataObjectBase.GetStaticTemplate;
                Name = "ObjectDataObjectStaticTemplate";
                // The template's Default holds the shared empty ObjectValue.
                AddAttribute("Default", new ObjectDataObject());
            }

            // singleton instance
            private static ObjectDataObjectStaticTemplate _instance;

            /// <summary>
            /// Method to access a single instance of ObjectDataObjectStaticTemplate
            /// </summary>
            /// <returns>the instance of ObjectDataObjectStaticTemplate</returns>
            public static DataObjectTemplate Instance()
            {
                // Lazy singleton with no lock; the first caller builds it.
                if (_instance == null)
                    _instance = new ObjectDataObjectStaticTemplate();
                return _instance;
            }
        }
    }
}
