/*
 * Extends the online device model with one field, the FF address container. The empty constructor
 * adds nothing beyond base construction.
 */
namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.DataTypes;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.Framework;

    public class FFOnlineDeviceModelBase : OnlineDeviceModelBase
    {
        public FFAddressContainer FFAddress;

        
           public FFOnlineDeviceModelBase()
        {

        }
        
    }
}
