/*
 * Builds an XML document that lists devices found by a bus scan. The document has an FDT root that
 * declares the fdt, ident and DevScanId namespaces, and holds one ScanIdentifications container.
 * Each AppendScanIdentification call adds one device entry to that container.
 * AppendScanIdentProperty, AppendScanIdentElement and AppendScanIdentAttribute then fill the entry
 * with child elements in the scan namespace, whose attributes are in the ident namespace. The
 * Obtanor and Profinet subclasses fix the schema file names and a default bus category, and each
 * of their Append_protocol_* calls writes one complete device entry. ResultDocument renders the
 * current tree as text whenever it is read.
 */
namespace PrireLin.Services.Extensions.Fdt.Helper
{
    using System;
    using System.Net;
    using System.Xml;
    using PrireLin.Infrastructure.Helper;
    using System.Text;
    using System.Globalization;
    using BrinoLin.Infrastructure.Exceptions;

    /// <summary>
    /// Conversions for byte arrays and hex string
    /// </summary>
    public static class Conversions
    {
        /// <summary>
        /// Reads two hex characters per byte, so "0A1F" gives {0x0A, 0x1F}. The length is Length
        /// &gt;&gt; 1, so a trailing odd character is ignored. A pair that is not hex makes
        /// Byte.Parse throw.
        /// </summary>
        public static byte[] Hex2Bytes(string data)
        {
            var len = data.Length >> 1;
            var res = new byte[len];
            for (int i = 0; i < len; i++)
                res[i] = Byte.Parse(data.Substring(i << 1, 2), NumberStyles.HexNumber);
            return res;
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits with no separator, so {0x01, 0xAB} gives
        /// "01AB". An empty array gives an empty string.
        /// </summary>
        public static string Bytes2Hex(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length);
            for (int i = 0; i < bytes.Length; i++)
                sb.Append(bytes[i].ToString("X2"));
            return sb.ToString();
        }
    }

    /// <summary>
    /// Canonical Identification and Scanning Interface for FDTDataTypesSchema
    /// </summary>
    public class ScanIdentifications
    {
        /// <summary>
        /// Member names reach the XML unchanged through ToString in the resultState attribute, so
        /// renaming a member changes the document output. The same holds for EConfiguredState and
        /// the configuredState attribute.
        /// </summary>
        public enum EResultState
        {
            provisional,
            final,
            error
        };

        public enum EConfiguredState
        {
            configuredAndPhysicallyAvailable,
            configuredAndNotPhysicallyAvailable,
            availableButNotConfigured,
            notApplicable
        }

        /// <summary>
        /// These prefixes are used both in the xmlns declarations on the root and in every
        /// CreateElement call, so both places always agree.
        /// </summary>
        public const string IdentNamespacePrefix = "ident";
        public const string ScanIdentNamespacePrefix = "DevScanId";
        
        /// <summary>
        /// "x-schema:" plus the ident schema file name given to the constructor. Every attribute
        /// written through AppendScanIdentAttribute is placed in this namespace.
        /// </summary>
        private readonly string _identNamespace;
        private readonly string _scanIdentNamespace;
        /// <summary>
        /// The single container element that every device entry from AppendScanIdentification is
        /// appended to.
        /// </summary>
        private readonly XmlElement _scanIdentifications;
        /// <summary>
        /// Public, so callers can add nodes directly. ResultDocument formats whatever this document
        /// holds at the moment it is read.
        /// </summary>
        public readonly XmlDocument Doc;

        /// <summary>
        /// The order of steps matters. The declaration is appended first, then the FDT root, and
        /// only then is DocumentElement used. The namespace declarations are added as ordinary
        /// attributes named "xmlns:...".
        /// </summary>
        public ScanIdentifications(string identSchema, string scanIdentSchema, string busCategory, EResultState resultState)
        {
            Doc = new XmlDocument();
            // An empty encoding and an empty standalone leave those pseudo-attributes out of the
            // XML declaration.
            Doc.AppendChild(Doc.CreateXmlDeclaration("1.0", "", ""));
            _identNamespace = "x-schema:" + identSchema;
            _scanIdentNamespace = "x-schema:" + scanIdentSchema;
            var fdt = Doc.CreateElement("FDT");
            Doc.AppendChild(fdt);

            var attribute = Doc.CreateAttribute("xmlns:fdt");
            attribute.Value = "x-schema:FDTDataTypesSchema.xml";
            fdt.Attributes.Append(attribute);

            attribute = Doc.CreateAttribute("xmlns:" + IdentNamespacePrefix);
            attribute.Value = _identNamespace;
            fdt.Attributes.Append(attribute);

            attribute = Doc.CreateAttribute("xmlns:" + ScanIdentNamespacePrefix);
            attribute.Value = _scanIdentNamespace;
            fdt.Attributes.Append(attribute);

            // The container is created with the DevScanId prefix and the scan namespace, which
            // matches the declaration added on the root just above.
            _scanIdentifications = Doc.CreateElement(ScanIdentNamespacePrefix, "ScanIdentifications", _scanIdentNamespace);
            Doc.DocumentElement.AppendChild(_scanIdentifications);
            // busCategory lives in the FDTDataTypesSchema namespace, the same URI the root
            // declares for the fdt prefix.
            _scanIdentifications.SetAttribute("busCategory", "x-schema:FDTDataTypesSchema.xml", busCategory);
            // This is the initial value. SetResultState later replaces this same attribute rather
            // than adding a second one.
            _scanIdentifications.SetAttribute("resultState", resultState.ToString());
        }

