using System;
using System.Net;
using ProfinetIOStack;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  /// Face of the first generation of the Profinet IO stack (record access over a session on the
  /// stack's fixed port), which is not in the repository. It hands on to the stack's stand-in
  /// (stubs/ProfinetIOStack), which reaches the device over UDP.
  /// </summary>
  public static class ProfinetSupport
  {
    /// <summary>
    /// Addressing of one Profinet device connection.
    /// </summary>
    public sealed class ConnectionData : ProfinetConnectionData
    {
      public ConnectionData(ushort manufacturerId, ushort deviceTypeId, ushort stationIndex, ushort sessionKey, IPAddress ip, uint udpRetries, TimeSpan udpTimeout)
        : base(manufacturerId, deviceTypeId, stationIndex, sessionKey, ip, udpRetries, udpTimeout)
      {
      }
    }

    public static bool OpenConnection(ConnectionData connection, string localStationName, out string errorMessage)
    {
      return PnioClient.Connect(connection.Ip, PnioClient.WellKnownPort, connection.SessionKey, localStationName,
        connection.UdpRetries, connection.UdpTimeout, out errorMessage);
    }

    public static ProfinetResponse ProfinetRequest(ConnectionData connection, ProfinetRequest request, out bool noResponse)
    {
      return ProfinetSupportV2.Request(connection, PnioClient.WellKnownPort, false, request, out noResponse);
    }

    public static void CloseConnection(ConnectionData connection)
    {
      PnioClient.Release(connection.Ip, PnioClient.WellKnownPort, connection.SessionKey, connection.UdpRetries, connection.UdpTimeout);
    }
  }
}
