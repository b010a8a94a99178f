using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// Base contract for the profile-specific part of a Obtanor identity pattern, held by
    /// ObtanorDeviceIdentInfo.
    /// </summary>
    [DataContract]
    public abstract class ObtanorBaseIdentInfo
    {
        /// <summary>
        /// Create the protocol specific detail identity properties.
        /// </summary>
        /// <returns>The detail identity properties.</returns>
        internal abstract FdtList<DeviceIdentValue<string>> ProtocolSpecificIdentProperties();

        /// <summary>
        /// A pattern value carries either a literal or regular expressions; when expressions are
        /// present they win and the literal is ignored.
        /// </summary>
        protected internal DeviceIdentValue<string> TransformSingleValue<T>(string name, DeviceIdentValue<T> deviceIdentValue)
        {
            if (deviceIdentValue.RegularExpressions == null)
            {
                // Assumes Value is non-null when no expressions are set, otherwise ToString
                // throws.
                return new DeviceIdentValue<string>(name, deviceIdentValue.Value.ToString());
            }

            return new DeviceIdentValue<string>(name, deviceIdentValue.RegularExpressions);
        }
    }
}
