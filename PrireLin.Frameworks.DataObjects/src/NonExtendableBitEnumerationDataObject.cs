using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Infrastructure.Helper;


namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// DataObject class which has a list of possible bit enumeration values (bit enumeration list)
    /// and which can only contain values out of this list.
    /// </summary>
    /// <remarks>
    /// The bit enumeration list cannot be changed at runtime!
    /// </remarks>
    public class NonExtendableBitEnumerationDataObject: BitEnumerationDataObjectBase
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public NonExtendableBitEnumerationDataObject()
            : base()
        {
        }

        /// <summary>
        /// Constructor with initial value. This value will also be set as default attribute value. Default attribute value is NOT Writable.
        /// </summary>
        /// <param name="value">The initial value of the bit enumeration</param>
        public NonExtendableBitEnumerationDataObject(UInt32 value)
            : base(value)
        {
        }

        /// <summary>
        /// Every write path checks against the allowed bits before storing, including reset to
        /// default and dependency writes.
        /// </summary>
        protected internal override void SetVariantValue(CoDIAValue value, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags flagsToSet, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags flagsToReset)
        {
            // An empty entry list would make every value fail the bit check below, so this is
            // reported as a configuration error first.
            DbC.Assert(this, EnumEntries.Length != 0, "Consistency problem: BitEnum does not have any allowed value (No entries in EnumEntry list)");

            // Each set bit of the value must be one of the known entries. For example, with
            // entries 0x1 and 0x4, the value 0x5 passes and 0x2 fails.
            if (EnumEntries.ContainsAllBits(value as U32Value) == false)
                DbC.Fail(this, "This bit enumeration value is unknown to this bit enumeration data object (did you want to use BitEnumerationDataObject instead?)");
            
            base.SetVariantValue(value, flagsToSet, flagsToReset);
        }
    }
}
