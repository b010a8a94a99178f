// Stand-in for the FDT container runtime (OEMFDTContainer): the DTM catalogue. It is built from the
// DTMs installed on this machine: FDT 1.2 DTMs are the classes under HKCR\CLSID that implement the
// FDT DTM category (as a DTM's registration writes it), FDT 3 DTMs are the package folders
// <id>.<version> under <CommonApplicationData>\FDT3\DTMs (as the DTM installation tool installs them).
// Names, vendors, versions, device types and their bus categories are the DTM's own information
// (IDtmInformation.GetInformation). The catalogue is kept with its entries' custom attributes in the
// frame database's catalogue file and read from there; a query rebuilds it from the installed DTMs when
// none is stored or, while the frame's catalogue scan runs, the installed DTMs differ from those the
// stored one was made from.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;

namespace OEMFDTContainer.Runtime
{
    /// <summary>Attributes that the frame keeps with a catalogue entry.</summary>
    public class CustomAttributes
    {
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public string this[string key]
        {
            get
            {
                string value;
                return m_Values.TryGetValue(key, out value) ? value : null;
            }
        }

        public void Add(string key, string value, bool overwrite)
        {
            if (m_Values.ContainsKey(key) && !overwrite)
            {
                throw new ArgumentException("Custom attribute " + key + " already exists");
            }
            m_Values[key] = value;
            Changed?.Invoke();
        }

        internal IEnumerable<KeyValuePair<string, string>> Values => m_Values;

        /// <summary>Called after each Add: the catalogue stores the attribute.</summary>
        internal Action Changed;
    }

    /// <summary>A classification of a device type (e.g. "Flow").</summary>
    public interface IClassificationEntry
    {
        string Classification { get; }
    }

    /// <summary>A data set format that a device type supports.</summary>
    public interface ISupportedDataSetFormatEntry
    {
        Guid ID { get; }
        string Description { get; }
        string SupportLevel { get; }
    }

    /// <summary>The DTM (the installed driver) that offers device types.</summary>
    public interface IDtmTypeEntry
    {
        string Name { get; }
        string Vendor { get; }
        string Version { get; }
        string Date { get; }
        string DtmRootPath { get; }
        Version FdtVersion { get; }
        IDeviceTypeInfoEntry[] DeviceTypes { get; }
    }

    /// <summary>An FDT 1.2 DTM: registered by its ProgId, described by its DTM information XML.</summary>
    public interface IDtmInfoEntryFdt1 : IDtmTypeEntry
    {
        string ProgId { get; }
        string DtmInfoXml { get; }
    }

    /// <summary>An FDT 3 DTM package.</summary>
    public interface IDtmInfoEntryFdt3 : IDtmTypeEntry
    {
        Guid DtmTypeId { get; }
    }

    /// <summary>One device type of a DTM: one catalogue entry.</summary>
    public interface IDeviceTypeInfoEntry
    {
        Guid Id { get; }
        string Name { get; }
        string Vendor { get; }
        string Version { get; }
        string Date { get; }
        Version FdtVersion { get; }
        IDtmTypeEntry DTM { get; }
        string FDTXml { get; }
        IClassificationEntry[] Classifications { get; }
        ISupportedDataSetFormatEntry[] SupportedDataSetFormatInfos { get; }
        Icon DeviceIcon { get; }
        CustomAttributes CustomAttributes { get; }
        /// <summary>The ProgId (FDT 1.2) or package id (FDT 3) by which the DTM is created.</summary>
        string ProgId { get; }
    }

    /// <summary>The DTM catalogue of the runtime.</summary>
    public interface IDTMCatalog : IDisposable
    {
        IDtmTypeEntry[] DTMTypeQuery(string vendor, string name);
        bool DTMInstallationChanged { get; }
    }

