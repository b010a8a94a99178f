/*
 * Reads system tags from an FDT document: the tags of child DTMs, and the tags of parent DTMs with
 * the primary parent first.
 */
using System.Collections;
using System.Xml;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    public static class DtmSystemTagList
    {
        public static string[] GetChildNodes(FdtXmlDocument doc)
        {
            XmlNodeList systemTagList =
                doc.SelectNodes(
                    "/default:FDT/default:DtmChildList/default:DtmSystemTagList/default:DtmSystemTag");

            // The array is sized from the node count, so each selected DtmSystemTag gets one slot;
            // an element without a systemTag attribute yields an empty string.
            var strings = new string[systemTagList.Count];
            int i = 0;
            foreach (XmlElement element in systemTagList)
            {
                strings[i] = element.GetAttribute("systemTag");
                i++;
            }
            return strings;
        }


        public static string[] GetParentNodes(FdtXmlDocument doc)
        {
            var list = new ArrayList();
            var primaryParent = 
                doc.SelectSingleNode(
                    "/default:FDT/default:DtmParentList/default:DtmPrimaryParentSystemTag") as XmlElement;
            // The primary parent is optional, and when present it is placed ahead of the other
            // parents; with no parent nodes at all the result is an empty array.
            if(primaryParent != null)
                list.Add(primaryParent.GetAttribute("systemTag"));

            XmlNodeList systemTagList =
                doc.SelectNodes(
                    "/default:FDT/default:DtmParentList/default:DtmSystemTagList/default:DtmSystemTag");

            foreach (XmlElement element in systemTagList)
                list.Add(element.GetAttribute("systemTag"));

            return list.ToArray(typeof (string)) as string[];
        }
    }
}
