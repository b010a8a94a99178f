using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.ProtocolSpecific.Obtanor;


namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
  /// <summary>
  /// This class models the discrete input block of a Obtanor device.
  /// </summary>
  /// <design>
  ///   <use-case ref="MSN.13_Obtanor/1_Requirements/UC 3.4.3 Request functional block data ,Version 02.06//>
  ///   <realizes>336072f0-5660-4097-b551-1a3a69f3216a</realizes>
  /// </design>
  public class DIFunctionBlock : DIFunctionBlockOffline
  {
    #region Parameters

    #region DS_102 (OUT_D)
    /// <summary>
    /// DS_102 (OUT_D)
    /// </summary>
    [ApplyTo("Value", typeof(DAWritableAttribute))]
    [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.OUT_D.Label", "0e80e7a9-0f9d-4b92-8b38-3a1228fa11f9", "OUT", "Label of DI Function Block 'OUT_D' field")]
    [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DIFunctionBlock.OUT_D.Help", "4068389c-221d-4aae-8c5c-e6cb44cdb8b9", "OUT_D is the output of the Function Block. The value is specified by the operator in MODE Man.", "Help for DI Function Block 'OUT_D' field")]
    public class DS_102_OUT_D : DS_102_DataRecord
    {
    }

    /// <summary>
    /// Device parameter OUT_D
    /// </summary>
    /// <design>
    ///   <realizes>077b0e21-e02a-4bc2-82d9-bdb7722412c1</realizes>
    /// </design>
    [ProcessClassAttributes]
    [DeviceParameterWritable]
    public DS_102_OUT_D OUT_D;
    #endregion

    #region DS_51 (SIMULATE_D)
    
    /// <summary>
    /// Device parameter SIMULATE_D
    /// </summary>
    /// <design>
    ///   <realizes>c6525cb2-74e9-41df-9f5a-b00701d80d97</realizes>
    /// </design>
    [DeviceParameterWritable]
    public DS_51_DataRecord SIMULATE_D;
    #endregion
    #endregion    
 
  }
}
