/*
 * Runs a device model module built from this test assembly under a host that passes requests and
 * responses along when Host.Run is called. Each service the module asks for is provided by a local
 * test server. DeviceModelFixture wires those servers, builds the module and takes it through
 * InitializeModule, Initialize, SetDefaultData and Activate, running the host after each step so
 * that every step is answered before the next is sent. The tests then open ports, get services on
 * them, and drive the main port's connection, parameters and functions. Every request carries an
 * id from NextRequestId, and the fixture finds the matching response, port id or server by that id
 * in the LifetimeClient.
 */
using System;
using System.Collections;
using System.Threading;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Licensing.LicensingService;
using PrireLin.Services.Application.StartStopServerService;
using Xunit;

namespace BaseModules.Tests
{
    /// <summary>
    /// The test assembly's device model, built by the module builder and served by the host: the
    /// other modules' services, the parent communication and the device behind it.
    /// </summary>
    public class DeviceModelFixture
    {
        /// <summary>
        /// Each request in this file is followed by Host.Run before its result is checked.
        /// </summary>
        public readonly Host Host = new Host();
        /// <summary>
        /// Collects the module's lifetime responses, such as "Activate 4 ok", together with the
        /// port ids and servers they return, keyed by request id.
        /// </summary>
        public readonly LifetimeClient Lifetime;
        /// <summary>
        /// Hands out the servers provided below by module name and interface, and holds the delays
        /// the module starts, which the tests list with Delays and run with ElapseDelays.
        /// </summary>
        public readonly ApplicationServer Server;
        public readonly IModuleLifetimeServer Module;
        /// <summary>
        /// Not readonly: it is set inside the Communication factory when the module first asks for
        /// that service, and stays null until then.
        /// </summary>
        public TestCommunication Communication;
        /// <summary>The device behind the parent communication: its parameters by name.</summary>
        public readonly System.Collections.Generic.Dictionary<string, BrinoLin.BasicDataTypes.CoDIAValue> Device = new System.Collections.Generic.Dictionary<string, BrinoLin.BasicDataTypes.CoDIAValue>();
        /// <summary>What the parent communication was asked to do.</summary>
        public readonly System.Collections.Generic.List<string> Requests = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Starts above the ids 1 to 4 used for the start-up requests; NextRequestId increments
        /// before returning, so the first id it hands out is 101.
        /// </summary>
        private int _requestId = 100;

        public DeviceModelFixture()
        {
            // The device application server runs the modules in threads marked as its own.
            Thread.SetData(Thread.GetNamedDataSlot(CoDIAThreadHelper.ThreadMarkerName), true);
            Lifetime = new LifetimeClient(Host);
            Server = new ApplicationServer(Host, Lifetime);
            // Services are provided by the name of the module that offers them plus the interface,
            // so FunctionManager and Licensing each offer a subscription server besides their own
            // one.
            Server.Provide("HostData", typeof(IBaseSubscriptionServer), c => new SubscriptionServer(Host, c));
            Server.Provide("Messaging", typeof(IMessagingServer), c => new MessagingServer(Host, c));
            Server.Provide("FunctionManager", typeof(IFunctionExecutionServer), c => new FunctionServer(Host, c));
            Server.Provide("FunctionManager", typeof(IBaseSubscriptionServer), c => new SubscriptionServer(Host, c));
            // This licensing server refuses the licence, and its answers to the client go through
            // AnswerLater; the first test reads Licensing.IsSessionLicensed as false because of
            // it.
            Server.Provide("Licensing", typeof(ILicensingServer), c => new LicensingServerStandIn.RefusingLicensingServer(AnswerLater.Create((ILicensingClient)c, Host)) { RemoteServiceCallProvider = new DirectCallProvider() });
            Server.Provide("Licensing", typeof(IBaseSubscriptionServer), c => new SubscriptionServer(Host, c));
            Server.Provide("DataSync", typeof(IDataSynchronizationServer), c => new DataSyncServer(Host, c));
            Server.Provide("ParametersAdapter", typeof(IStartStopServerServer), c => new StartStopServer(Host, c));
            // The factory keeps the server it creates in Communication so that tests can reach
            // Answers, LoseConnection and Open. Device and Requests are shared with the monitoring
            // server below, so both see the same device values and log into one list.
            Server.Provide("Communication", typeof(IDeviceModelCommunicationServer), c => Communication = new TestCommunication(Host, c, Device, Requests));
            Server.Provide("Communication", typeof(IDeviceParameterMonitoringServer), c => new TestMonitoring(Host, c, Device, Requests));

            var builder = new DeviceApplicationModuleBuilder(Lifetime);
            // Builds the module from the types in the assembly that holds MainPort.
            builder.SetAssembly(typeof(MainPort).Assembly, null, null);
            Module = builder.GetModule();

            // Registers resources under the same family and instance names that config and
            // InitializeModuleRequest use below.
            CodiaResourceManager.RegisterDeviceType("BaseModulesTests", "Instance1");
            IResourceManager resources = CodiaResourceManager.GetResourceManager("BaseModulesTests", "Instance1");
            Hashtable config = new Hashtable();
            config["DTM Family"] = "BaseModulesTests";
            config["ApplicationEnvironmentName"] = "QuaneVel";
            config["TechnicalEnvironmentName"] = "FDT";
            // The ids 1 to 4 name the start-up requests; the first test expects their responses in
            // this order, each ending in ok.
            Module.InitializeModuleRequest(1, Lifetime, Server, "TestDeviceModel", "App", "Instance1", config, resources);
            Host.Run();
            Module.InitializeRequest(2);
            Host.Run();
            Module.SetDefaultDataRequest(3);
            Host.Run();
            Module.ActivateRequest(4);
            Host.Run();
        }

