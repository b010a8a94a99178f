using System;
using System.Collections.Generic;
using System.Net;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  /// Stand-in for the Profinet IO stack (connection-oriented record access over DCE/RPC and the
  /// endpoint mapper), which is not in the repository. It keeps the connection data its callers
  /// build, but it reaches no device: opening fails with a message, requests end with
  /// noResponse = true, and lookups find nothing.
  /// </summary>
  public static class ProfinetSupportV2
  {
    private const string NoStackMessage = "No Profinet IO stack is available in this installation.";

    /// <summary>
    /// Addressing of one Profinet device connection.
    /// </summary>
    public sealed class ConnectionData
    {
      public readonly ushort ManufacturerId;
      public readonly ushort DeviceTypeId;
      public readonly ushort StationIndex;
      public readonly ushort SessionKey;
      public readonly IPAddress Ip;
      public readonly ushort Port;
      public readonly uint UdpRetries;
      public readonly TimeSpan UdpTimeout;

      public ConnectionData(ushort manufacturerId, ushort deviceTypeId, ushort stationIndex, ushort sessionKey, IPAddress ip, ushort port, uint udpRetries, TimeSpan udpTimeout)
      {
        ManufacturerId = manufacturerId;
        DeviceTypeId = deviceTypeId;
        StationIndex = stationIndex;
        SessionKey = sessionKey;
        Ip = ip;
        Port = port;
        UdpRetries = udpRetries;
        UdpTimeout = udpTimeout;
      }

      /// <summary>
      /// How long a request may take with all its UDP retries.
      /// </summary>
      public uint ConnectionTimeoutMs
      {
        get { return (uint)(UdpTimeout.TotalMilliseconds * (UdpRetries + 1)); }
      }
    }

    public static bool OpenConnection(ConnectionData connection, string localStationName, out string errorMessage)
    {
      errorMessage = NoStackMessage;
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

    public static bool EpmLookup(IPAddress ip, out ushort deviceRole, out ushort interfacePortNumber, out ushort slotNumber, out ushort subslotNumber)
    {
      deviceRole = 0;
      interfacePortNumber = 0;
      slotNumber = 0;
      subslotNumber = 0;
      return false;
    }

    public static List<IPAddress> EpmScanInterface(IPAddress localInterface)
    {
      return new List<IPAddress>();
    }

    public static ProfinetResponse ImplicitRead(ConnectionData connection, ProfinetReadRequest request)
    {
      return null;
    }
  }
}
