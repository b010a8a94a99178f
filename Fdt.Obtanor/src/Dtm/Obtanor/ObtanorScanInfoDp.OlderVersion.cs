using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// DP scan data; it has no profile-specific values.
    /// </summary>
    [DataContract]
    public sealed class ObtanorScanInfoDp: ObtanorBaseScanInfo
    {
        /// <summary>
        /// Create the protocol specific detail scan properties.
        /// </summary>
        /// <returns>The detail scan properties.</returns>
        internal override FdtList<DeviceScanValue> ProtocolSpecificProperties()
        {
            // Null means no extra values; ObtanorDeviceScanInfo substitutes an empty list.
            return null;
        }
    }
}
