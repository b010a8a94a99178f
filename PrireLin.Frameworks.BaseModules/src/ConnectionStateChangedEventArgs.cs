/*
 * Carries the new connection state of a connection change as an event argument, so handlers can
 * branch on it.
 */
namespace PrireLin.Frameworks.BaseModules
{
  #region Using directives.
  using System;

  using DataTypes = PrireLin.DataTypes;
  #endregion

  public class ConnectionStateChangedEventArgs : EventArgs
  {
    public readonly DataTypes.EConnectionState ConnectionState;

    public ConnectionStateChangedEventArgs (DataTypes.EConnectionState connectionState)
    {
      ConnectionState = connectionState;
    }
  }
}