        /// <summary>
        /// SetAttribute overwrites the existing resultState attribute, for example changing it from
        /// provisional to final.
        /// </summary>
        public void SetResultState(EResultState state)
        {
            _scanIdentifications.SetAttribute("resultState", state.ToString());
        }

        /// <summary>
        /// Append device information for each configured or physically identified device
        /// </summary>
        /// <param name="scanIdentificationElementName">Depending on the protocol the name of the element can be different.</param>
        public XmlElement AppendScanIdentification(EConfiguredState configuredState, string scanIdentificationElementName = "ScanIdentification")
        {
            // Each call appends a new sibling entry, and duplicates are not merged. The returned
            // element is the handle that the property methods take.
            var scanIdentification = Doc.CreateElement(ScanIdentNamespacePrefix, scanIdentificationElementName, _scanIdentNamespace);
            _scanIdentifications.AppendChild(scanIdentification);
            
            scanIdentification.SetAttribute("configuredState", configuredState.ToString());

            return scanIdentification;
        }
    
        /// <summary>
        /// Adds one child element with one ident-namespace attribute. For example, ("IdAddress",
        /// "slaveAddress", "5") adds an IdAddress element whose slaveAddress attribute is "5".
        /// Calling it twice with the same scanIdentName adds two elements.
        /// </summary>
        public void AppendScanIdentProperty(XmlElement scanIdentification, string scanIdentName, string identName, string value)
        {
            var scanEntry = AppendScanIdentElement(scanIdentification, scanIdentName);
            AppendScanIdentAttribute(scanEntry, identName, value);
        }

        /// <summary>
        /// Returns the new element so that several attributes can be placed on it. The DCP methods
        /// do this for IdAddress.
        /// </summary>
        public XmlElement AppendScanIdentElement(XmlElement scanIdentification, string scanIdentName)
        {
            var scanEntry = Doc.CreateElement(ScanIdentNamespacePrefix, scanIdentName, _scanIdentNamespace);
            scanIdentification.AppendChild(scanEntry);
            return scanEntry;
        }

        /// <summary>
        /// SetAttribute replaces an attribute with the same local name and namespace, so repeating
        /// identName on one element keeps only the last value. Any element can be passed, not only
        /// a device entry.
        /// </summary>
        public void AppendScanIdentAttribute(XmlElement scanIdentification, string identName, string value)
        {
            scanIdentification.SetAttribute(identName, _identNamespace, value);
        }

        public string ResultDocument
        {
            get
            {
                // Formats on every read, so entries appended after an earlier read appear in the
                // next one.
                return XmlDocumentFormatter.Format(Doc);
            }
        }
    }


    /// <summary>
    /// Identification and Scanning Interface for OBTANOR devices
    /// </summary>
    public class ObtanorScanIdentifications : ScanIdentifications
    {
        /// <summary>
        /// Defaults to the final result state. The schema file names are fixed here, and only
        /// busCategory and resultState can be chosen by the caller.
        /// </summary>
        public ObtanorScanIdentifications(
            string busCategory = "036D1499-387B-11D4-86E1-00E0987270B9", 
            EResultState resultState = EResultState.final)
            : base("FDTObtanorIdentSchema.xml", "FDTObtanorScanIdentSchema.xml", busCategory, resultState)
        {
        }

        /// <summary>
        /// Writes one DP device entry per call, always marked configuredAndPhysicallyAvailable. The
        /// ident is turned into bytes by BitShifter.GetBytesBE and then into hex digits by
        /// Bytes2Hex.
        /// </summary>
        public void Append_protocol_DP(string slaveAddress, UInt16 ident)
        {
            var scanIdentification = AppendScanIdentification(EConfiguredState.configuredAndPhysicallyAvailable, "ScanIdentification_DP");
            AppendScanIdentProperty(scanIdentification, "IdAddress", "slaveAddress", slaveAddress);
            AppendScanIdentProperty(scanIdentification, "IdTypeID", "identNumber", Conversions.Bytes2Hex(BitShifter.GetBytesBE(ident)));
            AppendScanIdentProperty(scanIdentification, "IdBusProtocol", "busProtocol", "protocol_DP");
        }

