using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Wraps an object array as a data object value.
    /// </summary>
    internal class ObjectArrayDataObject : SimpleDataObjectBase
    {
        /// <summary>
        /// One empty array value is shared by every default-constructed instance, so it must not be
        /// changed in place.
        /// </summary>
        private static readonly ObjectArrayValue _defaultValue = new ObjectArrayValue();

        public ObjectArrayDataObject()
            : base()
        {
            _value = _defaultValue;
        }

        public override DataObjectTemplate StaticTemplate { get { return GetStaticTemplate; } }

        /// <summary>
        /// gets the DataObject's template which represents the complete static data including all static attributes
        /// </summary>
        /// <value>The DataObject's template</value>
        public new static DataObjectTemplate GetStaticTemplate { get { return ObjectArrayDataObjectStaticTemplate.Instance(); } }

        public new object[] Value
        {
            // Returns the stored array itself, so changes to its elements are not seen as a value
            // change.
            get { return (VariantValue as ObjectArrayValue).Value; }
            // A new wrapper on each set; the array itself is stored by reference, not copied.
            set { VariantValue = new ObjectArrayValue(value); }
        }
        /// <summary>
        /// Template class for ObjectArrayDataObject
        /// </summary>
        private class ObjectArrayDataObjectStaticTemplate : DataObjectTemplate
        {
            /// <summary>
            /// Ctor
            /// </summary>
            private ObjectArrayDataObjectStaticTemplate()
            {
                // Parent
                Parent = DataObjectBase.GetStaticTemplate;
                Name = "ObjectArrayDataObjectStaticTemplate";
                // The template's Default is an empty array value.
                AddAttribute("Default", new ObjectArrayDataObject());
            }

            // singleton instance
            private static ObjectArrayDataObjectStaticTemplate _instance;

            /// <summary>
            /// Method to access a single instance of ObjectArrayDataObjectStaticTemplate
            /// </summary>
            /// <returns>the instance of ObjectArrayDataObjectStaticTemplate</returns>
            public static DataObjectTemplate Instance()
            {
                // Lazy singleton with no lock; the first caller builds it.
                if (_instance == null)
                    _instance = new ObjectArrayDataObjectStaticTemplate();
                return _instance;
            }
        }
    }
}
