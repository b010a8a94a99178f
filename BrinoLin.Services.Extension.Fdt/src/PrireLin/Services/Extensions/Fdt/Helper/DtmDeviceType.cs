/*
 * Writes and reads FDT device-type descriptions as XML elements in the FDTDataTypesSchema
 * namespace under the "fdt" prefix. AppendBasicDeviceType creates a DtmDeviceType element with its
 * VersionInformation and SupportedLanguages children and returns it. The other Append methods take
 * that element, or a container they returned, and add bus categories, icons and data-set formats
 * to it. Several of these pieces are written only when the FdtVersion is Fdt121. ParseFromXml goes
 * the other way, turning one DtmDeviceType element of an FdtXmlDocument into a DtmType that also
 * carries the element's formatted XML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.Extensions.Fdt.Helper {
    public static class DtmDeviceType {
        #region ACCESS
        /// <summary>
        /// Appends a new DtmDeviceType child to dtmDeviceTypesNode and returns it for further
        /// Append calls. Optional string attributes are written only when non-empty, and Length is
        /// read on each of them, so none may be null. deviceTypeInformationPath, dtmDevTypeId and
        /// dtmDevTypeIDVersion are written only for Fdt121, and a Guid.Empty id is left out even
        /// then.
        /// </summary>
        public static XmlElement AppendBasicDeviceType(XmlElement dtmDeviceTypesNode, FdtVersion fdtVersion, string nodeId, string subDeviceType, Guid dtmDevTypeId, string dtmDevTypeIDVersion, string manufacturerId, string deviceTypeId, string classificationId, string deviceTypeInformation, string deviceTypeInformationPath, string deviceName, string deviceVendor, string deviceVersion, DateTime deviceDate, int[] supportedLanguageLCIDs) {
            var node = dtmDeviceTypesNode.OwnerDocument.CreateElement("fdt", "DtmDeviceType", "x-schema:FDTDataTypesSchema.xml");
            dtmDeviceTypesNode.AppendChild(node);
            if (manufacturerId.Length != 0) node.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_manufacturerId, manufacturerId);
            if (deviceTypeId.Length != 0) node.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_deviceTypeId, deviceTypeId);
            if (deviceTypeInformation.Length != 0) node.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_deviceTypeInformation, deviceTypeInformation);
            if (nodeId.Length != 0) node.SetAttribute("nodeId", nodeId);
            if (subDeviceType.Length != 0) node.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_subDeviceType, subDeviceType);
            if (classificationId.Length != 0) node.SetAttribute("classificationId", classificationId);
            if (fdtVersion == FdtVersion.Fdt121) {
                if (deviceTypeInformationPath.Length != 0) node.SetAttribute("deviceTypeInformationPath", deviceTypeInformationPath);
                // Guid.ToString() gives the 36-character hyphenated form, which is then
                // uppercased.
                if (dtmDevTypeId != Guid.Empty) node.SetAttribute("dtmDevTypeID", dtmDevTypeId.ToString().ToUpper());
                if (dtmDevTypeIDVersion.Length != 0) node.SetAttribute("dtmDevTypeIDVersion", dtmDevTypeIDVersion);
            }
            var versionInfo = dtmDeviceTypesNode.OwnerDocument.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            node.AppendChild(versionInfo);
            // Unlike the device-type attributes, the VersionInformation attributes are always
            // written, even when empty.
            versionInfo.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_name, deviceName);
            versionInfo.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_vendor, deviceVendor);
            versionInfo.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_version, deviceVersion);
            // ParseFromXml accepts this same yyyy-MM-dd pattern when reading the date back.
            versionInfo.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_date, deviceDate.ToString("yyyy-MM-dd"));
            var supportedLcids = dtmDeviceTypesNode.OwnerDocument.CreateElement("fdt", "SupportedLanguages", "x-schema:FDTDataTypesSchema.xml");
            node.AppendChild(supportedLcids);
            // Each entry gets one LanguageId child, and an empty array leaves SupportedLanguages
            // empty; invariant formatting turns 1033 into "1033".
            foreach (int lcid in supportedLanguageLCIDs) {
                var lcidNode = dtmDeviceTypesNode.OwnerDocument.CreateElement("fdt", "LanguageId", "x-schema:FDTDataTypesSchema.xml");
                supportedLcids.AppendChild(lcidNode);
                lcidNode.SetAttribute("languageId", lcid.ToString(CultureInfo.InvariantCulture));
            }
            return node;
        }
        /// <summary>
        /// Creates the BusCategories container that AppendBusCategory fills and that ParseFromXml
        /// reads via fdt:BusCategories/fdt:BusCategory.
        /// </summary>
        public static XmlElement AppendBusCategories(XmlElement parentNode) {
            var busCategories = parentNode.OwnerDocument.CreateElement("fdt", "BusCategories", "x-schema:FDTDataTypesSchema.xml");
            parentNode.AppendChild(busCategories);
            return busCategories;
        }
        public static void AppendBusCategory(XmlElement busCategoriesNode, string categoryUuid, string name, string[] communicationTypes) {
            var busCategoryNode = busCategoriesNode.OwnerDocument.CreateElement("fdt", "BusCategory", "x-schema:FDTDataTypesSchema.xml");
            busCategoriesNode.AppendChild(busCategoryNode);
            // The UUID is stored uppercased; ParseFromXml later passes it to new Guid, which
            // accepts either case.
            busCategoryNode.SetAttribute("busCategory", categoryUuid.ToUpper());
            busCategoryNode.SetAttribute("busCategoryName", name);
            // Each communication type gets its own entry, but ParseFromXml reads only the first
            // entry of a category.
            foreach (var communicationType in communicationTypes) {
                var communicationTypeNode = busCategoriesNode.OwnerDocument.CreateElement("fdt", "CommunicationTypeEntry", "x-schema:FDTDataTypesSchema.xml");
                busCategoryNode.AppendChild(communicationTypeNode);
                communicationTypeNode.SetAttribute("communicationType", communicationType);
            }
        }
        /// <summary>
        /// A null deviceGraphicState appends a plain icon, while a non-null state is written and
        /// the icon appended only for Fdt121. The path attribute is set last, on the element
        /// created here.
        /// </summary>
        public static void AppendDeviceIcon(XmlElement deviceTypeNode, FdtVersion fdtVersion, string deviceGraphicState, string path) {
            var deviceIconNode = deviceTypeNode.OwnerDocument.CreateElement("fdt", "DeviceIcon", "x-schema:FDTDataTypesSchema.xml");
            if (deviceGraphicState == null)
                deviceTypeNode.AppendChild(deviceIconNode);
            else if (fdtVersion == FdtVersion.Fdt121) {
                deviceIconNode.SetAttribute("deviceGraphicState", deviceGraphicState);
                deviceTypeNode.AppendChild(deviceIconNode);
            }
            deviceIconNode.SetAttribute("path", path);
        }
        /// <summary>
        /// The DataSetFormats element is attached to deviceTypeNode only for Fdt121, so under other
        /// versions the returned element and anything AppendDataSetId adds to it stay outside the
        /// document.
        /// </summary>
        public static XmlElement AppendDataSetFormats(XmlElement deviceTypeNode, FdtVersion fdtVersion) {
            var dataSetFormatsNode = deviceTypeNode.OwnerDocument.CreateElement("fdt", "DataSetFormats", "x-schema:FDTDataTypesSchema.xml");
            if (fdtVersion == FdtVersion.Fdt121)
                deviceTypeNode.AppendChild(dataSetFormatsNode);
            return dataSetFormatsNode;
        }
        /// <summary>
        /// current selects a Current child and otherwise a Supported child; the data set UUID is
        /// stored uppercased in dataSetID.
        /// </summary>
        public static void AppendDataSetId(XmlElement dataSetFormatsNode, bool current, string uuid) {
            XmlNode dataSetIdNode;
            if (current)
                dataSetIdNode = dataSetFormatsNode.OwnerDocument.CreateElement("fdt", "Current", "x-schema:FDTDataTypesSchema.xml");
            else
                dataSetIdNode = dataSetFormatsNode.OwnerDocument.CreateElement("fdt", "Supported", "x-schema:FDTDataTypesSchema.xml");
            dataSetFormatsNode.AppendChild(dataSetIdNode);
            ((XmlElement)dataSetIdNode).SetAttribute("dataSetID", uuid.ToUpper());
        }
        /// <summary>
        /// Requires a non-null element owned by an FdtXmlDocument, whose NamespaceManager resolves
        /// the fdt prefix in the XPath queries below.
        /// </summary>
        public static DtmType ParseFromXml(XmlElement deviceTypeNode) {
            DbC.RequireParameterNotNull(typeof(DtmDeviceType), deviceTypeNode);
            var doc = deviceTypeNode.OwnerDocument as FdtXmlDocument;
            DbC.Require(typeof(DtmDeviceType), doc != null, "ParseFromXml: Owning document of deviceTypeNode has to be of type 'FdtXmlDocument'!");
            // An id stays null when its attribute is missing (GetAttribute returns an empty
            // string) or is not a plain decimal uint: "42" gives 42, while "-1" or "0x2A" give
            // null.
            uint? manufacturerId = null;
            uint? deviceTypeId = null;
            uint uintValue;
            if (uint.TryParse(deviceTypeNode.GetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_manufacturerId), out uintValue))
                manufacturerId = uintValue;
            if (uint.TryParse(deviceTypeNode.GetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_deviceTypeId), out uintValue))
                deviceTypeId = uintValue;
            // GetAttributeNode tells a missing subDeviceType (null) apart from an empty one (empty
            // string).
            var subDeviceType = deviceTypeNode.GetAttributeNode(DtmParameters.XmlAttributes.FDT_DtmDeviceType_subDeviceType);
            string subDeviceTypeString = subDeviceType == null ? null : subDeviceType.Value;
            var versionInformationNode = deviceTypeNode.SelectSingleNode("fdt:VersionInformation", doc.NamespaceManager) as XmlElement;
            string deviceName = versionInformationNode.GetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_name);
            string deviceVendor = versionInformationNode.GetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_vendor);
            string deviceVersion = versionInformationNode.GetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_version);
            string deviceDescriptor = versionInformationNode.GetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_descriptor);
            string deviceDateString = versionInformationNode.GetAttribute(DtmParameters.XmlAttributes.FDT_DtmDeviceType_VersionInformation_date);
            DateTime deviceDate;
            // An empty or malformed date falls back to DateTime.MinValue instead of failing.
            if (deviceDateString.Length == 0 || !DateTime.TryParseExact(deviceDateString, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out deviceDate))
                deviceDate = DateTime.MinValue;
            var busCategoryNodes = deviceTypeNode.SelectNodes("fdt:BusCategories/fdt:BusCategory", doc.NamespaceManager);
            var busCategories = new List<BusCategory>();
            foreach (XmlElement busCategoryNode in busCategoryNodes) {
                BusCategory.CommunicationType? communicationType = null;
                // Only the first CommunicationTypeEntry is read, and its value is compared
                // case-insensitively, so "Supported" or "REQUIRED" match while any other value
                // leaves the type null.
                var communicationTypeNode =
                    busCategoryNode.SelectSingleNode("fdt:CommunicationTypeEntry/@communicationType",
                                                     doc.NamespaceManager);
                if (communicationTypeNode != null) {
                    if (communicationTypeNode.Value.ToLowerInvariant() == "supported")
                        communicationType = BusCategory.CommunicationType.Supported;
                    else if (communicationTypeNode.Value.ToLowerInvariant() == "required")
                        communicationType = BusCategory.CommunicationType.Required;
                }
                // new Guid throws a FormatException if busCategory is missing or not a valid GUID
                // string.
                busCategories.Add(new BusCategory(busCategoryNode.GetAttribute("busCategoryName"), new Guid(busCategoryNode.GetAttribute("busCategory")),
                                                  communicationType));
            }

            // The whole device-type element becomes the only content of the base document's root,
            // replacing whatever that root held. The formatted result is kept as the DtmType's
            // dtmInfo string.
            var dtmInfoDoc = DtmInit.CreateBaseDocument();
            dtmInfoDoc.DocumentElement.InnerXml = deviceTypeNode.OuterXml;
            string dtmInfo = XmlDocumentFormatter.Format(dtmInfoDoc);
            return new DtmType(dtmInfo, deviceName, deviceVendor, deviceVersion, deviceDescriptor, deviceDate, manufacturerId, deviceTypeId, subDeviceTypeString, busCategories.ToArray());
        }
        #endregion
    }
}
