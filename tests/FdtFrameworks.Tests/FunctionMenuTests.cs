/*
 * Builds a function manager port with hand-written servers and tests one path: a function declared
 * by the hooks appears in the menu, is enabled only once the host publishes enough user
 * capabilities, and then runs by opening the port that implements it through the module host. The
 * constructor wires everything in this order: thread marker, resource manager, port internals,
 * required services, the port's subscription client handed to HostDataServer, and finally the
 * initialize request. ApplicationServer and FunctionServer do not answer at once but queue their
 * answers in one shared queue. AnswerPending drains that queue, and each answer resumes the port's
 * coroutine, so the open-port, get-service and invoke steps all complete inside that one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Infrastructure.Base;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using PrireLin.DataTypes;
using PrireLin.Frameworks.FunctionManager;
using PrireLin.Infrastructure.Helper;
using PrireLin.Infrastructure.Threading;
using PrireLin.Services.Application.DataAccess;
using Xunit;

namespace FdtFrameworks.Tests
{
    /// <summary>
    /// A DTM's function manager: the functions its hooks declare become the function menu, as far as
    /// the host's user may run them; a function of the menu is executed by the module port that
    /// implements it.
    /// </summary>
    public class FunctionMenuTests
    {
        /// <summary>
        /// The same module id is used for the port's initialization and for each sequence context,
        /// so the invocations run as this module.
        /// </summary>
        private const string Module = "FunctionMenuTests";

        /// <summary>
        /// xUnit creates a new class instance for each test, so these fields and the constructor's
        /// wiring are never shared between tests.
        /// </summary>
        private readonly TestFunctionManagerPort _port = new TestFunctionManagerPort();
        private readonly ApplicationServer _application = new ApplicationServer();
        private readonly HostDataServer _hostData = new HostDataServer();

        public FunctionMenuTests()
        {
            // Sets the marker in the named thread-data slot on the test thread before the port is
            // touched; every later call runs on this same thread.
            Thread.SetData(Thread.GetNamedDataSlot(CoDIAThreadHelper.ThreadMarkerName), true);
            // The device type and instance are registered first so that the same pair can be
            // looked up for the port two lines below.
            CodiaResourceManager.RegisterDeviceType("TestDevice", "Instance1");
            IPortConnectServer server = _port;
            // The state machine always reports state 7, and the other collaborators are left null.
            // The port gets the resource manager, an empty hashtable, the module id and the name
            // "StaticMainPort".
            server.PortInitializeInternals(new PortStatemachine(), null, null, null,
                CodiaResourceManager.GetResourceManager("TestDevice", "Instance1"), new Hashtable(), Module, "StaticMainPort");
            var services = new RequiredServices(2, null, null, null);
            services.AddService("HostData", typeof(IBaseSubscriptionServer), _hostData, false);
            // The host function server goes under the alias that the port base class defines. It
            // is a separate FunctionServer from the Target that ApplicationServer hands out.
            services.AddService(FunctionManagerStaticMainPortBase.HostFunctionServerAlias, typeof(IFunctionExecutionServer), new FunctionServer(), false);
            // The port's own subscription client is handed to HostDataServer, so the tests can
            // publish user data straight into the port.
            _hostData.Client = (BaseSubscriptionClient)_port.GetServiceClient("HostData", typeof(IBaseSubscriptionServer));
            // Initialization comes last, once services and client are in place, with request id 1
            // and the recording ApplicationServer as module host.
            server.PortInitializeRequest(1, services, _application, new PortConnectClient());
        }

        /// <summary>
        /// Reads the function list from the port's data object named "Functions". Each call reads
        /// it again, so it reflects the latest enabled state.
        /// </summary>
        private FunctionDescriptor[] Menu()
        {
            return ((GenericListValue<FunctionDescriptor>)_port.Menu.FindDataObject("Functions").VariantValue).Value;
        }

        /// <summary>
        /// Publishes the capabilities as the UserCapabilities value of subscription 1, as an answer
        /// from the host to the port's subscription would.
        /// </summary>
        private void UserCapabilities(EUserCapabilities capabilities)
        {
            _hostData.Client.PublishNotification(new[] { new PublishNotificationData(1, new[] {
                new SubscriptionData(null, 3, new GenericEnumValue<EUserCapabilities>(capabilities), true, false, "UserCapabilities") }) });
        }

        [Fact]
        public void MenuFunctionIsExecutedByItsModuleOnceTheUserMayRunIt()
        {
            var requester = new RecordingFunctionClient();

            // With Simple capabilities, the function is listed but disabled. Invoking it fails
            // with CannotExecuteFunctionException and sends no request to the module host.
            UserCapabilities(EUserCapabilities.Simple);
            Assert.Equal("Calibrate", Menu()[0].InternalName);
            Assert.False(Menu()[0].Enabled);
            _port.Functions.Sequence_InvokeFunctionRequest(new SequenceContext(Module), requester, 5, new FunctionIdentifier("Calibrate"), null);
            Assert.IsType<CannotExecuteFunctionException>(requester.Results[0]);
            Assert.Empty(_application.Requests);

            // Full capabilities enable the function. The invoke then queues requests at the module
            // host and finishes only when the queue is drained.
            UserCapabilities(EUserCapabilities.Full);
            Assert.True(Menu()[0].Enabled);
            _port.Functions.Sequence_InvokeFunctionRequest(new SequenceContext(Module), requester, 6, new FunctionIdentifier("Calibrate"), null);
            // The drain delivers the open-port answer, then the get-service answer, and then
            // FunctionServer's invoke response, which is queued during the drain itself.
            _application.AnswerPending();

            // The port that is opened is the one named in the function descriptor, and the
            // function server is requested from that same port.
            Assert.Equal(new[] { "OpenPort CalibrationPort", "GetService CalibrationPort" }, _application.Requests);
            Assert.Equal("Calibrate", _application.Target.Invoked);
            Assert.True(requester.Results[1].IsSuccess());
            // Index 1 is the second invocation. The implementing module's handle reaches the
            // original requester unchanged.
            Assert.Same(_application.Target.Handle, requester.Handles[1]);
        }

        private sealed class TestFunctionManagerPort : FunctionManagerStaticMainPortBase
        {
            public BrinoLin.Frameworks.BasicDataObjects.Framework.IBasicDataObjectToplevelTreenode Menu { get { return DatasetTreenode; } }
            public PrireLin.Services.Implementation.Application.UserInteraction.IFunctionExecutionMultiClientServer Functions { get { return FunctionExecutionServer; } }
            /// <summary>
            /// The hooks supply the single function the menu tests rely on, and an empty menu list.
            /// </summary>
            protected override IFunctionManagerHooks GetHooks() { return new Hooks(); }
            public override void OnPersistenceSet() { }
        }

        private sealed class Hooks : FunctionManagerHooksBase
        {
            public override PrireLinFunctionDescriptor[] GetFunctions()
            {
                // The last argument, "CalibrationPort", is the port the test expects the manager
                // to open when the function runs.
                PrireLinFunctionDescriptor calibrate = PrireLinFunctionDescriptor.CreateOfflineNonGuiFunctionDescriptor(
                    "Calibrate", new UnlocalizedString("Calibrate"), LocalizedString.Empty, 1, FunctionDescriptor.EApplicationId.BASIC, "CalibrationPort");
                // Simple capabilities fail this requirement in the test, and Full capabilities
                // meet it.
                calibrate.RequiredUserCapabilities = EUserCapabilities.CALIBRATE;
                return new[] { calibrate };
            }

            public override MenuDescriptor[] GetMenus() { return new MenuDescriptor[0]; }
        }
        /// <summary>The host's user information: answers the subscription; the tests publish the user's capabilities.</summary>
        private sealed class HostDataServer : IBaseSubscriptionServer
        {
            /// <summary>
            /// Set by the test class constructor to the port's own subscription client.
            /// </summary>
            public BaseSubscriptionClient Client;
            /// <summary>
            /// Requests are accepted and never answered; values reach the port only through
            /// notifications published by the tests.
            /// </summary>
            public void SubscribeRequest(int requestId, DataReference[] dataReferences) { }
            public void UnsubscribeRequest(int requestId, int subscriptionId) { }
            public void PublishRequest(int requestId, int subscriptionId) { }
        }

        /// <summary>The module host: opens the port that implements a function and hands out its function server.</summary>
        private sealed class ApplicationServer : IApplicationServer
        {
            public readonly List<string> Requests = new List<string>();
            public readonly FunctionServer Target = new FunctionServer();
            /// <summary>
            /// Answers waiting to be delivered. The queue is shared with Target, so the invoke
            /// response joins the same drain.
            /// </summary>
            private readonly Queue<Action> _pending = new Queue<Action>();

            public void AnswerPending()
            {
                // Loops until the queue is empty, so answers queued while draining are delivered
                // in the same call.
                while (_pending.Count > 0)
                    _pending.Dequeue()();
            }

            public void OpenPortRequest(int requestId, string requesterModuleId, string portName)
            {
                Requests.Add("OpenPort " + portName);
                // Records the request, then later answers success with port id 11 by continuing
                // the coroutine waiting on this request id.
                _pending.Enqueue(() => CoRoutine.ContinueSequence(requestId, new ServiceProviderClientData.OpenPortResponse(requestId, CoDIAException.Success, 11)));
            }

            public void GetServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName, IAbstractClient serviceClient)
            {
                Requests.Add("GetService " + portName);
                // Stores the requester's client so Target can answer the invoke later. Target gets
                // the shared queue before the get-service answer can be delivered, and the invoke
                // request cannot arrive before that answer.
                Target.Client = (IFunctionExecutionClient)serviceClient;
                _pending.Enqueue(() => CoRoutine.ContinueSequence(requestId, new ServiceProviderClientData.GetServiceResponse(requestId, CoDIAException.Success, Target)));
                Target.Pending = _pending;
            }

            /// <summary>
            /// Forwards to the shorter overload so both forms record and answer the same way.
            /// </summary>
            public void OpenPortRequest(int requestId, string requesterModuleId, string portName, PortInitializationData portInitData) { OpenPortRequest(requestId, requesterModuleId, portName); }
            public void LookupAttributeRequest(int requestId, string requester, string moduleName, string attributeName) { throw new NotSupportedException(); }
            public void ClosePortRequest(int requestId, int portId) { throw new NotSupportedException(); }
            public void ReleaseServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName) { throw new NotSupportedException(); }
            public void StartTimerRequest(int requestId, string requesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad) { throw new NotSupportedException(); }
            public void StopTimerRequest(int requestId, string requesterModuleId, int timerId) { throw new NotSupportedException(); }
            public void DelayRequest(int requestId, string requesterModuleId, TimeSpan dueTime) { throw new NotSupportedException(); }
            public void SynchronizeRequest(int requestId, string requesterModuleId) { throw new NotSupportedException(); }
        }

        /// <summary>The function server of the module that implements the function.</summary>
        private sealed class FunctionServer : IFunctionExecutionServer
        {
            public IFunctionExecutionClient Client;
            public Queue<Action> Pending;
            public string Invoked;
            /// <summary>
            /// Every invoke is answered with this one handle, so the test can check it by identity.
            /// </summary>
            public readonly FunctionInstanceHandle Handle = new Handle();

            public void InvokeFunctionRequest(int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters)
            {
                Invoked = functionIdentifier.FunctionName;
                // The response is queued rather than sent, so it arrives only during
                // AnswerPending.
                Pending.Enqueue(() => Client.InvokeFunctionResponse(requestId, CoDIAException.Success, Handle));
            }

            public void CancelRequest(int requestId, FunctionInstanceHandle functionHandle) { }
        }

        [Serializable]
        private sealed class Handle : FunctionInstanceHandle
        {
            /// <summary>
            /// Adds the object's own hash code as its hash field, so each handle instance gives its
            /// own hash data.
            /// </summary>
            protected override void OnGetHashData(ArrayList customHashFields) { customHashFields.Add(GetHashCode()); }
        }

        /// <summary>
        /// Results and handles are kept in arrival order, and the test reads them by invocation
        /// index.
        /// </summary>
        private sealed class RecordingFunctionClient : IFunctionExecutionClient
        {
            public readonly List<CoDIAException> Results = new List<CoDIAException>();
            public readonly List<FunctionInstanceHandle> Handles = new List<FunctionInstanceHandle>();

            public void InvokeFunctionResponse(int requestId, CoDIAException result, FunctionInstanceHandle functionHandle)
            {
                Results.Add(result);
                Handles.Add(functionHandle);
            }

            public void CancelResponse(int requestId, CoDIAException result, FunctionInstanceHandle functionHandle) { }
            public void FunctionFinishedNotification(CoDIAException error, FunctionInstanceHandle functionHandle, FunctionResult functionResult) { }
            public void ProgressNotification(FunctionInstanceHandle functionHandle, uint percent) { }
        }

        /// <summary>The module's state machine, as far as the function manager port touches it.</summary>
        private sealed class PortStatemachine : IStatemachineContribution
        {
            public event StateChangedDelegate ModuleStateChangedNotification;
            public event StateChangeRequestDelegate ModuleActivateRequest;
            public event StateChangeRequestDelegate ModuleDeactivateRequest;
            public event StateChangeRequestDelegate ModuleReleasePortsRequest;
            public event StateChangeRequestDelegate ModuleStopRequest;
            /// <summary>
            /// Always reports state 7, and only 7 counts as the current state.
            /// </summary>
            public int GetCurrentModuleState() { return 7; }
            public bool IsModuleInState(int state) { return state == 7; }
            public void ModuleActivateResponse(int requestId, CoDIAException response) { }
            public void ModuleDeactivateResponse(int requestId, CoDIAException response) { }
            public void ModuleReleasePortsResponse(int requestId, CoDIAException response) { }
            public void ModuleStopResponse(int requestId, CoDIAException response) { }
            public void AddModuleWorkerThread(IModuleWorkerThread moduleWorkerThread) { }
            public void RemoveModuleWorkerThread(IModuleWorkerThread moduleWorkerThread) { }
        }
    }
}