    internal class DtmTypeEntry : IDtmInfoEntryFdt1, IDtmInfoEntryFdt3
    {
        public string ProgId { get; set; }
        public string DtmInfoXml { get; set; }
        public Guid DtmTypeId { get; set; }
        public string Name { get; set; }
        public string Vendor { get; set; }
        public string Version { get; set; }
        public string Date { get; set; }
        public string DtmRootPath { get; set; }
        public Version FdtVersion { get; set; }
        public IDeviceTypeInfoEntry[] DeviceTypes { get; set; }
    }

    internal class DeviceTypeInfoEntry : IDeviceTypeInfoEntry
    {
        private readonly CustomAttributes m_CustomAttributes = new CustomAttributes();

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Vendor { get; set; }
        public string Version { get; set; }
        public string Date { get; set; }
        public Version FdtVersion { get; set; }
        public IDtmTypeEntry DTM { get; set; }
        public string FDTXml { get; set; }
        public IClassificationEntry[] Classifications { get; set; } = new IClassificationEntry[0];
        public ISupportedDataSetFormatEntry[] SupportedDataSetFormatInfos { get; set; } = new ISupportedDataSetFormatEntry[0];
        public Icon DeviceIcon { get; set; }
        public CustomAttributes CustomAttributes => m_CustomAttributes;
        public string ProgId { get; set; }
    }

    internal class DTMCatalog : IDTMCatalog
    {
        internal const string FdtDtmCategory = "{036D1490-387B-11D4-86E1-00E0987270B9}";
        // The category under which the DTMs built on .NET register themselves (FdtDtmDotNet2Category).
        internal const string FdtDtmDotNetCategory = "{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}";

        private readonly RuntimeFrame m_Frame;
        private readonly IEnvironment m_Environment;
        private IDtmTypeEntry[] m_Entries;
        private string m_Signature;

        internal DTMCatalog(RuntimeFrame frame, DataAccessModeEnum mode, IEnvironment environment = null)
        {
            m_Frame = frame;
            m_Environment = environment;
        }

        /// <summary>The frame's catalogue file (null: the catalogue is kept in this object only).</summary>
        private string File => m_Environment?.Database?.CatalogueFile;

        /// <summary>The FDT 3 DTM folder of the installation tool.</summary>
        internal static string Fdt3DtmPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FDT3", "DTMs");

        public IDtmTypeEntry[] DTMTypeQuery(string vendor, string name)
        {
            // nothing stored, or other DTMs installed while the frame's catalogue scan runs (the kernel's marker beside
            // the catalogue file); a start that refused the scan keeps the stored one, whose device types have PWDO's CATID
            if (DTMInstallationChanged && (m_Entries == null || File != null && System.IO.File.Exists(Path.Combine(Path.GetDirectoryName(File), "QUANEVELCATALOGUESCANACTIVE.TXT"))))
            {
                string signature;
                IDeviceTypeInfoEntry[] stored = (m_Entries ?? new IDtmTypeEntry[0]).SelectMany(d => d.DeviceTypes).ToArray();
                m_Entries = Scan(true, out signature).ToArray();
                m_Signature = signature;
                foreach (IDeviceTypeInfoEntry type in m_Entries.SelectMany(d => d.DeviceTypes))
                {
                    // a device type keeps the attributes that the frame gave it
                    foreach (var attribute in stored.Where(t => t.ProgId == type.ProgId && t.Id == type.Id && t.Name == type.Name).SelectMany(t => ((CustomAttributes)t.CustomAttributes).Values))
                    {
                        type.CustomAttributes.Add(attribute.Key, attribute.Value, true);
                    }
                }
                Save();
            }
            m_Frame.Events.OnProgress(this, 100, "DTM catalogue: " + m_Entries.Length + " DTMs");
            return m_Entries.Where(e => (string.IsNullOrEmpty(vendor) || e.Vendor == vendor)
                                     && (string.IsNullOrEmpty(name) || e.Name == name)).ToArray();
        }

        /// <summary>True when the installed DTMs differ from those the stored catalogue was made from.</summary>
        public bool DTMInstallationChanged
        {
            get
            {
                Load();
                string signature;
                Scan(false, out signature);
                return signature != m_Signature;
            }
        }

