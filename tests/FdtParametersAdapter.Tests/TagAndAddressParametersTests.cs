/*
 * Checks that the tag and slave address of a TagU8Dataset survive a round trip through an FDT DTM
 * parameter document. One dataset writes its values into the document, the way the adapter answers
 * GetParameters. The document is then parsed and checked for validity, and a second dataset reads
 * the values back through SetParameters.
 */
using System.Collections;
using System.Xml;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using PrireLin.Frameworks.FdtParametersAdapter;
using PrireLin.Services.Extensions.Fdt.Helper;
using Xunit;

namespace FdtParametersAdapter.Tests
{
    /// <summary>
    /// The FDT parameters of a device: the tag and bus address in a DTM's dataset become the FDT
    /// parameter document a frame asks for (GetParameters), and a frame's document sets them (SetParameters).
    /// </summary>
    public class TagAndAddressParametersTests
    {
        /// <summary>
        /// Builds and initializes a dataset under the FdtAdapter name and the given instance name.
        /// </summary>
        private static TagU8Dataset Dataset(string instance)
        {
            var dataset = new TagU8Dataset();
            dataset.Initialize("FdtAdapter", instance, new Hashtable());
            return dataset;
        }

        private static IBasicDataObjectTreeNode Values(TagU8Dataset dataset)
        {
            // The values live in the dataset's data object tree, reached through the transactional
            // container base class; the test reads and writes Tag and Address there directly.
            return ((TransactionalDataObjectContainerDatasetBase)dataset).DataObjectContainer.Treenode;
        }

        [Fact]
        public void DatasetIsWrittenToTheParameterDocumentAndReadBack()
        {
            TagU8Dataset device = Dataset("Device1");
            Values(device).FindDataObject("Tag").VariantValue = new StringValue("TT-101");
            Values(device).FindDataObject("Address").VariantValue = new U8Value(12);

            // What the FDT adapter does for a frame's GetParameters call.
            XmlDocument document = DtmParameters.CreateBaseDocument();
            XmlElement dtmDevice = DtmParameters.AppendDtmDevice(document.DocumentElement);
            string tag;
            // GetParameters fills the device element but returns the tag separately, so the
            // document carries the tag only after AppendTag.
            new TagU8Converter(device).GetParameters(document, dtmDevice, out tag);
            DtmParameters.AppendTag(dtmDevice, tag);

            var parameters = new FdtXmlDocument(document.OuterXml, FdtSchemas.DTMPARAMETERS_NAMESPACE);
            Assert.True(parameters.Valid);
            // The byte address 12 appears as the text "12" in the slaveAddress attribute.
            Assert.Equal("12", DtmParameters.GetSlaveAddressElement(parameters).GetAttribute("slaveAddress"));

            TagU8Dataset copy = Dataset("Device2");
            // The tag is read from the tag attribute in the FDT data types namespace and passed to
            // SetParameters apart from the document, mirroring how GetParameters returned it.
            string readTag = DtmParameters.GetDtmDeviceElement(parameters).GetAttribute("tag", FdtSchemas.FDTDATATYPES_NAMESPACE);
            Assert.True(new TagU8Converter(copy).SetParameters(parameters, readTag).IsSuccess());

            Assert.Equal("TT-101", Values(copy).FindDataObject("Tag").VariantValue.ToString());
            Assert.Equal((byte)12, ((U8Value)Values(copy).FindDataObject("Address").VariantValue).Value);
        }
    }
}
