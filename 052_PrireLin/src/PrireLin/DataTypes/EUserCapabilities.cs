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
    PFService,

    // The callers name the lowest valid level under these names as well (the default of a
    // function manager and the level given to observers and operators).
    USER_CAPABILITY_SIMPLE_OPERATOR = Simple,
    eStandardUser = Simple
  }
}
