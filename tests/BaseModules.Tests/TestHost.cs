using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using PrireLin.Services.Application.Licensing.LicensingService;
using PrireLin.Services.Application.StartStopServerService;
using PrireLin.Services.Application.DataAccess;

namespace BaseModules.Tests
{
    /// <summary>
    /// What the device application server is to a module, in one thread: it carries calls straight
    /// to their target, answers a module's requests after the request has returned (<see cref="Run"/>
    /// delivers the answers), and hands out the services of the other modules.
    /// </summary>
    public sealed class Host
    {
        /// <summary>
        /// Answers run in the order they were queued.
        /// </summary>
        private readonly Queue<Action> _pending = new Queue<Action>();
        /// <summary>
        /// Shared text log for events with no answer to check, such as messages shown and the
        /// adapter starting or stopping.
        /// </summary>
        public readonly List<string> Log = new List<string>();

        public void Later(Action answer) { _pending.Enqueue(answer); }

        /// <summary>
        /// Keeps going until the queue is empty, so an answer that queues a further request and
        /// answer is run too. If answers keep queuing work forever, Run never returns.
        /// </summary>
        public void Run()
        {
            while (_pending.Count > 0)
                _pending.Dequeue()();
        }
    }

    /// <summary>A module's client as another module's server answers it: each answer arrives through the host, after the request has returned.</summary>
    internal sealed class AnswerLater : System.Runtime.Remoting.Proxies.RealProxy
    {
        private readonly object _target;
        private readonly Host _host;

        private AnswerLater(Type clientType, object target, Host host) : base(clientType) { _target = target; _host = host; }

        /// <summary>
        /// RealProxy can only stand in for an interface or a MarshalByRefObject type, so T must be
        /// one of those.
        /// </summary>
        public static T Create<T>(T target, Host host) { return (T)new AnswerLater(typeof(T), target, host).GetTransparentProxy(); }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            // The arguments are captured now and the target method runs during Host.Run; an
            // exception it throws then surfaces wrapped in TargetInvocationException.
            _host.Later(() => call.MethodBase.Invoke(_target, call.Args));
            // Returns at once with a null return value and no out arguments, so only void methods
            // without out or ref parameters are proxied faithfully.
            return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>
    /// Executes a proxied service call immediately on the calling thread; the object name and the
    /// system failure client are not used.
    /// </summary>
    internal sealed class DirectCallProvider : IRemoteServiceCallProvider
    {
        public void Invoke(MarshalByRefObject targetObject, IMethodCallMessage methodCallMessage, string objectName, ISystemFailureClient sysFailClient)
        {
            try
            {
                methodCallMessage.MethodBase.Invoke(targetObject, methodCallMessage.Args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets the caller catch the target's own exception
                // type instead of the reflection wrapper.
                throw e.InnerException;
            }
        }
    }

    /// <summary>A service of another module: reached through the module's proxies.</summary>
    public abstract class HostedService : ServiceBase
    {
        protected readonly Host Host;
        /// <summary>
        /// Every hosted service shares the test's host queue and routes its proxied calls through
        /// DirectCallProvider.
        /// </summary>
        protected HostedService(Host host) { Host = host; RemoteServiceCallProvider = new DirectCallProvider(); }
    }

    /// <summary>The module lifetime client: notes each response.</summary>
    public sealed class LifetimeClient : HostedService, IModuleLifetimeClient
    {
        /// <summary>
        /// Set by InitializeModuleResponse. ApplicationServer reads it each time one of its answers
        /// runs, so it must be set by then, or the answer throws NullReferenceException.
        /// </summary>
        public IApplicationClient ApplicationClient;
        public readonly List<string> Responses = new List<string>();
        /// <summary>
        /// Port ids keyed by the request id of the open; an open of an unknown alias stores -1.
        /// </summary>
        public readonly Dictionary<int, int> PortIds = new Dictionary<int, int>();
        /// <summary>
        /// Servers keyed by the request id of the GetService request; a failed request stores null.
        /// </summary>
        public readonly Dictionary<int, IAbstractServer> Servers = new Dictionary<int, IAbstractServer>();

