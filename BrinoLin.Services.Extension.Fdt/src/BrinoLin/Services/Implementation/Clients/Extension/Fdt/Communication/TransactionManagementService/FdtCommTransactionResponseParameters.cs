using System;
using System.Collections;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService
{
	/// <summary>
	/// This class serves as transaction response parameter for the <see cref="FdtCommunicationManagementClient.TransactionRequest"/> operation
	/// </summary>
	[Serializable]
    public class FdtCommTransactionResponseParameters : FdtTransactionResponseParameters
    {
        /// <summary>
        /// The communication reference
        /// </summary>

        public readonly Guid CommunicationReference;

		/// <summary>
		/// Constructor
		/// </summary>
		public FdtCommTransactionResponseParameters(string transactionIdentifier, Guid communicationReference, string FdtXmlDocument)
			: base(transactionIdentifier, FdtXmlDocument)
		{
            // The reference is the one parsed by the proxy from the text kept since the
            // transaction request.
            CommunicationReference = communicationReference;
		}
        /// <summary>
        /// Add custom fields needed for hashing here
        /// </summary>
        /// <param name="customHashFields">Custom hash fields</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);

            // Appended after the base fields so responses for different communication references
            // hash differently.
            customHashFields.Add(this.CommunicationReference);
        }
}
}