        /// <summary>The installed DTMs (entries: with their information) and their signature (classes with assemblies, packages).</summary>
        private List<IDtmTypeEntry> Scan(bool entries, out string signature)
        {
            var result = entries ? new List<IDtmTypeEntry>() : null;
            var ids = new List<string>();
            ICollection<int> versions = m_Frame.EnabledFdtVersions;
            if (versions.Contains(1))
            {
                ScanFdt1(result, ids);
            }
            if (versions.Contains(3))
            {
                ScanFdt3(result, ids);
            }
            ids.Sort(StringComparer.Ordinal);
            signature = string.Join(";", ids);
            return result;
        }

        private static void ScanFdt1(List<IDtmTypeEntry> result, List<string> ids)
        {
            using (RegistryKey clsidRoot = Registry.ClassesRoot.OpenSubKey("CLSID"))
            {
                if (clsidRoot == null)
                {
                    return;
                }
                foreach (string clsid in clsidRoot.GetSubKeyNames())
                {
                    using (RegistryKey classKey = clsidRoot.OpenSubKey(clsid))
                    using (RegistryKey category = classKey?.OpenSubKey(@"Implemented Categories\" + FdtDtmCategory)
                        ?? classKey?.OpenSubKey(@"Implemented Categories\" + FdtDtmDotNetCategory))
                    {
                        if (category == null)
                        {
                            continue;
                        }
                        using (RegistryKey server = classKey.OpenSubKey("InprocServer32"))
                        {
                            ids.Add(clsid + "=" + server?.GetValue("Assembly"));
                        }
                        if (result == null)
                        {
                            continue;
                        }
                        string progId = null;
                        using (RegistryKey progIdKey = classKey.OpenSubKey("ProgId"))
                        {
                            progId = progIdKey?.GetValue("") as string;
                        }
                        string name = classKey.GetValue("") as string;
                        if (string.IsNullOrEmpty(name))
                        {
                            name = progId ?? clsid;
                        }
                        string vendor = "";
                        string version = "";
                        string root = "";
                        using (RegistryKey server = classKey.OpenSubKey("InprocServer32"))
                        {
                            if (server != null)
                            {
                                string assembly = server.GetValue("Assembly") as string ?? "";
                                var parts = assembly.Split(',').Select(p => p.Trim()).ToArray();
                                version = parts.Where(p => p.StartsWith("Version=")).Select(p => p.Substring(8)).FirstOrDefault() ?? "";
                                string codeBase = server.GetValue("CodeBase") as string;
                                if (!string.IsNullOrEmpty(codeBase))
                                {
                                    root = Path.GetDirectoryName(new Uri(codeBase).LocalPath);
                                }
                            }
                        }
                        Guid id;
                        Guid.TryParse(clsid, out id);
                        XmlElement info = Information(id);
                        XmlElement dtmVersion = info?.SelectSingleNode("*[local-name()='VersionInformation']") as XmlElement;
                        var dtm = new DtmTypeEntry
                        {
                            Name = name,
                            Vendor = vendor,
                            Version = version,
                            Date = "",
                            DtmRootPath = root,
                            ProgId = progId,
                            DtmInfoXml = "<DtmInfo name=\"" + System.Security.SecurityElement.Escape(name) + "\"/>",
                            FdtVersion = new Version(1, 2)
                        };
                        dtm.DeviceTypes = new IDeviceTypeInfoEntry[]
                        {
                            new DeviceTypeInfoEntry
                            {
                                Id = id,
                                Name = name,
                                Vendor = vendor,
                                Version = version,
                                Date = dtm.Date,
                                FdtVersion = dtm.FdtVersion,
                                DTM = dtm,
                                ProgId = progId,
                                FDTXml = "<FDT><DtmDeviceType name=\"" + System.Security.SecurityElement.Escape(name) + "\"/></FDT>"
                            }
                        };
                        if (dtmVersion != null && info.SelectSingleNode(".//*[local-name()='DtmDeviceType']") != null)
                        {
                            dtm.Name = dtmVersion.GetAttribute("name");
                            dtm.Vendor = dtmVersion.GetAttribute("vendor");
                            dtm.Version = dtmVersion.GetAttribute("version");
                            dtm.Date = dtmVersion.GetAttribute("date");
                            dtm.DtmInfoXml = info.InnerXml;
                            dtm.DeviceTypes = info.SelectNodes(".//*[local-name()='DtmDeviceType']").Cast<XmlElement>().Select(type =>
                            {
                                XmlElement v = (XmlElement)type.SelectSingleNode("*[local-name()='VersionInformation']");
                                return new DeviceTypeInfoEntry
                                {
                                    Id = id, Name = v?.GetAttribute("name"), Vendor = v?.GetAttribute("vendor"), Version = v?.GetAttribute("version"),
                                    Date = v?.GetAttribute("date"), FdtVersion = dtm.FdtVersion, DTM = dtm, ProgId = progId, FDTXml = type.OuterXml
                                };
                            }).ToArray();
                        }
                        result.Add(dtm);
                    }
                }
            }
        }

        private static void ScanFdt3(List<IDtmTypeEntry> result, List<string> ids)
        {
            if (!Directory.Exists(Fdt3DtmPath))
            {
                return;
            }
            foreach (string folder in Directory.GetDirectories(Fdt3DtmPath))
            {
                // <id>.<version>: the version begins at the first dot that is followed by a digit.
                string folderName = Path.GetFileName(folder);
                string packageId = folderName;
                string version = "";
                for (int i = 0; i < folderName.Length - 1; i++)
                {
                    if (folderName[i] == '.' && char.IsDigit(folderName[i + 1]))
                    {
                        packageId = folderName.Substring(0, i);
                        version = folderName.Substring(i + 1);
                        break;
                    }
                }
                ids.Add(folderName);
                if (result == null)
                {
                    continue;
                }
                var dtm = new DtmTypeEntry
                {
                    Name = packageId,
                    Vendor = "",
                    Version = version,
                    Date = Directory.GetCreationTime(folder).ToString("yyyy-MM-dd"),
                    DtmRootPath = folder,
                    DtmTypeId = NameGuid(packageId),
                    FdtVersion = new Version(3, 0)
                };
                dtm.DeviceTypes = new IDeviceTypeInfoEntry[]
                {
                    new DeviceTypeInfoEntry
                    {
                        Id = Guid.Empty,
                        Name = packageId,
                        Vendor = "",
                        Version = version,
                        Date = dtm.Date,
                        FdtVersion = dtm.FdtVersion,
                        DTM = dtm,
                        ProgId = packageId
                    }
                };
                result.Add(dtm);
            }
        }

        /// <summary>A stable id for a package id (FDT 3 packages name no type guid in their folder).</summary>
        private static Guid NameGuid(string name)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(name.ToLowerInvariant())));
            }
        }

