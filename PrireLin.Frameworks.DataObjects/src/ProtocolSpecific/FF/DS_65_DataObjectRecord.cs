/*
 * Record pairing the base's status byte with a double value that travels to the device as a 4-byte
 * float, converted by the FloatToDouble device filter.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{ 
    public class DS_65_DataObjectRecord : ValueStatusRecordBase
    {
        [ConstantDeviceFilter(typeof(FloatToDouble))]
        [NoConstraints]
        public DoubleDataObject Value;

        protected override byte[] GetOutputValue()
        {
            // Because of the device filter, the device-side value is a FloatValue.
            float fval = (Value.DeviceValue as FloatValue).Value;
            byte[] orig = BitConverter.GetBytes(fval);
            byte[] swapped = new byte[4];
            
            // Reverses BitConverter's host byte order; on a little-endian host 1.0f yields 00 00
            // 80 3F, which is sent as 3F 80 00 00.
            swapped[0] = orig[3];
            swapped[1] = orig[2];
            swapped[2] = orig[1];
            swapped[3] = orig[0];

            return swapped;
        }

        protected override void SetOutputValue(byte[] val)
        {
            // Exactly four bytes are required, in the same reversed order that GetOutputValue
            // produces.
            DbC.Require(this, val.Length == 4, "Given Value shall be 4 bytes long");

            byte[] swapped = new byte[4];
            swapped[0] = val[3];
            swapped[1] = val[2];
            swapped[2] = val[1];
            swapped[3] = val[0];

            float fval = BitConverter.ToSingle(swapped, 0);
            Value.DeviceValue = new FloatValue(fval);
        }
    }
}
