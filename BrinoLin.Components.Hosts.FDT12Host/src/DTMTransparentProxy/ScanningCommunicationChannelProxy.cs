using System;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// Adds IFdtChannelScan to the communication proxy, for channels that can scan.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ScanningCommunicationChannelProxy
        : CommunicationChannelProxy
          , IFdtChannelScan
        
    {
        #region Construction

        /// <summary>
        /// Constructs a channel proxy of DTM <paramref name="dtm"/> for FDT <paramref name="channel"/>.
        /// </summary>
        /// <param name="channel">Managed FDT <see cref=" IFdtChannel"/> instance.</param>
        /// <param name="runtimeInformation">Runtime information provider.</param>
        /// <param name="dtm">Aggregation DTM transparent proxy.</param>
        /// <param name="identifier">String identifier of <paramref name="channel"/> object.</param>
        protected internal ScanningCommunicationChannelProxy(  IFdtChannel channel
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

        #region IFdtChannelScan Members

        /// <summary>
        /// Forward call to IFdtChannelScan.ScanRequest
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        bool IFdtChannelScan.ScanRequest(string invokeId, string request)
        {
            string methodName = "IFdtChannelScan.ScanRequest";

            LogEnter(methodName, invokeId, request);

            bool requestAccepted = false;
            // Scanning passes true as the third host-check flag, unlike the sub-topology
            // ScanRequest in the base class, which passes false.
            if (this._runtimeInformation.CheckFDTHost(true, true, true))
            {
                // Direct cast: throws InvalidCastException if the wrapped channel does not
                // implement IFdtChannelScan, because the constructor only asserts
                // IFdtCommunication.
                requestAccepted = ((IFdtChannelScan)this._internalChannel).ScanRequest(invokeId, request);
            }

            LogExit("IFdtChannelScan.ScanRequest", requestAccepted);
            return requestAccepted;
        }

        /// <summary>
        /// Forward call to IFdtChannelScan.CancelAction
        /// </summary>
        /// <param name="invokeId"></param>
        /// <returns></returns>
        bool IFdtChannelScan.CancelAction(string invokeId)
        {
            string methodName = "IFdtChannelScan.CancelAction";

            LogEnter(methodName, invokeId);

            // Returns false, so the cancel is not accepted, when the host check fails.
            bool requestAccepted = false;
            if (this._runtimeInformation.CheckFDTHost(true, true, true))
            {
                requestAccepted = ((IFdtChannelScan)this._internalChannel).CancelAction(invokeId);
            }

            LogExit("IFdtChannelScan.CancelAction", requestAccepted);
            return requestAccepted;
        }
        #endregion IFdtChannelScan Members
    }
}
