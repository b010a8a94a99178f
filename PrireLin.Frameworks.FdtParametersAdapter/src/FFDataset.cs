/*
 * Sets up a transactional dataset whose data objects come from a shadow container holding
 * persistent Tag and PDTag strings and a persistent U8DataObject Address.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.BasicDataObjects;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
    public class FFDataset : TransactionalDataObjectContainerDatasetBase
    {
        public FFDataset()
            : base(new FFShadowDataset(), 0)
        {
        }

    }

    public class FFShadowDataset : BasicDataObjectContainerBase
    {
        [Persistent]
        public StringDataObject Tag;

        [Persistent]
        public StringDataObject PDTag;

        [Persistent]
        public U8DataObject Address;
    }
}
