/*
 * Splits numbers into bytes and words, joins them again, copies them into or out of big-endian
 * byte arrays, and reverses bit order. The array methods build on the primitives: GetBytesBE and
 * SetBytesBE feed ReverseBits-free shifts, and the array readers go through MakeWord and
 * MakeDWord. A float is handled as its raw 32-bit pattern carried in a uint. There is no shared
 * state.
 */
using System;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Splits numbers into their bytes and words and joins them again, in the big-endian (network
    /// and field bus) byte order unless the name says otherwise, and reverses the bit order of a value.
    /// </summary>
    public static class BitShifter
    {
        #region Bytes and words of a number

        public static byte HiByte(ushort value)
        {
            // The shift drops the low byte, e.g. 0x1234 gives 0x12.
            return (byte)(value >> 8);
        }

        public static byte LoByte(ushort value)
        {
            // The cast keeps only the low 8 bits, e.g. 0x1234 gives 0x34.
            return (byte)value;
        }

        public static ushort HiWord(uint value)
        {
            return (ushort)(value >> 16);
        }

        public static ushort LoWord(uint value)
        {
            return (ushort)value;
        }

        public static ushort MakeWord(byte hi, byte lo)
        {
            // hi 0x12 and lo 0x34 give 0x1234.
            return (ushort)((hi << 8) | lo);
        }

        public static uint MakeDWord(ushort hi, ushort lo)
        {
            // hi is widened to uint before the shift so the shift and the OR stay unsigned.
            return ((uint)hi << 16) | lo;
        }

        /// <summary>
        /// Joins four bytes, the most significant first.
        /// </summary>
        public static uint MakeDWord(byte b3, byte b2, byte b1, byte b0)
        {
            // Bytes 0x12, 0x34, 0x56, 0x78 give 0x12345678.
            return ((uint)b3 << 24) | ((uint)b2 << 16) | ((uint)b1 << 8) | b0;
        }

        #endregion

        #region Numbers to byte arrays

        public static byte[] GetBytesBE(ushort value)
        {
            return new byte[] { HiByte(value), LoByte(value) };
        }

        public static byte[] GetBytesBE(uint value)
        {
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        public static byte[] GetBytesBE(int value)
        {
            // The cast keeps the two's-complement bits, so -1 gives FF FF FF FF.
            return GetBytesBE((uint)value);
        }

        public static byte[] GetBytesBE(float value)
        {
            // GetBytes and ToUInt32 use the same machine byte order, so together they yield the
            // float's bit pattern, e.g. 1.0f gives 0x3F800000 and then 3F 80 00 00.
            return GetBytesBE(BitConverter.ToUInt32(BitConverter.GetBytes(value), 0));
        }

        /// <summary>
        /// The bytes of the value, the least significant first.
        /// </summary>
        public static byte[] GetBytesLE(uint value)
        {
            return new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
        }

        /// <summary>
        /// Writes the bytes of the value into the array, starting at the offset.
        /// </summary>
        public static void SetBytesBE(ushort value, byte[] array, int offset)
        {
            // Array.Copy throws, writing nothing, when fewer than 2 bytes follow the offset.
            Array.Copy(GetBytesBE(value), 0, array, offset, 2);
        }

        public static void SetBytesBE(uint value, byte[] array, int offset)
        {
            Array.Copy(GetBytesBE(value), 0, array, offset, 4);
        }

        public static void SetBytesBE(int value, byte[] array, int offset)
        {
            Array.Copy(GetBytesBE(value), 0, array, offset, 4);
        }

        public static void SetBytesBE(float value, byte[] array, int offset)
        {
            Array.Copy(GetBytesBE(value), 0, array, offset, 4);
        }

        #endregion

        #region Byte arrays to numbers

        public static ushort WordFromBEArray(byte[] array, int offset)
        {
            return MakeWord(array[offset], array[offset + 1]);
        }

        public static uint DWordFromBEArray(byte[] array)
        {
            return DWordFromBEArray(array, 0);
        }

        public static uint DWordFromBEArray(byte[] array, int offset)
        {
            return MakeDWord(array[offset], array[offset + 1], array[offset + 2], array[offset + 3]);
        }

        public static int Int32FromBEArray(byte[] array)
        {
            return Int32FromBEArray(array, 0);
        }

        public static int Int32FromBEArray(byte[] array, int offset)
        {
            // The cast reinterprets the bits in an unchecked context, e.g. 0xFFFFFFFE gives -2.
            return (int)DWordFromBEArray(array, offset);
        }

        public static float FloatFromBEArray(byte[] array, int offset)
        {
            // Undoes GetBytesBE(float): the four bytes become the bit pattern, which is then read
            // back as a float.
            return BitConverter.ToSingle(BitConverter.GetBytes(DWordFromBEArray(array, offset)), 0);
        }

        #endregion

        #region Bit order

        /// <summary>
        /// The value with its bit order reversed (bit 0 becomes bit 7); reversing twice gives the value back.
        /// </summary>
        public static byte ReverseBits(byte value)
        {
            // The byte widens to uint; with a width of 8 only its 8 bits are moved.
            return (byte)ReverseBits(value, 8);
        }

        public static ushort ReverseBits(ushort value)
        {
            return (ushort)ReverseBits(value, 16);
        }

        public static uint ReverseBits(uint value)
        {
            return ReverseBits(value, 32);
        }

        /// <summary>
        /// Each pass shifts the lowest bit of value into the bottom of result, so the first bit
        /// taken ends at position width-1. With width 8, 0x01 gives 0x80 and 0x06 gives 0x60. Bits
        /// above width are never read.
        /// </summary>
        private static uint ReverseBits(uint value, int width)
        {
            uint result = 0;
            for (int i = 0; i < width; i++)
            {
                result = (result << 1) | (value & 1);
                value >>= 1;
            }
            return result;
        }

        #endregion
    }
}
