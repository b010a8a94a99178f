namespace PrireLin.DataTypes
{
  /// <summary>
  /// capabilities of a user. 
  /// used for FunctionExecutionService.IsFunctionEnabled
  /// </summary>
  public enum EUserCapabilities
  {
    /// <summary>
    /// invalid value
    /// </summary>
    None,

    /// <summary>
    /// minimum privileges of a user for simple devices
    /// </summary>
    Simple,

    /// <summary>
    /// minimum privileges for complex devices
    /// </summary>
    Full,
    
    /// <summary>
    /// capabilities of a user with LORVINOR Service role
    /// </summary>
    PFService
  }
}
