using PrireLin.Infrastructure.Helper;

namespace PrireLin.DataTypes
{
  /// <summary>
  /// Used by the <see cref="PrireLin.Services.FunctionExecutionService.GetFunctionState"/> method.
  /// </summary>
  public enum FunctionState
  {
    /// <summary>
    /// Function is enabled.
    /// </summary>
    [EnumEntryLabel]
    Enabled = 0,
    /// <summary>
    /// Function can not be started because it is already opened and no more instances are allowed.
    /// </summary>
    [EnumEntryLabel("PrireLin.Services.Strings", "FunctionState.Disabled.MaxInstancesExceeded", "9eed72b5-00dc-4b6a-86af-6fd795a228af", "Function can not be started because it is already opened and no more instances are allowed.", "Help text which is shown when a gui element, which shall start a Function, is disabled because the maximum instances for this function is reached.")]
    DisabledMaxInstancesExceeded = 1,
    /// <summary>
    /// Function can not be started because of insufficient user rights.
    /// </summary>
    [EnumEntryLabel("PrireLin.Services.Strings", "FunctionState.Disabled.InsufficientUserRights", "61d12d97-7327-4c43-8e79-7ffc03b6956d", "Function can not be started because of insufficient user rights.", "Help text which is shown when a gui element, which shall start a Function, is disabled because the user has insufficient rights.")]
    DisabledUserCapabilities = 2,
    /// <summary>
    /// Function can not be started because at least one other functions of this category is already opened.
    /// </summary>
    [EnumEntryLabel("PrireLin.Services.Strings", "FunctionState.Disabled.MaxCategoryInstancesExceeded", "8fbb4450-a875-44fb-8bd0-bc8b7a3772f2", "Function can not be started because at least one other functions of this category is already opened.", "Help text which is shown when a gui element, which shall start a Function, is disabled because at least one other function of this category is already opened.")]
    DisabledCategory = 3,
    /// <summary>
    /// Function can not be started because it is an Online Function, but communication is not allowed.
    /// </summary>
    [EnumEntryLabel("PrireLin.Services.Strings", "FunctionState.Disabled.OnlineRequired", "7a1eeabc-a93e-47f8-9da6-1c0c23f3ec7a", "Function can not be started because it is an Online Function, but communication is not allowed.", "Help text which is shown when a gui element, which shall start a Function, is disabled because it is an online function bu no communication is allowed.")]
    DisabledOnlineRequired = 4,
    /// <summary>
    /// Function can not be started because an appropriate license is missing.
    /// </summary>
    [EnumEntryLabel("PrireLin.Services.Strings", "FunctionState.Disabled.MissingLicense", "41572dde-91d4-421b-a9a0-b8ee6327c17e", "Function can not be started because an appropriate license is missing.", "Help text which is shown when a gui element, which shall start a Function, is disabled because the license is missing.")]
    DisabledMissingLicense = 5,
    /// <summary>
    /// Function can not be started because of a custom reason.
    /// </summary>
    [EnumEntryLabel]
    DisabledCustom = 6,

    // The function manager names the reasons it sets under these names as well (no enum list or
    // label is made of this enum).
    NOT_ENABLED_MAXINSTANCERUNNING = DisabledMaxInstancesExceeded,
    NOT_ENABLED_FUNCTIONRUNNING = DisabledCategory,
    NOT_ENABLED_CAPABILITIES = DisabledUserCapabilities,
    NOT_ENABLED_ONLINESTATE = DisabledOnlineRequired
  }
}
