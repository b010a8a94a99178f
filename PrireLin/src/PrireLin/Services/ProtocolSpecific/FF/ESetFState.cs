using PrireLin.Infrastructure.Helper;
using PrireLin.Services.FF;


namespace PrireLin.Services.ProtocolSpecific.FF {
   /// <summary>
   /// Represents FState.
   /// </summary>
   public enum ESetFState {
      /// <summary>
      /// Uninitialized
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "ESetFState.Uninitialized", "40188c63-71ff-4c5f-aca8-5ff1c0cd5705", "Unintialized", "ESetFState used in SET_FSTATE")]
      [EnumEntryHelp(typeof(Strings), "ESetFState.Uninitialized.Help", "46041d3b-9bf5-4dbe-990e-786ee9afdd20", "Unintialized", "ESetFState used in SET_FSTATE")]
      Uninitialized = 0,

      /// <summary>
      /// Off
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "ESetFState.Off", "d8a6d381-5eac-4419-937a-09cfdc0821e8", "Off", "ESetFState used in SET_FSTATE")]
      [EnumEntryHelp(typeof(Strings), "ESetFState.Off.Help", "8392c2e6-3ceb-4061-b0e9-3d80e5b3a4d5", "Off", "ESetFState used in SET_FSTATE")]
      Off = 1,


      /// <summary>
      /// Set
      /// </summary>
      [EnumEntryLabel(typeof(Strings), "ESetFState.Set", "f8ec3da4-95db-4a36-8691-8303924c84c0", "Set", "ESetFState used in SET_FSTATE")]
      [EnumEntryHelp(typeof(Strings), "ESetFState.Set.Help", "debd7e67-50c7-414e-8282-a329cf0a4726", "Set", "ESetFState used in SET_FSTATE")]
      Set = 2,
   }
}