        /// <summary>The DtmInfo element of the DTM class's information, null where it gives none.</summary>
        private static XmlElement Information(Guid clsid)
        {
            string information = DTMListItem.Information(clsid);
            if (string.IsNullOrEmpty(information))
            {
                return null;
            }
            var doc = new XmlDocument();
            doc.LoadXml(information);
            return doc.SelectSingleNode("//*[local-name()='DtmInfo']") as XmlElement;
        }

        /// <summary>Reads the stored catalogue from its file.</summary>
        private void Load()
        {
            string file = File;
            if (file == null || !System.IO.File.Exists(file))
            {
                return;
            }
            var doc = new XmlDocument();
            doc.Load(file);
            m_Signature = doc.DocumentElement.GetAttribute("signature");
            m_Entries = doc.DocumentElement.ChildNodes.OfType<XmlElement>().Select(d =>
            {
                var dtm = new DtmTypeEntry
                {
                    ProgId = Value(d, "ProgId"), DtmInfoXml = Value(d, "DtmInfoXml"), DtmTypeId = new Guid(d.GetAttribute("DtmTypeId")), Name = Value(d, "Name"), Vendor = Value(d, "Vendor"),
                    Version = Value(d, "Version"), Date = Value(d, "Date"), DtmRootPath = Value(d, "DtmRootPath"), FdtVersion = new Version(d.GetAttribute("FdtVersion"))
                };
                dtm.DeviceTypes = d.ChildNodes.OfType<XmlElement>().Where(t => t.Name == "DeviceType").Select(t =>
                {
                    var type = new DeviceTypeInfoEntry
                    {
                        Id = new Guid(t.GetAttribute("Id")), Name = Value(t, "Name"), Vendor = Value(t, "Vendor"), Version = Value(t, "Version"), Date = Value(t, "Date"),
                        FdtVersion = dtm.FdtVersion, DTM = dtm, ProgId = Value(t, "ProgId"), FDTXml = Value(t, "FDTXml")
                    };
                    foreach (XmlElement attribute in t.SelectNodes("Attribute"))
                    {
                        type.CustomAttributes.Add(attribute.GetAttribute("key"), attribute.InnerText, true);
                    }
                    return type;
                }).ToArray<IDeviceTypeInfoEntry>();
                return dtm;
            }).ToArray<IDtmTypeEntry>();
            Watch();
        }

