/*
 * Packs a 32-bit value together with a quality enumeration and a limits enumeration into a
 * five-byte device record, and unpacks it again. This lets the whole record be read and written as
 * one ByteArrayValue.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    using Obtanor = PrireLin.Services.ProtocolSpecific.Obtanor;

    public class DS_U32Status_DataRecord : Frameworks.DataObjects.Framework.SimpleRecordDataObjectBase
    {
        [NoConstraints]
        public U32DataObject Value;

        [NoConstraints]
        [DynamicEnumerationEnum(typeof(Obtanor.EValueQuality))]
        [DynamicEnumerationDefault(0)]
        public EnumerationDataObject Quality;

        [NoConstraints]
        [DynamicEnumerationEnum(typeof(Obtanor.EValueLimits))]
        [DynamicEnumerationDefault(0)]
        public EnumerationDataObject Limits;
        
        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                // Bytes 0 to 3 take the U32 value through SetBytesBE. Byte 4 encodes quality and
                // limits together through ObtanorTypes.
                byte[] ret = new byte[5];
                BitShifter.SetBytesBE((Value.DeviceValue as U32Value).Value, ret, 0);
                ret[4] = Obtanor.ObtanorTypes.ByteFromQualityLimits((Quality.DeviceValue as I32Value).Value, (Limits.DeviceValue as I32Value).Value);
                return new ByteArrayValue(ret, false);
            }
            set
            {
                byte[] val = (value as ByteArrayValue).Value;
                // The contract requires exactly five bytes before any member is written. The
                // status byte in position 4 is then decoded twice, once for quality and once for
                // limits, and the setter writes all three members.
                DbC.Ensure(this, val.Length == 5, "DS-102 shall have a size of 2 bytes.");
                Value.DeviceValue = new U32Value(BitShifter.DWordFromBEArray(val, 0));
                Quality.DeviceValue = new I32Value((int)Obtanor.ObtanorTypes.ByteToValueQuality(val[4]));
                Limits.DeviceValue = new I32Value((int)Obtanor.ObtanorTypes.ByteToValueLimits(val[4]));
            }
        }
    }
}
