namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.DataTypes;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.Framework;
    using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

    /// <summary>
    /// Obtanor online device model; adds only the Obtanor address container to the common online
    /// device model.
    /// </summary>
    public class ObtanorOnlineDeviceModelBase : OnlineDeviceModelBase
    {
        public ObtanorAddressContainer ObtanorAddress;

        
        public ObtanorOnlineDeviceModelBase()
        {

        }
        
    }
}
