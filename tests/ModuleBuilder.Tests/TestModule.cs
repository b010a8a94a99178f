/*
 * Makes the test assembly a module whose main port, TestMainPort, completes each request from the
 * module builder at once with success. The port appends an entry for each step to its static Calls
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;

// The test assembly is the module: its definition names the main port below.
[assembly: ModuleDefinition(StaticMainPort = typeof(ModuleBuilder.Tests.TestMainPort))]

namespace ModuleBuilder.Tests
{
    // The module's main port: it answers the module builder's requests at once and notes what it
    // was asked to do.
    public class TestMainPort : IPortConnectServer
    {
        /// <summary>
        /// Static, so it collects the calls of all instances and all tests until it is cleared.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        public object ModuleBuilderBlackBox { get; set; }

        public void PortInitializeInternals(IStatemachineContribution StatemachineContribution, IModuleDataset ModuleDataset, object StaticMainPort,
            Control Control, IResourceManager ResourceManager, System.Collections.IDictionary ModuleConfig, string ModuleName, string PortInstanceName)
        {
            // Only the module name is kept; the other values passed in are ignored.
            Calls.Add("internals " + ModuleName);
        }

        public void PortInitializeRequest(int RequestId, RequiredServices RequiredServices, IApplicationServer ApplicationServer, IPortConnectClient PortConnectClient)
        {
            // The handlers are hooked before the initialize response, so an activation that comes
            // right after initialization already gets an answer.
            PortConnectClient.PortActivateRequest += id => { Calls.Add("activate"); PortConnectClient.PortActivateResponse(id, CoDIAException.Success); };
            PortConnectClient.PortDeactivateRequest += id => { Calls.Add("deactivate"); PortConnectClient.PortDeactivateResponse(id, CoDIAException.Success); };
            Calls.Add("initialize");
            // Answered synchronously, inside the request call itself.
            PortConnectClient.PortInitializeResponse(RequestId, CoDIAException.Success);
        }

        /// <summary>
        /// No services: the port offers neither a client nor a server.
        /// </summary>
        public IAbstractClient GetServiceClient(string PortAliasName, Type RequestedService) { return null; }

        public IAbstractServer GetService(Type service, IAbstractClient client) { return null; }

        public void OnPersistenceSet() { Calls.Add("persistence set"); }

        public void Dispose() { }
    }
}
