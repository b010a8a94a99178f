/*
 * Request data for the FDT communication translation service, carrying an XML document string and,
 * in the comm variant, a DtmChannel. Each class adds its fields to the custom hash list through
 * OnGetHashData, and the comm variant then chains to the base.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    [Serializable]
    public abstract class FdtCommunicationTranslationRequestBaseData : CustomHashDataServiceParameterBase
    {
        public string XmlDocument;

        protected FdtCommunicationTranslationRequestBaseData(string xmlDocument)
        {
            XmlDocument = xmlDocument;
        }
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(XmlDocument);
        }
    }
    
    [Serializable]
    public abstract class FdtCommunicationTranslationCommRequestData : FdtCommunicationTranslationRequestBaseData
    {
        public DtmChannel Channel;

        protected FdtCommunicationTranslationCommRequestData(DtmChannel channel, string xmlDocument) : base(xmlDocument)
        {
            Channel = channel;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(Channel);
            // Channel is added before the base call, so the hash list reads Channel followed by
            // XmlDocument.
            base.OnGetHashData(customHashFields);
        }
    }
}
