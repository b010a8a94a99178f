/*
 * Close-response parameters that carry an FDT XML document as a string alongside the data of the
 * CloseResponseParameters base.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{
    /// <summary>
    /// Communication: Outgoing Call SendCloseResponse(XMLDocument)
    /// </summary>
    [Serializable]
    public class FdtCloseResponseParameters : CloseResponseParameters
    {
        public readonly string FdtXmlDocument;

        public FdtCloseResponseParameters(string FdtXmlDocument)
        {
            this.FdtXmlDocument = FdtXmlDocument;
        }

        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
            // Base fields are added first, so the document string follows them in the hash field
            // list.
            base.OnGetHashData(customHashFields);
            customHashFields.Add(FdtXmlDocument);
        }
    }
}
