namespace PrireLin.DataTypes
{
  /// <summary>
  /// Connection status definition
  /// </summary>
  public enum EConnectionState 
  {
    /// <summary>
    /// No connection, identification or communication is disturbed
    /// </summary>
    Disturbed = 0,

    /// <summary>
    /// Disconnected to device
    /// </summary>
    Disconnected,

    /// <summary>
    /// Connected but waiting for a identification
    /// </summary>
    Standby,

    /// <summary>
    /// Disconnecting in progress
    /// </summary>
    Disconnecting,

    /// <summary>
    /// Connecting in progress
    /// </summary>
    Connecting,
    
    /// <summary>
    /// Identification in progress
    /// </summary>
    Identifying,

    /// <summary>
    /// Connected and identified
    /// </summary>
    Connected,

    /// <summary>
    /// Not connected while communication is allowed (the connection is pending)
    /// </summary>
    NotConnectedAllowedPending,

    // The callers name these states under these names as well.
    StandBy = Standby,
    CONNECTED = Connected,
    ConnectionEstablished = Connected,
    Defective = Disturbed,
    // The base modules' communication managers (065) name them so.
    Failed = Disturbed,
    Inactive = Disconnected,
    NotConnected = Disconnected,
    NotConnectedNotAllowed = Disconnected,
    Disabled = NotConnectedAllowedPending,
    OpenConnecting = Connecting,
    Establishing = Identifying,
    Initializing = Identifying,
    DataObjectCollectionInitializing = Identifying,
    Online = Connected,
    CommunicationAllowed = Connected,
    CloseConnecting = Disconnecting,
    Releasing = Disconnecting,
    // The GUI framework (073) names the phases of setting up the connection so: looking for the
    // device (Connecting) and identifying it on the bus (Identifying).
    Scanning = Connecting,
    BusSearch = Identifying
  }
    
}
