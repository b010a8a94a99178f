using System;
using System.Collections.Generic;
using System.Net;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  /// Stand-in for the Profinet IO stack (connection-oriented record access over DCE/RPC and the
  /// endpoint mapper), which is not in the repository. It keeps the connection data its callers
  /// build, but it reaches no device: opening fails with a message, requests end with
  /// noResponse = true, lookups find nothing and record data is not parsed.
  /// </summary>
  public static class ProfinetSupportV2
  {
    internal const string NoStackMessage = "No Profinet IO stack is available in this installation.";

    /// <summary>
    /// Addressing of one Profinet device connection.
    /// </summary>
    public sealed class ConnectionData : ProfinetConnectionData
    {
      public readonly ushort Port;

      public ConnectionData(ushort manufacturerId, ushort deviceTypeId, ushort stationIndex, ushort sessionKey, IPAddress ip, ushort port, uint udpRetries, TimeSpan udpTimeout)
        : base(manufacturerId, deviceTypeId, stationIndex, sessionKey, ip, udpRetries, udpTimeout)
      {
        Port = port;
      }

      /// <summary>
      /// Connection data for the connectionless implicit reads of a scan (no session); the
      /// timeout is given in whole seconds.
      /// </summary>
      public ConnectionData(ushort manufacturerId, ushort deviceTypeId, ushort stationIndex, IPAddress ip, ushort port, uint udpRetries, uint udpTimeoutSeconds)
        : this(manufacturerId, deviceTypeId, stationIndex, 0, ip, port, udpRetries, TimeSpan.FromSeconds(udpTimeoutSeconds))
      {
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

    /// <summary>
    /// Station name (tag) and MAC address from the data of the PdInterfaceDataReal record. The
    /// record layout belongs to the stack, so nothing is parsed here.
    /// </summary>
    public static bool ParsePdInterfaceDataReal(byte[] data, out string tag, out byte[] mac)
    {
      tag = string.Empty;
      mac = new byte[6];
      return false;
    }

    /// <summary>
    /// Identification of the device from the data of its I&amp;M0 record. The record layout
    /// belongs to the stack, so nothing is parsed here.
    /// </summary>
    public static bool ParseIm0(byte[] data, out ushort deviceRole, out string vendorId, out string deviceId, out ushort deviceType,
      out char versionPrefix, out Version version, out ushort slotNumber, out ushort subslotNumber)
    {
      deviceRole = 0;
      vendorId = string.Empty;
      deviceId = string.Empty;
      deviceType = 0;
      versionPrefix = ' ';
      version = null;
      slotNumber = 0;
      subslotNumber = 0;
      return false;
    }
  }
}
