using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects
{
   /// <summary>
   /// DataObject used to send commands to the device manager.
   /// </summary>
   public class SessionFreezingCommandDataObject : CommandDataObject
   {
      public SessionFreezingCommandDataObject()
      {}

      public SessionFreezingCommandDataObject(Command value) : base(value)
      {}

      /// <summary>
      /// The flag is set after the base class finishes, so any value the base sets for
      /// FreezeBeforeWrite is overridden for every instance made from this prototype.
      /// </summary>
      public override void PrototypeCreationFinished()
      {
         base.PrototypeCreationFinished();

         // enable FreezeBeforeWrite
         FreezeBeforeWrite = true;
      }
   }
}
//= PrireLin.Frameworks.DataObjects.Transactions ===============================
