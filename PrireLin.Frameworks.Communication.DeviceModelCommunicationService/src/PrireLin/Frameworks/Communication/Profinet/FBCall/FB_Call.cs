/*
 * Models the fixed header of a fieldbus call record and converts it to and from big-endian bytes
 * through the SerializedDataBase template methods. The header is eight bytes: version high,
 * version low, fieldbus type, control-or-status and error code. Every byte after the header is
 * kept unparsed in the call data array for subclasses to interpret. A single raw word holds the
 * control value on requests and the status on responses, so Control and Status read the same field
 * through different tables. The copy constructor lets a generic record be handed to a typed
 * subclass after parsing.
 */
using System;
using System.IO;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.Profinet.FBCall
{
    public class FB_Call : SerializedDataBase
    {
        /// <summary>
        /// Header size in bytes: 1 + 1 + 2 + 2 + 2 = 8.
        /// </summary>
        public const int MinSize = 8;
        public const byte DefaultBlockVersionHigh = 1;
        public const byte DefaultBlockVersionLow = 0;

        public enum FieldbusSpecificTypes : ushort
        {
            OBTANOR = 0x0001
        }

        public enum FB_Call_Status
        {
            Done,
            Busy,
            Error,
            Unknown
        }

        public enum FB_Call_ErrorCode : ushort
        {
            NoError = 0x0000,
            FieldbusWriteError = 0x8056,
            FieldbusReadError = 0x8057
        }

        public enum FB_Call_Control
        {
            Read,
            Write,
            Cancel,
            Unknown
        }

        protected byte _blockVersionHigh;
        protected byte _blockVersionLow;
        protected ushort _fieldbusSpecificType;
        protected ushort _errorCode;

        /// <summary>
        /// Shared by Control and Status; which meaning applies depends on whether the record is a
        /// request or a response.
        /// </summary>
        private ushort _controlOrStatus;

        protected byte[] _callData;

        /// <summary>
        /// Starts at block version 1.0 with no call data; fieldbus type, control and error code
        /// stay zero, which Control reads as Cancel.
        /// </summary>
        public FB_Call()
        {
            _blockVersionHigh = DefaultBlockVersionHigh;
            _blockVersionLow = DefaultBlockVersionLow;
            _callData = new byte[0];
        }

        public FB_Call(ushort fieldbusSpecificType, FB_Call_Control control)
            : this()
        {
            _fieldbusSpecificType = fieldbusSpecificType;
            Control = control; 
        }

        public FB_Call(ushort fieldbusSpecificType, FB_Call_Control control, byte[] data)
            : this(fieldbusSpecificType, control)
        {
            _callData = data;
        }

        /// <summary>
        /// Copies the header fields one by one; the call data array is the same instance as the
        /// source's, so changes to its bytes show in both records.
        /// </summary>
        public FB_Call(FB_Call fbCall)
        {
            _blockVersionHigh = fbCall._blockVersionHigh;
            _blockVersionLow = fbCall._blockVersionLow;
            _fieldbusSpecificType = fbCall._fieldbusSpecificType;
            _errorCode = fbCall._errorCode;
            _controlOrStatus = fbCall._controlOrStatus;
            _callData = fbCall.CallData;
        }


        /// <summary>
        /// Parses through the base constructor, so the default constructor does not run and the
        /// versions come from the data rather than the defaults.
        /// </summary>
        public FB_Call(byte[] data)
            : base(data)
        {
        }

        public FB_Call(EndianBinaryReader reader)
            : base(reader)
        {
        }

        public byte BlockVersionHigh
        {
            get { return _blockVersionHigh; }
        }

        public byte BlockVersionLow
        {
            get { return _blockVersionLow; }
        }

        public ushort FieldbusSpecificType
        {
            get { return _fieldbusSpecificType; }
        }

        public ushort ErrorCode
        {
            get { return _errorCode; }
        }

        public ushort ControlOrStatusRaw
        {
            get { return _controlOrStatus; }
            protected set { _controlOrStatus = value; }
        }

        public byte[] CallData
        {
            get { return _callData; }
        }

        /// <summary>
        /// Response view of the raw word: 0x0000 is Done, 0x0002 Busy and 0x0080 Error; a Read
        /// request code of 0x0004 reads here as Unknown.
        /// </summary>
        public FB_Call_Status Status
        {
            get
            {
                switch (_controlOrStatus)
                {
                    case 0x0000: return FB_Call_Status.Done;
                    case 0x0002: return FB_Call_Status.Busy;
                    case 0x0080: return FB_Call_Status.Error;
                    default: return FB_Call_Status.Unknown;
                }
            }
        }

        /// <summary>
        /// Request view of the same word. The setter throws for Unknown, so only Cancel, Write and
        /// Read can be stored, and 0x0002 reads as Write here but as Busy through Status.
        /// </summary>
        public FB_Call_Control Control
        {
            get
            {
                switch (_controlOrStatus)
                {
                    case 0x0000: return FB_Call_Control.Cancel;
                    case 0x0002: return FB_Call_Control.Write;
                    case 0x0004: return FB_Call_Control.Read;
                    default: return FB_Call_Control.Unknown;
                }
            }
            protected set
            {
                switch (value)
                {
                    case FB_Call_Control.Cancel: _controlOrStatus = 0x0000; break;
                    case FB_Call_Control.Write: _controlOrStatus = 0x0002; break;
                    case FB_Call_Control.Read: _controlOrStatus = 0x0004; break;
                    default: throw new ArgumentException("Unknown value", "Control");
                }
            }
        }

        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            // The length is checked before any read, so a short buffer fails with a format error
            // rather than partway through.
            if (reader.BytesLeft < MinSize) throw new InvalidDataException("Passed data is too short to be a valid FB_Call data unit.");
            _blockVersionHigh = reader.ReadByte();
            _blockVersionLow = reader.ReadByte();
            _fieldbusSpecificType = reader.ReadUInt16();
            _controlOrStatus = reader.ReadUInt16();
            _errorCode = reader.ReadUInt16();
            // Everything after the eight header bytes becomes call data; for example, a 12-byte
            // record leaves 4 bytes, and a bare header yields an empty array rather than null.
            if (reader.BytesLeft > 0)
                _callData = reader.ReadBytes(reader.BytesLeft);
            else
                _callData = new byte[0];
        }

        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            writer.Write(_blockVersionHigh);
            writer.Write(_blockVersionLow);
            writer.Write(_fieldbusSpecificType);
            writer.Write(_controlOrStatus);
            writer.Write(_errorCode);
            // Null or empty call data writes the header alone, so the output is always at least
            // eight bytes.
            if (_callData != null && _callData.Length > 0)
                writer.Write(_callData);
        }
    }
}
