/*
 * Drives the FDI add-in through the shared add-in host: each test first writes a one-entry FDIX
 * zip holding a catalog and adds it through clsFDIPackageHelper. It then loads the add-in by its
 * id and builds the FDIPackages view model over it. The constructor fixes the working folder and
 * the IDTM_PACKAGEFOLDER variable, which point the helper and the add-in at the same package
 * store. It also routes the kernel's Action to a Moq mock, so the device catalogue scan that
 * closing the package list starts can be verified.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Moq;
using IxmeLix.FDI.Classes;
using IxmeLix.WPF.Tests;
using PWFDIAddin;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace Addins.Tests
{
    /// <summary>
    /// The FDI add-in (017) as the frame loads it: its device catalogue entry and the package
    /// list's view model over the idtm stand-in (built into bin/FDT/..., found from bin/ as the
    /// working folder), and its search, with the search helper that the window's search box hands
    /// it. The WPF window itself does not run under Mono.
    /// </summary>
    public class FDIAddinTests
    {
        /// <summary>
        /// Passed to m_Host.LoadAddin to pick the FDI add-in out of those the host can load.
        /// </summary>
        private const string CADDINID = "{d34c5cb5-68de-4119-92a2-9d7e672e21d6}";
        /// <summary>
        /// The smallest catalog a package gets here: one device type with one interface and one
        /// supported revision. The package list shows PackageId as the package id, and
        /// ManufacturerName joined by a dot to the Name value as the package name, which is why the
        /// first test expects "Demo Devices.Flow 200".
        /// </summary>
        private const string CCATALOG =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<p:Catalog xmlns:p=\"http://fdi-cooperation.com/2010/package\">\n" +
            "  <PackageId>Demo-Flow-01</PackageId>\n  <Version>2.0.1</Version>\n" +
            "  <ManufacturerName>Demo Devices</ManufacturerName>\n" +
            "  <ListOfDeviceTypes><DeviceType>\n" +
            "    <Name><value>Flow 200</value></Name>\n" +
            "    <ListOfInterfaces><Interface>\n" +
            "      <ListOfCommunicationProfiles><CommunicationProfile>HART</CommunicationProfile></ListOfCommunicationProfiles>\n" +
            "      <Manufacturer>0x6012</Manufacturer><DeviceModel>0x22</DeviceModel>\n" +
            "    </Interface></ListOfInterfaces>\n" +
            "    <ListOfSupportedDeviceRevisions><DeviceRevision>1</DeviceRevision></ListOfSupportedDeviceRevisions>\n" +
            "  </DeviceType></ListOfDeviceTypes>\n" +
            "</p:Catalog>\n";

        private readonly AddinHost m_Host = new AddinHost();
        private readonly Mock<IQuaneVelAction2> m_Action = new Mock<IQuaneVelAction2>();

        public FDIAddinTests()
        {
            Environment.CurrentDirectory = Path.Combine(AddinHost.RepoRoot, "bin");
            // Points the package store at a folder under the host's system folder. It is set in
            // the constructor so that AddPackage and the add-in, which both run later in each
            // test, see the same store.
            Environment.SetEnvironmentVariable("IDTM_PACKAGEFOLDER", Path.Combine(m_Host.SystemFolder, "store"));
            // Without this setup the mocked kernel's Action would return null, and the Verify at
            // the end of the first test would have no mock to check the scan on.
            m_Host.Kernel.Setup(k => k.Action).Returns(m_Action.Object);
        }

        [Fact]
        public void CatalogueEntryManagesThePackagesThatIdtmHolds()
        {
            AddPackage();

            IQuaneVelAddinKernel addin = m_Host.LoadAddin(CADDINID);
            // Assert.Single also fails on two entries, so the add-in must offer exactly one device
            // catalogue entry, and none at all under Extras.
            QuaneVelMenuItem item = Assert.Single(AddinHost.GetMenu(addin, QuaneVelEnumMenuTyp.IsInDeviceCatalogue));
            Assert.Equal("Manage Package(s)", item.Caption);
            Assert.Equal(QuaneVelEnumUserinterfaceType.AddinUI, item.UiTyp);
            Assert.Empty(AddinHost.GetMenu(addin, QuaneVelEnumMenuTyp.Extras));

            FDIPackages model = new FDIPackages((clsPWFDIAddin)addin);
            SearchBox.NewHelper(model);
            PWFDIAddin.Classes.clsFDIPackageItem package = Assert.Single(model.PackageList);
            Assert.Equal("Demo-Flow-01", package.PackageId);
            Assert.Equal("Demo Devices.Flow 200", package.PackageName);
            Assert.False(package.DefaultPackage);
            // The number in this text is the count of listed packages; the text keeps the plural
            // even for one.
            Assert.Equal("1 Packages available.", model.AdditionalInfo);

            package.IsChecked = true;
            // The IsChecked line above marks the package for removal. The second assert asks
            // clsFDIPackageHelper for the store's list afresh, so it checks that the removal
            // reached the package store and not only the view model's list.
            model.CommandRemovePackage.Execute(null);
            Assert.Empty(model.PackageList);
            Assert.Empty(clsFDIPackageHelper.FactoryListFDIPackages().DeviceList);

            // Closing twice must start only one catalogue scan: the Verify with Times.Once fails
            // if the second close starts another one.
            model.CommandCloseUI.Execute(null);
            model.CommandCloseUI.Execute(null);
            m_Action.Verify(a => a.BeginScanDeviceCatalogue(It.IsAny<string>(), It.IsAny<System.Threading.CancellationToken>(), @"CodeWrights\iDTM-FDI QuaneVel", null, null), Times.Once());
        }

        [Fact]
        public void SearchShowsThePackagesThatHoldTheSearchText()
        {
            AddPackage();
            FDIPackages model = new FDIPackages((clsPWFDIAddin)m_Host.LoadAddin(CADDINID));
            SearchBox.NewHelper(model);
            // The lower-case "flow 2" still finds "Demo Devices.Flow 200", so the match ignores
            // case and looks inside the name.
            model.SearchText = "flow 2";
            model.SearchItems();
            Assert.Single(model.PackageList);
            // A text that no package holds empties the list rather than leaving the previous
            // result in place.
            model.SearchText = "Pressure";
            model.SearchItems();
            Assert.Empty(model.PackageList);
        }

        private void AddPackage()
        {
            // The archive is written in the system folder itself, beside the store folder, and
            // FactoryAddFDIPackage is handed its path.
            string file = Path.Combine(m_Host.SystemFolder, "Flow.FDIX");
            using (ZipFile zip = new ZipFile())
            {
                // Only the catalog is written; the one device that AddedDeviceList must hold comes
                // from its single DeviceType.
                zip.AddEntry("fdipackage/catalog.xml", CCATALOG);
                zip.Save(file);
            }
            // Asserted here so that a package the helper does not take fails the test at this
            // point, rather than at the later list checks.
            Assert.Single(clsFDIPackageHelper.FactoryAddFDIPackage(file).AddedDeviceList);
        }
    }
}
