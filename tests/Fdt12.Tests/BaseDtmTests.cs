/*
 * Drives a test DTM through the calls a frame makes, in this order: property-bag InitNew, then
 * Environment2 with a tag and the FrameContainer, then InitNew with the device type read from the
 * DTM's own information document, then Config with a user level. A DTM that never receives an
 * acceptable device type stays in NewEnabled and offers no functions or channels. FrameContainer
 * plays the frame's part and exposes what the DTM asked of it: the saved property bag, the lock
 * count and the parameter-changed notices. That lets the saving test reload a second DTM from the
 * same bag and compare the parameters.
 */
using System.Linq;
using System.Xml.Linq;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using PWFdt12BaseDtm.Classes.Fdt12;
using Xunit;

namespace Fdt12.Tests
{
    /// <summary>The FDT 1.2 base classes (033) as a frame drives a DTM built on them.</summary>
    public class BaseDtmTests
    {
        /// <summary>
        /// Every FDT element and attribute in the information and parameter documents is looked up
        /// in this namespace. Without the namespace, Descendants and Attribute would match nothing.
        /// </summary>
        private static readonly XNamespace Fdt = FrameContainer.Fdt;

        /// <summary>Creates a DTM as the frame does: IPersist InitNew, environment, the device type from its own information, Config.</summary>
        private static TestDtm NewDtm(FrameContainer container, string userLevel)
        {
            var dtm = new TestDtm();
            // The container is given its DTM first, and Environment2 below hands the container to
            // the DTM, so both directions are set before startup goes on.
            container.Dtm = dtm;
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            // Environment2 has to follow the property-bag InitNew. "TT100" becomes the DTM's tag
            // and the first part of its channel paths.
            Assert.True(dtm.Environment2("TT100", container, ""));
            // Single() fails the test if the information document declares no device type or more
            // than one.
            XElement deviceType = XDocument.Parse(dtm.GetInformation()).Descendants(Fdt + "DtmDeviceType").Single();
            // The element the DTM advertised is wrapped back into a document and handed to the
            // DTM's own InitNew.
            Assert.True(dtm.InitNew(FrameContainer.DeviceTypeDocument(deviceType)));
            // The user level decides what the DTM lets the user change; the observer test depends
            // on this.
            Assert.True(dtm.Config(FrameContainer.UserInfo(userLevel)));
            return dtm;
        }

        [Fact]
        public void InformationDocumentDescribesTheDeviceTypeTheFrameCreatesTheDtmWith()
        {
            var container = new FrameContainer();
            var dtm = new TestDtm();
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            // Only the environment is set here. The device type is given later, once the test has
            // read it from the information document.
            dtm.Environment2("TT100", container, "");

            XDocument info = XDocument.Parse(dtm.GetInformation());
            XElement deviceType = info.Descendants(Fdt + "DtmDeviceType").Single();
            XElement version = deviceType.Element(Fdt + "VersionInformation");
            Assert.Equal(TestDtm.DeviceTypeName, (string)version.Attribute("name"));
            Assert.Equal("2026-07-06", (string)version.Attribute("date"));
            // The language ids are compared in order, so reordering them in the information
            // document fails the test.
            Assert.Equal(new[] { "1033", "1031" }, deviceType.Descendants(Fdt + "LanguageId").Select(l => (string)l.Attribute("languageId")));
            // The bus categories: what the device offers its children (supported) and what it needs from its parent (required).
            var categories = deviceType.Descendants(Fdt + "BusCategory")
                                       .ToDictionary(b => (string)b.Attribute("busCategory"), b => (string)b.Element(Fdt + "CommunicationTypeEntry").Attribute("communicationType"));
            // ToDictionary throws if a bus category is listed twice, so each category may appear
            // only once in the device type.
            Assert.Equal("supported", categories[TestDtm.HartFsk]);
            Assert.Equal("required", categories[TestDtm.Hart]);

            // The device type handed back to InitNew starts the DTM: it runs, offers functions and its channel.
            Assert.True(dtm.InitNew(FrameContainer.DeviceTypeDocument(deviceType)));
            // An accepted device type takes the DTM straight to Running.
            Assert.Equal(enumFdtState.Running, dtm.FdtState);
            Assert.Equal(TestDtm.DeviceTypeName, dtm.DeviceType.DeviceName);
            Assert.Contains("<Functions", dtm.GetFunctions(""));
            IFdtChannelCollection channels = dtm.GetChannels();
            Assert.Equal(1, channels.Count);
            // The collection is indexed through a COM-style object reference, either by name or by
            // 1-based position, and both must return the same instance.
            object name = "Channel";
            object index = 1;
            Assert.Same(channels.get_Item(ref name), channels.get_Item(ref index));

            Assert.True(dtm.Config(FrameContainer.UserInfo("planningEngineer")));
            var channel = (IFdtChannel)channels.get_Item(ref index);
            Assert.Equal("TT100/Channel", channel.GetChannelPath());
            // The channel's protocols are the supported bus category.
            Assert.Contains(TestDtm.HartFsk, ((IFdtCommunication)channel).GetSupportedProtocols());
            // The parameters name only the bus category the device needs from its parent.
            XDocument parameters = XDocument.Parse(dtm.GetParameters("FDT"));
            Assert.Equal(new[] { TestDtm.Hart }, parameters.Descendants(Fdt + "BusCategory").Select(b => (string)b.Attribute("busCategory")));
        }

