using System.Collections;
using System.Threading;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using PrireLin.Infrastructure.Helper;
using Xunit;

namespace ModuleBuilder.Tests
{
    public class ModuleBuilderTests
    {
        public ModuleBuilderTests()
        {
            // The device application server runs the modules in threads marked as its own.
            Thread.SetData(Thread.GetNamedDataSlot(CoDIAThreadHelper.ThreadMarkerName), true);
        }

        // The server builds the module from the assembly's ModuleDefinition and takes it through
        // its lifetime: the main port is created, initialized, activated and deactivated, and every
        // request is answered.
        [Fact]
        public void ModuleIsBuiltFromItsDefinitionAndActivatedAndDeactivated()
        {
            var client = new LifetimeClient();
            var builder = new DeviceApplicationModuleBuilder(client);
            builder.SetAssembly(typeof(TestMainPort).Assembly, null, null);
            IModuleLifetimeServer module = builder.GetModule();

            CodiaResourceManager.RegisterDeviceType("ModuleBuilderTests", "instance");
            IResourceManager resources = CodiaResourceManager.GetResourceManager("ModuleBuilderTests", "instance");
            module.InitializeModuleRequest(1, client, new ApplicationServer(), "TestModule", "App", "instance", new Hashtable(), resources);
            module.InitializeRequest(2);
            module.SetDefaultDataRequest(3);
            module.ActivateRequest(4);
            Assert.Equal(new[] { "internals TestModule", "initialize", "persistence set", "activate" }, TestMainPort.Calls);
            module.DeactivateRequest(5);

            Assert.Equal(new[] { "internals TestModule", "initialize", "persistence set", "activate", "deactivate" }, TestMainPort.Calls);
            Assert.Equal(new[] { "InitializeModule 1 ok", "Initialize 2 ok", "SetDefaultData 3 ok", "Activate 4 ok", "Deactivate 5 ok" }, client.Responses);
        }

        // A request the module's state has no transition for is refused: activating a module
        // that has not been initialized.
        [Fact]
        public void RequestInWrongStateIsRefused()
        {
            var client = new LifetimeClient();
            var builder = new DeviceApplicationModuleBuilder(client);
            builder.SetAssembly(typeof(TestMainPort).Assembly, null, null);
            IModuleLifetimeServer module = builder.GetModule();

            var error = Assert.Throws<AssertionException>(() => module.ActivateRequest(1));

            Assert.Contains("event in wrong state: created, Event: ActivateRequest", error.Message);
            Assert.Empty(client.Responses);
        }

        // An assembly without a ModuleDefinition is no module: the builder refuses it.
        [Fact]
        public void AssemblyWithoutDefinitionIsRefused()
        {
            var builder = new DeviceApplicationModuleBuilder(new LifetimeClient());

            var error = Assert.Throws<AssertionException>(() => builder.SetAssembly(typeof(Assert).Assembly, null, null));

            Assert.Contains("ModuleDefinition", error.Message);
        }
    }
}
