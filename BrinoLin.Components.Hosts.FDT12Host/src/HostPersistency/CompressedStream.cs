/*
 * Gives classes that read and write fixed binary layouts in a MemoryStream a shared base, and
 * defines the header layout for persisted data. PersistencyStream rewinds the stream on
 * construction and offers byte, Int32, byte-array and Boolean read/write helpers, each of which
 * advances the stream position. Subclasses implement Load and Save in terms of these helpers.
 * PersistentDataHeader stores three Int32 values in the order raw size, compressed size,
 * compression type, so Load must read them in the same order that Save writes them.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.HostPersistency
{
    using System.IO;
    using System;
    using System.Security.Cryptography;
    using System.Text;

    using BrinoLin.Infrastructure.DesignByContract;

    internal abstract class PersistencyStream
    {
        /// <summary>
        /// Shared with subclasses and never replaced after construction; every helper reads or
        /// writes at its current position.
        /// </summary>
        protected MemoryStream _PersistentData;
        private const int Int32SizeInBytes = 4;

        /// <summary>
        /// Rewinding here means that Load or Save on a new object starts at byte 0, whatever
        /// position the stream had before.
        /// </summary>
        protected PersistencyStream(MemoryStream stream)
        {
            DbC.RequireParameterNotNull( this, stream );

            _PersistentData = stream;
            Reset();
        }

        public abstract void Load();
        public abstract void Save();

        protected void Reset()
        {
            _PersistentData.Position = 0;
        }

        protected byte ReadByte()
        {
            return ( byte ) _PersistentData.ReadByte();
        }

        protected void WriteByte(byte dataByte)
        {
            _PersistentData.WriteByte( dataByte );
        }

        /// <summary>
        /// BitConverter uses the machine's byte order, so on little-endian hardware the value 1 is
        /// stored and read back as 01 00 00 00. The assert catches a stream with fewer than four
        /// bytes left.
        /// </summary>
        protected int ReadInt32()
        {
            byte[] buffer = new byte[Int32SizeInBytes];
            int numberOfBytesRead = _PersistentData.Read( buffer, 0, Int32SizeInBytes );
            DbC.Assert( this, numberOfBytesRead == Int32SizeInBytes, "It is not possible to read Int32 from persistency stream" );
            return BitConverter.ToInt32( buffer, 0 );
        }

        protected void WriteInt32(int data)
        {
            byte[] buffer = BitConverter.GetBytes( data );
            _PersistentData.Write( buffer, 0, buffer.Length );
        }

        /// <summary>
        /// Reads exactly length bytes; a length of 0 returns an empty array, and a short read trips
        /// the assert.
        /// </summary>
        protected byte[] ReadArray(int length)
        {
            byte[] result = new byte[length];
            int numberOfBytesRead = _PersistentData.Read( result, 0, length );
            DbC.Assert( this, numberOfBytesRead == length, "It is not possible to read array from persistency stream" );
            return result;
        }

        protected void WriteArray(byte[] data)
        {
            _PersistentData.Write( data, 0, data.Length );
        }

        /// <summary>
        /// Any nonzero byte reads back as true, while WriteBoolean only ever writes 1 or 0.
        /// </summary>
        protected bool ReadBoolean()
        {
            byte value = ReadByte();
            return Convert.ToBoolean( value );
        }

        protected void WriteBoolean(bool data)
        {
            byte value = Convert.ToByte( data );
            WriteByte( value );
        }
    }

    internal class PersistentDataHeader : PersistencyStream
    {
        public PersistentDataHeader(MemoryStream stream)
            : base( stream )
        {
            // nothing to do
        }

        /// <summary>
        /// Sets both sizes but leaves CompressionType at 0 unless the property is set before Save.
        /// </summary>
        public PersistentDataHeader(MemoryStream stream, int rawDataSize, int compressedDataSize)
            : base( stream )
        {
            _RawDataSize = rawDataSize;
            _CompressedDataSize = compressedDataSize;
        }

        public override void Load()
        {
            _RawDataSize = ReadInt32();
            _CompressedDataSize = ReadInt32();
            _CompressionType = ReadInt32();
        }

        /// <summary>
        /// Writes 12 bytes at the current position; on a new object that is offset 0, overwriting
        /// any bytes already there.
        /// </summary>
        public override void Save()
        {
            WriteInt32( _RawDataSize );
            WriteInt32( _CompressedDataSize );
            WriteInt32( _CompressionType );
        }

        public int RawDataSize
        {
            get
            {
                return _RawDataSize;
            }
            set
            {
                _RawDataSize = value;
            }
        }

        public int CompressedDataSize
        {
            get
            {
                return _CompressedDataSize;
            }
            set
            {
                _CompressedDataSize = value;
            }
        }

        public int CompressionType
        {
            get
            {
                return _CompressionType;
            }
            set
            {
                _CompressionType = value;
            }
        }

        private int _CompressedDataSize;
        private int _RawDataSize;
        private int _CompressionType;
    }
}
