using System;
using System.IO;

namespace PrireLin.Infrastructure.Helper {
  /// <summary>
  /// BinaryWriter that writes integers in the chosen byte order; floating point types are only
  /// written when that order matches the host order.
  /// </summary>
  public class EndianBinaryWriter : BinaryWriter {
    private readonly Endianness _endian;

    /// <summary>
    /// The endian adjustment of this writer.
    /// </summary>
    public Endianness Endian
    {
      get { return _endian; }
    }

    /// <summary>
    /// Creates a new instance of the EndianBinaryWriter.
    /// </summary>
    /// <param name="stream">The output stream.</param>
    /// <param name="destinationEndianess">The endianess adjustment of the data written to stream.</param>
    public EndianBinaryWriter(Stream stream, Endianness destinationEndianess) : base(stream)
    {
      _endian = destinationEndianess;
    }

    public override void Write(decimal d)
    {
      // There is no swap for decimal, so a target order that differs from the host is refused
      // instead of writing wrong bytes.
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        throw new NotSupportedException("Unknown endian conversion: Decimal.");

      base.Write(d);
    }

    public override void Write(double d)
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        throw new NotSupportedException("Unknown endian conversion: Double.");

      base.Write(d);
    }

    public override void Write(short s)
    {
      // Turns the signed value into its unsigned bit pattern so that the Write(ushort) override
      // below swaps it, for example -2 becomes 0xFFFE.
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        //do the default case but save the un/ signed state of the value
        //and restore it
        ushort value = LtoBConverter.signed2Unsigned(s);
        // Goes through this class's Write(ushort), which does the swap, not straight to the base
        // writer.
        Write(value);
      }
      else
      {
        base.Write(s);
      }
    }

    public override void Write(int i)
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        //do the default case but save the un/ signed state of the value
        //and restore it
        uint value = LtoBConverter.signed2Unsigned(i);
        Write(value);
      }
      else
      {
        base.Write(i);
      }
    }

    public override void Write(long l)
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        //do the default case but save the un/ signed state of the value
        //and restore it
        ulong value = LtoBConverter.signed2Unsigned(l);
        Write(value);
      }
      else
      {
        base.Write(l);
      }
    }

    public override void Write(float f)
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
        throw new NotSupportedException("Unknown endian conversion: Single.");

      base.Write(f);
    }

    public override void Write(ushort s)
    {
      // Swaps before the base writes in host order, so the stream gets the target order, for
      // example 0x1234 written big endian on a little endian host gives bytes 0x12 0x34.
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        ushort value = LtoBConverter.convert(s);
        base.Write(value);
      }
      else
      {
        base.Write(s);
      }
    }

    public override void Write(uint i)
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        uint value = LtoBConverter.convert(i);
        base.Write(value);
      }
      else
      {
        base.Write(i);
      }
    }

    public override void Write(ulong l)
    {
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        ulong value = LtoBConverter.convert(l);
        base.Write(value);
      }
      else
      {
        base.Write(l);
      }
    }

    /// <summary>
    ///   Writes a UUID value to the stream. To correctly support endian
    ///   adjustment, the underlying array is converted to the stream's
    ///   endianness before the actual value is written.
    /// </summary>
    /// <param name="uuid"></param>
    public void WriteUUID(Guid uuid)
    {
      // Guid.ToByteArray gives the first three fields in little endian order, which the swap below
      // turns into the target order.
      WriteUUID(uuid.ToByteArray());
    }

    /// <summary>
    ///   Writes a UUID value to the stream. To correctly support endian
    ///   adjustment, the underlying array is converted to the stream's
    ///   endianness before the actual value is written.
    /// </summary>
    /// <param name="uuid"></param>
    public void WriteUUID(byte[] uuid)
    {
      // Both a null value and a wrong length are reported as ArgumentOutOfRangeException.
      if(uuid == null || uuid.Length != 16)
        throw new ArgumentOutOfRangeException("uuid", "UUID has to consist of 16 bytes!");

      // This mirrors ReadUUID: the 4, 2 and 2 byte fields are reversed one by one and the last 8
      // bytes are written unchanged.
      if(BitConverter.IsLittleEndian != (_endian == Endianness.LittleEndian))
      {
        // Perform the endian adjustment of a UUID and return the adjusted values
        Write(uuid[3]);
        Write(uuid[2]);
        Write(uuid[1]);
        Write(uuid[0]);
        Write(uuid[5]);
        Write(uuid[4]);
        Write(uuid[7]);
        Write(uuid[6]);
        Write(uuid, 8, 8);
      }
      else
        Write(uuid);
    }

  }
}
