using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// Base contract for Obtanor specific scan info data.
    /// </summary>
    [DataContract]
    public abstract class ObtanorBaseScanInfo
    {
        /// <summary>
        /// Create the protocol specific detail scan properties.
        /// </summary>
        /// <returns>The detail scan properties.</returns>
        internal abstract FdtList<DeviceScanValue> ProtocolSpecificProperties();
    }
}
