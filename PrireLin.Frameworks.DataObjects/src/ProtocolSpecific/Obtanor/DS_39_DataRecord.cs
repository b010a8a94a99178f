using System;
using System.Collections.Generic;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
/// <summary>
/// Maps a 16-byte DS-39 record: Unacknowledged in byte 0, Alarm_State in byte 1, Time_Stamp in
/// bytes 2-9, Subcode in bytes 10-11 and the float Value in bytes 12-15, big-endian.
/// </summary>
public class DS_39_DataRecord : SimpleRecordDataObjectBase
{
    /// <summary>
    /// TRUE: The message was unacknowledged when the alarm occured
    /// </summary>
    [NoConstraints]
    public U8DataObject Unacknowledged;

    /// <summary>
    /// TRUE: This is an active alarm, FALSE: This is a HISTORY message
    /// </summary>
    [NoConstraints]
    public BooleanDataObject Alarm_State;

    /// <summary>
    /// Time of the alarm or ACK action
    /// </summary>
    [NoConstraints]
    public ByteArrayDataObject Time_Stamp;

    /// <summary>
    /// Information text of the alarm
    /// </summary>
    [NoConstraints]
    public U16DataObject Subcode;

    /// <summary>
    /// Critical value that produced the alarm.
    /// </summary>
    [NoConstraints]
    public FloatDataObject Value;

    /// <summary>
    /// Returns or sets the current DeviceValue of this DataObject.
    /// </summary>
    public override CoDIAValue RecordDeviceValue
    {
        get
        {
            byte [] ary = new byte[16];

            ary[0] = ((U8Value)Unacknowledged.DeviceValue).Value;
            // The getter writes TRUE as 1; the setter reads any non-zero byte as TRUE.
            ary[1] = ((BooleanValue)Alarm_State.DeviceValue).Value ? (byte)1 : (byte)0;
            ((ByteArrayValue)Time_Stamp.DeviceValue).Value.CopyTo(ary, 2);
            // Subcode starts at 10 because the time stamp occupies the 8 bytes from offset 2.
            BitShifter.SetBytesBE(((U16Value)Subcode.DeviceValue).Value, ary, 10);
            BitShifter.SetBytesBE(((FloatValue)Value.DeviceValue).Value, ary, 12);

            return new ByteArrayValue(ary);
        }
        set
        {
            ByteArrayValue var = (ByteArrayValue)value;

            if (var.Length != 16)
                DbC.Fail(this, "DS-39 shall have a size of 16 bytes: " + StringUtils.ArrayToStringBuilder(var));

            Unacknowledged.DeviceValue = new U8Value(var[0]);
            Alarm_State.DeviceValue = new BooleanValue(var[1] != 0 ? true : false);
            // Exactly 8 bytes are taken for the time stamp, matching the gap between offsets 2 and
            // 10.
            Time_Stamp.DeviceValue = new ByteArrayValue(var.GetRangeL(2, 8));
            Subcode.DeviceValue = new U16Value(BitShifter.WordFromBEArray(var.Value, 10));
            // The float is read big-endian from bytes 12 to 15.
            Value.DeviceValue = new FloatValue(BitShifter.FloatFromBEArray(var.Value, 12));
        }
    }
}

}
