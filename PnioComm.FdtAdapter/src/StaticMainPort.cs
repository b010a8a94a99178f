namespace PnioComm.FdtAdapter
{
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using PrireLin.Frameworks.FdtParametersAdapter;

    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;    //dataset sync
    using BrinoLin.Services.Application.UserInteraction.MessagingService;         //dataset save

    /// <summary>
    ///     Main port of the communication DTM.
    /// </summary>
    [RequiredService("DataSync", typeof (IDataSynchronizationServer))]
    [RequiredService("Messaging", typeof (IMessagingServer))]
    public class StaticMainPort : StaticMainPortBase
    {
        /// <summary>
        ///     Returns a dummy parameters adapter for the module dataset.
        /// </summary>
        protected override IParametersAdapter GetParametersAdapter ()
        {
            // The cast assumes the module dataset implements IModuleDataset; if it does not, the
            // cast throws here.
            return new DummyUserDefinedBusConverter((IModuleDataset) ModuleDataset);
        }

        /// <summary>
        ///     No online access adapter is provided.
        /// </summary>
        protected override IOnlineAccess GetOnlineAccessAdapter()
        {
            // Returning null means callers of this port get no online access object and must
            // handle null.
            return null;
        }

        /// <summary>
        ///     No channel parameters adapters are registered.
        /// </summary>
        protected override void RegisterChannelParametersAdapters (ParametersServerProxy proxy)
        {
        }

        /// <summary>
        ///     Maps adapter parameter names to the dataset objects of the device model.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject> GetAdapterToDeviceModelMappingTable()
        {
            // Only Tag and TopologyChanged are mapped; Address is not exposed to the adapter. The
            // TopologyChanged entry lets counter bumps reach the device model on
            // UpdateDeviceModel.
            return new System.Collections.Generic.Dictionary<string, BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicObject>
            {
                {"Tag",             ModuleDataset.DataObjectContainer.Tag},
                {"TopologyChanged", ModuleDataset.DataObjectContainer.TopologyChanged}
            };
        }

        /// <summary>
        ///     The module dataset of this port.
        /// </summary>
        public new Dataset ModuleDataset
        {
            // The "as" cast yields null rather than throwing if the base dataset is not a Dataset,
            // which would break the mapping table and the topology server.
            get { return base.ModuleDataset as Dataset; }
        }
    }
}
