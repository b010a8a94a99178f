using System.Xml;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using Xunit;

namespace FDT12Host.Tests
{
    public class HostTests
    {
        private const string Parameters =
            "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDevice><Speed value=\"42\"/></DtmDevice></FDT>";

        /// <summary>
        /// As a frame does: takes the device type of the test device application out of the DTM's
        /// information and hands it to InitNew in a DTMInit document.
        /// </summary>
        private static string DeviceTypeDocument(IDtmInformation dtm)
        {
            XmlDocument information = new XmlDocument();
            information.LoadXml(dtm.GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.NotNull(deviceType);
            return "<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>";
        }

        private static TestDtm StartNew(TestFrame frame)
        {
            TestDtm dtm = new TestDtm();
            Assert.True(((IDtm)dtm).InitNew(DeviceTypeDocument(dtm)));
            Assert.True(((IDtm)dtm).Environment("TestDtm1", frame));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));
            return dtm;
        }

        [Fact]
        public void NewDtmTakesParametersAndKeepsThemThroughItsPersistence()
        {
            TestFrame frame = new TestFrame();
            TestDtm dtm = StartNew(frame);

            Assert.Contains("Functions", ((IDtm)dtm).GetFunctions(string.Empty));
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", Parameters));
            Assert.Contains("value=\"42\"", ((IDtmParameter)dtm).GetParameters("FDT"));

            PropertyBag bag = new PropertyBag();
            ((UCOMIPersistPropertyBag)dtm).Save(bag, true, true);

            TestDtm loaded = new TestDtm();
            ((UCOMIPersistPropertyBag)loaded).Load(bag, null);
            Assert.True(((IDtm)loaded).Environment("TestDtm2", new TestFrame()));
            Assert.True(((IDtm)loaded).Config(TestFrame.UserInfo("planningEngineer")));
            Assert.Contains("value=\"42\"", ((IDtmParameter)loaded).GetParameters("FDT"));
        }
    }
}
