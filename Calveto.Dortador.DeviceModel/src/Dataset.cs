/*
 * Builds a dataset container whose base receives a new offline device model and zero.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.BaseModules;
using Calveto.Dortador.DeviceModel.Structure;

namespace Calveto.Dortador.DeviceModel {
    public class Dataset : DataObjectContainerDatasetBase {

        public Dataset()
            : base(new SystemOfflineDeviceModel(), 0) { }

    }

}
