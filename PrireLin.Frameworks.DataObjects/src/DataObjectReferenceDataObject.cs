using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Reference data object whose value is a string array read through DataObjectReferenceValue.
    /// </summary>
    internal class DataObjectReferenceDataObject : ReferenceObject
    {
        public DataObjectReferenceDataObject()
            : base()
        {
            // Shares DataObjectReferenceValue.DefaultInstance until a value is assigned.
            _value = DataObjectReferenceValue.DefaultInstance;
        }

        public override DataObjectTemplate StaticTemplate { get { return GetStaticTemplate; } }

        /// <summary>
        /// gets the DataObject's template which represents the complete static data including all static attributes
        /// </summary>
        /// <value>The DataObject's template</value>
        public new static DataObjectTemplate GetStaticTemplate { get { return DataObjectReferenceDataObjectStaticTemplate.Instance(); } }

        public new string[] Value
        {
            // Reads UnclonedVariantValue and returns the array without copying; callers must not
            // change it.
            get { return (UnclonedVariantValue as DataObjectReferenceValue).Value; }
        }
        /// <summary>
        /// Template class for DataObjectReferenceDataObject
        /// </summary>
        private class DataObjectReferenceDataObjectStaticTemplate : DataObjectTemplate
        {
            /// <summary>
            /// Ctor
            /// </summary>
            public DataObjectReferenceDataObjectStaticTemplate()
            {
                // Parent
                Parent = DataObjectBase.GetStaticTemplate;
                Name = "DataObjectReferenceDataObjectStaticTemplate";
                // The Default attribute uses a default-constructed reference object.
                AddAttribute("Default", new DataObjectReferenceDataObject());
            }

            // singleton instance
            private static DataObjectReferenceDataObjectStaticTemplate _instance;

            /// <summary>
            /// Method to access a single instance of DataObjectReferenceDataObjectStaticTemplate
            /// </summary>
            /// <returns>the instance of DataObjectReferenceDataObjectStaticTemplate</returns>
            public static DataObjectTemplate Instance()
            {
                // Lazy singleton with no lock.
                if (_instance == null)
                    _instance = new DataObjectReferenceDataObjectStaticTemplate();
                return _instance;
            }
        }
    }
}
