using Jigfdt.Fdt100;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// The state of the channel collection proxy: the DTM proxy it belongs to, its channel proxies
    /// and the channel revision they were built for.
    /// </summary>
    public partial class ChannelCollectionProxy
    {
        private readonly RuntimeInformation _runtimeInformation;
        private readonly DTMTransparentProxyBase _thisDtm;
        private readonly ChannelProxy[] _channels;
        private bool _Disposed;

        /// <summary>
        /// The channel revision of the DTM for which this collection was built; -1 when unknown.
        /// </summary>
        public int Revision { get; private set; }
    }
}
