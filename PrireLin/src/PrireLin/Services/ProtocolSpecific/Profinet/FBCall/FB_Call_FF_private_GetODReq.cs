using System;
using System.Text;
using PrireLin.Infrastructure.Helper;
using System.IO;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    /// <summary>
    /// Represents an FMS get-OD request PDU.
    /// </summary>
    public class FB_Call_FF_private_GetODReq : FB_Call_FF_private_PDU
    {
        #region Public Constants

        /// <summary>
        /// Protocol identification for this kind of packages.
        /// </summary>
        public const Byte ProtocolId_ = 1;     // FMS

        /// <summary>
        /// Service identification for this kind of packages.
        /// </summary>
        public const Byte Service_ = 4;      // get-OD

        #endregion Public Constants


        #region Public Enums

        /// <summary>
        /// The underlying values 1 to 7 are the wire values, and the deserializer rejects anything
        /// outside 1..7. Reordering or inserting members would shift those codes.
        /// </summary>
        public enum AccessSpecificationOD : int
        {
            /// <summary>
            /// Index and StartIndex carry a two-byte numeric value. Every other member carries a
            /// length-prefixed ASCII string.
            /// </summary>
            Index = 1,
            VariableName,
            VariableListName,
            DomainName,
            PiName,
            EventName,
            StartIndex,
        }

        #endregion Public Enums


        #region Constructors

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="accessSpecification">The access specifier for the 
        /// string value.</param>
        /// <param name="stringValue">The string value.</param>
        /// <param name="allAttributes">The selector for either all or no 
        /// attributes.</param>
        public FB_Call_FF_private_GetODReq(AccessSpecificationOD accessSpecification,
            String stringValue, bool allAttributes)
        {
            // Only the string field is set here. Serialization decides the value form by whether
            // IndexValue has a value, not by the access specification.
            _accessSpecification = accessSpecification;
            _stringValue = stringValue;
            _allAttributes = allAttributes;
        }

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="accessSpecification">The access specifier for the 
        /// index value.</param>
        /// <param name="indexValue">The index value.</param>
        /// <param name="allAttributes">The selector for either all or no 
        /// attributes.</param>
        public FB_Call_FF_private_GetODReq(AccessSpecificationOD accessSpecification,
            UInt16 indexValue, bool allAttributes)
        {
            // When IndexValue is set, serialization always uses the two-byte index form, even if a
            // string value is also present.
            _accessSpecification = accessSpecification;
            _indexValue = indexValue;
            _allAttributes = allAttributes;
        }

        /// <summary>
        /// Creates a new instance of this class and deserializes the given data.
        /// </summary>
        /// <param name="data">Data to deserialize.</param>
        public FB_Call_FF_private_GetODReq(Byte[] data) : base(data) { }

        /// <summary>
        /// Creates a new instance of this class and deserializes the data using
        /// the given reader.
        /// </summary>
        /// <param name="reader">Reader containing the data to deserialize.</param>
        public FB_Call_FF_private_GetODReq(EndianBinaryReader reader) : base(reader) { }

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
        public override UInt16 ControlOrStatus { get { return 0x0004; } }

        #endregion Public overridden Properties


        #region Public Properties

        /// <summary>
        /// Returns or sets true if all attributes shall be requested, returns 
        /// or sets false if no attributes shall be requested.
        /// </summary>
        public bool AllAttributes
        {
            // This is written as 0xFF for true and 0x00 for false. On reading, any non-zero byte
            // counts as true.
            get { return _allAttributes; }
            set { _allAttributes = value; }
        }

        /// <summary>
        /// Returns or sets the used access specification.
        /// </summary>
        public AccessSpecificationOD AccessSpecification
        {
            get { return _accessSpecification; }
            set { _accessSpecification = value; }
        }

        /// <summary>
        /// Returns or sets the index value.
        /// </summary>
        public UInt16? IndexValue
        {
            // This is nullable so that serialization can tell whether an index value was supplied.
            // When it is set, it takes precedence over StringValue.
            get { return _indexValue; }
            set { _indexValue = value; }
        }

        /// <summary>
        /// Returns or sets the string value.
        /// </summary>
        public String StringValue
        {
            get { return _stringValue; }
            set { _stringValue = value; }
        }

        #endregion Public Properties


        #region Private Members

        private Boolean _allAttributes;
        private AccessSpecificationOD _accessSpecification;
        private UInt16? _indexValue;
        private String _stringValue;

        #endregion Private Members


        #region Protected Methods

        /// <summary>
        /// Deserializes the FB_Call FF private get-OD request PDU part of the
        /// given data.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // Check data length
            if (reader.BytesLeft < 3)
                throw new InvalidDataException("Passed data is too short to " +
                    "be a valid FB_Call FF GetODReq.");

            // Get all attributes property (first byte)
            this._allAttributes = (reader.ReadByte() == 0x00) ? false : true;

            // Get access specification (second byte)
            Byte accessSpecificationByte = reader.ReadByte();
            // Values 1..7 correspond to AccessSpecificationOD from Index to StartIndex.
            if (accessSpecificationByte < 1 || accessSpecificationByte > 7)
                throw new InvalidDataException("Invalid value received for AccessSpecification " +
                    "field of valid FB_Call FF GetODReq!: " + 
                    accessSpecificationByte.ToString());
            // This cast is safe only because of the range check above. Without that check, an
            // undefined enum value would be stored silently.
            this._accessSpecification = (AccessSpecificationOD)accessSpecificationByte;

            // Get length and value of AccessSpecification value (third byte)
            Byte length = reader.ReadByte();
            // Index and StartIndex are the only specifications that carry a numeric value, and
            // their length byte must equal 2.
            if (this._accessSpecification == AccessSpecificationOD.Index ||
                this._accessSpecification == AccessSpecificationOD.StartIndex)
            {
                // Only a length of 2 is accepted, because exactly one UInt16 follows. There is no
                // separate BytesLeft check for these two bytes.
                if (length != 2)
                    throw new InvalidDataException("Invalid length received for " +
                        "AccessSpecification=Index/StartIndex in valid FB_Call FF GetODReq!: " + 
                        length.ToString());

                // This reads big endian when called from the FF payload reader, so the bytes 00 10
                // produce index 16.
                this._indexValue = reader.ReadUInt16();
            }
            else 
            {
                // An empty string on the wire gives string.Empty, never null, so a round trip
                // serializes it as length 0 again.
                if (length == 0)
                    this._stringValue = string.Empty;
                else
                {
                    // Check data length
                    if (length > reader.BytesLeft)
                        throw new InvalidDataException("Passed data is too short to " +
                            "contain the full string value of FB_Call FF GetODReq!: " + 
                            length.ToString());
                    
                    // Read value
                    this._stringValue = Encoding.ASCII.GetString(reader.ReadBytes(length));
                }
            }
        }

        /// <summary>
        /// Serializes the FB_Call FF private get-OD request PDU part of the given
        /// writer.
        /// </summary>
        /// <param name="writer">The binary writer that contains the data
        /// to serialize.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // First byte with get all attributes indicator
            writer.Write(this._allAttributes ? (Byte)0xff : (Byte)0x00);

            // Second byte with access specifier
            writer.Write((Byte)_accessSpecification);

            // Now third byte with the value and depend on access specifier ...
            if (_indexValue.HasValue)
            {
                // Index value, two bytes with 0x02 as length
                writer.Write((Byte)0x02);
                // Preceded by the fixed length byte 0x02, this produces three value bytes, for
                // example 02 00 10 for index 16.
                writer.Write(_indexValue.Value);
            }
            else if (_stringValue != null)
            {
                // Check for valid length
                if (_stringValue.Length > Byte.MaxValue)
                    throw new InvalidDataException("Passed string data is too long to " +
                        "fit in FB_Call FF GetODReq.");

                // Write length
                writer.Write((Byte)_stringValue.Length);

                // Write ascii value if needed
                if (_stringValue.Length > 0)
                    writer.Write(_stringValue);
            }
            else
            {
                // Write zero byte to prevent problems
                writer.Write((Byte)0x00);
            }
        }

        #endregion Protected Methods
    }
}
