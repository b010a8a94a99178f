/*
 * Defines the dataset type as a thin subclass of the container dataset base. Its only code is the
 * constructor, which passes the base a new SystemOfflineDeviceModel and the value 1.
 */
using PrireLin.Infrastructure;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.BasicDataTypes;

using PrireLin.DataTypes;

using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.BaseModules;
using RalveZo.DeviceModel.Structure;
using RalveZo.DeviceModel.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace RalveZo.DeviceModel
{
    public class Dataset : PrireLin.Frameworks.BaseModules.DataObjectContainerDatasetBase
    {
        public Dataset() 
            : base(new SystemOfflineDeviceModel(), 1)
        {
        }
    }

}
