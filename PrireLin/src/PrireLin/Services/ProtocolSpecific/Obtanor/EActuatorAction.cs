using PrireLin.Infrastructure.Helper;
using PrireLin.Services.FF;

namespace PrireLin.Services.ProtocolSpecific.Obtanor {
   /// <summary>
  /// Enumeration for actuator action of a transducer block
   /// </summary>
   public enum EActuatorAction {
      /// <summary>
      /// Not initialized
      /// </summary>
      [EnumEntryLabel(typeof(Obtanor.Strings), "ActuatorAction.NotInitialized", "8f77d6b7-202e-4f87-bc0b-58dd75a9d740", "Not initialized", ".")]
      NotInitialized = 0,

      /// <summary>
      /// Opening
      /// </summary>
      [EnumEntryLabel(typeof(Obtanor.Strings), "ActuatorAction.Opening", "a73a0f05-de94-4d2d-9c57-7deb21137aed", "Opening", ".")]
      Opening = 1,

      /// <summary>
      /// Closing
      /// </summary>
      [EnumEntryLabel(typeof(Obtanor.Strings), "ActuatorAction.Closing", "9a3d923a-db91-407e-8191-9763d621a93b", "Closing", ".")]
      Closing = 2,

   }
}
