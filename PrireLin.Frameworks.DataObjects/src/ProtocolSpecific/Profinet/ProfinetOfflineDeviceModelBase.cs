/*
 * A Profinet base for offline device models that adds the ProfinetAddress and
 * OnlineOfflineDatasetSync containers as fields. The empty constructor adds nothing beyond base
 * construction.
 */
namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.DataTypes;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.Framework;

    public class ProfinetOfflineDeviceModelBase : OfflineDeviceModelBase
    {
        public ProfinetAddressContainer ProfinetAddress;

        public ProfinetOnlineOfflineDatasetSyncContainer OnlineOfflineDatasetSync;

        
        public ProfinetOfflineDeviceModelBase()
        {

        }
        

    }
}
