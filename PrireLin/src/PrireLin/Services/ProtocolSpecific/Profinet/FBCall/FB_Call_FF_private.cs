using System;
using PrireLin.Infrastructure.Helper;
using System.IO;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
    // - Source:
    //    - DFE_Profinet_Integrators_Guide_3.5.pdf (February 19 2007))
    //    - FF_Blocks_Rev1-5.chm -> Entry "FF USER DATA APPLICATION PROTOCOLS"

    /// <summary>
    /// Provides FOUNDATION fieldbus usage for the FBIF_Call profinet telegram.
    /// There is no need to implement other FBIF telegrams because they all base 
    /// on this primitive.
    /// </summary>
    public class FB_Call_FF_private : FB_Call
    {
        #region Public Constants and Nested types

        /// <summary>
        /// A constant FF Boolean "true" value.
        /// </summary>
        public const Byte FFBoolTrueValue = 0xFF;

        /// <summary>
        /// A constant FF Boolean "false" value.
        /// </summary>
        public const Byte FFBoolFalseValue = 0x00;

        /// <summary>
        /// Size of the FF specific primitive structure. This information is
        /// currently undefined inside DFE_Profinet_Integrators_Guide_3.5.pdf
        /// but required by the DM371 implementation of node services.
        /// A minimum size of 3 seems to be accepted here.
        /// </summary>
        public const Int32 MinPayloadSize = 3;

        /// <summary>
        /// Profinet protocol identifications presumably for the SLAVE_GETLIST
        /// service code. This is not found in documentation.
        /// </summary>
        public enum ProtocolIds : int
        {
            /// <summary>
            /// These values are compared directly with the first payload byte.
            /// </summary>
            SM = 0,
            /// <summary>
            /// Only FMS responses are mapped to specific PDU classes. SM and any other protocol
            /// deserialize as UnknownPdu.
            /// </summary>
            FMS = 1,
            /// <summary>
            /// 255 is the protocol ID given to payloads that were not parsed because of their
            /// status.
            /// </summary>
            Unknown = 255
        }

        /// <summary>
        /// Service codes of the SM access service group.
        /// </summary>
        public enum SmServices : int
        {
            /// <summary>
            /// This has the same numeric value as FmsServices.Write, so a service code only has
            /// meaning together with the protocol ID.
            /// </summary>
            Identify = 3,
            Unknown = 255
        }

        /// <summary>
        /// Service codes of the FMS access service group.
        /// </summary>
        public enum FmsServices : int
        {
            /// <summary>
            /// The read, write and get-OD codes select ReadRes, WriteRes and GetODRes when a
            /// response is deserialized.
            /// </summary>
            Read = 2,
            Write = 3,
            GetOD = 4,
            /// <summary>
            /// When the payload is left unparsed, this is used as the service ID alongside
            /// ProtocolIds.Unknown.
            /// </summary>
            Unknown = 255
        }

        #endregion Public Constants and Nested types

        #region Constructors

        /// <summary>
        /// Create a new instance of this class and setup all needed members.
        /// </summary>
        /// <param name="nodeAddress">Bus node address to communicate with.</param>
        /// <param name="pdu">Protocol data unit to embed in this instance.</param>
        public FB_Call_FF_private(Byte nodeAddress, FB_Call_FF_private_PDU pdu)
            : base((UInt16)0xFF, FB_Call_Control.Cancel) 
        {
            // The PDU supplies the protocol, service and control-or-status values, so a null PDU
            // would fail later during serialization.
            if (pdu == null)
                throw new ArgumentNullException("pdu");

            // The node address travels as the third byte of the payload, after the protocol ID and
            // service.
            this._nodeAddress = nodeAddress;
            // The PDU is kept by reference, so changes made to it afterwards affect what gets
            // serialized.
            this._pdu = pdu;
            // The header's control-or-status field is copied from the PDU once, here. If the PDU
            // is later swapped or changed, this value is not updated.
            ControlOrStatusRaw = this._pdu.ControlOrStatus;
        }

        /// <summary>
        /// Create a new instance from a given FB_Call instance by deserializing
        /// the raw data within.
        /// </summary>
        /// <param name="fbCall">The base FB_Call instance.</param>
        public FB_Call_FF_private(FB_Call fbCall)
            : base(fbCall)
        {
            // Decode and deserialize raw call data inside the generic instance
            this.DeserializePayload(this._callData);
        }

        /// <summary>
        /// Create a new instance and deserialize the given data.
        /// </summary>
        /// <param name="data">The data to deserialize.</param>
        public FB_Call_FF_private(Byte[] data)
            : base(data) { }

        /// <summary>
        /// Creates a new instance of this class and deserializes the given data.
        /// </summary>
        /// <param name="reader">The reader that contains the data
        /// to deserialize.</param>
        public FB_Call_FF_private(EndianBinaryReader reader)
            : base(reader)
        { }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Node address targeted by this instance.
        /// </summary>
        public Byte NodeAddress
        {
            // On deserialization this is overwritten with the third payload byte, but only when
            // the payload is actually parsed.
            get { return _nodeAddress; }
            set { _nodeAddress = value; }
        }

        /// <summary>
        /// The used profinet protocol ID.
        /// </summary>
        public Byte ProtocolId
        {
            // This throws when no PDU has been set, which happens when the byte-array constructors
            // did not reach DeserializePayload.
            get { return _pdu.ProtocolId; }
        }

        /// <summary>
        /// The used profinet service ID.
        /// </summary>
        public Byte Service
        {
            // The Unknown value 255 is returned for payloads that were not parsed because of their
            // status.
            get { return _pdu.Service; }
        }

        /// <summary>
        /// Embedded protocol data unit.
        /// </summary>
        public FB_Call_FF_private_PDU PDU
        {
            // The concrete type depends on status and IDs: ErrorPdu, one of the FMS response
            // classes, or UnknownPdu.
            get { return _pdu; }
        }

        /// <summary>
        /// A tag value. The object this instance binds to can be specific to an
        /// application. For such situations the Tag member can be used to relate
        /// the FB_Call_FF_private object back to this object.
        /// </summary>
        public object Tag
        {
            // This is never serialized or deserialized; it is application data only.
            get { return _tag; }
            set { _tag = value; }
        }

        #endregion Public Properties

        #region Private Members

        /// <summary>
        /// A single byte, written after the protocol and service bytes.
        /// </summary>
        private Byte _nodeAddress;                      // Current node tag for this lib
        /// <summary>
        /// This is the only source of the protocol ID, service ID and payload body when
        /// serializing.
        /// </summary>
        private FB_Call_FF_private_PDU _pdu; // Currently incapsulated primitive
        /// <summary>
        /// This is excluded from the wire format.
        /// </summary>
        private Object _tag;

        #endregion Private Members


        #region Protected Methods

        /// <summary>
        /// Deserializes the FBIF_Call telegram part of the given data.
        /// </summary>
        /// <param name="reader">The binary reader that contains the data
        /// to deserialize.</param>
        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // Upper call first
            base.DeserializeInternal(reader);

            // Verify correct profinet profile values
            if (_fieldbusSpecificType != 0xFF)
                throw new InvalidDataException("Invalid FieldbusSpecificType for " +
                    "FB_Call_FF_private.");

            // Verify version info
            if (_blockVersionHigh != 1)
                throw new InvalidDataException("Invalid BlockVersionHigh for " +
                    "FB_Call_FF_private.");

            // Now deserialize the information inside the FF primitive
            this.DeserializePayload(_callData);
        }

        /// <summary>
        /// Deserializes FF private protocol data from the given data.
        /// </summary>
        /// <param name="data">Data to deserialize.</param>
        public virtual void DeserializePayload(Byte[] data)
        {
            // The FF payload is always big endian, and DeserializePayload(reader) rejects any
            // other byte order.
            EndianBinaryReader reader = new EndianBinaryReader(data,
                Endianness.BigEndian);

            // An exception thrown while parsing skips Close.
            this.DeserializePayload(reader);
            // The reader is closed only after the PDU has consumed everything it needs.
            reader.Close();
        }

        /// <summary>
        /// Deserializes FF private protocol data from the given reader.
        /// </summary>
        /// <param name="reader">Reader containing the data to deserialize.</param>
        public virtual void DeserializePayload(EndianBinaryReader reader)
        {
            if (reader.Endian != Endianness.BigEndian)
                throw new ArgumentException("reader must be adjusted to " +
                    "big endian!", "reader");

            // Check if we have a response with valid datasets ... status or
            // error status but a special error code then we will also
            // assume a valid dataset here.
            // -> Unfortunately I have no robust documentation of what kind of
            // datasets returned are really valid. So this seems to be a starting
            // point ...
            if (Status == 0 || 
                (Status == FB_Call_Status.Error && 
                    (ErrorCode == 0x8057 || ErrorCode == 0x8056)))
            {
                // Verify minimum length of data
                if (reader.BytesLeft < MinPayloadSize)
                    throw new InvalidDataException("Passed data is too short to " +
                        "be a valid FB_Call_FF_private data unit.");

                // Now deserialize all based fields
                Byte protocolId = reader.ReadByte();
                // The three fixed bytes are protocol ID, service and node address, in that order.
                // That is why MinPayloadSize is 3.
                Byte service = reader.ReadByte();
                // This overwrites any node address set previously, so the object reflects the
                // responding frame.
                _nodeAddress = reader.ReadByte();

                // Special treatment for error pdus. They all look the same ...
                if (Status == FB_Call_Status.Error)
                    _pdu = new FB_Call_FF_private_ErrorPdu(protocolId, service, reader);
                else
                    // Now map the implemented structures on that set and their
                    // protocl/service identifiers ...
                    switch (protocolId)
                    {
                        // Profinet profile FMS
                        case (Byte)ProtocolIds.FMS:

                            // Now the service ID
                            switch (service)
                            {
                                // Profinet profile services for FMS:
                                //  - read
                                case (Byte)FmsServices.Read:
                                    // Service 2 under FMS; the reader now points at the index,
                                    // subindex, length and data fields.
                                    _pdu = new FB_Call_FF_private_ReadRes(reader);
                                    // Only successful FMS reads reach this case; error statuses
                                    // branch to ErrorPdu before the switch.
                                    break;
                                //  - write
                                case (Byte)FmsServices.Write:
                                    // A write response carries only the three-byte index and
                                    // subindex header.
                                    _pdu = new FB_Call_FF_private_WriteRes(reader);
                                    // Any bytes left after the header are not consumed.
                                    break;
                                //  - get-OD
                                case (Byte)FmsServices.GetOD:
                                    // The body is the more-follows flag, the count, the length and
                                    // the descriptions.
                                    _pdu = new FB_Call_FF_private_GetODRes(reader);
                                    // The inner break leaves only the service switch; the break
                                    // after the inner switch leaves the protocol switch.
                                    break;

                                // Other FMS services keep their IDs and raw bytes instead of
                                // throwing.
                                default:
                                    // UnknownPdu takes every remaining byte as opaque data.
                                    _pdu = new FB_Call_FF_private_UnknownPdu(protocolId,
                                        service, reader);
                                    // Falling through here is harmless, because the outer case
                                    // always ends with a break.
                                    break;
                            }
                            // This break is required because C# does not allow falling from one
                            // case section into the next.
                            break;

                        // SM and any other protocol ID end up here, including responses to an SM
                        // identify request.
                        default:
                            // The received IDs are kept so callers can still tell what came back.
                            _pdu = new FB_Call_FF_private_UnknownPdu(protocolId,
                                service, reader);
                            // Every path in the switch assigns _pdu, so after a parsed payload it
                            // is never null.
                            break;
                    }
            }
            else
                _pdu = new FB_Call_FF_private_UnknownPdu(
                    (Byte)ProtocolIds.Unknown, (Byte)FmsServices.Unknown, reader);
        }

        /// <summary>
        /// Serializes the FBIF_Call telegram of this instance using the given 
        /// writer.
        /// </summary>
        /// <param name="writer">The binary writer that contains the data
        /// to serialize.</param>
        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // Create new memory stream and binary writer for the call data
            MemoryStream memoryStream = new MemoryStream();
            // A separate big-endian writer is used so the payload can be measured and stored as
            // _callData before the outer telegram is written.
            EndianBinaryWriter innerWriter = new EndianBinaryWriter(memoryStream, 
                Endianness.BigEndian);

            // Serialize base data inside the instance memory
            SerializePayload(innerWriter);

            // Now read out the serialized data and feed the call data member
            // with it
            _callData = memoryStream.ToArray();

            // Close writer
            innerWriter.Close();

            // Now serialize the base telegram to read out the raw data in
            base.SerializeInternal(writer);
        }

        /// <summary>
        /// Serializes FF private protocol data into the given writer.
        /// </summary>
        /// <param name="writer">Writer to serialize into.</param>
        public virtual void SerializePayload(EndianBinaryWriter writer)
        {
            // Check class
            if (writer.Endian != Endianness.BigEndian)
                throw new ArgumentException("writer must be adjusted to " +
                    "big endian!", "writer");

            // The base data fields first 
            writer.Write(_pdu.ProtocolId);
            // The order is protocol ID, service, node address, the same order the three fixed
            // bytes are read back in DeserializePayload.
            writer.Write(_pdu.Service);
            // For a request these three bytes are followed by the PDU body; SmIdentifyReq adds
            // nothing, so its payload is exactly 3 bytes.
            writer.Write(_nodeAddress);

            // Now the payload of the pdu
            _pdu.Serialize(writer);
        }

        #endregion Protected Methods
    }
}
