/*
 * Packs two 32-bit bit-enumeration values, Supported and Enabled, into one 8-byte device record
 * and unpacks them back. The getter reads each object's DeviceValue and the setter writes each
 * DeviceValue, so both directions work on the device-side value rather than the displayed one.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
  /// <summary>
  /// DI 'S_DIS' device parameter
  /// </summary>
  /// <design>
  ///   <realizes>0e5e387d-af08-4e57-9dec-8ff1d47ae772</realizes>
  /// </design>
public class DS_68_DataRecord : SimpleRecordDataObjectBase
  {
    /// <summary>
    /// DI Sensor Features
    /// </summary>
    /// <design>
    ///   <hlr-ref ref="EA.1780"/>
    /// </design>
    /// <design>
    ///   <realizes>b8707ac0-4630-4ec0-8827-f80f2d9b84f9</realizes>
    /// </design>
    [DynamicBitEnumerationDefault(0)]
    [NoConstraints]
    [DynamicBitEnumerationEnum(typeof(EFeature))]
    public BitEnumerationDataObject Supported;
    /// <summary>
    /// Configured features
    /// </summary>
    /// <design>
    ///   <hlr-ref ref="EA.1780"/>
    /// </design>
    /// <design>
    ///   <realizes>652b4578-34c5-4984-8d75-878ec1ea26ed</realizes>
    /// </design>
    [DynamicBitEnumerationEnum(typeof(EFeature))]
    [NoConstraints]
    [DynamicBitEnumerationDefault(0)]
    public BitEnumerationDataObject Enabled;
    /// <inheritdoc/>
    public override CoDIAValue RecordDeviceValue
    {
      get
      {
        // Bytes 0-3 hold Supported and bytes 4-7 hold Enabled, each as the four bytes BitConverter
        // gives for a uint in the platform's byte order.
        byte[] val = new byte[8];
        // DeviceValue must be a U32Value here, since the 'as' cast yields null otherwise.
        byte[] helperVal = BitConverter.GetBytes((Supported.DeviceValue as U32Value).Value);
        helperVal.CopyTo(val, 0);
        helperVal = BitConverter.GetBytes((Enabled.DeviceValue as U32Value).Value);
        helperVal.CopyTo(val, 4);
        return new ByteArrayValue(val, false);
      }
      set
      {
        var val = (value as ByteArrayValue).Value;
        // Any length other than 8 fails the contract, and the message lists the bytes received.
        if (val.Length != 8) DbC.Fail(this, "DS-68 shall have a size of 8 bytes: " + StringUtils.ArrayToStringBuilder(val));
        // On a little-endian platform, bytes 05 00 00 00 decode to 5 for Supported.
        Supported.DeviceValue = new U32Value(BitConverter.ToUInt32(val, 0));
        Enabled.DeviceValue = new U32Value(BitConverter.ToUInt32(val, 4));
      }
    }
  }
}
