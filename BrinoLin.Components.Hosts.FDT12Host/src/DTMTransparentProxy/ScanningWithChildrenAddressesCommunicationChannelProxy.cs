/*
 * Extends the scanning communication channel proxy with IFdtChannelSubTopology2. It forwards the
 * children-address call to the wrapped channel behind the same host check that the other proxies
 * use. The constructor passes everything to its base class, so the IFdtCommunication assertion
 * still applies.
 */
using System;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// The class is COM-visible with no class interface, so clients reach the added method only
    /// through IFdtChannelSubTopology2.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ScanningWithChildrenAddressesCommunicationChannelProxy
        : ScanningCommunicationChannelProxy
        , IFdtChannelSubTopology2
    {
        #region Construction

        /// <summary>
        /// Constructs a channel proxy of DTM <paramref name="dtm"/> for FDT <paramref name="channel"/>.
        /// </summary>
        /// <param name="channel">Managed FDT <see cref=" IFdtChannel"/> instance.</param>
        /// <param name="runtimeInformation">Runtime information provider.</param>
        /// <param name="dtm">Aggregation DTM transparent proxy.</param>
        /// <param name="identifier">String identifier of <paramref name="channel"/> object.</param>
        protected internal ScanningWithChildrenAddressesCommunicationChannelProxy( IFdtChannel channel
                                                                                 , RuntimeInformation runtimeInformation
                                                                                 , DTMTransparentProxyBase dtm
                                                                                 , string identifier
                                                                                 )
            : base(  channel
                   , runtimeInformation
                   , dtm
                   , identifier
                   )
        {
        }

        #endregion

        #region IFdtChannelSubTopology2 Members

        /// <summary>
        /// Passes the device list through unchanged and returns whatever address list the wrapped
        /// channel produces. The host check here uses true as its third argument.
        /// </summary>
        string IFdtChannelSubTopology2.SetChildrenAdresses(string dtmDeviceList)
        {
            string methodName = "IFdtChannelSubTopology2.SetChildrenAdresses";

            LogEnter(methodName, dtmDeviceList);

            // This default is returned when the host check fails.
            string retDeviceAddressList = "";
            if (this._runtimeInformation.CheckFDTHost(true, true, true))
            {
                // The wrapped channel must implement IFdtChannelSubTopology2 for this direct cast
                // to succeed. Otherwise, InvalidCastException is thrown.
                retDeviceAddressList = ((IFdtChannelSubTopology2)this._internalChannel).SetChildrenAdresses(dtmDeviceList);
            }

            LogExit("IFdtChannelSubTopology2.SetChildrenAdresses", retDeviceAddressList);
            return retDeviceAddressList;
        }
        #endregion

    }
}
