// Stand-in for the Profinet IO stack (not in the repository, served by no registry): the client
// side of acyclic record access. Each call sends one telegram over UDP and waits for its answer,
// with the caller's retries and timeout.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ProfinetIOStack
{
  public static class PnioClient
  {
    /// <summary>
    /// Well-known port on which a device answers endpoint-mapper lookups and first-generation
    /// sessions (the Profinet RPC port).
    /// </summary>
    public static ushort WellKnownPort = 34964;

    /// <summary>Status sent back when a telegram got no answer (no device, timeout).</summary>
    public static readonly byte[] NoAnswerStatus = { 0x80, 0xC3, 0x00 };

    private static int _sequence;

    /// <summary>
    /// Sends a request and returns the device's answer, or null when no answer came within
    /// retries + 1 attempts.
    /// </summary>
    public static PnioMessage Exchange(IPAddress ip, ushort port, PnioMessage request, uint retries, TimeSpan timeout)
    {
      request.Sequence = (uint)Interlocked.Increment(ref _sequence);
      byte[] telegram = request.ToBytes();
      using (UdpClient udp = new UdpClient(ip.AddressFamily))
      {
        udp.Client.ReceiveTimeout = Math.Max(1, (int)timeout.TotalMilliseconds);
        IPEndPoint target = new IPEndPoint(ip, port);
        for (uint attempt = 0; attempt <= retries; attempt++)
        {
          try
          {
            udp.Send(telegram, telegram.Length, target);
            DateTime end = DateTime.Now + timeout;
            while (DateTime.Now < end)
            {
              IPEndPoint from = null;
              PnioMessage answer = PnioMessage.FromBytes(udp.Receive(ref from));
              // An answer to an earlier attempt of another telegram is dropped.
              if (answer != null && answer.Sequence == request.Sequence)
                return answer;
            }
          }
          catch (SocketException)
          {
            // timeout or port unreachable: next attempt
          }
        }
      }
      return null;
    }

    public static bool Connect(IPAddress ip, ushort port, ushort sessionKey, string localStationName, uint retries, TimeSpan timeout, out string errorMessage)
    {
      PnioMessage answer = Exchange(ip, port, new PnioMessage
      {
        Operation = PnioOperation.Connect,
        SessionKey = sessionKey,
        Data = Encoding.ASCII.GetBytes(localStationName ?? string.Empty)
      }, retries, timeout);
      if (answer == null)
      {
        errorMessage = "No answer from device " + ip + ":" + port;
        return false;
      }
      if (!answer.IsOk)
      {
        errorMessage = "Connect refused by device " + ip + ": " + BitConverter.ToString(answer.Status);
        return false;
      }
      errorMessage = null;
      return true;
    }

    public static void Release(IPAddress ip, ushort port, ushort sessionKey, uint retries, TimeSpan timeout)
    {
      Exchange(ip, port, new PnioMessage { Operation = PnioOperation.Release, SessionKey = sessionKey }, retries, timeout);
    }

    /// <summary>Reads a record; null when no answer came.</summary>
    public static PnioMessage Read(IPAddress ip, ushort port, ushort sessionKey, bool implicitRead, uint api, ushort slot, ushort subslot, ushort index, uint length, uint retries, TimeSpan timeout)
    {
      return Exchange(ip, port, new PnioMessage
      {
        Operation = implicitRead ? PnioOperation.ImplicitRead : PnioOperation.Read,
        SessionKey = sessionKey,
        Api = api, Slot = slot, Subslot = subslot, Index = index, Length = length
      }, retries, timeout);
    }

    /// <summary>Writes a record; null when no answer came.</summary>
    public static PnioMessage Write(IPAddress ip, ushort port, ushort sessionKey, uint api, ushort slot, ushort subslot, ushort index, byte[] data, uint retries, TimeSpan timeout)
    {
      return Exchange(ip, port, new PnioMessage
      {
        Operation = PnioOperation.Write,
        SessionKey = sessionKey,
        Api = api, Slot = slot, Subslot = subslot, Index = index,
        Length = (uint)(data ?? new byte[0]).Length,
        Data = data ?? new byte[0]
      }, retries, timeout);
    }

    /// <summary>
    /// The devices that answer the endpoint mapper on the network of a local interface. The stack
    /// finds them by a broadcast; nothing is broadcast here: on a loopback interface each device
    /// stand-in running in this process is asked by a lookup of its own, another interface has none.
    /// </summary>
    public static List<IPAddress> EpmScan(IPAddress localInterface, uint retries, TimeSpan timeout)
    {
      List<IPAddress> found = new List<IPAddress>();
      if (!IPAddress.IsLoopback(localInterface))
        return found;
      foreach (IPAddress ip in DeviceStandIn.RunningAddresses)
      {
        ushort vendorId, deviceId, instance, port;
        if (ip.AddressFamily == localInterface.AddressFamily && EpmLookup(ip, retries, timeout, out vendorId, out deviceId, out instance, out port))
          found.Add(ip);
      }
      return found;
    }

    /// <summary>
    /// Asks the endpoint mapper of a device for the identification in its annotation (vendor,
    /// device, instance) and the port of its record access; false when the device does not answer.
    /// </summary>
    public static bool EpmLookup(IPAddress ip, uint retries, TimeSpan timeout, out ushort vendorId, out ushort deviceId, out ushort instance, out ushort port)
    {
      vendorId = deviceId = instance = port = 0;
      PnioMessage answer = Exchange(ip, WellKnownPort, new PnioMessage { Operation = PnioOperation.EpmLookup }, retries, timeout);
      if (answer == null || !answer.IsOk || answer.Data.Length < 8)
        return false;
      byte[] d = answer.Data;
      vendorId = (ushort)(d[0] << 8 | d[1]);
      deviceId = (ushort)(d[2] << 8 | d[3]);
      instance = (ushort)(d[4] << 8 | d[5]);
      port = (ushort)(d[6] << 8 | d[7]);
      return true;
    }
  }
}
