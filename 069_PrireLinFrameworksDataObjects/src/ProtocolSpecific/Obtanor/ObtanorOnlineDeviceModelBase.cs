namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure;
    using BrinoLin.Infrastructure.DataModel;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.DataTypes;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.Framework;
    using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
    using PrireLin.Frameworks.DataObjects.Utilities;
    using PrireLin.Frameworks.DataObjects.Utilities.ClientAccess;
    using PrireLin.Infrastructure.Localization;
    using PrireLin.Frameworks.DataObjects.Utilities.Tracing;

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
