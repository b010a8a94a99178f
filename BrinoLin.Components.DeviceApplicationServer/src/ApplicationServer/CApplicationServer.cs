/*
 * Acts as the application server facade: it owns a service manager and a timer manager and
 * forwards each incoming request to one of them or to the module-information collaborator. The
 * constructor creates both sub-managers but no collaborators. PreInitSetRequiredParts must hand in
 * the module information, plus the state-machine information for the service manager, before
 * Initialize runs. Initialize checks that the module information is present, then initializes the
 * service manager first and the timer manager second. The request methods keep no state of their
 * own and return nothing.
 */
using System;
using BrinoLin.Components.DeviceApplicationServer.ApplicationServer.ServiceManager;
using BrinoLin.Components.DeviceApplicationServer.ApplicationServer.TimerManager;
using BrinoLin.Components.DeviceApplicationServer.LifetimeServer.DASStatemachine;
using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ModuleInformationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.TimerService;

namespace BrinoLin.Components.DeviceApplicationServer.ApplicationServer
{
    /// <summary>
    /// The Application Server component.
    /// Realizes the <c>IApplicationServer</c> and the <c>IAbstractServer</c> interfaces.
    /// It contains the <see cref="ServiceManager">ServiceManager</see> and the <see cref="TimerManager">TimerManager</see>.
    /// It uses the <c>ModuleInformation</c> in the role as "ModuleDefinitionEvaluator".
    /// </summary>
    public class CApplicationServer : ServiceBase, IApplicationServer
    {
        /// <summary>
        /// Holds the module information handed in during pre-initialization; it is referenced, not
        /// created, here, and until PreInitSetRequiredParts runs it is a default struct whose
        /// ModuleInformation is null.
        /// </summary>
        private Collaborators _Collaborators;
        /// <summary>
        /// Filled once in the constructor; its fields are readonly, so a manager can only be
        /// swapped by assigning a whole new struct.
        /// </summary>
        private SubComponents _SubComponents;

        /// <summary>
        /// InstanceId goes only to the service manager; the timer manager is created without it.
        /// </summary>
        public CApplicationServer(string InstanceId)
        {
            this._SubComponents = new SubComponents( new CServiceManager(InstanceId), new TimerManager.TimerManager() );
        }

        private struct SubComponents
        {
            public readonly CServiceManager ServiceManager;
            public readonly TimerManager.TimerManager TimerManager;
            public SubComponents(CServiceManager ServiceManager, TimerManager.TimerManager TimerManager)
            {
                this.ServiceManager = ServiceManager;
                this.TimerManager = TimerManager;
            }
        }

        /// <summary>
        /// Groups the objects this server uses but does not build itself; its module information is
        /// also the target of LookupAttributeRequest.
        /// </summary>
        private struct Collaborators
        {
            public readonly CModuleInformation ModuleInformation;
            public Collaborators(CModuleInformation ModuleInformation)
            {
                this.ModuleInformation = ModuleInformation;
            }
        }

        #region IApplicationServer
        #region Class-Initialization in Phase 1 of Components Initialization
        /// <summary>
        /// Sets ModuleInformation and the DAS state machine information as required parts.
        /// </summary>
        public void PreInitSetRequiredParts(
            CModuleInformation ModuleInformation,
            IStateMachineInformation DASStatemachineInformation
            )
        {
            // Stored first, so that Initialize's precondition and LookupAttributeRequest see the
            // same instance that is given to both managers below.
            this._Collaborators = new Collaborators(ModuleInformation );
            this._SubComponents.ServiceManager.PreInitSetRequiredParts(ModuleInformation, DASStatemachineInformation);
            this._SubComponents.TimerManager.PreInitSetRequiredParts( ModuleInformation );
        }

