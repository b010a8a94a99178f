/*
 * Builds a base XML document and reads single attributes from a parsed FdtXmlDocument.
 * CreateBaseDocument creates a document holding a declaration and an FDT root element, and
 * declares the fdt prefix on that root. The five getters each select one element through an XPath
 * that uses the default and fdt prefixes, which the FdtXmlDocument passed in must resolve, and
 * return the named attribute, or null when the element is absent.
 */
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Helper;



namespace PrireLin.Services.Extensions.Fdt.Helper
{
  public static class DtmInit
  {
    public static XmlDocument CreateBaseDocument()
    {
      XmlDocument doc = new XmlDocument();
      doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
      XmlElement tRootElement = doc.CreateElement("FDT", "x-schema:DTMInitSchema.xml");
      doc.AppendChild(tRootElement);
      // Created as an ordinary attribute named xmlns:fdt, which XmlDocument treats as a namespace
      // declaration, so child elements can use the fdt prefix.
      XmlAttribute definessNS = doc.CreateAttribute("xmlns:fdt");
      definessNS.Value = "x-schema:FDTDataTypesSchema.xml";
      tRootElement.Attributes.Append(definessNS);

      return doc;
    }

    public static string GetVersionInformationName(FdtXmlDocument doc)
    {
      XmlElement element = doc.SelectSingleNode("/default:FDT/fdt:DtmDeviceType/fdt:VersionInformation") as XmlElement;

      // GetAttribute returns an empty string, not null, when the element exists but lacks the
      // attribute, so null here means only that the element was missing.
      if (element != null)
        return element.GetAttribute("name");
      else
        return null;
    }
    public static string GetManufacturerId(FdtXmlDocument doc)
    {
      // The four remaining getters query the same DtmDeviceType element and differ only in the
      // attribute they read.
      XmlElement element = doc.SelectSingleNode("/default:FDT/fdt:DtmDeviceType") as XmlElement;

      if (element != null)
        return element.GetAttribute("manufacturerId");
      else
        return null;
    }
    public static string GetDeviceTypeId(FdtXmlDocument doc)
    {
      XmlElement element = doc.SelectSingleNode("/default:FDT/fdt:DtmDeviceType") as XmlElement;

      if (element != null)
        return element.GetAttribute("deviceTypeId");
      else
        return null;
    }
    public static string GetNodeId(FdtXmlDocument doc)
    {
      XmlElement element = doc.SelectSingleNode("/default:FDT/fdt:DtmDeviceType") as XmlElement;

      if (element != null)
        return element.GetAttribute("nodeId");
      else
        return null;
    }
    public static string GetSubDeviceType(FdtXmlDocument doc)
    {
      XmlElement element = doc.SelectSingleNode("/default:FDT/fdt:DtmDeviceType") as XmlElement;

      if (element != null)
        return element.GetAttribute("subDeviceType");
      else
        return null;
    }
  }
}
