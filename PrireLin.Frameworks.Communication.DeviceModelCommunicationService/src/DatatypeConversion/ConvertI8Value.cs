/*
 * Converts a signed 8-bit value to and from one byte or one ushort for device communication. The
 * To methods check the value's type first. The From methods check that at least one element is
 * left from startIndex and always report exactly one element used.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
	public class ConvertI8Value : ConverterBase, IConvertDatatype, IAllocatable
	{
		public Type GetSourceType()
		{
			return typeof(I8Value);
		}

		public int GetSourceTypeSize()
		{
			return 1;
		}

		public byte[] ToByteArray(CoDIAValue val)
		{
			CheckType(val is I8Value, val, typeof(I8Value));
			I8Value i8val = (I8Value)val;

			byte[] vals = new byte[1];
			// The cast keeps only the bit pattern, so -1 is sent as 0xFF.
			vals[0] = (byte)i8val.Value;

			return vals;
		}

		public ushort[] ToUshortArray(CoDIAValue val)
		{
			CheckType(val is I8Value, val, typeof(I8Value));

			I8Value i8val = (I8Value)val;

			ushort[] vals = new ushort[1];
			// Casting a negative value to ushort sign-extends it, so -1 becomes 0xFFFF rather than
			// 0x00FF.
			vals[0] = (ushort)i8val.Value;

			return vals;
		}

		public CoDIAValue FromByteArray(byte[] val, int startIndex, int elementCount, out int usedBytes)
		{
			CheckArrayLength(val, startIndex, 1, "not enough bytes left in the array");

			I8Value result = new I8Value((sbyte)val[startIndex]);
			usedBytes = 1;

			return result;
		}

		public CoDIAValue FromUshortArray(ushort[] val, int startIndex, int elementCount, out int usedUshorts)
		{
			CheckArrayLength(val, startIndex, 1, "not enough ushorts left in the array");

			// Only the low byte of the ushort survives the sbyte cast, so both 0xFFFF and 0x00FF
			// read back as -1.
			I8Value result = new I8Value((sbyte)val[startIndex]);
			usedUshorts = 1;

			return result;
		}

		#region IAllocatable Members

		/// <summary>
		/// Hands out a fresh converter, so callers never share an instance through the allocator.
		/// </summary>
		IAllocatable IAllocatable.CreateNewInstance()
		{
			return new ConvertI8Value();
		}

		#endregion
	}
}
