using System;
using System.Net;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  /// Addressing of one Profinet device connection, common to both generations of the stack
  /// (<see cref="ProfinetSupport.ConnectionData"/>, <see cref="ProfinetSupportV2.ConnectionData"/>).
  /// </summary>
  public abstract class ProfinetConnectionData
  {
    public readonly ushort ManufacturerId;
    public readonly ushort DeviceTypeId;
    public readonly ushort StationIndex;
    public readonly ushort SessionKey;
    public readonly IPAddress Ip;
    public readonly uint UdpRetries;
    public readonly TimeSpan UdpTimeout;

    protected ProfinetConnectionData(ushort manufacturerId, ushort deviceTypeId, ushort stationIndex, ushort sessionKey, IPAddress ip, uint udpRetries, TimeSpan udpTimeout)
    {
      ManufacturerId = manufacturerId;
      DeviceTypeId = deviceTypeId;
      StationIndex = stationIndex;
      SessionKey = sessionKey;
      Ip = ip;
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
}