        private static string Value(XmlElement element, string name)
        {
            return (element.SelectSingleNode(name) as XmlElement)?.InnerText;
        }

        /// <summary>Stores the catalogue with its device types' custom attributes in the frame's catalogue file.</summary>
        private void Save()
        {
            Watch();
            string file = File;
            if (file == null)
            {
                return;
            }
            var doc = new XmlDocument();
            XmlElement root = doc.AppendChild(doc.CreateElement("DTMCatalog")) as XmlElement;
            root.SetAttribute("signature", m_Signature);
            Action<XmlElement, string, string> add = (parent, name, value) => { if (value != null) { parent.AppendChild(doc.CreateElement(name)).InnerText = value; } };
            foreach (DtmTypeEntry dtm in m_Entries)
            {
                XmlElement d = (XmlElement)root.AppendChild(doc.CreateElement("DTM"));
                d.SetAttribute("DtmTypeId", dtm.DtmTypeId.ToString());
                d.SetAttribute("FdtVersion", dtm.FdtVersion.ToString());
                add(d, "ProgId", dtm.ProgId); add(d, "DtmInfoXml", dtm.DtmInfoXml); add(d, "Name", dtm.Name); add(d, "Vendor", dtm.Vendor);
                add(d, "Version", dtm.Version); add(d, "Date", dtm.Date); add(d, "DtmRootPath", dtm.DtmRootPath);
                foreach (IDeviceTypeInfoEntry type in dtm.DeviceTypes)
                {
                    XmlElement t = (XmlElement)d.AppendChild(doc.CreateElement("DeviceType"));
                    t.SetAttribute("Id", type.Id.ToString());
                    add(t, "Name", type.Name); add(t, "Vendor", type.Vendor); add(t, "Version", type.Version); add(t, "Date", type.Date);
                    add(t, "ProgId", type.ProgId); add(t, "FDTXml", type.FDTXml);
                    foreach (var attribute in ((CustomAttributes)type.CustomAttributes).Values)
                    {
                        XmlElement a = (XmlElement)t.AppendChild(doc.CreateElement("Attribute"));
                        a.SetAttribute("key", attribute.Key);
                        a.InnerText = attribute.Value ?? "";
                    }
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            doc.Save(file);
        }

        /// <summary>An attribute that the frame adds to a device type is stored with the catalogue.</summary>
        private void Watch()
        {
            foreach (IDeviceTypeInfoEntry type in m_Entries.SelectMany(d => d.DeviceTypes))
            {
                ((CustomAttributes)type.CustomAttributes).Changed = Save;
            }
        }

        public void Dispose()
        {
            m_Entries = null;
        }
    }
}
