using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;

using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
    /// <summary>
    /// Converter for U8 datatype.
    /// </summary>
    public class ConvertU8Value : ConverterBase, IConvertDatatype, IAllocatable
    {
        /// <summary>
        /// <see cref="IConvertDatatype"/>
        /// </summary>
        public Type GetSourceType() { return typeof(U8Value); }

        /// <summary>
        /// <see cref="IConvertDatatype"/>
        /// </summary>
        public int GetSourceTypeSize() { return 1; }

        /// <summary>
        /// convert U8Value to byte[]
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public byte[] ToByteArray(CoDIAValue val)
        {
            // A value of the wrong type is reported through CheckType before the cast below, which
            // would otherwise throw InvalidCastException.
            CheckType(val is U8Value, val, typeof(U8Value));
            U8Value u8val = (U8Value)val;
            byte[] data = new byte[1];
            // A single byte needs no byte order; the result is always one byte.
            data[0] = u8val.Value;
            return data;
        }

        /// <summary>
        /// convert U8Value to ushort[] Note: conversion depends on which device!
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public ushort[] ToUshortArray(CoDIAValue val)
        {
            CheckType(val is U8Value, val, typeof(U8Value));
            U8Value u8val = (U8Value)val;
            ushort[] data = new ushort[1];
            // Widened into the low half of one word, so the high byte is always zero, e.g. 0xAB
            // becomes 0x00AB.
            data[0] = u8val.Value;
            return data;
        }

        /// <summary>
        /// convert byte[] to U8Value
        /// </summary>
        /// <param name="val"></param>
        /// <param name="startIndex">index of first byte</param>
        /// <param name="usedBytes">number of used bytes</param>
        /// <returns></returns>
        public CoDIAValue FromByteArray(byte[] val, int startIndex, int elementCount, out int usedBytes)
        {
            // Checks that one byte is left at startIndex. elementCount is ignored, so the
            // converter always reads one value.
            CheckArrayLength(val, startIndex, 1, "not enough bytes left in the array");
            U8Value retval = new U8Value(val[startIndex]);
            usedBytes = 1;
            return retval;
        }

        /// <summary>
        /// convert ushort[] to U8Value Note: conversion depends on which device!
        /// </summary>
        /// <param name="val"></param>
        /// <param name="startIndex">index of first ushort</param>
        /// <param name="usedUshorts">number of used ushorts</param>
        /// <returns></returns>
        public CoDIAValue FromUshortArray(ushort[] val, int startIndex, int elementCount, out int usedUshorts)
        {
            CheckArrayLength(val, startIndex, 1, "not enough ushorts left in the array");
            // The cast keeps only the low byte of the word, e.g. 0x12AB gives 0xAB; the high byte
            // is dropped without error.
            U8Value retval = new U8Value((byte)val[startIndex]);
            usedUshorts = 1;
            // Exactly one word is consumed even though only 8 bits are used.
            return retval;
        }

        #region implement IAllocatable
        /// <summary>
        /// CreateNewInstance
        /// </summary>
        /// <returns>CreateNewInstance</returns>
        IAllocatable IAllocatable.CreateNewInstance()
        {
            // Returns a fresh converter, so pooled instances share no state.
            return new ConvertU8Value();
        }
        #endregion
    }
}
