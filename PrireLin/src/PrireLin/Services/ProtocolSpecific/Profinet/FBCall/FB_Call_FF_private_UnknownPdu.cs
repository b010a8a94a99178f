using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Represents an FB_Call FF private unknown PDU.
    /// </summary>
    public class FB_Call_FF_private_UnknownPdu : FB_Call_FF_private_PDU
    {
        #region Constructors

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="protocolId">The protocol ID of the parent frame.</param>
        /// <param name="service">The service of the parent frame.</param>
        /// <param name="data">Data that should be deserialized.</param>
        public FB_Call_FF_private_UnknownPdu(Byte protocolId, Byte service, Byte[] data)
            : base(data)
        {
            // The IDs are kept so that a PDU which could not be mapped still reports what was
            // received.
            this._protocolId = protocolId;
            this._service = service;
        }

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="protocolId">The protocol ID of the parent frame.</param>
        /// <param name="service">The service of the parent frame.</param>
        /// <param name="reader">The endian binary reader that contains the
        /// data to deserialize.</param>
        public FB_Call_FF_private_UnknownPdu(Byte protocolId, Byte service, EndianBinaryReader reader)
            : base(reader)
        {
            // The base constructor consumes the reader before this point, so Data already holds
            // every remaining byte.
            this._protocolId = protocolId;
            this._service = service;
        }

        #endregion Constructors


        #region Public Properties

        /// <summary>
        /// A protocol identification. If this PDU is a request to a bus node
        /// the bus node will respond with the same value in this field.
        /// Additionally this field is used to identify the type and distinguish
        /// information fields.
        /// </summary>
        public override Byte ProtocolId { get { return _protocolId; } }

        /// <summary>
        /// A service identification. Used to identify the requested bus node
        /// service.
        /// </summary>
        public override Byte Service { get { return _service; } }

        /// <summary>
        /// The FF specific "ControlOrStatus" flag that is inside the generic
        /// FBIF_Header structure. This value is currently undefined and cannot
        /// be set.
        /// </summary>
        public override UInt16 ControlOrStatus 
        { 
            // This is a fixed placeholder value. It is not read from the frame.
            get { return 0xFF; }
        }

        /// <summary>
        /// The complete pdu data.
        /// </summary>
        public Byte[] Data
        {
            // When deserialized, this holds every byte left after the frame's protocol, service
            // and node address, and it is never null.
            get { return _data; }
            set { _data = value; }
        }

        #endregion Public Properties


        #region Private Members

        /// <summary>
        /// When the outer FB_Call status is neither success nor one of the accepted error codes,
        /// this is set to ProtocolIds.Unknown.
        /// </summary>
        private Byte _protocolId;
        private Byte _service;
        /// <summary>
        /// This is an empty array rather than null when nothing remains.
        /// </summary>
        private Byte[] _data;

        #endregion Private Members


        #region Protected Methods

        /// <summary>
        /// Deserializes the given FB_Call FF private unknown PDU data using the
        /// given reader.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // Check and read bytes left
            if (reader.BytesLeft > 0)
                _data = reader.ReadBytes(reader.BytesLeft);
            else
                _data = new Byte[] { };
        }

        /// <summary>
        /// Serializes the FB_Call FF private unknown PDU of this instance using 
        /// the given writer. This is not supported because the binary data
        /// directly belongs to the PDU and is not structured. Any access to
        /// the serialize method will throw a NotSupportedException.
        /// </summary>
        /// <param name="writer">The binary writer that receives the
        /// serialized data.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // Serialization always throws, so wrapping this PDU in an outgoing FB_Call_FF_private
            // makes SerializeInternal fail.
            throw new NotSupportedException("Serialization is not supported " +
                "for type 'FB_Call_FF_private_UnknownPdu'!");
        }

        #endregion Protected methods
    }
}
