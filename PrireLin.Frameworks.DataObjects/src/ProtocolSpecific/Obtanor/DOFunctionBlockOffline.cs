using PrireLin.DataTypes;
using PrireLin.Services.Units;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
  /// <summary>
  /// Offline parameter set of a digital output function block. Each field is bound to a device
  /// parameter through its attributes. A field whose device value has a different type carries a
  /// device filter, such as U8ToBoolean or U8ToI32.
  /// </summary>
  public class DOFunctionBlockOffline : DataObjectContainerBase
  {
    /// <summary>
    /// Reference to the active Transducer Block and its parameter which provides the actual position of the final control element (FEEDBACK_VALUE_D).
    /// </summary>
    [DeviceParameterWritable]
    [DAWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.IN_CHANNEL.Label", "173ef3cd-bb1d-4770-9cd7-57c50d978285", "In Channel", "Label of DO Function Block 'IN_CHANNEL' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.IN_CHANNEL.Help", "a8289c8b-66c8-4c88-81e3-7eacc5a9a11f", "Reference to the active Transducer Block and its parameter which provides the actual position of the final control element (FEEDBACK_VALUE_D).", "Help for DO Function Block 'IN_CHANNEL' field")]
    [NoConstraints]
    public U16DataObject IN_CHANNEL;

    /// <summary>
    /// Indicates whether the Setpoint should be logically inverted before writing to Out in mode AUTO or RCAS
    /// </summary>
    [DeviceParameterWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.INVERT.Label", "c78d4e5a-e193-49fe-94bb-480d8878889d", "Invert", "Label of DO Function Block 'INVERT' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.INVERT.Help", "b9e21964-bd76-4e1a-9fe8-f399ab872120", "Indicates whether the Setpoint should be logically inverted before writing to Out in mode AUTO or RCAS.", "Help for DO Function Block 'INVERT' field")]
    [NoConstraints]
    [DAWritable]
    [ConstantDeviceFilter(typeof(U8ToBoolean))]
    public BooleanDataObject INVERT;

    /// <summary>
    /// Time in seconds from detection of failure of the actual used Setpoint to the action of the block if the condition still exists.
    /// </summary>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.FSAFE_TIME.Label", "9dff9b8d-570e-4acf-85cc-cea4e57b9491", "Fail-safe time", "Label of DO Function Block 'FSAFE_TIME' field")]
    [DAWritable]
    [DynamicUnit(UnitEnum.Second)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.FSAFE_TIME.Help", "26c024e7-0146-40bc-920a-45da4a5e0b21", "Time in seconds from detection of failure of the actual used Setpoint to the action of the block if the condition still exists.", "Help for DO Function Block 'FSAFE_TIME' field")]
    [NoConstraints]
    [DeviceParameterWritable]
    public FloatDataObject FSAFE_TIME;

    /// <summary>
    /// Defines reaction of the device, if a fault is detected.
    /// </summary>
    [DynamicEnumerationEnum(typeof(EFsafeTypeXOFB))]
    [DynamicEnumerationDefault(2)]
    [ConstantDeviceFilter(typeof(U8ToI32))]
    [DeviceParameterWritable]
    [DAWritable]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.FSAFE_TYPE.Help", "38c50bf2-642d-4043-ae83-3f7656b8e14f", "Defines reaction of the device, if a fault is detected.", "Help for DO Function Block 'FSAFE_TYPE' field")]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.FSAFE_TYPE.Label", "67f323bc-bd08-4a45-9b01-57352d81198c", "Fail-safe behavior", "Label of DO Function Block 'FSAFE_TYPE' field")]
    [NoConstraints]
    public NonExtendableEnumerationDataObject FSAFE_TYPE;

    /// <summary>
    /// Default value for the OUT parameter, if a sensor or sensor electronic fault is detected. (Only used when Fail-safe behavior is set accordingly)
    /// </summary>
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.FSAFE_VAL_D.Label", "6a5d90b6-1baa-4306-bd2a-b3c58b171721", "Fixed fail-safe value", "Label of DO Function Block 'FSAFE_VAL_D' field")]
    [NoConstraints]
    [DeviceParameterWritable]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.FSAFE_VAL_D.Help", "847080c7-02de-4275-a92c-e2ea77919de0", "Default value for the OUT parameter, if a sensor or sensor electronic fault is detected. (Only used when Fail-safe behavior is set accordingly)", "Help for DO Function Block 'FSAFE_VAL_D' field")]
    [DAWritable]
    public U8DataObject FSAFE_VAL_D;

    /// <summary>
    /// Reference to the active Transducer Block and its parameter which provides the position for the final control element (POSITIONING_VALUE_D).
    /// </summary>
    [DAWritable]
    [NoConstraints]
    [DeviceParameterWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.OUT_CHANNEL.Label", "4197f212-7ae3-4f36-99a1-3850b1bf6b45", "OUT channel", "Label of DO Function Block 'OUT_CHANNEL' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.OUT_CHANNEL.Help", "d24e0d5f-2c98-41f5-8e91-a4252a9a258d", "Reference to the active Transducer Block and its parameter which provides the position for the final control element (POSITIONING_VALUE_D).", "Help for DO Function Block 'OUT_CHANNEL' field")]
    public U16DataObject OUT_CHANNEL;
  }
}
