/*
 * Wraps a disconnect response's XML document, passing it to the base class without adding any
 * fields of its own.
 */
using System;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    [Serializable]
    public class OnDisconnectResponseRequestData : FdtCommunicationTranslationRequestBaseData
    {
        public OnDisconnectResponseRequestData(string xmlDocument)
            : base(xmlDocument)
        {

        }
    }
}
