/*
 * Wraps a connect response's XML document, passing it to the base class without adding any fields.
 */
using System;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    [Serializable]
    public class OnConnectResponseRequestData : FdtCommunicationTranslationRequestBaseData
    {
        public OnConnectResponseRequestData(string xmlDocument)
            : base(xmlDocument)
        {
        }

    }
}
