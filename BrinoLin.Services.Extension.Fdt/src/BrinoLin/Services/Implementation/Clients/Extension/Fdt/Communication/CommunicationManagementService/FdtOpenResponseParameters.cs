using System;
using System.Collections;     
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{

	/// <summary>
	/// encapsulates the extension function definition messages
	/// </summary>
	[Serializable]
    public class FdtOpenResponseParameters : OpenResponseParameters
	{
		public readonly string FdtXmlDocument;


		///<summary>
		///Initializes a new instance of the FdtOpenResponseParameters class.
		///</summary>
        public FdtOpenResponseParameters(string FdtXmlDocument)
		{
			// The document string is stored without a check, so it may be null.
			this.FdtXmlDocument = FdtXmlDocument;
		}

		#region FinalHashable Members

		///// <see cref="FinalHashable.OnGetHashData"> </see>
		protected override void OnGetHashData(ArrayList customHashFields)
        {
            // The raw XML string is the only field hashed, so documents that differ only in
            // whitespace hash differently.
            customHashFields.Add(FdtXmlDocument);
        }

        #endregion
    }
}
