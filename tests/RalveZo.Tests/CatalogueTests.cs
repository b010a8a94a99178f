using System.Linq;
using OEMFDTContainer.Runtime;
using Xunit;

namespace RalveZo.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// Registered as the README's install step does (regasm's part and the DTM's registration function), the
        /// DTM is listed in the frame's catalogue with its device type, and the container creates it by its ProgId.
        /// </summary>
        [Fact]
        public void RegisteredDtmIsListedAndCreatedByTheContainer()
        {
            IRuntimeFrame frame = new RuntimeFrameReflectionFactory().CreateRuntimeFrame(
                "<configuration><appSettings><settings><add key=\"EnabledFdtVersions\" value=\"1\" /></settings></appSettings></configuration>");
            frame.Start(null, new UserInformation { UserName = "test", UserRole = UserRoleEnum.Planning }, null);
            RegAsm.Registration.Register(typeof(RalveZo.Dtm.RalveZo).Assembly, true);

            IDtmInfoEntryFdt1 entry;
            using (IDTMCatalog catalog = frame.GetDTMCatalog(DataAccessModeEnum.Read, null))
            {
                entry = catalog.DTMTypeQuery("", "").OfType<IDtmInfoEntryFdt1>().SingleOrDefault(e => e.ProgId == "DTM_RALVEZO.DTMMain");
            }
            Assert.NotNull(entry);
            Assert.Single(entry.DeviceTypes);

            IFrameProject project = frame.CreateProject("Project", null, null);
            IDTMListItem item = project.DTMs.AddDtm(frame.RuntimeFactory.CreateTypeInfoProvider(entry.DeviceTypes.Single()));
            using (var proxy = (IFDT12xDTMProxy)item.OpenDTM())
            {
                Assert.IsType<RalveZo.Dtm.RalveZo>(proxy.FDTDTM);
            }
        }
    }
}
