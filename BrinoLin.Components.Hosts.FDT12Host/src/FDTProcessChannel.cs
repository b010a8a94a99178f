/*
 * Specializes the FDTChannel base for process channels, forwarding the channel, execution engine
 * and host to it unchanged.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host
{
    public sealed class FDTProcessChannel : FDTChannel
    {
        internal FDTProcessChannel(DtmChannel channel, ISyncCallExecution executionEngine, FDT12Host host)
            : base(channel, executionEngine, host)
        {
            // A channel of any other DtmChannelType fails this design-by-contract assertion during
            // construction.
            DbC.Assert(this, channel.ChannelType == DtmChannelType.Process, "Process channel expected");
        }
    }
}