        /// <summary>
        /// Each test request takes a fresh id so that its response can be found in
        /// Lifetime.Responses and in Lifetime's dictionaries.
        /// </summary>
        public int NextRequestId() { return ++_requestId; }

        /// <summary>Opens a dynamic port of the module as a client module does, and returns its port id.</summary>
        public int OpenPort(string portName)
        {
            int requestId = NextRequestId();
            // Opened for the client module "Client"; GetService below passes the same client name
            // together with the port name.
            Module.OpenPortRequest(requestId, "Client", portName);
            Host.Run();
            Assert.Contains("OpenPort " + requestId + " ok", Lifetime.Responses);
            // The port id the module returned, looked up by the request id; GetServiceRequest and
            // ClosePortRequest take this id.
            return Lifetime.PortIds[requestId];
        }

        /// <summary>
        /// A client opens the online port and the frame allows communication: the main port opens
        /// the connection over the parent communication.
        /// </summary>
        public int Connect()
        {
            int online = OpenPort("OnlinePort");
            // Enabling communication while the online port is open makes the main port ask the
            // parent communication to open; the first test sees exactly one "open" in Requests
            // after this.
            MainPort.Instance.Dataset.CommunicationInformation.CommunicationEnabled.Value = true;
            Host.Run();
            return online;
        }

        public PrireLin.DataTypes.EConnectionState ConnectionState
        {
            get { return MainPort.Instance.Dataset.CommunicationInformation.ConnectionState.Value; }
        }

        public T GetService<T>(int portId, string portName, BrinoLin.Services.AbstractService.IAbstractClient client) where T : class
        {
            int requestId = NextRequestId();
            // The service is asked for by interface type, with the client object that receives its
            // callbacks. The returned server is cast with as, so a wrong T gives null instead of
            // throwing.
            Module.GetServiceRequest(requestId, portId, "Client", portName, typeof(T), client);
            Host.Run();
            Assert.Contains("GetService " + requestId + " ok", Lifetime.Responses);
            return Lifetime.Servers[requestId] as T;
        }
    }

