using System;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.FF;
using PrireLin.Infrastructure;

namespace PrireLin.Services.ProtocolSpecific.FF {
   /// <summary>
   /// Represents extended RESOURCE parameter.
   /// </summary>
   public enum EResourceWriteLock {
      /// <summary>
      /// Uninitialized
      /// </summary>
      [EnumEntrySelectable(false)]
      [EnumEntryVisible(false)]
      [EnumEntryLabel(typeof(Strings), "EResourceWriteLock.Uninitialized", "17216c3d-1cdc-491c-ab20-7f05767b25ee", "Uninitialized", "EResourceWriteLock")]
      Uninitialized = 0,

      /// <summary>
      /// Unlocked
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceWriteLock.Unlocked", "e3b80cc1-95da-4c0c-8a15-011c563c7048", "Unlocked", "EResourceWriteLock")]
      Unlocked = 1,

      /// <summary>
      /// Locked
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceWriteLock.Locked", "6bea5966-b8a7-4471-b70f-67612fbed774", "Locked", "EResourceWriteLock")]
      Locked = 2,
   }

   /// <summary>
   /// Represents extended RESOURCE parameter.
   /// </summary>
   public enum EResourceState {
      /// <summary>
      /// Undefined
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceState.Undefined", "69877746-3c49-4b90-9b2f-a92247091bd6", "Undefined", "EResourceState")]
      Undefined = 0,

      /// <summary>
      /// Start/Restart
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceState.Start_Restart", "69c7a9f9-36c2-4bbc-9923-f7b05be3bff4", "Start/Restart", "EResourceState")]
      Start_Restart = 1,

      /// <summary>
      /// Initialization
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceState.Initialization", "1a61d10c-3726-4190-97c8-62f8ec021460", "Initialization", "EResourceState")]
      Initialization = 2,

      /// <summary>
      /// On-Line Linking
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceState.OnlineLinking", "74f57108-bc9a-4405-b1bb-1aa0ecff7281", "On-Line Linking", "EResourceState")]
      OnlineLinking = 3,

      /// <summary>
      /// On-Line
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceState.Online", "64d66042-dbd1-48da-bcf3-60d059935553", "On-Line", "EResourceState")]
      Online = 4,

      /// <summary>
      /// Standby
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceState.Standby", "01ed3e49-b883-4c62-9a98-f4623ce3be89", "Standby", "EResourceState")]
      Standby = 5,

      /// <summary>
      /// Failure
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceState.Failure", "31b71e42-0f07-41cc-819d-28f7bed0764a", "Failure", "EResourceState")]
      Failure = 6,
   }

