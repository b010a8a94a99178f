/*
 * Parses and builds the payload of the OBTANOR fieldbus call, layered on the generic header
 * record. Deserializing runs the header parse first, checks the fieldbus type and major version,
 * then decodes the call data as a payload whose shape follows the header status. Serializing goes
 * the other way: the payload is written into a fresh big-endian buffer and stored as call data,
 * and only then is the header written with it. Type and Control are kept in step on requests,
 * while parsed responses set the type from status, error code and data length without changing the
 * raw word.
 */
using System;
using System.Linq;
using System.IO;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.Profinet.FBCall
{
    /// <summary>
    /// OBTANOR record: payload is device address, slot and index, followed by a length byte and
    /// data on requests and done responses, or three error bytes on error responses.
    /// </summary>
    public class FB_Call_Obtanor : FB_Call
    {
        /// <summary>
        /// Device address, slot and index, one byte each.
        /// </summary>
        public const int MinPayloadSize = 3;
        /// <summary>
        /// Three addressing bytes plus three error bytes.
        /// </summary>
        public const int ErrorPayloadSize = 6;
        /// <summary>
        /// Three addressing bytes plus the length byte.
        /// </summary>
        public const int DoneMinPayloadSize = 4;

        /// <summary>
        /// Hides the base constant: 8 header bytes + 3 = 11.
        /// </summary>
        public new const int MinSize = FB_Call.MinSize + MinPayloadSize;

        public enum FB_Call_Obtanor_Type
        {
            Read,
            Write
        }

        /// <summary>
        /// Direction of the call; on parsed responses it is inferred rather than read from a field.
        /// </summary>
        private FB_Call_Obtanor_Type _type;
        private byte _deviceAddress;
        private byte _slot;
        private byte _index;
        /// <summary>
        /// Kept separate from _data so a read request can announce a length while carrying no
        /// bytes.
        /// </summary>
        private int _dataLength;
        private byte[] _data;
        private byte _errorDecode;
        private byte _errorCode1;
        private byte _errorCode2;
        /// <summary>
        /// Opaque caller value; neither parsing nor serialization touches it.
        /// </summary>
        private object _tag;
        
        /// <summary>
        /// Sets the raw word to the Read code 0x0004 through the base constructor and starts with
        /// empty data.
        /// </summary>
        public FB_Call_Obtanor()
            : base((ushort)FieldbusSpecificTypes.OBTANOR, FB_Call_Control.Read)
        {
            _type = FB_Call_Obtanor_Type.Read;
            _data = new byte[0];
            _dataLength = 0;
        }

        public FB_Call_Obtanor(FB_Call_Obtanor_Type type, byte deviceAddress, byte slot, byte index)
            : this()
        {
            // Goes through the property so the raw control word follows the type.
            Type = type;
            _deviceAddress = deviceAddress;
            _slot = slot;
            _index = index;
        }

        /// <summary>
        /// Read request: the data stays empty and only the length byte is sent, 240 unless another
        /// value is given.
        /// </summary>
        public FB_Call_Obtanor(byte deviceAddress, byte slot, byte index, byte length = 240)
            : this(FB_Call_Obtanor_Type.Read, deviceAddress, slot, index)
        {
            _dataLength = length;
        }

        public FB_Call_Obtanor(byte deviceAddress, byte slot, byte index, byte[] data)
            : this(FB_Call_Obtanor_Type.Write, deviceAddress, slot, index)
        {
            // A null array keeps the empty one from the default constructor, so the length becomes
            // 0.
            if (data != null)
                _data = data;
            _dataLength = _data.Length;
        }

        public static FB_Call_Obtanor CreateReadRequest(byte deviceAddress, byte slot, byte index, byte length = 240)
        {
            return new FB_Call_Obtanor(deviceAddress, slot, index, length);
        }
        public static FB_Call_Obtanor CreateWriteRequest(byte deviceAddress, byte slot, byte index, byte[] data)
        {
            return new FB_Call_Obtanor(deviceAddress, slot, index, data);
        }

        /// <summary>
        /// Takes over a header already parsed as a generic record and decodes its call data; unlike
        /// the byte-based path, this skips the type and version checks.
        /// </summary>
        public FB_Call_Obtanor(FB_Call fbCall)
            : base(fbCall)
        {
            DeserializePayload(_callData);
        }

        /// <summary>
        /// All parsing happens inside the base constructor through the overridden
        /// DeserializeInternal, before this empty body runs.
        /// </summary>
        public FB_Call_Obtanor(byte[] data)
            : base(data)
        {
        }

        public FB_Call_Obtanor(EndianBinaryReader reader)
            : base(reader)
        {
        }

        public FB_Call_Obtanor_Type Type
        {
            get { return _type; }
            set
            {
                _type = value;
                // Read maps to 0x0004 and Write to 0x0002 in the raw word.
                Control = _type == FB_Call_Obtanor_Type.Write ? FB_Call_Control.Write : FB_Call_Control.Read;
            }
        }

        public byte DeviceAddress
        {
            get { return _deviceAddress; }
            set { _deviceAddress = value; }
        }

        public byte Slot
        {
            get { return _slot; }
            set { _slot = value; }
        }

        public byte Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public byte[] Data
        {
            get { return _data; }
            set 
            { 
                // Null becomes empty, and the length follows the array so the two stay in step for
                // serialization.
                _data = value ?? new byte[0];
                _dataLength = _data.Length;
            }
        }

        public int DataLength
        {
            get { return _dataLength; }
            // Accepted when Data is empty or when the value equals its length; with 4 bytes of
            // Data, setting 4 passes and setting 5 throws.
            set { if (value != _data.Length && _data.Length > 0) throw new ArgumentException("DataLength can only bet set if Data field is empty!"); _dataLength = value; }
        }

        public byte ErrorDecode
        {
            get { return _errorDecode; }
        }

        public byte ErrorCode1
        {
            get { return _errorCode1; }
        }

        public byte ErrorCode2
        {
            get { return _errorCode2; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        protected override void DeserializeInternal(EndianBinaryReader reader)
        {
            base.DeserializeInternal(reader);
            // Rejects any record whose fieldbus type is not OBTANOR or whose major block version
            // differs from 1; the minor version is not checked.
            if (_fieldbusSpecificType != (ushort)FieldbusSpecificTypes.OBTANOR) throw new InvalidDataException("Invalid FieldbusSpecificType for FB_Call_Obtanor.");
            if (_blockVersionHigh != DefaultBlockVersionHigh) throw new InvalidDataException("Invalid BlockVersionHigh for FB_Call_Obtanor.");
            DeserializePayload(_callData);
        }

        public virtual void DeserializePayload(byte[] data)
        {
            // Wraps the array in a big-endian reader so the endianness check in the reader
            // overload passes.
            EndianBinaryReader reader = new EndianBinaryReader(data, Endianness.BigEndian);
            DeserializePayload(reader);
            reader.Close();
        }

        public virtual void DeserializePayload(EndianBinaryReader reader)
        {
            if (!(reader.Endian == Endianness.BigEndian)) throw new ArgumentException("reader must be adjusted to big endian!", "reader");
            // Only the three addressing bytes are required here; what follows depends on Status.
            if (reader.BytesLeft < MinPayloadSize) throw new InvalidDataException("Passed data is too short to be a valid FB_Call_Obtanor data unit.");
            _deviceAddress = reader.ReadByte();
            _slot = reader.ReadByte();
            _index = reader.ReadByte();
            // Status reads the raw word left by the header parse, so this must run after the
            // header fields are set.
            switch (Status)
            {
                case FB_Call_Status.Error:
                    // Three more bytes must follow the addressing bytes. A header error code of
                    // 0x8056 marks a failed write, and any other code is taken as a read.
                    if (reader.BytesLeft < ErrorPayloadSize - MinPayloadSize) throw new InvalidDataException("Passed data is too short to be a valid FB_Call_Obtanor 'error' data unit.");
                    _errorDecode = reader.ReadByte();
                    _errorCode1 = reader.ReadByte();
                    _errorCode2 = reader.ReadByte();
                    _type = ErrorCode == (ushort)FB_Call_ErrorCode.FieldbusWriteError ? FB_Call_Obtanor_Type.Write : FB_Call_Obtanor_Type.Read;
                    _data = new byte[0];
                    _dataLength = 0;
                    break;
                case FB_Call_Status.Done:
                    // At least the length byte must follow.
                    if (reader.BytesLeft < DoneMinPayloadSize - MinPayloadSize) throw new InvalidDataException("Passed data is too short to be a valid FB_Call_Obtanor 'done' data unit.");
                    _dataLength = reader.ReadByte();
                    if (_dataLength < reader.BytesLeft) throw new InvalidDataException("Passed data is incosistent. Declared data length does not match the size of the real data.");
                    // A positive length marks a read response carrying that many bytes; zero marks
                    // a write acknowledgement with no data.
                    if (_dataLength > 0)
                    {
                        _type = FB_Call_Obtanor_Type.Read;
                        _data = reader.ReadBytes(_dataLength);
                    }
                    else
                    {
                        _type = FB_Call_Obtanor_Type.Write;
                        _data = new byte[0];
                    }
                    break;
                // A Busy or Unknown status yields no data.
                default:
                    _data = new byte[0];
                    _dataLength = 0;
                    break;
            }
        }

        protected override void SerializeInternal(EndianBinaryWriter writer)
        {
            // The payload must be built before the base writes the header, because the base emits
            // whatever _callData holds; serializing therefore replaces _callData.
            MemoryStream outStream = new MemoryStream();
            EndianBinaryWriter payloadWriter = new EndianBinaryWriter(outStream, Endianness.BigEndian);

            SerializePayload(payloadWriter);

            _callData = outStream.ToArray();
            payloadWriter.Close();
            base.SerializeInternal(writer);
        }

        public virtual void SerializePayload(EndianBinaryWriter writer)
        {
            if (!(writer.Endian == Endianness.BigEndian)) throw new ArgumentException("writer must be adjusted to big endian!", "writer");

            writer.Write(_deviceAddress);
            writer.Write(_slot);
            writer.Write(_index);
            // With Data set, the length must match it; with Data empty, any length up to 255 is
            // allowed, as in read requests.
            if (_dataLength != _data.Length && _data.Length > 0) throw new InvalidDataException("_dataLength field is not is sync with _data.length field.");
            // The length travels in one byte, so an int length of 256 or more passes the
            // DataLength setter but fails here.
            if (_dataLength > Byte.MaxValue) throw new InvalidDataException(string.Format("Maximum data length is {0} bytes but _dataLength is {1}.", Byte.MaxValue, _dataLength));
            // For example, CreateReadRequest(5, 1, 2) writes 05 01 02 F0, giving the full record
            // 01 00 00 01 00 04 00 00 05 01 02 F0.
            writer.Write((byte)_dataLength);
            if (_data.Length > 0)
                writer.Write(_data);
        }
    }
}
