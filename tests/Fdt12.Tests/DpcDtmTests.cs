using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using PWFdt12BaseDtm.Classes.Fdt12;
using Xunit;

namespace Fdt12.Tests
{
    /// <summary>
    /// The protocol converter DTM (028) as the frame gets it: registered as the install step does (regasm's part, then
    /// its registration function, 033's DtmRegister), listed by the container's catalogue, created by the container
    /// from its registration.
    /// </summary>
    public class DpcDtmTests
    {
        private const string ProgId = "PWFdt12DpcDtm.DtmMain";

        private static IRuntimeFrame StartedFrame()
        {
            IRuntimeFrame frame = new RuntimeFrameReflectionFactory().CreateRuntimeFrame(
                "<configuration><appSettings><settings><add key=\"EnabledFdtVersions\" value=\"1\" /></settings></appSettings></configuration>");
            frame.Start(null, new UserInformation { UserName = "test", UserRole = UserRoleEnum.Planning }, null);
            return frame;
        }

        private static IDtmInfoEntryFdt1 Registered(IRuntimeFrame frame)
        {
            RegAsm.Registration.Register(typeof(PWFdt12DpcDtm.Classes.PWFdt12DpcDtm).Assembly, true);
            using (IDTMCatalog catalog = frame.GetDTMCatalog(DataAccessModeEnum.Read, null))
            {
                return catalog.DTMTypeQuery("", "").OfType<IDtmInfoEntryFdt1>().SingleOrDefault(e => e.ProgId == ProgId);
            }
        }

        [Fact]
        public void RegisteredDtmIsListedInTheCatalogue()
        {
            IRuntimeFrame frame = StartedFrame();

            IDtmInfoEntryFdt1 entry = Registered(frame);

            Assert.NotNull(entry);
            Assert.Equal(new System.Version(1, 2), entry.FdtVersion);
            Assert.Equal("{E05864C9-D888-4769-B961-7D5E11E8A416}", entry.DeviceTypes.Single().Id.ToString("B").ToUpperInvariant());
        }

        [Fact]
        public void DtmCreatedByTheContainer_OffersNoDeviceTypeOutsideItsFrame()
        {
            IRuntimeFrame frame = StartedFrame();
            IDtmInfoEntryFdt1 entry = Registered(frame);
            IFrameProject project = frame.CreateProject("Project", null, null);
            IDTMListItem item = project.DTMs.AddDtm(frame.RuntimeFactory.CreateTypeInfoProvider(entry.DeviceTypes.Single()));

            object dtm;
            using (var proxy = (IFDT12xDTMProxy)item.OpenDTM())
            {
                dtm = proxy.FDTDTM;
            }
            Assert.IsType<PWFdt12DpcDtm.Classes.PWFdt12DpcDtm>(dtm);

            // The frame starts the new DTM.
            var container = new FrameContainer { Dtm = (UCOMIPersistPropertyBag)dtm };
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            Assert.True(((IDtm2)dtm).Environment2("DPC1", container, ""));

            // The DTM accepts only its own frame (the process QuaneVel.EXE whose product is the fdtCONTAINER
            // component, version 4.0.23104 on); here the host process is Mono, so its information lists no device
            // type and the HART device type that it would offer is refused.
            Assert.NotEqual("QuaneVel.EXE", Process.GetCurrentProcess().MainModule.ModuleName, System.StringComparer.OrdinalIgnoreCase);
            XDocument info = XDocument.Parse(((IDtmInformation)dtm).GetInformation());
            Assert.Equal("QuaneVel Protocol Converter", (string)info.Descendants(FrameContainer.Fdt + "VersionInformation").First().Attribute("name"));
            Assert.Empty(info.Descendants(FrameContainer.Fdt + "DtmDeviceType"));

            var hart = new XElement(FrameContainer.Fdt + "DtmDeviceType",
                                    new XElement(FrameContainer.Fdt + "VersionInformation", new XAttribute("name", "QuaneVel Protocol Converter HART")));
            Assert.False(((IDtm)dtm).InitNew(FrameContainer.DeviceTypeDocument(hart)));
            Assert.Equal(enumFdtState.NewEnabled, ((PWDtmBase)dtm).FdtState);
            Assert.Equal("", ((IDtm)dtm).GetFunctions(""));
            Assert.Null(((IDtmChannel)dtm).GetChannels());
        }
    }
}
