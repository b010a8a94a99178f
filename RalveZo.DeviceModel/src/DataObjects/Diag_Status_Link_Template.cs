/*
 * Base template for a diagnosis/status link. Its ApplyTo attributes mark both Status and Diagnosis
 * as DA-writable, persistent and propagation-inhibited, and it adds a container label and a
 * session-only hint text.
 */
namespace RalveZo.DeviceModel.DataObjects
{
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
  
  [ApplyTo("Status", typeof(DAWritableAttribute))]
  [ApplyTo("Diagnosis", typeof(PersistentAttribute))]
  [ApplyTo("Diagnosis", typeof(DAWritableAttribute))]
  [ApplyTo("Status", typeof(PersistentAttribute))]
  [ApplyTo("Diagnosis", typeof(ApplicablePropagationInhibitedAttribute))]
  [ApplyTo("Status", typeof(ApplicablePropagationInhibitedAttribute))]
  public class Diag_Status_Link_Template : Diag_Status_Link
  {
    #region XDataObject members
    /// <summary>
    /// Declared without a default string here, unlike SettingsDisabledHint.
    /// </summary>
    [NoConstraints]
    public LocalizedStringDataObject ContainerLabel;

    /// <summary>
    /// Has a fixed localized default text and is tied to Diagnosis through
    /// SourceSynchronizedForwarder, with Diagnosis's applicable state ignored, and it is kept only
    /// for the session.
    /// </summary>
    [NoConstraints]
    [ConstantLocalizedStringDefault("RalveZo.DeviceModel.Strings", "PhysicalBlock.DIAG_EVENT_SWITCH.DisabledHintGeneric", "f69babb4-7f4a-4d6b-8f35-428150d422db", "Settings available in Condensed diagnostic mode only.", "Text shown in diagnosis settings control when classic mode is set and therefore settings controls are hidden")]
    [SourceSynchronizedForwarder("Diagnosis", IgnoreApplicableState = true), SessionOnlyDataObject]
    public LocalizedStringDataObject SettingsDisabledHint;
    #endregion
  }
}
