using System.Linq;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using Xunit;

namespace PnpbDtm.Tests
{
    /// <summary>The DTM as the frame hosts it: created by the container, started from its shipped device application.</summary>
    public class HostTests
    {
        private static PnpbDtm.Dtm.Dtm StartNew(TestFrame frame)
        {
            PnpbDtm.Dtm.Dtm dtm = new PnpbDtm.Dtm.Dtm();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.NotNull(deviceType);
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            Assert.True(((IDtm)dtm).Environment("Gateway1", frame));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));
            return dtm;
        }

        /// <summary>
        /// Registered as the README's install step does, the gateway is listed in the frame's catalogue and the
        /// container creates it by its ProgId.
        /// </summary>
        [Fact]
        public void RegisteredDtmIsListedAndCreatedByTheContainer()
        {
            IRuntimeFrame frame = new RuntimeFrameReflectionFactory().CreateRuntimeFrame(
                "<configuration><appSettings><settings><add key=\"EnabledFdtVersions\" value=\"1\" /></settings></appSettings></configuration>");
            frame.Start(null, new UserInformation { UserName = "test", UserRole = UserRoleEnum.Planning }, null);
            RegAsm.Registration.Register(typeof(PnpbDtm.Dtm.Dtm).Assembly, true);

            IDtmInfoEntryFdt1 entry;
            using (IDTMCatalog catalog = frame.GetDTMCatalog(DataAccessModeEnum.Read, null))
            {
                entry = catalog.DTMTypeQuery("", "").OfType<IDtmInfoEntryFdt1>().SingleOrDefault(e => e.ProgId == "PF_HD2GTR4PA_PN.Dtm");
            }
            Assert.NotNull(entry);
            Assert.Single(entry.DeviceTypes);

            IFrameProject project = frame.CreateProject("Project", null, null);
            IDTMListItem item = project.DTMs.AddDtm(frame.RuntimeFactory.CreateTypeInfoProvider(entry.DeviceTypes.Single()));
            using (var proxy = (IFDT12xDTMProxy)item.OpenDTM())
            {
                Assert.IsType<PnpbDtm.Dtm.Dtm>(proxy.FDTDTM);
            }
        }

        /// <summary>
        /// As a frame does: InitNew with the device type of the DTM's information, and the started DTM (its device
        /// application from the shipped definition) lists the function manager's screens.
        /// </summary>
        [Fact]
        public void NewDtmStartsItsDeviceApplicationAndListsItsFunctions()
        {
            PnpbDtm.Dtm.Dtm dtm = StartNew(new TestFrame());

            string functions = ((IDtm)dtm).GetFunctions(string.Empty);
            Assert.Contains("fdtOfflineParameterize", functions);
            Assert.Contains("Online Parameterization", functions);
            Assert.Contains("Topology Scan", functions);
        }
    }
}
