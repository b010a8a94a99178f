/*
 * Converts a 50-byte diagnostic event switch record to and from its data-object fields. Each of
 * the four device-level entries and each channel's four entries take one byte, with Diagnosis in
 * the high nibble and Status in the low nibble, and bytes 48 and 49 carry Slot and Index. The
 * getter builds a new array from the current device values and the setter splits an incoming array
 * back into the same fields, so both must keep identical offsets.
 */
namespace RalveZo.DeviceModel.DataObjects
{
  using System;
  using BrinoLin.BasicDataTypes;
  using BrinoLin.Infrastructure.DesignByContract;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.Framework;

  public class DiagEventSwitchRecord : ComplexRecordDataObjectBase
  {
    #region DataObject Templates
    /// <summary>
    /// Each nested template only supplies a constant localized default for ContainerLabel, giving
    /// each device-level entry its own label string.
    /// </summary>
    [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_HW_ERROR.Label", "a0dc3097-9b19-4a1f-88d5-aa6373f3f718", "DIA_EXT_HW_ERR", ".")]
    public class DIA_EXT_HW_ERROR_templ : Diag_Status_Link_Template_Dev1
    {
    }

    [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_MEM_ERR.Label", "6f0c1235-6653-49ff-be41-7911cb5eef83", "DIA_EXT_MEM_ERR", ".")]
    public class DIA_EXT_MEM_ERR_templ : Diag_Status_Link_Template_Dev1
    {
    }

    [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_BODY_TEMP_LO.Label", "be0cb4f6-e67d-4b15-9047-cb7c27f26982", "DIA_EXT_BODY_TEMP_LO", ".")]
    public class DIA_EXT_BODY_TEMP_LO_templ : Diag_Status_Link_Template_Dev2
    {
    }

    [ApplyTo("ContainerLabel", typeof(ConstantLocalizedStringDefaultAttribute), "RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_BODY_TEMP_HI.Label", "36f69531-e100-4e83-be5c-a456ddadc442", "DIA_EXT_BODY_TEMP_HI", ".")]
    public class DIA_EXT_BODY_TEMP_HI_templ : Diag_Status_Link_Template_Dev2
    {
    }
    #endregion

    #region Device Mappings
    /// <summary>
    /// Bytes outside the layout (4 to 7 and, with eight channels, 40 to 47) stay zero when reading
    /// and are ignored when writing.
    /// </summary>
    public override CoDIAValue RecordDeviceValue 
    { 
      get
      {
        byte[] value = new byte[50];
        // The shift and masks keep only the low four bits of each value: Diagnosis 3 and Status 5
        // give 0x35, while Diagnosis 0x13 also yields 3 in the high nibble because its upper bits
        // are dropped.
        value[0] = (byte)((((I32Value)DIA_EXT_HW_ERROR.Diagnosis.DeviceValue).Value << 4) & 0xF0);
        value[0] |= (byte)(((I32Value)DIA_EXT_HW_ERROR.Status.DeviceValue).Value & 0x0F);

        value[1] = (byte)((((I32Value)DIA_EXT_MEM_ERR.Diagnosis.DeviceValue).Value << 4) & 0xF0);
        value[1] |= (byte)(((I32Value)DIA_EXT_MEM_ERR.Status.DeviceValue).Value & 0x0F);

        // Byte 2 holds the high-temperature entry and byte 3 the low one, the reverse of the field
        // declaration order; the setter uses the same order.
        value[2] = (byte)((((I32Value)DIA_EXT_BODY_TEMP_HI.Diagnosis.DeviceValue).Value << 4) & 0xF0);
        value[2] |= (byte)(((I32Value)DIA_EXT_BODY_TEMP_HI.Status.DeviceValue).Value & 0x0F);

        value[3] = (byte)((((I32Value)DIA_EXT_BODY_TEMP_LO.Diagnosis.DeviceValue).Value << 4) & 0xF0);
        value[3] |= (byte)(((I32Value)DIA_EXT_BODY_TEMP_LO.Status.DeviceValue).Value & 0x0F);
        
        // Channel i occupies bytes 8+4i to 11+4i in the order DIA_EXT_Cx_DISABLED,
        // DIA_EXT_Cx_EXE_CAL, DIA_EXT_Cx_SENSOR_CONNECTION_ERROR, DIA_EXT_Cx_SENSOR_RANGE_ERROR;
        // with eight channels, channel 7 uses bytes 36 to 39.
        for (int i = 0; i < Channels.Length; i++)
        {
          value[8 + (i * 4)] = (byte)((((I32Value)Channels[i].DIA_EXT_Cx_DISABLED.Diagnosis.DeviceValue).Value << 4) & 0xF0);
          value[8 + (i * 4)] |= (byte)(((I32Value)Channels[i].DIA_EXT_Cx_DISABLED.Status.DeviceValue).Value & 0x0F);

          value[9 + (i * 4)] = (byte)((((I32Value)Channels[i].DIA_EXT_Cx_EXE_CAL.Diagnosis.DeviceValue).Value << 4) & 0xF0);
          value[9 + (i * 4)] |= (byte)(((I32Value)Channels[i].DIA_EXT_Cx_EXE_CAL.Status.DeviceValue).Value & 0x0F);

          value[10 + (i * 4)] = (byte)((((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_CONNECTION_ERROR.Diagnosis.DeviceValue).Value << 4) & 0xF0);
          value[10 + (i * 4)] |= (byte)(((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_CONNECTION_ERROR.Status.DeviceValue).Value & 0x0F);

          value[11 + (i * 4)] = (byte)((((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_RANGE_ERROR.Diagnosis.DeviceValue).Value << 4) & 0xF0);
          value[11 + (i * 4)] |= (byte)(((I32Value)Channels[i].DIA_EXT_Cx_SENSOR_RANGE_ERROR.Status.DeviceValue).Value & 0x0F);
        }

        // Slot and Index are written as whole bytes, without nibble packing.
        value[48] = ((U8Value)Slot.DeviceValue).Value;
        value[49] = ((U8Value)Index.DeviceValue).Value;

        return new ByteArrayValue(value, false);
      }

      set
      {
        // The cast throws InvalidCastException if the value is not a ByteArrayValue.
        byte[] valArray = ((ByteArrayValue)value).Value;
        // The size is checked before any field is assigned, and every offset below, up to 49,
        // assumes exactly this length.
        DbC.Ensure(this, valArray.Length == 50, "DiagEventSwitch record shall have a size of 50 bytes.");

        // Unpacking mirrors the getter: for the byte 0xA7, Status becomes 7 and Diagnosis becomes
        // 10.
        DIA_EXT_HW_ERROR.Status.DeviceValue = new I32Value(valArray[0] & 0x0F);
        DIA_EXT_HW_ERROR.Diagnosis.DeviceValue = new I32Value((valArray[0] & 0xF0) >> 4);

        DIA_EXT_MEM_ERR.Status.DeviceValue = new I32Value(valArray[1] & 0x0F);
        DIA_EXT_MEM_ERR.Diagnosis.DeviceValue = new I32Value((valArray[1] & 0xF0) >> 4);

        DIA_EXT_BODY_TEMP_HI.Status.DeviceValue = new I32Value(valArray[2] & 0x0F);
        DIA_EXT_BODY_TEMP_HI.Diagnosis.DeviceValue = new I32Value((valArray[2] & 0xF0) >> 4);

        DIA_EXT_BODY_TEMP_LO.Status.DeviceValue = new I32Value(valArray[3] & 0x0F);
        DIA_EXT_BODY_TEMP_LO.Diagnosis.DeviceValue = new I32Value((valArray[3] & 0xF0) >> 4);

        // Reads each channel's four bytes at the same offsets the getter writes them to, 8+4i to
        // 11+4i.
        for (int i = 0; i < Channels.Length; i++)
        {
          Channels[i].DIA_EXT_Cx_DISABLED.Status.DeviceValue = new I32Value(valArray[8 + (i * 4)] & 0x0F);
          Channels[i].DIA_EXT_Cx_DISABLED.Diagnosis.DeviceValue = new I32Value((valArray[8 + (i * 4)] & 0xF0) >> 4);

          Channels[i].DIA_EXT_Cx_EXE_CAL.Status.DeviceValue = new I32Value(valArray[9 + (i * 4)] & 0x0F);
          Channels[i].DIA_EXT_Cx_EXE_CAL.Diagnosis.DeviceValue = new I32Value((valArray[9 + (i * 4)] & 0xF0) >> 4);

          Channels[i].DIA_EXT_Cx_SENSOR_CONNECTION_ERROR.Status.DeviceValue = new I32Value(valArray[10 + (i * 4)] & 0x0F);
          Channels[i].DIA_EXT_Cx_SENSOR_CONNECTION_ERROR.Diagnosis.DeviceValue = new I32Value((valArray[10 + (i * 4)] & 0xF0) >> 4);

          Channels[i].DIA_EXT_Cx_SENSOR_RANGE_ERROR.Status.DeviceValue = new I32Value(valArray[11 + (i * 4)] & 0x0F);
          Channels[i].DIA_EXT_Cx_SENSOR_RANGE_ERROR.Diagnosis.DeviceValue = new I32Value((valArray[11 + (i * 4)] & 0xF0) >> 4);
        }

        Slot.DeviceValue = new U8Value(valArray[48]);
        Index.DeviceValue = new U8Value(valArray[49]);
      }
    }
    #endregion

    #region XDataObject members
    /// <summary>
    /// Declared as an array of eight channel containers, which at four bytes each fill offsets 8 to
    /// 39 of the record.
    /// </summary>
    [DataObjectContainerArray(8)]
    public DiagEventSwitchChannel[] Channels;

    public DIA_EXT_HW_ERROR_templ DIA_EXT_HW_ERROR;

    public DIA_EXT_MEM_ERR_templ DIA_EXT_MEM_ERR;

    public DIA_EXT_BODY_TEMP_HI_templ DIA_EXT_BODY_TEMP_HI;

    public DIA_EXT_BODY_TEMP_LO_templ DIA_EXT_BODY_TEMP_LO;

    /// <summary>
    /// Persistent, and mapped to record byte 48, with Index at byte 49.
    /// </summary>
    [NoConstraints, Persistent]
    public U8DataObject Slot;

    [NoConstraints, Persistent]
    public U8DataObject Index;
    #endregion
  }
}
