using System.Linq;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using Xunit;

namespace Calveto.Tests
{
    /// <summary>The Calveto DTM as the frame hosts it: created by the container, started from its shipped device application.</summary>
    public class HostTests
    {
        /// <summary>
        /// Registered as the README's install step does, the switch is listed in the frame's
        /// catalogue, and the container creates the DTM by its ProgId.
        /// </summary>
        [Fact]
        public void RegisteredDtmIsListedAndCreatedByTheContainer()
        {
            IRuntimeFrame frame = new RuntimeFrameReflectionFactory().CreateRuntimeFrame(
                "<configuration><appSettings><settings><add key=\"EnabledFdtVersions\" value=\"1\" /></settings></appSettings></configuration>");
            frame.Start(null, new UserInformation { UserName = "test", UserRole = UserRoleEnum.Planning }, null);
            RegAsm.Registration.Register(typeof(Calveto.Dortador.Dtm.Dtm).Assembly, true);

            IDtmInfoEntryFdt1 entry;
            using (IDTMCatalog catalog = frame.GetDTMCatalog(DataAccessModeEnum.Read, null))
            {
                entry = catalog.DTMTypeQuery("", "").OfType<IDtmInfoEntryFdt1>().SingleOrDefault(e => e.ProgId == "DRADARIX.Dtm");
            }
            Assert.NotNull(entry);
            Assert.Single(entry.DeviceTypes);

            IFrameProject project = frame.CreateProject("Project", null, null);
            IDTMListItem item = project.DTMs.AddDtm(frame.RuntimeFactory.CreateTypeInfoProvider(entry.DeviceTypes.First()));
            using (var proxy = (IFDT12xDTMProxy)item.OpenDTM())
            {
                Assert.IsType<Calveto.Dortador.Dtm.Dtm>(proxy.FDTDTM);
            }
        }

        /// <summary>
        /// As a frame does: InitNew with a device type of the DTM's information (the 24-spur IC variant), and the
        /// started DTM (its device application from the shipped definition) lists the function manager's screens.
        /// </summary>
        [Fact]
        public void NewDtmStartsItsDeviceApplicationAndListsItsFunctions()
        {
            Calveto.Dortador.Dtm.Dtm dtm = new Calveto.Dortador.Dtm.Dtm();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = information.SelectNodes("//*[local-name()='DtmDeviceType']").Cast<XmlElement>()
                .Single(e => e.GetAttribute("subDeviceType") == "Dortador-IC24");
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            Assert.True(((IDtm)dtm).Environment("Switch1", new TestFrame()));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));

            string functions = ((IDtm)dtm).GetFunctions(string.Empty);
            Assert.Contains("fdtOfflineParameterize", functions);
            Assert.Contains("Address Management", functions);
        }
    }
}
