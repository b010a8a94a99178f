using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
    /// <summary>
    /// Defines an interface to convert OPC data types
    /// </summary>
    public interface IConvertDatatype : IAllocatable
    {
        /// <summary>
        /// Gets the type of the source.
        /// </summary>
        /// <returns></returns>
        Type GetSourceType();

        /// <summary>
        /// Gets the size of the source type.
        /// </summary>
        /// <returns></returns>
        int GetSourceTypeSize();

        /// <summary>
        /// Converts a value to a byte array
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns></returns>
        byte[] ToByteArray( CoDIAValue val );

        /// <summary>
        /// Returns a ushort array representing this value
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns></returns>
        ushort[] ToUshortArray( CoDIAValue val );

        /// <summary>
        /// Extracts proprietary data type from the byte array starting from the given startIndex
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="usedBytes"></param>
        /// <returns></returns>
        CoDIAValue FromByteArray( byte[] val, int startIndex, int elementCount, out int usedBytes );

        /// <summary>
        /// Extracts proprietary data type from the int array starting from the given startIndex
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="usedUshorts">The number of used ushorts of the input</param>
        /// <returns></returns>
        CoDIAValue FromUshortArray( ushort[] val, int startIndex, int elementCount, out int usedUshorts );
    }
}
