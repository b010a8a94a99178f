using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Specifies the current state of a communication connection.
  /// </summary>
  public enum EGetConnectionState
  {
    /// <summary>
    /// Device is disconnected
    /// </summary>
    Disconnected,
    
    /// <summary>
    /// Device is connected
    /// </summary>
    Connected,

    // The callers name the two states under these names as well.
    NotConnected = Disconnected,
    NotOpen = Disconnected,
    CONNECTION_NOT_ESTABLISHED = Disconnected,
    Open = Connected,
    Closed = Disconnected
  }
}
