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

    // The callers name these states under these names as well.
    StandBy = Standby,
    CONNECTED = Connected,
    ConnectionEstablished = Connected,
    Defective = Disturbed
  }
    
}
