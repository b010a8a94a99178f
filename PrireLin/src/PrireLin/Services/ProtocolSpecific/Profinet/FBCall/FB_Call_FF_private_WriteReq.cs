using System;
using PrireLin.Infrastructure.Helper;
using System.IO;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Represents an FMS write request PDU.
    /// </summary>
    public class FB_Call_FF_private_WriteReq : FB_Call_FF_private_ReadWritePdu
    {
        #region Public Constants

        /// <summary>
        /// Protocol identification for this kind of packages.
        /// </summary>
        public const Byte ProtocolId_ = 1;     // FMS

        /// <summary>
        /// Service identification for this kind of packages.
        /// </summary>
        public const Byte Service_ = 3;        // write

        #endregion Public Constants


        #region Private Members
        
        /// <summary>
        /// Holds at most 255 bytes, because the wire length prefix is one byte. Serializing while
        /// this is null throws instead of writing an empty payload.
        /// </summary>
        private Byte[] _data;

        #endregion Private Members


        #region Constructors

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="index">Index to the block to write.</param>
        /// <param name="subindex">Element number to write.</param>
        /// <param name="data">Data that is written to the device.</param>
        public FB_Call_FF_private_WriteReq(UInt16 index, Byte subindex, Byte[] data)
            : base(index, subindex) { this._data = data; }

        /// <summary>
        /// Creates a new instance of the class and deserializes the given 
        /// data.
        /// </summary>
        /// <param name="data">Data that should be deserialized.</param>
        public FB_Call_FF_private_WriteReq(Byte[] data) : base(data) { }

        /// <summary>
        /// Creates a new instance of the class and deserializes the given 
        /// data.
        /// </summary>
        /// <param name="reader">The endian binary reader that contains the
        /// data to deserialize.</param>
        public FB_Call_FF_private_WriteReq(EndianBinaryReader reader) : base(reader) { }

        #endregion Constructors


        #region Public Properties

        /// <summary>
        /// A protocol identification. If this PDU is a request to a bus node
        /// the bus node will respond with the same value in this field.
        /// Additionally this field is used to identify the type and distinguish
        /// information fields.
        /// </summary>
        public override Byte ProtocolId { get { return ProtocolId_; } }

        /// <summary>
        /// A service identification. Used to identify the requested bus node
        /// service.
        /// </summary>
        public override Byte Service { get { return Service_; } }

        /// <summary>
        /// The FF specific "ControlOrStatus" flag that is inside the generic
        /// FBIF_Header structure.
        /// </summary>
        public override UInt16 ControlOrStatus { get { return 0x0002; } }

        /// <summary>
        /// The usertype-dependent data that is written to the bus node.
        /// </summary>
        public Byte[] Data
        {
            // The stored array is shared with the caller rather than copied.
            get { return _data; }
            set { _data = value; }
        }

        #endregion Public Properties


        #region Protected Methods

        /// <summary>
        /// Serializes the FB_Call_FF_private_WriteReq part of the given 
        /// writer.
        /// </summary>
        /// <param name="writer">The binary writer that contains the data
        /// to serialize.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // Write generic read/write specific data
            base.SerializeInternal(writer);

            // Check that data length is not greater than max length
            if (_data.Length > Byte.MaxValue)
                throw new InvalidDataException(String.Format("Maximum data " +
                    "length is {0} bytes but _data.Length is {1}.",
                    Byte.MaxValue, _data.Length.ToString()));

            // Write Byte with data length
            writer.Write((Byte)_data.Length);

            // Write FF private data
            if (_data.Length > 0)
                writer.Write(_data);
        }

        /// <summary>
        /// Deserializes the ReadWritePdu part of the given data.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // Deserialize generic readWrite data
            base.DeserializeInternal(reader);

            // Check if we received valid data
            if (reader.BytesLeft < 1)
                throw new InvalidDataException("Passed data is too short to " +
                    "be a valid FB_Call FF FB_Call_FF_private_WriteReq.");

            // Read it
            Byte dataLength = reader.ReadByte();

            // Check if we received enough data
            if (reader.BytesLeft < dataLength)
                throw new InvalidDataException("Passed data is too short to " +
                    "be a valid FB_Call FF FB_Call_FF_private_WriteReq.");

            // Read FF private data
            _data = reader.ReadBytes(dataLength);
        }

        #endregion Protected Methods
    }
}
