/*
 * Holds a bit enumeration list as the value of an attribute data object and refuses to act as a
 * standalone data object. The constructors fill _value from the default list, from a given list,
 * or from a provider's GetList result. Value and Default wrap and unwrap BitEnumerationListValue;
 * Default goes through the "Default" attribute.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    public class BitEnumerationListAttributeDataObject : SimpleDataObjectBase
    {
        public BitEnumerationListAttributeDataObject()
        {
            this._value = BitEnumerationListValue.DefaultInstance;
        }
        public BitEnumerationListAttributeDataObject(IList<BitEnumerationListEntry> value)
        {
            this._value = new BitEnumerationListValue(value);
        }
        public BitEnumerationListAttributeDataObject(IBitEnumerationListProvider provider)
        {
            this._value = new BitEnumerationListValue(provider.GetList());
        }

        public static DataObjectTemplate GetStaticTemplate
        {
            get
            {
                // The object has no template of its own, so asking for one breaks the contract;
                // the return statement exists only because a getter must return a value.
                DbC.Fail(null, "BitEnumerationListAttributeDataObject can only be used as an attribute - it has no template");
                // Expression will never be reached
                return null;
            }
        }

        public override void ConvertToDataObject()
        {
            DbC.Fail(this, "BitEnumerationListAttributeDataObject can only be used as an attribute");
        }

        public IList<BitEnumerationListEntry> Value
        {
            get
            {
                // This is a direct cast, so a VariantValue of another type throws
                // InvalidCastException instead of yielding null.
                return ((BitEnumerationListValue)VariantValue).Value;
            }
            set
            {
                VariantValue = new BitEnumerationListValue(value);
            }
        }
        /// <summary>
        /// Get default value of the enumeration
        /// </summary>
        public IList<BitEnumerationListEntry> Default
        {
            get
            {
                return ((BitEnumerationListValue)this["Default"]).Value;
            }
            set
            {
                // Each set stores a new BitEnumerationListValue built around the given list.
                GetAttributeDataObject("Default").VariantValue = new BitEnumerationListValue(value);
            }
        }

    }
}
