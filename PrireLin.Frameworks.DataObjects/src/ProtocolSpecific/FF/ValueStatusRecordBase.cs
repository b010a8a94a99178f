/*
 * Abstract record whose device value is a byte array made of one status byte followed by value
 * bytes. Derived types encode and decode those value bytes through GetOutputValue and
 * SetOutputValue.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.FF;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{ 
    public abstract class ValueStatusRecordBase : SimpleRecordDataObjectBase
    {
        [DynamicEnumerationEnum(typeof(EOutputParameterStatus))]
        [NoConstraints]
        public NonExtendableEnumerationDataObject Status;

        protected abstract byte[] GetOutputValue();
        protected abstract void SetOutputValue(byte[] val);

        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                byte[] val = GetOutputValue();
                byte[] val_with_status = new byte[val.Length + 1];
                // The status goes first, with its enumeration value cast to a byte; for example,
                // status 0x80 with a one-byte value 5 gives 80 05.
                val_with_status[0] = (byte)Status.Value;
                val.CopyTo(val_with_status, 1);

                return new ByteArrayValue(val_with_status, false);
            }
            set
            {
                // The incoming value must be a ByteArrayValue that holds at least the status byte;
                // the remaining bytes, starting at index 1, are handed to SetOutputValue.
                ByteArrayValue value_with_status = (ByteArrayValue)value;
                Status.DeviceValue = new I32Value(value_with_status[0]);
                SetOutputValue(value_with_status.GetRangeL(1, value_with_status.Length - 1));
            }
        }
    }
}
