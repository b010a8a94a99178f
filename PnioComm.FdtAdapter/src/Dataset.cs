namespace PnioComm.FdtAdapter
{
    using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;

    /// <summary>
    ///     Transactional module dataset holding the parameters adapter dataset.
    /// </summary>
    public class Dataset : TransactionalDataObjectContainerDatasetBase
    {
        /// <summary>
        ///     Creates the dataset with a new parameters adapter dataset.
        /// </summary>
        public Dataset() : base(new ParametersAdapterDataset(), 0)
        {
        }

        /// <summary>
        ///     The contained parameters adapter dataset.
        /// </summary>
        public new ParametersAdapterDataset DataObjectContainer
        {
            // Returns null if the container passed to the base is not a ParametersAdapterDataset;
            // the constructor always passes one.
            get { return base.DataObjectContainer as ParametersAdapterDataset; }
        }
    }
}
