using System;
using System.IO;

namespace PrireLin.Infrastructure.Helper {
  /// <summary>
  /// BinaryReader that reads integers in the chosen byte order; floating point types are only read
  /// when that order matches the host order.
  /// </summary>
  public class EndianBinaryReader : BinaryReader {

    private readonly Endianness _endian;

    /// <summary>
    /// The endian adjustment of this reader.
    /// </summary>
    public Endianness Endian
    {
      get { return _endian; }
    }

    /// <summary>
    /// Creates a new instance of the EndianBinaryReader.
    /// </summary>
    /// <param name="data">The buffer containing the binary data.</param>
    /// <param name="sourceEndianess">The endianess of the data source.</param>
    public EndianBinaryReader(byte[] data, Endianness sourceEndianess) :
      this(new MemoryStream(data), sourceEndianess)
    {
    }

    /// <summary>
    /// Creates a new instance of the EndianBinaryReader.
    /// </summary>
    /// <param name="stream">The stream which contains the binary data.</param>
    /// <param name="sourceEndianess">The endianess of the data stream.</param>
    public EndianBinaryReader(Stream stream, Endianness sourceEndianess) :
      base(stream)
    {
      _endian = sourceEndianess;
    }

    /// <summary>
    /// Returns the number of bytes left in the stream.
    /// </summary>
    public int BytesLeft
    {
      get
      {
        // Cast to int, so streams longer than int.MaxValue bytes do not give a correct count.
        return (int)(BaseStream.Length - BaseStream.Position);
      }
    }

    public override decimal ReadDecimal()
    {
      // There is no swap for decimal, so a byte order that differs from the host is refused
      // instead of giving a wrong value.
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        throw new NotSupportedException("Unknown endian conversion: Decimal.");

      return base.ReadDecimal();
    }

    public override double ReadDouble()
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        throw new NotSupportedException("Unknown endian conversion: Double.");
      
      return base.ReadDouble();
    }

    public override short ReadInt16()
    {
      // When the orders differ, the value is read as unsigned, swapped, and its bits turned back
      // into a signed value, so negatives keep their sign.
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        //do the default case but save the un/ signed state of the value
        //and restore it
        ushort tmp = ReadUInt16();
        short value = LtoBConverter.unsigned2Signed(tmp);
        return value;
      }
      else
      {
        return base.ReadInt16();
      }
    }

    public override int ReadInt32()
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        //do the default case but save the un/ signed state of the value
        //and restore it
        uint tmp = ReadUInt32();
        int value = LtoBConverter.unsigned2Signed(tmp);
        return value;
      }
      else
      {
        return base.ReadInt32();
      }
    }

    public override long ReadInt64()
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        //do the default case but save the un/ signed state of the value
        //and restore it
        ulong tmp = ReadUInt64();
        long value = LtoBConverter.unsigned2Signed(tmp);
        return value;
      }
      else
      {
        return base.ReadInt64();
      }
    }

    public override float ReadSingle()
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        throw new NotSupportedException("Unknown endian conversion: Single.");

      return base.ReadSingle();
    }

    /// <summary>
    /// The base reads in the host order; the swap happens only when the stream order differs from
    /// it, for example bytes 0x12 0x34 read big endian on a little endian host give 0x1234.
    /// </summary>
    public override ushort ReadUInt16()
    {
      ushort result = base.ReadUInt16();
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        return LtoBConverter.convert(result);

      return result;
    }

    public override uint ReadUInt32()
    {
      uint result = base.ReadUInt32();
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        return LtoBConverter.convert(result);

      return result;
    }

    public override ulong ReadUInt64()
    {
      ulong result = base.ReadUInt64();
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        return LtoBConverter.convert(result);

      return result;
    }

    /// <summary>
    /// Reads an otherwise primitive UUID type from the stream and considers the endian adjustment. The UUID type
    /// has to be treated differently in the endian swap because the segments of the UUID have different endian
    /// adjustments in comparison to the other primitive types.
    /// </summary>
    /// <returns>The correct adjusted UUID value for the set endian adjustment.</returns>
    /// <remarks>Treating the data as 16 * 8 bit values during endian adjustment does not work for UUID types due to
    /// a different endian adjustment of segments within such a UUID.</remarks>
    public byte[] ReadUUID()
    {
      // ReadBytes can return fewer than 16 bytes at the end of the stream, and the indexing below
      // then throws.
      byte[] data = ReadBytes(16);
      // The first three UUID fields (4, 2 and 2 bytes) are swapped on their own and the last 8
      // bytes are copied unchanged, matching Guid byte layout.
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        // Perform the endian adjustment of a UUID and return the adjusted values
        byte[] result = new byte[16];
        result[0] = data[3];
        result[1] = data[2];
        result[2] = data[1];
        result[3] = data[0];
        result[4] = data[5];
        result[5] = data[4];
        result[6] = data[7];
        result[7] = data[6];
        Array.Copy(data, 8, result, 8, 8);
        return result;
      }

      return data;
    }

  }
}
