using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using Xunit;

namespace WELMELOR.Tests
{
    // FDT 3 DTM packages that lie in the FDT3Package folder are installed when PWDO starts: it
    // runs the DTM installation tool from <program>/Fdt3/DtmInstaller, which installs into the
    // machine's FDT3 DTM folder, where the catalogue finds them. Each test uses package ids of its
    // own and removes what it installed.
    public class Fdt3InstallTests : IDisposable
    {
        private static readonly string CommonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        private static readonly string Fdt3DtmPath = Path.Combine(CommonData, "FDT3", "DTMs");
        private static readonly string PackagePath = Path.Combine(CommonData, @"QuaneVel Consortium e.V\", "FDT3Package");
        private readonly string m_Id = "WelmelorTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly List<string> m_Remove = new List<string>();
        // The package folder is the machine's, beside the folders that a run of its own can have: test runs side by
        // side take turns with it.
        private readonly PackageFolderTurn m_Turn = new PackageFolderTurn();

        public Fdt3InstallTests()
        {
            // The tool and what it needs lie where PWDO looks for it: the build puts them there (WELMELOR.Tests.csproj).
            if (!Directory.Exists(PackagePath))
            {
                // Created for the test, removed with what PWDO recorded in it.
                Directory.CreateDirectory(PackagePath);
                m_Remove.Add(Path.GetDirectoryName(PackagePath.TrimEnd('\\', '/')));
            }
        }

        public void Dispose()
        {
            foreach (string path in m_Remove)
            {
                if (Directory.Exists(path)) Directory.Delete(path, true);
                if (File.Exists(path)) File.Delete(path);
            }
            m_Turn.Dispose();
        }

        // A NuGet-format package whose one file lib/net48/<id>.dll holds "<id> <version>".
        private string Pack(string version, bool valid = true)
        {
            string path = Path.Combine(PackagePath, m_Id + "." + version + ".dtmpkg");
            m_Remove.Add(path);
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                if (valid)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(m_Id + ".nuspec").Open()))
                    {
                        writer.Write("<?xml version=\"1.0\"?><package xmlns=\"http://schemas.microsoft.com/packaging/2013/05/nuspec.xsd\"><metadata>" +
                                     $"<id>{m_Id}</id><version>{version}</version><authors>a</authors><description>d</description></metadata></package>");
                    }
                }
                using (var writer = new StreamWriter(zip.CreateEntry("lib/net48/" + m_Id + ".dll").Open()))
                {
                    writer.Write(m_Id + " " + version);
                }
            }
            m_Remove.Add(Path.Combine(Fdt3DtmPath, m_Id + "." + version));
            return path;
        }

        [Fact]
        public void PackageInTheFdt3PackageFolderIsInstalledAtStartAndListed()
        {
            Pack("1.2.0");
            using (var env = new PwdoEnvironment(true))
            {
                IQuaneVelDeviceInt device = env.StartDevice();

                Assert.Empty(env.Messages);
                Assert.True(File.Exists(Path.Combine(Fdt3DtmPath, m_Id + ".1.2.0", "lib", "net48", m_Id + ".dll")));
                IQuaneVelCatalogueNode node = Assert.Single(PwdoEnvironment.ScanCatalogue(device), n => n.Name == m_Id);
                Assert.Equal(Path.Combine(Fdt3DtmPath, m_Id + ".1.2.0"), node.DtmRootPath);
            }
        }

        // A package without manifest is refused by the tool (no deployment path without the
        // package's id): its exit code becomes the code's message, and nothing is installed.
        [Fact]
        public void PackageTheToolRefusesGivesItsMessage()
        {
            Pack("1.0.0", false);
            using (var env = new PwdoEnvironment(true))
            {
                IQuaneVelDeviceInt device = env.StartDevice();

                string message = Assert.Single(env.Messages);
                Assert.StartsWith("Failed to install dtm <" + m_Id + ".1.0.0.dtmpkg> Error: Could not determine the DTMs deployment path", message);
                Assert.False(Directory.Exists(Path.Combine(Fdt3DtmPath, m_Id + ".1.0.0")));
                Assert.DoesNotContain(PwdoEnvironment.ScanCatalogue(device), n => n.Name == m_Id);
            }
        }
    }
}
