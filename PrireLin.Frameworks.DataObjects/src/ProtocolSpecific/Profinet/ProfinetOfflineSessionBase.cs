/*
 * A Profinet base for offline sessions that adds the ProfinetAddress container as its only field.
 * The empty constructor adds nothing beyond base construction.
 */
namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.DataTypes;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.Framework;

    public class ProfinetOfflineSessionBase : OfflineSessionBase
    {
        public ProfinetAddressContainer ProfinetAddress;

        
        public ProfinetOfflineSessionBase()
        {

        }
        

    }

}