    public class DeviceModelTests
    {
        // The device model's job: the module builder builds and activates the main port; a client
        // changes a parameter offline, connects (the online port opens the parent communication),
        // reads the device, and disconnects again.
        [Fact]
        public void OfflineSessionConnectOnlineReadDisconnect()
        {
            DeviceModelFixture model = new DeviceModelFixture();
            // At this point the responses list holds only the start-up answers, in the order the
            // fixture sent them.
            Assert.Equal(new[] { "InitializeModule 1 ok", "Initialize 2 ok", "SetDefaultData 3 ok", "Activate 4 ok" }, model.Lifetime.Responses);
            MainPort main = MainPort.Instance;

            int offline = model.OpenPort("OfflinePort");
            DataAccessClient offlineClient = new DataAccessClient();
            IDataAccessServer offlineAccess = model.GetService<IDataAccessServer>(offline, "OfflinePort", offlineClient);
            // Writes 5 to Setpoint through the offline port before any connection exists; the
            // value lands in the main port's dataset, and Requests stays empty until Connect.
            offlineAccess.WriteDataObjectsRequest(model.NextRequestId(), new[] { new WriteRequestData(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("Setpoint"), 1, new BrinoLin.BasicDataTypes.I32Value(5)) });
            model.Host.Run();
            Assert.True(offlineClient.LastResult.IsSuccess(), offlineClient.LastResult.ToString());
            Assert.Equal(5, main.Dataset.Setpoint.Value);

            int online = model.Connect();
            // Exactly one "open": connecting is the first thing that reaches the parent
            // communication.
            Assert.Equal(new[] { "open" }, model.Requests);
            Assert.Equal(PrireLin.DataTypes.EConnectionState.Connected, model.ConnectionState);

            // The session asked the licence server for its licence and was refused: it runs unlicensed.
            DataAccessClient onlineClient = new DataAccessClient();
            IDataAccessServer onlineAccess = model.GetService<IDataAccessServer>(online, "OnlinePort", onlineClient);
            onlineAccess.ReadDataObjectsRequest(model.NextRequestId(), new[] { new DataReference(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("Licensing.IsSessionLicensed"), 3) });
            // No Host.Run comes between the read and this check, so the refused licence state is
            // answered without the host running.
            Assert.False(((BrinoLin.BasicDataTypes.BooleanValue)onlineClient.LastRead[0].Value).Value);

            // The device holds 42: a client subscribing to the online session's value gets it read.
            model.Device[main.OnlineDeviceModel.Setpoint.DeviceParameterName] = new BrinoLin.BasicDataTypes.I32Value(42);
            SubscriptionClient subscriber = new SubscriptionClient();
            IBaseSubscriptionServer subscription = model.GetService<IBaseSubscriptionServer>(online, "OnlinePort", subscriber);
            // Subscribing to Setpoint on the online port starts monitoring ("monitor 1" in
            // Requests) and reads the device, so the online model and the subscriber both get 42.
            // Only the last published value is checked, since the list can hold more than one.
            subscription.SubscribeRequest(model.NextRequestId(), new[] { new DataReference(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("Setpoint"), 7) });
            model.Host.Run();
            Assert.True(subscriber.LastResult.IsSuccess(), subscriber.LastResult.ToString());
            Assert.Contains("monitor 1", model.Requests);
            Assert.Equal(42, main.OnlineDeviceModel.Setpoint.Value);
            Assert.Equal(42, ((BrinoLin.BasicDataTypes.I32Value)subscriber.Published[subscriber.Published.Count - 1]).Value);

            int closeId = model.NextRequestId();
            // Closing the online port ends the connection: "close" is the last request and the
            // communication has nothing left open.
            model.Module.ClosePortRequest(closeId, online);
            model.Host.Run();
            Assert.Contains("ClosePort " + closeId + " ok", model.Lifetime.Responses);
            Assert.Equal("close", model.Requests[model.Requests.Count - 1]);
            Assert.Empty(model.Communication.Open);
        }

