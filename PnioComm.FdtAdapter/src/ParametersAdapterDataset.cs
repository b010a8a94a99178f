namespace PnioComm.FdtAdapter
{
    using BrinoLin.Frameworks.BasicDataObjects;

    /// <summary>
    /// Parameters of the communication DTM and the topology change counter.
    /// </summary>
    public class ParametersAdapterDataset : BasicDataObjectContainerBase
    {
        [Persistent]
        [StringDefault ("PNIO CommDTM")]
        public StringDataObject Tag;

        [Persistent]
        [U8Default ((byte) 0x01)]
        public U8DataObject Address;

        /// <summary>
        /// Unlike Tag and Address, this counter is not marked persistent; it restarts at 1 for each
        /// new dataset.
        /// </summary>
        [U32Default ((uint) 0x01)]
        public U32DataObject TopologyChanged;
    }


}
