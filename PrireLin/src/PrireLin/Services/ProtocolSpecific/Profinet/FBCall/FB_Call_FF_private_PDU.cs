using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Base class for all PDU (Protocol Data Unit) classes.
    /// </summary>
    public abstract class FB_Call_FF_private_PDU : SerializedDataBase
    {
        #region Constructors

        /// <summary>
        /// Creator without parameters for the serialization engine 
        /// </summary>
        protected FB_Call_FF_private_PDU()
            : base() { }

        /// <summary>
        /// Creates a new instance of the class and deserializes the given 
        /// data.
        /// </summary>
        /// <param name="data">Data that should be deserialized.</param>
        protected FB_Call_FF_private_PDU(Byte[] data)
            : base(data) { }

        /// <summary>
        /// Creates a new instance of the class and deserializes the given 
        /// data.
        /// </summary>
        /// <param name="reader">The endian binary reader that contains the
        /// data to deserialize.</param>
        protected FB_Call_FF_private_PDU(EndianBinaryReader reader)
            : base(reader) { }

        #endregion Constructors


        #region Public Properties

        /// <summary>
        /// A protocol identification. If this PDU is a request to a bus node
        /// the bus node will respond with the same value in this field.
        /// Additionally this field is used to identify the type and distinguish
        /// information fields.
        /// </summary>
        public abstract Byte ProtocolId { get; }

        /// <summary>
        /// A service identification. Used to identify the requested bus node
        /// service.
        /// </summary>
        public abstract Byte Service { get; }

        /// <summary>
        /// The FF specific "ControlOrStatus" flag that is inside the generic
        /// FBIF_Header structure. You should never need to access this property
        /// but have to implement it anyway for the pdu headers.
        /// </summary>
        public abstract UInt16 ControlOrStatus { get; }

        #endregion Public Properties
    }
}
