/*
 * Runs the update manager against a local update server. UpdateEnvironment builds two package
 * folders, starts the server on a free loopback port, writes its catalogue address into the
 * registry, and only then initialises the kernel, whose update manager reads that address.
 * UpdateManagerTestBase shares the environment as a class fixture and gives helpers for
 * refreshing, finding packages, polling and downloading. RefreshTests check the catalogue and its
 * signature; DownloadTests pause, resume, refuse and install packages. The server's ChunkDelay is
 * shared: the base constructor sets it to zero before each test, and tests raise it to slow a
 * download down.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using IxmeLix5;
using Microsoft.Win32;
using Moq;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using PWUpdateServer;
using SOLRIREL.Tests;
using Xunit;

namespace UpdateManager.Tests
{
    /// <summary>
    /// The stand-in update server on a free loopback port, serving two packages made from folders
    /// (a tool, and a DTM with one catalogue node), and the kernel initialised as the UI kernel does
    /// it, its update manager pointed at the server by the registry value UpdateManagerServerAddress.
    /// </summary>
    public sealed class UpdateEnvironment : IDisposable
    {
        /// <summary>
        /// Written into the catalogue; the refresh test compares the catalogue node's DTMId with
        /// it.
        /// </summary>
        public const string DtmId = "{7D1A3B52-9C44-4E0B-A1F3-5B2C6E8D9F01}";
        public readonly ProgramEnvironment Program = new ProgramEnvironment();
        public readonly string PackageFolder;
        public readonly string ServedFolder;
        /// <summary>
        /// A new name per run, so the file the install test waits for can only come from this run.
        /// </summary>
        public readonly string ToolFile = "UpdateManagerTest-" + Guid.NewGuid().ToString("N") + ".txt";
        public readonly int Port;
        public UpdateServer Server;
        public readonly IQuaneVelKernel Kernel;

        public UpdateEnvironment()
        {
            PackageFolder = Path.Combine(Program.Folder, "packages");
            ServedFolder = Path.Combine(Program.Folder, "served");
            string tool = Path.Combine(PackageFolder, "ToolPackage");
            Directory.CreateDirectory(Path.Combine(tool, "tools"));
            File.WriteAllText(Path.Combine(tool, "tools", ToolFile), "installed by the update manager");
            // incompressible data, so the download takes a while on the slow line
            byte[] data = new byte[2 * 1024 * 1024];
            // Seed 1 gives the same bytes on every run.
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(tool, "tools", "data.bin"), data);
            // The refresh test expects 2.1.0 as this package's InstallVersion.
            File.WriteAllText(Path.Combine(tool, "version.txt"), "2.1.0");
            string dtm = Path.Combine(PackageFolder, "DtmPackage");
            Directory.CreateDirectory(dtm);
            File.WriteAllText(Path.Combine(dtm, "readme.txt"), "a DTM");
            // One DTM with one catalogue node and one protocol; the refresh test expects exactly
            // these.
            File.WriteAllText(Path.Combine(dtm, "catalogue.xml"),
                "<DTMS><DTM DTMId=\"" + DtmId + "\" Name=\"Stand-in DTM\">" +
                "<CATALOGUENODE Name=\"Stand-in device\" DTMId=\"" + DtmId + "\" Vendor=\"Stand-in\" DTMVersion=\"3.0\" ProgId=\"StandIn.Dtm\">" +
                "<SUPPORTEDPROTOCOL Id=\"{036D1498-387B-11D4-86E1-00E0987270B9}\" Name=\"HART\" /></CATALOGUENODE></DTM></DTMS>");

            // Port 0 lets the system choose a free port; the listener is stopped at once so the
            // server can bind it, and the number is kept for later restarts.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The server must be running before the registry value is written, since that value is
            // its CatalogueAddress.
            StartServer(null);

            // Written before the kernel is loaded, so the update manager is set up with this
            // address.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProgramEnvironment.RegistryRoot + @"\SOLRIREL"))
            {
                key.SetValue("UpdateManagerServerAddress", Server.CatalogueAddress);
            }
            // the "GUI thread" runs actions with arguments at once too (the window's initialisation)
            Mock.Get(Program.UiKernel.Object.GUIThreadInvoker).Setup(i => i.BeginInvoke(It.IsAny<Delegate>(), It.IsAny<object[]>()))
                .Returns((Delegate d, object[] args) => ProgramEnvironment.Done(d.DynamicInvoke(args), null, null));
            Kernel = Program.LoadKernel();
            IQuaneVelKernelInt kernelint = (IQuaneVelKernelInt)Kernel;
            // Unlike InitialisedKernel, a failed initialisation fails the fixture itself.
            Assert.True(kernelint.EndInitialise(kernelint.BeginInitialise(Program.UiKernel.Object, null, null)));
            kernelint.EndInitialiseDeviceObjectList(kernelint.BeginInitialiseDeviceObjectList(false, null, null));
        }

        /// <summary>
        /// (Re)starts the server on the same port; signingkey null: the stand-in's own key.
        /// </summary>
        public void StartServer(RSA signingkey)
        {
            // The old server is disposed first, because the new one binds the same port.
            if (Server != null)
            {
                Server.Dispose();
            }
            Server = new UpdateServer(PackageFolder, ServedFolder, Port, null, signingkey);
            Server.Start();
        }

        /// <summary>
        /// The interface used by the tests, taken from the kernel's update manager on each access.
        /// </summary>
        public IQuaneVelUpdateManager2 Manager => (IQuaneVelUpdateManager2)((IQuaneVelKernel2)Kernel).UpdateManager;

        public void Dispose()
        {
            Server.Dispose();
            // Removes the tools folder the install test unpacks into the program folder.
            string installed = Path.Combine(Program.ProgramFolder, "tools");
            if (Directory.Exists(installed))
            {
                Directory.Delete(installed, true);
            }
            Program.Dispose();
        }
    }

    /// <summary>
    /// What the tests of the update manager share.
    /// </summary>
    public abstract class UpdateManagerTestBase : IClassFixture<UpdateEnvironment>
    {
        protected readonly UpdateEnvironment m_Env;

        protected UpdateManagerTestBase(UpdateEnvironment env)
        {
            m_Env = env;
            // Undoes a delay that a previous test may have raised.
            m_Env.Server.ChunkDelay = 0;
            // A program has one update manager; each test class here has its own, and the
            // serializer keeps the cache folder of the last one made: the class's own is set.
            SOLRIREL.UpdateManager.Serializer.Statics.LocalCachePath = ((SOLRIREL.UpdateManager.clsPWUpdateManager)Manager).LocalCachePath;
        }

        protected IQuaneVelUpdateManager2 Manager => m_Env.Manager;

        protected void Refresh()
        {
            // Begin and End back to back make the refresh synchronous.
            Manager.EndRefresh(Manager.BeginRefresh(false, null, null));
        }

        protected IQuaneVelUpdatePackage Package(string name)
        {
            // Single fails if no package or more than one has the name.
            return Manager.UpdatePackageList.Single(p => p.Name == name);
        }

        protected static void WaitFor(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition is checked before the clock, so a condition that turns true still
            // passes; otherwise it polls every 20 ms and fails after 60 seconds.
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        protected void Download(IQuaneVelUpdatePackage package)
        {
            // Any earlier download of the package is discarded first, so each download starts
            // over.
            Manager.EndDiscardPackageDownload(Manager.BeginDiscardPackageDownload(package, null, null));
            // Only the start is awaited; callers poll the package's state for the end.
            Assert.True(Manager.EndStartResumeDownload(Manager.BeginStartResumeDownload(package, null, null)));
        }

        protected string CachedFile(IQuaneVelUpdatePackage package)
        {
            // Single fails unless exactly one cached zip has the same hash as the served package.
            return Directory.GetFiles(((SOLRIREL.UpdateManager.clsPWUpdateManager)Manager).LocalCachePath, "*.zip")
                            .Single(f => clsFile.GetFileHash(f) == clsFile.GetFileHash(Path.Combine(m_Env.ServedFolder, "packages", package.Name + ".zip")));
        }

    }

    /// <summary>
    /// Refreshing the server catalogue.
    /// </summary>
    public class RefreshTests : UpdateManagerTestBase
    {
        public RefreshTests(UpdateEnvironment env) : base(env)
        {
        }

        [Fact]
        public void Refresh_ListsTheServersPackagesAndTheCatalogueNodesOfItsDtms()
        {
            Refresh();

            // A good refresh leaves no server error.
            Assert.Null(Manager.ServerError);
            // Sorted by name, so the list's own order does not matter.
            Assert.Equal(new[] { "DtmPackage", "ToolPackage" }, Manager.UpdatePackageList.Select(p => p.Name).OrderBy(n => n));
            IQuaneVelUpdatePackage tool = Package("ToolPackage");
            Assert.Equal("2.1.0", tool.InstallVersion);
            Assert.Equal(QuaneVelEnumUpdateInfoType.ID_OTHER, tool.UpdateInfoType);
            IQuaneVelCatalogueNode node = Manager.UpdateCatalogue.Collection.Single();
            Assert.Equal("Stand-in device", node.Name);
            Assert.Equal(UpdateEnvironment.DtmId, node.DTMId);
            Assert.Equal("HART", node.SupportedProtocols.Single().Name);
            // The catalogue node links to the very package object of this refresh.
            Assert.Same(Package("DtmPackage"), ((IQuaneVelCatalogueNode4)node).UpdatePackage);
        }

        [Fact]
        public void Refresh_RefusesACatalogueWhoseSignatureDoesNotVerify()
        {
            Refresh();
            // The count before the bad refresh, for the check after it.
            Assert.Equal(2, Manager.UpdatePackageList.Count);
            using (RSA otherkey = RSA.Create())
            {
                // A server signing with another key makes the catalogue fail verification; finally
                // restarts it with its own key for the tests that follow.
                m_Env.StartServer(otherkey);
                try
                {
                    Refresh();
                }
                finally
                {
                    m_Env.StartServer(null);
                }
            }

            // The error text names the failed VerifyXml.
            Assert.Contains("VerifyXml failed", Manager.ServerError.Message);
            Assert.NotNull(Manager.ServerErrorDate);
            // the packages of the last good refresh stay
            Assert.Equal(2, Manager.UpdatePackageList.Count);
        }
    }

    /// <summary>
    /// Downloading and installing the packages of one refresh (a refresh makes new package
    /// objects, so the tests keep the packages of the first).
    /// </summary>
    public class DownloadTests : UpdateManagerTestBase
    {
        /// <summary>
        /// The library name __Internal resolves the function in the running process itself.
        /// </summary>
        [DllImport("__Internal")]
        private static extern int mono_runtime_set_main_args(int argc, string[] argv);

        public DownloadTests(UpdateEnvironment env) : base(env)
        {
            // Only the first test instance refreshes; later ones reuse its package objects.
            if (Manager.UpdatePackageList.Count == 0)
            {
                Refresh();
            }
        }

        [Fact]
        public void Download_PausesResumesAndChecksTheHash()
        {
            IQuaneVelUpdatePackage tool = Package("ToolPackage");
            // A ChunkDelay of 100 slows the download so the pause lands in the middle of it.
            m_Env.Server.ChunkDelay = 100;
            Download(tool);
            WaitFor(() => tool.DownloadProgress > 0, "the first bytes");

            // Pause returns true and the state shows PauseLoading.
            Assert.True(Manager.EndPauseDownload(Manager.BeginPauseDownload(tool, null, null)));
            Assert.Equal(QuaneVelEnumUpdateInfoDownloadState.PauseLoading, tool.DownloadState);
            Thread.Sleep(300);   // a chunk read before the pause is still written
            float paused = tool.DownloadProgress;
            // Progress is a percentage: a value between 0.01 and 99 means the pause fell inside
            // the download.
            Assert.InRange(paused, 0.01f, 99f);
            Thread.Sleep(300);
            // Still the same after another 300 ms, so nothing is written while paused.
            Assert.Equal(paused, tool.DownloadProgress);

            m_Env.Server.ChunkDelay = 0;
            // The same start call resumes a paused download.
            Assert.True(Manager.EndStartResumeDownload(Manager.BeginStartResumeDownload(tool, null, null)));
            WaitFor(() => tool.DownloadState == QuaneVelEnumUpdateInfoDownloadState.Loaded, "the download");
            // An empty Error means the finished file passed its checks.
            Assert.Equal("", tool.Error);
            // the resumed part was appended to the paused one: the file is the served package
            Assert.NotNull(CachedFile(tool));
        }

        [Fact]
        public void Download_PausesWhileTheServerStalls()
        {
            IQuaneVelUpdatePackage tool = Package("ToolPackage");
            long length = new FileInfo(Path.Combine(m_Env.ServedFolder, "packages", "ToolPackage.zip")).Length;
            // the server's chunks (64 KiB) on disk
            Func<long> chunks = () => (long)Math.Round(tool.DownloadProgress * length / 100) / 65536;
            m_Env.Server.ChunkDelay = 100;
            Download(tool);
            WaitFor(() => chunks() > 0, "the first chunk");
            // the chunk the server sends next is its last for 30 s
            m_Env.Server.ChunkDelay = 30000;
            // The chunk after the current one is the last before the stall, so once it is on disk
            // the server has stopped sending.
            long stall = chunks() + 1;
            WaitFor(() => chunks() >= stall, "the chunk before the stall");

            Stopwatch watch = Stopwatch.StartNew();
            Assert.True(Manager.EndPauseDownload(Manager.BeginPauseDownload(tool, null, null)));
            // Pause must return within 10 s although the server sends nothing for 30 s.
            Assert.InRange(watch.Elapsed, TimeSpan.Zero, TimeSpan.FromSeconds(10));
            Assert.Equal(QuaneVelEnumUpdateInfoDownloadState.PauseLoading, tool.DownloadState);

            m_Env.Server.ChunkDelay = 0;
            Assert.True(Manager.EndStartResumeDownload(Manager.BeginStartResumeDownload(tool, null, null)));
            WaitFor(() => tool.DownloadState == QuaneVelEnumUpdateInfoDownloadState.Loaded, "the download");
            Assert.Equal("", tool.Error);
            Assert.NotNull(CachedFile(tool));
        }

        [Fact]
        public void Download_RefusesAPackageWhoseHashDoesNotMatch()
        {
            IQuaneVelUpdatePackage dtm = Package("DtmPackage");
            string served = Path.Combine(m_Env.ServedFolder, "packages", "DtmPackage.zip");
            byte[] original = File.ReadAllBytes(served);
            // Three bytes are appended so the served file's hash no longer matches.
            File.WriteAllBytes(served, original.Concat(new byte[] { 1, 2, 3 }).ToArray());
            try
            {
                Download(dtm);
                // A non-empty error shows the hash check has run.
                WaitFor(() => dtm.Error != "", "the refusal");
            }
            finally
            {
                // The served file is put back in finally for later tests.
                File.WriteAllBytes(served, original);
            }
            Assert.Equal("Filehash invalid", dtm.Error);
            Assert.Equal(QuaneVelEnumUpdateInfoDownloadState.NotLoaded, dtm.DownloadState);
            // the refused file is not kept
            Assert.DoesNotContain(Directory.GetFiles(((SOLRIREL.UpdateManager.clsPWUpdateManager)Manager).LocalCachePath), f => new FileInfo(f).Length == original.Length + 3);
        }

        [Fact]
        public void Install_RunsTheInstallerOnTheDownloadedPackage()
        {
            IQuaneVelUpdatePackage tool = Package("ToolPackage");
            Download(tool);
            WaitFor(() => tool.DownloadState == QuaneVelEnumUpdateInfoDownloadState.Loaded, "the download");

            // The installer lies beside the program (Application.ExecutablePath). Here the program
            // is the test host of the SDK, so the process is told that it was started from the
            // program folder (the test's output, which holds the installer stand-in).
            string[] args = Environment.GetCommandLineArgs();
            // Sets the process's command line to a single argument, the program's path in the
            // program folder.
            mono_runtime_set_main_args(1, new[] { Path.Combine(m_Env.Program.ProgramFolder, "QuaneVel.exe") });
            try
            {
                Manager.EndInstall(Manager.BeginInstall(tool, true, null, null));
            }
            finally
            {
                // Restores the real arguments even if the install throws.
                mono_runtime_set_main_args(args.Length, args);
            }

            string installed = Path.Combine(m_Env.Program.ProgramFolder, "tools", m_Env.ToolFile);
            // The file can appear after EndInstall returns, so the test polls for it.
            WaitFor(() => File.Exists(installed), "the installer to unpack " + installed);
            Assert.Equal("", tool.Error);
        }
    }
}
