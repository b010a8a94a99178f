/*
 * Maps the diagnosis event switch record to and from a 50-byte device value. The getter packs each
 * diagnosis link into one byte, with Diagnosis in the high nibble and Status in the low nibble.
 * The two device-level links go to bytes 0 and 1, and each channel gets an 8-byte block starting
 * at byte 8 that holds seven links. Slot and Index go to bytes 48 and 49. The setter reads back
 * the same positions into the same fields, so both accessors must change together whenever a link
 * or a position moves.
 */
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// CBlock type generated from C syntax.
    /// </summary>
    public class DiagEventSwitchRecord : PrireLin.Frameworks.DataObjects.Framework.ComplexRecordDataObjectBase
    {
        /// <summary>
        /// Channel i takes the block starting at 8 + i * 8, so with four channels the blocks cover
        /// bytes 8 to 39, clear of Slot at byte 48.
        /// </summary>
        [DataObjectContainerArray(4)]
        public DiagEventSwitchChannel[] Channels;

        /// <summary>
        /// Packed into byte 0 of the device value.
        /// </summary>
        public DIA_EXT_HW_ERROR_Templ DIA_EXT_HW_ERROR;

        /// <summary>
        /// Packed into byte 1 of the device value.
        /// </summary>
        public DIA_EXT_MEM_ERROR_Templ DIA_EXT_MEM_ERROR;

        /// <summary>
        /// Stored unchanged as byte 48 of the device value.
        /// </summary>
        [NoConstraints]
        [Persistent]
        public U8DataObject Slot;

        /// <summary>
        /// Stored unchanged as byte 49 of the device value.
        /// </summary>
        [NoConstraints]
        [Persistent]
        public U8DataObject Index;
        
        /// <summary>
        /// Device-level template using the Dev defaults, Diagnosis 3 and Status 4, with
        /// applicability tied to COND_STATUS_DIAG two levels up rather than three as for channels.
        /// </summary>
        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_HW_ERROR.Label", "a8ccdb94-5efe-4a8e-9645-37ff0c302711", "Hardware error", ".")]
        public class DIA_EXT_HW_ERROR_Templ
            : Diag_Status_Link_Template_Dev
        {
        }

        [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "Caltevia.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_MEM_ERR.Label", "ce7ebaae-508f-443e-8bd0-59125254091c", "Memory error", ".")]
        public class DIA_EXT_MEM_ERROR_Templ
            : Diag_Status_Link_Template_Dev
        {
        }

        /// <summary>
        /// The getter builds a fresh buffer from the fields on every read, and the setter
        /// overwrites every mapped field from a 50-byte buffer.
        /// </summary>
        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                // All 50 bytes start at zero, so the unmapped bytes 2–7, the eighth byte of each
                // channel block and bytes 40–47 are returned as zero.
                byte[] rawDeviceValue = new byte[50];

                // HW_ERROR
                rawDeviceValue[0] = (byte)(((I32Value)DIA_EXT_HW_ERROR.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                         | ((I32Value)DIA_EXT_HW_ERROR.Status.DeviceValue).Value & 0x0F);
                // MEM_ERROR
                rawDeviceValue[1] = (byte)(((I32Value)DIA_EXT_MEM_ERROR.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                         | ((I32Value)DIA_EXT_MEM_ERROR.Status.DeviceValue).Value & 0x0F);

                // Channels
                for (int i = 0; i < Channels.Length; i++)
                {
                    // Block start for channel i: channel 0 starts at 8, channel 1 at 16 and
                    // channel 3 at 32; only the first seven bytes of each block are written.
                    int offset = 8 + i * 8;

                    // Shift binds tighter than &, and & tighter than |, so this is (Diagnosis << 4
                    // & 0xF0) | (Status & 0x0F). Diagnosis 3 and Status 4 give 0x30 | 0x04 = 0x34.
                    // A value above 15 loses its upper bits: Diagnosis 17 becomes 0x110 & 0xF0 =
                    // 0x10 and reads back as 1.
                    rawDeviceValue[offset] = (byte)(((I32Value)Channels[i].DIA_EXT_Cx_VALVE_MECH_ERROR.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                                  | ((I32Value)Channels[i].DIA_EXT_Cx_VALVE_MECH_ERROR.Status.DeviceValue).Value & 0x0F);

                    // Each offset++ steps to the next link in a fixed order that the setter
                    // repeats, so reordering here alone would swap links on a round trip.
                    offset++;
                    rawDeviceValue[offset] = (byte)(((I32Value)Channels[i].DIA_EXT_Cx_VALVE_MECH_WARNING.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                                  | ((I32Value)Channels[i].DIA_EXT_Cx_VALVE_MECH_WARNING.Status.DeviceValue).Value & 0x0F);

                    offset++;
                    rawDeviceValue[offset] = (byte)(((I32Value)Channels[i].DIA_EXT_Cx_VALVE_EL_ERROR.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                                  | ((I32Value)Channels[i].DIA_EXT_Cx_VALVE_EL_ERROR.Status.DeviceValue).Value & 0x0F);

                    offset++;
                    rawDeviceValue[offset] = (byte)(((I32Value)Channels[i].DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                                  | ((I32Value)Channels[i].DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED.Status.DeviceValue).Value & 0x0F);

                    offset++;
                    rawDeviceValue[offset] = (byte)(((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_A_EL_ERROR.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                                  | ((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_A_EL_ERROR.Status.DeviceValue).Value & 0x0F);

                    offset++;
                    rawDeviceValue[offset] = (byte)(((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_B_EL_ERROR.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                                  | ((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_B_EL_ERROR.Status.DeviceValue).Value & 0x0F);

                    // CX_SENSOR_EL_ERROR

                    offset++;
                    // Byte offset+6 is the last byte written in the block, and offset+7 stays
                    // zero.
                    rawDeviceValue[offset] = (byte)(((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_EL_ERROR.Diagnosis.DeviceValue).Value << 4 & 0xF0
                                                  | ((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_EL_ERROR.Status.DeviceValue).Value & 0x0F);
                }

                // Slot and Index take the final two bytes, after the highest channel block.
                rawDeviceValue[48] = ((U8Value)this.Slot.DeviceValue).Value;
   
                rawDeviceValue[49] = ((U8Value)this.Index.DeviceValue).Value;

                return new ByteArrayValue(rawDeviceValue, false);
            }
            set
            {
                // The cast throws InvalidCastException for any value that is not a ByteArrayValue.
                byte[] input = ((ByteArrayValue)value).Value;
                // The length is checked before any field is written.
                DbC.Ensure(this, input.Length == 50, "DiagEventSwitch record shall have a size of 50 bytes.");

                // Reverses the getter's packing: byte 0x34 gives Status 4 and Diagnosis 3, and
                // each nibble limits the written values to 0–15.
                DIA_EXT_HW_ERROR.Status.DeviceValue = new I32Value(input[0] & 0x0F);
                DIA_EXT_HW_ERROR.Diagnosis.DeviceValue = new I32Value((input[0] & 0xF0) >> 4);
                DIA_EXT_MEM_ERROR.Status.DeviceValue = new I32Value(input[1] & 0x0F);
                DIA_EXT_MEM_ERROR.Diagnosis.DeviceValue = new I32Value((input[1] & 0xF0) >> 4);

                // Channels
                for (int i = 0; i < Channels.Length; i++)
                {
                    // Uses the same block start as the getter; bytes 2–7, the eighth byte of each
                    // block and bytes 40–47 are never read.
                    int offset = 8 + i * 8;

                    Channels[i].DIA_EXT_Cx_VALVE_MECH_ERROR.Status.DeviceValue = new I32Value(input[offset] & 0x0F);
                    Channels[i].DIA_EXT_Cx_VALVE_MECH_ERROR.Diagnosis.DeviceValue = new I32Value((input[offset] & 0xF0) >> 4);

                    offset++;
                    Channels[i].DIA_EXT_Cx_VALVE_MECH_WARNING.Status.DeviceValue = new I32Value(input[offset] & 0x0F);
                    Channels[i].DIA_EXT_Cx_VALVE_MECH_WARNING.Diagnosis.DeviceValue = new I32Value((input[offset] & 0xF0) >> 4);

                    offset++;
                    Channels[i].DIA_EXT_Cx_VALVE_EL_ERROR.Status.DeviceValue = new I32Value(input[offset] & 0x0F);
                    Channels[i].DIA_EXT_Cx_VALVE_EL_ERROR.Diagnosis.DeviceValue = new I32Value((input[offset] & 0xF0) >> 4);

                    offset++;
                    Channels[i].DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED.Status.DeviceValue = new I32Value(input[offset] & 0x0F);
                    Channels[i].DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED.Diagnosis.DeviceValue = new I32Value((input[offset] & 0xF0) >> 4);

                    offset++;
                    Channels[i].DIA_EXT_Cx_SENSOR_A_EL_ERROR.Status.DeviceValue = new I32Value(input[offset] & 0x0F);
                    Channels[i].DIA_EXT_Cx_SENSOR_A_EL_ERROR.Diagnosis.DeviceValue = new I32Value((input[offset] & 0xF0) >> 4);

                    offset++;
                    Channels[i].DIA_EXT_Cx_SENSOR_B_EL_ERROR.Status.DeviceValue = new I32Value(input[offset] & 0x0F);
                    Channels[i].DIA_EXT_Cx_SENSOR_B_EL_ERROR.Diagnosis.DeviceValue = new I32Value((input[offset] & 0xF0) >> 4);

                    offset++;
                    // Byte offset+6 closes the channel block, matching the getter.
                    Channels[i].DIA_EXT_Cx_SENSOR_EL_ERROR.Status.DeviceValue = new I32Value(input[offset] & 0x0F);
                    Channels[i].DIA_EXT_Cx_SENSOR_EL_ERROR.Diagnosis.DeviceValue = new I32Value((input[offset] & 0xF0) >> 4);
                }

                // Slot and Index take bytes 48 and 49 as raw values with no unpacking.
                this.Slot.DeviceValue = new U8Value(input[48]);

                this.Index.DeviceValue = new U8Value(input[49]);
            }
        }
    }
}
