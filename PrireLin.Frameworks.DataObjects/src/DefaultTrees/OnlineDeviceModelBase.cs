/*
 * Abstract device model root that adds no members to the offline tree.
 */
namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
  public abstract class OnlineDeviceModelBase : OfflineDeviceModelBase
  {
    protected OnlineDeviceModelBase()
      : base()
    {
    }
  }
}
