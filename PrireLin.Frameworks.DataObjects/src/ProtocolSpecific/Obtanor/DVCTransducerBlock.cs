/*
 * Declares the parameters of a transducer block on top of DVCTransducerBlockOffline: measured
 * break and travel times, a self-calibration command and status, and the positioning and feedback
 * records. Each member is configured only through attributes for its localised label and help
 * text, unit, device filter, default, and whether it is marked as a device parameter and as
 * writable. The four time values share the Time unit and the U16ToU32Scaled device filter with the
 * constant 10. Every member except the two records carries NoConstraints.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Services.Units;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    public class DVCTransducerBlock : DVCTransducerBlockOffline
    {
        #region DVC Transducer Block

        /// <summary>
        /// Exists only to attach the positioning value label and help text, through ApplyTo, to the
        /// Value member it inherits from DS_102_DataRecord.
        /// </summary>
        [ApplyTo("Value", typeof(ConstantLabelAttribute), new object[] { "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.POSITIONING_VALUE_D.Label", "46fff2fb-73f6-4519-947e-8a3a4769a1c1",
            "Positioning value", "Label of DVC Transducer Block 'POSITIONING_VALUE_D' field" }),
        ApplyTo("Value", typeof(ConstantHelpAttribute), new object[] { "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.POSITIONING_VALUE_D.Help", "1d3eb955-ea08-4cd2-8390-772f3752377b",
            "The actual command for the final control element.", "Help for DVC Transducer Block 'POSITIONING_VALUE_D' field" })]
        public class DS_102_POSITIONING_VALUE_D : DS_102_DataRecord
        {
        }

        /// <summary>
        /// A read-only measurement: it is a DeviceParameter without DAWritable, unlike its
        /// close-to-open counterpart below.
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE_ACT.Label", "dce72c07-22c2-40b5-ae84-3694687203c7",
            "Measured break time for transition from open to close", "Label of DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE_ACT' field"),
        DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE_ACT.Help", "f2ec7a2c-27c6-470b-85e9-bcc65fbfb7cb",
            "Actual time between setting 'Positioning value' to CLOSE and the indication that the valve leaves the state OPEN.", "Help for DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE_ACT' field"),
        ConstantDeviceFilter(typeof(Frameworks.DataObjects.Filters.U16ToU32Scaled), 10)]
        [DynamicUnit(UnitEnum.Time), NoConstraints, DeviceParameter]
        public U32DataObject BREAK_TIME_OPEN_CLOSE_ACT;

        /// <summary>
        /// The only time value marked DAWritable and DeviceParameterWritable; the other three time
        /// values are plain DeviceParameter members.
        /// </summary>
        [DAWritable]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN_ACT.Label", "fbb1f2f3-5ec1-4017-987d-3103c2aaa28d",
            "Measured break time for transition from close to open", "Label of DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN_ACT' field"),
        DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN_ACT.Help", "7df80674-1a1c-4859-b94a-db155dfc0c05",
            "Actual time between setting 'Positioning value' to OPEN and the indication that the valve leaves the state CLOSE.", "Help for DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN_ACT' field"),
        DeviceParameterWritable, NoConstraints, ConstantDeviceFilter(typeof(Frameworks.DataObjects.Filters.U16ToU32Scaled), 10)]
        [DynamicUnit(UnitEnum.Time)]
        public U32DataObject BREAK_TIME_CLOSE_OPEN_ACT;

        /// <summary>
        /// Travel times use the same unit and filter as the break times and, like the open-to-close
        /// break time, are marked DeviceParameter only.
        /// </summary>
        [NoConstraints, ConstantDeviceFilter(typeof(Frameworks.DataObjects.Filters.U16ToU32Scaled), 10)]
        [DynamicUnit(UnitEnum.Time), DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN_ACT.Label", "7e5cdd16-2c18-4a9b-ab7e-53f748f1ecda",
            "Measured travel time from close to open", "Label of DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN_ACT' field"),
        DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN_ACT.Help", "d70367f7-7df5-499b-9672-7fec01e53ff4",
            "The last Travel time from close to open.", "Help for DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN_ACT' field"), DeviceParameter]
        public U32DataObject TRAVEL_TIME_CLOSE_OPEN_ACT;

        [NoConstraints, DynamicUnit(UnitEnum.Time), ConstantDeviceFilter(typeof(Frameworks.DataObjects.Filters.U16ToU32Scaled), 10)]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE_ACT.Label", "fc78155e-6eb8-4f64-b4d2-7ca4fac8dd4c",
            "Measured travel time from open to close", "Label of DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE_ACT' field"),
        DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE_ACT.Help", "a734084f-7431-4963-b1ba-4f3ca893251c",
            "The last Travel time from open to close.", "Help for DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE_ACT' field"), DeviceParameter]
        public U32DataObject TRAVEL_TIME_OPEN_CLOSE_ACT;

        /// <summary>
        /// A command byte marked both DAWritable and DeviceParameterWritable, which starts at 0
        /// through DynamicU8Default.
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.SELF_CALIB_CMD.Label", "65356547-423b-45ab-a9c7-9db9628a4c7e",
            "Self calibration command", "Label of DVC Transducer Block 'SELF_CALIB_CMD' field"), NoConstraints,
        DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.SELF_CALIB_CMD.Help", "441f9d48-6a8a-40e9-942a-6ada252acad2",
            "Initiation of a device- and manufacturer specific calibration-procedure.", "Help for DVC Transducer Block 'SELF_CALIB_CMD' field"), DAWritable,
        DeviceParameterWritable, DynamicU8Default(0)]
        public U8DataObject SELF_CALIB_CMD;

        /// <summary>
        /// The read-only counterpart of SELF_CALIB_CMD, reporting the result or status of that
        /// procedure as a device parameter.
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.SELF_CALIB_STATUS.Label", "08b19abf-573e-43f9-a341-8e998cea179d",
            "Self calibration status", "Label of DVC Transducer Block 'SELF_CALIB_STATUS' field"), DeviceParameter,
        DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "DVCTransducerBlock.SELF_CALIB_STATUS.Help", "2c3f2bc2-c043-4f8f-bdd8-8b8f818dedfa",
            "Result or status of the device- and manufacturer-specific calibration-procedure.", "Help for DVC Transducer Block 'SELF_CALIB_STATUS' field"), NoConstraints]
        public U8DataObject SELF_CALIB_STATUS;

        /// <summary>
        /// Uses the nested DS_102_POSITIONING_VALUE_D type so that this record gets its own label
        /// and help. ProcessClassAttributes is applied to this member alone.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameter]
        public DS_102_POSITIONING_VALUE_D POSITIONING_VALUE_D;

        /// <summary>
        /// The feedback record uses the plain DS_102_Feedback_DataRecord type, marked only as a
        /// device parameter.
        /// </summary>
        [DeviceParameter]
        public DS_102_Feedback_DataRecord FEEDBACK_VALUE_D;

        #endregion
    }
}
