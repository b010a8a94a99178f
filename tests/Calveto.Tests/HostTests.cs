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
        /// Registered as the README's install step does, the switch is listed with its six device types in the frame's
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
            Assert.Equal(6, entry.DeviceTypes.Length);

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

        /// <summary>
        /// The frame sets the switch's Profinet address (its FDT parameters' pnio:Network, written by the FDT adapter
        /// into the offline dataset through the device model's parameters port) and reads it back.
        /// </summary>
        [Fact]
        public void FrameSetsTheSwitchsProfinetAddress()
        {
            Calveto.Dortador.Dtm.Dtm dtm = new Calveto.Dortador.Dtm.Dtm();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = information.SelectNodes("//*[local-name()='DtmDeviceType']").Cast<XmlElement>()
                .Single(e => e.GetAttribute("subDeviceType") == "Dortador-IA08");
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            Assert.True(((IDtm)dtm).Environment("Switch1", new TestFrame()));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));

            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement network = (XmlElement)parameters.SelectSingleNode("//*[local-name()='Network']");
            network.SetAttribute("nameOfStation", "switch-1");
            network.SetAttribute("dynIpAddress", "0");
            network.SetAttribute("ipAddress", "127.0.0.74");
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));

            XmlDocument read = new XmlDocument();
            read.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement readNetwork = (XmlElement)read.SelectSingleNode("//*[local-name()='Network']");
            Assert.Equal("switch-1", readNetwork.GetAttribute("nameOfStation"));
            Assert.Equal("127.0.0.74", readNetwork.GetAttribute("ipAddress"));
        }
    }
}
