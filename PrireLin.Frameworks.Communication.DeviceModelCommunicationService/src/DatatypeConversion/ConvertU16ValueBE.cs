using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;

using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
    /// <summary>
    /// Converter for U16 datatype (to be used by devices with big endian byte order).
    /// </summary>
    public class ConvertU16ValueBE : ConverterBase, IConvertDatatype, IAllocatable
    {
        /// <summary>
        /// <see cref="IConvertDatatype"/>
        /// </summary>
        public Type GetSourceType() { return typeof(U16Value); }

        /// <summary>
        /// <see cref="IConvertDatatype"/>
        /// </summary>
        public int GetSourceTypeSize() { return 2; }

        /// <summary>
        /// convert U16Value to byte[] with big endian format
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public byte[] ToByteArray(CoDIAValue val)
        {
            CheckType(val is U16Value, val, typeof(U16Value));
            U16Value u16val = (U16Value)val; 
            // Most significant byte first, e.g. 0x1234 gives {0x12, 0x34}.
            return BitShifter.GetBytesBE(u16val.Value);
        }

        /// <summary>
        /// convert U16Value to ushort[] Note: conversion depends on which device!
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public ushort[] ToUshortArray(CoDIAValue val)
        {
            CheckType(val is U16Value, val, typeof(U16Value));
            U16Value u16val = (U16Value)val;
            ushort[] data = new ushort[1];
            // A 16-bit value fits one word as is, so byte order does not apply here.
            data[0] = u16val.Value;
            return data;
        }

        /// <summary>
        /// convert byte[] to U16Value
        /// </summary>
        /// <param name="val"></param>
        /// <param name="startIndex">index of first byte</param>
        /// <param name="usedBytes">number of used bytes</param>
        /// <returns></returns>
        public CoDIAValue FromByteArray(byte[] val, int startIndex, int elementCount, out int usedBytes)
        {
            // Needs two bytes from startIndex. elementCount is ignored.
            CheckArrayLength(val, startIndex, 2, "not enough bytes left in the array");
            // byte order: our first byte is the upper one (MSB)
            byte hi = val[startIndex];
            byte lo = val[startIndex + 1];
            // Builds the value as hi*256 + lo, e.g. {0x12, 0x34} gives 0x1234; this mirrors
            // ToByteArray.
            ushort value = BitShifter.MakeWord(hi, lo);
            U16Value retval = new U16Value(value);
            usedBytes = 2;
            return retval;
        }

        /// <summary>
        /// convert ushort[] to U16Value Note: conversion depends on which device!
        /// </summary>
        /// <param name="val"></param>
        /// <param name="startIndex">index of first ushort</param>
        /// <param name="usedUshorts">number of used ushorts</param>
        /// <returns></returns>
        public CoDIAValue FromUshortArray(ushort[] val, int startIndex, int elementCount, out int usedUshorts)
        {
            CheckArrayLength(val, startIndex, 1, "not enough ushorts left in the array");
            // The word is used as is, with no byte swap.
            U16Value retval = new U16Value(val[startIndex]);
            usedUshorts = 1;
            return retval;
        }

        #region implement IAllocatable
        /// <summary>
        /// CreateNewInstance
        /// </summary>
        /// <returns>CreateNewInstance</returns>
        IAllocatable IAllocatable.CreateNewInstance()
        {
            return new ConvertU16ValueBE();
        }
        #endregion
    }
}
