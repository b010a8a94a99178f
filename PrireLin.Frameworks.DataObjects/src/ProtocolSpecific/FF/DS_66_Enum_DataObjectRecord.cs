/*
 * Abstract status-plus-byte record whose value is an enumeration; through the U8ToI32 device
 * filter, the device side stays a one-byte U8Value.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{ 
    public abstract class DS_66_Enum_DataObjectRecord : ValueStatusRecordBase
    {
        [NoConstraints]
        [DynamicAttribute("EnumerationList")]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public EnumerationDataObject Value;

        protected override byte[] GetOutputValue()
        {
            byte[] val = new byte[1];
            // Reads the device-side U8Value, not the enumeration's filtered value.
            val[0] = (Value.DeviceValue as U8Value).Value;
            return val;
        }

        protected override void SetOutputValue(byte[] val)
        {
            DbC.Require(this, val.Length == 1, "Given Value shall be 1 byte long");
            // Exactly one byte is required, and it is stored on the device side of the filter.
            Value.DeviceValue = new U8Value(val[0]);
        }
    }
}
