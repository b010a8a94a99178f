/*
 * Parses an FDT user-information XML string into user name, user level, login time, administrator
 * and OEM-service flags, login location (stored in LoginAction), session description and project
 * name. Each attribute of FDTUserInformation is looked up separately, and a missing attribute
 * leaves its default. A parse failure in the login time or a numeric flag is swallowed for that
 * attribute only. Any other exception stops parsing, so fields read earlier keep their values and
 * later ones stay at their defaults.
 */
using System;
using System.Xml;
using PWFdt12BaseDtm.Classes.ExtensionMethods;
using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
    public class PWDtmUserInfoBase
    {
        public PWDtmUserInfoBase(String userinfoxml)
        {
            try
            {
                XmlHelper xh = new XmlHelper(PWDtmXmlBase.NamespaceList);
                xh.XmlStream = userinfoxml;

                XmlNode node = xh.SelectSingleNode("//x:FDT/x:FDTUserInformation/@userName");
                if (node != null)
                {
                    UserName = node.Value;
                }

                node = xh.SelectSingleNode("//x:FDT/x:FDTUserInformation/@userLevel");
                if (node != null)
                {
                    // The level is found by comparing each enum member's GetDescription text with
                    // the attribute value. If no member matches, UserLevel stays at the enum's
                    // default.
                    foreach (enumDtmUserLevel userlevel in Enum.GetValues(typeof(enumDtmUserLevel)))
                    {
                        if (userlevel.GetDescription() == node.Value)
                        {
                            UserLevel = userlevel;
                            break;
                        }
                    }
                }

                node = xh.SelectSingleNode("//x:FDT/x:FDTUserInformation/@loginTime");
                if (node != null)
                {
                    try
                    {
                        string tstr = node.Value;
                        // Characters are read at fixed positions: 0-3 year, 5-6 month, 8-9 day,
                        // 11-12 hour, 14-15 minute, 17-18 second. Any single character may
                        // separate the fields, and anything after position 18 is ignored. A
                        // shorter or non-numeric string throws and leaves LoginTime at
                        // DateTime.MinValue.
                        LoginTime = new DateTime(System.Convert.ToInt32(tstr.Substring(0, 4)), System.Convert.ToInt32(tstr.Substring(5, 2)), System.Convert.ToInt32(tstr.Substring(8, 2)), System.Convert.ToInt32(tstr.Substring(11, 2)), System.Convert.ToInt32(tstr.Substring(14, 2)), System.Convert.ToInt32(tstr.Substring(17, 2)));
                    }
                    catch { }
                }

                node = xh.SelectSingleNode("//x:FDT/x:FDTUserInformation/@administrator");
                if (node != null)
                {
                    try
                    {
                        // Only the integer 1 gives true; any other number gives false. Text such
                        // as "true" throws, and the flag keeps its previous value of false.
                        IsAdministrator = (System.Convert.ToInt32(node.Value) == 1);
                    }
                    catch { }
                }

                node = xh.SelectSingleNode("//x:FDT/x:FDTUserInformation/@oemService");
                if (node != null)
                {
                    try
                    {
                        IsOemService = (System.Convert.ToInt32(node.Value) == 1);
                    }
                    catch { }
                }

                node = xh.SelectSingleNode("//x:FDT/x:FDTUserInformation/@loginLocation");
                if (node != null)
                {
                    LoginAction = node.Value;
                }

                node = xh.SelectSingleNode("//x:FDT/x:FDTUserInformation/@sessionDescription");
                if (node != null)
                {
                    SessionDescription = node.Value;
                }

                node = xh.SelectSingleNode("//x:FDT/x:FDTUserInformation/@projectName");
                if (node != null)
                {
                    ProjectName = node.Value;
                }
            }
            catch (Exception ex)
            {
                Log.TraceException(ex);
            }
        }

        public bool IsAdministrator { get; set; }

        public bool IsOemService { get; set; }

        public string LoginAction { get; private set; } = "";

        public DateTime LoginTime { get; private set; } = DateTime.MinValue;

        public string ProjectName { get; private set; } = "";

        public string SessionDescription { get; private set; } = "";

        public string UserName { get; private set; } = "";

        public enumDtmUserLevel UserLevel { get; private set; }

    }

}
