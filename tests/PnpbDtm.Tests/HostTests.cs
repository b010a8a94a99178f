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
            return TestFrame.Start(new PnpbDtm.Dtm.Dtm(), frame, "Gateway1");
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

        /// <summary>
        /// The frame sets the gateway's Profinet address through its FDT parameters: the FDT adapter writes it into
        /// the device model's dataset (its parameters port) and the DTM's parameters give it back.
        /// </summary>
        [Fact]
        public void FrameSetsTheGatewaysProfinetAddress()
        {
            TestFrame frame = new TestFrame();
            PnpbDtm.Dtm.Dtm dtm = StartNew(frame);
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement network = (XmlElement)parameters.SelectSingleNode("//*[local-name()='Network']");
            network.SetAttribute("nameOfStation", "gateway-7");
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));

            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            Assert.Equal("gateway-7", ((XmlElement)parameters.SelectSingleNode("//*[local-name()='Network']")).GetAttribute("nameOfStation"));
        }

        /// <summary>
        /// The frame opens the offline screen (the function manager's offline parameterization) in the DTM's GUI
        /// control: the device model starts its FDT adapter, which writes the frame's parameters into the dataset,
        /// and the screen is embedded.
        /// </summary>
        [Fact]
        public void FrameOpensTheOfflineScreen()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            PnpbDtm.Dtm.Dtm dtm = StartNew(new TestFrame());
            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement function = functions.SelectNodes("//*[@functionId]").Cast<XmlElement>().First(e => e.OuterXml.Contains("fdtOfflineParameterize"));
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + function.GetAttribute("functionId") + "\" /></FDT>";
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form { Width = 1024, Height = 700 })
            {
                PnpbDtm.Dtm.DtmGui gui = new PnpbDtm.Dtm.DtmGui { Dock = System.Windows.Forms.DockStyle.Fill };
                form.Controls.Add(gui);
                form.Show();
                Assert.True(((IDtmActiveXControl)gui).Init("gui-1", call, (IDtm)dtm));
                for (int i = 0; i < 100 && gui.Controls.Count == 0; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.IsType<PnpbDtm.Gui.Offline.OfflineGui>(gui.Controls.Cast<System.Windows.Forms.Control>().Single());
            }
        }
    }
}
