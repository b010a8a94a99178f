using System;
using System.Net;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  /// Stand-in for the first generation of the Profinet IO stack (record access over a session
  /// with a fixed port), which is not in the repository. Like <see cref="ProfinetSupportV2"/> it
  /// keeps the connection data its callers build, but it reaches no device: opening fails with a
  /// message and requests end with noResponse = true.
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
      errorMessage = ProfinetSupportV2.NoStackMessage;
      return false;
    }

    public static ProfinetResponse ProfinetRequest(ConnectionData connection, ProfinetRequest request, out bool noResponse)
    {
      noResponse = true;
      return null;
    }

    public static void CloseConnection(ConnectionData connection)
    {
    }
  }
}
