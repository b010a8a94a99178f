/*
 * Reads the operationPhase attribute from the FDT root element of a document.
 */
using System.Xml;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    public static class OperationPhase
    {
        public static string GetOperationPhase(FdtXmlDocument doc) 
        {
            var fdtElement = doc.SelectSingleNode("/default:FDT") as XmlElement;
            return fdtElement.GetAttribute("operationPhase");
        }
    }
}
