using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Represents a Sm identify request.
    /// </summary>
    public class FB_Call_FF_private_SmIdentifyReq : FB_Call_FF_private_PDU
    {
        #region Public Constants

        /// <summary>
        /// Protocol identification for this kind of packages.
        /// </summary>
        public const Byte ProtocolId_ = 0;     // Sm

        /// <summary>
        /// Service identification for this kind of packages.
        /// </summary>
        public const Byte Service_ = 3;        // identify

        #endregion Public Constants


        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public FB_Call_FF_private_SmIdentifyReq() : base() { }

        /// <summary>
        /// Creates a new instance of this class and deserializes the given data.
        /// </summary>
        /// <param name="data">Data to deserialize.</param>
        public FB_Call_FF_private_SmIdentifyReq(Byte[] data) : base(data) { }

        /// <summary>
        /// Creates a new instance of this class and deserializes the data using
        /// the given reader.
        /// </summary>
        /// <param name="reader">Reader containing the data to deserialize.</param>
        public FB_Call_FF_private_SmIdentifyReq(EndianBinaryReader reader) : base(reader) { }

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
        public override UInt16 ControlOrStatus { get { return 0x0004; } }

        #endregion Public Properties


        #region Protected Methods

        /// <summary>
        /// Deserializes the Sm identify request pdu part of the given data.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        { }

        /// <summary>
        /// Serializes the Sm identify request pdu part of the given writer.
        /// </summary>
        /// <param name="writer">The binary writer that contains the data
        /// to serialize.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        { }

        #endregion Protected Methods
    }
}
