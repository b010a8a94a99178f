using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;

using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
    /// <summary>
    /// Converter for I32 datatype (to be used by devices with big endian byte order).
    /// </summary>
    public class ConvertI32ValueBE : ConverterBase, IConvertDatatype, IAllocatable
    {
        /// <summary>
        /// <see cref="IConvertDatatype"/>
        /// </summary>
        public Type GetSourceType() { return typeof(I32Value); }

        /// <summary>
        /// <see cref="IConvertDatatype"/>
        /// </summary>
        public int GetSourceTypeSize() { return 4; }

        /// <summary>
        /// convert I32Value to byte[] with big endian format
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public byte[] ToByteArray(CoDIAValue val)
        {
            CheckType(val is I32Value, val, typeof(I32Value));
            I32Value i32val = (I32Value)val;
            // Big-endian two's complement, e.g. -2 gives {0xFF, 0xFF, 0xFF, 0xFE}.
            return BitShifter.GetBytesBE(i32val.Value);
        }

        /// <summary>
        /// convert I32Value to ushort[] Note: conversion depends on which device!
        /// (to be used by devices with big endian byte order)
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public ushort[] ToUshortArray(CoDIAValue val)
        {
            CheckType(val is I32Value, val, typeof(I32Value));
            I32Value i32val = (I32Value)val;
            byte[] data = BitShifter.GetBytesBE(i32val.Value);
            ushort[] retval = new ushort[2];
            // Big Endian device
            retval[0] = BitShifter.MakeWord(data[0], data[1]);
            retval[1] = BitShifter.MakeWord(data[2], data[3]);
            return retval;
        }

        /// <summary>
        /// convert byte[] to I32Value
        /// </summary>
        /// <param name="val"></param>
        /// <param name="startIndex">index of first byte</param>
        /// <param name="usedBytes">number of used bytes</param>
        /// <returns></returns>
        public CoDIAValue FromByteArray(byte[] val, int startIndex, int elementCount, out int usedBytes)
        {
            CheckArrayLength(val, startIndex, 4, "not enough bytes left in the array");
            // Reads exactly four bytes from startIndex, with the most significant byte first.
            I32Value retval = new I32Value(BitShifter.Int32FromBEArray(val, startIndex));
            usedBytes = 4;
            return retval;
        }

        /// <summary>
        /// convert ushort[] to I32Value Note: conversion depends on which device!
        /// (big endian)
        /// </summary>
        /// <param name="val"></param>
        /// <param name="startIndex">index of first ushort</param>
        /// <param name="usedUshorts">number of used ushorts</param>
        /// <returns></returns>
        public CoDIAValue FromUshortArray(ushort[] val, int startIndex, int elementCount, out int usedUshorts)
        {
            // The two words are taken high word first, mirroring ToUshortArray.
            CheckArrayLength(val, startIndex, 2, "not enough ushorts left in the array!");
            byte[] b = new byte[] {
                BitShifter.HiByte(val[startIndex]), BitShifter.LoByte(val[startIndex]),
                BitShifter.HiByte(val[startIndex + 1]), BitShifter.LoByte(val[startIndex + 1])
            };
            // Each word is split into its high and then its low byte, giving a big-endian byte
            // sequence, e.g. {0x1234, 0x5678} gives 0x12345678.
            I32Value retval = new I32Value(BitShifter.Int32FromBEArray(b));
            usedUshorts = 2;
            return retval;
        }

        #region implement IAllocatable
        /// <summary>
        /// CreateNewInstance
        /// </summary>
        /// <returns>CreateNewInstance</returns>
        IAllocatable IAllocatable.CreateNewInstance()
        {
            return new ConvertI32ValueBE();
        }
        #endregion
    }
}
