using System;
using System.Collections;

using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    /// <summary>
    /// Connect request for a channel, carrying the protocol id of that channel.
    /// </summary>
    [Serializable]
    public class ConnectRequestRequestData : FdtCommunicationTranslationCommRequestData
    {
        /// <summary>
        /// The id of the channel communication protocol like 
        /// "OBTANOR", "OBTANOR_HART", and so on
        /// </summary>
        public string ProtocolId;
        public ConnectRequestRequestData(DtmChannel channel, string protocolId, string xmlDocument)
            : base(channel, xmlDocument)
        {
            ProtocolId = protocolId;
        }

        /// <summary>
        /// Get the Hash data.
        /// </summary>
        /// <param name="customHashFields"></param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // The protocol id goes before the base fields, so the field order, and with it the
            // hash, depends on this ordering.
            customHashFields.Add(ProtocolId);
            base.OnGetHashData(customHashFields);
        }
    }
}
