// Stand-in for the Profinet IO stack (not in the repository, served by no registry): the plain
// telegram that its client (PnioClient) and the device stand-in (DeviceStandIn) exchange over UDP.
using System;
using System.IO;
using System.Text;

namespace ProfinetIOStack
{
  /// <summary>Operations of a telegram.</summary>
  public enum PnioOperation : byte
  {
    Connect = 1,
    Release = 2,
    Read = 3,
    Write = 4,
    EpmLookup = 5,
    ImplicitRead = 6
  }

  /// <summary>
  /// One telegram: sequence number, operation, session key, record address (api, slot, subslot,
  /// index), length, the three status bytes (error decode, code 1, code 2; all 0 = ok) and data.
  /// Numbers are big-endian, as on the wire of Profinet.
  /// </summary>
  public sealed class PnioMessage
  {
    public uint Sequence;
    public PnioOperation Operation;
    public ushort SessionKey;
    public uint Api;
    public ushort Slot;
    public ushort Subslot;
    public ushort Index;
    public uint Length;
    public byte[] Status = new byte[3];
    public byte[] Data = new byte[0];

    public bool IsOk
    {
      get { return Status[0] == 0 && Status[1] == 0 && Status[2] == 0; }
    }

    public byte[] ToBytes()
    {
      MemoryStream ms = new MemoryStream();
      Put(ms, Sequence, 4);
      ms.WriteByte((byte)Operation);
      Put(ms, SessionKey, 2);
      Put(ms, Api, 4);
      Put(ms, Slot, 2);
      Put(ms, Subslot, 2);
      Put(ms, Index, 2);
      Put(ms, Length, 4);
      ms.Write(Status, 0, 3);
      byte[] data = Data ?? new byte[0];
      Put(ms, (uint)data.Length, 2);
      ms.Write(data, 0, data.Length);
      return ms.ToArray();
    }

    /// <summary>Reads a telegram; null when the bytes are not a whole telegram.</summary>
    public static PnioMessage FromBytes(byte[] b)
    {
      const int header = 4 + 1 + 2 + 4 + 2 + 2 + 2 + 4 + 3 + 2;
      if (b == null || b.Length < header)
        return null;
      int p = 0;
      PnioMessage m = new PnioMessage();
      m.Sequence = Get(b, ref p, 4);
      m.Operation = (PnioOperation)b[p++];
      m.SessionKey = (ushort)Get(b, ref p, 2);
      m.Api = Get(b, ref p, 4);
      m.Slot = (ushort)Get(b, ref p, 2);
      m.Subslot = (ushort)Get(b, ref p, 2);
      m.Index = (ushort)Get(b, ref p, 2);
      m.Length = Get(b, ref p, 4);
      Array.Copy(b, p, m.Status, 0, 3);
      p += 3;
      int len = (int)Get(b, ref p, 2);
      if (b.Length < p + len)
        return null;
      m.Data = new byte[len];
      Array.Copy(b, p, m.Data, 0, len);
      return m;
    }

    public string DataAsText
    {
      get { return Encoding.ASCII.GetString(Data ?? new byte[0]); }
    }

    private static void Put(Stream s, uint value, int bytes)
    {
      for (int i = bytes - 1; i >= 0; i--)
        s.WriteByte((byte)(value >> (8 * i)));
    }

    private static uint Get(byte[] b, ref int p, int bytes)
    {
      uint v = 0;
      for (int i = 0; i < bytes; i++)
        v = (v << 8) | b[p++];
      return v;
    }
  }
}
