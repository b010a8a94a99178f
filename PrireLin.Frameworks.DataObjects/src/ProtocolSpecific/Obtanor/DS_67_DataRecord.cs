/*
 * Converts between a ten-byte device record and four unsigned counter fields through the
 * RecordDeviceValue property. The getter writes each field's DeviceValue into a fresh array with
 * big-endian helpers, and the setter reads the same offsets back out. A layout change must
 * therefore be made in both accessors together: Batch_ID at bytes 0 to 3, then Rup, Operation and
 * Phase as two-byte words at 4, 6 and 8.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
public class DS_67_DataRecord : SimpleRecordDataObjectBase
{
    /// <summary>
    /// Batch ID
    /// </summary>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_67.Batch_ID.Label", "fceac8c4-8bc0-4ad6-9045-d303f94fe1a3", "Batch ID", "Label of DS-67 record 'Batch_ID' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_67.Batch_ID.Help", "67172e52-ea9d-487f-808b-2d7aa9102e42", "Batch ID", "Help for DS-67 record 'Batch_ID' field")]
    [DynamicU32Default((uint)0)]
    [NoConstraints]
    public U32DataObject Batch_ID;

    /// <summary>
    /// No. of Recipe Unit Procedure or of Unit
    /// </summary>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_67.Rup.Label", "f1b9d7ad-ce00-4788-975e-6a442988fa44", "Rup", "Label of DS-67 record 'Rup' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_67.Rup.Help", "2b77bceb-89ac-4ca9-b09d-658a587653d4", "No. of Recipe Unit Procedure or of Unit", "Help for DS-67 record 'Rup' field")]
    [DynamicU16Default((ushort)0)]
    [NoConstraints]
    public U16DataObject Rup;

    /// <summary>
    /// No. of Recipe Operation
    /// </summary>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_67.Operation.Label", "59b1f56c-c960-487e-993c-b515a80e3e2c", "Operation", "Label of DS-67 record 'Operation' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_67.Operation.Help", "e3d8c51c-1637-4698-8d87-55433623ff94", "No. of Recipe Operation", "Help for DS-67 record 'Operation' field")]
    [DynamicU16Default((ushort)0)]
    [NoConstraints]
    public U16DataObject Operation;

    /// <summary>
    /// No. of Recipe Phase
    /// </summary>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_67.Phase.Label", "5079746b-dbb9-4635-8faf-f2bc90d823a5", "Phase", "Label of DS-67 record 'Phase' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_67.Phase.Help", "f7a39754-fa2a-41fc-a272-1899ad32f645", "No. of Recipe Phase", "Help for DS-67 record 'Phase' field")]
    [DynamicU16Default((ushort)0)]
    [NoConstraints]
    public U16DataObject Phase;


    /// <summary>
    /// Returns or sets the current DeviceValue of this DataObject.
    /// </summary>
    public override CoDIAValue RecordDeviceValue
    {
        get
        {
            // Ten bytes is one four-byte value plus three two-byte values, with no padding left
            // over.
            byte[] ary = new byte[10];

            // Example: a Batch_ID of 258 (0x00000102) is written as 00 00 01 02 in bytes 0 to 3.
            BitShifter.SetBytesBE(((U32Value)Batch_ID.DeviceValue).Value, ary, 0);
            // Each U16 takes two bytes, so the offsets step by two from 4; a Rup of 0x0A0B puts
            // 0x0A in byte 4 and 0x0B in byte 5.
            BitShifter.SetBytesBE(((U16Value)Rup.DeviceValue).Value, ary, 4);
            BitShifter.SetBytesBE(((U16Value)Operation.DeviceValue).Value, ary, 6);
            BitShifter.SetBytesBE(((U16Value)Phase.DeviceValue).Value, ary, 8);

            return new ByteArrayValue(ary);
        }
        set
        {
            // The cast requires a ByteArrayValue; any other value type throws before the length
            // check.
            byte[] ary = ((ByteArrayValue)value).Value;

            // Any length other than ten is reported through DbC.Fail; the reads below index up to
            // byte 9.
            if (ary.Length != 10)
                DbC.Fail(this, "DS-67 shall have a size of 10 bytes: " + StringUtils.ArrayToStringBuilder(ary));

            // Reading uses the same offsets as the getter, so a record written and then read back
            // yields the same four counters.
            Batch_ID.DeviceValue = new U32Value(BitShifter.DWordFromBEArray(ary, 0));
            Rup.DeviceValue = new U16Value(BitShifter.WordFromBEArray(ary, 4));
            Operation.DeviceValue = new U16Value(BitShifter.WordFromBEArray(ary, 6));
            Phase.DeviceValue = new U16Value(BitShifter.WordFromBEArray(ary, 8));
        }
    }
}
}