        public LifetimeClient(Host host) : base(host) { }

        private void add(string name, int requestId, CoDIAException result)
        {
            // Entries look like "OpenPort 7 ok" or "Stop 3 failed: " followed by the exception
            // message. Unlike ChildClient, this records failures by message.
            Responses.Add(name + " " + requestId + (result.IsSuccess() ? " ok" : " failed: " + result.Message));
        }

        public void InitializeModuleResponse(int requestId, CoDIAException result, IApplicationClient applicationServiceClient) { ApplicationClient = applicationServiceClient; add("InitializeModule", requestId, result); }
        public void InitializeResponse(int requestId, CoDIAException result) { add("Initialize", requestId, result); }
        public void ActivateResponse(int requestId, CoDIAException result) { add("Activate", requestId, result); }
        public void DeactivateResponse(int requestId, CoDIAException result) { add("Deactivate", requestId, result); }
        public void StopResponse(int requestId, CoDIAException result) { add("Stop", requestId, result); }
        public void ReleasePortsResponse(int requestId, CoDIAException result) { add("ReleasePorts", requestId, result); }
        public void ReleaseResponse(int requestId, CoDIAException result) { add("Release", requestId, result); }
        public void SetDefaultDataResponse(int requestId, CoDIAException result) { add("SetDefaultData", requestId, result); }
        public void GetPersistentDataResponse(int requestId, CoDIAException result, byte[] data, int dataEncodingVersion, int dataEncodingFormat) { add("GetPersistentData", requestId, result); }
        public void SetPersistentDataResponse(int requestId, CoDIAException result) { add("SetPersistentData", requestId, result); }
        public void DirtyNotification(string additionalInfo) { }
        public void OpenPortResponse(int requestId, CoDIAException result, int portId) { PortIds[requestId] = portId; add("OpenPort", requestId, result); }
        public void ClosePortResponse(int requestId, CoDIAException result) { add("ClosePort", requestId, result); }
        public void GetServiceResponse(int requestId, CoDIAException result, IAbstractServer serviceServer) { Servers[requestId] = serviceServer; add("GetService", requestId, result); }
        public void ReleaseServiceResponse(int requestId, CoDIAException result) { add("ReleaseService", requestId, result); }
        /// <summary>
        /// The module id is dropped; only the error message is recorded.
        /// </summary>
        public void FatalErrorNotification(string moduleId, CoDIAException fatalError) { Responses.Add("FatalError " + fatalError.Message); }
    }

    /// <summary>
    /// The application server: a port alias is open when the test provides a service under it;
    /// each service is created for the client the module hands over. Timers are kept until the test
    /// lets them elapse.
    /// </summary>
    public sealed class ApplicationServer : HostedService, IApplicationServer
    {
        private readonly LifetimeClient _lifetime;
        /// <summary>
        /// A port alias's index in this list is its port id: registering "A" and then "B" gives
        /// them ids 0 and 1.
        /// </summary>
        private readonly List<string> _aliases = new List<string>();
        /// <summary>
        /// Factories keyed by the alias, a bar and the service type's full name.
        /// </summary>
        private readonly Dictionary<string, Func<IAbstractClient, IAbstractServer>> _providers = new Dictionary<string, Func<IAbstractClient, IAbstractServer>>();
        /// <summary>
        /// Request ids of delays not yet ended.
        /// </summary>
        public readonly List<int> Delays = new List<int>();

        public ApplicationServer(Host host, LifetimeClient lifetime) : base(host) { _lifetime = lifetime; }

        public void Provide(string alias, Type service, Func<IAbstractClient, IAbstractServer> create)
        {
            // An alias registered again keeps its first id, and registering the same alias and
            // service again replaces the earlier factory.
            if (!_aliases.Contains(alias)) _aliases.Add(alias);
            _providers[alias + "|" + service.FullName] = create;
        }

        private IApplicationClient Client { get { return _lifetime.ApplicationClient; } }

