namespace PrireLin.Services.ProtocolSpecific.Ethernet {
  /// <summary>
  /// Shared const values for the ethernet tunnel.
  /// </summary>
  public abstract class EthernetTunnelCommunicationContext {

    /// <summary>
    /// The key value used for the ethernet tunnel.
    /// </summary>
    public const string KeyTunnel = "EthernetTunnel";

    /// <summary>
    /// Contructor
    /// </summary>
    protected  EthernetTunnelCommunicationContext() {
    }

  }
}
