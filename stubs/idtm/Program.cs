// Stand-in for the external FDI package installer idtm.exe (iDTM-FDI). It keeps the packages it is
// given in a folder and answers -list, -add "<file>" and -remove <guids> with JSON on standard
// output, in the form that IxmeLix.FDI.Classes reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Formatting = Newtonsoft.Json.Formatting;

namespace IdtmStandIn
{
    internal static class Program
    {
        private const string CRECORDFILE = "idtm-package.json";
        private const string CCATALOGENTRY = "fdipackage/catalog.xml";
        private const string CPACKAGENAMESPACE = "http://fdi-cooperation.com/2010/package";

        /// <summary>
        /// The package folder: IDTM_PACKAGEFOLDER when set, else FDT\DTMs\CodeWrights in the local
        /// application data folder.
        /// </summary>
        private static string PackageFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("IDTM_PACKAGEFOLDER");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FDT", "DTMs", "CodeWrights");
                }
                return folder;
            }
        }

        private static int Main(string[] args)
        {
            string cmd = args.Length > 0 ? args[0].ToLowerInvariant() : "";
            JObject reply;
            if (cmd == "-list" && args.Length == 1)
            {
                reply = List();
            }
            else if (cmd == "-add" && args.Length == 2)
            {
                reply = Add(args[1]);
            }
            else if (cmd == "-remove" && args.Length >= 2)
            {
                reply = Remove(args.Skip(1));
            }
            else
            {
                Console.WriteLine("Usage: idtm -list | -add \"<file>\" | -remove <deviceTypeGuid> [<deviceTypeGuid> ...]");
                return 1;
            }
            Console.WriteLine(reply.ToString(Formatting.Indented));
            return 0;
        }

        private static JObject Message(string level, string text)
        {
            return new JObject(new JProperty("level", level), new JProperty("text", text));
        }

        private static JObject List()
        {
            JArray packages = new JArray();
            foreach (JObject record in ReadRecords())
            {
                foreach (JToken devicetype in (JArray)record["packages"])
                {
                    packages.Add(devicetype);
                }
            }
            return new JObject(
                new JProperty("header", "idtm stand-in, package folder " + PackageFolder),
                new JProperty("messages", new JArray(Message("Info", packages.Count + " device type(s) installed."))),
                new JProperty("packages", packages));
        }

        private static JObject Add(string file)
        {
            JArray messages = new JArray();
            JArray added = new JArray();
            JArray failed = new JArray();
            try
            {
                string fullname = Path.GetFullPath(file);
                if (!File.Exists(fullname))
                {
                    throw new PackageException(2, "Package file not found", fullname);
                }
                string packagename = Path.GetFileNameWithoutExtension(fullname);
                string deployment = Path.Combine(PackageFolder, packagename);
                JArray devicetypes;
                using (ZipArchive zip = ZipFile.OpenRead(fullname))
                {
                    ZipArchiveEntry entry = zip.GetEntry(CCATALOGENTRY);
                    if (entry == null)
                    {
                        throw new PackageException(3, "Not an FDI package", "Entry " + CCATALOGENTRY + " missing.");
                    }
                    XmlDocument catalog = new XmlDocument();
                    using (Stream stream = entry.Open())
                    {
                        catalog.Load(stream);
                    }
                    devicetypes = ReadDeviceTypes(catalog, fullname, deployment);
                    if (devicetypes.Count == 0)
                    {
                        throw new PackageException(4, "Package holds no device type", CCATALOGENTRY + " has no DeviceType.");
                    }
                    // A package added again replaces the copy kept before.
                    if (Directory.Exists(deployment))
                    {
                        Directory.Delete(deployment, true);
                    }
                    Directory.CreateDirectory(deployment);
                    zip.ExtractToDirectory(deployment);
                }
                JObject record = new JObject(new JProperty("packages", devicetypes));
                File.WriteAllText(Path.Combine(deployment, CRECORDFILE), record.ToString(Formatting.Indented));
                foreach (JToken devicetype in devicetypes)
                {
                    added.Add(devicetype);
                }
                messages.Add(Message("Info", "Package " + fullname + " installed to " + deployment + "."));
            }
            catch (Exception ex)
            {
                PackageException pe = ex as PackageException;
                failed.Add(new JObject(
                    new JProperty("package", file),
                    new JProperty("error", pe != null ? pe.Message : "Package could not be installed"),
                    new JProperty("errorId", pe != null ? pe.ErrorId : 1),
                    new JProperty("errorDetails", pe != null ? pe.Details : ex.Message)));
                messages.Add(Message("Error", "Package " + file + " not installed: " + ex.Message));
            }
            return new JObject(new JProperty("messages", messages), new JProperty("added", added), new JProperty("failed", failed));
        }

        /// <summary>
        /// Removes the device types with the given GUIDs; a package folder goes when its last device
        /// type is removed.
        /// </summary>
        private static JObject Remove(IEnumerable<string> guids)
        {
            JArray messages = new JArray();
            JArray removed = new JArray();
            JArray failed = new JArray();
            List<JObject> records = ReadRecords();
            foreach (string guid in guids)
            {
                bool found = false;
                foreach (JObject record in records)
                {
                    JArray devicetypes = (JArray)record["packages"];
                    JToken devicetype = devicetypes.FirstOrDefault(dt => string.Equals((string)dt["deviceTypeGuid"], guid, StringComparison.OrdinalIgnoreCase));
                    if (devicetype != null)
                    {
                        found = true;
                        string deployment = (string)record["folder"];
                        devicetypes.Remove(devicetype);
                        record.Remove("folder");
                        if (devicetypes.Count == 0)
                        {
                            Directory.Delete(deployment, true);
                        }
                        else
                        {
                            File.WriteAllText(Path.Combine(deployment, CRECORDFILE), record.ToString(Formatting.Indented));
                        }
                        record["folder"] = deployment;
                        removed.Add(new JObject(new JProperty("eddGuid", guid)));
                        messages.Add(Message("Info", "Device type " + guid + " removed."));
                        break;
                    }
                }
                if (!found)
                {
                    failed.Add(new JObject(
                        new JProperty("eddGuid", guid),
                        new JProperty("failure", "Device type not installed"),
                        new JProperty("errorId", 5),
                        new JProperty("errorDetails", "No installed package holds " + guid + ".")));
                    messages.Add(Message("Warn", "Device type " + guid + " not found."));
                }
            }
            return new JObject(new JProperty("messages", messages), new JProperty("removed", removed), new JProperty("failed", failed));
        }

        /// <summary>
        /// The records of all kept packages, each with its folder added under "folder".
        /// </summary>
        private static List<JObject> ReadRecords()
        {
            List<JObject> records = new List<JObject>();
            if (Directory.Exists(PackageFolder))
            {
                foreach (string folder in Directory.GetDirectories(PackageFolder).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                {
                    string recordfile = Path.Combine(folder, CRECORDFILE);
                    if (File.Exists(recordfile))
                    {
                        JObject record = JObject.Parse(File.ReadAllText(recordfile));
                        record["folder"] = folder;
                        records.Add(record);
                    }
                }
            }
            return records;
        }

        /// <summary>
        /// One entry per DeviceType of the catalog. Only the root element is in the package
        /// namespace; its children are unqualified.
        /// </summary>
        private static JArray ReadDeviceTypes(XmlDocument catalog, string location, string deployment)
        {
            XmlElement root = catalog.DocumentElement;
            if (root == null || root.LocalName != "Catalog" || root.NamespaceURI != CPACKAGENAMESPACE)
            {
                throw new PackageException(3, "Not an FDI package", "Root element is not the package Catalog.");
            }
            string packageid = Text(root, "PackageId");
            JArray result = new JArray();
            int index = 0;
            foreach (XmlElement devicetype in root.SelectNodes("ListOfDeviceTypes/DeviceType"))
            {
                XmlElement iface = (XmlElement)devicetype.SelectSingleNode("ListOfInterfaces/Interface");
                result.Add(new JObject(
                    new JProperty("packageLocation", location),
                    new JProperty("packageId", packageid),
                    new JProperty("packageVersion", Text(root, "Version")),
                    new JProperty("manufacturerName", Text(root, "ManufacturerName")),
                    new JProperty("manufacturerCode", iface == null ? "" : Text(iface, "Manufacturer")),
                    new JProperty("deviceTypeGuid", DeviceTypeGuid(packageid, index)),
                    new JProperty("deviceTypeName", Text(devicetype, "Name/value")),
                    new JProperty("deviceTypeCode", iface == null ? "" : Text(iface, "DeviceModel")),
                    new JProperty("deviceTypeCommunicationProtocols", iface == null ? "" : Join(iface, "ListOfCommunicationProfiles/CommunicationProfile")),
                    new JProperty("deviceTypeRevisionList", Join(devicetype, "ListOfSupportedDeviceRevisions/DeviceRevision")),
                    new JProperty("deploymentLocation", deployment)));
                index++;
            }
            return result;
        }

        private static string Text(XmlNode node, string path)
        {
            XmlNode found = node.SelectSingleNode(path);
            return found == null ? "" : found.InnerText.Trim();
        }

        private static string Join(XmlNode node, string path)
        {
            return string.Join(",", node.SelectNodes(path).Cast<XmlNode>().Select(n => n.InnerText.Trim()));
        }

        /// <summary>
        /// The same package id and position always give the same GUID, so a package added again
        /// keeps the GUIDs of its device types.
        /// </summary>
        private static string DeviceTypeGuid(string packageid, int index)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(packageid + "#" + index));
                return new Guid(hash).ToString("B").ToUpperInvariant();
            }
        }

        private class PackageException : Exception
        {
            public readonly int ErrorId;
            public readonly string Details;

            public PackageException(int errorid, string message, string details) : base(message)
            {
                ErrorId = errorid;
                Details = details;
            }
        }
    }
}
