/*
 * Assembles FDT channel-parameter XML that mixes several schema namespaces. The root element and
 * FDTChannelType use the caller's documentNamespace. VersionInformation and the tag, id, dataType
 * and signalType attributes use the FDT data-types namespace under the "fdt" prefix declared on
 * the root. Channel elements use the basic-channel or channel parameter schema namespaces.
 * CreateBaseDocument must run first, because every other top-level append goes onto
 * doc.DocumentElement. The address and status helpers then attach to the element returned by
 * CreateObtanorChannel. Numbers are written with the invariant culture, so output does not vary
 * with the machine's locale.
 */
using System;
using System.Globalization;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Extension.Fdt.Topology;


namespace PrireLin.Services.Extensions.Fdt.Helper
{
    /// <summary>
    /// Static helpers that build FDT channel parameter XML: a root "FDT" element plus channel type,
    /// basic or OBTANOR channel, address and status child elements. Each Append/Create call adds
    /// to the document it is given, so call order sets element order.
    /// </summary>
    public static class FdtChannelParameters
    {
        /// <summary>
        /// Values meant for the signalType argument of CreateObtanorChannel.
        /// </summary>
        public static class SignalType {
            public const string Input = "input";
            public const string Output = "output";
        }


        /// <summary>
        /// Produces a document holding only an XML declaration and an empty FDT root. The xmlns:fdt
        /// attribute on the root binds the "fdt" prefix used by VersionInformation and the
        /// namespaced attributes the other helpers add.
        /// </summary>
        public static XmlDocument CreateBaseDocument(string documentNamespace) {
            XmlDocument doc = new XmlDocument();

            doc.AppendChild(
                doc.CreateXmlDeclaration("1.0", "", ""));

            XmlElement docValue = doc.CreateElement("FDT", documentNamespace);
            doc.AppendChild(docValue);

            XmlAttribute xmlAttribute = doc.CreateAttribute("xmlns:fdt");
            xmlAttribute.Value = "x-schema:FDTDataTypesSchema.xml";
            docValue.Attributes.Append(xmlAttribute);

            return doc;
        }



        /// <summary>
        /// Both gatewayBusCategory and statusChannel are nullable so that a null leaves the
        /// attribute out. A Guid is written in its default hyphenated form, and statusChannel true
        /// or false becomes "1" or "0".
        /// </summary>
        public static void AppendChannelType(XmlDocument doc,
                                             string documentNamespace,
                                             Guid? gatewayBusCategory,
                                             bool? statusChannel,
                                             string name,
                                             string vendor    = null,
                                             string version   = null,
                                             string date      = null,
                                             string descriptor= null) {

            // The check runs before any element is created. A null name is thus reported before
            // the document is touched.
            if (name == null)
                DbC.Fail(typeof(FdtChannelParameters), "'name' is mandatory");


            XmlElement channelTypeElement = doc.CreateElement("FDTChannelType", documentNamespace);
            doc.DocumentElement.AppendChild(channelTypeElement);

            if (gatewayBusCategory != null)
                channelTypeElement.SetAttribute("gatewayBusCategory", gatewayBusCategory.ToString());
            if (statusChannel != null)
                channelTypeElement.SetAttribute("statusChannel", statusChannel.Value ? "1" : "0");


            // Created with the "fdt" prefix and the same namespace URI declared on the root, so it
            // shares that declaration.
            XmlElement versionInformationElement = doc.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            channelTypeElement.AppendChild(versionInformationElement);

            versionInformationElement.SetAttribute("name", name);

            // Each optional version attribute is written only when supplied. With only name given,
            // the element carries just name.
            if (vendor != null)
                versionInformationElement.SetAttribute("vendor", vendor);

            if (version != null)
                versionInformationElement.SetAttribute("version", version);

            if (date != null)
                versionInformationElement.SetAttribute("date", date);

            if (descriptor != null)
                versionInformationElement.SetAttribute("descriptor", descriptor);
        }


        /// <summary>
        /// In this overload Guid.Empty takes the place of null to omit gatewayBusCategory.
        /// statusChannel is copied as given rather than converted from a bool. Name, vendor,
        /// version and date come from the GetRequestParameter, while its ParameterPath and
        /// ProtocolId are not used here.
        /// </summary>
        public static void AppendChannelType(XmlDocument doc, string documentNamespace, Guid gatewayBusCategory, string statusChannel, GetRequestParameter parameter, string description) {

            XmlElement channelTypeElement = doc.CreateElement("FDTChannelType", documentNamespace);
            doc.DocumentElement.AppendChild(channelTypeElement);
            if (gatewayBusCategory != Guid.Empty)
                channelTypeElement.SetAttribute("gatewayBusCategory", gatewayBusCategory.ToString());
            if (statusChannel != null)
                channelTypeElement.SetAttribute("statusChannel", statusChannel);

            XmlElement versionInformationValue = doc.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            channelTypeElement.AppendChild(versionInformationValue);
            // Unlike the other overload, all five version attributes are set without null checks.
            versionInformationValue.SetAttribute("name", parameter.Name);
            versionInformationValue.SetAttribute("vendor", parameter.Vendor);
            versionInformationValue.SetAttribute("version", parameter.Version);
            versionInformationValue.SetAttribute("date", parameter.Date);
            versionInformationValue.SetAttribute("descriptor", description);
        }


