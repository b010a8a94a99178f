using System.Diagnostics.CodeAnalysis;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.FF;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
  /// <summary>
  /// Record for MODE_BLK device parameter.
  /// </summary>
  /// <design>
  ///   <use-case ref="15_FF_Device_Specific_DTM/1_UCD/UCD_15145"/>
  ///   <use-case ref="15_FF_Device_Specific_DTM/1_UCD/UCD_15147"/>
  /// </design>
  /// <design>
  ///   <realizes>cd99dd86-5ef3-4ca7-a3dc-dd29e9b92c17</realizes>
  /// </design>
  [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
  public class FFModeBlkRecord : SimpleRecordDataObjectBase
  {
    /// <summary>
    /// The device's target block mode
    /// </summary>
    /// <design>
    ///   <realizes>90e1afcc-d448-4baf-b2d2-b48516d03758</realizes>
    /// </design>
    [DynamicBitEnumerationDefault(128)]
    [NoConstraints]
    [DAWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFModeBlkRecord.Target", "4751fcb4-1981-4857-ab2b-65d3948832f2", "Target", "Label for FFBlockMode.Target")]
    [Persistent]
    [DynamicBitEnumerationEnum(typeof(EBlockMode))]
    public NonExtendableBitEnumerationDataObject TARGET;

    /// <summary>
    /// The device's actual block mode
    /// </summary>
    /// <design>
    ///   <realizes>4872c98c-a4d9-4476-98d3-ff97ecfa88fe</realizes>
    /// </design>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFModeBlkRecord.Actual", "3290deb0-d4e7-4d38-910e-8f63ce61fef9", "Actual", "Label for FFBlockMode.Actual")]
    [NoConstraints]
    public GenericNonExtendableBitEnumerationDataObject<EBlockMode> ACTUAL;

    /// <summary>
    /// The permitted block modes
    /// </summary>
    /// <design>
    ///   <realizes>6b2eb74f-7e0b-4588-942d-055456a16e7e</realizes>
    /// </design>
    [Persistent]
    [DynamicBitEnumerationEnum(typeof(EBlockMode))]
    [DynamicBitEnumerationDefault(128)]
    [NoConstraints]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFModeBlkRecord.Permitted", "a7156249-cb65-4d14-ad8e-71f731a65407", "Permitted", "Label for FFBlockMode.Permitted")]
    [DAWritable]
    public NonExtendableBitEnumerationDataObject PERMITTED;
    /// <summary>
    /// The device's normal block mode
    /// </summary>
    /// <design>
    ///   <realizes>067a09c9-a706-408b-aa1b-b82f386ecfab</realizes>
    /// </design>
    [Persistent]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFModeBlkRecord.Normal", "d3f8a8a9-33f5-4539-bf0c-3c8a90a1b631", "Normal", "Label for FFBlockMode.Normal")]
    [DynamicBitEnumerationEnum(typeof(EBlockMode))]
    [DynamicBitEnumerationDefault(128)]
    [DAWritableInBlockMode(EBlockMode.IMan)]
    [NoConstraints]
    public NonExtendableBitEnumerationDataObject NORMAL;


    /// <design>
    ///   <realizes>b5afd351-d948-44b5-82bf-b23ec1af0481</realizes>
    /// </design>
    /// <inheritdoc/>
    public override CoDIAValue RecordDeviceValue
    {
      get
      {
        // This value must be a byte[]
        var retVal = new byte[4];
        // Wire order is TARGET, ACTUAL, PERMITTED, NORMAL, one byte each. Each byte goes through
        // BitShifter.ReverseBits here and again in the setter, so the two directions stay inverse.
        // The byte cast keeps only the low 8 bits of each value, so mode bits above bit 7 are not
        // sent.
        retVal[0] = BitShifter.ReverseBits((byte)TARGET.Value);
        retVal[1] = BitShifter.ReverseBits((byte)ACTUAL.Value);
        retVal[2] = BitShifter.ReverseBits((byte)PERMITTED.Value);
        retVal[3] = BitShifter.ReverseBits((byte)NORMAL.Value);
        return new ByteArrayValue(retVal, false);
      }
      set
      {
        // A non-byte-array value or fewer than 4 bytes breaks the contract. Bytes past index 3 are
        // accepted and ignored.
        DbC.Require(this, value is ByteArrayValue, "Record Value must be from type ByteArrayValue");
        var byteArray = (value as ByteArrayValue).Value;
        DbC.Require(this, byteArray.Length >= 4, "Expected 4 bytes for the MODE_BLK Record");

        // Each byte is widened to a U32Value and written to DeviceValue, the same field the getter
        // reads back through Value.
        TARGET.DeviceValue = new U32Value((uint)BitShifter.ReverseBits((byteArray)[0]));
        // ACTUAL has no DAWritable attribute, so the user cannot edit it. It is still decoded here
        // and encoded into byte 1 by the getter.
        ACTUAL.DeviceValue = new U32Value((uint)BitShifter.ReverseBits((byteArray)[1]));
        PERMITTED.DeviceValue = new U32Value((uint)BitShifter.ReverseBits((byteArray)[2]));
        NORMAL.DeviceValue = new U32Value((uint)BitShifter.ReverseBits((byteArray)[3]));
      }
    }


    /// <inheritdoc/>
    /// <design>
    ///   <hlr-ref ref="EA.379"/>
    /// </design>
    /// <design>
    ///   <realizes>d7032aed-335f-4ef4-99b8-1e6d352a5ca9</realizes>
    /// </design>
    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
    {
      // The TARGET flags are set after the base decoration, so they are the last values applied to
      // TARGET.
      base.Decorate(name, forceInternal, initializationFinished, isSession);
      // Target is writable, but freezeBeforeWrite must be false since the mode is changed with
      // the right commands in the framework
      TARGET.FreezeBeforeWrite = false;
      // No freeze must be performed before the write (WriteForceAll in place)
      TARGET.BypassSessionManagement = true;
      // No write must be performed after the prototype state has been calculated again
      TARGET.NoApplyOnWrite = true;
      // No revert must be performed when write fails
      TARGET.NoRevert = true;
    }
  }
}
