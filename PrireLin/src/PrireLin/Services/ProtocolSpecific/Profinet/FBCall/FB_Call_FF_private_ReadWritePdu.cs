using System;
using PrireLin.Infrastructure.Helper;
using System.IO;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Base class for all read/write specific PDU classes.
    /// </summary>
    public abstract class FB_Call_FF_private_ReadWritePdu : FB_Call_FF_private_PDU
    {
        #region Private Members

        /// <summary>
        /// Block index, written as two bytes in the reader or writer's byte order; the FF payload
        /// reader and writer are always big endian, so index 0x1234 goes out as 12 34.
        /// </summary>
        private UInt16 _index;

        /// <summary>
        /// Element number within the block, a single byte, so it ranges over 0 to 255.
        /// </summary>
        private Byte _subindex;

        #endregion Private Members


        #region Constructors

        /// <summary>
        /// Creates a new instance of the class with the given index and
        /// subindex.
        /// </summary>
        /// <param name="index">Index to the block to read or write.</param>
        /// <param name="subindex">Element number to read or write.</param>
        protected FB_Call_FF_private_ReadWritePdu(UInt16 index, Byte subindex)
        {
            // Only this constructor sets the fields directly; the data and reader constructors
            // leave them to DeserializeInternal, which the base class runs.
            _index = index;
            _subindex = subindex;
        }

        /// <summary>
        /// Creates a new instance of the class and deserializes the given 
        /// data.
        /// </summary>
        /// <param name="data">Data that should be deserialized.</param>
        protected FB_Call_FF_private_ReadWritePdu(Byte[] data)
            : base(data) { }

        /// <summary>
        /// Creates a new instance of the class and deserializes the given 
        /// data.
        /// </summary>
        /// <param name="reader">The endian binary reader that contains the
        /// data to deserialize.</param>
        protected FB_Call_FF_private_ReadWritePdu(EndianBinaryReader reader)
            : base(reader) { }

        #endregion Constructors


        #region Public Properties

        /// <summary>
        /// Index to the block to read or write.
        /// </summary>
        public UInt16 Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// Element number to read or write.
        /// </summary>
        public Byte SubIndex
        {
            get { return _subindex; }
            set { _subindex = value; }
        }

        #endregion Public Properties


        #region Protected Methods

        /// <summary>
        /// Deserializes the ReadWritePdu part of the given data.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // Check data length
            if (reader.BytesLeft < 3)
                throw new InvalidDataException("Passed data is too short to " +
                    "be a valid FB_Call FF ReadWriteBasePdu.");

            // Index comes before subindex on the wire, and SerializeInternal writes them in the
            // same order; changing one side breaks round trips.
            this._index = reader.ReadUInt16();
            this._subindex = reader.ReadByte();
        }

        /// <summary>
        /// Serializes the ReadWritePdu part of the profinet fbcall to the 
        /// given writer.
        /// </summary>
        /// <param name="writer">The binary writer that contains the data
        /// to serialize.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // Write data
            writer.Write(this._index);
            // The read/write header is always exactly 3 bytes, and derived PDUs append their own
            // fields right after it.
            writer.Write(this._subindex);
        }

        #endregion Protected Methods
    }
}
