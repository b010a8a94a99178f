using System;

namespace PrireLin.Services.ProtocolSpecific.FF
{
    /// <summary>
    /// Key constants for FF communication context parameters.
    /// </summary>
    public abstract class FFCommunicationContext
    {
        /// <summary>
        /// Key for communication context parameter of type CoDIA.Services.Primitives.FFAddress.
        /// </summary>
        public const string KeyAddress = "FFAddress";
        /// <summary>
        /// Key for communication context parameter of type array of CoDIA.Services.Primitives.PDTagProperties.
        /// </summary>
        public const string KeyPDTag = "FFPDTags";
        /// <summary>
        /// Key for communication context parameter of type System.UInt16
        /// </summary>
        public const string KeyLinkId = "FFLinkId";
        /// <summary>
        /// Key for communication context parameter of type System.Byte
        /// </summary>
        public const string KeySelector = "FFSelector";
        /// <summary>
        /// Key for communication context parameter of type System.UInt16
        /// </summary>
        public const string KeySubIndex = "FFSubIndex";
        /// <summary>
        /// Key for communication context parameter of type System.UInt16
        /// </summary>
        public const string KeyIndex = "FFIndex";

        /// <summary>
        /// Key for communication context parameter of type System.Byte which represents the function block's index offset.
        /// </summary>
        public const string KeyBlockIndexOffset = "FFBlockIndexOffset";
    }
}
