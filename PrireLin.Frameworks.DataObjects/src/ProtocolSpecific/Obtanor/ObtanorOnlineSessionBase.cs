using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Communication;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.DataTypes;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Online session base that adds the Obtanor address of the connected device.
    /// </summary>
    public class ObtanorOnlineSessionBase : OnlineSessionBase
    {
        public ObtanorAddressContainer ObtanorAddress;
    }
}
