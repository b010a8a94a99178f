using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
  /// <summary>
  /// <para>Interface defining methods to be called by a <see cref="ConnectionManager"/></para>
  /// </summary>
  public interface IConnectionManagerClient
  {
    /// <summary>
    /// <para>Called upon write abort to connection manager</para>
    /// </summary>
    /// <param name="handle"><para>The affected connection</para></param>
    /// <param name="parameters"><para>The close parameters</para></param>
    void ConnectionAbortedNotification(ConnectionHandle handle,
      AbortResponseParameters parameters);
  }
}
