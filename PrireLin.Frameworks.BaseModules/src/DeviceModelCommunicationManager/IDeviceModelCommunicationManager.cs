using System;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
  /// <summary>
  /// <para>Interface definding methods and events of a DeviceModelCommunicationManager</para>
  /// </summary>
  public interface IDeviceModelCommunicationManager : IConnectionManagerClient, 
    IReconnectManagerClient
  {
    /// <summary>
    /// <para>Event to be raised when connection state is changed</para>
    /// </summary>
    event EventHandler<ConnectionStateChangedEventArgs> ConnectedDisconnectedChangedEvent;

    /// <summary>
    /// <para>Event to be raised with all connection state changes</para>
    /// </summary>
    event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChangedEvent;

    /// <summary>
    /// <para>Event raised when connection try failed</para>
    /// </summary>
    event EventHandler ConnectionTryFailedEvent;

    /// <summary>
    /// <para>Access to the reconnect manager</para>
    /// </summary>
    IReconnectManager ReconnectManager { get; set; }
    /// <summary>
    /// <para>Access to the connect/disconnect manager</para>
    /// </summary>
    IConnectionManager ConnectionManager { get; set; }

    /// <summary>
    /// <para>Access to the connect/disconnect desired flag</para>
    /// </summary>
    bool CommunicationDesired { get; set; }

    /// <summary>
    /// <para>Connection handle opened by this manager</para> 
    /// </summary>
    ConnectionHandle ConnectionHandle { get; }

    /// <summary>
    /// <para>Current state of connection.</para>
    /// </summary>
    EConnectionState ConnectionState { get; }

    /// <summary>
    /// <para>Sets the protection flag to let the connection persist</para>
    /// </summary>
    void ProtectConnection();

    /// <summary>
    /// <para>Resets the protection flag for manual disconnect</para>
    /// </summary>
    void UnprotectConnection();

    /// <summary>
    /// <para>Sequence implementation to wait until all open sequences are finished</para>
    /// </summary>
    /// <param name="context"><para>Execution context.</para></param>
    void Sequence_WaitUntilIdle(SequenceContext context);

    /// <summary>
    /// <para>Sets <see cref="CommunicationAllowed"/> state from outside</para>
    /// </summary>
    /// <param name="allowed"><para>Communication allowed flag state</para></param>
    void SetCommunicationAllowedState(bool allowed);
  }
}
