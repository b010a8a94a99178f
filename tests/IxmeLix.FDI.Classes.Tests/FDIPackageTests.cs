/*
 * Adds, lists and removes packages through the package helper, reads a package's catalog and runs
 * the default installer, each test on its own empty package store. The constructor sets the
 * working folder and points IDTM_PACKAGEFOLDER at a fresh temporary folder. MakePackage then
 * writes a zip package into that folder's FDI subfolder, with or without a catalog entry. The
 * helper's results are checked through their lists and their Exception property, not through
 * thrown exceptions.
 */
using System;
using System.IO;
using Ionic.Zip;
using IxmeLix.FDI.Classes;
using IxmeLix.FDI.Classes.Data;
using Xunit;

namespace IxmeLix.FDI.Classes.Tests
{
    // The helper looks for idtm.exe below CommonProgramFilesX86, which is empty under Mono, so the
    // path is taken relative to the working folder: the tests run in the repository's bin/, where
    // the stand-in is built. The stand-in keeps its packages in IDTM_PACKAGEFOLDER.
    public class FDIPackageTests
    {
        /// <summary>
        /// Catalog with one device type that supports revisions 1 and 2; AddedPackageIsListed
        /// expects those revisions back joined as "1,2", and the other tests check the package id
        /// and the device type name.
        /// </summary>
        private const string CCATALOG =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<p:Catalog xmlns:p=\"http://fdi-cooperation.com/2010/package\">\n" +
            "  <PackageId>Demo-Pressure-01</PackageId>\n  <Version>1.2.0</Version>\n" +
            "  <ManufacturerName>Demo Devices</ManufacturerName>\n" +
            "  <ListOfDeviceTypes><DeviceType>\n" +
            "    <Name><value>Pressure 100</value></Name>\n" +
            "    <ListOfInterfaces><Interface>\n" +
            "      <ListOfCommunicationProfiles><CommunicationProfile>HART</CommunicationProfile></ListOfCommunicationProfiles>\n" +
            "      <Manufacturer>0x6012</Manufacturer><DeviceModel>0x12</DeviceModel>\n" +
            "    </Interface></ListOfInterfaces>\n" +
            "    <ListOfSupportedDeviceRevisions><DeviceRevision>1</DeviceRevision><DeviceRevision>2</DeviceRevision></ListOfSupportedDeviceRevisions>\n" +
            "  </DeviceType></ListOfDeviceTypes>\n" +
            "</p:Catalog>\n";

        /// <summary>
        /// Temporary folder of the current test; it holds FDI/ with the package file and store/ for
        /// the installed packages.
        /// </summary>
        private readonly string m_Dir;

        public FDIPackageTests()
        {
            Environment.CurrentDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "bin"));
            // xUnit builds a new instance for each test, so every test gets a new folder and,
            // through the environment variable below, an empty store; the single-element
            // assertions depend on that.
            m_Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_Dir, "FDI"));
            Environment.SetEnvironmentVariable("IDTM_PACKAGEFOLDER", Path.Combine(m_Dir, "store"));
        }

        private string MakePackage(string catalog)
        {
            // Always the same file name, so a second call in one test overwrites the first
            // package.
            string file = Path.Combine(m_Dir, "FDI", "Demo.FDIX");
            using (ZipFile zip = new ZipFile())
            {
                // A null catalog leaves out the catalog entry, which
                // PackageWithoutCatalogFailsWithJoinedDescription relies on; the edd entry is
                // added either way, so the archive is never empty.
                if (catalog != null)
                {
                    zip.AddEntry("fdipackage/catalog.xml", catalog);
                }
                zip.AddEntry("edd/pressure.fm8", "edd");
                zip.Save(file);
            }
            return file;
        }

        [Fact]
        public void AddedPackageIsListed()
        {
            clsFDIPackageAddResult added = clsFDIPackageHelper.FactoryAddFDIPackage(MakePackage(CCATALOG));
            Assert.Null(added.Exception);
            Assert.Empty(added.FailList);
            Assert.Equal("Pressure 100", Assert.Single(added.AddedDeviceList).DeviceTypeName);

            clsFDIPackageListResult list = clsFDIPackageHelper.FactoryListFDIPackages();
            Assert.Null(list.Exception);
            clsFDIPackageDeviceType listed = Assert.Single(list.DeviceList);
            Assert.Equal(added.AddedDeviceList[0].DeviceTypeGuid, listed.DeviceTypeGuid);
            // The catalog's revisions 1 and 2 come back as one comma-separated string.
            Assert.Equal("1,2", listed.DeviceTypeRevisionList);
            Assert.Equal(enumFDILogLevel.Info, list.MessageList[0].Level);
        }

        [Fact]
        public void PackageWithoutCatalogFailsWithJoinedDescription()
        {
            clsFDIPackageAddResult added = clsFDIPackageHelper.FactoryAddFDIPackage(MakePackage(null));
            Assert.Null(added.Exception);
            Assert.Empty(added.AddedDeviceList);
            // The failure text is the helper's parts joined by " - "; the missing entry is
            // reported in FailList, not as an exception.
            Assert.Equal("Not an FDI package - 3 - Entry fdipackage/catalog.xml missing.", Assert.Single(added.FailList).ErrorDescription);
        }

        [Fact]
        public void RemovedPackageIsNoLongerListed()
        {
            string guid = clsFDIPackageHelper.FactoryAddFDIPackage(MakePackage(CCATALOG)).AddedDeviceList[0].DeviceTypeGuid;

            clsFDIPackageRemoveResult removed = clsFDIPackageHelper.FactoryRemoveFDIPackage(guid, "not safe");
            Assert.Null(removed.Exception);
            Assert.Equal(guid, Assert.Single(removed.RemovedList).EddGuid);
            Assert.Empty(clsFDIPackageHelper.FactoryListFDIPackages().DeviceList);
        }

        [Fact]
        public void RemoveWithoutUsableGuidDoesNotStartTheInstaller()
        {
            // Neither argument yields a usable package guid, so the guid list is empty; the helper
            // returns the error in Exception and leaves RemovedList null instead of throwing.
            clsFDIPackageRemoveResult removed = clsFDIPackageHelper.FactoryRemoveFDIPackage("a b", "\"x\"");
            Assert.Equal("Empty packageguidlist not allowed.", removed.Exception.Message);
            Assert.Null(removed.RemovedList);
        }

        [Fact]
        public void CatalogIsReadFromThePackage()
        {
            var catalog = clsFDIPackageHelper.FactoryGetPackageCatalog(MakePackage(CCATALOG));
            Assert.Equal("Demo-Pressure-01", catalog.PackageId);
            var devicetype = Assert.Single(catalog.ListOfDeviceTypes.DeviceTypes);
            Assert.Equal("Pressure 100", devicetype.Name.Value);
            Assert.Equal("HART", devicetype.ListOfInterfaces.Interfaces[0].ListOfCommunicationProfiles.CommunicationProfiles[0]);
        }

        [Fact]
        public void DefaultPackagesAreInstalled()
        {
            MakePackage(CCATALOG);
            // The installer gets the test folder, and MakePackage put the package in its FDI
            // subfolder.
            var installer = new clsQuaneVelDefaultFDIPackageInstaller(m_Dir);
            installer.InstallPackages();
            Assert.Equal("Demo-Pressure-01", Assert.Single(clsFDIPackageHelper.FactoryListFDIPackages().DeviceList).PackageId);
        }
    }
}
