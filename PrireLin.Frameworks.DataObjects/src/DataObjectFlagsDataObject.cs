using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using System;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// DataObject which contains a value of type DataObjectFlagsValue 
    /// Additional information about the general parameters of this DataObject
    /// and in particular about the restricted variant types can be found in [ref1]
    /// </summary>
    public class DataObjectFlagsDataObject : SimpleDataObjectBase
    {
        /// <summary>
        /// One value with no flags set is shared as the default for every instance.
        /// </summary>
        private static readonly DataObjectFlagsValue _defaultValue = new DataObjectFlagsValue();

        /// <summary>
        /// creates a new instance of a DataObjectFlagsDataObject
        /// </summary>
        public DataObjectFlagsDataObject()
        {
            _value = _defaultValue;
        }

        /// <summary>
        /// Gets or sets the Variant value of this DataObject
        /// </summary>
        /// <returns>Variant value</returns>
        protected internal override CoDIAValue GetVariantValue()
        {
            // The variant value is this object's own Flags; _value is not read here.
            return Flags as DataObjectFlagsValue;
        }

        /// <summary>
        /// Gets or sets the Variant value of this DataObject
        /// </summary>
        /// <param name="value">The Variant value to set</param>
        /// <param name="flagsToSet">flag to be set</param>
        /// <param name="flagsToReset">flag to be reset</param>
        protected internal override void SetVariantValue(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
        {
            // Replaces Flags directly; flagsToSet and flagsToReset are ignored, and a value that
            // is not a DataObjectFlagsValue stores null.
            Flags = value as DataObjectFlagsValue;
        }

        /// <summary>
        /// gets the Value
        /// </summary>
        /// <value>The Value</value>
        public new PrireLin.DataTypes.IDataObjectFlagsValue Value
        {
            get { return VariantValue as PrireLin.DataTypes.IDataObjectFlagsValue; }
            set
            {
                // An IDataObjectFlagsValue of any other class becomes null here.
                DataObjectFlagsValue valueObject = value as DataObjectFlagsValue;
                VariantValue = valueObject;
            }
        }
    }
}
