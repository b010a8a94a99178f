using System;
using System.Collections;
using System.IO;
using BrinoLin.Components.DeviceApplicationServer;
using BrinoLin.Infrastructure.AssemblyUtils;
using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using Xunit;

namespace DeviceApplicationServer.Tests
{
    public class DeviceApplicationServerTests
    {
        private static string OutputFolder
        {
            get { return Path.GetDirectoryName(typeof(DeviceApplicationServerTests).Assembly.Location); }
        }

        private static readonly string Application = Path.Combine(OutputFolder, "TestApplication") + Path.DirectorySeparatorChar;

        // Creates the device application as the host does and initializes it, with the persistent
        // data that another host got or with default data.
        private static IApplicationLifetimeServer Initialize(string instanceId, string configPath, HostClient host, AssemblyResolver resolver, HostClient savedBy = null)
        {
            IApplicationLifetimeServer server = Factory.Create(resolver, "TestDevice", instanceId,
                configPath, Application, Application, new Hashtable(), null);
            server.InitializeRequest(1, host, new Hashtable());
            Assert.Equal("Initialize 1 ok", host.WaitFor("Initialize "));
            if (savedBy == null)
            {
                server.SetDefaultDataRequest(2);
                Assert.Equal("SetDefaultData 2 ok", host.WaitFor("SetDefaultData "));
            }
            else
            {
                server.SetPersistentDataRequest(2, savedBy.PersistentData, savedBy.PersistentDataVersion, savedBy.PersistentDataFormat);
                Assert.Equal("SetPersistentData 2 ok", host.WaitFor("SetPersistentData "));
            }
            return server;
        }

        private static void Stop(IApplicationLifetimeServer server, HostClient host)
        {
            server.ReleaseApplicationRequest(4);
            Assert.Equal("ReleaseApplication 4 ok", host.WaitFor("ReleaseApplication "));
            server.ReleaseNotification();
        }

