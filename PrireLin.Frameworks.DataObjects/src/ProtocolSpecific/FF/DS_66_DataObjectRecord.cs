/*
 * Record pairing the base's status byte with a single unsigned byte value, so its device form is
 * two bytes: the status, then the value.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{ 
    public class DS_66_DataObjectRecord : ValueStatusRecordBase
    {
        [NoConstraints]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "DS_66_DataObject.Value", "c6e3e6f3-118a-443c-9964-ce523b615081", "Value", "Label for the Value of a FF DS_66 DataObject")]
        public U8DataObject Value;

        protected override byte[] GetOutputValue()
        {
            byte[] val = new byte[1];
            // No device filter is declared on the field, and the device-side value is read as a
            // U8Value.
            val[0] = (Value.DeviceValue as U8Value).Value;
            return val;
        }
        protected override void SetOutputValue(byte[] val)
        {
            // Only the single value byte is accepted here, that is, the record bytes that follow
            // the status.
            DbC.Require(this, val.Length == 1, "Given Value shall be 1 byte long");
            Value.DeviceValue = new U8Value(val[0]);
        }
    }
}
