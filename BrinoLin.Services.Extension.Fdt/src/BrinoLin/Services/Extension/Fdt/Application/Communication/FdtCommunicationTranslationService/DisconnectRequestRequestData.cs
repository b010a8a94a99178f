/*
 * Request payload for disconnecting a DTM channel; it adds no fields and only forwards the channel
 * and XML document to the base class.
 */
using System;

using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    [Serializable]
    public class DisconnectRequestRequestData : FdtCommunicationTranslationCommRequestData
    {
        public DisconnectRequestRequestData(DtmChannel channel, string xmlDocument)
            : base(channel, xmlDocument)
        {

        }
    }
}