        public void OpenPortRequest(int requestId, string requesterModuleId, string portName)
        {
            // An alias never provided gives -1, which fails the open with NotConnectedException
            // and still sends -1 as the port id.
            int portId = _aliases.IndexOf(portName);
            // Client is read when the answer runs, not when the request arrives.
            Host.Later(() => Client.OpenPortResponse(requestId, portId < 0 ? new NotConnectedException() : CoDIAException.Success, portId));
        }

        /// <summary>
        /// The initialization data is ignored.
        /// </summary>
        public void OpenPortRequest(int requestId, string requesterModuleId, string portName, PortInitializationData portInitData) { OpenPortRequest(requestId, requesterModuleId, portName); }

        public void ClosePortRequest(int requestId, int portId) { Host.Later(() => Client.ClosePortResponse(requestId, CoDIAException.Success)); }

        public void GetServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName, IAbstractClient serviceClient)
        {
            Func<IAbstractClient, IAbstractServer> create;
            // Only the port name and service type choose the factory; the port id and requester
            // are not checked.
            if (_providers.TryGetValue(portName + "|" + serviceName.FullName, out create))
            {
                // The service is created now, for the client the module passed in; only the answer
                // waits for Host.Run.
                IAbstractServer server = create(serviceClient);
                Host.Later(() => Client.GetServiceResponse(requestId, CoDIAException.Success, server));
            }
            else
                Host.Later(() => Client.GetServiceResponse(requestId, new NotConnectedException(), null));
        }

        public void ReleaseServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName) { Host.Later(() => Client.ReleaseServiceResponse(requestId, CoDIAException.Success)); }
        /// <summary>
        /// Attribute lookups always fail with NotConnectedException.
        /// </summary>
        public void LookupAttributeRequest(int requestId, string requester, string moduleName, string attributeName) { Host.Later(() => Client.LookupAttributeResponse(requestId, new NotConnectedException(), (string)null)); }
        /// <summary>
        /// The timer id sent back is the request id, and nothing in this class ever raises the
        /// timer.
        /// </summary>
        public void StartTimerRequest(int requestId, string requesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad) { Host.Later(() => Client.StartTimerResponse(requestId, CoDIAException.Success, requestId)); }
        public void StopTimerRequest(int requestId, string requesterModuleId, int timerId) { Host.Later(() => Client.StopTimerResponse(requestId, CoDIAException.Success)); }

        /// <summary>A delay ends when the test lets it elapse.</summary>
        public void DelayRequest(int requestId, string requesterModuleId, TimeSpan dueTime) { Delays.Add(requestId); }

        /// <summary>
        /// Ends every delay pending at the time of the call, answering directly rather than through
        /// the host queue.
        /// </summary>
        public void ElapseDelays()
        {
            // Copying and clearing first means a delay requested inside a DelayResponse lands in
            // Delays for the next call instead of changing the list being iterated.
            List<int> delays = new List<int>(Delays);
            Delays.Clear();
            foreach (int requestId in delays)
                Client.DelayResponse(requestId, CoDIAException.Success);
        }

        public void SynchronizeRequest(int requestId, string requesterModuleId)
        {
            // SynchronizeResponse is found by name on the client's runtime type when the answer
            // runs. If there is no such public method, GetMethod returns null and the call throws.
            Host.Later(() => Client.GetType().GetMethod("SynchronizeResponse").Invoke(Client, new object[] { requestId, CoDIAException.Success }));
        }
    }

    /// <summary>A subscription service of the frame (host data, functions, licensing data): nothing to publish.</summary>
    public sealed class SubscriptionServer : HostedService, IBaseSubscriptionServer
    {
        private readonly IBaseSubscriptionClient _client;
        private int _subscriptions;
        public SubscriptionServer(Host host, IAbstractClient client) : base(host) { _client = (IBaseSubscriptionClient)client; }

