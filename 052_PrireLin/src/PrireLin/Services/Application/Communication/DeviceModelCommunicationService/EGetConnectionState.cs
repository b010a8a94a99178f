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
    Connected
  }
}
