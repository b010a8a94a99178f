/*
 * Online device model root that adds a Profinet address container to the inherited tree.
 */
using PrireLin.Frameworks.DataObjects.DefaultTrees;


namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
  public class ProfinetOnlineDeviceModelBase : OnlineDeviceModelBase
  {
    public ProfinetAddressContainer ProfinetAddress;
  }
}
