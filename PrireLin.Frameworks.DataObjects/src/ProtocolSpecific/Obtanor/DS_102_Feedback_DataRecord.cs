/*
 * A device record that packs a one-byte base value, together with the Quality and Limits
 * enumerations, into two bytes. The getter builds byte 0 from the base record's U8 value and byte
 * 1 from ObtanorTypes.ByteFromQualityLimits. The setter splits a two-byte array the same way,
 * writing byte 0 back to the base and decoding byte 1 into both enumerations. The getter expects
 * the device values of Quality and Limits to be I32Value, and the base value to be U8Value.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    public class DS_102_Feedback_DataRecord : DVCTBFeedbackValueRecord
    {
        /// <summary>
        /// An enumeration over EValueQuality with default entry 0; it is packed into byte 1
        /// together with Limits.
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_102.Quality.Label", "2adbd941-b2b9-4ca7-9474-6785a82485c7", "Quality", "Label of DS_102 record 'Quality' field")]
        [DynamicEnumerationEnum(typeof(EValueQuality))]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_102.Quality.Help", "a2a8bddc-3dd6-41eb-b714-3579c32086f3", "Quality", "Help for DS_102 record 'Quality' field")]
        [NoConstraints]
        [DynamicEnumerationDefault(0)]
        public EnumerationDataObject Quality;

        /// <summary>
        /// An enumeration over EValueLimits with default entry 0; it shares byte 1 with Quality.
        /// </summary>
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_102.Limits.Help", "4e3ab785-6901-49c2-9e31-790cb55b2b0f", "Limits", "Help for DS_102 record 'Limits' field")]
        [NoConstraints]
        [DynamicEnumerationDefault(0)]
        [DynamicEnumerationEnum(typeof(EValueLimits))]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_102.Limits.Label", "a978eaad-f6ba-4e61-adbd-f2c0e184f407", "Limits", "Label of DS_102 record 'Limits' field")]
        public EnumerationDataObject Limits;

        public override BrinoLin.BasicDataTypes.CoDIAValue RecordDeviceValue
        {
            get 
            {
                // A new array is built on each read; for example, a base value of 0x2A yields byte
                // 0 = 0x2A.
                byte[] bytes = new byte[2]; 
                bytes[0] = ((U8Value)base.RecordDeviceValue).Value;
                bytes[1] = ObtanorTypes.ByteFromQualityLimits(
                    ((I32Value)Quality.DeviceValue).Value,
                    ((I32Value)Limits.DeviceValue).Value);
                return new ByteArrayValue(bytes, false); 
            }
            set
            {
                // A value that is not a ByteArrayValue throws InvalidCastException here, before
                // the length check runs.
                byte[] bytes = ((ByteArrayValue)value).Value;
                DbC.Ensure(this, bytes.Length == 2, "Value shall have a size of 2 bytes.");
                base.RecordDeviceValue = new U8Value(bytes[0]);
                // Quality and limits both come from byte 1, decoded separately by ObtanorTypes.
                Quality.DeviceValue = new I32Value((int)ObtanorTypes.ByteToValueQuality(bytes[1]));
                Limits.DeviceValue = new I32Value((int)ObtanorTypes.ByteToValueLimits(bytes[1]));
            }
        }

    }
}
