using System;
using System.Text;
using PrireLin.Infrastructure.Helper;
using System.IO;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Represents a Sm identify response.
    /// </summary>
    public class FB_Call_FF_private_SmIdentifyRes : FB_Call_FF_private_PDU
    {
        #region Public Constants

        /// <summary>
        /// Protocol identification for this kind of packages.
        /// </summary>
        public const Byte ProtocolId_ = 0;      // Sm

        /// <summary>
        /// Service identification for this kind of packages.
        /// </summary>
        public const Byte Service_ = 4;      // identify

        #endregion Public Constants


        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="pdTag">The PD Tag as attached to this instance.</param>
        /// <param name="devId">The device identification as attached to this
        /// instance.</param>
        public FB_Call_FF_private_SmIdentifyRes(String pdTag, String devId)
        {
            // Null values are allowed here. Serialization treats null the same as empty and writes
            // a zero length.
            _pdTag = pdTag;
            _devId = devId;
        }
        
        /// <summary>
        /// Creates a new instance of this class and deserializes the given data.
        /// </summary>
        /// <param name="data">Data to deserialize.</param>
        public FB_Call_FF_private_SmIdentifyRes(Byte[] data) : base(data) { }

        /// <summary>
        /// Creates a new instance of this class and deserializes the data using
        /// the given reader.
        /// </summary>
        /// <param name="reader">Reader containing the data to deserialize.</param>
        public FB_Call_FF_private_SmIdentifyRes(EndianBinaryReader reader) : base(reader) { }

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
        public override UInt16 ControlOrStatus { get { return 0x0000; } }

        /// <summary>
        /// The Obtanor PD Tag.
        /// </summary>
        public String PDTag
        {
            // This is ASCII on the wire, prefixed by a one-byte length, so its length is limited
            // to 255 characters.
            get { return _pdTag; }
            set { _pdTag = value; }
        }

        /// <summary>
        /// The device onboard identification.
        /// </summary>
        public String DevId
        {
            // This follows the PD tag on the wire and uses the same length-prefixed ASCII format.
            get { return _devId; }
            set { _devId = value; }
        }

        #endregion Public Properties


        #region Private Members

        /// <summary>
        /// After deserialization this is never null. A zero length gives string.Empty.
        /// </summary>
        private String _pdTag;
        /// <summary>
        /// After deserialization this is never null. A zero length gives string.Empty.
        /// </summary>
        private String _devId;

        #endregion Private Members


        #region Protected Methods

        /// <summary>
        /// Deserializes the FB_Call_FF_private_SmIdentifyRes part of the given data.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // Check data length
            if (reader.BytesLeft < 2)
                throw new InvalidDataException("Received data is too short to " +
                    "be a valid FB_Call FF SmIdentifyRes.");

            // Get pdTag length
            Byte pdTagLength = reader.ReadByte();

            // Check data length
            if (pdTagLength + 1 > reader.BytesLeft)
                throw new InvalidDataException("Received data is too short to " +
                    "contain the full pdTag data value of FB_Call FF SmIdentifyRes!: " +
                    pdTagLength.ToString());

            // Read pdTag
            if (pdTagLength > 0)
                this._pdTag = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(pdTagLength));
            else
                this._pdTag = string.Empty;

            // Get devId length
            Byte devIdLength = reader.ReadByte();

            // Check data length
            if (devIdLength > reader.BytesLeft)
                throw new InvalidDataException("Received data is too short to " +
                    "contain the full devId data value of FB_Call FF SmIdentifyRes!: " +
                    devIdLength.ToString());

            // Read devId
            if (devIdLength > 0)
                this._devId = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(devIdLength));
            else
                this._devId = string.Empty;
        }

        /// <summary>
        /// Serializes the Sm identify response pdu part of the given writer.
        /// </summary>
        /// <param name="writer">The binary writer that contains the data
        /// to serialize.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // Prepare data
            String devId = (_devId == null) ? string.Empty : _devId;
            // Nulls are normalized first so that the length checks and writes never dereference
            // null.
            String pdTag = (_pdTag == null) ? string.Empty : _pdTag;

            // Check for valid length
            if (pdTag.Length > Byte.MaxValue)
                throw new InvalidDataException("Passed pdTag data is too long to " +
                    "fit in FB_Call FF SmIdentifyRes.");

            // Check for valid length
            if (devId.Length > Byte.MaxValue)
                throw new InvalidDataException("Passed devId data is too long to " +
                    "fit in FB_Call FF SmIdentifyRes.");

            // Write data
            writer.Write((Byte)pdTag.Length);
            // The tag goes before the device ID, matching the read order. Swapping them would make
            // the two fields trade places on parsing.
            if (pdTag.Length > 0)
                writer.Write(System.Text.Encoding.ASCII.GetBytes(pdTag));
            // The device ID length byte is always written, even when the ID is empty, so the
            // reader always finds its second length byte.
            writer.Write((Byte)devId.Length);
            // This length check counts characters, and ASCII encoding produces one byte per
            // character, so the prefix matches the bytes written.
            if (devId.Length > 0)
                writer.Write(System.Text.Encoding.ASCII.GetBytes(devId));
        }

        #endregion Protected Methods
    }
}
