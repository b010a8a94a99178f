/*
 * Maps one feedback byte to seven fields and back. Bits 0 and 1 hold Position. Bits 2 to 4 hold
 * the state, short circuit and lead break flags of sensor 1, and bits 5 to 7 hold the same three
 * flags of sensor 2. RecordDeviceValue builds the byte from the fields' device values and splits
 * an incoming U8Value into them. DS_51_Feedback_DataRecord reuses this byte as its middle byte.
 */
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    public class DVCTBFeedbackValueRecord :
        SimpleRecordDataObjectBase
    {
        /// <summary>
        /// Position's enumeration list is a constant taken from EFeedbackPosition; only values 0 to
        /// 3 fit its two bits.
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "FeedbackValue.Position.Label", "8c18fc5d-d2f3-4166-b485-c0517812eeb4", "Position", "Label of FeedbackValue record field")]
        [ConstantEnumerationEnum(typeof(EFeedbackPosition))]
        [NoConstraints]
        public NonExtendableEnumerationDataObject Position;
        [NoConstraints]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "FeedbackValue.Sensor1State.Label", "d75251a4-976d-4942-9203-f12e52ef4c15", "Sensor 1 state", "Label of FeedbackValue record field")]
        public BooleanDataObject Sensor1State;
        [NoConstraints]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "FeedbackValue.Sensor1ShortCircuit.Label", "2567b8a3-ba3f-431a-b629-c09b16d7d01e", "Sensor 1 short circuit", "Label of FeedbackValue record field")]
        public BooleanDataObject Sensor1ShortCircuit;
        [NoConstraints]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "FeedbackValue.Sensor1LeadBreak.Label", "82bbfb42-612d-4a50-bd42-372b2156d561", "Sensor 1 lead break", "Label of FeedbackValue record field")]
        public BooleanDataObject Sensor1LeadBreak;
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "FeedbackValue.Sensor2State.Label", "ec57fde5-bdfc-4cb8-8366-6d580a5d9994", "Sensor 2 state", "Label of FeedbackValue record field")]
        [NoConstraints]
        public BooleanDataObject Sensor2State;
        [NoConstraints]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "FeedbackValue.Sensor2ShortCircuit.Label", "6caec802-e815-4664-b8c5-0419fc589d8c", "Sensor 2 short circuit", "Label of FeedbackValue record field")]
        public BooleanDataObject Sensor2ShortCircuit;
        [NoConstraints]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "FeedbackValue.Sensor2LeadBreak.Label", "b2dea178-66b1-4f75-980e-5ae12b1caaab", "Sensor 2 lead break", "Label of FeedbackValue record field")]
        public BooleanDataObject Sensor2LeadBreak;

        /// <summary>
        /// Overrides the base record's device value so the whole record reads and writes as a
        /// single U8Value.
        /// </summary>
        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                // Position is cast and ORed in without masking, so it must lie in 0 to 3 or it
                // would also set sensor flag bits. For example, Position 2 with Sensor1State and
                // Sensor2LeadBreak set yields 2 | 4 | 128 = 134.
                byte ret = (byte)((Position.DeviceValue as I32Value).Value);
                if ((Sensor1State.DeviceValue as BooleanValue).Value) ret |= 4;
                if ((Sensor1ShortCircuit.DeviceValue as BooleanValue).Value) ret |= 8;
                if ((Sensor1LeadBreak.DeviceValue as BooleanValue).Value) ret |= 16;
                if ((Sensor2State.DeviceValue as BooleanValue).Value) ret |= 32;
                if ((Sensor2ShortCircuit.DeviceValue as BooleanValue).Value) ret |= 64;
                if ((Sensor2LeadBreak.DeviceValue as BooleanValue).Value) ret |= 128;
                return new U8Value(ret);
            }
            set
            {
                byte tmp = (value as U8Value).Value;
                // Each field is masked out on its own; for example, 37 (32 + 4 + 1) gives Position
                // 1, Sensor1State and Sensor2State true, and the other flags false.
                Position.DeviceValue = new I32Value(tmp & 3);
                Sensor1State.DeviceValue = new BooleanValue((tmp & 4) != 0);
                Sensor1ShortCircuit.DeviceValue = new BooleanValue((tmp & 8) != 0);
                Sensor1LeadBreak.DeviceValue = new BooleanValue((tmp & 16) != 0);
                Sensor2State.DeviceValue = new BooleanValue((tmp & 32) != 0);
                Sensor2ShortCircuit.DeviceValue = new BooleanValue((tmp & 64) != 0);
                Sensor2LeadBreak.DeviceValue = new BooleanValue((tmp & 128) != 0);
            }
        }
    }
}
