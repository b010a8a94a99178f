using System.Linq;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using Xunit;

namespace Caltevia.Tests
{
    public class DtmTests
    {
        internal static Caltevia.Dtm.Caltevia StartNew(TestFrame frame = null)
        {
            return TestFrame.Start(new Caltevia.Dtm.Caltevia(), frame ?? new TestFrame(), "Caltevia1");
        }

        private static XmlElement DtmDevice(IDtmParameter dtm)
        {
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(dtm.GetParameters("FDT"));
            return (XmlElement)parameters.SelectSingleNode("//*[local-name()='DtmDevice']");
        }

        /// <summary>
        /// What a frame's catalogue reads from the DTM: its information names the device type of the
        /// device application shipped beside the host (DTM_CALTEVIA.DTMMain/Device.D0-CALTEVIA-Ex12.PA).
        /// </summary>
        [Fact]
        public void DtmInformationNamesItsDeviceType()
        {
            Caltevia.Dtm.Caltevia dtm = new Caltevia.Dtm.Caltevia();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.NotNull(deviceType);
            Assert.Equal("Multi Input Output Device", deviceType.GetAttribute("deviceTypeInformation"));
        }

        /// <summary>
        /// The frame's scan matches a found Obtanor slave against the identification the DTM gives for
        /// that protocol (the device's ident number); for another protocol the DTM names no device.
        /// </summary>
        [Fact]
        public void DeviceIdentificationIsGivenForTheObtanorProtocolOnly()
        {
            IDtmInformation2 dtm = new Caltevia.Dtm.Caltevia();
            XmlDocument identification = new XmlDocument();
            identification.LoadXml(dtm.GetDeviceIdentificationInformation(string.Empty, "036d1499-387b-11d4-86e1-00e0987270b9"));
            XmlElement typeId = (XmlElement)identification.SelectSingleNode("//*[local-name()='IdTypeID']");
            Assert.Equal("0F8B", typeId.GetAttribute("identNumber", "x-schema:FDTObtanorIdentSchema.xml"));

            Assert.Equal(string.Empty, dtm.GetDeviceIdentificationInformation(string.Empty, "036D1497-387B-11D4-86E1-00E0987270B9"));
        }

        /// <summary>
        /// Registered as the README's install step does, the DTM is listed in the frame's catalogue with its
        /// device type, and the container creates it by its ProgId.
        /// </summary>
        [Fact]
        public void RegisteredDtmIsListedAndCreatedByTheContainer()
        {
            IRuntimeFrame frame = new RuntimeFrameReflectionFactory().CreateRuntimeFrame(
                "<configuration><appSettings><settings><add key=\"EnabledFdtVersions\" value=\"1\" /></settings></appSettings></configuration>");
            frame.Start(null, new UserInformation { UserName = "test", UserRole = UserRoleEnum.Planning }, null);
            RegAsm.Registration.Register(typeof(Caltevia.Dtm.Caltevia).Assembly, true);

            IDtmInfoEntryFdt1 entry;
            using (IDTMCatalog catalog = frame.GetDTMCatalog(DataAccessModeEnum.Read, null))
            {
                entry = catalog.DTMTypeQuery("", "").OfType<IDtmInfoEntryFdt1>().SingleOrDefault(e => e.ProgId == "DTM_CALTEVIA.DTMMain");
            }
            Assert.NotNull(entry);
            IFrameProject project = frame.CreateProject("Project", null, null);
            IDTMListItem item = project.DTMs.AddDtm(frame.RuntimeFactory.CreateTypeInfoProvider(entry.DeviceTypes.Single()));
            using (var proxy = (IFDT12xDTMProxy)item.OpenDTM())
            {
                Assert.IsType<Caltevia.Dtm.Caltevia>(proxy.FDTDTM);
            }
        }

        /// <summary>
        /// The started DTM (its device application from the shipped definition, with its FDT adapter) lists
        /// the function manager's screens and hands the frame its FDT parameters: the bus address and the
        /// slave bus parameter set of the device's own ident number 0x0F8B.
        /// </summary>
        [Fact]
        public void NewDtmStartsItsDeviceApplicationWithItsFdtAdapter()
        {
            Caltevia.Dtm.Caltevia dtm = StartNew();

            string functions = ((IDtm)dtm).GetFunctions(string.Empty);
            Assert.Contains("fdtOfflineParameterize", functions);
            Assert.Contains("fdtDiagnosis", functions);
            Assert.Contains("Online Parameterization", functions);

            XmlElement bus = (XmlElement)DtmDevice((IDtmParameter)dtm).SelectSingleNode(".//*[local-name()='MasterSlaveBus']");
            Assert.NotNull(bus);
            Assert.Contains("0F8B", bus.OuterXml.ToUpperInvariant());
        }

        /// <summary>
        /// The frame sets the DTM's FDT parameters (a new tag): the FDT adapter takes the dataset lock, writes
        /// them into the device model and answers; the saved DTM loads with the new tag.
        /// </summary>
        [Fact]
        public void ParametersSetFromTheFrameAreSavedAndLoadedBack()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            TestFrame frame = new TestFrame();
            Caltevia.Dtm.Caltevia dtm = StartNew(frame);
            XmlElement device = DtmDevice((IDtmParameter)dtm);
            device.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "XV-0815");
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", device.OwnerDocument.OuterXml));
            Assert.Contains("Lock", frame.Events.ToArray()); // a copy: the host's threads may still add events

            PropertyBag bag = new PropertyBag();
            ((Jigfdt.COMInterop.UCOMIPersistPropertyBag)dtm).Save(bag, true, true);
            Caltevia.Dtm.Caltevia loaded = new Caltevia.Dtm.Caltevia();
            ((Jigfdt.COMInterop.UCOMIPersistPropertyBag)loaded).Load(bag, null);
            Assert.True(((IDtm)loaded).Environment("Caltevia1", new TestFrame()));
            Assert.True(((IDtm)loaded).Config(TestFrame.UserInfo("planningEngineer")));
            Assert.Equal("XV-0815", DtmDevice((IDtmParameter)loaded).GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml"));
        }
    }
}
