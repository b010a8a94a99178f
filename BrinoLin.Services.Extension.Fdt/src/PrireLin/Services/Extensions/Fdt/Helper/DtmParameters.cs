/*
 * Builds and queries FDT parameter documents: an FDT root in the DTMParameterSchema namespace with
 * the "fdt" prefix declared for the FDTDataTypesSchema namespace. Append methods add a DtmDevice
 * with read/write access attributes, its BusInformation, an InternalTopology of modules, channel
 * references and groups of exported variables. Most of them return the element the next call
 * builds on. Lookup methods run XPath expressions with "default:" and "fdt:" prefixes against an
 * FdtXmlDocument. ReadDeviceParamsFromFdtXml locates the DtmDeviceType element and hands it to
 * DtmDeviceType.ParseFromXml, and the nested classes hold the names and paths shared by both
 * sides.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace PrireLin.Services.Extensions.Fdt.Helper {
    public static class DtmParameters {
        #region INTERNAL CLASSES
        /// <summary>
        /// Attribute names used both when writing and when reading, so the writers here and in
        /// DtmDeviceType stay in step with ParseFromXml.
        /// </summary>
        public static class XmlAttributes {
            public static string FDT_DtmDeviceType_manufacturerId = "manufacturerId";
            public static string FDT_DtmDeviceType_deviceTypeId = "deviceTypeId";
            public static string FDT_DtmDeviceType_deviceTypeInformation = "deviceTypeInformation";
            public static string FDT_DtmDeviceType_subDeviceType = "subDeviceType";

            public static string FDT_DtmDeviceType_VersionInformation_name = "name";
            public static string FDT_DtmDeviceType_VersionInformation_vendor = "vendor";
            public static string FDT_DtmDeviceType_VersionInformation_version = "version";
            public static string FDT_DtmDeviceType_VersionInformation_date = "date";
            public static string FDT_DtmDeviceType_VersionInformation_descriptor = "descriptor";

            public static string FDT_DtmDevice_tag = "tag";
            public static string FDT_DtmDevice_BusInformation_MasterSlaveBus_busAddress = "busAddress";
            public static string FDT_DtmDevice_BusInformation_MasterSlaveBus_busMasterConfigurationPart = "busMasterConfigurationPart";
            public static string FDT_DtmDevice_BusInformation_SlaveAddress_slaveAddress = "slaveAddress";
        }

        /// <summary>
        /// Element names carry the "default:" prefix so they can be used in relative XPath lookups
        /// such as those in SetSlaveAddress.
        /// </summary>
        public static class XmlElements {
            public static string DtmDevice = "default:DtmDevice";
            public static string BusInformation = "default:BusInformation";
            public static string SlaveAddress = "default:SlaveAddress";
        }

        /// <summary>
        /// Static initializers run in declaration order, so each path can build on the ones above
        /// it; FDT_DtmDevice_BusInformation_SlaveAddress, for example, becomes
        /// /default:FDT/default:DtmDevice/default:BusInformation/default:SlaveAddress.
        /// </summary>
        public static class XmlXPathes {
            public static string FDT_DtmDevice = "/default:FDT/" + XmlElements.DtmDevice;
            public static string FDT_DtmDevice_ExportedVariables = FDT_DtmDevice + "/default:ExportedVariables";
            public static string FDT_DtmDevice_BusInformation = FDT_DtmDevice + "/" + XmlElements.BusInformation;
            public static string FDT_DtmDevice_BusInformation_MasterSlaveBus = FDT_DtmDevice_BusInformation + "/default:MasterSlaveBus";
            public static string FDT_DtmDevice_BusInformation_SlaveAddress = FDT_DtmDevice_BusInformation + "/" + XmlElements.SlaveAddress;
        }

        public static class ChannelModes {
            public const string Communication = "communication";
            public const string ModuleSlot = "moduleSlot";
            public const string ProcessValue = "processValue";
        }
        #endregion

        #region ACCESS METHODS
        /// <summary>
        /// Creates an empty parameter document; callers add DtmDevice and other content under its
        /// FDT root.
        /// </summary>
        public static XmlDocument CreateBaseDocument() {
            var doc = new XmlDocument();
            // Empty encoding and standalone arguments leave those parts out of the declaration.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
            // With no prefix, the root serializes with DTMParameterSchema as its default
            // namespace, so later unprefixed elements created in that namespace need no
            // declaration of their own.
            var node = doc.CreateElement("FDT", "x-schema:DTMParameterSchema.xml");
            doc.AppendChild(node);
            // Declaring xmlns:fdt on the root lets every fdt-prefixed descendant serialize without
            // its own declaration.
            var fdtNamespaceAttrib = doc.CreateAttribute("xmlns:fdt");
            fdtNamespaceAttrib.Value = "x-schema:FDTDataTypesSchema.xml";
            node.Attributes.Append(fdtNamespaceAttrib);
            return doc;
        }

        /// <summary>
        /// Creates, places and returns an empty fdt:ChannelReferences container; for a DtmDevice or
        /// any other non-Module element it becomes the first child.
        /// </summary>
        private static XmlNode CreateChannelReferencesNode(XmlElement dtmDeviceOrModuleNode) {
            var node = dtmDeviceOrModuleNode.OwnerDocument.CreateElement("fdt", "ChannelReferences", "x-schema:FDTDataTypesSchema.xml");

            if (dtmDeviceOrModuleNode.Name == "Module") {
                // If this element is a 'Module' element in the topology xml file, the channel references have to be appended behind the
                // 'VersionInformation' element of the 'Module' element and not before any other element.
                XmlNode versionInfoNode = null;
                // Matching is by qualified name, so this finds the VersionInformation that
                // AppendTopologyModule adds with the fdt prefix.
                foreach (XmlNode childNode in dtmDeviceOrModuleNode.ChildNodes) {
                    if (childNode.Name == "fdt:VersionInformation") {
                        versionInfoNode = childNode;
                        break;
                    }
                }
                if (versionInfoNode != null)
                    dtmDeviceOrModuleNode.InsertAfter(node, versionInfoNode);
                else
                    dtmDeviceOrModuleNode.PrependChild(node);
            } else {
                dtmDeviceOrModuleNode.PrependChild(node);
            }
            return node;
        }

        /// <summary>
        /// Puts every reference into one new ChannelReferences container as ChannelReference idref
        /// entries. The container is created on the first reference, so an empty sequence adds
        /// nothing. Unlike AppendChannelReference, this method does not search for an existing
        /// container.
        /// </summary>
        public static void AppendChannelReferences(XmlElement dtmDeviceOrModuleNode, IEnumerable<string> references) {
            XmlNode versionNode = null;
            foreach (string reference in references) {
                if (versionNode == null)
                    versionNode = CreateChannelReferencesNode(dtmDeviceOrModuleNode);
                var channelReferenceNode = dtmDeviceOrModuleNode.OwnerDocument.CreateElement("fdt", "ChannelReference",
                                                                                              "x-schema:FDTDataTypesSchema.xml");
                versionNode.AppendChild(channelReferenceNode);
                channelReferenceNode.SetAttribute("idref", reference);
            }
        }

        /// <summary>
        /// Adds one ChannelReference, reusing the first existing fdt:ChannelReferences child or
        /// creating one. categories and modes must be both non-empty or both null/empty. With
        /// categories ["A"] and modes ["communication"], the reference gets ChannelInformation
        /// holding BusCategories/BusCategory busCategory="A" and ChannelModes/ChannelMode
        /// channelMode="communication".
        /// </summary>
        public static void AppendChannelReference(XmlElement dtmDeviceOrModuleNode, string reference, IList<string> categories = null, IList<string> modes = null) {
            XmlNode channelRefsNode = null;
            foreach (XmlNode node in dtmDeviceOrModuleNode.ChildNodes) {
                if (node.Name == "fdt:ChannelReferences") {
                    channelRefsNode = node;
                    break;
                }
            }
            if (channelRefsNode == null)
                channelRefsNode = CreateChannelReferencesNode(dtmDeviceOrModuleNode);

            var channelReferenceNode = dtmDeviceOrModuleNode.OwnerDocument.CreateElement("fdt", "ChannelReference", "x-schema:FDTDataTypesSchema.xml");
            channelRefsNode.AppendChild(channelReferenceNode);
            channelReferenceNode.SetAttribute("idref", reference);

            if (((categories != null && categories.Count > 0) || (modes != null && modes.Count > 0))) {
                // Supplying one list without the other is a contract violation reported through
                // DbC.Fail.
                if (categories == null || categories.Count == 0 || modes == null || modes.Count == 0)
                    BrinoLin.Infrastructure.DesignByContract.DbC.Fail(typeof(DtmParameters), "AppendChannelReference: categories AND modes, both have to be specified or omitted but not one specified and one omitted!");

                var channelInfoNode = dtmDeviceOrModuleNode.OwnerDocument.CreateElement("fdt", "ChannelInformation", "x-schema:FDTDataTypesSchema.xml");
                channelReferenceNode.AppendChild(channelInfoNode);

                var busCategoriesNode = dtmDeviceOrModuleNode.OwnerDocument.CreateElement("fdt", "BusCategories", "x-schema:FDTDataTypesSchema.xml");
                channelInfoNode.AppendChild(busCategoriesNode);
                foreach (var category in categories) {
                    var busCategoryNode = dtmDeviceOrModuleNode.OwnerDocument.CreateElement("fdt", "BusCategory", "x-schema:FDTDataTypesSchema.xml");
                    // Categories are written as given, without the uppercasing AppendBusCategory
                    // applies.
                    busCategoryNode.SetAttribute("busCategory", category);
                    busCategoriesNode.AppendChild(busCategoryNode);
                }

                var channelModesNode = dtmDeviceOrModuleNode.OwnerDocument.CreateElement("fdt", "ChannelModes", "x-schema:FDTDataTypesSchema.xml");
                channelInfoNode.AppendChild(channelModesNode);
                foreach (var mode in modes) {
                    var channelModeNode = dtmDeviceOrModuleNode.OwnerDocument.CreateElement("fdt", "ChannelMode", "x-schema:FDTDataTypesSchema.xml");
                    channelModeNode.SetAttribute("channelMode", mode);
                    channelModesNode.AppendChild(channelModeNode);
                }
            }
        }

        /// <summary>
        /// Appends a DtmDevice under root and marks it with fdt:readAccess and fdt:writeAccess of
        /// "1"; GetDtmDeviceElement finds it again by path.
        /// </summary>
        public static XmlElement AppendDtmDevice(XmlElement root) {
            var device = root.OwnerDocument.CreateElement("DtmDevice", "x-schema:DTMParameterSchema.xml");
            root.AppendChild(device);

            CreateFdtReadWriteAttributes(device);

            return device;
        }

        /// <summary>
        /// Sets tag as an attribute in the FDTDataTypesSchema namespace rather than as an
        /// unqualified attribute; repeated calls overwrite it.
        /// </summary>
        public static void AppendTag(XmlElement dtmDeviceNode, string tag) {
            dtmDeviceNode.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", tag);
        }

        /// <summary>
        /// Returns null when the document has no DtmDevice under its FDT root.
        /// </summary>
        public static XmlElement GetDtmDeviceElement(FdtXmlDocument doc) {
            return doc.SelectSingleNode(XmlXPathes.FDT_DtmDevice) as XmlElement;
        }

        public static XmlElement AppendBusInformation(XmlElement dtmDeviceNode) {
            var busInformation = dtmDeviceNode.OwnerDocument.CreateElement("BusInformation", "x-schema:DTMParameterSchema.xml");
            dtmDeviceNode.AppendChild(busInformation);
            return busInformation;
        }

        /// <summary>
        /// Writes the bus address in invariant decimal, so 5 becomes "5", and passes the master
        /// configuration bytes through Conversions.Bytes2Hex. The read/write access attributes are
        /// added last.
        /// </summary>
        public static void AppendMasterSlaveBus(XmlElement busInfoNode, byte address, byte[] bmConfig) {
            var masterSlaveBus = busInfoNode.OwnerDocument.CreateElement("MasterSlaveBus", "x-schema:DTMParameterSchema.xml");
            busInfoNode.AppendChild(masterSlaveBus);
            masterSlaveBus.SetAttribute(XmlAttributes.FDT_DtmDevice_BusInformation_MasterSlaveBus_busAddress, address.ToString(System.Globalization.CultureInfo.InvariantCulture));
            masterSlaveBus.SetAttribute(XmlAttributes.FDT_DtmDevice_BusInformation_MasterSlaveBus_busMasterConfigurationPart, Conversions.Bytes2Hex(bmConfig));
            CreateFdtReadWriteAttributes(masterSlaveBus);
        }

        /// <summary>
        /// formatString is a composite format applied to address, so "{0:X2}" turns 10 into "0A";
        /// without it the address is written in decimal.
        /// </summary>
        public static void AppendSlaveAddress(XmlElement busInfoNode, uint address, string formatString = null) {
            var slaveAddress = busInfoNode.OwnerDocument.CreateElement("SlaveAddress", "x-schema:DTMParameterSchema.xml");
            busInfoNode.AppendChild(slaveAddress);
            slaveAddress.SetAttribute(XmlAttributes.FDT_DtmDevice_BusInformation_SlaveAddress_slaveAddress, (formatString == null) ? address.ToString() : String.Format(formatString, address));
            CreateFdtReadWriteAttributes(slaveAddress);
        }

        /// <summary>
        /// Finds or creates BusInformation and then SlaveAddress. The owner document must be an
        /// FdtXmlDocument, whose NamespaceManager resolves the default: prefix in these relative
        /// lookups.
        /// </summary>
        public static void SetSlaveAddress(XmlElement dtmDeviceNode, uint address, string formatString = null) {
            var busInfoNode = dtmDeviceNode.SelectSingleNode(XmlElements.BusInformation, (dtmDeviceNode.OwnerDocument as FdtXmlDocument).NamespaceManager) as XmlElement;
            if (busInfoNode == null) {
                busInfoNode = AppendBusInformation(dtmDeviceNode);
            }
            var slaveAddress = busInfoNode.SelectSingleNode(XmlElements.SlaveAddress, (dtmDeviceNode.OwnerDocument as FdtXmlDocument).NamespaceManager) as XmlElement;
            // A new SlaveAddress gets the read/write access attributes through AppendSlaveAddress;
            // an existing one only has its address value replaced.
            if (slaveAddress == null) {
                AppendSlaveAddress(busInfoNode, address, formatString);
            } else {
                slaveAddress.SetAttribute(XmlAttributes.FDT_DtmDevice_BusInformation_SlaveAddress_slaveAddress, (formatString == null) ? address.ToString() : String.Format(formatString, address));
            }
        }

        public static XmlElement GetMasterSlaveBusElement(FdtXmlDocument doc) {
            return doc.SelectSingleNode(XmlXPathes.FDT_DtmDevice_BusInformation_MasterSlaveBus) as XmlElement;
        }

        /// <summary>
        /// These paths match the ones in XmlXPathes, and each lookup returns null when the element
        /// is absent.
        /// </summary>
        public static XmlElement GetSlaveAddressElement(FdtXmlDocument doc) {
            return doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:BusInformation/default:SlaveAddress") as XmlElement;
        }

        public static XmlElement GetUserDefinedBusElement(FdtXmlDocument doc) {
            return doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:BusInformation/default:UserDefinedBus") as XmlElement;
        }

        public static XmlElement AppendUserDefinedBus(XmlElement busInfoNode) {
            var userDefinedBus = busInfoNode.OwnerDocument.CreateElement("UserDefinedBus", "x-schema:DTMParameterSchema.xml");
            busInfoNode.AppendChild(userDefinedBus);
            return userDefinedBus;
        }

        /// <summary>
        /// Places InternalTopology before an existing ExportedVariables child so that topology
        /// precedes the exported variables; otherwise it goes last. Matching by Name finds the
        /// unprefixed ExportedVariables element that AppendExportedVariables creates.
        /// </summary>
        public static XmlElement AppendInternalTopology(XmlElement dtmDeviceNode) {
            var topologyNode = dtmDeviceNode.OwnerDocument.CreateElement("InternalTopology", "x-schema:DTMParameterSchema.xml");
            XmlNode exportedVariablesNode = null;
            foreach (XmlNode node in dtmDeviceNode.ChildNodes) {
                if (node.Name == "ExportedVariables") {
                    exportedVariablesNode = node;
                    break;
                }
            }
            if (exportedVariablesNode != null)
                dtmDeviceNode.InsertBefore(topologyNode, exportedVariablesNode);
            else
                dtmDeviceNode.AppendChild(topologyNode);
            return topologyNode;
        }

        /// <summary>
        /// Each call wraps the new Module in its own InternalChannel. name is required, and every
        /// other argument adds its attribute only when supplied: moduleId 3 with slot 2 gives
        /// moduleId="3" slot="2", and configurationData is hex-encoded through
        /// Conversions.Bytes2Hex.
        /// </summary>
        public static XmlElement AppendTopologyModule(XmlElement internalTopologyNode, uint moduleId, string name, string vendor = null, string version = null, string date = null, string descriptor = null, uint? slot = null, uint? moduleTypeId = null, byte[] configurationData = null) {
            if (name == null)
                BrinoLin.Infrastructure.DesignByContract.DbC.Fail(typeof(DtmParameters), "'name' parameter must not be null!");
            var channel = internalTopologyNode.OwnerDocument.CreateElement("InternalChannel", "x-schema:DTMParameterSchema.xml");
            internalTopologyNode.AppendChild(channel);
            var module = internalTopologyNode.OwnerDocument.CreateElement("Module", "x-schema:DTMParameterSchema.xml");
            module.SetAttribute("moduleId", moduleId.ToString());
            if (slot.HasValue)
                module.SetAttribute("slot", slot.Value.ToString());
            if (moduleTypeId.HasValue)
                module.SetAttribute("moduleTypeId", moduleTypeId.Value.ToString());
            if (configurationData != null)
                module.SetAttribute("configurationData", Conversions.Bytes2Hex(configurationData));
            channel.AppendChild(module);
            var versionInfo = internalTopologyNode.OwnerDocument.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            versionInfo.SetAttribute(XmlAttributes.FDT_DtmDeviceType_VersionInformation_name, name);
            if (vendor != null)
                versionInfo.SetAttribute(XmlAttributes.FDT_DtmDeviceType_VersionInformation_vendor, vendor);
            if (version != null)
                versionInfo.SetAttribute(XmlAttributes.FDT_DtmDeviceType_VersionInformation_version, version);
            if (date != null)
                versionInfo.SetAttribute(XmlAttributes.FDT_DtmDeviceType_VersionInformation_date, date);
            if (descriptor != null)
                versionInfo.SetAttribute(XmlAttributes.FDT_DtmDeviceType_VersionInformation_descriptor, descriptor);
            // This VersionInformation is the anchor after which CreateChannelReferencesNode later
            // inserts the module's channel references.
            module.AppendChild(versionInfo);
            return module;
        }

        /// <summary>
        /// Creates the ExportedVariables container that AppendDtmVariables groups go into and that
        /// GetExportedValueElement searches.
        /// </summary>
        public static XmlElement AppendExportedVariables(XmlElement dtmDeviceNode) {
            var exportedVariables = dtmDeviceNode.OwnerDocument.CreateElement("ExportedVariables", "x-schema:DTMParameterSchema.xml");
            dtmDeviceNode.AppendChild(exportedVariables);
            return exportedVariables;
        }

        /// <summary>
        /// Adds a named DtmVariables group. Groups can be nested, and their names from outer to
        /// inner form the variablesPath that the lookup methods take.
        /// </summary>
        public static XmlElement AppendDtmVariables(XmlElement exportedVariablesNode, string name) {
            var exportedVariablesGroup = exportedVariablesNode.OwnerDocument.CreateElement("fdt", "DtmVariables", "x-schema:FDTDataTypesSchema.xml");
            exportedVariablesNode.AppendChild(exportedVariablesGroup);
            exportedVariablesGroup.SetAttribute("name", name);
            return exportedVariablesGroup;
        }

        /// <summary>
        /// Round-trips the value through UTF-8 into ASCII. ASCII encoding replaces characters it
        /// cannot represent with "?", so "Grüße" is stored as "Gr??e".
        /// </summary>
        public static void AppendAsciiDtmVariable(XmlElement dtmVariablesNode, string name, string value, bool allowWrite) {
            byte[] utf8Value = Encoding.UTF8.GetBytes(value);
            byte[] asciiValue = Encoding.Convert(Encoding.UTF8, Encoding.ASCII, utf8Value);
            string asciiString = Encoding.ASCII.GetString(asciiValue);
            AppendDtmVariable(dtmVariablesNode, name, asciiString, "ascii", "StringData", "string", allowWrite);
        }

        /// <summary>
        /// Builds DtmVariable/Value/Variant/data element; for ASCII this ends in an fdt:StringData
        /// whose string attribute holds the text. readAccess is always "1", while writeAccess
        /// follows allowWrite.
        /// </summary>
        private static void AppendDtmVariable(XmlElement dtmVariablesNode, string name, string value, string dataType, string dataElementName, string dataElementAttrName, bool allowWrite) {
            var exportedVariableNode = dtmVariablesNode.OwnerDocument.CreateElement("fdt", "DtmVariable", "x-schema:FDTDataTypesSchema.xml");
            dtmVariablesNode.AppendChild(exportedVariableNode);
            exportedVariableNode.SetAttribute("name", name);
            var valueNode = exportedVariableNode.OwnerDocument.CreateElement("fdt", "Value", "x-schema:FDTDataTypesSchema.xml");
            exportedVariableNode.AppendChild(valueNode);
            valueNode.SetAttribute("readAccess", "1");
            valueNode.SetAttribute("writeAccess", ((allowWrite) ? "1" : "0"));
            var variantNode = valueNode.OwnerDocument.CreateElement("fdt", "Variant", "x-schema:FDTDataTypesSchema.xml");
            valueNode.AppendChild(variantNode);
            variantNode.SetAttribute("dataType", dataType);
            var dataNode = variantNode.OwnerDocument.CreateElement("fdt", dataElementName, "x-schema:FDTDataTypesSchema.xml");
            variantNode.AppendChild(dataNode);
            dataNode.SetAttribute(dataElementAttrName, value);
        }

        /// <summary>
        /// These return null when the document has no DtmDeviceType, or no VersionInformation under
        /// it, directly below the FDT root.
        /// </summary>
        public static XmlElement GetDtmDeviceTypeElement(FdtXmlDocument doc) {
            return doc.SelectSingleNode("/default:FDT/fdt:DtmDeviceType") as XmlElement;
        }

        public static XmlElement GetVersionInformationElement(FdtXmlDocument doc) {
            return doc.SelectSingleNode("/default:FDT/fdt:DtmDeviceType/fdt:VersionInformation") as XmlElement;
        }

        /// <summary>
        /// Wraps a single group name as a one-element path.
        /// </summary>
        public static string GetAsciiExportedValue(FdtXmlDocument doc, string variablesPath, string variableName) {
            return GetAsciiExportedValue(doc, new[] { variablesPath }, variableName);
        }

        /// <summary>
        /// Returns the string attribute of the StringData element, or an empty string when the
        /// variable is missing, so a missing value and an empty value look alike.
        /// </summary>
        public static string GetAsciiExportedValue(FdtXmlDocument doc, string[] variablesPath, string variableName) {
            var element = GetAsciiExportedValueElement(doc, variablesPath, variableName);
            if (element != null)
                return element.GetAttribute("string");
            return String.Empty;
        }

        public static XmlElement GetAsciiExportedValueElement(FdtXmlDocument doc, string[] variablesPath, string variableName) {
            string dataType;
            XmlElement element;
            element = GetExportedValueElement(doc, variablesPath, variableName, "StringData", out dataType);
            if (element != null) {
                // The variant's dataType must be ascii or packedAscii; any other type is a
                // contract violation reported through DbC.Assert.
                BrinoLin.Infrastructure.DesignByContract.DbC.Assert(typeof(DtmParameters), ((dataType == "ascii") || (dataType == "packedAscii")), "Datatype of exported variable " + variableName + " is not ascii/packedAscii");
                return element;
            }
            return null;
        }

        /// <summary>
        /// Returns the first matching data element together with its Variant's dataType, or null
        /// with an empty dataType.
        /// </summary>
        public static XmlElement GetExportedValueElement(FdtXmlDocument doc, string[] variablesPath, string variableName, string dataElementName, out string dataType) {
            string path = String.Empty;
            // Each group name adds one step, so ["A","B"] with variable "V" and "StringData"
            // searches
            // /default:FDT/default:DtmDevice/default:ExportedVariables/fdt:DtmVariables[@name="A"]/fdt:DtmVariables[@name="B"]/fdt:DtmVariable[@name="V"]/fdt:Value/fdt:Variant/fdt:StringData.
            // An empty array looks directly under ExportedVariables.
            foreach (string tmp in variablesPath)
                path += "fdt:DtmVariables[@name=\"" + tmp + "\"]/";
            var cdv = doc.SelectSingleNode(XmlXPathes.FDT_DtmDevice_ExportedVariables + "/" + path + "fdt:DtmVariable[@name=\"" + variableName + "\"]/fdt:Value/fdt:Variant/fdt:" + dataElementName) as XmlElement;
            if (cdv != null) {
                // The data element's parent is the Variant that carries dataType.
                dataType = ((XmlElement)cdv.ParentNode).GetAttribute("dataType");
                return cdv;
            }
            dataType = String.Empty;
            return null;
        }

        /// <summary>
        /// Adds fdt:readAccess and fdt:writeAccess, both "1", to device and bus elements.
        /// </summary>
        private static void CreateFdtReadWriteAttributes(XmlElement parent) {
            var fdtReadAttrib = parent.OwnerDocument.CreateAttribute("fdt", "readAccess", "x-schema:FDTDataTypesSchema.xml");
            fdtReadAttrib.Value = "1";
            parent.Attributes.Append(fdtReadAttrib);
            var fdtWriteAttrib = parent.OwnerDocument.CreateAttribute("fdt", "writeAccess", "x-schema:FDTDataTypesSchema.xml");
            fdtWriteAttrib.Value = "1";
            parent.Attributes.Append(fdtWriteAttrib);
        }

        /// <summary>
        /// Parses the string against the init schema first and, if that document is not Valid,
        /// against the parameter schema; returns null when neither is Valid.
        /// </summary>
        public static BrinoLin.Services.Extension.Fdt.Topology.DtmType ReadDeviceParamsFromFdtXml(string fdtXmlDocumentString) {
            var fdtXmlDocument = new FdtXmlDocument(fdtXmlDocumentString, "x-schema:DTMInitSchema.xml");
            if (!fdtXmlDocument.Valid)
                fdtXmlDocument = new FdtXmlDocument(fdtXmlDocumentString, "x-schema:DTMParameterSchema.xml");
            if (fdtXmlDocument.Valid)
                return ReadDeviceParamsFromFdtXml(fdtXmlDocument);
            return null;
        }

        /// <summary>
        /// Returns null when the document has no DtmDeviceType element below its FDT root.
        /// </summary>
        public static BrinoLin.Services.Extension.Fdt.Topology.DtmType ReadDeviceParamsFromFdtXml(FdtXmlDocument fdtXmlDocument) {
            var deviceTypeNode = DtmParameters.GetDtmDeviceTypeElement(fdtXmlDocument);

            if (deviceTypeNode != null)
                return DtmDeviceType.ParseFromXml(deviceTypeNode);
            return null;
        }
        #endregion
    }
}
