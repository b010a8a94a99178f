/*
 * Decides whether a package is installed and how the installed version relates to the package's
 * own. FindLocalVersion must run first: it fills LocalVersion from a registry value or from the
 * first matching catalogue node. GetInstallState then classifies from that value, and when
 * CompareType asks for it, it compares against the version of the parent install item.
 * CompareVersion compares dot-separated parts, numerically where possible, and pads the shorter
 * version with zeros.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Win32;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// How to tell whether (and in which version) a package is installed: by a registry value
    /// (HKLM RegKey, value RegValue holding the version) or by a catalogue entry (the DTM and
    /// device of a catalogue node, whose DTM version counts); CompareType VERSION compares that
    /// version with the package's.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemUpdateCheck : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "UPDATECHECK";

        /// <summary>
        /// Catalogue entries are the only accepted children, and only CATALOGUEENTRY checks read
        /// them.
        /// </summary>
        private static readonly Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>
        {
            { clsDataItemCatalogueEntry.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemCatalogueEntry)) }
        };

        public clsDataItemUpdateCheck() : base(m_SupportedTypeList) { }

        [XmlAttribute(), System.ComponentModel.DefaultValue(enumCheckType.NONE)]
        public enumCheckType CheckType { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue(enumCompareType.NONE)]
        public enumCompareType CompareType { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string RegKey { get; set; }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string RegValue { get; set; }

        /// <summary>
        /// The installed version found by FindLocalVersion; null when nothing is installed.
        /// </summary>
        [XmlIgnore]
        public string LocalVersion { get; private set; }

        internal void FindLocalVersion(IQuaneVelKernel solrirel)
        {
            // The value is reset first, so a check that finds nothing, or a CheckType with no
            // case, reports not installed instead of an earlier result.
            LocalVersion = null;
            switch (CheckType)
            {
                case enumCheckType.REGKEY:
                    if (!string.IsNullOrEmpty(RegKey))
                    {
                        // OpenSubKey returns null for an absent key, which leaves LocalVersion
                        // null.
                        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegKey))
                        {
                            // A null RegValue becomes the empty name, which reads the key's
                            // default value.
                            object value = key != null ? key.GetValue(RegValue ?? "") : null;
                            // Any stored type is turned into a string, so a DWORD 5 becomes "5".
                            LocalVersion = value != null ? Convert.ToString(value) : null;
                        }
                    }
                    break;
                case enumCheckType.CATALOGUEENTRY:
                    if (solrirel != null && solrirel.Catalogue != null)
                    {
                        // Entries are tried in document order and the first node match wins, so
                        // the order of entries decides which version is reported.
                        foreach (clsDataItemCatalogueEntry entry in GetItems<clsDataItemCatalogueEntry>())
                        {
                            foreach (IQuaneVelCatalogueNode node in solrirel.Catalogue.Collection)
                            {
                                // An empty DeviceName matches any node of that DTM.
                                if (node.DTMId == entry.DTM && (entry.DeviceName == "" || node.Name == entry.DeviceName))
                                {
                                    // A match without a DTMVersion still yields "", so the package
                                    // counts as installed.
                                    LocalVersion = node.DTMVersion ?? "";
                                    return;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The install state of the package that holds check, from the local version found before
        /// (clsDataItemVersion.GetLocalVersionInfo).
        /// </summary>
        public static QuaneVelEnumUpdateInfoInstallState GetInstallState(clsDataItemUpdateCheck check)
        {
            // Without a check there is nothing to decide, so the state is unknown rather than not
            // installed.
            if (check == null || check.CheckType == enumCheckType.NONE)
            {
                return QuaneVelEnumUpdateInfoInstallState.ID_UNKNOWN;
            }
            if (check.LocalVersion == null)
            {
                return QuaneVelEnumUpdateInfoInstallState.ID_NOT_INSTALLED;
            }
            clsDataItemInstallItem installitem = check.Parent as clsDataItemInstallItem;
            // When no comparison is asked for, or the parent is not an install item, finding any
            // local version is enough.
            if (check.CompareType == enumCompareType.NONE || installitem == null)
            {
                return QuaneVelEnumUpdateInfoInstallState.ID_INSTALLED;
            }
            // For example, local "1.2.10" against package "1.2.9" differs first at the third part,
            // and 10 > 9 gives a newer installed version.
            int cmp = CompareVersion(check.LocalVersion, installitem.Version.Version);
            if (cmp < 0)
            {
                return QuaneVelEnumUpdateInfoInstallState.ID_OLDER_VERSION_INSTALLED;
            }
            return cmp == 0 ? QuaneVelEnumUpdateInfoInstallState.ID_SAME_VERSION_INSTALLED : QuaneVelEnumUpdateInfoInstallState.ID_NEWER_VERSION_INSTALLED;
        }

        /// <summary>
        /// Compares dotted versions part by part, numerically where both parts are numbers.
        /// </summary>
        private static int CompareVersion(string a, string b)
        {
            // A null version acts like an empty one, and "" splits into one empty part, which is
            // then compared as a string.
            string[] pa = (a ?? "").Split('.');
            string[] pb = (b ?? "").Split('.');
            // Missing parts count as "0", so "1.2" equals "1.2.0".
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                string sa = i < pa.Length ? pa[i].Trim() : "0";
                string sb = i < pb.Length ? pb[i].Trim() : "0";
                long na, nb;
                // If either part is not a whole number, the two are compared ordinally as strings.
                // For "2b" against "10", '2' sorts after '1', so the result is positive.
                int cmp = long.TryParse(sa, out na) && long.TryParse(sb, out nb) ? na.CompareTo(nb) : string.CompareOrdinal(sa, sb);
                if (cmp != 0)
                {
                    return cmp;
                }
            }
            return 0;
        }
    }
}
