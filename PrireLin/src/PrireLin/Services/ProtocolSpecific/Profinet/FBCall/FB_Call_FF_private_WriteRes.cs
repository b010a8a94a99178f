using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Represents an FMS write response PDU.
    /// </summary>
    public class FB_Call_FF_private_WriteRes : FB_Call_FF_private_ReadWritePdu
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


        #region Constructors

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="index">Index to the block to write.</param>
        /// <param name="subindex">Element number to write.</param>
        public FB_Call_FF_private_WriteRes(UInt16 index, Byte subindex)
            : base(index, subindex) { }

        /// <summary>
        /// Creates a new instance of the class and deserializes the given 
        /// data.
        /// </summary>
        /// <param name="data">Data that should be deserialized.</param>
        public FB_Call_FF_private_WriteRes(Byte[] data) : base(data) { }

        /// <summary>
        /// Creates a new instance of the class and deserializes the given 
        /// data.
        /// </summary>
        /// <param name="reader">The endian binary reader that contains the
        /// data to deserialize.</param>
        public FB_Call_FF_private_WriteRes(EndianBinaryReader reader) : base(reader) { }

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
        public override UInt16 ControlOrStatus { get { return 0x00; } }

        #endregion Public Properties
    }
}
