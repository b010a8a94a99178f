using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// The device catalogue of the frame as the kernel, PWDO and the container stand-in make it
    /// from the registered DTMs; a start answers the catalogue question (update after a new
    /// installation) with Yes, as a user who wants the new DTMs does, unless a test says otherwise.
    /// </summary>
    public class DeviceCatalogueTests
    {
        private const string CPROFINET = "DFC98364-DAB8-493B-BB92-23B3F92FEBCD";

        private static IQuaneVelCatalogueNode Entry(clsQuaneVelApplication application, string name)
        {
            return application.SOLRIREL.Catalogue.Collection.SingleOrDefault(n => n.Name == name);
        }

        // Each device type of a DTM is an entry named, made and versioned as its DTM tells, with
        // the bus categories it supports and requires.
        [Fact]
        public void Catalogue_ListsEachDeviceTypeOfTheDtmsByItsOwnNameWithItsProtocols()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("Calveto.Dtm", "PnioComm.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    string[] calveto = { "DORTADOR11-*-IA08-*", "DORTADOR11-*-IA16-*", "DORTADOR11-*-IA24-*", "DORTADOR11-*-IC08-*", "DORTADOR11-*-IC16-*", "DORTADOR11-*-IC24-*" };
                    foreach (IQuaneVelCatalogueNode node in calveto.Select(n => Entry(application, n)))
                    {
                        Assert.Equal("Dordevel+Quadalio", node.Vendor);
                        Assert.Equal("1.0.0.0", node.DeviceTypeVersion);
                        Assert.Equal(CPROFINET, node.RequiredProtocols.Single().Id);
                    }
                    Assert.Equal(CPROFINET, Entry(application, "PNIO CommDTM").SupportedProtocols.Single().Id);
                }, answer: DialogResult.Yes);
            });
        }

        // The next start builds the catalogue from the stored one (it once ended with "Value
        // cannot be null"), also when the update of a DTM registered since is refused (the
        // same), and the start after offers that update again.
        [Fact]
        public void NextStart_UsesTheStoredCatalogue_AndANewlyRegisteredDtmIsAdded()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm");
                // RalveZo is new to the stored catalogue, whichever test of the run registered it before
                RegAsm.Registration.Unregister(Assembly.LoadFrom(Path.Combine(Installation.RepoRoot, "bin", "RalveZo.Dtm.dll")));
                ProjectTests.Run("", (application, mainWindow) => { }, answer: DialogResult.Yes);
                Devices.Register("RalveZo.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    Assert.NotNull(Entry(application, "PNIO CommDTM"));
                    Assert.Null(Entry(application, "D0-TI-Ex8.PA"));
                }, answer: DialogResult.No);
                ProjectTests.Run("", (application, mainWindow) => Assert.NotNull(Entry(application, "D0-TI-Ex8.PA")), answer: DialogResult.Yes);
            });
        }

        // A gateway (PnpbDtm) requires Profinet, which PnioComm's channel supports; at the
        // project's top nothing offers it, and the add is refused.
        [Fact]
        public void PnpbDtmUnderPnioCommsChannel_IsAdded_AndAtTheTopRefused()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm", "PnpbDtm.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    IQuaneVelProjectNode pniocomm = Devices.Add(mainWindow, null, "PNIO CommDTM");
                    Assert.NotNull(Devices.Add(mainWindow, Devices.Channel(pniocomm), "HD2-GTR-4PA.PN"));
                    Installation.Messages.Clear();
                    Assert.Null(Devices.Add(mainWindow, null, "HD2-GTR-4PA.PN"));
                    Assert.NotEmpty(Installation.Messages);
                }, answer: DialogResult.Yes);
            });
        }
    }
}