        public void Append_protocol_IM(
            string slaveAddress, UInt16 ident,
            UInt16 manufacturerId, string orderId, string hardwareRevision, string softwareRevision, UInt16 profileId, UInt16 profileSpecificType, string serialNumber, string imVersion, UInt16 imSupported,
            string tagFunction = null, string tagLocation = null)
        {
            // Starts with the same three properties as the DP entry and then adds the
            // identification data. Strings are written as given, and the UInt16 values become
            // decimal text.
            var scanIdentification = AppendScanIdentification(EConfiguredState.configuredAndPhysicallyAvailable, "ScanIdentification_IM");
            AppendScanIdentProperty(scanIdentification, "IdAddress", "slaveAddress", slaveAddress);
            AppendScanIdentProperty(scanIdentification, "IdTypeID", "identNumber", Conversions.Bytes2Hex(BitShifter.GetBytesBE(ident)));
            AppendScanIdentProperty(scanIdentification, "IdBusProtocol", "busProtocol", "protocol_IM");

            // The invariant culture keeps number formatting independent of the thread's culture.
            AppendScanIdentProperty(scanIdentification, "Manufacturer_id", "manufacturer_id", manufacturerId.ToString(CultureInfo.InvariantCulture));
            AppendScanIdentProperty(scanIdentification, "Order_id", "order_id", orderId);
            AppendScanIdentProperty(scanIdentification, "IdHardwareRevision", "hardwareRevision", hardwareRevision);
            AppendScanIdentProperty(scanIdentification, "IdSoftwareRevision", "softwareRevision", softwareRevision);
            AppendScanIdentProperty(scanIdentification, "ProfileID", "profileID", profileId.ToString(CultureInfo.InvariantCulture));
            AppendScanIdentProperty(scanIdentification, "ProfileSpecificType", "profileSpecificType", profileSpecificType.ToString(CultureInfo.InvariantCulture));
            AppendScanIdentProperty(scanIdentification, "IdSerialNumber", "serialNumber", serialNumber);
            AppendScanIdentProperty(scanIdentification, "ImVersion", "imVersion", imVersion);
            // A null tag becomes an empty attribute, so TagFunction and TagLocation elements are
            // always present.
            AppendScanIdentProperty(scanIdentification, "TagFunction", "tagFunction", tagFunction ?? String.Empty);
            AppendScanIdentProperty(scanIdentification, "TagLocation", "tagLocation", tagLocation ?? String.Empty);
    
            AppendScanIdentProperty(scanIdentification, "ImSupported", "imSupported", imSupported.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Identification and Scanning Interface for PROFINET devices
    /// </summary>
    public class ProfinetScanIdentifications : ScanIdentifications
    {
        /// <summary>
        /// Same construction pattern as the Obtanor subclass, using the PROFINET IO schema files
        /// and their own default bus category.
        /// </summary>
        public ProfinetScanIdentifications(
            string busCategory = "DFC98364-DAB8-493B-BB92-23B3F92FEBCD", 
            EResultState resultState = EResultState.final)
            : base("FDTProfinetIOIdentSchema.xml", "FDTProfinetIOScanIdentSchema.xml", busCategory, resultState)
        {
        }

        /// <summary>
        /// The MAC address is formatted before anything is appended, so a failing MAC conversion
        /// leaves the document untouched. ipAddress is always written. The subnet mask and default
        /// gateway are optional and left out when null.
        /// </summary>
        public void Append_protocol_DCP(byte[] macAddress, IPAddress ipAddress, IPAddress subnet, IPAddress defGateway, string nameOfStation, UInt16 manufacturerId, UInt16 deviceTypeId)
        {
            var pnioMacAdress = FormatPnioMac(macAddress);

            var scanIdentification = AppendScanIdentification(EConfiguredState.configuredAndPhysicallyAvailable, "ScanIdentification_DCP");
            AppendScanIdentProperty(scanIdentification, "IdBusProtocol", "busProtocol", "protocol_DCP");

            var idAddress = AppendScanIdentElement(scanIdentification, "IdAddress");
            AppendScanIdentAttribute(idAddress, "ipAddress", ipAddress.ToString());
            if(subnet != null)
                AppendScanIdentAttribute(idAddress, "ipSubnetMask", subnet.ToString());
            if (defGateway != null)
                AppendScanIdentAttribute(idAddress, "ipDefaultGateway", defGateway.ToString());
            AppendScanIdentAttribute(idAddress, "macAddress", pnioMacAdress);
            AppendScanIdentAttribute(idAddress, "nameOfStation", nameOfStation);
                
            var idManu = AppendScanIdentElement(scanIdentification, "IdManufacturer");
            // manufacturerId and deviceTypeId go into the FDTDataTypesSchema namespace, not the
            // ident namespace. That is why SetAttribute is called directly here instead of
            // AppendScanIdentAttribute.
            idManu.SetAttribute("manufacturerId", "x-schema:FDTDataTypesSchema.xml", manufacturerId.ToString(CultureInfo.InvariantCulture));

            var idTypeId = AppendScanIdentElement(scanIdentification, "IdTypeID");
            idTypeId.SetAttribute("deviceTypeId", "x-schema:FDTDataTypesSchema.xml", deviceTypeId.ToString(CultureInfo.InvariantCulture));

            AppendScanIdentProperty(scanIdentification, "IdDeviceRole", "deviceRole", "ProfinetIO_Device");
        }

        public void Append_protocol_IM(
            byte[] macAddress, IPAddress ipAddress, IPAddress subnet, IPAddress defGateway, string nameOfStation, 
            UInt16 manufacturerId, UInt16 deviceTypeId, string orderId, string serialNumber, string softwareRevision, 
            string hardwareRevision, UInt16 profileId, UInt16 profileSpecificType)
        {
            var pnioMacAdress = FormatPnioMac(macAddress);

            // The address, manufacturer, type and role parts match Append_protocol_DCP exactly.
            // Only the element name, the busProtocol value and the trailing order, serial,
            // revision and profile elements differ.
            var scanIdentification = AppendScanIdentification(EConfiguredState.configuredAndPhysicallyAvailable, "ScanIdentification_IM");
            AppendScanIdentProperty(scanIdentification, "IdBusProtocol", "busProtocol", "protocol_IM");

            var idAddress = AppendScanIdentElement(scanIdentification, "IdAddress");
            AppendScanIdentAttribute(idAddress, "ipAddress", ipAddress.ToString());
            if (subnet != null)
                AppendScanIdentAttribute(idAddress, "ipSubnetMask", subnet.ToString());
            if (defGateway != null)
                AppendScanIdentAttribute(idAddress, "ipDefaultGateway", defGateway.ToString());
            AppendScanIdentAttribute(idAddress, "macAddress", pnioMacAdress);
            AppendScanIdentAttribute(idAddress, "nameOfStation", nameOfStation);
    
            var idManu = AppendScanIdentElement(scanIdentification, "IdManufacturer");
            idManu.SetAttribute("manufacturerId", "x-schema:FDTDataTypesSchema.xml", manufacturerId.ToString(CultureInfo.InvariantCulture));

            var idTypeId = AppendScanIdentElement(scanIdentification, "IdTypeID");
            idTypeId.SetAttribute("deviceTypeId", "x-schema:FDTDataTypesSchema.xml", deviceTypeId.ToString(CultureInfo.InvariantCulture));

            AppendScanIdentProperty(scanIdentification, "IdDeviceRole", "deviceRole", "ProfinetIO_Device");
            

            AppendScanIdentProperty(scanIdentification, "IdOrder", "orderId", orderId);
            AppendScanIdentProperty(scanIdentification, "IdSerialNumber", "serialNumber", serialNumber);
            AppendScanIdentProperty(scanIdentification, "IdSoftwareRevision", "softwareRevision", softwareRevision);
            AppendScanIdentProperty(scanIdentification, "IdHardwareRevision", "hardwareRevision", hardwareRevision);
            AppendScanIdentProperty(scanIdentification, "ProfileID", "profileID", profileId.ToString(CultureInfo.InvariantCulture));
            AppendScanIdentProperty(scanIdentification, "ProfileSpecificType", "profileSpecificType", profileSpecificType.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Joins the bytes as two uppercase hex digits each, separated by hyphens. For example,
        /// {0x00, 0x1B, 0xAB} gives "00-1B-AB". An empty array gives an empty string.
        /// </summary>
        private static string FormatPnioMac(byte[] macAddress)
        {
            var pnioMacAdress = String.Empty;
            foreach (var b in macAddress)
            {
                // The string is empty only before the first byte, so no hyphen is added ahead of
                // the first pair.
                if(!String.IsNullOrEmpty(pnioMacAdress))
                    pnioMacAdress += "-";
                pnioMacAdress += b.ToString("X02");
            }
            return pnioMacAdress;
        }
    }
}
