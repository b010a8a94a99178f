using System;
using System.Xml.Serialization;
using PWID.Interfaces;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// The version of what a package installs, and its date.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemVersion : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "VERSION";

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string Version { get; set; }

        [XmlAttribute("Date"), System.ComponentModel.DefaultValue("")]
        public string DateString { get; set; }

        [XmlIgnore]
        public DateTime? Date
        {
            get
            {
                DateTime date;
                if (!string.IsNullOrEmpty(DateString) && DateTime.TryParse(DateString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
                {
                    return date;
                }
                return null;
            }
        }

        /// <summary>
        /// The version of the installed counterpart of the package that holds version, found by the
        /// package's update check (registry value or catalogue entry); "" when none is installed.
        /// The update check keeps it for GetInstallState.
        /// </summary>
        public static string GetLocalVersionInfo(IQuaneVelKernel solrirel, clsDataItemVersion version)
        {
            clsDataItemInstallItem installitem = version != null ? version.Parent as clsDataItemInstallItem : null;
            if (installitem == null)
            {
                return "";
            }
            clsDataItemUpdateCheck check = installitem.GetItem<clsDataItemUpdateCheck>(true);
            check.FindLocalVersion(solrirel);
            return check.LocalVersion ?? "";
        }
    }
}
