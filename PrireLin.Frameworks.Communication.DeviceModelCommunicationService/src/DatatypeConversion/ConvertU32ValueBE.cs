/*
 * Converts an unsigned 32-bit value to and from four bytes or two ushorts in big-endian order. The
 * To methods check the value's type first. The From methods check the remaining length from
 * startIndex before reading, and report four bytes or two ushorts used. ToUshortArray and
 * FromUshortArray are mirror images: the word from HiWord goes to index 0 and the word from LoWord
 * to index 1. MakeDWord receives them back in that same order, so a round trip keeps the value.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
	/// <summary>
	/// Converters for BE conversion on different data types
	/// (no BasicType-class inheritance because of different
	/// array layout).
	/// </summary>
	public class ConvertU32ValueBE : ConverterBase, IConvertDatatype, IAllocatable
	{
		public Type GetSourceType()
		{
			return typeof(U32Value);
		}

		public int GetSourceTypeSize()
		{
			return 4;
		}

		public byte[] ToByteArray(CoDIAValue val)
		{
			CheckType(val is U32Value, val, typeof(U32Value));

			U32Value u32val = (U32Value)val;

			// Byte order here is whatever BitShifter.GetBytesBE produces. FromByteArray reads it
			// back with the matching DWordFromBEArray.
			return BitShifter.GetBytesBE(u32val.Value);
		}

		public ushort[] ToUshortArray(CoDIAValue val)
		{
			CheckType(val is U32Value, val, typeof(U32Value));

			U32Value u32val = (U32Value)val;
			ushort[] result = new ushort[2];
			// Index 0 takes the high word, so the first ushort on the wire is the more significant
			// one.
			result[0] = BitShifter.HiWord(u32val.Value);
			result[1] = BitShifter.LoWord(u32val.Value);

			return result;
		}

		public CoDIAValue FromByteArray(byte[] val, int startIndex, int elementCount, out int usedBytes)
		{
			CheckArrayLength(val, startIndex, 4, "not enough bytes left in the array");

			U32Value result = new U32Value(BitShifter.DWordFromBEArray(val, startIndex));
			usedBytes = 4;

			return result;
		}

		public CoDIAValue FromUshortArray(ushort[] val, int startIndex, int elementCount, out int usedUshorts)
		{
			// Two consecutive ushorts are needed. For example, a length of 5 with startIndex 4
			// leaves only 1 and fails.
			CheckArrayLength(val, startIndex, 2, "not enough ushorts left in the array!");

			ushort hi = val[startIndex];
			ushort lo = val[startIndex + 1];

			// Argument order matters: hi is the element at startIndex and lo the one after it,
			// mirroring ToUshortArray.
			uint uval = BitShifter.MakeDWord(hi, lo);

			U32Value result = new U32Value(uval);
			usedUshorts = 2;

			return result;
		}

		#region IAllocatable Members

		IAllocatable IAllocatable.CreateNewInstance()
		{
			return new ConvertU32ValueBE();
		}

		#endregion
	}
}
