/*
 * Holds one slot's module-type choice for cyclic communication. The Module enumeration follows the
 * parent's CalteviaMode through a dependency and is writable only while both the parent's
 * ProtectedByChannelAssignment flag and the grandparent's CommunicationEnabled flag are false.
 * Decorate then labels it from the slot index and changes the default for low slots.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace Caltevia.DeviceModel.DataObjects
{
  public class ChannelAssignmentSlot : DataObjectContainerBase
  {
    /// <summary>
    /// The empty label here is replaced in Decorate by the slot-numbered label.
    /// </summary>
    [DynamicEnumerationDefault(257)]
    [DynamicLabel("")]
    [ConstantHelp("Caltevia.DeviceModel.Strings", "ChannelAssignment.Module.Help", "3cb9fadc-0aad-4eb1-beb2-34a4e28044b0", "Module Type selection for cyclic communication", "Channel Assignment")]
    [Dependency(typeof (CalteviaModeModuleTypeDependency), EConstraintDependencyUsage.Both, new string[] {"^.CalteviaMode"})]
    [DynamicEnumerationEnum(typeof (ESlotModule), new int[] {257})]
    [NoConstraints]
    [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, new string[] {"^.ProtectedByChannelAssignment", "^.^.CommunicationInformation.CommunicationEnabled"}, new object[] {false, false})]
    public NonExtendableEnumerationDataObject Module;

    /// <summary>
    /// Reads its zero-based index from the "Slot" context entry; the label shows it one-based, so
    /// index 0 reads "Slot 1".
    /// </summary>
    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
    {
      base.Decorate(name, forceInternal, initializationFinished, isSession);
      // The "Slot" entry must hold a U32Value; any other type makes the cast yield null, and
      // reading Value then throws.
      uint slotIndex = (this.Context["Slot"] as U32Value).Value;
      this.Module.Label = new LocalizedStringValue("Caltevia.DeviceModel.Strings", "ChannelAssignment.Module.Label", "97b10837-8e0f-4453-9e3c-31a797acff40", "Slot {0}", "Channel Assignment", new object[1]
      {
        slotIndex + 1U
      });
      // Slots 0..3 default to module 1028, and slots 4 and up keep the attribute default of 257.
      if (slotIndex >= 4U)
        return;
      // Default and initial value are both set, so each starts from Do_SpRbCb rather than 257.
      this.Module.DefaultValue = new I32Value((int)ESlotModule.Do_SpRbCb);
      this.Module.InitialVariantValue = new I32Value((int)ESlotModule.Do_SpRbCb);
    }
  }
}
