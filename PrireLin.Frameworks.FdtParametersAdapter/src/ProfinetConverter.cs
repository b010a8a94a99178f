/*
 * Translates between the module dataset and the Profinet part of an FDT parameter XML document.
 * GetParameters writes a pnio DeviceList with Network and Device elements into the UserDefinedBus
 * section, then adds exported variables and returns the Tag value. SetParameters reads the Network
 * attributes back into the dataset and only then stores the new tag. Every value is found by name
 * in the dataset tree, so a missing data object or a value of an unexpected type makes these
 * methods throw. Subclasses can override the exported-variable and bus steps.
 */
using System;
using System.Xml;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
    public class ProfinetConverter : IParametersAdapter
    {
        /// <summary>
        /// Tree node of the module's data objects; every read and write in this class looks up
        /// entries by name under it.
        /// </summary>
        private readonly IBasicDataObjectTreeNode dataset;

        public ProfinetConverter(IModuleDataset dataset)
        {
            // The dataset must be a TransactionalDataObjectContainerDatasetBase; otherwise the
            // as-cast gives null and the constructor throws NullReferenceException.
            this.dataset = (dataset as BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules.TransactionalDataObjectContainerDatasetBase).DataObjectContainer.Treenode;
        }

        #region Converter

        /// <summary>
        /// The bus information and user-defined bus elements are created first, because
        /// GetUserDefinedBus appends its content under them.
        /// </summary>
        public virtual void GetParameters(XmlDocument doc, XmlElement dtmDeviceNode, out string tag)
        {
            XmlElement busInformationNode = DtmParameters.AppendBusInformation(dtmDeviceNode);
            XmlElement userDefinedBusNode = DtmParameters.AppendUserDefinedBus(busInformationNode);
            GetUserDefinedBus(doc, userDefinedBusNode);
            AppendExportedVariables(dtmDeviceNode);
            tag = dataset.FindDataObject("Tag").VariantValue.ToString();
        }

        /// <summary>
        /// Failures are returned as an exception object rather than thrown, and
        /// CoDIAException.Success is returned when the bus data was applied.
        /// </summary>
        public virtual CoDIAException SetParameters(FdtXmlDocument doc, string tag)
        {
            var exportedvariablesNode = doc.SelectSingleNode("/default:FDT/default:DtmDevice/default:ExportedVariables") as XmlElement;
            // Exported variables are handed to SetExportedVariables only when the document
            // contains that element; the base version just logs a warning.
            if (exportedvariablesNode != null)
                SetExportedVariables(doc);
            if (this.SetUserDefinedBus(doc, DtmParameters.GetUserDefinedBusElement(doc)))
            {
               // The tag is stored only after the bus data has been accepted, so a rejected
               // document leaves the Tag unchanged.
               dataset.FindDataObject("Tag").VariantValue = new BrinoLin.BasicDataTypes.StringValue(tag);
               return CoDIAException.Success;
            }
            else
             return new CannotSetParametersException("UserDefinedBus element is incorrect: " + doc.FormattedOuterXml);
        }

        protected virtual void SetExportedVariables(FdtXmlDocument doc)
        {
            BrinoLin.Infrastructure.Logging.Log.Warn(this, "Set parameters document contains exported variables - ignored.", null);
        }

        /// <summary>
        /// Hook for subclasses; the base converter adds no exported variables to the document.
        /// </summary>
        protected virtual void AppendExportedVariables(XmlElement dtmDeviceNode)
        {
            //no exported variables
        }

        protected virtual void GetUserDefinedBus(XmlDocument doc, XmlElement userDefinedBus)
        {
            // The pnio prefix is declared on the document root so every pnio element created below
            // serializes with that prefix.
            XmlAttribute namespaceAttribute = doc.CreateAttribute("xmlns:pnio");
            namespaceAttribute.Value = "x-schema:FDTProfinetIOParameterSchema.xml";
            doc.DocumentElement.Attributes.Append(namespaceAttribute);

            XmlElement deviceListNode = doc.CreateElement("pnio", "DeviceList", "x-schema:FDTProfinetIOParameterSchema.xml");
            userDefinedBus.AppendChild(deviceListNode);

            //Profinet Network

            XmlElement networkNode = doc.CreateElement("pnio", "Network", "x-schema:FDTProfinetIOParameterSchema.xml");
            deviceListNode.AppendChild(networkNode);

            networkNode.SetAttribute("nameOfStation", dataset.FindDataObject("NameOfStation").VariantValue.ToString());
            // The as-cast requires a BooleanValue, and true is written as "1" and false as "0".
            networkNode.SetAttribute("dynIpAddress", (((dataset.FindDataObject("DynIpAddress")).VariantValue as BrinoLin.BasicDataTypes.BooleanValue).Value ? "1" : "0"));
            networkNode.SetAttribute("ipAddress", dataset.FindDataObject("IpAddress").VariantValue.ToString());
            networkNode.SetAttribute("ipSubnetMask", dataset.FindDataObject("SubnetMask").VariantValue.ToString());
            networkNode.SetAttribute("ipDefaultGateway", dataset.FindDataObject("Gateway").VariantValue.ToString());
            networkNode.SetAttribute("extAddrSupported", (((dataset.FindDataObject("ExtAddrSupported")).VariantValue as BrinoLin.BasicDataTypes.BooleanValue).Value ? "1" : "0"));
            networkNode.SetAttribute("macAddress", dataset.FindDataObject("MacAddress").VariantValue.ToString());

            //Profinet Device

            XmlElement deviceNode = doc.CreateElement("pnio", "Device", "x-schema:FDTProfinetIOParameterSchema.xml");
            deviceListNode.AppendChild(deviceNode);

            XmlElement identificationNode = doc.CreateElement("pnio", "Identification", "x-schema:FDTProfinetIOParameterSchema.xml");
            deviceNode.AppendChild(identificationNode);

            identificationNode.SetAttribute("localIndex", dataset.FindDataObject("LocalIndex").VariantValue.ToString());
            // These two attributes are qualified with the FDT data types namespace, unlike
            // localIndex, which has no namespace.
            identificationNode.SetAttribute("deviceTypeId", "x-schema:FDTDataTypesSchema.xml", dataset.FindDataObject("DeviceTypeId").VariantValue.ToString());
            identificationNode.SetAttribute("manufacturerId", "x-schema:FDTDataTypesSchema.xml", dataset.FindDataObject("ManufacturerId").VariantValue.ToString());

            // This VersionInformation holds only the device name and manufacturer name, with no
            // version or date.
            XmlElement versionInfoNode = doc.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            identificationNode.AppendChild(versionInfoNode);
            versionInfoNode.SetAttribute("name", dataset.FindDataObject("DeviceName").VariantValue.ToString());
            versionInfoNode.SetAttribute("vendor", dataset.FindDataObject("ManufacturerName").VariantValue.ToString());
        }

        protected virtual bool SetUserDefinedBus(FdtXmlDocument doc, XmlElement userDefinedBus)
        {

            // The relative path is resolved with the document's namespace manager, which must map
            // the pnio prefix.
            XmlElement networkNode = userDefinedBus.SelectSingleNode("pnio:DeviceList/pnio:Network", doc.NamespaceManager) as XmlElement;
            // Returning false without writing means a document with no Network element leaves the
            // dataset unchanged.
            if (networkNode == null)
                return false;
            string nameOfStation = networkNode.GetAttribute("nameOfStation");
            // Any value other than exactly "0" counts as dynamic, so "1", "true" and even "false"
            // all give true.
            bool dynIpAddress = networkNode.GetAttribute("dynIpAddress") != "0";
            string ipAddress = networkNode.GetAttribute("ipAddress");
            string subnetMask = networkNode.GetAttribute("ipSubnetMask");
            string gateway = networkNode.GetAttribute("ipDefaultGateway");
            string macAddress = networkNode.GetAttribute("macAddress");

            // Only the Network attributes except extAddrSupported are read back; LocalIndex, the
            // device identification and the names written by GetUserDefinedBus stay as they are in
            // the dataset.
            dataset.FindDataObject("NameOfStation").VariantValue = new BrinoLin.BasicDataTypes.StringValue(nameOfStation);
            dataset.FindDataObject("DynIpAddress").VariantValue = new BrinoLin.BasicDataTypes.BooleanValue(dynIpAddress);
            dataset.FindDataObject("IpAddress").VariantValue = new BrinoLin.BasicDataTypes.StringValue(ipAddress);
            dataset.FindDataObject("SubnetMask").VariantValue = new BrinoLin.BasicDataTypes.StringValue(subnetMask);
            dataset.FindDataObject("Gateway").VariantValue = new BrinoLin.BasicDataTypes.StringValue(gateway);
            dataset.FindDataObject("MacAddress").VariantValue = new BrinoLin.BasicDataTypes.StringValue(macAddress);

            return true;
        }
        #endregion Converter

    }
}
