/*
 * A 32-bit flag set of block modes in which each of the eight members owns one bit, from 0x01 up
 * to 0x80, so modes can be combined with bitwise OR and tested with AND. Each member carries an
 * EnumEntryLabel whose arguments include a strings namespace, a key, a GUID-form string and a
 * readable label such as "Remote-Output".
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{

  #region Using Directives
  using System;
  using PrireLin.Infrastructure.Helper;
  #endregion Using Directives

  /// <summary>
  /// Because of Flags, ToString of a combined value names every set bit, e.g. Automatic | Manual =
  /// 0x18 prints "Automatic, Manual"; 0 has no member and prints as "0".
  /// </summary>
  [Flags()]
    public enum EBlockMode : UInt32
    {
        /// <summary>
        /// Bit 0; each following member doubles the value, ending with OutOfService at bit 7, so no
        /// two members share a bit.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "StandardBlockParameter.BlockMode.RemoteOutput.Label", "d456a9d6-3ed8-460e-9698-a3c3a2a39aaf", "Remote-Output", "Label for entry of 'RemoteOutput' field of BlockMode enum")]
        RemoteOutput = 0x00000001,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "StandardBlockParameter.BlockMode.RemoteCascade.Label", "6621f63e-cebb-4ff4-a77f-7571e1084a93", "Remote-Cascade", "Label for entry of 'RemoteCascade' field of BlockMode enum")]
        RemoteCascade = 0x00000002,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "StandardBlockParameter.BlockMode.Cascade.Label", "fe09bde4-2a68-4a5f-8194-4979913a1d14", "Cascade", "Label for entry of 'Cascade' field of BlockMode enum")]
        Cascade = 0x00000004,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "StandardBlockParameter.BlockMode.Automatic.Label", "40da5083-9bda-4244-9fef-46657f548f11", "Automatic", "Label for entry of 'Automatic' field of BlockMode enum")]
        Automatic = 0x00000008,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "StandardBlockParameter.BlockMode.Manual.Label", "a5d989fb-5351-4dc2-b13d-04b67a5447d2", "Manual", "Label for entry of 'Manual' field of BlockMode enum")]
        Manual = 0x00000010,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "StandardBlockParameter.BlockMode.LocalOverride.Label", "9c8f04a3-44e5-4475-8393-e02aa9ead950", "Local Override", "Label for entry of 'LocalOverride' field of BlockMode enum")]
        LocalOverride = 0x00000020,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "StandardBlockParameter.BlockMode.InitializationManually.Label", "60e4c3fc-9b3c-4575-b3f0-44d71ecd1a0f", "Initialization Manually", "Label for entry of 'InitializationManually' field of BlockMode enum")]
        InitializationManually = 0x00000040,
        /// <summary>
        /// OutOfService (0x80) is the highest defined bit. Bits 8 to 31 of the UInt32 have no
        /// member, and a value with any of them set still casts but prints as a plain number.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "StandardBlockParameter.BlockMode.OutOfService.Label", "41e7df4f-08ac-4d1a-9cda-ee6082c214db", "Out of Service", "Label for entry of 'OutOfService' field of BlockMode enum")]
        OutOfService = 0x00000080,
    } // EBlockMode
} // PrireLin.Services.ProtocolSpecific.Obtanor
