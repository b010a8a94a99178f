/*
 * Dataset whose base is given a newly constructed offline system device model and 0.
 */
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.Framework;

namespace Caltevia.DeviceModel
{
  public class Dataset : DataObjectContainerDatasetBase
  {
    public Dataset()
      : base((IDataObjectContainer)new Structure.SystemOfflineDeviceModel(), 0)
    {
    }
  }
}
