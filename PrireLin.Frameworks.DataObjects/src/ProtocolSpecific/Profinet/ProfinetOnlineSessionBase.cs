using BrinoLin.BasicDataTypes;

using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Profinet;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
    /// <summary>
    /// Default session used for profinet sessions.
    /// </summary>
    public class ProfinetOnlineSessionBase : OnlineSessionBase
    {
        /// <summary>
        /// Profinet address node
        /// </summary>
        public ProfinetAddressContainer ProfinetAddress;
    }
}
