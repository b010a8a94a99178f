/*
 * Converts objects to and from big-endian binary form. Derived classes supply DeserializeInternal
 * and SerializeInternal, while the entry points here either check that the given reader or writer
 * is big-endian or create one, then delegate.
 */
using System;
using System.IO;
// own includes
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall {

  public abstract class SerializedDataBase
  {
    protected SerializedDataBase()
    {
    }

    /// <summary>
    /// The data constructors call Deserialize before any derived constructor body runs.
    /// </summary>
    protected SerializedDataBase(byte[] data)
    {
      Deserialize(data);
    }

    protected SerializedDataBase(EndianBinaryReader reader)
    {
      Deserialize(reader);
    }

    protected virtual void Deserialize(byte[] data)
    {
      // Null data is read as an empty buffer, so DeserializeInternal sees zero bytes left.
      EndianBinaryReader reader = new EndianBinaryReader(data ?? new byte[0], Endianness.BigEndian);
      DeserializeInternal(reader);
      reader.Close();
    }

    protected virtual void Deserialize(EndianBinaryReader reader)
    {
      if(reader.Endian != Endianness.BigEndian)
        throw new ArgumentException("reader must be adjusted to big endian!", "reader");

      DeserializeInternal(reader);
    }

    protected abstract void DeserializeInternal(EndianBinaryReader reader);

    public virtual void Serialize(EndianBinaryWriter writer)
    {
      if(writer.Endian != Endianness.BigEndian)
        throw new ArgumentException("writer must be adjusted to big endian!", "writer");

      SerializeInternal(writer);
    }

    public virtual byte[] Serialize()
    {
      MemoryStream memoryStream = new MemoryStream();
      EndianBinaryWriter writer = new EndianBinaryWriter(memoryStream, Endianness.BigEndian);
      SerializeInternal(writer);

      // The bytes are copied out before the writer, and with it the memory stream, is closed.
      byte[] data = memoryStream.ToArray();
      writer.Close();
      return data;
    }

    protected abstract void SerializeInternal(EndianBinaryWriter writer);
  }
}
