/*
 * The test provider module exposes IEchoServer through the EchoPort dynamic port. Each echo
 * records a trace line showing which module's queue ran it, stores the text in the shared
 * EchoDataset, and answers with the text in upper case. Every port gets the dataset during
 * PortInitializeInternals and acknowledges initialize, activate and deactivate at once. The
 * dataset persists the last text as UTF-8 bytes, so a saved text comes back through SetDataset as
 * a "loaded" trace line.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;

// This assembly is the module "DeviceApplicationServer.TestProvider": a main port, the dynamic
// port "EchoPort" that provides IEchoServer, and a dataset holding the last text echoed.
[assembly: ModuleDefinition(typeof(DeviceApplicationServer.TestProvider.EchoPort), StaticMainPort = typeof(DeviceApplicationServer.TestProvider.ProviderMainPort),
    Dataset = typeof(DeviceApplicationServer.TestProvider.EchoDataset))]

namespace DeviceApplicationServer.TestProvider
{
    // The service the requesting module uses, and the answer it gets back.
    public interface IEchoServer : IAbstractServer
    {
        /// <summary>
        /// The requesting module sends text here and gets it back through IEchoClient.EchoResponse
        /// under the same request id.
        /// </summary>
        void EchoRequest(int requestId, string text);
    }

    public interface IEchoClient : IAbstractClient
    {
        void EchoResponse(int requestId, string text);
    }

    // Where a call ran: the module queue's name (the glue puts it into the log context) and
    // whether the caller had already returned.
    public static class Trace
    {
        /// <summary>
        /// All trace lines from every thread go into this one shared list, in the order they
        /// arrive.
        /// </summary>
        public static readonly List<string> Lines = new List<string>();

        public static void Add(string line)
        {
            // Calls come from the module queues' threads, so each append happens under a lock on
            // the list.
            lock (Lines) Lines.Add(line);
        }

        public static string CurrentModule()
        {
            // Convert.ToString turns a missing property into an empty string, so the trace line
            // still forms when no module name is set.
            return Convert.ToString(log4net.ThreadContext.Properties["ModuleName"]);
        }
    }

    // The module's persistent data: the last text echoed.
    public sealed class EchoDataset : IModuleDataset
    {
        /// <summary>
        /// "none" is both the initial text and what SetDefault restores.
        /// </summary>
        public string Text = "none";

        public event DatasetModificationStateChanged DatasetModificationStateChanged;

        public void Initialize(string moduleName, string instanceName, System.Collections.IDictionary moduleConfig) { }

        public void SetPersistentState(int DatasetId) { }

        public void SetDefault(bool IsPersistent) { Text = "none"; }

        /// <summary>
        /// The bytes are read as UTF-8, the same encoding GetDataset writes. The version and format
        /// are not checked.
        /// </summary>
        public void SetDataset(byte[] Data, int DataEncodingVersion, int DataEncodingFormat, bool IsPersistent)
        {
            Text = System.Text.Encoding.UTF8.GetString(Data);
            Trace.Add("loaded " + Text);
        }

        /// <summary>
        /// Always reports dataset id 0, encoding version 1 and format 1.
        /// </summary>
        public byte[] GetDataset(out int DatasetId, out int DataEncodingVersion, out int DataEncodingFormat)
        {
            DatasetId = 0;
            DataEncodingVersion = 1;
            DataEncodingFormat = 1;
            return System.Text.Encoding.UTF8.GetBytes(Text);
        }

        public void Dispose() { }
    }

    public sealed class EchoServer : ServiceBase, IEchoServer
    {
        private readonly IEchoClient _client;
        private readonly EchoDataset _dataset;

        public EchoServer(IEchoClient client, EchoDataset dataset) { _client = client; _dataset = dataset; }

        /// <summary>
        /// The trace and the dataset update happen before the response, so both are done by the
        /// time the client sees the answer.
        /// </summary>
        public void EchoRequest(int requestId, string text)
        {
            Trace.Add("echo " + text + " in " + Trace.CurrentModule());
            _dataset.Text = text;
            _client.EchoResponse(requestId, text.ToUpperInvariant());
        }
    }

    public class ProviderPortBase : IPortConnectServer
    {
        public object ModuleBuilderBlackBox { get; set; }

        protected EchoDataset Dataset;

        public void PortInitializeInternals(IStatemachineContribution StatemachineContribution, IModuleDataset ModuleDataset, object StaticMainPort,
            Control Control, IResourceManager ResourceManager, System.Collections.IDictionary ModuleConfig, string ModuleName, string PortInstanceName)
        {
            // The cast assumes the module's dataset is an EchoDataset. Any other type throws an
            // InvalidCastException.
            Dataset = (EchoDataset)ModuleDataset;
        }

        /// <summary>
        /// The activate and deactivate handlers are attached before the initialize response is
        /// sent. Each one answers its request immediately with success.
        /// </summary>
        public void PortInitializeRequest(int RequestId, RequiredServices RequiredServices, IApplicationServer ApplicationServer, IPortConnectClient PortConnectClient)
        {
            PortConnectClient.PortActivateRequest += id => PortConnectClient.PortActivateResponse(id, CoDIAException.Success);
            PortConnectClient.PortDeactivateRequest += id => PortConnectClient.PortDeactivateResponse(id, CoDIAException.Success);
            PortConnectClient.PortInitializeResponse(RequestId, CoDIAException.Success);
        }

        public IAbstractClient GetServiceClient(string PortAliasName, Type RequestedService) { return null; }

        /// <summary>
        /// The base port offers no services. Only EchoPort overrides this.
        /// </summary>
        public virtual IAbstractServer GetService(Type service, IAbstractClient client) { return null; }

        public void OnPersistenceSet() { }

        public void Dispose() { }
    }

    public class ProviderMainPort : ProviderPortBase { }

    public class EchoPort : ProviderPortBase
    {
        public override IAbstractServer GetService(Type service, IAbstractClient client)
        {
            // Only IEchoServer is served, with the given client cast to IEchoClient. Every request
            // for another service gets null.
            return service == typeof(IEchoServer) ? new EchoServer((IEchoClient)client, Dataset) : null;
        }
    }
}
