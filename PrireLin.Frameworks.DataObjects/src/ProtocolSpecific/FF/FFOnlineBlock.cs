using System.Diagnostics.CodeAnalysis;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.ProtocolSpecific.FF;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
  /// <summary>
  /// Base class providing common parameters of online function blocks.
  /// </summary>
  /// <design>
  ///   <use-case ref="15_FF_Device_Specific_DTM/1_UCD/UCD_15158"/>
  ///   <use-case ref="15_FF_Device_Specific_DTM/1_UCD/UCD_15638"/>
  ///   <hlr-ref ref="EA.1016"/>
  ///   <hlr-ref ref="EA.1017"/>
  ///   <hlr-ref ref="EA.1012"/>
  ///   <hlr-ref ref="EA.1019"/>
  ///   <tested-by ref="ITC.96738"/>
  ///   <tested-by ref="ITC.96737"/>
  /// </design>
  /// <design>
  ///   <realizes>7323ab7b-4ed1-4190-9560-91f612bc42da</realizes>
  /// </design>
  [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "u16")]
  public abstract class FFOnlineBlock: FFOfflineBlock, ISyncSubscriber
  {
    /// <summary>
    /// List of data objects which is influenced according to the current block mode
    /// </summary>
    /// <design>
    ///   <realizes>c63eafad-9c99-4fed-af4c-faad18142307</realizes>
    /// </design>
    private IDataObjectBase[] _modeDependentParameters;

    #region Parameters

    /// <summary>
    /// Device parameter EXECUTION_PERIOD
    /// </summary>
    /// <design>
    ///   <realizes>3ead3e23-40c1-46fc-8e5d-47509d3cbc83</realizes>
    /// </design>
    [DeviceParameter]
    [NoConstraints]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.EXECUTION_PERIOD", "6eb0f12f-d01f-4c2c-99d4-9de7647d1943", "EXECUTION_PERIOD", "Label for the EXECUTION_PERIOD in the BLOCK_OBJECT)")]
    public U32DataObject EXECUTION_PERIOD;
    /// <summary>
    /// Device parameter NEXT_FB_TO_EXECUTE
    /// </summary>
    /// <design>
    ///   <realizes>ed540cc6-057f-4879-861b-c71214b7178e</realizes>
    /// </design>
    [NoConstraints]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.NEXT_FB_TO_EXECUTE", "72890d30-0c65-48fb-8333-a44f12cb5150", "NEXT_FB_TO_EXECUTE", "Label for the NEXT_FB_TO_EXECUTE in the BLOCK_OBJECT)")]
    [DeviceParameter]
    public U16DataObject NEXT_FB_TO_EXECUTE;
    /// <summary>
    /// Device parameter DD_MEMBER
    /// </summary>
    /// <design>
    ///   <realizes>95402079-ac19-4bbc-a4ff-1028129c90ab</realizes>
    /// </design>
    [DeviceParameter]
    [NoConstraints]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.DD_MEMBER", "4a9ba7a0-9de9-4dbf-852c-6aef5ffaa170", "DD_MEMBER", "Label for the DD_MEMBER in the BLOCK_OBJECT)")]
    public U32DataObject DD_MEMBER;
    /// <summary>
    /// Device parameter DD_ITEM
    /// </summary>
    /// <design>
    ///   <realizes>675ca009-2841-404c-86a6-44af3a851cb1</realizes>
    /// </design>
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.DD_ITEM", "332ed861-00ed-456c-aeb9-1750501a1caa", "DD_ITEM", "Label for the DD_ITEM in the BLOCK_OBJECT)")]
    [NoConstraints]
    [DeviceParameter]
    public U32DataObject DD_ITEM;
    /// <summary>
    /// Device parameter DD_REVIS
    /// </summary>
    /// <design>
    ///   <realizes>ebb9fa88-72ea-4da7-b949-6ce1b244b597</realizes>
    /// </design>
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.DD_REVIS", "be92e4c3-8155-41fd-a40c-52f74c4eaedd", "DD_REVIS", "Label for the DD_REVIS in the BLOCK_OBJECT)")]
    [DeviceParameter]
    [NoConstraints]
    public U16DataObject DD_REVIS;
    /// <summary>
    /// Device parameter PROFILE
    /// </summary>
    /// <design>
    ///   <realizes>7098a808-7ce8-46d3-b20c-4b023dc55593</realizes>
    /// </design>
    [NoConstraints]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.PROFILE", "f543f132-4316-4e9f-8b75-8535473e79e9", "PROFILE", "Label for the PROFILE in the BLOCK_OBJECT)")]
    [DeviceParameter]
    public U16DataObject PROFILE;
    /// <summary>
    /// Device parameter PROFILE_REVISION
    /// </summary>
    /// <design>
    ///   <realizes>42cc5dac-7b6b-40ec-950d-fc677367d081</realizes>
    /// </design>
    [NoConstraints]
    [DeviceParameter]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.PROFILE_REVISION", "4af41cc6-71fb-4d9f-96a3-9bf2597df8ea", "PROFILE_REVISION", "Label for the PROFILE_REVISION in the BLOCK_OBJECT)")]
    public U16DataObject PROFILE_REVISION;
    /// <summary>
    /// Device parameter EXECUTION_TIME
    /// </summary>
    /// <design>
    ///   <realizes>bd221a6a-8040-47c4-93a2-c164f4876e7f</realizes>
    /// </design>
    [NoConstraints]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.EXECUTION_TIME", "51ee4804-a31c-4017-a219-5ea8f196b306", "EXECUTION_TIME", "Label for the EXECUTION_TIME in the BLOCK_OBJECT)")]
    [DeviceParameter]
    public U32DataObject EXECUTION_TIME;
    /// <summary>
    /// Device parameter NUM_OF_PARAMS
    /// </summary>
    /// <design>
    ///   <realizes>a380b778-0002-47ef-9e7b-a29e0faf1c7d</realizes>
    /// </design>
    [NoConstraints]
    [DeviceParameter]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.NUM_OF_PARAMS", "c9329564-e282-42ab-be4c-6e28ff8cfe2f", "NUM_OF_PARAMS", "Label for the NUM_OF_PARAMS in the BLOCK_OBJECT)")]
    public U16DataObject NUM_OF_PARAMS;
    /// <summary>
    /// Device parameter VIEWS_INDEX
    /// </summary>
    /// <design>
    ///   <realizes>6d424a10-4e82-4bca-a13a-145e7ed5230b</realizes>
    /// </design>
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.VIEWS_INDEX", "2d4242ee-a9c9-4fe1-8275-7acaf9fbf533", "VIEWS_INDEX", "Label for the VIEWS_INDEX in the BLOCK_OBJECT)")]
    [NoConstraints]
    [DeviceParameter]
    public U16DataObject VIEWS_INDEX;
    /// <summary>
    /// Device parameter NUMBER_VIEW_3
    /// </summary>
    /// <design>
    ///   <realizes>5ef955a9-81f9-4ecd-a7fb-fcc6416eaab3</realizes>
    /// </design>
    [DeviceParameter]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.NUMBER_VIEW_3", "2222764f-8ee5-4602-822b-3e85709a12ec", "NUMBER_VIEW_3", "Label for the NUMBER_VIEW_3 in the BLOCK_OBJECT)")]
    [NoConstraints]
    public U8DataObject NUMBER_VIEW_3;
    /// <summary>
    /// Device parameter NUMBER_VIEW_4
    /// </summary>
    /// <design>
    ///   <realizes>efc14ea6-8d21-4b8e-8d6e-4bcbfb11d116</realizes>
    /// </design>
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_OBJECT_Record.NUMBER_VIEW_4", "0dc518b2-d3dc-403b-b43f-b8a1fd0d6ab2", "NUMBER_VIEW_4", "Label for the NUMBER_VIEW_4 in the BLOCK_OBJECT)")]
    [DeviceParameter]
    [NoConstraints]
    public U8DataObject NUMBER_VIEW_4;

    /// <summary>
    /// Device parameter ST_REV
    /// </summary>
    /// <design>
    ///   <hlr-ref ref="EA.266"/>
    ///   <hlr-ref ref="EA.1020"/>
    ///   <tested-by ref="ITC.66982"/>
    ///   <tested-by ref="ITC.55419"/>
    /// </design>
    /// <design>
    ///   <realizes>2cf85335-aac8-4178-8917-9fcc82bbb288</realizes>
    /// </design>
    [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "ST_REV.Error", "0df0a456-d77d-4a3d-b6a9-f134f956e1a0", "Static revision of the device", "ST_REV help")]
    [DeviceParameter]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "ST_REV", "a305d728-ceac-4e9b-aa7d-945f237dc516", "ST_REV", "ST_REV Label")]
    [NoConstraints]
    public U16DataObject ST_REV;
    /// <summary>
    /// Device parameter BLOCK_ERR
    /// </summary>
    /// <design>
    ///   <realizes>193b26d8-ec07-4d9e-947e-1e420be6d964</realizes>
    /// </design>
    [ConstantDeviceFilter(1, typeof(U16ToU32))]
    [DeviceParameter]
    [NoConstraints]
    [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "BLOCK_ERR", "57f9c61d-093c-4c59-ba8b-1f225ef25f9c", "Block Error", "BLOCK_ERR Label")]
    [ConstantDeviceFilter(0, typeof(U16BitReverse))]
    public GenericNonExtendableBitEnumerationDataObject<EBlockError> BLOCK_ERR;
    #endregion

    /// <design>
    ///   <realizes>1fbfdb66-5c16-48f2-98d4-3323d8b63bf8</realizes>
    /// </design>
    protected override void InitializeBlockModeHandling()
    {
      // Collect all parameters which are marked with a "WritableInBlockMode" custom property
      // and track the target block mode to update their writable state.
      var visitor = new CustomPropertiesCollectorVisitor("WritableInBlockMode");
      // The set of mode-dependent parameters is collected once, when block-mode handling is
      // initialized. Data objects added to the tree later are not tracked.
      Treenode.VisitHierarchy(visitor);
      // The list is assigned before the subscription below. Any change indication that follows the
      // subscription therefore finds the list already set when UpdateDAWritableState iterates it.
      _modeDependentParameters = visitor.Result;
      // From here on, ChangedIndication recomputes writability when TARGET's value or flags change
      // and TARGET is source-synchronized.
      MODE_BLK.TARGET.AddListeningSubscriberFireUpdate(this);
    }

    #region ISyncSubscriber
    /// <inheritdoc/>
    public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
    {
      // Changes if the value or at least the flags have changed
      if (reason.ValueChanged || reason.FlagsChanged)
        // Only allow an update when in synchronous communication state
        if (MODE_BLK.TARGET.IsSourceSynchronized)
          UpdateDAWritableState();
    }

    /// <summary>
    /// A parameter is writable exactly when its WritableInBlockMode mask shares at least one bit
    /// with TARGET. For example, mask 0x08 and target 0x18 give 0x08, so the parameter is writable.
    /// Mask 0x08 and target 0x10 give 0, so it is read-only. Unlike the offline default, this can
    /// also set parameters back to read-only.
    /// </summary>
    private void UpdateDAWritableState()
    {
      // Writability follows the requested mode in TARGET, not the mode reported in ACTUAL.
      var modesEnabled = MODE_BLK.TARGET.Value;
      // The unboxing cast only succeeds if the property is stored as a boxed uint or as an enum
      // with a uint underlying type. The collector only keeps objects whose property is non-null,
      // so the cast never sees null here. Each object also has to implement
      // IDataObjectStateWritable.
      foreach (IDataObjectBase dataObject in _modeDependentParameters)
      {
        ((IDataObjectStateWritable)dataObject).IsDAWritable = ((uint)dataObject.GetCustomProperty("WritableInBlockMode") & modesEnabled) != 0;
      }
    }
    #endregion
  }
}