        /// <summary>
        /// Appends a basic channel directly under the root. Its tag and id go in the data-types
        /// namespace, and id is taken from the DtmChannel's Identifier.
        /// </summary>
        public static void AppendFDTBasicChannel(XmlDocument doc, string tag, DtmChannel dtmChannel) {
            XmlElement fdtBasicChannelElement = doc.CreateElement("FDTBasicChannel", "x-schema:FDTBasicChannelParameterSchema.xml");
            doc.DocumentElement.AppendChild(fdtBasicChannelElement);
            fdtBasicChannelElement.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", tag);
            fdtBasicChannelElement.SetAttribute("id", "x-schema:FDTDataTypesSchema.xml", dtmChannel.Identifier);
        }


        /// <summary>
        /// Appends an FDTChannel for a OBTANOR channel and returns it so callers can add
        /// DpAddress, DpV1Address or StatusInformation children. signalType is normally one of the
        /// SignalType constants.
        /// </summary>
        public static XmlElement CreateObtanorChannel(XmlDocument doc,
                                                        string tag,
                                                        DtmChannel dtmChannel,
                                                        bool protectedByChannelAssignment,
                                                        uint number,
                                                        string dataType,
                                                        string signalType) {

            // Appended directly under the root, so several channels in one document appear in call
            // order.
            XmlElement fdtChannelElement = doc.CreateElement("FDTChannel", "x-schema:FDTObtanorChannelParameterSchema.xml");
            doc.DocumentElement.AppendChild(fdtChannelElement);
            fdtChannelElement.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", tag);
            fdtChannelElement.SetAttribute("id",  "x-schema:FDTDataTypesSchema.xml", dtmChannel.Identifier);
            // The boolean is written as "1" or "0", matching how statusChannel is encoded.
            fdtChannelElement.SetAttribute("protectedByChannelAssignment", protectedByChannelAssignment ? "1" : "0");
            // The invariant culture keeps the number plain digits, for example 12 becomes "12".
            fdtChannelElement.SetAttribute("number", number.ToString(CultureInfo.InvariantCulture));
            fdtChannelElement.SetAttribute("dataType", "x-schema:FDTDataTypesSchema.xml", dataType);
            fdtChannelElement.SetAttribute("signalType", "x-schema:FDTDataTypesSchema.xml", signalType);

            return fdtChannelElement;
        }


        /// <summary>
        /// Uses parent.OwnerDocument, so the parent must already belong to a document, as the
        /// element from CreateObtanorChannel does. Arguments 3 and 8 produce bitPosition="3"
        /// bitLength="8".
        /// </summary>
        public static XmlElement AppendDpAddress(XmlElement parent, uint bitPosition, uint bitLength) {
            XmlElement dpAddressElement = parent.OwnerDocument.CreateElement("DpAddress", "x-schema:FDTObtanorChannelParameterSchema.xml");
            parent.AppendChild(dpAddressElement);
            dpAddressElement.SetAttribute("bitPosition", bitPosition.ToString(CultureInfo.InvariantCulture));
            dpAddressElement.SetAttribute("bitLength", bitLength.ToString(CultureInfo.InvariantCulture));

            return dpAddressElement;
        }


        /// <summary>
        /// Writes the three DP-V1 addressing values as invariant-culture attributes and returns the
        /// element so callers can add more attributes.
        /// </summary>
        public static XmlElement AppendDpv1Address(XmlElement parent, uint api, uint slotNumber, uint index) {
            XmlElement dpv1AddressElement = parent.OwnerDocument.CreateElement("DpV1Address", "x-schema:FDTObtanorChannelParameterSchema.xml");
            parent.AppendChild(dpv1AddressElement);
            dpv1AddressElement.SetAttribute("api",         api.ToString(CultureInfo.InvariantCulture));
            dpv1AddressElement.SetAttribute("slotNumber", slotNumber.ToString(CultureInfo.InvariantCulture));
            dpv1AddressElement.SetAttribute("index",       index.ToString(CultureInfo.InvariantCulture));

            return dpv1AddressElement;
        }


        /// <summary>
        /// Builds the base DpV1Address through the shorter overload, then adds the bit position and
        /// length attributes to that same element.
        /// </summary>
        public static XmlElement AppendDpv1Address(XmlElement parent, uint api, uint slotNumber, uint index, uint bitPosition, uint bitLength) {
            XmlElement dpv1AddressElement = AppendDpv1Address(parent, api, slotNumber, index);
            if (bitPosition >= 0) dpv1AddressElement.SetAttribute("bitPosition", bitPosition.ToString(CultureInfo.InvariantCulture));
            if (bitLength   >= 0) dpv1AddressElement.SetAttribute("bitLength",   bitLength.ToString(CultureInfo.InvariantCulture));

            return dpv1AddressElement;
        }


        /// <summary>
        /// A negative bit index leaves that attribute out. For example, invalidBit -1 omits
        /// invalidBit, while 0 writes invalidBit="0". The logic attribute is always written, as
        /// "positive" or "negative".
        /// </summary>
        public static XmlElement AppendStatusInformation(XmlElement parent, bool positiveLogic, int invalidBit, int simulationBit, int substituteValueBit) {
            XmlElement statusInformationElement = parent.OwnerDocument.CreateElement("StatusInformation", "x-schema:FDTObtanorChannelParameterSchema.xml");
            parent.AppendChild(statusInformationElement);
            statusInformationElement.SetAttribute("logic",                positiveLogic ? "positive" : "negative");
            if (invalidBit          >= 0) statusInformationElement.SetAttribute("invalidBit",          invalidBit         .ToString(CultureInfo.InvariantCulture));
            if (simulationBit       >= 0) statusInformationElement.SetAttribute("simulationBit",       simulationBit      .ToString(CultureInfo.InvariantCulture));
            if (substituteValueBit  >= 0) statusInformationElement.SetAttribute("substituteValueBit" , substituteValueBit.ToString(CultureInfo.InvariantCulture));

            return statusInformationElement;
        }
    }
}
