using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter
{
    using Types;
    using Types.Interfaces;

    /// <summary>
    /// Defines the base class for FDT outgoing call adapters.
    /// </summary>
    public abstract class FdtOutgoingCallAdapterBase : ISignalConnector
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected FdtOutgoingCallAdapterBase()
        {
        }

        #region Public ISignalConnector methods

        /// <summary>
        /// Request for execution of the call which are being recieved from Host part queue.
        /// </summary>
        /// <param name="callIdentifier">The unique identification of request which was put into queue.</param>
        /// <param name="callRuntimeInformation">The call runtime information context.</param>
        public abstract void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation);

        #endregion

        #region Internal properties

        /// <summary>
        /// Each derived adapter provides the callback object for its group; this base does not
        /// check them for null.
        /// </summary>
        internal abstract IChannelCallbacks ChannelCallbacks { get; }

        internal abstract ICommunicationCallbacks CommunicationCallbacks { get; }

        internal abstract IFrameApplicationCallbacks FrameApplicationCallbacks { get; }

        internal abstract IDtmCallbacks DtmCallbacks { get; }

        internal abstract IInternalCallbacks InternalCallbacks { get; }

        #endregion
    }
}