        public void SubscribeRequest(int requestId, DataReference[] dataReferences)
        {
            // Subscription ids run 1, 2, 3 in request order, per server instance.
            int id = ++_subscriptions;
            int[] references = new int[dataReferences.Length];
            // Echoes each data reference's client reference: references 5 and 9 give the array [5,
            // 9].
            for (int i = 0; i < references.Length; i++) references[i] = dataReferences[i].ClientReference;
            Host.Later(() => _client.SubscribeResponse(requestId, CoDIAException.Success, references, id));
        }

        public void UnsubscribeRequest(int requestId, int subscriptionId) { Host.Later(() => _client.UnsubscribeResponse(requestId, CoDIAException.Success)); }
        /// <summary>
        /// Publishing always yields an empty array, so this server never publishes a value.
        /// </summary>
        public void PublishRequest(int requestId, int subscriptionId) { Host.Later(() => _client.PublishResponse(requestId, CoDIAException.Success, new PublishNotificationData[0])); }
    }

    /// <summary>The frame's messages: noted and acknowledged.</summary>
    public sealed class MessagingServer : HostedService, IMessagingServer
    {
        private readonly IMessagingClient _client;
        public MessagingServer(Host host, IAbstractClient client) : base(host) { _client = (IMessagingClient)client; }

        public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description)
        {
            // Only the description's default text is logged; the title is dropped.
            Host.Log.Add("error message: " + description.DefaultText);
            Host.Later(() => _client.ShowErrorMessageResponse(requestId, CoDIAException.Success));
        }

        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
        {
            Host.Log.Add("dialog: " + description.DefaultText);
            // Answers as if the user pressed the dialog's default button.
            Host.Later(() => _client.ShowInputDialogResponse(requestId, CoDIAException.Success, defaultButton));
        }
    }

    /// <summary>The frame's function manager: knows no function.</summary>
    public sealed class FunctionServer : HostedService, IFunctionExecutionServer
    {
        private readonly IFunctionExecutionClient _client;
        public FunctionServer(Host host, IAbstractClient client) : base(host) { _client = (IFunctionExecutionClient)client; }
        /// <summary>
        /// Every invocation fails with "Unknown function" and no handle.
        /// </summary>
        public void InvokeFunctionRequest(int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters) { Host.Later(() => _client.InvokeFunctionResponse(requestId, new CoDIAException("Unknown function"), null)); }
        public void CancelRequest(int requestId, FunctionInstanceHandle functionHandle) { Host.Later(() => _client.CancelResponse(requestId, new CoDIAException("Unknown function"), functionHandle)); }
    }

    /// <summary>The parameters adapter of the DTM: started and stopped.</summary>
    public sealed class StartStopServer : HostedService, IStartStopServerServer
    {
        private readonly IStartStopServerClient _client;
        public StartStopServer(Host host, IAbstractClient client) : base(host) { _client = (IStartStopServerClient)client; }
        /// <summary>
        /// Logged when requested, while the answer still waits for Host.Run.
        /// </summary>
        public void StartServerRequest(int requestId) { Host.Log.Add("parameters adapter started"); Host.Later(() => _client.StartServerResponse(requestId, CoDIAException.Success)); }
        public void StopServerRequest(int requestId) { Host.Log.Add("parameters adapter stopped"); Host.Later(() => _client.StopServerResponse(requestId, CoDIAException.Success)); }
    }

    /// <summary>The dataset lock of the frame.</summary>
    public sealed class DataSyncServer : HostedService, IDataSynchronizationServer
    {
        private readonly IDataSynchronizationClient _client;
        public DataSyncServer(Host host, IAbstractClient client) : base(host) { _client = (IDataSynchronizationClient)client; }
        /// <summary>
        /// Dataset lock and unlock always succeed.
        /// </summary>
        public void LockDatasetRequest(int requestId) { Host.Later(() => _client.LockDatasetResponse(requestId, CoDIAException.Success)); }
        public void UnlockDatasetRequest(int requestId) { Host.Later(() => _client.UnlockDatasetResponse(requestId, CoDIAException.Success)); }
    }
}

