/*
 * Builds the framework's dataset container around a new SystemOfflineDeviceModel, passing 0 as the
 * base's second argument.
 */
using PrireLin.Frameworks.BaseModules;
using PnioComm.DeviceModel.Structure;

namespace PnioComm.DeviceModel
{
   public class Dataset : DataObjectContainerDatasetBase
   {
      public Dataset() : base(new SystemOfflineDeviceModel(), 0) { }
   }
}
