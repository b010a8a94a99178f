using System;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.FF;

namespace PrireLin.Services.ProtocolSpecific.FF {
   /// <summary>
   /// Enumeration of STATUS_OPTS
   /// </summary>
   [Flags]
   public enum EStatusOpts : uint {
      /// <summary>
      /// IFS if BAD IN
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.IfsIfBadIn", "f1886484-3e3d-488d-b3d7-549ae3349171", "IFS if BAD IN", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.IfsIfBadIn.Help", "17f353fe-420f-4543-8007-2a9d2b66e99f", "IFS if BAD IN", "Help BitEnumeration STATUS_OPTS")]
      IfsIfBadIn = 0x00001,

      /// <summary>
      /// IFS if BAD CAS_IN
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.IfsIfBadCasIn", "90895d10-5485-4c04-872c-258f66d7a7a2", "IFS if BAD CAS_IN", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.IfsIfBadCasIn.Help", "a72bbbe2-f0b3-41e7-8d0b-74062fd89c09", "IFS if BAD CAS_IN", "Help BitEnumeration STATUS_OPTS")]
      IfsIfBadCasIn = 0x00002,

      /// <summary>
      /// Use Uncertain as Good
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.UseUncertainAsGood", "b95828f5-0d7a-4fda-bf53-d276797fb811", "Use Uncertain as Good", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.UseUncertainAsGood.Help", "44de55ea-dd17-4958-90cf-8a8b68916c14", "Use Uncertain as Good", "Help BitEnumeration STATUS_OPTS")]
      UseUncertainAsGood = 0x00004,

      /// <summary>
      /// Propagate Fault Forward
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.PropagateFaultForward", "343d1282-6b05-4a5f-8cc3-09e261fcc2ea", "Propagate Fault Forward", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.PropagateFaultForward.Help", "120e9fc0-79bb-47b0-80dd-492089ce5c56", "Propagate Fault Forward", "Help BitEnumeration STATUS_OPTS")]
      PropagateFaultForward = 0x00008,

      /// <summary>
      /// Propagate Fault Backward
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.PropagateFaultBackward", "94c1fc04-0dae-4a5a-b5e6-c83d58804d5f", "Propagate Fault Backward", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.PropagateFaultBackward.Help", "32607357-ee87-4848-8801-8165342e0f20", "Propagate Fault Backward", "Help BitEnumeration STATUS_OPTS")]
      PropagateFaultBackward = 0x00010,

      /// <summary>
      /// Target to Manual if BAD IN
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.TargettoManualIfBadIn", "929bef22-82ed-4a09-8a6a-6ff9a296445a", "Target to Manual if BAD IN", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.TargettoManualIfBadIn.Help", "bff3cdd1-2f6b-4120-8219-ad789961be12", "Target to Manual if BAD IN", "Help BitEnumeration STATUS_OPTS")]
      TargettoManualIfBadIn = 0x00020,

      /// <summary>
      /// Uncertain if Limited
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.UncertainIfLimited", "2ce95d2d-67cd-45d0-b57e-d1306dee6e35", "Uncertain if Limited", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.UncertainIfLimited.Help", "bc585fc5-f983-420b-908c-2f2d9212a517", "Uncertain if Limited", "Help BitEnumeration STATUS_OPTS")]
      UncertainIfLimited = 0x00040,

      /// <summary>
      /// BAD if Limited
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.BadIfLimited", "88d93061-4a76-4b98-891a-1c641419c51d", "BAD if Limited", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.BadIfLimited.Help", "94b73a8c-bbb4-4a1d-877d-51b514273f87", "BAD if Limited", "Help BitEnumeration STATUS_OPTS")]
      BadIfLimited = 0x00080,

      /// <summary>
      /// Uncertain if Man mode
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.UncertainIfManMode", "07ded4f0-4687-4314-8aff-27d00faadc17", "Uncertain if Man mode", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.UncertainIfManMode.Help", "2a760e4a-dc6e-4bcb-a04d-2f9a255149cb", "Uncertain if Man mode", "Help BitEnumeration STATUS_OPTS")]
      UncertainIfManMode = 0x00100,

      /// <summary>
      /// Target to next permitted mode if BAD CAS_IN
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.TargetToNextPermittedModeIfBadCasIn", "cde5229e-1ab2-4391-9c6b-c80a7cc7ede1", "Target to next permitted mode if BAD CAS_IN", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.TargetToNextPermittedModeIfBadCasIn.Help", "b70e0435-f356-41a3-957a-39edc3aa4984", "Target to next permitted mode if BAD CAS_IN", "Help BitEnumeration STATUS_OPTS")]
      TargetToNextPermittedModeIfBadCasIn = 0x00200,

      /// <summary>
      /// Target to Man if BAD TRK_IN_D
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.TargetToManIfBadTrkInD", "f400395b-d94a-42de-8c39-886efe63f15a", "Target to Man if BAD TRK_IN_D", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.TargetToManIfBadTrkInD.Help", "e6e42d92-2943-40cb-9ae7-c132217283af", "Target to Man if BAD TRK_IN_D", "Help BitEnumeration STATUS_OPTS")]
      TargetToManIfBadTrkInD = 0x00400,

      /// <summary>
      /// IFS if BAD TRK_IN_D
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.IfsIfBadTrkInD", "7c176231-2959-4859-bbae-dbc678ca8015", "IFS if BAD TRK_IN_D", "BitEnumeration STATUS_OPTS")]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.IfsIfBadTrkInD.Help", "b382e587-b546-4ee4-8865-a92a8b1eec74", "IFS if BAD TRK_IN_D", "Help BitEnumeration STATUS_OPTS")]
      IfsIfBadTrkInD = 0x00800,
      /// <summary>
      /// Reserved
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.Reserved", "0d6dcb4a-d618-45c4-a25d-b2c2603ae66e", "Reserved {0}", "BitEnumeration STATUS_OPTS", 12)]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.Reserved.Help", "3bf081e7-6842-42c1-a6aa-8309c716ef49", "Reserved {0}", "Help BitEnumeration STATUS_OPTS", 12)]
      [EnumEntryVisible(false)]
      Reserved12 = 0x01000,
      /// <summary>
      /// Reserved
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.Reserved", "7a8208ce-4be8-4d8b-92cf-57f7058f4644", "Reserved {0}", "BitEnumeration STATUS_OPTS", 13)]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.Reserved.Help", "b79295cc-070d-4591-8d59-ac9db7c3da8a", "Reserved {0}", "Help BitEnumeration STATUS_OPTS", 13)]
      [EnumEntryVisible(false)]
      Reserved13 = 0x02000,
      /// <summary>
      /// Reserved
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.Reserved", "9c5c5fb1-ff8a-4d15-af1d-c5d5bbe5280c", "Reserved {0}", "BitEnumeration STATUS_OPTS", 14)]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.Reserved.Help", "10c686ae-3e71-44c8-a454-1f65413ba22a", "Reserved {0}", "Help BitEnumeration STATUS_OPTS", 14)]
      [EnumEntryVisible(false)]
      Reserved14 = 0x04000,
      /// <summary>
      /// Reserved
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EStatusOpts.Reserved", "bba0f456-17e5-48df-9127-216c1d849bd5", "Reserved {0}", "BitEnumeration STATUS_OPTS", 15)]
      [EnumEntryHelp(typeof(Strings), "EStatusOpts.Reserved.Help", "0a892ef0-7a83-47f4-8f2f-a7f9c9213ff8", "Reserved {0}", "Help BitEnumeration STATUS_OPTS", 15)]
      [EnumEntryVisible(false)]
      Reserved15 = 0x08000,
   }
}
