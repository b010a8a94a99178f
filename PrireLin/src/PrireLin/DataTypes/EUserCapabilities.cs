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
    eStandardUser = Simple,
    // The service role, under the name the base modules' static main port checks.
    ServiceEngineer = PFService,
    // The function descriptors' names: BASIC is what plain functions need, CALIBRATE what upload
    // and download need.
    BASIC = Simple,
    CALIBRATE = Full,
    // The GUI framework's (073) names: the service role, the observer (the lowest level), and the
    // levels that may change the configuration.
    Service = PFService,
    DtmDesignerServiceMode = PFService,
    DtmDesignerObserverMode = Simple,
    ConfigAllowed = Full,
    ConfigAndSimpleMMIActionsAllowed = PFService,
    // The FDT 1.2 host's (054) names: maintenance, planning engineer, OEM service and
    // administrator get the advanced level; the observer is the lowest level; the normal user
    // and the service role of the service-mode toggle, whose other mode is simulation; simulation
    // ranks below every declared level, so that no ">=" check lets it pass.
    eAdvancedUser = Full,
    UCAP_OBSERVER = Simple,
    ENORMAL = Simple,
    ESERVICE = PFService,
    ESIMULATION = -1,
    // The PnioComm function manager's (079) name for the level its configuration screens (device list,
    // topology scan) require: the level that may change the configuration.
    RequiresPID = Full,
    // The RalveZo function manager's (103) name for the normal user.
    User = Simple,
    // The Zenlavex function manager's (097) names for the level its online screens, firmware download
    // and device commands require: the level that may change the configuration.
    ExpertAccess = Full,
    ExpertAccessAuthenticated = Full,
    // The PnpbDtm function manager's (086) names: reading device data (online and diagnosis screens)
    // is the normal user's level, loading, saving and editing parameters the configuration level.
    CanReadDeviceParameters = Simple,
    CanLoadSaveAndEditParameters = Full,
    // The Caltevia function manager's (046) names: maintenance, which the FDT 1.2 host gives the
    // advanced level, and the safety role that may join it on the service functions.
    Maintenance = Full,
    Safety = Full
  }
}
