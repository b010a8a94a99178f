/*
 * Maps four alarm bit enumerations to and from one 8-byte device record. The getter narrows each
 * field's value to a 16-bit word, runs it through BitShifter.ReverseBits and writes it with
 * GetBytesBE, appending in the order CURRENT, UNACKNOWLEDGED, UNREPORTED, DISABLED. The setter
 * walks the same byte pairs, rebuilds each word with MakeWord, reverses its bits again and stores
 * it as a U32Value device value, so both directions share one layout.
 */
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.FF;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF {

	/// <summary>
	/// All four sub-objects use the EAlarmSum bits; only DISABLED is marked Persistent and
	/// DAWritable, and the other three carry neither attribute.
	/// </summary>
	public class FFAlarmSumRecord : SimpleRecordDataObjectBase {

		#region Sub-DOs Table

            
        
        /// <summary>
        /// Label for FF alerts and alarms: CURRENT
        /// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
									"FFAlarmSumRecord.CURRENT",
                                     "99b9357c-ae9b-4b3d-9cae-05cdfe74b8d9",
									 "Current",
                                     "Label for FFAlarmSumRecord.CURRENT")]
        [NoConstraints()]
        [DynamicBitEnumerationEnum(typeof(EAlarmSum))]
        public BitEnumerationDataObject CURRENT;

        
        /// <summary>
        /// Label for FF alerts and alarms: UNACKNOWLEDGED
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                    "FFAlarmSumRecord.UNACKNOWLEDGED",
                                     "dc529550-d9f2-4131-9a96-5e416c66cccd",
                                     "Unacknowledged",
                                     "Label for FFAlarmSumRecord.UNACKNOWLEDGED")]
        [NoConstraints()]
        [DynamicBitEnumerationEnum(typeof(EAlarmSum))]
        public BitEnumerationDataObject UNACKNOWLEDGED;

        
        /// <summary>
        /// Label for FF alerts and alarms: UNREPORTED
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                    "FFAlarmSumRecord.UNREPORTED",
                                     "ff0d988d-d344-424b-a420-574e8b909dd4",
                                     "Unreported",
                                     "Label for FFAlarmSumRecord.UNREPORTED")]
        [NoConstraints()]
        [DynamicBitEnumerationEnum(typeof(EAlarmSum))]
        public BitEnumerationDataObject UNREPORTED;

        
        /// <summary>
        /// Label for FF alerts and alarms: DISABLED
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                    "FFAlarmSumRecord.DISABLED",
                                     "f764d27f-9626-42de-b22c-855777d7d913",
                                     "Disabled",
                                     "Label for FFAlarmSumRecord.DISABLED")]
        [Persistent]
        [DAWritable]
        [NoConstraints()]
        [DynamicBitEnumerationEnum(typeof(EAlarmSum))]
        public BitEnumerationDataObject DISABLED;

		#endregion
		#region Record Value

        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                // Layout: CURRENT fills bytes 0-1, UNACKNOWLEDGED 2-3, UNREPORTED 4-5 and DISABLED
                // 6-7, the same pairs the setter reads back.
                List<byte> bytes = new List<byte>();
                // The ushort cast narrows each value to 16 bits, matching the two bytes per field
                // that the setter expects.
                bytes.AddRange(BitShifter.GetBytesBE(BitShifter.ReverseBits((ushort)this.CURRENT.Value)));
                bytes.AddRange(BitShifter.GetBytesBE(BitShifter.ReverseBits((ushort)this.UNACKNOWLEDGED.Value)));
                bytes.AddRange(BitShifter.GetBytesBE(BitShifter.ReverseBits((ushort)this.UNREPORTED.Value)));
                bytes.AddRange(BitShifter.GetBytesBE(BitShifter.ReverseBits((ushort)this.DISABLED.Value)));

                return new ByteArrayValue(bytes.ToArray());
            }
            set
            {
                // Anything other than a ByteArrayValue, including null, fails this contract before
                // the cast below.
                DbC.Require(this, value is ByteArrayValue, "Record Value must be from type ByteArrayValue");
                byte[] bytes = (value as ByteArrayValue).Value;
                // Eight bytes are four 16-bit words, one per field, which is exactly what the
                // getter produces; any other length is rejected.
                DbC.Require(this, bytes.Length == 8, "Expected 8 bytes for the FFAlarmSumRecord");

                // MakeWord receives each pair in record order, for example bytes 0 and 1 for
                // CURRENT; the reversed word is widened into a U32Value for the device value.
                this.CURRENT.DeviceValue = new U32Value (BitShifter.ReverseBits(BitShifter.MakeWord(bytes[0], bytes[1])));
                this.UNACKNOWLEDGED.DeviceValue = new U32Value(BitShifter.ReverseBits(BitShifter.MakeWord(bytes[2], bytes[3])));
                this.UNREPORTED.DeviceValue = new U32Value(BitShifter.ReverseBits(BitShifter.MakeWord(bytes[4], bytes[5])));
                this.DISABLED.DeviceValue = new U32Value(BitShifter.ReverseBits(BitShifter.MakeWord(bytes[6], bytes[7])));
            }
        }

        #endregion //	Record Value
    }
}
