/*
 * Session variant of the offline AI function block that adds a localized tagged channel name
 * field.
 */
namespace RalveZo.DeviceModel.DataObjects
{
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

  public class AIFunctionBlockOfflineSession : AIFunctionBlockOffline
  {
    #region XDataObject members
    /// <summary>
    /// Excluded from constraints and revert, and declared dependent on the
    /// StdBlockParameters.TAG_DESC path.
    /// </summary>
    [NoConstraints, NoRevert, Dependency(typeof(TaggedChannelNameDependency), "StdBlockParameters.TAG_DESC")]
    public LocalizedStringDataObject TaggedChannelName;
    #endregion
  }
}