namespace BaseModules.Tests
{
    /// <summary>A client module's data access client: keeps the last response.</summary>
    public sealed class DataAccessClient : BrinoLin.Services.Implementation.ServiceBase, BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessClient
    {
        /// <summary>
        /// Overwritten by every response, so it reflects only the latest one.
        /// </summary>
        public BrinoLin.Infrastructure.Exceptions.CoDIAException LastResult;
        /// <summary>
        /// Set only by read responses; other responses leave the previous read in place.
        /// </summary>
        public BrinoLin.Services.Application.DataAccess.DataAccessService.ReadResponseData[] LastRead;

        /// <summary>
        /// Uses DirectCallProvider, like the hosted services.
        /// </summary>
        public DataAccessClient() { RemoteServiceCallProvider = new DirectCallProvider(); }

        public void SetAccessModeResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result) { LastResult = result; }
        public void ReadDataObjectsResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.DataAccess.DataAccessService.ReadResponseData[] dataObjects) { LastResult = result; LastRead = dataObjects; }
        public void WriteDataObjectsResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, int[] clientReferences) { LastResult = result; }
        public void CommitResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result) { LastResult = result; }
        public void RollbackResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result) { LastResult = result; }
        public void FreezeResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result) { LastResult = result; }
    }
}

namespace BaseModules.Tests
{
    /// <summary>A client module's subscription client: keeps the published values.</summary>
    public sealed class SubscriptionClient : BrinoLin.Services.Implementation.ServiceBase, BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient
    {
        public BrinoLin.Infrastructure.Exceptions.CoDIAException LastResult;
        /// <summary>
        /// Every item value of every notification, flattened into one list in arrival order.
        /// </summary>
        public readonly System.Collections.Generic.List<object> Published = new System.Collections.Generic.List<object>();

        public SubscriptionClient() { RemoteServiceCallProvider = new DirectCallProvider(); }

        /// <summary>
        /// Subscribe, unsubscribe and publish responses keep only their result; the client
        /// references, subscription id and data are dropped.
        /// </summary>
        public void SubscribeResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, int[] clientReferences, int subscriptionId) { LastResult = result; }
        public void UnsubscribeResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result) { LastResult = result; }
        public void PublishResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, PrireLin.Services.Application.DataAccess.PublishNotificationData[] data) { LastResult = result; }
        public void PublishNotification(PrireLin.Services.Application.DataAccess.PublishNotificationData[] data)
        {
            foreach (PrireLin.Services.Application.DataAccess.PublishNotificationData notification in data)
                foreach (var item in notification.Data)
                    Published.Add(item.Value);
        }
    }
}

namespace BaseModules.Tests
{
    /// <summary>A client module's function execution client: notes each response.</summary>
    public sealed class FunctionClient : BrinoLin.Services.Implementation.ServiceBase, BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient
    {
        /// <summary>
        /// Entries such as "started True", "cancelled False" or "finished ok"; a failed finish
        /// records the error message instead of ok.
        /// </summary>
        public readonly System.Collections.Generic.List<string> Responses = new System.Collections.Generic.List<string>();
        public BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionResult Result;
        public BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle Handle;

        public FunctionClient() { RemoteServiceCallProvider = new DirectCallProvider(); }

        /// <summary>
        /// The handle is kept even when the invocation failed.
        /// </summary>
        public void InvokeFunctionResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle functionHandle) { Handle = functionHandle; Responses.Add("started " + result.IsSuccess()); }
        public void CancelResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle functionHandle) { Responses.Add("cancelled " + result.IsSuccess()); }
        /// <summary>
        /// Keeps the result of the last finished function.
        /// </summary>
        public void FunctionFinishedNotification(BrinoLin.Infrastructure.Exceptions.CoDIAException error, BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle functionHandle, BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionResult functionResult) { Result = functionResult; Responses.Add("finished " + (error.IsSuccess() ? "ok" : error.Message)); }
        public void ProgressNotification(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle functionHandle, uint percent) { }
    }
}
