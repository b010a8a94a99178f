// Stand-in for a Profinet IO field device: a plain device on a loopback address that answers the
// telegrams of the stack stand-in (PnioClient) from the records it is given. It keeps no canned
// answers: a record that was not given (or written) is answered with "invalid index".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ProfinetIOStack
{
  public sealed class DeviceStandIn : IDisposable
  {
    /// <summary>PNIO status "access invalid index" (error decode PNIORW, code 1 0xB0).</summary>
    public static readonly byte[] InvalidIndexStatus = { 0x80, 0xB0, 0x00 };
    /// <summary>PNIO status "state conflict" (no open session).</summary>
    public static readonly byte[] StateConflictStatus = { 0x80, 0xB5, 0x00 };

    /// <summary>The device stand-ins started in this process and not disposed: the devices of the loopback network.</summary>
    private static readonly List<DeviceStandIn> _running = new List<DeviceStandIn>();

    private readonly Dictionary<string, byte[]> _records = new Dictionary<string, byte[]>();
    /// <summary>The open sessions by session key, each with the sequence numbers of the connects that opened it: clients
    /// keep their own key counters, so two may open a session under one key, and one's release leaves the other's open;
    /// a connect sent again (a retry, same sequence number) opens none.</summary>
    private readonly Dictionary<ushort, HashSet<uint>> _sessions = new Dictionary<ushort, HashSet<uint>>();
    private readonly List<PnioMessage> _received = new List<PnioMessage>();
    private readonly UdpClient _wellKnown;
    private readonly UdpClient _rpc;
    private readonly Thread _wellKnownThread;
    private readonly Thread _rpcThread;
    private volatile bool _stop;

    /// <summary>Identification that the endpoint mapper answers.</summary>
    public ushort VendorId;
    public ushort DeviceId;
    public ushort Instance;

    /// <summary>While false the device keeps quiet, as one that was switched off.</summary>
    public volatile bool Answering = true;

    /// <summary>Called when a record was written, before the write is answered: a device that answers a request on
    /// another record (a gateway to its field bus) puts the answer there (SetRecord, or SetRecordError).</summary>
    public Action<DeviceStandIn, PnioMessage> RecordWritten;

    private readonly Dictionary<string, byte[]> _errors = new Dictionary<string, byte[]>();

    /// <summary>
    /// Starts the device on a loopback address (127.x.x.x or ::1), on the well-known port of the
    /// stack (endpoint mapper, first-generation sessions) and on a port of its own for record
    /// access (RpcPort).
    /// </summary>
    public DeviceStandIn(IPAddress loopbackAddress)
    {
      if (!IPAddress.IsLoopback(loopbackAddress))
        throw new ArgumentException("The device stand-in listens on loopback only", "loopbackAddress");
      Address = loopbackAddress;
      _wellKnown = new UdpClient(new IPEndPoint(loopbackAddress, PnioClient.WellKnownPort));
      _rpc = new UdpClient(new IPEndPoint(loopbackAddress, 0));
      RpcPort = (ushort)((IPEndPoint)_rpc.Client.LocalEndPoint).Port;
      _wellKnownThread = Start(_wellKnown);
      _rpcThread = Start(_rpc);
      lock (_running)
        _running.Add(this);
    }

    /// <summary>The addresses of the device stand-ins running in this process.</summary>
    internal static IPAddress[] RunningAddresses
    {
      get { lock (_running) return _running.ConvertAll(d => d.Address).ToArray(); }
    }

    public IPAddress Address { get; private set; }

    public ushort RpcPort { get; private set; }

    public void SetRecord(uint api, ushort slot, ushort subslot, ushort index, byte[] data)
    {
      lock (_records)
      {
        _records[Key(api, slot, subslot, index)] = (byte[])data.Clone();
        _errors.Remove(Key(api, slot, subslot, index));
      }
    }

    /// <summary>A read of the record is answered with this PNIO status (error decode, code 1, code 2) until it is set again.</summary>
    public void SetRecordError(uint api, ushort slot, ushort subslot, ushort index, byte[] status)
    {
      lock (_records)
        _errors[Key(api, slot, subslot, index)] = (byte[])status.Clone();
    }

    public byte[] GetRecord(uint api, ushort slot, ushort subslot, ushort index)
    {
      lock (_records)
      {
        byte[] data;
        return _records.TryGetValue(Key(api, slot, subslot, index), out data) ? (byte[])data.Clone() : null;
      }
    }

    /// <summary>The telegrams the device has received so far.</summary>
    public PnioMessage[] Received
    {
      get { lock (_received) return _received.ToArray(); }
    }

    public int OpenSessions
    {
      get { lock (_sessions) return _sessions.Values.Sum(s => s.Count); }
    }

    private Thread Start(UdpClient udp)
    {
      udp.Client.ReceiveTimeout = 100;
      Thread t = new Thread(() => Serve(udp)) { IsBackground = true, Name = "Profinet device stand-in" };
      t.Start();
      return t;
    }

    private void Serve(UdpClient udp)
    {
      while (!_stop)
      {
        IPEndPoint from = null;
        byte[] telegram;
        try
        {
          telegram = udp.Receive(ref from);
        }
        catch (SocketException)
        {
          continue;
        }
        catch (ObjectDisposedException)
        {
          return;
        }
        PnioMessage request = PnioMessage.FromBytes(telegram);
        if (request == null || !Answering)
          continue;
        lock (_received)
          _received.Add(request);
        byte[] answer = Answer(request).ToBytes();
        try
        {
          udp.Send(answer, answer.Length, from);
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
          return;
        }
      }
    }

    private PnioMessage Answer(PnioMessage request)
    {
      PnioMessage answer = new PnioMessage
      {
        Sequence = request.Sequence,
        Operation = request.Operation,
        SessionKey = request.SessionKey,
        Api = request.Api,
        Slot = request.Slot,
        Subslot = request.Subslot,
        Index = request.Index
      };
      switch (request.Operation)
      {
        case PnioOperation.Connect:
          lock (_sessions)
          {
            if (!HasSession(request.SessionKey))
              _sessions[request.SessionKey] = new HashSet<uint>();
            _sessions[request.SessionKey].Add(request.Sequence);
          }
          break;
        case PnioOperation.Release:
          lock (_sessions)
            if (HasSession(request.SessionKey) && _sessions[request.SessionKey].Remove(_sessions[request.SessionKey].First()) && _sessions[request.SessionKey].Count == 0)
              _sessions.Remove(request.SessionKey);
          break;
        case PnioOperation.EpmLookup:
          answer.Data = new byte[]
          {
            (byte)(VendorId >> 8), (byte)VendorId,
            (byte)(DeviceId >> 8), (byte)DeviceId,
            (byte)(Instance >> 8), (byte)Instance,
            (byte)(RpcPort >> 8), (byte)RpcPort
          };
          break;
        case PnioOperation.Read:
        case PnioOperation.ImplicitRead:
        case PnioOperation.Write:
          if (request.Operation != PnioOperation.ImplicitRead && !HasSession(request.SessionKey))
          {
            answer.Status = (byte[])StateConflictStatus.Clone();
            break;
          }
          if (request.Operation == PnioOperation.Write)
          {
            SetRecord(request.Api, request.Slot, request.Subslot, request.Index, request.Data);
            RecordWritten?.Invoke(this, request);
            break;
          }
          byte[] status;
          lock (_records)
            _errors.TryGetValue(Key(request.Api, request.Slot, request.Subslot, request.Index), out status);
          if (status != null)
          {
            answer.Status = (byte[])status.Clone();
            break;
          }
          byte[] data = GetRecord(request.Api, request.Slot, request.Subslot, request.Index);
          if (data == null)
          {
            answer.Status = (byte[])InvalidIndexStatus.Clone();
            break;
          }
          // A read returns at most the requested length.
          if (data.Length > request.Length)
            Array.Resize(ref data, (int)request.Length);
          answer.Data = data;
          answer.Length = (uint)data.Length;
          break;
      }
      return answer;
    }

    private bool HasSession(ushort sessionKey)
    {
      lock (_sessions)
        return _sessions.ContainsKey(sessionKey);
    }

    private static string Key(uint api, ushort slot, ushort subslot, ushort index)
    {
      return api + "/" + slot + "/" + subslot + "/" + index;
    }

    public void Dispose()
    {
      lock (_running)
        _running.Remove(this);
      _stop = true;
      _wellKnown.Close();
      _rpc.Close();
      _wellKnownThread.Join(1000);
      _rpcThread.Join(1000);
    }
  }
}
