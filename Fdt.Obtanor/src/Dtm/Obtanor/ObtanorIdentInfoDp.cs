/*
 * Marks a pattern for the DP profile, which has no members and adds no profile-specific identity
 * values.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    [DataContract]
    public sealed class ObtanorIdentInfoDp : ObtanorBaseIdentInfo
    {
        internal override FdtList<DeviceIdentValue<string>> ProtocolSpecificIdentProperties()
        {
            return null;
        }

        public ObtanorIdentInfoDp()
        {
        }
    }
}
