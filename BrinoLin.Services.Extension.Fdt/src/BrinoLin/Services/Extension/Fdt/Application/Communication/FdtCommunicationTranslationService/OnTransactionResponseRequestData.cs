/*
 * Carries the XML document of a transaction response together with the invoke id it answers, which
 * is kept as TransactionIdentifier and added to the hash fields.
 */
using System;
using System.Collections;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    [Serializable]
    public class OnTransactionResponseRequestData : FdtCommunicationTranslationRequestBaseData
    {
        public string TransactionIdentifier;

        public OnTransactionResponseRequestData(string xmlDocument, string invokeId)
            : base(xmlDocument)
        {
            TransactionIdentifier = invokeId;
        }

        /// <summary>
        /// Get the Hash data.
        /// </summary>
        /// <param name="customHashFields"></param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // The identifier is added before the base call, so it comes ahead of whatever fields
            // the base class adds to the list.
            customHashFields.Add(TransactionIdentifier);
            base.OnGetHashData(customHashFields);
        }
    }
}
