/*
 * Runs the installer executable as its own process against packages built on the fly, then checks
 * where it deploys them and which exit code it returns. Each test instance gets its own temp
 * folder and a random package id prefix. Pack writes zip packages holding a nuspec and one lib
 * file whose text names the id and version. Deployed predicts the target folder under the
 * machine's FDT3 DTM path and records it, and Dispose removes the temp folder and every recorded
 * path. Lib reads a deployed lib file back, so a test can tell which package version ended up
 * where.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace InstallerTool.Tests
{
    // The tool is started as its own process, as the frame starts it: its command line is read
    // once per process. It installs into the FDT3 DTM folder of the machine, so every test uses
    // package ids of its own and removes what it installed.
    public class InstallerToolTests : IDisposable
    {
        /// <summary>
        /// Lies under the common application data folder shared by all users of the machine, which
        /// is why every deployed path is recorded for removal.
        /// </summary>
        private static readonly string Fdt3DtmPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FDT3", "DTMs");
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// "T" plus eight hex digits and a dot, such as T3f9a0c21., so a package id becomes
        /// T3f9a0c21.Flow and cannot clash with real packages or those of other tests.
        /// </summary>
        private readonly string _prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".";
        private readonly List<string> _installed = new List<string>();

        public InstallerToolTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // A recorded path may be a folder or, in the fileInTheWay case, a file, so both are
            // checked; a path the run never created is skipped.
            Directory.Delete(_dir, true);
            foreach (string path in _installed)
            {
                if (Directory.Exists(path)) Directory.Delete(path, true);
                if (File.Exists(path)) File.Delete(path);
            }
        }

        private static (int exitCode, string output) Run(string arguments)
        {
            // The exe is looked for next to the test assembly. Under Mono it is passed, quoted, to
            // the mono runtime as the first argument; otherwise it is started directly.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuaneVelDtmInstaller.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process p = Process.Start(psi))
            {
                // Output is read to the end before WaitForExit, so a full output pipe cannot block
                // the child process while the test waits for it.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output);
            }
        }

        // Writes a NuGet-format package whose one file lib/net48/<id>.dll holds "<id> <version>".
        private string Pack(string folder, string name, string version, string dependencies = "", string extension = ".dtmpkg")
        {
            string id = _prefix + name;
            Directory.CreateDirectory(folder);
            // The file name is id.version plus the extension, such as T3f9a0c21.Flow.1.0.0.dtmpkg;
            // the dependency packages use .nupkg.
            string path = Path.Combine(folder, id + "." + version + extension);
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry(id + ".nuspec").Open()))
                {
                    writer.Write("<?xml version=\"1.0\"?><package xmlns=\"http://schemas.microsoft.com/packaging/2013/05/nuspec.xsd\"><metadata>" +
                                 $"<id>{id}</id><version>{version}</version><authors>a</authors><description>d</description>" +
                                 $"<dependencies>{dependencies}</dependencies></metadata></package>");
                }
                using (var writer = new StreamWriter(zip.CreateEntry("lib/net48/" + id + ".dll").Open()))
                {
                    writer.Write(id + " " + version);
                }
            }
            return path;
        }

        private string Deployed(string name, string version)
        {
            // The folder name is the id and version, such as T3f9a0c21.Flow.1.0.0. It is recorded
            // for Dispose even when a test checks that it does not exist.
            string path = Path.Combine(Fdt3DtmPath, _prefix + name + "." + version);
            _installed.Add(path);
            return path;
        }

        private string Lib(string deployment, string name)
        {
            return File.ReadAllText(Path.Combine(deployment, "lib", "net48", _prefix + name + ".dll"));
        }

        [Fact]
        public void InstallsEveryPackageOfAFolderWithTheLowestMatchingDependency()
        {
            string src = Path.Combine(_dir, "src");
            // Flow needs Common 1.5.0 or higher. Of 1.0.0, 1.6.0 and 2.0.0 in the -nugetsrc
            // folder, the tool must choose 1.6.0, the lowest version that satisfies this, and
            // deploy it into Flow's folder.
            Pack(_dir, "Flow", "1.0.0", $"<dependency id=\"{_prefix}Common\" version=\"1.5.0\" />");
            Pack(_dir, "Level", "2.0.0");
            Pack(src, "Common", "1.0.0", extension: ".nupkg");
            Pack(src, "Common", "1.6.0", extension: ".nupkg");
            Pack(src, "Common", "2.0.0", extension: ".nupkg");
            string flow = Deployed("Flow", "1.0.0"), level = Deployed("Level", "2.0.0");

            var (exitCode, output) = Run($"\"{_dir}\" -nugetsrc:\"{src}\"");

            Assert.True(exitCode == 0, output);
            Assert.Contains("Done.", output);
            Assert.Equal(_prefix + "Flow 1.0.0", Lib(flow, "Flow"));
            Assert.Equal(_prefix + "Common 1.6.0", Lib(flow, "Common"));
            Assert.Equal(_prefix + "Level 2.0.0", Lib(level, "Level"));
            // The package's nuspec must not be copied into the deployment.
            Assert.False(File.Exists(Path.Combine(flow, _prefix + "Flow.nuspec")));
        }

        [Fact]
        public void RefusesAnInstalledPackageUnlessYesIsGiven()
        {
            string package = Pack(_dir, "Flow", "1.0.0");
            string flow = Deployed("Flow", "1.0.0");
            Assert.Equal(0, Run($"\"{package}\"").exitCode);
            // Marks the deployed lib so the test can see whether a later run overwrote it.
            File.WriteAllText(Path.Combine(flow, "lib", "net48", _prefix + "Flow.dll"), "changed");

            // -7 & 0xFF is 249, because exit codes are compared as their low byte. Without -y the
            // existing deployment must stay untouched.
            Assert.Equal(-7 & 0xFF, Run($"\"{package}\"").exitCode);
            Assert.Equal("changed", Lib(flow, "Flow"));

            Assert.Equal(0, Run($"\"{package}\" -y").exitCode);
            Assert.Equal(_prefix + "Flow 1.0.0", Lib(flow, "Flow"));
        }

        [Fact]
        public void AMissingDependencyFailsAndLeavesNoFolderBehind()
        {
            // [2.0.0] demands exactly 2.0.0, but only Common 1.0.0 lies next to the package.
            string package = Pack(_dir, "Flow", "1.0.0", $"<dependency id=\"{_prefix}Common\" version=\"[2.0.0]\" />");
            Pack(_dir, "Common", "1.0.0", extension: ".nupkg");

            var (exitCode, output) = Run($"\"{package}\"");

            // -11 & 0xFF is 245. The output must name the missing id, and Flow's folder must not
            // exist afterwards.
            Assert.Equal(-11 & 0xFF, exitCode);
            Assert.Contains(_prefix + "Common", output);
            Assert.False(Directory.Exists(Deployed("Flow", "1.0.0")));
        }

        [Fact]
        public void SearchesSubfoldersOnlyWithRecursive()
        {
            Pack(Path.Combine(_dir, "sub"), "Flow", "1.0.0");
            string flow = Deployed("Flow", "1.0.0");

            // -4 & 0xFF is 252: without -recursive the package in sub is not found.
            Assert.Equal(-4 & 0xFF, Run($"\"{_dir}\"").exitCode);
            Assert.Equal(0, Run($"\"{_dir}\" -recursive").exitCode);
            Assert.True(Directory.Exists(flow));
        }

        [Theory]
        [InlineData("", -1)]
        [InlineData("-?", 0)]
        [InlineData("a b", -2)]
        [InlineData("/no/such/path", -3)]
        public void CommandLineFailuresGiveTheirExitCodes(string arguments, int expected)
        {
            var (exitCode, output) = Run(arguments);

            Assert.Equal(expected & 0xFF, exitCode);
            // Only the missing path (-3) prints Error:; the empty, -? and two-argument command
            // lines print the syntax text, even -? with exit code 0.
            Assert.Contains(expected == -3 ? "Error:" : "Syntax:", output);
        }

        [Theory]
        [InlineData("notAPackage", -6)]
        [InlineData("fileInTheWay", -8)]
        [InlineData("badDependencyVersion", -10)]
        [InlineData("folderInTheWay", -12)]
        public void PackageFailuresGiveTheirExitCodes(string failure, int expected)
        {
            // "[1.0" is an unclosed version range, which the tool must reject with -10.
            string package = Pack(_dir, "Flow", "1.0.0", failure == "badDependencyVersion" ? "<dependency id=\"x\" version=\"[1.0\" />" : "");
            string flow = Deployed("Flow", "1.0.0");
            string y = "";
            // A plain text file in place of the zip must give -6.
            if (failure == "notAPackage") File.WriteAllText(package, "text");
            // A file named like the deployment folder blocks its creation and must give -8.
            if (failure == "fileInTheWay") File.WriteAllText(flow, "");
            if (failure == "folderInTheWay")
            {
                // A directory where the lib file must be written blocks the overwrite even with
                // -y, and must give -12.
                Directory.CreateDirectory(Path.Combine(flow, "lib", "net48", _prefix + "Flow.dll"));
                y = " -y";
            }

            var (exitCode, output) = Run($"\"{package}\"" + y);

            // The tool's output is passed as the failure message, so a wrong code shows what the
            // tool printed.
            Assert.True((expected & 0xFF) == exitCode, output);
        }
    }
}