        [Fact]
        public void DeviceTypeDocumentWithoutAName_IsRefusedAndTheDtmDoesNotRun()
        {
            var dtm = new TestDtm();
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            dtm.Environment2("TT100", new FrameContainer(), "");

            // An element without a VersionInformation name makes InitNew return false, and the DTM
            // stays in NewEnabled.
            Assert.False(dtm.InitNew(FrameContainer.DeviceTypeDocument(new XElement(Fdt + "DtmDeviceType"))));
            Assert.Equal(enumFdtState.NewEnabled, dtm.FdtState);
            // A refused DTM answers with an empty functions string and a null channel collection,
            // not with empty documents.
            Assert.Equal("", dtm.GetFunctions(""));
            Assert.Null(dtm.GetChannels());
        }

        [Fact]
        public void ChangedParametersAreSavedOnTheFramesRequestAndComeBackOnLoad()
        {
            var container = new FrameContainer();
            TestDtm dtm = NewDtm(container, "planningEngineer");
            XDocument parameters = XDocument.Parse(dtm.GetParameters("FDT"));
            // The DTM's own parameter elements sit in this namespace, while the tag attribute
            // stays in the FDT namespace.
            XNamespace x = PWDtmXmlBase.CXMLPARAMETER;
            parameters.Root.Element(x + "DtmDevice").SetAttributeValue(Fdt + "tag", "TT200");
            // The slave address is written as string text, and "5" must come back unchanged after
            // the save and the reload.
            parameters.Descendants(x + "SlaveAddress").Single().SetAttributeValue("slaveAddress", "5");

            Assert.True(dtm.SetParameters("FDT", parameters.ToString()));
            // The changed data made the DTM ask the frame to save it; the data set is unlocked again.
            Assert.True(container.Bag.Values.ContainsKey("DTMDATA"));
            Assert.Equal(0, container.Locks);
            Assert.NotEmpty(container.ParameterChanged);

            // A second DTM is restored from the same property bag and the container of the first,
            // the way a frame reopens saved data.
            var loaded = new TestDtm();
            var frame2 = new FrameContainer { Dtm = loaded };
            // Load takes the place of both InitNew calls. The device name below is present without
            // any InitNew, so the device type comes back from the saved data.
            loaded.Load(container.Bag, null);
            // The new tag matches the one saved in the parameters.
            Assert.True(loaded.Environment2("TT200", frame2, ""));
            Assert.Equal(enumFdtState.Running, loaded.FdtState);
            Assert.Equal(TestDtm.DeviceTypeName, loaded.DeviceName);
            Assert.True(loaded.Config(FrameContainer.UserInfo("operator")));
            XDocument reloaded = XDocument.Parse(loaded.GetParameters("FDT"));
            Assert.Equal("TT200", (string)reloaded.Root.Element(x + "DtmDevice").Attribute(Fdt + "tag"));
            Assert.Equal("5", (string)reloaded.Descendants(x + "SlaveAddress").Single().Attribute("slaveAddress"));
            // A DTM restored from the bag reports its data as persistent.
            Assert.Equal("persistent", (string)reloaded.Root.Attribute(Fdt + "storageState"));
        }

        [Fact]
        public void ObserverChangesNothing()
        {
            var container = new FrameContainer();
            // Same startup as the saving test, but with the observer user level.
            TestDtm dtm = NewDtm(container, "observer");
            XDocument parameters = XDocument.Parse(dtm.GetParameters("FDT"));
            XNamespace x = PWDtmXmlBase.CXMLPARAMETER;
            parameters.Root.Element(x + "DtmDevice").SetAttributeValue(Fdt + "tag", "TT200");

            // The return value is not checked; only the unchanged tag below matters.
            dtm.SetParameters("FDT", parameters.ToString());

            // The tag is still empty, the value a new DTM starts with, so the observer's edit had
            // no effect.
            Assert.Equal("", (string)XDocument.Parse(dtm.GetParameters("FDT")).Root.Element(x + "DtmDevice").Attribute(Fdt + "tag"));
        }
    }
}
