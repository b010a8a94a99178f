/*
 * Supplies the namespace URIs and prefixes used in FDT XML documents, builds one shared
 * XmlSchemaCollection from schema files embedded in this assembly, and reads and writes
 * device-list documents. GetSchemas fills the static collection on its first call, inside a lock,
 * and returns that same instance afterwards. AddSchema is its only loader and writes to the shared
 * field, so it must run after that field is set. DtmDeviceList.Parse turns a device-list document
 * into Device objects, and DtmDeviceList.Create writes Device objects back out as a string with
 * the same element layout.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;

using BrinoLin.Infrastructure.Localization;

using PrireLin.Infrastructure.Helper;



namespace PrireLin.Services.Extensions.Fdt.Helper
{
    public static class FdtSchemas
    {
        /// <summary>
        /// Each namespace is an x-schema reference naming its schema file, and each *_PREFIX
        /// constant is the short prefix paired with the namespace beside it; several namespaces
        /// have no prefix here.
        /// </summary>
        public const string FDTDATATYPES_NAMESPACE = "x-schema:FDTDataTypesSchema.xml";

        public const string DATATYPES_PREFIX = "fdt";

        public const string DTMINFORMATION_NAMESPACE = "x-schema:DTMInformationSchema.xml";

        public const string DTMINFORMATION_PREFIX = "dtmi";

        public const string FDTAPPLICATIONID_NAMESPACE = "x-schema:FDTApplicationIdSchema.xml";
        public const string DTMAPPLICATIONID_PREFIX = "appId";

        public const string DTMPROTOCOLS_NAMESPACE = "x-schema:DTMProtocolsSchema.xml";

        public const string FDTUSERMESSAGE_NAMESPACE = "x-schema:FDTUserMessageSchema.xml";

        public const string DTMSYSTEMTAGLIST_NAMESPACE = "x-schema:DTMSystemTagListSchema.xml";

        public const string DTMDOCUMENTATION_NAMESPACE = "x-schema:DTMDocumentationSchema.xml";

        public const string DTMPARAMETERS_NAMESPACE = "x-schema:DTMParameterSchema.xml";
        public const string DTMPARAMETERS_PREFIX = "fdtparams";

        public const string FDTBASICCHANNELPARAMETERS_NAMESPACE = "x-schema:FDTBasicChannelParameterSchema.xml";

        public const string DTMINIT_NAMESPACE = "x-schema:DTMInitSchema.xml";

        public const string DTMINFOLIST_NAMESPACE = "x-schema:DTMInfoListSchema.xml";

        public const string DTMFUNCTIONS_PREFIX = "func";
        public const string DTMFUNCTIONCALL_NAMESPACE = "x-schema:DTMFunctionCallSchema.xml";
        public const string DTMFUNCTIONS_NAMESPACE = "x-schema:DTMFunctionsSchema.xml";

        public const string DTMDEVICETYPEIDENT_NAMESPACE = "x-schema:DTMDeviceTypeIdentSchema.xml";

        public const string DTMITEMLIST_NAMESPACE = "x-schema:DTMItemListSchema.xml";

        public const string DTMIDENT_PREFIX = "ident";
        public const string DTMIDENT_NAMESPACE = "x-schema:DTMIdentSchema.xml";

        public const string FDTUSERINFORMATION_NAMESPACE = "x-schema:FDTUserInformationSchema.xml";

        public const string FDTOPERATIONPHASE_NAMESPACE = "x-schema:FDTOperationPhaseSchema.xml";

        public const string FDTTOPOLOGYSCANREQUEST_NAMESPACE = "x-schema:FDTTopologyScanRequestSchema.xml";

        public const string DTMDEVICELIST_NAMESPACE = "x-schema:DTMDeviceListSchema.xml";

        public const string TYPEREQUEST_NAMESPACE = "x-schema:TypeRequestSchema.xml";

        public const string BTMDATATYPES_NAMESPACE = "x-schema:BtmDataTypesSchema.xml";

        public const string FDTOBTANORCHANNELPARAMETERS_NAMESPACE = "x-schema:FDTObtanorChannelParameterSchema.xml";

        public const string FDTFFDATATYPES_PREFIX = "fftypes";
        public const string FDTFFDATATYPES_NAMESPACE = "x-schema:FdtFFDataTypesSchema.xml";

        public const string FDTFFH1MANAGEMENT_PREFIX = "h1MIB";
        public const string FDTFFH1MANAGEMENTSCHEMA_NAMESPACE = "x-schema:FdtFFH1ManagementSchema.xml";

        public const string FDTFFCOMMUNICATION_NAMESPACE = "x-schema:FdtFFH1CommunicationSchema.xml";

        public const string FDTFFFMS_NAMESPACE = "x-schema:FdtFFFmsSchema.xml";
        public const string FDTFFFMS_PREFIX = "fms";

        public const string FDTPROFINETIOPARAMETERS_NAMESPACE = "x-schema:FDTProfinetIOParameterSchema.xml";
        public const string FDTPROFINETIOPARAMETERS_PREFIX = "pnio";

        public const string FDTPROFINETIOIDENT_NAMESPACE = "x-schema:FDTProfinetIOIdentSchema.xml";

        public const string FDTPROFINETIODEVICETYPEIDENT_NAMESPACE = "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml";

        public const string FDTPROFINETIOSCANIDENT_NAMESPACE = "x-schema:FDTProfinetIOScanIdentSchema.xml";        
        
        /// <summary>
        /// Null until the first GetSchemas call; after that it holds the one collection that every
        /// caller receives.
        /// </summary>
        private static XmlSchemaCollection _schemas;

        /// <summary>
        /// Reads one schema from an embedded resource of this assembly and adds it to _schemas
        /// under ns. When a resolver is given, it is passed to the collection so the schema's
        /// references to other schema files can be loaded as well. _schemas must already be
        /// created, or the Add call throws.
        /// </summary>
        private static void AddSchema(string ns, string resourceId, EmbeddedResourceXmlResolver resolver = null)
        {
            var reader = new XmlTextReader(ResourceManager.GetEmbeddedResourceFromAssembly(typeof (FdtSchemas), resourceId));
            // Makes the reader throw an XmlException when the resource contains a DTD, instead of
            // processing it.
            reader.ProhibitDtd = true;
            if (resolver != null)
            {
                _schemas.Add(ns, reader, resolver);
            }
            else
            {
                _schemas.Add(ns, reader);
            }
        }
        
        /// <summary>
        /// Builds the collection on the first call only; every later call returns the same instance
        /// without reloading any resource.
        /// </summary>
        public static XmlSchemaCollection GetSchemas()
        {
            // The lock makes concurrent first calls wait, so only one thread builds and fills the
            // collection.
            lock (typeof(FdtSchemas))
            {
                // If any AddSchema call below throws, _schemas has already been assigned. Later
                // calls then skip this block and return the collection holding only the schemas
                // added before the failure.
                if (_schemas == null)
                {
                    var fdtResolver = new EmbeddedResourceXmlResolver();
                    // The resolver is given this assembly and the resource prefix shared by all
                    // the schema resource ids below, so references between schemas can be found
                    // among the embedded files.
                    fdtResolver.AddSource(Assembly.GetAssembly(typeof(FdtSchemas)), "PrireLin.Services.Extensions.Fdt.Resources");

                    _schemas = new XmlSchemaCollection();
                    // The data-types schema is added first and without the resolver; every schema
                    // after it is added with the resolver.
                    AddSchema(FDTDATATYPES_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTDataTypesSchema.xml");

                    // A namespace only gets a schema if it is passed to AddSchema here; the other
                    // constants are used only as names.
                    AddSchema(DTMINFORMATION_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMInformationSchema.xml", fdtResolver);
                    AddSchema(FDTAPPLICATIONID_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTApplicationIdSchema.xml", fdtResolver);

                    AddSchema(DTMPARAMETERS_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMParameterSchema.xml", fdtResolver);

                    AddSchema(DTMDOCUMENTATION_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMDocumentationSchema.xml", fdtResolver);

                    AddSchema(FDTBASICCHANNELPARAMETERS_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTBasicChannelParameterSchema.xml", fdtResolver);

                    AddSchema(DTMINIT_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMInitSchema.xml", fdtResolver);

                    AddSchema(FDTUSERINFORMATION_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTUserInformationSchema.xml", fdtResolver);

                    AddSchema(FDTOPERATIONPHASE_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTOperationPhaseSchema.xml", fdtResolver);
                    
                    AddSchema(DTMFUNCTIONS_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMFunctionsSchema.xml", fdtResolver);

                    AddSchema(DTMFUNCTIONCALL_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMFunctionCallSchema.xml", fdtResolver);

                    AddSchema(DTMPROTOCOLS_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMProtocolsSchema.xml", fdtResolver);

                    AddSchema(FDTUSERMESSAGE_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTUserMessageSchema.xml", fdtResolver);

                    AddSchema(DTMSYSTEMTAGLIST_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMSystemTagListSchema.xml", fdtResolver);

                    AddSchema(DTMINFOLIST_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMInfoListSchema.xml", fdtResolver);

                    AddSchema(DTMDEVICETYPEIDENT_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMDeviceTypeIdentSchema.xml", fdtResolver);

                    AddSchema(DTMIDENT_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMIdentSchema.xml", fdtResolver);

                    AddSchema(DTMITEMLIST_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMItemListSchema.xml", fdtResolver);

                    AddSchema(FDTTOPOLOGYSCANREQUEST_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTTopologyScanRequestSchema.xml", fdtResolver);

                    AddSchema(DTMDEVICELIST_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.DTMDeviceListSchema.xml", fdtResolver);

                    AddSchema(TYPEREQUEST_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.TypeRequestSchema.xml", fdtResolver);

                    AddSchema(BTMDATATYPES_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.BtmDataTypesSchema.xml", fdtResolver);

                    AddSchema(FDTOBTANORCHANNELPARAMETERS_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTObtanorChannelParameterSchema.xml", fdtResolver);

                    AddSchema(FDTFFDATATYPES_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FdtFFDataTypesSchema.xml", fdtResolver);

                    AddSchema(FDTFFH1MANAGEMENTSCHEMA_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FdtFFH1ManagementSchema.xml", fdtResolver);

                    AddSchema(FDTPROFINETIOPARAMETERS_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTProfinetIOParameterSchema.xml", fdtResolver);

                    AddSchema(FDTPROFINETIOIDENT_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTProfinetIOIdentSchema.xml", fdtResolver);

                    AddSchema(FDTPROFINETIODEVICETYPEIDENT_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTProfinetIODeviceTypeIdentSchema.xml", fdtResolver);
                    
                    AddSchema(FDTPROFINETIOSCANIDENT_NAMESPACE, "PrireLin.Services.Extensions.Fdt.Resources.FDTProfinetIOScanIdentSchema.xml", fdtResolver);
                }
            }



            // Returned outside the lock. Callers all share this one collection instance.
            return _schemas;
        }
    }

    /// <summary>
    /// Converts between device-list XML and Device objects. The layout that Create writes,
    /// FDT/DeviceList/Device/BusAddressList/BusAddress, matches the paths that Parse reads.
    /// </summary>
    public static class DtmDeviceList
    {
        /// <summary>
        /// Returns true only if every Device element has at least one BusAddress and no exception
        /// occurs. On any false return, devices is left as an empty array rather than a partial
        /// list.
        /// </summary>
        public static bool Parse(FdtXmlDocument doc, out Device[] devices)
        {
            // Set up front so that the out value is an empty array, never null, on every early
            // return and in the catch block.
            devices = new Device[0];

            try
            {
                // This one-argument query relies on FdtXmlDocument to resolve the "default"
                // prefix, whereas the query inside the loop passes doc.NamespaceManager
                // explicitly.
                var deviceNodes = doc.SelectNodes("/default:FDT/default:DeviceList/default:Device");
                // A document with no Device elements counts as a failed parse, not as an empty
                // success.
                if (deviceNodes.Count == 0)
                    return false;

                List<Device> devs = new List<Device>();

                foreach (XmlElement deviceNode in deviceNodes)
                {
                    var busAddressNodes = deviceNode.SelectNodes("default:BusAddressList/default:BusAddress", doc.NamespaceManager);

                    // One device without bus addresses fails the whole parse. For example, with
                    // three devices where the second has an empty BusAddressList, the method
                    // returns false and devices stays empty, because devs is never copied out.
                    if (busAddressNodes.Count == 0)
                        return false;

                    List<string> busAddresses = new List<string>();
                    
                    foreach (XmlElement busAddressNode in busAddressNodes)
                        busAddresses.Add(busAddressNode.GetAttribute("busAddress", FdtSchemas.FDTDATATYPES_NAMESPACE));

                    // A missing systemTag likewise yields a Device with an empty tag instead of a
                    // failure.
                    Device d = new Device(deviceNode.GetAttribute("systemTag", FdtSchemas.FDTDATATYPES_NAMESPACE), busAddresses.ToArray());
                    
                    devs.Add(d);
                }

                // devices is assigned only after every node has been read, so callers never see a
                // partly filled result.
                devices = devs.ToArray();
            }
            catch (Exception ex)
            {
                // The whole document's XML is logged with the exception, and the method reports
                // failure instead of rethrowing.
                BrinoLin.Infrastructure.Logging.Log.Warn(typeof(DtmDeviceList), "Error while parsing DTMDeviceList document " + doc.OuterXml, ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serialises the devices into a device-list document and returns it as a string. A null
        /// devices array, or a device with a null BusAddress, throws in the foreach loops. An empty
        /// array produces an empty DeviceList element.
        /// </summary>
        public static string Create(Device[] devices)
        {
            XmlDocument doc = new XmlDocument();

            // Empty encoding and standalone arguments leave those parts out of the declaration,
            // which then carries only version 1.0.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));

            // Every element is created in the device-list namespace, so the root declares it as
            // the default namespace and child elements need no prefix.
            XmlElement root = doc.CreateElement("FDT", FdtSchemas.DTMDEVICELIST_NAMESPACE);
            doc.AppendChild(root);

            // Binds the fdt prefix to the data-type namespace on the root; the systemTag and
            // busAddress attributes written below belong to that namespace.
            XmlAttribute attr = doc.CreateAttribute("xmlns:" + FdtSchemas.DATATYPES_PREFIX);
            attr.Value = FdtSchemas.FDTDATATYPES_NAMESPACE;
            root.Attributes.Append(attr);

            XmlElement deviceList = doc.CreateElement("DeviceList", FdtSchemas.DTMDEVICELIST_NAMESPACE);
            root.AppendChild(deviceList);


            // Devices are written in array order, and each one gets its own BusAddressList.
            // Addresses are appended in the order they appear in device.BusAddress.
            foreach(var device in devices)
            {
                XmlElement devNode = doc.CreateElement("Device", FdtSchemas.DTMDEVICELIST_NAMESPACE);
                deviceList.AppendChild(devNode);

                devNode.SetAttribute("systemTag", FdtSchemas.FDTDATATYPES_NAMESPACE, device.SystemTag);

                XmlElement busAddresses = doc.CreateElement("BusAddressList", FdtSchemas.DTMDEVICELIST_NAMESPACE);
                devNode.AppendChild(busAddresses);
                
                foreach(var addr in device.BusAddress)
                {
                    XmlElement busNode = doc.CreateElement("BusAddress", FdtSchemas.DTMDEVICELIST_NAMESPACE);
                    busAddresses.AppendChild(busNode);
                    busNode.SetAttribute("busAddress", FdtSchemas.FDTDATATYPES_NAMESPACE, addr);
                }            
            }

                        
            // OuterXml includes the XML declaration, so the returned string is a complete
            // document.
            return doc.OuterXml;
        }

        /// <summary>
        /// Plain holder for one device's system tag and bus addresses.
        /// </summary>
        public class Device
        {
            public readonly string SystemTag;

            public readonly string[] BusAddress;

            public Device(string systemTag, string[] busAddresses)
            {
                this.SystemTag = systemTag;
                // The array passed in is stored as the same reference, not copied. The readonly
                // modifier stops the field from being reassigned, but the caller can still change
                // its elements.
                this.BusAddress = busAddresses;
            }
        }

    }
}
