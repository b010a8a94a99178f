/*
 * Drives the DTM object through its FDT interfaces with a test frame. The tests cover device
 * identification per protocol, saving to a property bag and loading into a fresh instance, reading
 * and writing FDT parameter XML, and listing functions. A loaded instance gets Environment and
 * then Config with a planning engineer user before its parameters are read, and the tests keep
 * that order.
 */
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using Xunit;

namespace Zenlavex.Tests
{
    public class HostTests
    {
        [Fact]
        public void DtmAnswersItsDeviceIdentificationForTheObtanorProtocolOnly()
        {
            var dtm = new Zenlavex.Hosts.Dtm.Zenlavex();
            string identification = ((IDtmInformation2)dtm).GetDeviceIdentificationInformation(string.Empty, "036d1499-387b-11d4-86e1-00e0987270b9");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(identification);
            // The XPath matches the identNumber attribute by local name, so any namespace prefix
            // on it does not matter.
            Assert.Equal("09A8", doc.SelectSingleNode("//@*[local-name()='identNumber']").Value);
            // For the second protocol identifier the DTM returns an empty string rather than XML.
            Assert.Equal(string.Empty, ((IDtmInformation2)dtm).GetDeviceIdentificationInformation(string.Empty, "DFC98364-DAB8-493B-BB92-23B3F92FEBCD"));
        }

        private static Zenlavex.Hosts.Dtm.Zenlavex StartNew(TestFrame frame)
        {
            // TestFrame.Start hands the new DTM to the frame under the name "Zenlavex1", and the
            // loading tests pass the same name to Environment.
            return TestFrame.Start(new Zenlavex.Hosts.Dtm.Zenlavex(), frame, "Zenlavex1");
        }

        /// <summary>
        /// The frame saves a new DTM with its project and opens it again: the loaded DTM starts from
        /// the saved data and gives the interface unit's slave bus parameter set back (ident number
        /// 0x09A8).
        /// </summary>
        [Fact]
        public void SavedDtmLoadsAgain()
        {
            var dtm = StartNew(new TestFrame());
            PropertyBag bag = new PropertyBag();
            ((Jigfdt.COMInterop.UCOMIPersistPropertyBag)dtm).Save(bag, true, true);
            // Save must write at least one value, or the following Load would have nothing to
            // restore.
            Assert.NotEmpty(bag.Values);

            var loaded = new Zenlavex.Hosts.Dtm.Zenlavex();
            ((Jigfdt.COMInterop.UCOMIPersistPropertyBag)loaded).Load(bag, null);
            Assert.True(((IDtm)loaded).Environment("Zenlavex1", new TestFrame()));
            Assert.True(((IDtm)loaded).Config(TestFrame.UserInfo("planningEngineer")));
            XmlDocument reloaded = new XmlDocument();
            reloaded.LoadXml(((IDtmParameter)loaded).GetParameters("FDT"));
            XmlElement bus = (XmlElement)reloaded.SelectSingleNode("//*[local-name()='MasterSlaveBus']");
            // The ident number is only searched for inside the attribute text, not at a fixed
            // position.
            Assert.Contains("09A8", bus.GetAttribute("busMasterConfigurationPart"));
        }

        /// <summary>
        /// The frame sets the DTM's FDT parameters (a new tag): the DTM answers, and the saved DTM
        /// loads with the new tag.
        /// </summary>
        [Fact]
        public void ParametersSetFromTheFrameAreSavedAndLoadedBack()
        {
            // Registers the current thread as the GUI thread before the DTM starts; only this test
            // does so, ahead of SetParameters.
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var dtm = StartNew(new TestFrame());
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement device = (XmlElement)parameters.SelectSingleNode("//*[local-name()='DtmDevice']");
            // The tag attribute lives in the FDT data types namespace. Setting it with that
            // namespace URI puts the new value in place of any existing tag, and the reloaded tag
            // is read with the same URI.
            device.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "PIC-0815");
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));

            PropertyBag bag = new PropertyBag();
            ((Jigfdt.COMInterop.UCOMIPersistPropertyBag)dtm).Save(bag, true, true);
            var loaded = new Zenlavex.Hosts.Dtm.Zenlavex();
            ((Jigfdt.COMInterop.UCOMIPersistPropertyBag)loaded).Load(bag, null);
            Assert.True(((IDtm)loaded).Environment("Zenlavex1", new TestFrame()));
            Assert.True(((IDtm)loaded).Config(TestFrame.UserInfo("planningEngineer")));
            XmlDocument reloaded = new XmlDocument();
            reloaded.LoadXml(((IDtmParameter)loaded).GetParameters("FDT"));
            XmlElement reloadedDevice = (XmlElement)reloaded.SelectSingleNode("//*[local-name()='DtmDevice']");
            Assert.Equal("PIC-0815", reloadedDevice.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml"));
        }

        [Fact]
        public void DtmStartsItsDeviceApplication()
        {
            var dtm = StartNew(new TestFrame());
            // GetFunctions with an empty argument returns XML text, and the test only checks that
            // it contains "OfflineGui".
            Assert.Contains("OfflineGui", ((IDtm)dtm).GetFunctions(string.Empty));
        }
    }
}
