/*
 * Turns each incoming module server request into an event on one CAppModuleStatemachine, passing
 * the request id first and the remaining arguments in call order. A private SubComponents holder
 * creates the state machine and a ModuleLifetimeServer once, in the constructor, and keeps them
 * for the manager's whole life. SetCollaborators has to run after construction. It gives the
 * lifetime server a back reference to this manager and gives the state machine the persistence and
 * service-provider managers. Internal accessors let the rest of the module reach the lifetime
 * server, the state machine contribution and dirty notifications. Dispose and AbortWorkerThreads
 * call the state machine directly instead of sending an event.
 */
using System;
using System.Collections;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.ModuleInitializationService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Factory;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.PersistenceManager;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ServiceProviderManager;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager
{
    /// <summary>
    /// The lifetime manager implements a (part-of-the) application module's server.
    /// </summary>
    internal class LifetimeManager : IModuleLifetimeServer, IDataPersistencyServer, IModuleInitializationServer, IServiceProviderServer, ISystemFailureServer, IAbstractServer, IDisposable
    {
        #region Constructor
        /// <summary>
        /// The constructor only creates the subcomponents. Until SetCollaborators runs, the state
        /// machine has not received its persistence and service-provider collaborators.
        /// </summary>
        public LifetimeManager() { _SubComponents = new SubComponents(); }
        /// <summary>
        /// Both subcomponents must be wired through this method before any request is sent.
        /// </summary>
        public void SetCollaborators(PersistenceManager.PersistenceManager PersistenceManager, ServiceProviderManager.ServiceProviderManager ServiceProviderManager)
        {
            // The lifetime server is given this manager, not the state machine, so it holds a
            // reference to the object that owns both subcomponents.
            _SubComponents.ModuleLifetimeServer.SetCollaborators(this);
            // The two managers are handed only to the state machine, and this class keeps no
            // reference of its own to either of them.
            _SubComponents.AppModuleStatemachine.SetCollaborators(PersistenceManager, ServiceProviderManager);
        }
        #endregion
        #region IModuleLifetimeServer
        /// <summary>
        /// This is a direct call on the state machine rather than an event sent through
        /// SendAndExecute.
        /// </summary>
        public void AbortWorkerThreads() { _SubComponents.AppModuleStatemachine.AbortWorkerThreads(); }

        #region Module Inner Interface
        /// <summary>
        /// Returns the separate ModuleLifetimeServer subcomponent, not this manager, even though
        /// both can be used as IModuleLifetimeServer.
        /// </summary>
        internal IModuleLifetimeServer GetModuleLifetimeServer()
        {
            DbC.Ensure(this, _SubComponents.ModuleLifetimeServer != null, "subcomponent ModuleLifetimeserver not set");
            return _SubComponents.ModuleLifetimeServer;
        }
        /// <summary>
        /// The contribution comes from the state machine, so this accessor adds nothing beyond the
        /// contract check.
        /// </summary>
        internal IStatemachineContribution GetStatemachineContribution()
        {
            DbC.Ensure(this, _SubComponents.AppModuleStatemachine != null, "subcomponent AppModuleStatemachine not set");
            return _SubComponents.AppModuleStatemachine.GetStatemachineContribution();
        }
        /// <summary>
        /// Called directly like AbortWorkerThreads, with additionalInfo passed on unchanged,
        /// instead of being queued as an event.
        /// </summary>
        internal void DirtyNotification(string additionalInfo)
        {
            DbC.Ensure(this, _SubComponents.AppModuleStatemachine != null, "subcomponent AppModuleStatemachine not set");
            _SubComponents.AppModuleStatemachine.DirtyNotification(additionalInfo);
        }
        #endregion
        #endregion

        #region IDataPersistencyServer
        /// <summary>
        /// The event numbers come from EventId, and the arguments after the event are passed in
        /// the order listed.
        /// </summary>
        public void GetPersistentDataRequest(int RequestId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.GetPersistentDataRequest, RequestId); }
        /// <summary>
        /// Unlike SetPersistentDataRequest, this event carries only the request id, with no data or
        /// encoding values.
        /// </summary>
        public void SetDefaultDataRequest(int RequestId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.SetDefaultDataRequest, RequestId); }
        /// <summary>
        /// The byte array and the two encoding numbers go to the state machine unchanged and in
        /// this order after the request id.
        /// </summary>
        public void SetPersistentDataRequest(int RequestId, byte[] Data, int DataEncodingVersion, int DataEncodingFormat)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.SetPersistentDataRequest, RequestId, Data, DataEncodingVersion, DataEncodingFormat); }
        #endregion

        #region IModuleInitializationServer

        /// <summary>
        /// Eight values follow the event, in this order: request id, client, application server,
        /// module name, application id, instance id, config and resource manager. The state machine
        /// receives them by position, so the order here has to match.
        /// </summary>
        public void InitializeModuleRequest(int RequestId, IModuleInitializationClient Client, BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer ApplicationServer,
            string ModuleName, string ApplicationId, string ApplicationInstanceId, IDictionary ModuleConfig, IResourceManager resourceManagerInstance)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.InitializeModuleRequest, RequestId, Client, ApplicationServer,
              ModuleName, ApplicationId, ApplicationInstanceId, ModuleConfig, resourceManagerInstance); }

        /// <summary>
        /// InitializeRequest and the lifecycle requests after it each send only the request id.
        /// Which request may follow which is decided by the state machine, not by this class.
        /// </summary>
        public void InitializeRequest(int RequestId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.InitializeRequest, RequestId); }

        public void ActivateRequest(int RequestId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.ActivateRequest, RequestId); }

        public void DeactivateRequest(int RequestId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.DeactivateRequest, RequestId); }

        public void StopRequest(int RequestId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.StopRequest, RequestId); }

        public void ReleasePortsRequest(int RequestId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.ReleasePortsRequest, RequestId); }

        public void ReleaseRequest(int RequestId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.ReleaseRequest, RequestId); }
        #endregion

        #region IServiceProviderServer
        /// <summary>
        /// The order after the event is request id, port id, requester, port name and service type.
        /// </summary>
        public void ReleaseServiceRequest(int RequestId, Int32 PortId, string RequesterModuleId, string PortName, Type ServiceName)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.ReleaseServiceRequest, RequestId, PortId, RequesterModuleId, PortName, ServiceName); }
        /// <summary>
        /// A port opened without initialization data is handled as an ordinary port.
        /// </summary>
        public void OpenPortRequest(int requestId, string requesterModuleId, string portName)
        { OpenPortRequest(requestId, requesterModuleId, portName, null); }
        public void OpenPortRequest(int requestId, string requesterModuleId, string portName, PortInitializationData portInitData)
        {
            // The runtime type of the data picks the event. Only ControlPortInitializationData
            // opens the control port; anything else, including null, sends OpenPortRequest.
            if (portInitData is ControlPortInitializationData)
                _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.OpenControlPortRequest, requestId, requesterModuleId, portName, portInitData);
            else
                _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.OpenPortRequest, requestId, requesterModuleId, portName, portInitData);
        }
        /// <summary>
        /// The port is named only by its id here, while opening a port uses the requester and the
        /// port name instead.
        /// </summary>
        public void ClosePortRequest(int RequestId, Int32 PortId)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.ClosePortRequest, RequestId, PortId); }
        /// <summary>
        /// Has the same order as ReleaseServiceRequest, with the service client added as the last
        /// argument.
        /// </summary>
        public void GetServiceRequest(int RequestId, Int32 PortId, string RequesterModuleId, string PortName, Type ServiceName, IAbstractClient ServiceClient)
        { _SubComponents.AppModuleStatemachine.SendAndExecute(CAppModuleStatemachine.EventId.GetServiceRequest, RequestId, PortId, RequesterModuleId, PortName, ServiceName, ServiceClient); }
        #endregion

        #region IDisposable
        /// <summary>
        /// Dispose transitions the server out of the employment by the user
        /// </summary>
        public void Dispose() { _SubComponents.AppModuleStatemachine.Dispose(); }
        #endregion

        #region class SubComponents
        /// <summary>
        /// Holds the two collaborators together so that the manager has a single readonly reference
        /// to them.
        /// </summary>
        private class SubComponents
        {
            #region Constructor
            /// <summary>
            /// Both subcomponents are created up front and are readonly, so the null checks in the
            /// accessors always pass after construction.
            /// </summary>
            public SubComponents()
            {
                AppModuleStatemachine = new CAppModuleStatemachine();
                ModuleLifetimeServer = new ModuleLifetimeServer();
            }
            #endregion
            #region Data
            /// <summary>
            /// Receives every request event, Dispose and AbortWorkerThreads.
            /// </summary>
            public readonly CAppModuleStatemachine AppModuleStatemachine;
            /// <summary>
            /// Returned by GetModuleLifetimeServer after it has been wired to this manager in
            /// SetCollaborators.
            /// </summary>
            public readonly ModuleLifetimeServer ModuleLifetimeServer;
            #endregion
        }
        #endregion
        #region Data
        /// <summary>
        /// Set once in the constructor and never replaced, so all calls reach the same
        /// subcomponents.
        /// </summary>
        private readonly SubComponents _SubComponents;
        #endregion
    }
}
