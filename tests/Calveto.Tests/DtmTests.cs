/*
 * Checks the device identification the DTM gives for one of its device types. The test reads the
 * DTM's information document and picks the DtmDeviceType element whose subDeviceType names the
 * wanted variant. It wraps that element in a type request document and asks
 * GetDeviceIdentificationInformation for it under one protocol id. The type id and device name in
 * the answer must match the shared constants, and a different protocol id must yield an empty
 * string.
 */
using System.Linq;
using System.Xml;
using Jigfdt.Fdt100;
using Calveto.Dortador.Shared;
using Xunit;

namespace Calveto.Tests
{
    public class DtmTests
    {
        /// <summary>
        /// What a parent DTM's scan compares with the devices it finds: the Profinet IO identification of the
        /// variant the type request names (its subDeviceType), with the shared constants' ids.
        /// </summary>
        [Fact]
        public void DeviceIdentificationNamesTheRequestedVariant()
        {
            Calveto.Dortador.Dtm.Dtm dtm = new Calveto.Dortador.Dtm.Dtm();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            // local-name() matching ignores the namespaces the information document uses; Single
            // fails the test if the variant is missing or listed twice.
            XmlElement deviceType = information.SelectNodes("//*[local-name()='DtmDeviceType']").Cast<XmlElement>()
                .Single(e => e.GetAttribute("subDeviceType") == "Dortador-IA16");
            // The type request is the chosen element wrapped in an FDT root carrying the type
            // request schema and data types namespaces.
            string request = "<FDT xmlns=\"x-schema:TypeRequestSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>";

            XmlDocument identification = new XmlDocument();
            identification.LoadXml(((IDtmInformation2)dtm).GetDeviceIdentificationInformation(request, "DFC98364-DAB8-493B-BB92-23B3F92FEBCD"));
            XmlElement type = (XmlElement)identification.SelectSingleNode("//*[local-name()='IdTypeID']");
            XmlElement name = (XmlElement)identification.SelectSingleNode("//*[local-name()='IdDeviceName']");
            // deviceTypeId belongs to the FDT data types namespace and deviceName to the Profinet
            // IO identification namespace, so each attribute is read with its own namespace.
            Assert.Equal(DortadorConst.DortadorIa16Const.Instance.DeviceTypeId.ToString(), type.GetAttribute("deviceTypeId", "x-schema:FDTDataTypesSchema.xml"));
            Assert.Equal(DortadorConst.DortadorIa16Const.Instance.Name, name.GetAttribute("deviceName", "x-schema:FDTProfinetIOIdentSchema.xml"));
            // another protocol gets nothing
            Assert.Equal("", ((IDtmInformation2)dtm).GetDeviceIdentificationInformation(request, "036D1499-387B-11D4-86E1-00E0987270B9"));
        }
    }
}
