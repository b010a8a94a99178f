using BrinoLin.BasicDataTypes;

using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.FF;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
    /// <summary>
    /// Default session used for ff sessions.
    /// </summary>
    public class FFOnlineSessionBase : OnlineSessionBase
    {
        /// <summary>
        /// FF address node
        /// </summary>
        public FFAddressContainer FFAddress;
    }
}