        // The device drops off while connected: the main port waits the reconnect delay and opens
        // the connection again; while the device does not answer, each attempt fails and the next
        // one waits for the delay again.
        [Fact]
        public void LostConnectionIsReopenedAfterTheReconnectDelay()
        {
            DeviceModelFixture model = new DeviceModelFixture();
            model.Connect();
            Assert.Equal(PrireLin.DataTypes.EConnectionState.Connected, model.ConnectionState);

            // With Answers false the communication no longer answers opens, so each reconnect
            // attempt fails until this is set back.
            model.Communication.Answers = false;
            model.Communication.LoseConnection();
            model.Host.Run();
            Assert.NotEqual(PrireLin.DataTypes.EConnectionState.Connected, model.ConnectionState);
            // One delay is pending: the reconnect waits on it and opens nothing until ElapseDelays
            // runs it.
            Assert.Single(model.Server.Delays);

            model.Server.ElapseDelays();
            model.Host.Run();
            // The second "open" is the retry; it fails, and a new delay takes the place of the one
            // that ran.
            Assert.Equal(new[] { "open", "open" }, model.Requests);
            Assert.NotEqual(PrireLin.DataTypes.EConnectionState.Connected, model.ConnectionState);
            Assert.Single(model.Server.Delays);

            model.Communication.Answers = true;
            model.Server.ElapseDelays();
            model.Host.Run();
            Assert.Equal(new[] { "open", "open", "open" }, model.Requests);
            Assert.Equal(PrireLin.DataTypes.EConnectionState.Connected, model.ConnectionState);
            // Once connected no delay is left pending, so no further attempt follows.
            Assert.Empty(model.Server.Delays);
        }
    
        // Upload: the port's function reads every device parameter of the dataset from the device
        // into a copy of the dataset and applies it.
        [Fact]
        public void UploadReadsTheDeviceIntoTheDataset()
        {
            DeviceModelFixture model = new DeviceModelFixture();
            // The device holds 17 while the dataset holds its default 0, so a 17 in the dataset
            // afterwards can only have come from the device.
            model.Device[MainPort.Instance.Dataset.Setpoint.DeviceParameterName] = new BrinoLin.BasicDataTypes.I32Value(17);
            int upload = model.OpenPort("UploadPort");
            // Communication is allowed here, unlike in the next test, where the same upload fails.
            MainPort.Instance.Dataset.CommunicationInformation.CommunicationEnabled.Value = true;
            model.Host.Run();
            FunctionClient client = new FunctionClient();
            IFunctionExecutionServer functions = model.GetService<IFunctionExecutionServer>(upload, "UploadPort", client);

            functions.InvokeFunctionRequest(model.NextRequestId(), new FunctionIdentifier("Upload"), null);
            model.Host.Run();

            // "started True" and then "finished ok": the function was accepted and ended without
            // error, and the device was read through the parent communication.
            Assert.Equal(new[] { "started True", "finished ok" }, client.Responses);
            Assert.Contains("read 1", model.Requests);
            Assert.Equal(17, MainPort.Instance.Dataset.Setpoint.Value);
        }
    
        // An upload while the frame does not allow communication ends with the code's error and
        // leaves the dataset as it was.
        [Fact]
        public void UploadWithoutCommunicationFails()
        {
            DeviceModelFixture model = new DeviceModelFixture();
            model.Device[MainPort.Instance.Dataset.Setpoint.DeviceParameterName] = new BrinoLin.BasicDataTypes.I32Value(17);
            int upload = model.OpenPort("UploadPort");
            FunctionClient client = new FunctionClient();
            IFunctionExecutionServer functions = model.GetService<IFunctionExecutionServer>(upload, "UploadPort", client);

            functions.InvokeFunctionRequest(model.NextRequestId(), new FunctionIdentifier("Upload"), null);
            model.Host.Run();

            // The function ends with its own error text for missing communication; no request
            // reached the device, and Setpoint keeps its default 0.
            Assert.Equal(new[] { "started True", "finished No communication set" }, client.Responses);
            Assert.Empty(model.Requests);
            Assert.Equal(0, MainPort.Instance.Dataset.Setpoint.Value);
        }
    
