using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
  /// <summary>
  /// Base class providing common parameters of offline function blocks
  /// </summary>
  /// <design>
  ///   <realizes>3704aa67-aff4-4b04-9769-3cb2cdef781e</realizes>
  /// </design>
  public abstract class FFOfflineBlock: DataObjectContainerBase
  {
    #region Parameters

    /// <summary>
    /// Device parameter BLOCK_TAG
    /// </summary>
    /// <design>
    ///   <hlr-ref ref="EA.1004"/>
    ///   <hlr-ref ref="EA.1005"/>
    /// </design>
    /// <design>
    ///   <realizes>58ef5f37-3a68-4c39-abe4-050a04cf58a2</realizes>
    /// </design>
    [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.BLOCK_TAG", "66292348-83d0-468a-96a6-be5ba3d1c257", "BLOCK_TAG", "Label for the BLOCK_TAG in the BLOCK_OBJECT)")]
    [ConstantStringValidationRegex(@".*", 0, 32)]
    [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 32)]
    [Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), Usage = EConstraintDependencyUsage.SessionOnly)]
    [DeviceParameterWritable]
    [DAWritable]
    [ConstantContextEntry("RefreshType", Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Freezable)]
    [Persistent]
    public StringDataObject BLOCK_TAG;
    /// <summary>
    /// Device parameter TAG_DESC
    /// </summary>
    /// <design>
    ///   <hlr-ref ref="EA.1007"/>
    /// </design>
    /// <design>
    ///   <realizes>a59f9f6b-65b1-4f25-9c12-01911e986b7b</realizes>
    /// </design>
    [Persistent]
    [DeviceParameterWritable]
    [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
    [Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), Usage = EConstraintDependencyUsage.SessionOnly)]
    [ConstantStringValidationRegex(@".*", 0, 32)]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "TAG_DESC", "20e78539-cd04-4c4b-8581-552b5c0052c9", "TAG_DESC", "TAG_DESC Label")]
    [DAWritable]
    [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "TAG_DESC.Error", "d994a802-da2f-4c76-a15e-d49e94a85aba", "TAG description", "TAG_DESC help")]
    [ConstantContextEntry("RefreshType", Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Freezable)]
    [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 32)]
    public StringDataObject TAG_DESC;

    /// <summary>
    /// Device parameter STRATEGY
    /// </summary>
    /// <design>
    ///   <hlr-ref ref="EA.1009"/>
    /// </design>
    /// <design>
    ///   <realizes>089fab45-888f-4483-b1b8-43485df933bd</realizes>
    /// </design>
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "STRATEGY", "171b9aee-2a00-4595-bcdc-ef0182061c1c", "STRATEGY", "STRATEGY Label")]
    [DeviceParameterWritable]
    [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "STRATEGY.Error", "97e49b1b-d297-4bd5-ad3e-8883dd593aac", "STRATEGY help", "STRATEGY help")]
    [NoConstraints]
    [ConstantContextEntry("RefreshType", Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Freezable)]
    [DAWritable]
    [Persistent]
    public U16DataObject STRATEGY;
    /// <summary>
    /// Device parameter ALERT_KEY
    /// </summary>
    /// <design>
    ///   <realizes>e332ded1-11d0-45f2-bbce-c4faad9c106b</realizes>
    /// </design>
    [ConstantU8Max(255)]
    [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "ALERT_KEY.Error", "6c624047-00aa-4087-976b-295a133c710e", "ALERT_KEY help", "ALERT_KEY help")]
    [DAWritable]
    [ConstantContextEntry("RefreshType", Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Freezable)]
    [Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    [NoConstraints]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "ALERT_KEY", "bbfd4073-cda0-44b4-8562-dac9baeaad19", "ALERT_KEY", "ALERT_KEY Label")]
    [Persistent]
    [ConstantU8Min(1)]
    [DeviceParameterWritable]
    public U8DataObject ALERT_KEY;

    /// <summary>
    /// Device parameter MODE_BLK
    /// </summary>
    /// <design>
    ///   <use-case ref="15_FF_Device_Specific_DTM/1_UCD/UCD_8387"/>
    ///   <hlr-ref ref="EA.1011"/>
    /// </design>
    /// <design>
    ///   <realizes>7edfc89c-6109-449a-b279-28e5ab50a48a</realizes>
    /// </design>
    [DeviceParameterWritable]
    public FFModeBlkRecord MODE_BLK;

    /// <summary>
    /// Device ST_REV of the last upload/download transaction
    /// </summary>
    /// <design>
    ///   <realizes>eec26b9f-fdf8-4915-9303-74a0ae717169</realizes>
    /// </design>
    [Persistent]
    [NoConstraints]
    public U16DataObject Last_UpDownload_ST_REV;


    #endregion

    /// <design>
    ///   <realizes>3dc6284c-af27-462b-8ad8-cc3d642e110f</realizes>
    /// </design>
    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
    {
      // The base decoration runs first. The mode handling below walks Treenode, so it follows the
      // base decoration rather than preceding it. Only session instances get mode-dependent
      // writability. Other instances keep the writable state given by their attributes.
      base.Decorate(name, forceInternal, initializationFinished, isSession);
      // Adjust the writable state of Block mode dependent parameters according to the current block mode
      if (isSession) InitializeBlockModeHandling();
    }

    /// <summary>
    /// Adjust the writable state of block mode dependent parameters wrt. the current block mode
    /// </summary>
    /// <design>
    ///   <realizes>6f9fe5e0-7c92-45f8-84d9-082506c30f1c</realizes>
    /// </design>
    protected virtual void InitializeBlockModeHandling()
    {
      // The default implementation enables all parameters which are marked with a "WritableInBlockMode" custom property.
      var visitor = new CustomPropertiesCollectorVisitor("WritableInBlockMode");
      // The walk covers the whole hierarchy under this block, including members of nested records
      // such as MODE_BLK.NORMAL. Any data object that carries the "WritableInBlockMode" property
      // is collected, whatever modes it lists.
      Treenode.VisitHierarchy(visitor);
      // An offline block has no current mode to follow, so every mode-dependent parameter is made
      // writable here. Nothing is set back to read-only. FFOnlineBlock overrides this method and
      // enables only the parameters that match the target mode. Every collected object has to
      // implement IDataObjectStateWritable, or the cast throws InvalidCastException.
      foreach (var dataObject in visitor.Result)
      {
        ((IDataObjectStateWritable)dataObject).IsDAWritable = true;
      }
    }
  }
}
