/*
 * Transaction-request parameters that add a DtmChannel to the transaction identifier and XML
 * document string held by the FdtTransactionRequestParameters base.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService
{

    /// <summary>
    /// Communication: Outgoing Call SendTransactionRequest(channel, XMLDocument); OnTransactionResponse(result, XMLdocument)
    /// </summary>
    [Serializable]
    public class FdtCommTransactionRequestParameters : FdtTransactionRequestParameters
    {
        public readonly DtmChannel Channel;

        public FdtCommTransactionRequestParameters(
            string transactionIdentifier,
            DtmChannel channel,
            string FdtXmlDocument)
            : base(transactionIdentifier, FdtXmlDocument)
        {
            Channel = channel;
        }

        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
            // Base hash fields come first and the channel is appended last, so the channel is also
            // part of the hash data.
            base.OnGetHashData(customHashFields);
            customHashFields.Add(Channel);
        }
    }
}
