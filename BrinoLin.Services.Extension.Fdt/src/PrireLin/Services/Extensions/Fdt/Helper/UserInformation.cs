/*
 * Reads single attributes of the FDTUserInformation element from an FDT XML document. Every getter
 * runs the same prefixed XPath query on each call, casts the match to XmlElement and returns one
 * attribute, so reading several values repeats the lookup.
 */
using System.Xml;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
  public static class UserInformation
  {
    public static string GetLoginLocation(FdtXmlDocument doc)
    {
      // If the element is absent or the match is not an element, fuin is null and GetAttribute
      // throws NullReferenceException; a missing attribute instead yields an empty string.
      XmlElement fuin = doc.SelectSingleNode("/default:FDT/default:FDTUserInformation") as XmlElement;
      return fuin.GetAttribute("loginLocation");
    }

    public static string GetLoginTime(FdtXmlDocument doc)
    {
      XmlElement fuin = doc.SelectSingleNode("/default:FDT/default:FDTUserInformation") as XmlElement;
      return fuin.GetAttribute("loginTime");
    }

    public static string GetProjectName(FdtXmlDocument doc)
    {
      XmlElement fuin = doc.SelectSingleNode("/default:FDT/default:FDTUserInformation") as XmlElement;
      return fuin.GetAttribute("projectName");
    }

    public static string GetSessionDescription(FdtXmlDocument doc)
    {
      XmlElement fuin = doc.SelectSingleNode("/default:FDT/default:FDTUserInformation") as XmlElement;
      return fuin.GetAttribute("sessionDescription");
    }

    public static string GetUserName(FdtXmlDocument doc)
    {
      XmlElement fuin = doc.SelectSingleNode("/default:FDT/default:FDTUserInformation") as XmlElement;
      return fuin.GetAttribute("userName");
    }

    public static string GetUserLevel(FdtXmlDocument doc)
    {
      XmlElement fuin = doc.SelectSingleNode("/default:FDT/default:FDTUserInformation") as XmlElement;
      return fuin.GetAttribute("userLevel");
    }

    public static string GetOemService(FdtXmlDocument doc)
    {
      XmlElement fuin = doc.SelectSingleNode("/default:FDT/default:FDTUserInformation") as XmlElement;
      return fuin.GetAttribute("oemService");
    }

    public static string GetAdministrator(FdtXmlDocument doc)
    {
      XmlElement fuin = doc.SelectSingleNode("/default:FDT/default:FDTUserInformation") as XmlElement;
      // The administrator value comes back as raw attribute text, not a bool, so callers interpret
      // the string themselves.
      return fuin.GetAttribute("administrator");
    }

  }
}
