/*
 * Collects the id attribute of each DtmItemSelection element in an FDT document, in document
 * order.
 */
using System.Xml;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    public static class DtmItemSelectionList
    {
        /// <summary>
        /// gets the valid ids from the FDTSchema.DtmItemSelectionList
        /// </summary>
        public static string[] GetIds(FdtXmlDocument doc)
        {
            XmlNodeList list = doc.SelectNodes("/default:FDT/default:DtmItemSelectionList/default:DtmItemSelection");
            // One slot per matched element; no matches give an empty array.
            string[] output = new string[list.Count];
            int c = 0;
            foreach(XmlElement node in list)
            {
                // The id is read in the FDTDataTypesSchema namespace.
                output[c] = node.GetAttribute("id", "x-schema:FDTDataTypesSchema.xml");
                c++;
            }
            return output;
        }


    }
}
