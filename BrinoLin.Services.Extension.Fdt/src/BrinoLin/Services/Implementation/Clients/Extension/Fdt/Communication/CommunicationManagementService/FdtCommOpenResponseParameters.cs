using System;
using System.Collections;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{
	/// <summary>
	/// This class serves as response parameter for the <see cref="FdtCommunicationManagementClient.OpenRequest"/> operation
	/// </summary>
	[Serializable]
    public class FdtCommOpenResponseParameters : FdtOpenResponseParameters
    {
        /// <summary>
        /// The communication reference
        /// </summary>

        public readonly Guid CommunicationReference;

		/// <summary>
		/// Constructor
		/// </summary>
		public FdtCommOpenResponseParameters(Guid communicationReference, string FdtXmlDocument)
			: base(FdtXmlDocument)
		{
            // Guid.Empty here marks an open that failed, since the proxy only creates a reference
            // on success.
            CommunicationReference = communicationReference;
		}

        /// <summary>
        /// Add custom fields needed for hashing here
        /// </summary>
        /// <param name="customHashFields">Custom hash fields</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);

            // Including the reference makes two responses differing only in reference hash
            // differently; base fields come first.
            customHashFields.Add(this.CommunicationReference);
        }
    }
}
