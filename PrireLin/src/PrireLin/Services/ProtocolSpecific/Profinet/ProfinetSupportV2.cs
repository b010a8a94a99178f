using System;
using System.Collections.Generic;
using System.Net;
using ProfinetIOStack;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  /// Face of the Profinet IO stack (connection-oriented record access and the endpoint mapper),
  /// which is not in the repository. It hands on to the stack's stand-in (stubs/ProfinetIOStack),
  /// which reaches the device over UDP.
  /// </summary>
  public static class ProfinetSupportV2
  {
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
      return PnioClient.Connect(connection.Ip, connection.Port, connection.SessionKey, localStationName,
        connection.UdpRetries, connection.UdpTimeout, out errorMessage);
    }

    public static ProfinetResponse ProfinetRequest(ConnectionData connection, ProfinetRequest request, out bool noResponse)
    {
      return Request(connection, connection.Port, false, request, out noResponse);
    }

    public static void CloseConnection(ConnectionData connection)
    {
      PnioClient.Release(connection.Ip, connection.Port, connection.SessionKey, connection.UdpRetries, connection.UdpTimeout);
    }

    /// <summary>
    /// Asks the endpoint mapper of a device for the identification in its annotation (vendor,
    /// device, instance) and the port of its record access; false when it does not answer.
    /// </summary>
    public static bool EpmLookup(IPAddress ip, out ushort vendorId, out ushort deviceId, out ushort instance, out ushort port)
    {
      return PnioClient.EpmLookup(ip, 1, TimeSpan.FromSeconds(1), out vendorId, out deviceId, out instance, out port);
    }

    /// <summary>
    /// Devices answering the endpoint mapper on the network of a local interface.
    /// </summary>
    public static List<IPAddress> EpmScanInterface(IPAddress localInterface)
    {
      return PnioClient.EpmScan(localInterface, 1, TimeSpan.FromSeconds(1));
    }

    /// <summary>
    /// Read without a connection (no session), on the stack's well-known port.
    /// </summary>
    public static ProfinetResponse ImplicitRead(ConnectionData connection, ProfinetReadRequest request)
    {
      bool noResponse;
      return Request(connection, PnioClient.WellKnownPort, true, request, out noResponse);
    }

    /// <summary>
    /// One record read or write through the stack: the device's data as a read or write response,
    /// its status as an error response, and an error response with noResponse = true when it
    /// did not answer.
    /// </summary>
    internal static ProfinetResponse Request(ProfinetConnectionData connection, ushort port, bool implicitRead, ProfinetRequest request, out bool noResponse)
    {
      PnioMessage answer;
      ProfinetWriteRequest writeRequest = request as ProfinetWriteRequest;
      if (writeRequest != null)
        answer = PnioClient.Write(connection.Ip, port, connection.SessionKey, request.Api, request.Slot, request.Subslot, request.Index,
          writeRequest.Data, connection.UdpRetries, connection.UdpTimeout);
      else
        answer = PnioClient.Read(connection.Ip, port, connection.SessionKey, implicitRead, request.Api, request.Slot, request.Subslot, request.Index,
          ((ProfinetReadRequest)request).Length, connection.UdpRetries, connection.UdpTimeout);
      noResponse = answer == null;
      if (answer == null)
        return new ProfinetErrorResponse(request, PnioClient.NoAnswerStatus, "No response from device " + connection.Ip);
      if (!answer.IsOk)
        return new ProfinetErrorResponse(request, answer.Status, "Device " + connection.Ip + " answered with error " + BitConverter.ToString(answer.Status));
      if (writeRequest != null)
        return new ProfinetWriteResponse(request);
      return new ProfinetReadResponse(request, answer.Data);
    }

    /// <summary>
    /// Station name (tag) and MAC address from the data of the PdInterfaceDataReal record (block
    /// type 0x0240): block header (type, length, version), LengthOwnChassisID, OwnChassisID,
    /// padding to a multiple of four bytes from the block start, MACAddressValue.
    /// </summary>
    public static bool ParsePdInterfaceDataReal(byte[] data, out string tag, out byte[] mac)
    {
      tag = string.Empty;
      mac = new byte[6];
      if (data == null || data.Length < 7 || (data[0] << 8 | data[1]) != 0x0240)
        return false;
      int chassisIdLength = data[6];
      int macOffset = (7 + chassisIdLength + 3) & ~3;
      if (data.Length < macOffset + 6)
        return false;
      tag = System.Text.Encoding.ASCII.GetString(data, 7, chassisIdLength);
      Array.Copy(data, macOffset, mac, 0, 6);
      return true;
    }

    /// <summary>
    /// Identification of the device from the data of the identification record the scan reads
    /// (index 0xAFB0). That record's layout (with device role, slot and subslot) belongs to the
    /// stack and is not known here, so nothing is parsed.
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
