/*
 * Transaction response carrying a transaction identifier and an FDT XML document string. ToString
 * joins the two for display, and OnGetHashData lists the document before the identifier without
 * calling the base implementation, so only these two fields go into the hash list.
 */
using System;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using System.Collections;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService
{
    [Serializable]
    public class FdtTransactionResponseParameters : TransactionResponseBase
	{
		public readonly string FdtXmlDocument;
        public readonly string TransactionIdentifier;

        public FdtTransactionResponseParameters(string transactionIdentifier, string FdtXmlDocument)
        {
            TransactionIdentifier = transactionIdentifier;
            this.FdtXmlDocument = FdtXmlDocument;
        }

        public override string ToString()
        {
            // Four spaces separate the parts; identifier "T1" with document "<a/>" gives "T1
            // <a/>".
            return TransactionIdentifier + "    " + FdtXmlDocument;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(FdtXmlDocument);
            customHashFields.Add(TransactionIdentifier);
        }
    }

}
