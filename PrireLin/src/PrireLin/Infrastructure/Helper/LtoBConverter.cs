/*
 * Swaps the byte order of 16-, 32- and 64-bit integers, and converts between signed values and
 * byte-swapped unsigned bit patterns. A byte swap is its own inverse, so convert serves both
 * directions, and unsigned2Signed and signed2Unsigned undo each other.
 */
using System;

namespace PrireLin.Infrastructure.Helper
{
	internal static class LtoBConverter
	{
		#region convert from little endian to big endian and back

		public static ushort convert(ushort i)
		{
			// Moves the high byte down and the low byte up, so 0x1234 becomes 0x3412; the result
			// always fits in 16 bits.
			return System.Convert.ToUInt16(((i & 0xFF00) >> 8) | ((i & 0x00FF) << 8));
		}

		public static uint convert(uint i)
		{
			// Reverses all four bytes, so 0x11223344 becomes 0x44332211.
			return
				System.Convert.ToUInt32(((i & 0xFF000000) >> 24) |
				                        ((i & 0x00FF0000) >> 8) |
				                        ((i & 0x0000FF00) << 8) |
				                        ((i & 0x000000FF) << 24));
		}

		public static ulong convert(ulong i)
		{
			return
				System.Convert.ToUInt64(((i & 0xFF00000000000000) >> 56) |
				                        ((i & 0x00FF000000000000) >> 40) |
				                        ((i & 0x0000FF0000000000) >> 24) |
				                        ((i & 0x000000FF00000000) >> 8) |
				                        ((i & 0x00000000FF000000) << 8) |
				                        ((i & 0x0000000000FF0000) << 24) |
				                        ((i & 0x000000000000FF00) << 40) |
				                        ((i & 0x00000000000000FF) << 56));
		}

		public static short unsigned2Signed(ushort i)
		{
			bool positive;
			ushort newUInt = convert(i);

			// After the swap the top bit is the sign. The low 15 bits r are kept, and a negative
			// value becomes -(~r & 0x7FFF) - 1, its two's-complement reading.
			positive = ((newUInt & 0x8000) == 0);
			// For 0x8000, r is 0, giving -32767 - 1 = -32768; for 0xFFFF, r is 0x7FFF, giving 0 -
			// 1 = -1.
			short retVal = System.Convert.ToInt16(newUInt & 0x7FFF);
			if (!positive)
				retVal = System.Convert.ToInt16((~retVal & 0x7FFF) * -1 - 1);

			return retVal;
		}

		public static int unsigned2Signed(uint i)
		{
			bool positive;
			uint newUInt = convert(i);

			positive = ((newUInt & 0x80000000) == 0);
			int retVal = System.Convert.ToInt32(newUInt & 0x7FFFFFFF);
			if (!positive)
				retVal = System.Convert.ToInt32((~retVal & 0x7FFFFFFF) * -1 - 1);

			return retVal;
		}

		public static long unsigned2Signed(ulong i)
		{
			bool positive;
			ulong newUInt = convert(i);

			positive = ((newUInt & 0x8000000000000000) == 0);
			long retVal = System.Convert.ToInt64(newUInt & 0x7FFFFFFFFFFFFFFF);
			if (!positive)
				retVal = System.Convert.ToInt64((~retVal & 0x7FFFFFFFFFFFFFFF) * -1 - 1);
			return retVal;
		}

		public static ushort signed2Unsigned(short i)
		{
			bool positive = i >= 0;
			// Rebuilds the two's-complement pattern from the low 15 bits plus the sign bit before
			// swapping, so -2 gives 0x7FFE + 0x8000 = 0xFFFE, returned as 0xFEFF.
			ushort retVal = System.Convert.ToUInt16(i & 0x7FFF);
			if (!positive)
				retVal += 0x8000;
			return convert(retVal);
		}

		public static uint signed2Unsigned(int i)
		{
			bool positive = i >= 0;
			uint retVal = System.Convert.ToUInt32(i & 0x7FFFFFFF);
			if (!positive)
				retVal += 0x80000000;
			return convert(retVal);
		}

		public static ulong signed2Unsigned(long i)
		{
			bool positive = i >= 0;
			ulong retVal = System.Convert.ToUInt64(i & 0x7FFFFFFFFFFFFFFF);
			if (!positive)
				retVal += 0x8000000000000000;
			return convert(retVal);
		}

		#endregion
	}
}
