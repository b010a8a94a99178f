/*
 * Builds one DTM business object and keeps its parts together for the module: its state machines,
 * the incoming and outgoing FDT call adapters and the seven manager factories. The constructor
 * first creates the signal splitters and the state machines. It then creates an outgoing call
 * adapter that refers to the main state machine and pushes that adapter, through setters, into the
 * state machine, the splitter and the online state machine. Each manager factory then receives
 * this object and the same outgoing adapter. Incoming FDT signals enter through the connector
 * returned by GetSignalConnector, and SetModuleData fans module data out to all managers.
 */
using System.Collections;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Infrastructure.ApplicationService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
    /// <summary>
    /// The managers of the DTM business object module.
    /// </summary>
    public class DTMBusinessObjectFactory
    {
        #region Manager Interfaces

        /// <summary>
        /// Stored before any collaborator is created, because the splitters and state machines are
        /// given this field's value.
        /// </summary>
        internal readonly HostRuntimeInformation HostRuntimeInformation;

        internal readonly FunctionManagerFactory FunctionManager;

        internal readonly CommunicationManagerFactory CommunicationManager;

        internal readonly ConfigurationManagerFactory ConfigurationManager;

        internal readonly ParameterManagerFactory ParameterManager;

        internal readonly UserInteractionManagerFactory UserInteractionManager;

        internal readonly TopologyManagerFactory TopologyManager;

        internal readonly LifetimeManagerFactory LifetimeManager;

        #endregion Manager Interfaces


        /// <summary>
        /// Shared by the incoming adapter, the outgoing adapter and GetState.
        /// </summary>
        private readonly DTMStateMachine.DTMStateMachine _dtmStateMachine ;

        private readonly FDTIncomingCallAdapter _fdtIncomingCallAdapter;

        public DTMBusinessObjectFactory(HostRuntimeInformation hostRuntimeInformation,
                                        ISignalConnector hostFdtConnector)
        {
            DbC.RequireParameterNotNull(this, hostRuntimeInformation);
            DbC.RequireParameterNotNull(this, hostFdtConnector);

            this.HostRuntimeInformation = hostRuntimeInformation;

            // Both splitters receive this object while the manager fields are still null, since
            // those fields are assigned further down in the constructor.
            SignalSplitter signalSplitter = new SignalSplitter(this, hostFdtConnector, this.HostRuntimeInformation);
            SignalSplitterFatalError signalSplitterFatalError = new SignalSplitterFatalError(this, hostFdtConnector, this.HostRuntimeInformation);
            DTMStateMachineOnline dTMStateMachineOnline = new DTMStateMachineOnline(signalSplitter, this.HostRuntimeInformation);
            this._dtmStateMachine = new DTMStateMachine.DTMStateMachine(signalSplitter, dTMStateMachineOnline, hostRuntimeInformation);
            
            // The fatal-error state machine runs on its own splitter and is only linked to the
            // main state machine.
            DTMFatalErrorStateMachine dTMFatalErrorStateMachine = new DTMFatalErrorStateMachine(signalSplitterFatalError);
            this._dtmStateMachine.linkErrorStatemachine(dTMFatalErrorStateMachine);

            this._fdtIncomingCallAdapter = new FDTIncomingCallAdapter(this._dtmStateMachine);

            // The adapter needs the main state machine to exist, and the state machine, splitter
            // and online state machine need the adapter. The adapter is therefore injected into
            // them afterwards through setters.
            FdtOutgoingCallAdapter fdtOutgoingCallAdapter = new FdtOutgoingCallAdapter(this._dtmStateMachine);
            this._dtmStateMachine.SetFdtOutgoingCallAdapter(fdtOutgoingCallAdapter);
            signalSplitter.SetAdapter(fdtOutgoingCallAdapter);
            dTMStateMachineOnline.SetOutgoingCallAdapter(fdtOutgoingCallAdapter);


            // All seven factories share one outgoing adapter, and each base constructor requires
            // it to be non-null.
            this.FunctionManager = new FunctionManagerFactory(this, hostRuntimeInformation, fdtOutgoingCallAdapter);
            this.CommunicationManager = new CommunicationManagerFactory(this, hostRuntimeInformation, fdtOutgoingCallAdapter);
            this.ConfigurationManager = new ConfigurationManagerFactory(this, hostRuntimeInformation, fdtOutgoingCallAdapter);
            this.ParameterManager = new ParameterManagerFactory(this, hostRuntimeInformation, fdtOutgoingCallAdapter);
            this.UserInteractionManager = new UserInteractionManagerFactory(this, hostRuntimeInformation, fdtOutgoingCallAdapter);
            this.TopologyManager = new TopologyManagerFactory(this, hostRuntimeInformation, fdtOutgoingCallAdapter);
            this.LifetimeManager = new LifetimeManagerFactory(this, hostRuntimeInformation, fdtOutgoingCallAdapter);
            // Called after the factories are built because it needs the communication manager
            // instance.
            dTMStateMachineOnline.SetCommunicationManager(CommunicationManager);
        }

        public ISignalConnector GetSignalConnector()
        {
            // Incoming host signals go to the incoming adapter that wraps the state machine, not
            // to any manager factory's connector.
            return this._fdtIncomingCallAdapter;
        }

        #region Convenient Methods
        internal ManagerFactoryBase[] ManagerFactories
        {
            get
            {
                // A new array is built on each access in a fixed order. Changing that order
                // changes the order in which SetModuleData reaches the managers.
                return new ManagerFactoryBase[]
               {
                   this.FunctionManager,
                   this.CommunicationManager,
                   this.ConfigurationManager,
                   this.ParameterManager,
                   this.UserInteractionManager,
                   this.TopologyManager,
                   this.LifetimeManager
               };
            }
        }

        internal void SetModuleData(RootDataObject moduleDataset, IDictionary moduleConfig, IApplicationServer applicationServer, string moduleName)
        {
            foreach (ManagerFactoryBase manager in ManagerFactories)
            {
                // Every manager receives the same dataset, configuration, application server and
                // module name.
                manager.SetModuleData(moduleDataset, moduleConfig, applicationServer, moduleName);
            }
        }

        internal DTMStateMachineBase.StateID GetState()
        {
            // The cast to StateID does not check whether the value is a defined member of the
            // enum.
            return (DTMStateMachineBase.StateID)this._dtmStateMachine.CurrentStateID;
        }
        #endregion Convenient Methods
    }
}
