namespace PnioComm.FdtAdapter
{
    using PrireLin.Frameworks.FdtParametersAdapter;
    using PrireLin.Frameworks.FdtParametersAdapter.Topology;

    using BrinoLin.Services.Extension.Fdt.Topology;

    /// <summary>
    /// Topology events server that counts topology changes and refreshes the device model.
    /// </summary>
    public class TopologyEventsServer : BasicTopologyEventsServer
    {
        readonly ParametersAdapterDataset
            _dataset;

        readonly StaticMainPortBase
            _mainPort;

        /// <summary>
        /// Creates the server for the given dataset and main port.
        /// </summary>
        public TopologyEventsServer (string sequenceDomain, ParametersAdapterDataset dataset, StaticMainPortBase mainPort) : base(sequenceDomain)
        {
            _mainPort = mainPort;
            _dataset = dataset;
        }

        /// <summary>
        /// Adds a child DTM and signals the topology change.
        /// </summary>
        public override void AddChildDtmRequest (int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
        {
            // The base request runs first, so the counter and device model are only updated after
            // the child has been handled; if the base call throws, neither changes.
            base.AddChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);

            // Bumping the counter rather than setting a flag makes each add or remove a distinct
            // value, so repeated changes are still seen as changes; the counter is unsigned and
            // wraps to zero after its maximum.
            _dataset.TopologyChanged.Value++;
            // Refreshes the device model so the new counter value is pushed through the adapter
            // mapping.
            _mainPort.UpdateDeviceModel();
        }

        /// <summary>
        /// Removes a child DTM and signals the topology change.
        /// </summary>
        public override void RemoveChildDtmRequest (int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
        {
            base.RemoveChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);

            // Same order as for adds: counter first, then the model refresh that reads it.
            _dataset.TopologyChanged.Value++;
            _mainPort.UpdateDeviceModel();
        }

    }
}
