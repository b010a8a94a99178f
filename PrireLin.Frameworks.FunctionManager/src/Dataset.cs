/*
 * Hands a new DataContainer to the transactional dataset base, then exposes that container again
 * under its concrete DataContainer type.
 */
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;

namespace PrireLin.Frameworks.FunctionManager
{
    class Dataset : TransactionalDataObjectContainerDatasetBase
    {
        public Dataset() : base(new DataContainer(), 0)
        {
        }

        public new DataContainer Container { get { return base.DataObjectContainer as DataContainer; } } 
    }
}
