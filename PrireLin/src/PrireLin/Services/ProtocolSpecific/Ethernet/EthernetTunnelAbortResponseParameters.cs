using BrinoLin.Services.Application.Communication;
using CommunicationManagementService = BrinoLin.Services.Application.Communication.CommunicationManagementService;
using System;
using System.Collections;

namespace PrireLin.Services.ProtocolSpecific.Ethernet
{
    /// <summary>
    /// Abort response parameters that encapsulate Parameters of Ethernet tunnel abort responses.
    /// </summary>
    [Serializable]
    public class EthernetTunnelAbortResponseParameters : CommunicationManagementService.AbortResponseParameters
    {
        /// <summary>
        /// The tunnel abort response parameters from the tunneled protocol.
        /// </summary>
        public readonly CommunicationManagementService.AbortResponseParameters TunneledResponse;

        /// <summary>
        /// Initializes a new instance of the EthernetTunnelAbortResponseParameters class with properties populated according to specified Parameters.
        /// </summary>
        public EthernetTunnelAbortResponseParameters(CommunicationManagementService.AbortResponseParameters tunneledResponse)
        {
            // The tunneled response is stored as given; it may be null, and ToString then prints
            // only the prefix.
            TunneledResponse = tunneledResponse;
        }

        /// <summary>
        /// Returns a human-friendly text representation of the object for logging/debugging purposes.
        /// </summary>
        /// <returns>A human-friendly text representation of the object.</returns>
        public override string ToString()
        {
            return "EthernetTunnelAbortResponseParameters: " + TunneledResponse;
        }

        /// <summary>
        /// Adds fields that should be included when calculating the hash code.
        /// </summary>
        /// <param name="customHashFields">A list of the fields to be included.</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            // The inner response takes part in the hash, so wrappers of different tunneled aborts
            // are told apart.
            customHashFields.Add(TunneledResponse);
        }
    }
}