        // The data port's read function: while connected it reads the requested parameter from the
        // device and returns its value.
        [Fact]
        public void ReadDeviceParameterFunctionReadsTheDevice()
        {
            DeviceModelFixture model = new DeviceModelFixture();
            model.Device[MainPort.Instance.Dataset.Setpoint.DeviceParameterName] = new BrinoLin.BasicDataTypes.I32Value(23);
            int port = model.OpenPort("DataPort");
            MainPort.Instance.Dataset.CommunicationInformation.CommunicationEnabled.Value = true;
            model.Host.Run();
            FunctionClient client = new FunctionClient();
            IFunctionExecutionServer functions = model.GetService<IFunctionExecutionServer>(port, "DataPort", client);

            functions.InvokeFunctionRequest(model.NextRequestId(), new FunctionIdentifier("ReadDeviceParameter"),
                new PrireLin.Services.Application.UserInteraction.FunctionExecutionService.ReadDeviceDataFunctionParameters(new[] { new DataReference(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("Setpoint"), 5) }));
            model.Host.Run();

            Assert.Equal(new[] { "started True", "finished ok" }, client.Responses);
            Assert.Contains("read 1", model.Requests);
            // Result holds one entry per requested reference, so with one reference only index 0
            // exists.
            ReadResponseData read = ((PrireLin.Services.Application.UserInteraction.FunctionExecutionService.ReadDeviceDataFunctionResult)client.Result).Result[0];
            Assert.Equal(5, read.ClientReference);
            Assert.Equal(23, ((BrinoLin.BasicDataTypes.I32Value)read.Value).Value);
        }

        // Two reads started together while connected: each ends on its own function instance.
        [Fact]
        public void TwoReadsStartedTogetherEachFinish()
        {
            DeviceModelFixture model = new DeviceModelFixture();
            model.Device[MainPort.Instance.Dataset.Setpoint.DeviceParameterName] = new BrinoLin.BasicDataTypes.I32Value(23);
            int port = model.OpenPort("DataPort");
            MainPort.Instance.Dataset.CommunicationInformation.CommunicationEnabled.Value = true;
            model.Host.Run();
            FunctionClient client = new FunctionClient();
            IFunctionExecutionServer functions = model.GetService<IFunctionExecutionServer>(port, "DataPort", client);

            var parameters = new PrireLin.Services.Application.UserInteraction.FunctionExecutionService.ReadDeviceDataFunctionParameters(new[] { new DataReference(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("Setpoint"), 5) });
            // Both requests are sent before the host runs, so both functions start before either
            // ends, as the order of the responses shows.
            functions.InvokeFunctionRequest(model.NextRequestId(), new FunctionIdentifier("ReadDeviceParameter"), parameters);
            functions.InvokeFunctionRequest(model.NextRequestId(), new FunctionIdentifier("ReadDeviceParameter"), parameters);
            model.Host.Run();

            Assert.Equal(new[] { "started True", "started True", "finished ok", "finished ok" }, client.Responses);
        }

        // A read cancelled while it waits for the connection ends as cancelled; the next read,
        // once connected, reads the device.
        [Fact]
        public void ReadAfterACancelledReadReadsTheDevice()
        {
            DeviceModelFixture model = new DeviceModelFixture();
            model.Device[MainPort.Instance.Dataset.Setpoint.DeviceParameterName] = new BrinoLin.BasicDataTypes.I32Value(23);
            int port = model.OpenPort("DataPort");
            FunctionClient client = new FunctionClient();
            IFunctionExecutionServer functions = model.GetService<IFunctionExecutionServer>(port, "DataPort", client);
            MainPort.Instance.Dataset.CommunicationInformation.CommunicationEnabled.Value = true;

            var parameters = new PrireLin.Services.Application.UserInteraction.FunctionExecutionService.ReadDeviceDataFunctionParameters(new[] { new DataReference(new BrinoLin.BasicDataTypes.DataObjectReferenceValue("Setpoint"), 5) });
            functions.InvokeFunctionRequest(model.NextRequestId(), new FunctionIdentifier("ReadDeviceParameter"), parameters);
            // The cancel follows the invoke with no Host.Run between them, while the read still
            // waits for the connection; client.Handle identifies that function instance.
            functions.CancelRequest(model.NextRequestId(), client.Handle);
            model.Host.Run();
            functions.InvokeFunctionRequest(model.NextRequestId(), new FunctionIdentifier("ReadDeviceParameter"), parameters);
            model.Host.Run();

            // The cancelled read reports "finished Canceled" before the cancel request's own
            // answer, and the second read then ends ok on the connection that has since opened.
            Assert.Equal(new[] { "started True", "finished Canceled", "cancelled True", "started True", "finished ok" }, client.Responses);
        }
    }
}
