namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
  /// <summary>
  /// <para>Interface for the client for the reconnection manager</para>
  /// </summary>
  public interface IReconnectManagerClient
  {
    /// <summary>
    /// Called by the reconnect manager for each attempt to connect.
    /// </summary>
    void TryConnect();
  }
}
