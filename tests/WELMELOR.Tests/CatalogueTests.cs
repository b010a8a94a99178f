using System;
using System.IO;
using System.Linq;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using Xunit;

namespace WELMELOR.Tests
{
    public class CatalogueTests
    {
        // The kernel loads PWDO by its registry values and initialises it: the container starts
        // and, with no DTM installed, the catalogue scan finds nothing.
        [Fact]
        public void StartedDeviceObjectScansAnEmptyCatalogue()
        {
            using (var env = new PwdoEnvironment(false))
            {
                IQuaneVelDeviceInt device = env.StartDevice();

                Assert.Empty(PwdoEnvironment.ScanCatalogue(device));
                Assert.False(device.CatalogueUpdateRequired);
            }
        }

        // An FDT 1.2 DTM registered under the FDT DTM category is listed with its name and
        // ProgId; registering another one afterwards makes the catalogue ask for an update.
        [Fact]
        public void RegisteredFdt12DtmIsListedAndANewOneAsksForAnUpdate()
        {
            Guid first = Guid.NewGuid();
            Guid second = Guid.NewGuid();
            using (var env = new PwdoEnvironment(false))
            {
                try
                {
                    PwdoEnvironment.RegisterFdt12Dtm(first, "Test.FirstDtm", "First DTM");
                    IQuaneVelDeviceInt device = env.StartDevice();

                    IQuaneVelCatalogueNode node = Assert.Single(PwdoEnvironment.ScanCatalogue(device));
                    Assert.Equal("First DTM", node.Name);
                    Assert.Equal("Test.FirstDtm", node.ProgId);
                    Assert.Equal("{" + first.ToString().ToUpper() + "}", node.Id);
                    Assert.False(device.CatalogueUpdateRequired);

                    PwdoEnvironment.RegisterFdt12Dtm(second, "Test.SecondDtm", "Second DTM");
                    Assert.True(device.CatalogueUpdateRequired);
                    // the kernel's catalogue scan, which marks itself beside the container's catalogue
                    File.WriteAllText(env.SettingsFolder + "QUANEVELCATALOGUESCANACTIVE.TXT", "");
                    Assert.Equal(new[] { "First DTM", "Second DTM" }, PwdoEnvironment.ScanCatalogue(device).Select(n => n.Name).OrderBy(n => n));
                }
                finally
                {
                    PwdoEnvironment.UnregisterFdt12Dtm(first);
                    PwdoEnvironment.UnregisterFdt12Dtm(second);
                }
            }
        }
    }
}
