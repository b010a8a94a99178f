/*
 * Defines two channel-bound request payloads for the communication translation service: a
 * transaction request that also carries a transaction id, and an abort request that carries only
 * the channel and XML document.
 */
using System;
using System.Collections;

using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    [Serializable]
    public class TransactionRequestRequestData : FdtCommunicationTranslationCommRequestData
    {
        public readonly string TransactionId;

        public TransactionRequestRequestData(DtmChannel channel, string invokeId, string xmlDocument)
            : base(channel, xmlDocument)
        {
            TransactionId = invokeId;
        }

        /// <summary>
        /// Get the Hash data.
        /// </summary>
        /// <param name="customHashFields"></param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // Base fields go into customHashFields first and the transaction id last, the reverse
            // of the order used by the connect and transaction-response classes.
            base.OnGetHashData(customHashFields);
            customHashFields.Add(TransactionId);
        }
    }

    [Serializable]
    public class AbortRequestData : FdtCommunicationTranslationCommRequestData
    {
        public AbortRequestData(DtmChannel channel, string xmlDocument)
            : base(channel, xmlDocument)
        {

        }
    }
}
