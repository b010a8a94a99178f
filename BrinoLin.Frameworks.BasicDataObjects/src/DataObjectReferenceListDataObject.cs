using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Frameworks.BasicDataObjects
{
    public class DataObjectReferenceListDataObject : SimpleBasicDataObjectBase
    {
        /// <summary>
        /// Creates a type instance with an empty array
        /// </summary>
        public DataObjectReferenceListDataObject()
        {
            _value = DataObjectReferenceListValue.DefaultInstance;
            DefaultValue = DataObjectReferenceListValue.DefaultInstance;
        }

        /// <summary>
        /// Creates a type instance with the given initial startup value
        /// </summary>
        public DataObjectReferenceListDataObject(DataObjectReferenceValue[] value)
        {
            _value = new DataObjectReferenceListValue(value);
            DefaultValue = DataObjectReferenceListValue.DefaultInstance;
        }

        /// <summary>
        /// Returns the reference of the item at the given index.
        /// If not found, throws exception.
        /// </summary>
        public DataObjectReferenceValue this[int index]
        {
            get {
                // Index out of range throws from the array access.
                return ((DataObjectReferenceListValue)VariantValue).Value[index];
            }
        }


        /// <summary>
        /// Direct access to the value retrieved from the array stored in the instance.
        /// </summary>
        /// <remarks><para>If fetched via this method, array is already copied</para></remarks>
        public DataObjectReferenceValue[] Value
        {
            get {
                return ((DataObjectReferenceListValue)VariantValue).Value;
            }
            set {
                // Replacing the array goes through VariantValue, so observers are notified even
                // when the contents are equal.
                VariantValue = new DataObjectReferenceListValue(value);
            }
        }

        /// <summary>
        /// Returns the number of references in the list
        /// </summary>
        public int Length
        {
            get {
                return ((DataObjectReferenceListValue)VariantValue).Length;
            }
        }

        public DataObjectReferenceValue[] Default
        {
            get {
                return ((DataObjectReferenceListValue)DefaultValue).Value;
            }
            set {
                DefaultValue = new DataObjectReferenceListValue(value);
            }
        }
    }

}
