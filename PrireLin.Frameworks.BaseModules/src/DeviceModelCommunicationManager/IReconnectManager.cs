namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
  /// <summary>
  /// <para>Interface defining methods needed for connection management</para>
  /// </summary>
  public interface IReconnectManager
  {
    /// <summary>
    /// The client whose TryConnect is called when a reconnect is attempted.
    /// </summary>
    IReconnectManagerClient Client { get; set; }
    bool AutomaticReconnect { get; set; }

    /// <summary>
    /// These calls mark or clear whether a reconnect is pending; ExternalReconnectTrigger starts an
    /// attempt from outside.
    /// </summary>
    void ReconnectNecessary();
    void NoReconnectNecessary();
    void ExternalReconnectTrigger();
  }
}
