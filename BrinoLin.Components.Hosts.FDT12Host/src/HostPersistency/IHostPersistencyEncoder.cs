using System;


namespace BrinoLin.Components.Hosts.FDT12Host.HostPersistency
{
    /// <summary>
    /// Defines the compression type
    /// </summary>
    internal enum CompressionType
    {
        /// <summary>
        /// No compression defined
        /// </summary>
        NoCompression = 0,


        /// <summary>
        /// The default ZIP compression is defined 
        /// </summary>
        DefaultZIP    = 1
    }


    /// <summary>
    /// This interfce must be implemented by all host persistency encoder classes
    /// </summary>
    internal interface IHostPersistencyEncoder
    {
        #region Methods

        /// <summary>
        /// Method to decode persistency data and to right them in the underlying file and directory system
        /// </summary>
        /// <param name="data">The data in a byte array</param>
        /// <param name="encodingVersion">The version of the storage format</param>
        /// <param name="encodingFormat">1=DefaultZIP</param>
        /// <returns>TRUE if decoding and storing were done successfully, or FALSE if not</returns>
        bool Decode(out byte[] data, out Int32 encodingVersion, out Int32 encodingFormat);
        #endregion
    }
}
