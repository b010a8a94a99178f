using System;
using System.Collections;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{
	/// <summary>
	/// This class serves as response parameter for the <see cref="FdtCommunicationManagementClient.CloseRequest"/> operation
	/// </summary>
	[Serializable]
    public class FdtCommCloseResponseParameters : FdtCloseResponseParameters
    {
        /// <summary>
        /// The communication reference
        /// </summary>

        public readonly Guid CommunicationReference;

		/// <summary>
		/// Constructor
		/// </summary>
		public FdtCommCloseResponseParameters(Guid communicationReference, string FdtXmlDocument)
			: base(FdtXmlDocument)
		{
			// The value comes from the reference text in the close request document, not from the
			// handle map.
			CommunicationReference = communicationReference;
		}

        /// <summary>
        /// Add custom fields needed for hashing here
        /// </summary>
        /// <param name="customHashFields">Custom hash fields</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);

            // Added after the base fields so the hash covers the reference as well as the XML
            // document.
            customHashFields.Add(this.CommunicationReference);
        }

	}
}
