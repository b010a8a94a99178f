/*
 * Abort response parameters that also carry an FDT XML document string, which is hashed after
 * whatever the base class contributes.
 */
using System;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using System.Collections;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{
   [Serializable]
	public class FdtAbortResponseParameters : AbortResponseParameters
	{
		public readonly string FdtXmlDocument;

        public FdtAbortResponseParameters(string FdtXmlDocument)
		{
            this.FdtXmlDocument = FdtXmlDocument;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
        {
            // The base fields come first, so the document string always ends this class's hash
            // list.
            base.OnGetHashData(customHashFields);
            customHashFields.Add(FdtXmlDocument);	
        }
	}
}
