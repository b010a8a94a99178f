using System;
using PrireLin.Infrastructure.Helper;
using System.IO;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Represents an FMS get-OD response PDU.
    /// </summary>
    public class FB_Call_FF_private_GetODRes : FB_Call_FF_private_PDU
    {
        #region Public Constants

        /// <summary>
        /// Protocol identification for this kind of packages.
        /// </summary>
        public const Byte ProtocolId_ = 1;     // FMS

        /// <summary>
        /// Service identification for this kind of packages.
        /// </summary>
        public const Byte Service_ = 4;        // FMS get-OD

        #endregion Public Constants


        #region Constructors

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="numberOfObjectDescriptions">The number of object descriptions
        /// that are attached to this instance.</param>
        /// <param name="data">Data attached to this instance.</param>
        /// <param name="moreFollows">True if more datasets will follow.</param>
        public FB_Call_FF_private_GetODRes(Byte numberOfObjectDescriptions,
            Byte[] data, bool moreFollows)
        {
            // The count is stored on its own and is not checked against how many descriptions data
            // actually contains.
            this._numberOfObjectDescriptions = numberOfObjectDescriptions;
            // Data is limited to 255 bytes by the one-byte length prefix. Null and empty both
            // serialize as length 0.
            this._data = data;
            // This is written as 0xFF for true and 0x00 for false.
            this._moreFollows = moreFollows;
        }
        
        /// <summary>
        /// Creates a new instance of this class and deserializes the given data.
        /// </summary>
        /// <param name="data">Data to deserialize.</param>
        public FB_Call_FF_private_GetODRes(Byte[] data) : base(data) { }

        /// <summary>
        /// Creates a new instance of this class and deserializes the data using
        /// the given reader.
        /// </summary>
        /// <param name="reader">Reader containing the data to deserialize.</param>
        public FB_Call_FF_private_GetODRes(EndianBinaryReader reader) : base(reader) { }

        #endregion Constructors


        #region Public overridden Properties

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

        #endregion Public overridden Properties


        #region Public Properties

        /// <summary>
        /// Indicates if more datasets will follow.
        /// </summary>
        public bool MoreFollows
        {
            // Any non-zero byte received here reads as true.
            get { return _moreFollows; }
            set { _moreFollows = value; }
        }

        /// <summary>
        /// Number of object descriptions for this service.
        /// </summary>
        public Byte NumberOfObjectDescriptions
        {
            // A single byte, so at most 255 descriptions can be reported per response.
            get { return _numberOfObjectDescriptions; }
            set { _numberOfObjectDescriptions = value; }
        }

        /// <summary>
        /// The usertype-dependent data that contains all object descriptions 
        /// for this service.
        /// </summary>
        public Byte[] Data
        {
            // After deserialization this is never null. An empty payload gives a zero-length
            // array.
            get { return _data; }
            set { _data = value; }
        }

        #endregion Public Properties


        #region Private Members

        private Boolean _moreFollows;
        private Byte _numberOfObjectDescriptions;
        private Byte[] _data;

        #endregion Private Members


        #region Protected Methods

        /// <summary>
        /// Deserializes the FB_Call_FF_private_GetODRes part of the given data.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // Check data length
            if (reader.BytesLeft < 3)
                throw new InvalidDataException("Received data is too short to " +
                    "be a valid FB_Call FF GetODRes.");

            // Get more follows indicator
            this._moreFollows = (reader.ReadByte() == 0x00) ? false : true;

            // Get number of object descriptions
            this._numberOfObjectDescriptions = reader.ReadByte();

            // Get remaining object descriptions length
            Byte length = reader.ReadByte();
            // The fixed part takes three bytes (more-follows flag, count, length), and the data
            // comes after it. For example, 00 02 05 plus five bytes gives two descriptions in five
            // bytes with no more following.
            if (length > reader.BytesLeft)
                throw new InvalidDataException("Received data is too short to " +
                    "contain the full data value of FB_Call FF GetODRes!: " +
                    length.ToString());

            // The zero case is handled separately so that Data is an empty array rather than
            // whatever ReadBytes returns for zero.
            if (length == 0)
                this._data = new Byte[0];
            else
                this._data = reader.ReadBytes(length);
        }

        /// <summary>
        /// Serializes the FB_Call FF private get-OD response PDU part of the given
        /// writer.
        /// </summary>
        /// <param name="writer">The binary writer that contains the data
        /// to serialize.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // Write more follows byte
            writer.Write(_moreFollows ? (Byte)0xff : (Byte)0x00);
            
            // Write number of object descriptions
            writer.Write(_numberOfObjectDescriptions);

            // Write data ...
            if (_data == null || _data.Length == 0)
                writer.Write((Byte)0x00);
            else
            {
                // Check for valid length
                if (_data.Length > Byte.MaxValue)
                    throw new InvalidDataException("Passed string data is too long to " +
                        "fit in FB_Call FF GetODRes.");

                // Write length
                writer.Write((Byte)_data.Length);
                // This is written immediately after its length byte, with no padding.
                writer.Write(_data);
            }
        }
        #endregion Protected Methods
    }
}
