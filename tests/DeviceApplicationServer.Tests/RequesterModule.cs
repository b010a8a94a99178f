/*
 * Registers a host module whose main port needs an IEchoServer under the alias "Echo" and calls it
 * when the port is activated. EchoClient receives the answer and records it in the test trace
 * along with the module it ran in. Initialization gets the echo server from the required services,
 * attaches the activation and deactivation handlers, and only then confirms initialization. On
 * activation it sends one echo request and then confirms activation. Every service client the
 * framework asks for is a new EchoClient.
 */
using System;
using System.Windows.Forms;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;
using DeviceApplicationServer.TestProvider;

// The test assembly is the host module "DeviceApplicationServer.Tests": its main port requires
// IEchoServer under the alias "Echo" and calls it once it is activated.
[assembly: ModuleDefinition(StaticMainPort = typeof(DeviceApplicationServer.Tests.RequesterPort))]

namespace DeviceApplicationServer.Tests
{
    /// <summary>
    /// Receives the echo server's answers for every alias, because GetServiceClient always returns
    /// one of these.
    /// </summary>
    public sealed class EchoClient : ServiceBase, IEchoClient
    {
        public void EchoResponse(int requestId, string text)
        {
            // The trace entry names the current module, so a test can check which module the
            // callback ran in.
            TestProvider.Trace.Add("response " + text + " in " + TestProvider.Trace.CurrentModule());
        }
    }

    [RequiredService("Echo", typeof(IEchoServer))]
    public class RequesterPort : IPortConnectServer
    {
        public object ModuleBuilderBlackBox { get; set; }

        public void PortInitializeInternals(IStatemachineContribution StatemachineContribution, IModuleDataset ModuleDataset, object StaticMainPort,
            Control Control, IResourceManager ResourceManager, System.Collections.IDictionary ModuleConfig, string ModuleName, string PortInstanceName) { }

        /// <summary>
        /// The echo proxy is fetched once, here, and the activation handler captures it, so
        /// activation uses the server that was bound at initialization.
        /// </summary>
        public void PortInitializeRequest(int RequestId, RequiredServices RequiredServices, IApplicationServer ApplicationServer, IPortConnectClient PortConnectClient)
        {
            IEchoServer echo = RequiredServices.GetService<IEchoServer>("Echo");
            // The request is sent before the activation is confirmed, so the echo request always
            // goes out ahead of the activation response.
            PortConnectClient.PortActivateRequest += id =>
            {
                echo.EchoRequest(7, "hello");
                PortConnectClient.PortActivateResponse(id, CoDIAException.Success);
            };
            PortConnectClient.PortDeactivateRequest += id => PortConnectClient.PortDeactivateResponse(id, CoDIAException.Success);
            // The handlers are attached before this response is sent, so they are already in place
            // when an activation request follows initialization.
            PortConnectClient.PortInitializeResponse(RequestId, CoDIAException.Success);
        }

        /// <summary>
        /// A new client is made on every call, whatever the alias or service type.
        /// </summary>
        public IAbstractClient GetServiceClient(string PortAliasName, Type RequestedService) { return new EchoClient(); }

        public IAbstractServer GetService(Type service, IAbstractClient client) { return null; }

        public void OnPersistenceSet() { }

        public void Dispose() { }
    }
}