        private static void WaitForTrace(string start)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < end && !TestProvider.Trace.Lines.Exists(l => l.StartsWith(start, StringComparison.Ordinal)))
                System.Threading.Thread.Sleep(20);
        }

        // The host's start and stop of a device application: the server reads the test
        // application's configuration, loads both modules by their assembly names, starts the
        // host module, which opens the provider's port and gets its service; the service call and
        // its response each run in the queue of the module they belong to.
        [Fact]
        public void DeviceApplicationStartsCallsAServiceAcrossTheQueuesAndStops()
        {
            TestProvider.Trace.Lines.Clear();
            HostClient host = new HostClient();
            using (AssemblyResolver resolver = new AssemblyResolver(new[] { OutputFolder }))
            {
                IApplicationLifetimeServer server = Initialize("Instance1", Application, host, resolver);
                server.InitializeApplicationRequest(3, "DeviceApplicationServer.Tests", null);
                Assert.Equal("InitializeApplication 3 ok", host.WaitFor("InitializeApplication "));

                WaitForTrace("response ");
                Assert.Equal(new[] { "echo hello in Instance1_DeviceApplicationServer.TestProvider",
                                     "response HELLO in Instance1_DeviceApplicationServer.Tests" },
                             TestProvider.Trace.Lines.ToArray());
                Stop(server, host);
            }
        }

        // The host asks for a module's control factory while the application is still being
        // set up: the request is served without disturbing the start, which answers once, when
        // its setup has finished.
        [Fact]
        public void ControlFactoryRequestDuringTheStartLeavesTheStartAlone()
        {
            TestProvider.Trace.Lines.Clear();
            HostClient host = new HostClient();
            using (AssemblyResolver resolver = new AssemblyResolver(new[] { OutputFolder }))
            {
                IApplicationLifetimeServer server = Initialize("Instance6", Application, host, resolver);
                server.InitializeApplicationRequest(3, "DeviceApplicationServer.Tests", null);
                server.GetControlFactoryRequest(6, "DeviceApplicationServer.Tests");
                Assert.Equal("GetControlFactory 6 ok", host.WaitFor("GetControlFactory "));
                Assert.Equal("InitializeApplication 3 ok", host.WaitFor("InitializeApplication "));

                WaitForTrace("response ");
                Assert.Equal(new[] { "echo hello in Instance6_DeviceApplicationServer.TestProvider",
                                     "response HELLO in Instance6_DeviceApplicationServer.Tests" },
                             TestProvider.Trace.Lines.ToArray());
                Stop(server, host);
            }
        }

        // The host saves the running application's data and starts another instance from it:
        // the provider module gets back what it held.
        [Fact]
        public void PersistentDataOfARunningApplicationStartsAnotherOne()
        {
            TestProvider.Trace.Lines.Clear();
            HostClient host = new HostClient();
            using (AssemblyResolver resolver = new AssemblyResolver(new[] { OutputFolder }))
            {
                IApplicationLifetimeServer server = Initialize("Instance2", Application, host, resolver);
                server.InitializeApplicationRequest(3, "DeviceApplicationServer.Tests", null);
                Assert.Equal("InitializeApplication 3 ok", host.WaitFor("InitializeApplication "));
                WaitForTrace("response ");
                server.GetPersistentDataRequest(5);
                Assert.Equal("GetPersistentData 5 ok", host.WaitFor("GetPersistentData "));
                Stop(server, host);

                TestProvider.Trace.Lines.Clear();
                HostClient host2 = new HostClient();
                server = Initialize("Instance3", Application, host2, resolver, host);
                server.InitializeApplicationRequest(3, "DeviceApplicationServer.Tests", null);
                Assert.Equal("InitializeApplication 3 ok", host2.WaitFor("InitializeApplication "));
                Assert.Equal("loaded hello", TestProvider.Trace.Lines[0]);
                Stop(server, host2);
            }
        }

        // Stored data in which the provider module's data is empty text (an empty CDATA
        // section): the application starts from it and the module gets its empty data back.
        [Fact]
        public void StoredEmptyModuleDataStartsTheApplication()
        {
            TestProvider.Trace.Lines.Clear();
            HostClient saved = new HostClient();
            saved.PersistentData = System.Text.Encoding.UTF8.GetBytes(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<DeviceApplicationPersistency Version=\"1\" SubVersion=\"1\">\n" +
                "  <ApplicationModules>\n" +
                "    <ApplicationModule Name=\"DeviceApplicationServer.TestProvider\" Encoding=\"none\" OriginalSize=\"0\" DataEncodingVersion=\"1\" DataEncodingFormat=\"1\"><![CDATA[]]></ApplicationModule>\n" +
                "  </ApplicationModules>\n" +
                "</DeviceApplicationPersistency>");
            saved.PersistentDataVersion = 1;
            saved.PersistentDataFormat = 1;
            HostClient host = new HostClient();
            using (AssemblyResolver resolver = new AssemblyResolver(new[] { OutputFolder }))
            {
                IApplicationLifetimeServer server = Initialize("Instance5", Application, host, resolver, saved);
                server.InitializeApplicationRequest(3, "DeviceApplicationServer.Tests", null);
                Assert.Equal("InitializeApplication 3 ok", host.WaitFor("InitializeApplication "));
                Assert.Equal("loaded ", TestProvider.Trace.Lines[0]);
                Stop(server, host);
            }
        }

        // A required port that the configuration marks as not connected: the host module cannot
        // get its service, and the application's start fails.
        [Fact]
        public void UnconnectedRequiredPortFailsTheStart()
        {
            HostClient host = new HostClient();
            using (AssemblyResolver resolver = new AssemblyResolver(new[] { OutputFolder }))
            {
                IApplicationLifetimeServer server = Initialize("Instance4", Path.Combine(Application, "Unconnected") + Path.DirectorySeparatorChar, host, resolver);
                server.InitializeApplicationRequest(3, "DeviceApplicationServer.Tests", null);
                string response = host.WaitFor("InitializeApplication ");
                Assert.StartsWith("InitializeApplication 3 failed", response);
                Assert.Contains("the requested port is marked as not connected", response);
            }
        }
    }
}
