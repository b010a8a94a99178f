using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
	/// <summary>
	/// This filter converts a ByteArray value (up to 4 values) to a U32 value and vice versa.
	/// The filter always uses Little-Endian byte order, because Device stores all bytes in Big-Endian order.
	/// </summary>
	public sealed class ByteArrayToU32 : FilterBase
	{
		#region attributes

		private readonly int _arraySize;
		
		#endregion

		#region constructor 

		public ByteArrayToU32()
		{
			// The default size is 4 bytes, which takes the BitConverter path in Forward and
			// Reverse.
			this._arraySize = sizeof ( UInt32 );
		}

		public ByteArrayToU32(int arraySize)
		{
            // Sizes 1 to 4 only; 0 or more than 4 bytes cannot map into a UInt32.
            DbC.Require ( this, arraySize > 0 && arraySize <= sizeof ( UInt32 ), "arraySize value needs be between 1 and 4");

			this._arraySize = arraySize;
		}

		#endregion

		#region FilterBase impl

		public override CoDIAValue Forward(CoDIAValue value)
		{
			ByteArrayValue byteArray = ( value as ByteArrayValue );

			DbC.Require(this, byteArray != null, "Forward: Input object type incorrect");
			// The input length must match the configured size exactly, with no padding or
			// truncation.
			DbC.Require(this, byteArray.Length == this._arraySize, "Forward: Input bytearray size incorrect");

			UInt32 raw; 

			// BitConverter follows machine byte order, which is little-endian on the usual .NET
			// Framework platforms. This matches the manual loop below.
			if ( this._arraySize == sizeof ( UInt32 ) ) 
				raw = BitConverter.ToUInt32( byteArray.Value, 0 );
			else 
			{
				raw = 0;

				// Build raw value from lowest byte to highest byte.
				for ( int index = byteArray.Length - 1; index >= 0; index-- )
				{
					// The loop runs from the last byte down, so byte[0] ends up least significant.
					// Example: {0x34, 0x12} becomes 0x1234.
					raw = raw << 8;
					raw = raw | byteArray[index];
				}
			}

			return new U32Value( raw );
		}

		public override CoDIAValue Reverse(CoDIAValue value)
		{
			U32Value unsigned = ( value as U32Value );
			DbC.Require(this, unsigned != null, "Reverse: Input object type incorrect");

			Byte[] bytes;

			if ( this._arraySize == sizeof ( UInt32 ) ) 
				bytes = BitConverter.GetBytes( unsigned.Value );
			else
			{
				// Only the lowest _arraySize bytes are kept. Example, size 2: 0x00051234 becomes
				// {0x34, 0x12}, and 0x05 is lost.
				UInt32 rawValue = unsigned.Value; 
				bytes = new Byte[ this._arraySize ];

				// Copy lowest bytes from the passed value, in Little-Endian byte order.
				for ( int index = 0; index < this._arraySize; index++ )
				{
					bytes[ index ] = ( Byte ) ( rawValue & 0xFF );
					rawValue = rawValue >> 8;
				}
			}

			return new ByteArrayValue( bytes );
		}

		public override Type InputType
		{
			get { return typeof( ByteArrayValue ); }
		}

		public override Type OutputType
		{
			get { return typeof( U32Value ); }
		}

		#endregion
	}
}
