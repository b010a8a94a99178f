using System;
using System.Text;
using PrireLin.Infrastructure.Helper;
using System.IO;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Represents an FB_Call FF private error PDU.
    /// </summary>
    public class FB_Call_FF_private_ErrorPdu : FB_Call_FF_private_PDU
    {
        #region Constructors

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="protocolId">The protocol ID of the parent frame.</param>
        /// <param name="service">The service of the parent frame.</param>
        /// <param name="errorClass">The error class number.</param>
        /// <param name="errorCode">The error number.</param>
        /// <param name="additionalCode">A nullable additional error code.</param>
        /// <param name="additionalDescription">An additional error
        /// description.</param>
        public FB_Call_FF_private_ErrorPdu(Byte protocolId, Byte service,
            Byte errorClass, Byte errorCode,
            UInt16? additionalCode = null, String additionalDescription = null)
        {
            // With no additional code, the serialized form still carries a zero marker and two
            // zero reserved bytes, so the PDU never shrinks below 6 bytes.
            this._protocolId = protocolId;
            this._service = service;
            this._errorClass = errorClass;
            this._errorCode = errorCode;
            this._additionalCode = additionalCode;
            this._additionalDescription = additionalDescription;
        }

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="protocolId">The protocol ID of the parent frame.</param>
        /// <param name="service">The service of the parent frame.</param>
        /// <param name="data">Data that should be deserialized.</param>
        public FB_Call_FF_private_ErrorPdu(Byte protocolId, Byte service, Byte[] data)
            : base(data) 
        {
            // The protocol and service IDs are not part of the error body. They come from the
            // enclosing frame, which has already read them.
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
        public FB_Call_FF_private_ErrorPdu(Byte protocolId, Byte service, EndianBinaryReader reader)
            : base(reader) 
        {
            // The base constructor deserializes before these assignments run, so
            // DeserializeInternal must not depend on these two fields.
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
        /// FBIF_Header structure.
        /// </summary>
        public override UInt16 ControlOrStatus { get { return 0x0080; } }

        /// <summary>
        /// The FMS error class that was generated.
        /// </summary>
        public Byte ErrorClass
        {
            get { return _errorClass; }
            set { _errorClass = value; }
        }

        /// <summary>
        /// The FMS error code that was generated.
        /// </summary>
        public Byte ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// An optional additional error number.
        /// </summary>
        public UInt16? AdditionalCode
        {
            get { return _additionalCode; }
            set { _additionalCode = value; }
        }

        /// <summary>
        /// An optional additional error description.
        /// </summary>
        public String AdditionalDescription
        {
            get { return _additionalDescription; }
            set { _additionalDescription = value; }
        }
        #endregion Public properties


        #region Private Members

        private Byte _protocolId;
        private Byte _service;
        private Byte _errorClass;
        private Byte _errorCode;
        private UInt16? _additionalCode;
        private String _additionalDescription;

        #endregion Private Members


        #region Protected Methods

        /// <summary>
        /// Deserializes the given FB_Call FF private error PDU data using the
        /// given reader.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // Check data length
            if (reader.BytesLeft < 6)
                throw new InvalidDataException("Passed data is too short to " +
                    "be a valid FB_Call FF ErrorPdu.");

            // Read error class and code
            _errorClass = reader.ReadByte();
            // The layout is: class, code, additional-code marker, two bytes of additional code or
            // reserved space, then a description length. That makes six fixed bytes, which matches
            // the minimum checked above.
            _errorCode = reader.ReadByte();

            // Read additional code or skip reserved bytes
            Byte additionalCodeLength = reader.ReadByte();
            // A marker of zero means the following two bytes are reserved and carry no value. Any
            // non-zero marker means they hold the code.
            if (additionalCodeLength == 0)
            {
                _additionalCode = null;
                // The reserved bytes are consumed so that the description length is read from the
                // correct position.
                reader.ReadBytes(2);
            }
            else
                _additionalCode = reader.ReadUInt16();

            // Read additional description if available
            Byte additionalDescriptionLength = reader.ReadByte();
            // A zero length gives a null description rather than an empty string, and
            // serialization handles null and empty the same way.
            if (additionalDescriptionLength > 0)
            {
                // Check data length
                if (reader.BytesLeft < additionalDescriptionLength)
                    throw new InvalidDataException("Passed data is too short to " +
                        "be a valid FB_Call FF ErrorPdu.");

                // Read, convert and store description
                _additionalDescription =
                    Encoding.ASCII.GetString(reader.ReadBytes(additionalDescriptionLength));
            }
            else
                _additionalDescription = null;
        }

        /// <summary>
        /// Serializes the FB_Call FF private error PDU of this instance using 
        /// the given writer.
        /// </summary>
        /// <param name="writer">The binary writer that receives the
        /// serialized data.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // Write error class and code
            writer.Write(_errorClass);
            // The write order mirrors DeserializeInternal exactly, so a serialized error parses
            // back to the same fields.
            writer.Write(_errorCode);

            // Prepare frame structure for writing additional code or reserved
            // bytes
            if (_additionalCode != null)
            {
                // 0xFF is used as the marker for a present code. The reader accepts any non-zero
                // marker.
                writer.Write((Byte)0xFF);
                writer.Write(_additionalCode.Value);
            }
            else
            {
                // Without a code, the frame still writes a zero marker plus two zero reserved
                // bytes, so the layout keeps its fixed size.
                writer.Write((Byte)0x0);
                writer.Write((UInt16)0x0);
            }

            // Check if we have additional description
            if (!String.IsNullOrEmpty(_additionalDescription))
            {
                // Check length
                if (_additionalDescription.Length > Byte.MaxValue)
                    throw new InvalidDataException("Passed data is too long to fit " +
                        "in FB_Call FF ErrorPdu.");

                // Write description length
                writer.Write((Byte)_additionalDescription.Length);

                // Write additional error description
                writer.Write(Encoding.ASCII.GetBytes(_additionalDescription));
            }
            else
            {
                // Write zero to indicate no additional description
                writer.Write((Byte)0x0);
            }
        }

        #endregion Protected methods
    }
}