        public void Initialize()
        {
            // Fails if PreInitSetRequiredParts was never called, because the default Collaborators
            // struct leaves ModuleInformation null.
            DbC.Require(this, this._Collaborators.ModuleInformation != null, "collaborators not set");
            // The service manager is initialized before the timer manager; both received their
            // required parts in PreInitSetRequiredParts.
            this._SubComponents.ServiceManager.Initialize();
            this._SubComponents.TimerManager.Initialize();
        }

        #endregion


        #region (Service section)
        //--------------------
        #region Service's ModuleInformation
        public void LookupAttributeRequest(int RequestId, string Requester, string ModuleName, string AttributeName)
        {
            // Goes straight to the collaborator rather than to a sub-component, so
            // ModuleInformation must have been set by PreInitSetRequiredParts before this is
            // called.
            this._Collaborators.ModuleInformation.LookupAttributeRequest(RequestId, Requester, ModuleName, AttributeName);
        }
        #endregion

        //--------------------
        #region Service's ServiceProvider
        public void OpenPortRequest(int RequestId, string RequesterModuleId, string PortName)
        {
            this._SubComponents.ServiceManager.OpenPortRequest(RequestId, RequesterModuleId, PortName);
        }

        /// <summary>
        /// This overload also names the provider module and carries port initialization data; both
        /// overloads reach the same service manager.
        /// </summary>
        public void OpenPortRequest(int requestId, string requesterModuleId, string providerModuleId, PortInitializationData portInitData)
        {
            this._SubComponents.ServiceManager.OpenPortRequest(requestId, requesterModuleId, providerModuleId, portInitData);
        }

        public void ClosePortRequest(int RequestId, int PortId)
        {
            this._SubComponents.ServiceManager.ClosePortRequest(RequestId, PortId);
        }

        public void ReleaseServiceRequest(int RequestId, int PortId, string RequesterModuleId, string PortName, Type ServiceName)
        {
            this._SubComponents.ServiceManager.ReleaseServiceRequest(RequestId, PortId, RequesterModuleId, PortName, ServiceName);
        }

        /// <summary>
        /// The client object is passed on unchanged, together with the port and the service type.
        /// </summary>
        public void GetServiceRequest(int RequestId, int PortId, string RequesterModuleId, string PortName, Type ServiceName, IAbstractClient ServiceClient)
        {
            this._SubComponents.ServiceManager.GetServiceRequest(RequestId, PortId, RequesterModuleId, PortName, ServiceName, ServiceClient);
        }
        #endregion

        //--------------------
        #region Service's TimerService
        public void DelayRequest(int RequestId, string RequesterModuleId, TimeSpan dueTime)
        {
            // Every timer-related request shares the single TimerManager instance created in the
            // constructor.
            this._SubComponents.TimerManager.DelayRequest(RequestId, RequesterModuleId, dueTime);
        }

        public void StartTimerRequest(int RequestId, string RequesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad)
        {
            this._SubComponents.TimerManager.StartTimerRequest(RequestId, RequesterModuleId, dueDelay, interval, payLoad);
        }

        public void StopTimerRequest(int RequestId, string RequesterModuleId, int TimerId)
        {
            this._SubComponents.TimerManager.StopTimerRequest(RequestId, RequesterModuleId, TimerId);
        }
        #endregion

        //--------------------
        #region The SynchronizeRequest
        /// <summary>
        /// Calls the SynchronizeResponse of the module, that is connect with the RequesterModuleId. 
        /// </summary>
        /// 
        /// <param name="RequestId">
        /// The id of the SynchronizeRequest interaction.
        /// </param>
        /// 
        /// <param name="RequesterModuleId">
        /// The module, that has oriented the SchronizeRequest, and that synchonizes with the application server.
        /// </param>
        public void SynchronizeRequest(int RequestId, string RequesterModuleId)
        {
            // Synchronization is delegated to the timer manager, not to the service manager.
            this._SubComponents.TimerManager.SynchronizeRequest(RequestId, RequesterModuleId);
        }
        #endregion
        #endregion
        #endregion
    }
}