   /// <summary>
   /// Represents extended RESOURCE parameter.
   /// </summary>
   [Flags]
   public enum EResourceFeatures : uint {
      /// <summary>
      /// Unicode
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.UnicodeStrings", "ebc45610-ea47-455c-873e-ea79d0e249aa", "Unicode", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.UnicodeStrings.Help", "d4fc5def-f7bb-43e8-a177-9e5e66b54ab4", "Unicode strings", "EResourceFeatures")]
      UnicodeStrings = 0x0001,
      /// <summary>
      /// Reports
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.Reports", "90741e49-537a-48c5-803a-dbbe0b957794", "Reports", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.Reports.Help", "859ed6b9-5bc0-4f04-bb46-723fa9099971", "Reports supported", "EResourceFeatures")]
      Reports = 0x0002,
      /// <summary>
      /// Fault state
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.FaultState", "b80d3d03-a03b-4f64-a41f-cd6befcc16c0", "Fault state", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.FaultState.Help", "60ed5584-7017-4d72-af37-53fb326784f3", "Fault State supported", "EResourceFeatures")]
      FaultState = 0x0004,
      /// <summary>
      /// Soft write lock
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.SoftWriteLock", "430a5ec1-7cd8-492e-9b4f-da8942aba7d4", "Soft write lock", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.SoftWriteLock.Help", "e23bef47-766e-4c6c-b6af-d84ca2654f1a", "Soft Write lock supported", "EResourceFeatures")]
      SoftWriteLock = 0x0008,
      /// <summary>
      /// Hard write lock
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.HardWriteLock", "33da8eb4-8601-43dc-b95c-0f2d10a91240", "Hard write lock", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.HardWriteLock.Help", "22531e79-ff6d-47bb-bf39-178d76613733", "Hard Write lock supported", "EResourceFeatures")]
      HardWriteLock = 0x0010,
      /// <summary>
      /// Output readback
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.OutputReadback", "c7a190f9-3617-4178-921c-b498e9c2aca5", "Output readback", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.OutputReadback.Help", "94a528a8-2300-44d4-90d6-9c19f61c708c", "Output readback supported", "EResourceFeatures")]
      OutputReadback = 0x0020,
      /// <summary>
      /// Direct write
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.DirectWrite", "a519ed1a-d375-4ac0-96a1-bd7dc959a2c7", "Direct write", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.DirectWrite.Help", "71a327d5-1ba1-452e-b1a6-729dcbbbf8be", "Direct write to output hardware", "EResourceFeatures")]
      DirectWrite = 0x0040,
      /// <summary>
      /// Change of BYPASS
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.ChangeOfBypass", "65e0784a-a426-4558-a9ca-37cb6fc508c7", "Change of BYPASS", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.ChangeOfBypass.Help", "a1a8b59c-e792-4d5d-ad21-04f2f44d2ad0", "Change of BYPASS in an automatic mode", "EResourceFeatures")]
      ChangeOfBypass = 0x0080,
      /// <summary>
      /// MVC Report
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.MVCReport", "164fc3ee-c3b8-4f69-83cd-d2500dc5ac11", "MVC Report", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.MVCReport.Help", "6bbcc5a1-bc06-4cac-b4f4-47744d6df5ff", "MVC Report Distribution supported", "EResourceFeatures")]
      MVCReport = 0x0100,
      /// <summary>
      /// MVC Publishing
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.MVCPublishing", "1f5b9a64-2df2-49ee-9d23-1e5be95816ff", "MVC Publishing", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.MVCPublishing.Help", "6a871c00-3e88-448f-aae6-7dba77cac706", "MVC Publishing/Subscribing supported", "EResourceFeatures")]
      MVCPublishing = 0x0200,
      /// <summary>
      /// Multi-bit Alarm (Bit-Alarm) support
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.MultiBitAlarm", "39e84e32-36cd-40e4-81f5-dc8087cbcead", "Multi-bit Alarm", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.MultiBitAlarm.Help", "5048bcbe-d216-4ca3-9362-c4fa77933a1e", "Multi-bit Alarm (Bit-Alarm) Support", "EResourceFeatures")]
      MultiBitAlarm = 0x0400,
      /// <summary>
      /// FB_Action requires Restart/Relink signal
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.RestartAfterFBAction", "194c8385-47d1-4c3d-8a97-5d3bf3ba6e99", "Restart after FB_Action", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.RestartAfterFBAction.Help", "5621b390-4bcc-4392-be7c-e5b7dbde5256", "Restart/Relink required after using FB_Action", "EResourceFeatures")]
      RestartAfterFBAction = 0x0800,
      /// <summary>
      /// Deferral of inter-parameter write checks
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.DeferralInterParameterWriteChecks", "dd6f569a-ba4c-44b3-86d5-7544f883d90b", "Deferral write checks", "EResourceFeatures")]
      [EnumEntryHelp(typeof(Strings), "EResourceFeatures.DeferralInterParameterWriteChecks.Help", "aa97b7fb-2c08-4b89-a03b-d207c5f62388", "Deferral of Inter-Parameter Write Checks", "EResourceFeatures")]
      DeferralInterParameterWriteChecks = 0x1000,
      /// <summary>
      /// Reserved
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.Reserved", "1eecfe1d-04a0-41d5-8358-9381700f48b8", "Reserved {0}", "EResourceFeatures.Reserved13", 13)]
      [EnumEntryVisible(false)]
      Reserved13 = 0x2000,

      /// <summary>
      /// Reserved
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.Reserved", "7018467f-4707-48b2-a15f-8c2d034e51c3", "Reserved {0}", "EResourceFeatures.Reserved14", 14)]
      [EnumEntryVisible(false)]
      Reserved14 = 0x4000,
      /// <summary>
      /// Reserved
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "EResourceFeatures.Reserved", "c83b6473-a18c-4301-9d7f-0bf99884af1d", "Reserved {0}", "EResourceFeatures.Reserved15", 15)]
      [EnumEntryVisible(false)]
      Reserved15 = 0x8000,
   }
}
