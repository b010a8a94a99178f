/*
 * Models the Obtanor-specific payload of an FB-call: device address, slot and index, followed
 * either by a length byte and data or, for an error status, by three error bytes. The base FB_Call
 * carries the header, the status and the raw _callData. This class packs its fields into _callData
 * before the base writes them, and parses _callData after the base reads them. On the request side
 * Type follows the base Control, and when parsing it is inferred from the shape of the response.
 * Payload bytes are always big endian.
 */
using System;

using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
   /// <summary>
   /// Fieldbus specific structure for Obtanor FB-Calls perform read/write
   /// operations on Obtanor devices wrapped into a Profiner-IO device.
   /// </summary>
   /// <remarks>
   /// There was no chance to merge both obtanor and HART FB-call data 
   /// structures into one class because they was variable
   /// length data fields on the end of the HART request.
   /// </remarks>
   public class FB_Call_Obtanor : FB_Call
   {
      public enum FB_Call_Obtanor_Type
      {
         Read = 0,
         Write
      }

      /// <summary>
      /// The three fixed bytes of every payload: device address, slot and index.
      /// </summary>
      public const int MinPayloadSize = 3;
      public const int ErrorPayloadSize = 6;
      /// <summary>
      /// The fixed bytes plus the data-length byte of a done response.
      /// </summary>
      public const int DoneMinPayloadSize = 4;
      public const int MinSize = 11;

      FB_Call_Obtanor_Type _type;
      byte _deviceAddress;
      byte _slot;
      byte _index;
      int _dataLength;
      byte[] _data;
      byte _errorDecode;
      byte _errorCode1;
      byte _errorCode2;

      /// <summary>
      /// Caller-owned reference that is never serialized; PerformObtanorFbCall stores the original
      /// request here.
      /// </summary>
      object _tag;

      /// <summary>
      /// Initializes a new Obtanor FB-call request with default values.
      /// </summary>
      public FB_Call_Obtanor()
         : base(1, FB_Call.FB_Call_Control.Read)
      {
         // Starts as an empty read request: Read type and control, no data and length 0.
         _type = FB_Call_Obtanor_Type.Read;
         _data = new byte[0];
         _dataLength = 0;
      }

      /// <summary>
      /// Initializes a new FB-call request.
      /// </summary>
      public FB_Call_Obtanor(FB_Call_Obtanor_Type type, byte deviceAddress, byte slot, byte index)
         : this()
      {
         // Goes through the Type setter rather than the field, so the base Control matches the
         // request type.
         Type = type;
         _deviceAddress = deviceAddress;
         _slot = slot;
         _index = index;
      }

      /// <summary>
      /// Initializes a new FB-call read request with default data length of 240.
      /// </summary>
      public FB_Call_Obtanor(byte deviceAddress, byte slot, byte index, byte length = 240)
         : this(
            FB_Call_Obtanor_Type.Read,
            deviceAddress,
            slot,
            index)
      {
         _dataLength = length;
      }

      /// <summary>
      /// Initializes a new FB-Call write request from data.
      /// </summary>
      public FB_Call_Obtanor(byte deviceAddress, byte slot, byte index, byte[] data)
         : this(
            FB_Call_Obtanor_Type.Write,
            deviceAddress,
            slot,
            index)
      {
         // A null array leaves the empty array from the default constructor, so DataLength ends up
         // at 0.
         if (data != null)
         {
            _data = data;
         }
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
      /// Initializes a new instance and copy base data from another instance.
      /// </summary>
      public FB_Call_Obtanor(FB_Call fbCall)
         : base(fbCall)
      {
         // Reinterprets the copied _callData as an Obtanor payload, so the fields reflect the
         // status the base already holds.
         DeserializePayload(_callData);
      }
      
      /// <summary>
      /// Initializes a new instance from byte array.
      /// </summary>
      public FB_Call_Obtanor(byte[] data)
         : base(data)
      {
      }

      /// <summary>
      /// Initializes a new instance from EndianBinaryReader stream.
      /// Does not call DeserializePayload().
      /// </summary>
      public FB_Call_Obtanor(EndianBinaryReader reader)
         : base(reader)
      {
      }

      /// <summary>
      /// Setting Type also sets Control: Write maps to Write, and every other value maps to Read.
      /// </summary>
      public FB_Call_Obtanor_Type Type
      {
         get { return _type; }
         set
         {
            _type = value;
            Control = _type == FB_Call_Obtanor_Type.Write ?
               FB_Call_Control.Write
               : FB_Call_Control.Read;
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
            // Null becomes an empty array, and the length follows the data, so the two stay in
            // sync for SerializePayload.
            _data = value ?? new byte[0];
            _dataLength = _data.Length;
         }
      }

      public int DataLength
      {
         get
         {
            return _dataLength;
         }
         set
         {
            // Only an empty Data may take a different length, as a read request does. For example,
            // with 4 data bytes, setting 4 is fine but setting 5 throws.
            if (value != _data.Length && _data.Length > 0)
               throw new ArgumentException("DataLength can only bet set if Data field is empty!");
            _dataLength = value;
         }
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

         // Rejects headers not written for this payload kind before parsing _callData.
         if (_fieldbusSpecificType != 1)
            throw new System.IO.InvalidDataException("Invalid FieldbusSpecificType for FB_Call_Obtanor.");
         if (_blockVersionHigh != 1)
            throw new System.IO.InvalidDataException("Invalid BlockVersionHigh for FB_Call_Obtanor.");

         DeserializePayload(_callData);
      }

      /// <summary>
      /// Deserializes the obtanor payload data.
      /// Converts passed byte array to EndianBinaryReader and calls DeserializePayload()
      /// </summary>
      public virtual void DeserializePayload(byte[] data)
      {
         // Wraps the raw bytes in a big-endian reader, the only byte order the overload below
         // accepts.
         EndianBinaryReader reader = new EndianBinaryReader(data, Endianness.BigEndian);
         DeserializePayload(reader);
         reader.Close();
      }

      /// <summary>
      /// Deserializes the obtanor payload data.
      /// </summary>
      public virtual void DeserializePayload(EndianBinaryReader reader)
      {
         if (reader.Endian != Endianness.BigEndian) throw new ArgumentException("reader must be adjusted to big endian!", "reader");

         // The three fixed bytes are read whatever the status; how many more bytes are required
         // depends on Status.
         if (reader.BytesLeft < MinPayloadSize)
            throw new System.IO.InvalidDataException(
               "Passed data is too short to be a valid FB_Call_Obtanor data unit.");

         _deviceAddress = reader.ReadByte();
         _slot = reader.ReadByte();
         _index = reader.ReadByte();

         if (Status == FB_Call.FB_Call_Status.Error)
         {
            // Error responses carry three more bytes after the fixed three; the data is cleared
            // and Type is inferred from the base ErrorCode.
            if (reader.BytesLeft < MinPayloadSize)
               throw new System.IO.InvalidDataException("Passed data is too short to " +
                  "be a valid FB_Call_Obtanor 'error' data unit.");
            _errorDecode = reader.ReadByte();
            _errorCode1 = reader.ReadByte();
            _errorCode2 = reader.ReadByte();

            _type = ErrorCode == 0x8056 ?
               FB_Call_Obtanor_Type.Write : FB_Call_Obtanor_Type.Read;
            _data = new byte[0];
            _dataLength = 0;
         }
         else if (Status == FB_Call.FB_Call_Status.Done)
         {
            // A done response needs one more byte, the declared length. A positive length reads
            // that many data bytes and sets Type to Read, while length 0 sets Type to Write.
            if (reader.BytesLeft < (DoneMinPayloadSize - MinPayloadSize))
               throw new System.IO.InvalidDataException("Passed data is too short to " +
                  "be a valid FB_Call_Obtanor 'done' data unit.");
            _dataLength = reader.ReadByte();

            if (_dataLength < reader.BytesLeft)
               throw new System.IO.InvalidDataException("Passed data is incosistent. " +
                  "Declared data length does not match the size of the real data.");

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
         }
         else
         {
            // Busy or any other status carries no data, and Type keeps its previous value.
            _data = new byte[0];
            _dataLength = 0;
         }
      }

      protected override void SerializeInternal(EndianBinaryWriter writer)
      {
         // Builds the payload in memory first, because the base writes _callData, so it must be
         // refreshed before base.SerializeInternal runs.
         System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
         EndianBinaryWriter payloadWriter = new EndianBinaryWriter(memoryStream, Endianness.BigEndian);

         SerializePayload(payloadWriter);

         _callData = memoryStream.ToArray();

         payloadWriter.Close();

         base.SerializeInternal(writer);
      }

      public virtual void SerializePayload(EndianBinaryWriter writer)
      {
         if (writer.Endian != Endianness.BigEndian) throw new ArgumentException("writer must be adjusted to big endian!", "writer");

         writer.Write(_deviceAddress);
         writer.Write(_slot);
         writer.Write(_index);
         // Example: a read request for device 2, slot 1, index 10 with DataLength 240 and no data
         // serializes to the four bytes 02 01 0A F0; a write request adds its data after the
         // length byte. Lengths above 255 cannot fit in the single length byte and throw.
         if (_dataLength != _data.Length && _data.Length > 0)
            throw new System.IO.InvalidDataException("_dataLength field is not is sync with _data.length field.");
         if (_dataLength > byte.MaxValue) 
            throw new System.IO.InvalidDataException(String.Format("Maximum data length is {0} bytes but _dataLength is {1}.", byte.MaxValue, _dataLength));
         writer.Write((byte)_dataLength);

         if (_data.Length > 0)
            writer.Write(_data);
      }
   }
}
