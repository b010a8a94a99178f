using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
  /// <summary>
  /// This class models the discrete input block of a Obtanor device "offline", i.e. independent of the device.
  /// It contains pure filtering logic, no actual communication is configured.
  /// </summary>
  /// <design>
  ///   <use-case ref="MSN.13_Obtanor/1_Requirements/UC 3.4.3 Request functional block data ,Version 02.06//>
  ///   <realizes>8f96259c-6fa5-4130-bc87-e5125d1713b1</realizes>
  /// </design>
  public class DIFunctionBlockOffline : DataObjectContainerBase
  {
    #region Parameters
    /// <summary>
    /// Device parameter Channel
    /// </summary>
    /// <design>
    ///   <realizes>7f9f35f5-feaf-40de-9ea2-f231540bc3d7</realizes>
    /// </design>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.CHANNEL.Label", "1e9ed33b-0f45-41df-a7d1-06c18827bcd8", "Channel", "Label of DI Function Block 'CHANNEL' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.CHANNEL.Help", "4a9ccc91-2f0f-4441-84a2-2be1b257d977", "Reference to the active Transducer Block which provides the measurement value to the Function Block.", "Help for DI Function Block 'CHANNEL' field")]
    [DAWritable]
    [NoConstraints]
    [DeviceParameterWritable]
    public U16DataObject CHANNEL;
    /// <summary>
    /// Device parameter Invert
    /// </summary>
    /// <design>
    ///   <realizes>e9015f64-8126-4f10-9eb2-4dcb4f5876e1</realizes>
    /// </design>
    [DeviceParameterWritable]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.INVERT.Help", "80e23fb2-da70-4af2-978c-14c4408521f2", "Indicates whether the input value should be logically inverted before it is stored in OUT.", "Help for DI Function Block 'INVERT' field")]
    [DAWritable]
    [ConstantDeviceFilter(typeof(U8ToBoolean))]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.INVERT.Label", "b87b4088-7062-42dc-8bb3-c9a7ea9b68ce", "Invert", "Label of DI Function Block 'INVERT' field")]
    [NoConstraints]
    public BooleanDataObject INVERT;
    /// <summary>
    /// Device parameter FSAFE_TYPE
    /// </summary>
    /// <design>
    ///   <realizes>958ce055-6294-4dbc-89b1-20ca4a53aa13</realizes>
    /// </design>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.FSAFE_TYPE.Label", "c1295a08-db00-4e3c-bda9-096ac5ad51d3", "Fail-safe behavior", "Label of DI Function Block 'FSAFE_TYPE' field")]
    [DAWritable]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.FSAFE_TYPE.Help", "073e1601-e67b-4337-ada3-3c775f89729c", "Defines reaction of the device, if a fault is detected.", "Help for DI Function Block 'FSAFE_TYPE' field")]
    [DynamicEnumerationDefault(2)]
    [NoConstraints]
    [DeviceParameterWritable]
    [ConstantDeviceFilter(typeof(U8ToI32))]
    [DynamicEnumerationEnum(typeof(EFsafeTypeXIFB))]
    public NonExtendableEnumerationDataObject FSAFE_TYPE;
    /// <summary>
    /// Device parameter FSAFE_VAL_D
    /// </summary>
    /// <design>
    ///   <realizes>8e03541a-bedc-4e9d-bc7f-5e436a51e31b</realizes>
    /// </design>
    [DeviceParameterWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.FSAFE_VAL_D.Label", "dcae28f2-565b-4af3-a886-312bc69fbe8d", "Fixed fail-safe value", "Label of DI Function Block 'FSAFE_VAL_D' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.FSAFE_VAL_D.Help", "4d952ea1-bd93-48a0-aa7e-2c5cc2daced3", "Default value for the OUT parameter, if a sensor or sensor electronic fault is detected. (Only used when Fail-safe behavior is set accordingly)", "Help for DI Function Block 'FSAFE_VAL_D' field")]
    [DAWritable]
    [NoConstraints]
    public U8DataObject FSAFE_VAL_D;



    #endregion
  }
}
