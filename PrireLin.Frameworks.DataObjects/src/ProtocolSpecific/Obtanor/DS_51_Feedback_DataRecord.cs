/*
 * Extends the one-byte feedback record into a three-byte record that adds simulated quality,
 * limits and an enabled flag. The getter packs Quality and Limits into byte 0 through
 * ObtanorTypes. It places the inherited feedback byte at byte 1 and Enabled at byte 2. The setter
 * splits a three-byte array the same way and hands byte 1 to the base record's setter.
 */
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    public class DS_51_Feedback_DataRecord : DVCTBFeedbackValueRecord
    {
        /// <summary>
        /// Quality and Limits take their lists from EValueQuality and EValueLimits and start at 0;
        /// Enabled starts false.
        /// </summary>
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Quality.Help", "cb4db216-c432-4b47-9922-a26145c201c5", "Simulated Quality", "Help for DS_51 record 'Quality' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Quality.Label", "185ead3e-d392-473f-8e9e-dfbf25b72352", "Simulated Quality", "Label of DS_51 record 'Quality' field")]
        [NoConstraints]
        [DynamicEnumerationDefault(0)]
        [DynamicEnumerationEnum(typeof(EValueQuality))]
        public EnumerationDataObject Quality;

        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Limits.Help", "029ef965-4659-49df-a1b2-5d699741fbdf", "Simulated Limits", "Help for DS_51 record 'Limits' field")]
        [DynamicEnumerationEnum(typeof(EValueLimits))]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Limits.Label", "ee914d84-ae54-415e-aa12-1513beed2e7d", "Simulated Limits", "Label of DS_51 record 'Limits' field")]
        [NoConstraints]
        [DynamicEnumerationDefault(0)]
        public EnumerationDataObject Limits;

        [NoConstraints]
        [DynamicBooleanDefault(false)]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Enabled.Label", "2906d6ac-2b28-4141-9c88-691c04150623", "Simulation enabled", "Label of DS_51 record 'Enabled' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Enabled.Help", "70f83735-6d73-45da-bc64-f05551448450", "Simulation enabled", "Help for DS_51 record 'Enabled' field")]
        public BooleanDataObject Enabled;

        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                byte[] ret = new byte[3];
                // Both values share one byte, so ByteFromQualityLimits here and the
                // ByteToValueQuality and ByteToValueLimits calls in the setter must agree on the
                // bit layout.
                ret[0] = ObtanorTypes.ByteFromQualityLimits((Quality.DeviceValue as BrinoLin.BasicDataTypes.I32Value).Value, (Limits.DeviceValue as BrinoLin.BasicDataTypes.I32Value).Value);
                // Reuses the base record's getter, so the position and sensor flag bits land in
                // this byte unchanged.
                ret[1] = (base.RecordDeviceValue as U8Value).Value;
                ret[2] = (Enabled.DeviceValue as BooleanValue).Value ? (byte)1 : (byte)0;
                return new ByteArrayValue(ret, false);
            }
            set
            {
                byte[] dta = (value as ByteArrayValue).Value;
                // Any other length fails the check before any field is changed.
                DbC.Ensure(this, dta.Length == 3, "DS-51 shall have a size of 3 bytes.");

                Quality.DeviceValue = new I32Value((int)ObtanorTypes.ByteToValueQuality(dta[0]));
                Limits.DeviceValue = new I32Value((int)ObtanorTypes.ByteToValueLimits(dta[0]));
                base.RecordDeviceValue = new U8Value(dta[1]);
                // Any non-zero byte reads as enabled, while the getter writes only 1 or 0; for
                // example, a third byte of 2 sets Enabled true and is read back as 1.
                Enabled.DeviceValue = new BooleanValue(dta[2] != 0);
            }
        }
    }
}
