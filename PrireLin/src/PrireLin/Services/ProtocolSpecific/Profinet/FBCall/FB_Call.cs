/*
 * Models an FB_Call data unit as an 8-byte header followed by call data, and converts it to and
 * from a binary stream. The header holds two version bytes, the fieldbus-specific type, one
 * control-or-status word and the error code, and any remaining bytes are call data. That single
 * word is read either through Control or through Status, which map its values differently. The
 * constructors set defaults, copy another call, or take the input through the base class.
 */
using System;
using System.IO;
using PrireLin.Infrastructure.Helper;
using log4net;


namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
	public class FB_Call : SerializedDataBase
	{


		public enum FieldbusSpecificTypes : ushort
		{
			OBTANOR = 1
		}

		public enum FB_Call_Status
		{
			Done,
			Busy,
			Error,
			Unknown,
			// The callers name these states under these names as well.
			Success = Done,
			OngoingOrNoFbCallManagedInstance = Busy
		}

		public enum FB_Call_Control
		{
			Read,
			Write,
			Cancel,
			Unknown
		}

		public enum FB_Call_ErrorCode : ushort
		{
			NoError = 0x0000,
			FieldbusWriteError = 0x8056,
			FieldbusReadError = 0x8057
		}



		/// <summary>
		/// This equals the fixed header length, 2 version bytes plus three 2-byte words for 8
		/// bytes, the same total that DeserializeInternal checks.
		/// </summary>
		public const int MinSize = 8;
		public const byte DefaultBlockVersionHigh = 1;
		public const byte DefaultBlockVersionLow = 0;
		protected byte _blockVersionHigh;
		protected byte _blockVersionLow;
		protected ushort _fieldbusSpecificType;
		protected ushort _errorCode;
		private ushort _controlOrStatus;
		protected byte[] _callData;



		/// <summary>
		/// A new call starts at version 1.0 with an empty call data array, so serializing it writes
		/// only the header.
		/// </summary>
		public FB_Call()
		{
			this._blockVersionHigh = DefaultBlockVersionHigh;
			this._blockVersionLow = DefaultBlockVersionLow;
			this._callData = new byte[0];
		}

		public FB_Call(ushort fieldbusSpecificType, FB_Call_Control control) : this()
		{
			this._fieldbusSpecificType = fieldbusSpecificType;
			this.Control = control;
		}

		public FB_Call(ushort fieldbusSpecificType, FB_Call_Control control, byte[] data) : this(fieldbusSpecificType, control)
		{
			this._callData = data;			
		}

		/// <summary>
		/// The copy shares the source's CallData array, so changing bytes in one call changes them
		/// in the other.
		/// </summary>
		public FB_Call(FB_Call fbCall)
		{
			this._blockVersionHigh = fbCall._blockVersionHigh;
			this._blockVersionLow = fbCall._blockVersionLow;
			this._fieldbusSpecificType = fbCall._fieldbusSpecificType;
			this._errorCode = fbCall._errorCode;
			this._controlOrStatus = fbCall._controlOrStatus;
			this._callData = fbCall.CallData;
		}

		public FB_Call(byte[] data) : base(data)
		{
		}

		public FB_Call(EndianBinaryReader reader) : base(reader)
		{
		}

		public byte BlockVersionHigh
		{
			get { return this._blockVersionHigh; }
		}

		public byte BlockVersionLow
		{
			get { return this._blockVersionLow; }
		}

		public ushort FieldbusSpecificType
		{
			get { return this._fieldbusSpecificType; }
		}

		public ushort ErrorCode
		{
			get { return this._errorCode; }
		}

		public ushort ControlOrStatusRaw
		{
			get { return this._controlOrStatus; }
			protected set { this._controlOrStatus = value; }
		}

		public byte[] CallData
		{
			get { return this._callData; }
		}

		public FB_Call_Status Status
		{
			get
			{
				// Status and Control read the same word differently: 0x0002 is Busy as a status
				// but Write as a control, and the 0x0004 stored by setting Control to Read reads
				// back as a Status of Unknown.
				switch (this._controlOrStatus)
				{
					case 0x0000:
						return FB_Call_Status.Done;
					case 0x0002:
						return FB_Call_Status.Busy;
					case 0x0080:
						return FB_Call_Status.Error;
					default:											// we never should get here..
						return FB_Call_Status.Unknown;
				}
			}
		}


		public FB_Call_Control Control
		{
			get
			{
				switch (this._controlOrStatus)
				{
					case 0x0000:
						return FB_Call_Control.Cancel;
					case 0x0002:
						return FB_Call_Control.Write;
					case 0x0004:
						return FB_Call_Control.Read;
					default:
						return FB_Call_Control.Unknown;
				}
			}
			// Only Cancel, Read and Write can be set; Unknown raises ArgumentException, so it
			// appears only when an unmapped word is read back.
			protected set
			{
				switch (value)
				{
					case FB_Call_Control.Cancel:
						this._controlOrStatus = 0x0000;
						break;
					case FB_Call_Control.Write:
						this._controlOrStatus = 0x0002;
						break;
					case FB_Call_Control.Read:
						this._controlOrStatus = 0x0004;
						break;
					default:
						throw new ArgumentException("Unknown value", "Control");


				}
			}
		}


		protected override void DeserializeInternal(EndianBinaryReader reader)
		{
			const int fbCallFixedPortion = 2 +			// _blockVersion
										   2 +			// _fieldbusSpecificType
										   2 +			// _controlOrStatus
										   2;			// _errorCode

			// check incoming FB_Call request for minimum data size, i.e. remaining bytes in passed EndianBinaryReader
			if (reader.BytesLeft < fbCallFixedPortion)
				 throw new InvalidDataException("Passed data is too short to be a valid FB_Call data unit.");


			// Reading starts only after at least 8 bytes remain; for example, 10 bytes give the
			// header and 2 bytes of call data, and exactly 8 bytes give an empty array.
			this._blockVersionHigh = reader.ReadByte();
			this._blockVersionLow = reader.ReadByte();

			this._fieldbusSpecificType = reader.ReadUInt16();
			this._controlOrStatus = reader.ReadUInt16();

			this._errorCode = reader.ReadUInt16();

			if (reader.BytesLeft > 0)
			{
				// Call data takes every byte left in the reader, so anything that follows the unit
				// in the same reader ends up in CallData.
				this._callData = reader.ReadBytes(reader.BytesLeft);
			}
			else
			{
				this._callData = new byte[0];
			}
		}

		protected override void SerializeInternal(EndianBinaryWriter writer)
		{

			((BinaryWriter)writer).Write(this._blockVersionHigh);
			((BinaryWriter)writer).Write(this._blockVersionLow);
			// Each version byte is written as a single byte, and then the three 16-bit words
			// follow in the same order that DeserializeInternal reads them.
			writer.Write(this._fieldbusSpecificType);
			writer.Write(this._controlOrStatus);
			writer.Write(this._errorCode);

			// Null or empty call data writes nothing after the header, so either one reads back as
			// an empty array.
			if ((this._callData != null) && (this._callData.Length > 0))
				writer.Write(this._callData);
		}
	}
}
