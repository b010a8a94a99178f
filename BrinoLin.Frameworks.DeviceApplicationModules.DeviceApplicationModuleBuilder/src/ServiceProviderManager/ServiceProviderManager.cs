/*
 * Drives a device application module's ports through resumable sequences: initialising the main
 * port, opening provided and control ports, fetching their required services from the application
 * server, activating, deactivating, releasing services and closing instances. Each internal
 * Sequence_ method hands a proxy to StartSequence; the proxy casts context.SequenceParameters back
 * to arguments and calls an _Impl method that is re-entered at context.ExecutionPosition after
 * each child answer, restoring its locals from the context stack. The sequences share
 * _Collaborators, the AssignModuleName identity, _MainObj, _OpenRequiredPortStorage and the
 * service-client lists. SetCollaborators must precede AddCollaborators, which must precede
 * sequences that call the application server.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ClassCollector;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ServiceProviderClientData;
using BrinoLin.Infrastructure.Text;
using AutomaticBreakpoints = BrinoLin.Infrastructure.AsynchronousExecution.AutomaticBreakpoints;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ServiceProviderManager
{
    internal partial class ServiceProviderManager
    {
        /// <summary>
        /// Groups the three collaborators; its fields are readonly, so SetCollaborators and
        /// AddCollaborators replace the whole value rather than change one field.
        /// </summary>
        private struct Collaborators
        {
            public readonly ClassCollector.ClassCollector ClassCollector;
            public readonly IApplicationServer ApplicationServer;
            public readonly IStatemachineContribution StatemachineContribution;

            public Collaborators(ClassCollector.ClassCollector ClassCollector, IApplicationServer ApplicationServer, 
                IStatemachineContribution StatemachineContribution)
            {
                this.ClassCollector = ClassCollector;
                this.ApplicationServer = ApplicationServer;
                this.StatemachineContribution = StatemachineContribution;
            }
        }
        /// <summary>
        /// Holds the default value, with all three fields null, until SetCollaborators runs; most
        /// sequences dereference it, so they need that call first.
        /// </summary>
        private Collaborators _Collaborators;

        /// <summary>
        /// Set once by AssignModuleName; sent with the open-port, get-service and release-service
        /// requests and used in every profile name.
        /// </summary>
        private string _ModuleName;
        /// <summary>
        /// Together with _ApplicationInstanceId it selects the resource manager when none was set
        /// explicitly.
        /// </summary>
        private string _ApplicationId;
        /// <summary>
        /// AssignModuleName does not check it, so it may be null; it feeds InitDataset, the
        /// resource manager lookup and the front of each profile name.
        /// </summary>
        private string _ApplicationInstanceId;
        /// <summary>
        /// Passed as moduleInitData into every Sequence_GetServices call, and so into each
        /// RequiredServices those calls build.
        /// </summary>
        private object _ModuleData;
        /// <summary>
        /// Handed to each RequiredServices built in Sequence_GetServices.
        /// </summary>
        private ISynchronizeInvoke _CodiaInvoke;

        /// <summary>
        /// Set once by AssignModuleName; given to InitDataset and to every PortInitializeInternals
        /// call.
        /// </summary>
        private IDictionary _ModuleConfig;
        /// <summary>
        /// The main port's server object, written by OpenPort in Sequence_InitializeModuleMainClass
        /// and null before that; later provided and control port instances receive it as their
        /// main-port connection.
        /// </summary>
        private IPortConnectServer _MainObj;
        /// <summary>
        /// When set, getResourceManager returns it instead of looking one up.
        /// </summary>
        private IResourceManager _ResourceManager;

        /// <summary>
        /// This holds every service client handed to the application server in
        /// Sequence_GetServices. Sequence_ReleaseRequiredServices unregisters the lifetime sponsor
        /// of each one recorded for the released provided port instance and removes it from the list.
        /// </summary>
        private readonly ArrayList _ServiceClients;       // List with "IAbstractClient" objects

        /// <summary>
        /// Provided port id for each entry of _ServiceClients, at the same index.
        /// </summary>
        private readonly ArrayList _ServiceClientPortIds = new ArrayList();

        /// <summary>
        /// Filled by Sequence_GetServices, read and emptied by Sequence_ReleaseRequiredServices,
        /// and probed by Sequence_CloseProvidedPortInstance to tell whether an instance still holds
        /// its services.
        /// </summary>
        private readonly OpenRequiredPortStorage _OpenRequiredPortStorage = new OpenRequiredPortStorage();

        #region Constructors/Destructors
        //--------------------------------------------------------------------------------
        /// <summary>
        /// ServiceProviderManager constructor
        /// </summary>
        public ServiceProviderManager()
        {
            _ServiceClients = new ArrayList();
        }
        #endregion
        #region Implementation
        //--------------------------------------------------------------------------------
        internal void SetCollaborators(ClassCollector.ClassCollector ClassCollector, IStatemachineContribution StatemachineContribution)
        {
            // Leaves ApplicationServer null, and AddCollaborators supplies it later; a second call
            // here drops any server already added.
            _Collaborators = new Collaborators(ClassCollector, null, StatemachineContribution);
        }
        //--------------------------------------------------------------------------------
        internal void AddCollaborators(IApplicationServer ApplicationServer)
        {
            // Copies ClassCollector and StatemachineContribution from the current value, so
            // SetCollaborators has to run first or both stay null.
            _Collaborators = new Collaborators(_Collaborators.ClassCollector, ApplicationServer, _Collaborators.StatemachineContribution);
        }
        //--------------------------------------------------------------------------------
        internal void AssignModuleName(string ModuleName, string ApplicationId, string ApplicationInstanceId, IDictionary ModuleConfig)
        {
            // These preconditions make a second call fail; _ApplicationInstanceId has no such
            // check.
            DbC.Require(this, _ModuleName == null, "ModuleName assigned twice");
            DbC.Require(this, _ApplicationId == null, "ApplicationId already set");
            DbC.Require(this, _ModuleConfig == null, "ModuleConfig already set");

            _ModuleName = ModuleName;
            _ApplicationId = ApplicationId;
            _ApplicationInstanceId = ApplicationInstanceId;
            _ModuleConfig = ModuleConfig;

            // Checked after assignment: a null or empty module name or application id is rejected,
            // while ModuleConfig is not checked here.
            DbC.Ensure (this, !string.IsNullOrEmpty(_ModuleName), "ModuleName not correct assigned");
            DbC.Ensure (this, !string.IsNullOrEmpty(_ApplicationId), "ApplicationId not correct assigned");
        }

        /// <summary>
        /// No preconditions: a later call simply replaces both values.
        /// </summary>
        internal void SetModuleData (object ModuleData, ISynchronizeInvoke codiaInvoke)
        {
            _ModuleData = ModuleData;
            _CodiaInvoke = codiaInvoke;
        }

        internal void SetResourceManagerInstance(IResourceManager resourceManager)
        {
            _ResourceManager = resourceManager;
        }

        internal void OnPersistenceSet()
        {
            // Until Sequence_InitializeModuleMainClass has opened the main port, _MainObj is null
            // and the notification is dropped.
            if (_MainObj != null)
                _MainObj.OnPersistenceSet();
        }
        #endregion
        #region Resource Management
        /// <summary>
        /// Returns the resource manager.
        /// </summary>
        /// <returns></returns>
        private IResourceManager getResourceManager()
        {
            // An explicitly set manager wins; otherwise the lookup by application id and instance
            // id runs again on each call, and the sequences keep the result they receive.
            if (_ResourceManager != null) return _ResourceManager;
            return CodiaResourceManager.GetResourceManager (_ApplicationId, _ApplicationInstanceId);
        }
        #endregion
        #region Sequences
        //--------------------------------------------------------------------------------
        private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, object[] sequenceParameters)
        {
            // A null context is replaced by a fresh one that the caller never sees; a context
            // whose earlier run has finished and been disposed is rejected.
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy is stored on the context so CoRoutine can call it again when a child
            // answers; the parameter array is what the proxies read back as
            // context.SequenceParameters.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        //--------------------------------------------------------------------------------
        internal void Sequence_InitializeModuleMainClass(SequenceContext context)
        {
            // Takes no arguments; all state comes from the fields set by the configuration calls.
            StartSequence(context, new SequenceFunction(Sequence_InitializeModuleMainClass_Proxy_E3A1B264), new object[0]);
        }

        /// <summary>
        /// Entry point stored as the SequenceFunction; it runs on start and again on each
        /// resumption, then defers to the implementation.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_InitializeModuleMainClass_Proxy_E3A1B264(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_InitializeModuleMainClass_Impl_E3A1B264(context);
        }

        /// <summary>
        /// Brings the main port up in four positions: 0 builds the dataset, opens the main port and
        /// starts Sequence_GetServices; 1 takes the returned RequiredServices and sends the port
        /// initialize request; 2 marks the instance initialized and activates it if the module is
        /// running; 3 only ends. Whenever a child has not answered yet, the locals are saved and
        /// the method returns, to be re-entered at the next position.
        /// </summary>
        private void Sequence_InitializeModuleMainClass_Impl_E3A1B264(SequenceContext context)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Recover parameters from stack
            IModuleDataset moduleDataset = default;
            IResourceManager resourceManager = default;
            ClassCollector.Port mainPortDef = default ;
            bool packed = default ;
            int mainId = default;
            string profileName = default;
            RequiredServiceAttribute[] reqServices = default ;
            RequiredServices reqServicesData = default ;
            bool wasInitialized = default;
            bool portIsActivated = default;
            object[] debugObjArray = default;
            object[] debugObjArray1 = default;

            // On re-entry the locals come back from the context stack; the pops must stay the
            // exact reverse of the pushes in SaveExecutionState, so a new local needs a matching
            // push and pop or every later value shifts.
            if (context.ExecutionPosition != 0)
            {
                debugObjArray1 = (object[])context.PopObject();
                debugObjArray = (object[])context.PopObject();
                portIsActivated = (bool)context.PopObject();
                wasInitialized = (bool)context.PopObject();
                reqServicesData = (RequiredServices)context.PopObject ();
                reqServices = (RequiredServiceAttribute[])context.PopObject ();
                profileName = (string)context.PopObject();
                mainId = (int)context.PopObject();
                packed = (bool)context.PopObject();
                mainPortDef = (ClassCollector.Port)context.PopObject();
                resourceManager = (IResourceManager)context.PopObject();
                moduleDataset = (IModuleDataset)context.PopObject();
            }

            // Captures the current locals just before a return that waits on a child; nothing is
            // saved when a child answers at once, because execution then continues in this same
            // call.
            void SaveExecutionState()
            {
                context.PushObject(moduleDataset);
                context.PushObject(resourceManager);
                context.PushObject(mainPortDef);
                context.PushObject(packed);
                context.PushObject(mainId);
                context.PushObject(profileName);
                context.PushObject(reqServices);
                context.PushObject(reqServicesData);
                context.PushObject(wasInitialized);
                context.PushObject(portIsActivated);
                context.PushObject(debugObjArray);
                context.PushObject(debugObjArray1);
            }

            // Execute Sequence from current position
            int resumePosition = context.ExecutionPosition;
            // Positions above 3 mean the sequence already ran past its last stage.
            if (resumePosition > 3)
                throw new ExecutionFinishedException();  

            if (resumePosition == 0)
            {
                // This breakpoint hook repeats at each stage: when
                // AutomaticBreakpoints.ProcessAtomaticBreak returns true,
                // System.Diagnostics.Debugger.Break is called.
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                // The dataset and resource manager are fetched once here and saved with the state,
                // so later stages reuse them instead of fetching again.
                moduleDataset = _Collaborators.ClassCollector.InitDataset(_ApplicationInstanceId,_ModuleConfig);
                resourceManager = getResourceManager();
                mainPortDef = _Collaborators.ClassCollector.GetMainPortDef(); 
    
                // Without a main port definition, or when OpenPort reports packed as false,
                // resumePosition stays 0, the later stages are skipped and the sequence finishes
                // with no services, initialisation or activation.
                if (mainPortDef != null)
                {
                    // OpenPort returns the new instance id and writes the server object into
                    // _MainObj, which later sequences pass on as the main-port connection.
                    mainId = mainPortDef.OpenPort(out _MainObj, out packed);
                    if (packed)
                    {
                        // Joins instance id, module name, port name and instance id, e.g. instance
                        // "I1", module "Mod", port "Main" and id 0 give "I1-Mod-Main-0".
                        profileName = _ApplicationInstanceId + "-" + _ModuleName + "-" + mainPortDef.Name + "-" + mainId;
                        // This PortConnectClient is read back in stage 1 for the initialize
                        // request, and by the activate and deactivate proxies through
                        // ModuleBuilderBlackBox.
                        _MainObj.ModuleBuilderBlackBox = new PortConnectClient();
    
                        // The main port gets null for the main-port connection and for the
                        // control.
                        _MainObj.PortInitializeInternals (_Collaborators.StatemachineContribution, moduleDataset, null, null, resourceManager, _ModuleConfig, _ModuleName, profileName); 
                        reqServices = mainPortDef.GetRequiredServices();
                        // The main instance id keys the required-port storage for these services;
                        // moduleInitData is _ModuleData and no port initialization data is passed.
                        Sequence_GetServices(context.NewChild(), reqServices, _MainObj, mainId, _ModuleData, null);
                        context.Yield();
                        // WaitForResponse(1) returning true means the child has not answered yet:
                        // the state is saved and the method returns, to be re-entered at position
                        // 1. False means the child already finished, so BreakAfterYield is set and
                        // execution falls through to stage 1 in this same call.
                        if (context.WaitForResponse(1))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                        resumePosition = 1;
                    }
                }
            }
            if (resumePosition == 1)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                // Stage 1 expects exactly one result parameter, the RequiredServices set by
                // Sequence_GetServices; a result of another type becomes null through as and is
                // then rejected by the null check in the initialize proxy.
                context.ExecutionResult.Result.AssertResponseParameters (1);
                reqServicesData = context.ExecutionResult.ToObject () as RequiredServices;
                // Sent to _MainObj with the application server and the PortConnectClient stored in
                // stage 0, which tracks whether the initialize response is still pending.
                Sequence_PortInitializeRequestProxy (context.NewChild (), _MainObj, reqServicesData, _Collaborators.ApplicationServer, _MainObj.ModuleBuilderBlackBox as PortConnectClient);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    SaveExecutionState();
                    return;
                }
                context.BreakAfterYield = true;
                resumePosition = 2;
            }
            if (resumePosition == 2)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                        
                // The instance is marked initialized even when the module is not running; it then
                // stays initialized but inactive, which is the state the activate-all sequence
                // picks out.
                mainPortDef.SetPortStateInitialized (mainId);
                        
                // Only Activate if Module shall be in running state. (This is because of multi-layered applications!)
                if (_Collaborators.StatemachineContribution.IsModuleInState(CAbstractAppModuleStatemachine.StateId.running))
                {
                    // wasInitialized is re-read right after it was set, so it is expected to be
                    // true here; the deciding test is whether the instance is already active.
                    wasInitialized = mainPortDef.IsInitialized(mainId);
                    portIsActivated = mainPortDef.IsPortActivated (mainId);
                    if (wasInitialized && !portIsActivated)
                    {
                        // The state flips to activated before the request goes out, so an
                        // activate-all pass made while this request is still running skips this
                        // instance.
                        mainPortDef.SetPortStateActivated (mainId);
                        Log.Info (this,"Perform ActivatePortRequest for Main-Port: ");
                        Sequence_PortActivateRequestProxy (context.NewChild (), _MainObj);

                        context.Yield();
                        if (context.WaitForResponse(3))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                        resumePosition = 3;
                    }
                    else
                        Log.Info (this, new LazyString("Skip Perform ActivatePortRequest for Main-Port.: ", (wasInitialized ? "" : "(not initialized)"), (portIsActivated ? "(already Activated)" : "")));
                }
            }
            // Stage 3 is reached only after the activation request finished; nothing is left but
            // the breakpoint hook.
            if (resumePosition == 3)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
            }
            // Finished is also reached straight from stage 0 when there was nothing to open, and
            // from stage 2 when nothing had to be activated.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        internal void Sequence_ReleaseModuleMainClass(SequenceContext context)
        {
            StartSequence(context, new SequenceFunction(Sequence_ReleaseModuleMainClass_Proxy_9EC1B0C2), new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_ReleaseModuleMainClass_Proxy_9EC1B0C2(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ReleaseModuleMainClass_Impl_9EC1B0C2(context);
        }

        /// <summary>
        /// Runs in one pass with no waits: it closes the single main port instance and disposes the
        /// module dataset; any position above 0 is rejected.
        /// </summary>
        private void Sequence_ReleaseModuleMainClass_Impl_9EC1B0C2(SequenceContext context)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            
            // Recover parameters from stack
            ClassCollector.Port codiaPort;
            int[] portIds;
            IModuleDataset moduleDataset;
            object[] debugPortIndices = default ;
            object[] debugModuleName = default;

            if ( context.ExecutionPosition != 0 )
            {
                debugModuleName = (object[])context.PopObject();
                debugPortIndices = (object[])context.PopObject();
                moduleDataset = (IModuleDataset)context.PopObject();
                portIds = (int[])context.PopObject();
                codiaPort = (ClassCollector.Port)context.PopObject ();
            }
            // Execute Sequence from current position
            if (context.ExecutionPosition > 0)
                throw new ExecutionFinishedException();

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            codiaPort = _Collaborators.ClassCollector.GetMainPortDef();
            if ( codiaPort != null )
            {
                portIds = codiaPort.GetOpenProvidedPortIds();
                // Exactly one open instance of the main port is expected, and the first id is the
                // one closed.
                DbC.Assert(this, portIds.Length == 1, "only one instance of static main port expected");
                Log.Info (this, new LazyString ("Dispose Main-Port of Module: ", _ModuleName));
                codiaPort.ClosePortInstance (portIds[0]);
            }
            // A null dataset is skipped; otherwise it is disposed after the main port is closed.
            moduleDataset = _Collaborators.ClassCollector.GetDataset ();
            if ( moduleDataset != null )
            {
                Log.Info (this, new LazyString ("Dispose Dataset-Object of Module: ", _ModuleName));
                moduleDataset.Dispose ();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        }

        //--------------------------------------------------------------------------------
        internal void Sequence_CloseAllRequiredPorts(SequenceContext context)
        {
            StartSequence(context, new SequenceFunction(Sequence_CloseAllRequiredPorts_Proxy_C62A83E4), new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_CloseAllRequiredPorts_Proxy_C62A83E4(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CloseAllRequiredPorts_Impl_C62A83E4(context);
        }

        /// <summary>
        /// Releases the required services of every open instance of every port definition, one
        /// child Sequence_ReleaseRequiredServices at a time. The loop indices i and j and the
        /// current arrays are saved on each wait, so the loops resume exactly where they stopped.
        /// </summary>
        private void Sequence_CloseAllRequiredPorts_Impl_C62A83E4(SequenceContext context)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            
            // Recover parameters from stack
            ClassCollector.Port[] codiaPorts = default;
            int i = default;
            ClassCollector.Port codiaPort = default;
            RequiredServiceAttribute[] reqServices = default;
            int[] openPortIds = default;
            int j = default;
            int portId = default;

            if ( context.ExecutionPosition != 0 )
            {
                portId = (int)context.PopObject ();
                j = (int)context.PopObject();
                openPortIds = (int[])context.PopObject();
                reqServices = (RequiredServiceAttribute[])context.PopObject ();
                codiaPort = (ClassCollector.Port)context.PopObject ();
                i = (int)context.PopObject();
                codiaPorts = (ClassCollector.Port[])context.PopObject ();
            }

            void SaveExecutionState()
            {
                context.PushObject(codiaPorts);
                context.PushObject(i);
                context.PushObject(codiaPort);
                context.PushObject(reqServices);
                context.PushObject(openPortIds);
                context.PushObject(j);
                context.PushObject(portId);
            }

            // Execute Sequence from current position
            bool resumed = context.ExecutionPosition == 1;
            if (!resumed)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();  

                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                codiaPorts = _Collaborators.ClassCollector.GetPortDefs();
                // Port definitions are walked from last to first, the reverse of the activate-all
                // order; e.g. definitions [A, B] with B holding instances [4, 7] release B/4, then
                // B/7, then the instances of A.
                i = codiaPorts.Length - 1;
            }

            for (; i >= 0; --i)
            {
                if (!resumed)
                {
                    codiaPort = codiaPorts[i];
                    // Fetched once per definition and saved, so a resumed loop goes on with the
                    // same arrays it had before the wait.
                    reqServices = codiaPort.GetRequiredServices();
                    openPortIds = codiaPort.GetOpenProvidedPortIds();
                    j = 0;
                }
    
                for (; j < openPortIds.Length; ++j)
                {
                    if (!resumed)
                    {
                        portId = openPortIds[j];
                        // Each open instance releases the definition's required services under its
                        // own id, the id the storage keys them by.
                        Sequence_ReleaseRequiredServices (context.NewChild (), reqServices, portId);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    // Cleared after the step that followed a child answer, so the next instance
                    // sends its own request.
                    resumed = false;
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                }
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        internal void Sequence_ActivateAllProvidedPorts(SequenceContext context)
        {
            StartSequence(context, new SequenceFunction(Sequence_ActivateAllProvidedPorts_Proxy_7EB3682D), new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_ActivateAllProvidedPorts_Proxy_7EB3682D(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ActivateAllProvidedPorts_Impl_7EB3682D(context);
        }

        /// <summary>
        /// Activates every open instance that is initialized but not yet active, walking
        /// definitions and instances from first to last. Each activation is a child
        /// Sequence_PortActivateRequestProxy; the loop indices and the current instance are saved
        /// on each wait, so the loops resume at the same instance.
        /// </summary>
        private void Sequence_ActivateAllProvidedPorts_Impl_7EB3682D(SequenceContext context)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            
            // Recover parameters from stack
            ClassCollector.Port[] codiaPorts = default;
            int i = default;
            ClassCollector.Port codiaPort = default;
            int[] openPortIds = default;
            int j = default;
            int portHandle = default;
            IPortConnectServer portConnectServer = default;
            bool wasInitialized = default;
            bool portIsActivated = default;
            object[] debugObjArray = default;
            object[] debugObjArray1 = default;
            if ( context.ExecutionPosition != 0 )
            {
                debugObjArray1 = (object[])context.PopObject();
                debugObjArray = (object[])context.PopObject();
                portIsActivated = (bool)context.PopObject();
                wasInitialized = (bool)context.PopObject();
                portConnectServer = (IPortConnectServer)context.PopObject ();
                portHandle = (int)context.PopObject();
                j = (int)context.PopObject();
                openPortIds = (int[])context.PopObject();
                codiaPort = (ClassCollector.Port)context.PopObject ();
                i = (int)context.PopObject();
                codiaPorts = (ClassCollector.Port[])context.PopObject ();
            }

            void SaveExecutionState()
            {
                context.PushObject(codiaPorts);
                context.PushObject(i);
                context.PushObject(codiaPort);
                context.PushObject(openPortIds);
                context.PushObject(j);
                context.PushObject(portHandle);
                context.PushObject(portConnectServer);
                context.PushObject(wasInitialized);
                context.PushObject(portIsActivated);
                context.PushObject(debugObjArray);
                context.PushObject(debugObjArray1);
            }

            // Execute Sequence from current position
            bool resumed = context.ExecutionPosition == 1;
            if (!resumed)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();  
    
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                codiaPorts = _Collaborators.ClassCollector.GetPortDefs();
                i = 0;
            }
            for (; i < codiaPorts.Length; ++i)
            {
                if (!resumed)
                {
                    codiaPort = codiaPorts[i];
                    openPortIds = codiaPort.GetOpenProvidedPortIds();
                    j = 0;
                }
                for (; j < openPortIds.Length; ++j)
                {
                    if (!resumed)
                    {
                        portHandle = openPortIds[j];
                        portConnectServer = codiaPort.GetProvidedPortInstance (portHandle);
                        wasInitialized = codiaPort.IsInitialized (portHandle);
                        portIsActivated = codiaPort.IsPortActivated (portHandle);
                        // Only initialized, inactive instances are activated; e.g. an instance not
                        // yet initialized, or one already active, is logged as skipped and costs
                        // no wait.
                        if (wasInitialized && !portIsActivated)
                        {
                            // Marked active before the request is sent, so the state already reads
                            // active while the request runs.
                            codiaPort.SetPortStateActivated (portHandle);
                            Log.Info (this,new LazyString("Perform ActivatePortRequest for Port: ", codiaPort.Name, " ProvidedPort-Id: ", portHandle));
                            Sequence_PortActivateRequestProxy (context.NewChild (), portConnectServer);
                            context.Yield();
                            if (context.WaitForResponse(1))
                            {
                                SaveExecutionState();
                                return;
                            }
                            context.BreakAfterYield = true;
                            // Set after a child that finished at once, so the block below runs its
                            // hook the same way it does after a real re-entry.
                            resumed = true;
                        }
                        else
                            Log.Info (this, new LazyString("Skip Perform ActivatePortRequest for Port: ", codiaPort.Name, " ProvidedPort-Id: ", portHandle, (wasInitialized ? "" : "(not initialized)"), (portIsActivated ? "(already Activated)" : "")));
                    }
                    // Reached both on re-entry and after an immediate answer; clearing the flag
                    // lets the next instance run its own check and request.
                    if (resumed)
                    {
                        resumed = false;
                        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            System.Diagnostics.Debugger.Break();
                    }
                }
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        internal void Sequence_DeactivateAllProvidedPorts(SequenceContext context)
        {
            StartSequence(context, new SequenceFunction(Sequence_DeactivateAllProvidedPorts_Proxy_48BBE3B7), new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_DeactivateAllProvidedPorts_Proxy_48BBE3B7(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_DeactivateAllProvidedPorts_Impl_48BBE3B7(context);
        }

        /// <summary>
        /// Deactivates every open instance that is initialized, active and not already
        /// deactivating, walking definitions from last to first and instances from first to last.
        /// Each instance is flagged deactivating for the length of its child request, and the flag
        /// is cleared once that request has finished.
        /// </summary>
        private void Sequence_DeactivateAllProvidedPorts_Impl_48BBE3B7(SequenceContext context)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            
            // Recover parameters from stack
            ClassCollector.Port[] codiaPorts = default;
            int i = default;
            ClassCollector.Port codiaPort = default;
            int[] openPortIds = default;
            int j = default;
            int portHandle = default;
            IPortConnectServer portConnectServer = default;
            bool wasInitialized = default;
            bool portIsActivated = default;
            bool isDeactivating = default;
            object[] debugObjArray = default;
            object[] debugObjArray1 = default;
            if ( context.ExecutionPosition != 0 )
            {
                debugObjArray1 = (object[])context.PopObject();
                debugObjArray = (object[])context.PopObject();
                isDeactivating = (bool)context.PopObject();
                portIsActivated = (bool)context.PopObject();
                wasInitialized = (bool)context.PopObject();
                portConnectServer = (IPortConnectServer)context.PopObject ();
                portHandle = (int)context.PopObject();
                j = (int)context.PopObject();
                openPortIds = (int[])context.PopObject();
                codiaPort = (ClassCollector.Port)context.PopObject ();
                i = (int)context.PopObject();
                codiaPorts = (ClassCollector.Port[])context.PopObject ();
            }

            void SaveExecutionState()
            {
                context.PushObject(codiaPorts);
                context.PushObject(i);
                context.PushObject(codiaPort);
                context.PushObject(openPortIds);
                context.PushObject(j);
                context.PushObject(portHandle);
                context.PushObject(portConnectServer);
                context.PushObject(wasInitialized);
                context.PushObject(portIsActivated);
                context.PushObject(isDeactivating);
                context.PushObject(debugObjArray);
                context.PushObject(debugObjArray1);
            }

            // Execute Sequence from current position
            bool resumed = context.ExecutionPosition == 1;
            if (!resumed)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();  
    
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                codiaPorts = _Collaborators.ClassCollector.GetPortDefs();
                i = codiaPorts.Length - 1;
            }
    
            for (; i >= 0; --i)
            {
                if (!resumed)
                {
                    codiaPort = codiaPorts[i];
                    openPortIds = codiaPort.GetOpenProvidedPortIds();
    
                    Log.Debug (this, "DeactivateAllProvidedPorts - Port: " + codiaPort.Name + " Number of open ports: " + openPortIds.Length);
                    j = 0;
                }
                for (; j < openPortIds.Length; ++j)
                {
                    if (!resumed)
                    {
                        portHandle = openPortIds[j];
                        portConnectServer = codiaPort.GetProvidedPortInstance (portHandle);
                        wasInitialized = codiaPort.IsInitialized (portHandle);
                        portIsActivated = codiaPort.IsPortActivated (portHandle);
                        isDeactivating = codiaPort.IsPortDeactivating (portHandle);
                        // E.g. an instance already inactive, never initialized, or already flagged
                        // deactivating is logged as skipped and gets no request.
                        if (wasInitialized && portIsActivated && !isDeactivating)
                        {
                            // Both flags are set before the request: the instance counts as
                            // inactive at once, and the deactivating flag makes
                            // Sequence_CloseProvidedPortInstance leave it open until this request
                            // has finished.
                            codiaPort.SetPortStateDeactivated (portHandle);
                            codiaPort.SetPortStateDeactivating (portHandle, true);
                            Log.Info (this,new LazyString("Perform DeactivatePortRequest for Port: ", codiaPort.Name, " ProvidedPort-Id: ", portHandle));
                            Sequence_PortDeactivateRequestProxy (context.NewChild (), portConnectServer);

                            context.Yield();
                            if (context.WaitForResponse(1))
                            {
                                SaveExecutionState();
                                return;
                            }
                            context.BreakAfterYield = true;
                            resumed = true;
                        }
                        else
                            Log.Info (this, new LazyString("Skip Perform DeactivatePortRequest for Port: ", codiaPort.Name, " ProvidedPort-Id: ", portHandle, (wasInitialized ? "" : "(not initialized)"), (portIsActivated ? "" : "(already Deactivated)"), (isDeactivating ? "(deactivating)" : "")));
                    }
                    if (resumed)
                    {
                        resumed = false;
                        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            System.Diagnostics.Debugger.Break();
                        // portHandle and codiaPort are restored on re-entry, so the flag is
                        // cleared on the instance whose request just finished.
                        codiaPort.SetPortStateDeactivating (portHandle, false);
                    }
                }
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        private void Sequence_PortInitializeRequestProxy (SequenceContext context, IPortConnectServer PortConnectServer, RequiredServices ReqServices, IApplicationServer ApplicationServer, PortConnectClient PortConnectClient)
        {
            StartSequence(context, new SequenceFunction(Sequence_PortInitializeRequestProxy_Proxy_7979C013), new object[] { PortConnectServer, ReqServices, ApplicationServer, PortConnectClient });
        }

        [SequenceImplementationFound]
        private void Sequence_PortInitializeRequestProxy_Proxy_7979C013(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_PortInitializeRequestProxy_Impl_7979C013(context, (IPortConnectServer)parameters[0], (RequiredServices)parameters[1], (IApplicationServer)parameters[2], (PortConnectClient)parameters[3]);
        }

        /// <summary>
        /// Sends the port initialize request to a port's server and waits only if the client still
        /// reports the response as pending. It keeps no locals; before waiting it writes its
        /// arguments back into SequenceParameters so the proxy can pass them in again at position
        /// 1.
        /// </summary>
        private void Sequence_PortInitializeRequestProxy_Impl_7979C013 (SequenceContext context, IPortConnectServer PortConnectServer, RequiredServices ReqServices, IApplicationServer ApplicationServer, PortConnectClient PortConnectClient)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 1 ) 
            {
                if ( context.ExecutionPosition > 1 )
                    throw new ExecutionFinishedException();  
    
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                // All four arguments are required; a null RequiredServices left by the caller's as
                // cast fails here.
                DbC.RequireParameterNotNull (this, PortConnectServer);
                DbC.RequireParameterNotNull (this, ReqServices);
                DbC.RequireParameterNotNull (this, ApplicationServer);
                DbC.RequireParameterNotNull (this, PortConnectClient);
                // The client is put into its active state before the request, so a server that
                // answers inside PortInitializeRequest finds it ready.
                PortConnectClient.SetPortInitializeActive ();
                PortConnectServer.PortInitializeRequest (context.RequestIdentifier, ReqServices, ApplicationServer, PortConnectClient);
                // No pending response after the call means the server answered synchronously, and
                // the sequence ends without waiting.
                if (!PortConnectClient.IsPortInitializeResponsePending ())
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
                // Tells the client that the requester is suspended, before yielding.
                PortConnectClient.SetPortInitializeRequesterYielded ();
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = PortConnectServer;
                    context.SequenceParameters[1] = ReqServices;
                    context.SequenceParameters[2] = ApplicationServer;
                    context.SequenceParameters[3] = PortConnectClient;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        private void Sequence_PortActivateRequestProxy (SequenceContext context, IPortConnectServer PortConnectServer)
        {
            StartSequence(context, new SequenceFunction(Sequence_PortActivateRequestProxy_Proxy_FD2FE9A3), new object[] { PortConnectServer });
        }

        [SequenceImplementationFound]
        private void Sequence_PortActivateRequestProxy_Proxy_FD2FE9A3(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_PortActivateRequestProxy_Impl_FD2FE9A3(context, (IPortConnectServer)parameters[0]);
        }

        /// <summary>
        /// Runs the port's activate contribution as a child sequence and raises any unhandled
        /// exception it left as an ApplicationModuleException. The contribution object is the
        /// port's ModuleBuilderBlackBox, set to a PortConnectClient when the port was opened; it is
        /// pushed before waiting and popped on re-entry.
        /// </summary>
        private void Sequence_PortActivateRequestProxy_Impl_FD2FE9A3 (SequenceContext context, IPortConnectServer PortConnectServer)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            IPortConnectContribution contributionClient = default;
            if (context.ExecutionPosition != 0) 
                contributionClient = (IPortConnectContribution)context.PopObject ();
            if (context.ExecutionPosition != 1 ) 
            {
                if ( context.ExecutionPosition > 1 )
                    throw new ExecutionFinishedException();  
    
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                // The contribution is the object stored as ModuleBuilderBlackBox when the port
                // instance was opened.
                contributionClient = PortConnectServer.ModuleBuilderBlackBox as IPortConnectContribution;
                DbC.Assert (this,PortConnectServer != null, "bad parameter type Param 0");
                contributionClient.Sequence_PortActivateContribute (context.NewChild ());
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject (contributionClient);
                    context.SequenceParameters[0] = PortConnectServer;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();    
            // Runs after the child finished, whether at once or on re-entry, so a failed
            // activation reaches the parent sequence as an exception with this message.
            context.ExecutionResult.UnhandledExceptions.Rethrow (typeof(ApplicationModuleException), "activation of port failed");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        private void Sequence_PortDeactivateRequestProxy (SequenceContext context, IPortConnectServer PortConnectServer)
        {
            StartSequence(context, new SequenceFunction(Sequence_PortDeactivateRequestProxy_Proxy_6ECCACD7), new object[] { PortConnectServer });
        }

        [SequenceImplementationFound]
        private void Sequence_PortDeactivateRequestProxy_Proxy_6ECCACD7(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_PortDeactivateRequestProxy_Impl_6ECCACD7(context, (IPortConnectServer)parameters[0]);
        }

        /// <summary>
        /// Mirrors the activate proxy, running the port's deactivate contribution and reporting
        /// failures as an ApplicationModuleException with its own message.
        /// </summary>
        private void Sequence_PortDeactivateRequestProxy_Impl_6ECCACD7 (SequenceContext context, IPortConnectServer PortConnectServer)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            IPortConnectContribution contributionClient = default;
            if (context.ExecutionPosition != 0) 
                contributionClient = (IPortConnectContribution)context.PopObject ();
            if (context.ExecutionPosition != 1 ) 
            {
                if ( context.ExecutionPosition > 1 )
                    throw new ExecutionFinishedException();  
    
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                contributionClient = PortConnectServer.ModuleBuilderBlackBox as IPortConnectContribution;
                DbC.Assert (this,PortConnectServer != null, "bad parameter type Param 0");
                contributionClient.Sequence_PortDeactivateContribute (context.NewChild ());
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject (contributionClient);
                    context.SequenceParameters[0] = PortConnectServer;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();    
            context.ExecutionResult.UnhandledExceptions.Rethrow (typeof(ApplicationModuleException), "deactivation of port failed");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// This method implements the send receive communcation for synchronisation 
        /// during initialization of a service requiring port object.
        /// After this sequence is finished all required services are initialized and 
        /// the module can become operational.
        /// </summary>
        /// <param name="context">
        /// Primarily used to control the execution of this sequence. 
        /// </param>
        private void Sequence_GetServices(SequenceContext context, RequiredServiceAttribute[] ReqServices, IPortConnectServer PortConnectServer, int ThisPortProvidedPortId, object moduleInitData, PortInitializationData portInitData)
        {
            StartSequence(context, new SequenceFunction(Sequence_GetServices_Proxy_41B8D752), new object[] { ReqServices, PortConnectServer, ThisPortProvidedPortId, moduleInitData, portInitData });
        }
    
        [SequenceImplementationFound]
        private void Sequence_GetServices_Proxy_41B8D752(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The casts follow the order of the array built by the starter; a change on one side
            // needs the same change on the other.
            Sequence_GetServices_Impl_41B8D752(context, (RequiredServiceAttribute[])parameters[0], (IPortConnectServer)parameters[1], (int)parameters[2], parameters[3], (PortInitializationData)parameters[4]);
        }

        /// <summary>
        /// Collects the module's required services for one provided port instance. For each entry
        /// it opens the required port through the application server unless the storage already
        /// holds an id for that alias and instance (position 1), then asks for the service with the
        /// port's client (position 2), and adds the server, or null for an optional service not
        /// served, to a RequiredServices that becomes the result. resumePosition marks which stage
        /// of the current entry is pending.
        /// </summary>
        private void Sequence_GetServices_Impl_41B8D752(SequenceContext context, RequiredServiceAttribute[] ReqServices, IPortConnectServer PortConnectServer, int ThisPortProvidedPortId, object moduleInitData, PortInitializationData portInitData)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Recover parameters from stack
            RequiredServices requiredServices = default;
            int i = default;
            RequiredServiceAttribute reqService = default;
            int portId = default;
            bool packed = default;
            OpenPortResponse openPortResponse = default;
            GetServiceResponse getServiceResponse = default;
            IAbstractServer abstractServer = default;
            IAbstractClient serviceClient = default;
            object[] debugObjArray = default; 
            object[] debugObjArray2 = default; 
            object[] debugObjArray1 = default;
            if (context.ExecutionPosition != 0)
            {
                debugObjArray1 = (object[])context.PopObject();
                debugObjArray2 = (object[])context.PopObject();
                debugObjArray = (object[])context.PopObject();
                serviceClient = (IAbstractClient)context.PopObject();
                abstractServer = (IAbstractServer)context.PopObject();
                getServiceResponse = (GetServiceResponse)context.PopObject();
                openPortResponse = (OpenPortResponse)context.PopObject();
                packed = (bool)context.PopObject();
                portId = (int)context.PopObject();
                reqService = (RequiredServiceAttribute)context.PopObject();
                i = (int)context.PopObject();
                requiredServices = (RequiredServices)context.PopObject ();
            }

            void SaveExecutionState()
            {
                context.PushObject(requiredServices);
                context.PushObject(i);
                context.PushObject(reqService);
                context.PushObject(portId);
                context.PushObject(packed);
                context.PushObject(openPortResponse);
                context.PushObject(getServiceResponse);
                context.PushObject(abstractServer);
                context.PushObject(serviceClient);
                context.PushObject(debugObjArray);
                context.PushObject(debugObjArray2);
                context.PushObject(debugObjArray1);
                // Arguments are written back into SequenceParameters as well, so the proxy can
                // pass them in again on re-entry.
                context.SequenceParameters[0] = ReqServices;
                context.SequenceParameters[1] = PortConnectServer;
                context.SequenceParameters[2] = ThisPortProvidedPortId;
                context.SequenceParameters[3] = moduleInitData;
                context.SequenceParameters[4] = portInitData;
            }

            // Execute Sequence from current position
            int resumePosition = context.ExecutionPosition;
            if (resumePosition > 2)
                throw new ExecutionFinishedException();

            if (resumePosition == 0)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                DbC.Assert(this, _ModuleName != null, "ModuleName not set");
                // PortConnectServer may be null only when there are no required services, since
                // the loop is then empty.
                DbC.Assert(this, PortConnectServer != null || ReqServices.Length == 0, "PortConnectServer not set");
            
                // Sized for the number of required services and carrying the module data, the port
                // initialization data and the invoke object.
                requiredServices = new RequiredServices(ReqServices.Length, moduleInitData, portInitData, _CodiaInvoke);
                i = 0;
            }
            // On re-entry i and reqService are restored, so the loop continues with the entry
            // whose request was pending.
            for (; i < ReqServices.Length; ++i)
            {
                if (resumePosition == 0)
                {
                    reqService = ReqServices[i];
                    // An id already stored for this alias and instance skips the open request;
                    // resumePosition stays 0 and the entry goes straight to the service request.
                    if (!_OpenRequiredPortStorage.PortOpenForPortAlias (reqService.PortAliasName, ThisPortProvidedPortId, out portId))
                    {
                        // packed is reused here as the marker for a not-connected optional
                        // service; it stays false unless that case is hit.
                        packed = false;
                        _Collaborators.ApplicationServer.OpenPortRequest(context.RequestIdentifier, _ModuleName, reqService.PortAliasName);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                        resumePosition = 1;
                    }
                }
                // Stage 1 runs after the open request answered, whether at once or on re-entry.
                if (resumePosition == 1)
                {
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    openPortResponse = OpenPortResponse.FromResult(context.ExecutionResult);
                    // A mandatory service must get a working port. An optional one whose answer is
                    // a NotConnectedException gets port id -1 with packed set; any other answer
                    // for an optional service must succeed.
                    if (!reqService.IsOptional)
                    {
                        DbC.Assert(this, openPortResponse.IsSuccessful(), "could not open port", openPortResponse.ResponseCode);
                        portId = openPortResponse.PortId;
                    }
                    else if (openPortResponse.ResponseCode is NotConnectedException)
                    {
                        packed = true;
                        portId = (int)ServiceProviderManager.OpenRequiredPortStorage.eSpecialPortIds.NotConnectedPort;
                    }
                    else
                    {
                        DbC.Assert(this, openPortResponse.IsSuccessful(), "could not open port for optional service", openPortResponse.ResponseCode);
                        portId = openPortResponse.PortId;
                    }
                    
                    // Guards the use of -1 as a marker: e.g. an open that succeeds with PortId -1
                    // has packed false and fails this check, while the not-connected case passes.
                    DbC.Assert (this, portId != (int)ServiceProviderManager.OpenRequiredPortStorage.eSpecialPortIds.NotConnectedPort || packed, "assumption that -1 is not in use as normal PortId");
                    // Stored even for -1, so Sequence_ReleaseRequiredServices can later tell that
                    // no service was taken on this alias.
                    _OpenRequiredPortStorage.StorePortIdForPortAlias (reqService.PortAliasName, ThisPortProvidedPortId, portId);
                    // Back to 0 so the service request below runs in the same pass.
                    resumePosition = 0;
                }
                if (resumePosition == 0)
                {
                    // Cleared first, so for a not-connected port (-1) both stay null and no
                    // service request is made.
                    getServiceResponse = null;
                    abstractServer = null;
                    if (portId != (int)OpenRequiredPortStorage.eSpecialPortIds.NotConnectedPort)
                    {
                        // The port's own server supplies the client object that goes to the
                        // application server; the release sequence later casts it to
                        // MarshalByRefObject to unregister its lifetime sponsor.
                        serviceClient = PortConnectServer.GetServiceClient (reqService.PortAliasName, reqService.RequiredService);
                        DbC.Assert (this,serviceClient != null, new LazyString ("received 'null' as ServiceClient for ModuleName: ", _ModuleName, " PortAlias: ", reqService.PortAliasName," Required Service: ", reqService.RequiredService));
                        DbC.Assert (this, serviceClient is MarshalByRefObject, new LazyString ("Result of PortConnectServer.GetServiceClient has to derive from ServiceBase : ", _ModuleName,":",reqService.PortAliasName,":",reqService.RequiredService));
                        _Collaborators.ApplicationServer.GetServiceRequest(context.RequestIdentifier, portId, _ModuleName, reqService.PortAliasName, reqService.RequiredService, serviceClient);
                        context.Yield();
                        if (context.WaitForResponse(2))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                        resumePosition = 2;
                    }
                }
                // Stage 2 runs after the service request answered; it is skipped for a -1 port,
                // since no request was sent.
                if (resumePosition == 2)
                {
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Each client is appended together with this instance id, keeping both lists
                    // index-aligned; this happens before the response is checked, so the client is
                    // recorded whatever the answer.
                    _ServiceClients.Add(serviceClient);
                    _ServiceClientPortIds.Add(ThisPortProvidedPortId);
                    getServiceResponse = GetServiceResponse.FromResult(context.ExecutionResult);
                    DbC.Assert (this, getServiceResponse != null, "illegal response type to GetServiceRequest");
                    // The server from the response becomes the entry's service; resumePosition
                    // returns to 0 for the next entry.
                    abstractServer = getServiceResponse.ServiceServer;
                    resumePosition = 0;
                }
                // For an optional service with port -1, getServiceResponse is null and the ||
                // stops before IsSuccessful is called; a failed optional request also yields a
                // null server, while a mandatory one must succeed.
                if (reqService.IsOptional)
                {
                    if (portId == (int)ServiceProviderManager.OpenRequiredPortStorage.eSpecialPortIds.NotConnectedPort || !getServiceResponse.IsSuccessful())
                        abstractServer = null;
                }
                else
                    DbC.Assert (this, getServiceResponse.IsSuccessful(), "could not successfully request service", getServiceResponse.ResponseCode);
                requiredServices.AddService (reqService.PortAliasName, reqService.RequiredService, abstractServer, reqService.IsOptional);
            }
            // Success with the filled RequiredServices as the single result parameter, which the
            // callers read with AssertResponseParameters(1) and ToObject.
            context.SetSequenceResult (CoDIAException.Success, requiredServices);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// This method implements the send receive communcation for the synchronisation during tear down of a service requiring port object.
        /// After this sequence is finished all used services are disconnected, services are released.
        /// The module can safely be dispose.
        /// </summary>
        /// <param name="context">
        /// Primarily used to control the execution of this sequence. 
        /// </param>
        private void Sequence_ReleaseRequiredServices(SequenceContext context, RequiredServiceAttribute[] ReqServices, int PortProvidedPortId)
        {
            StartSequence(context, new SequenceFunction(Sequence_ReleaseRequiredServices_Proxy_8EE1D99A), new object[] { ReqServices, PortProvidedPortId });
        }
    
        [SequenceImplementationFound]
        private void Sequence_ReleaseRequiredServices_Proxy_8EE1D99A(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ReleaseRequiredServices_Impl_8EE1D99A(context, (RequiredServiceAttribute[])parameters[0], (int)parameters[1]);
        }

        /// <summary>
        /// Undoes Sequence_GetServices for one provided port instance in two phases: first a
        /// release request per required service (position 1), then a close request per opened port
        /// (position 2), dropping each storage entry. Finally the clients recorded for the instance
        /// are unregistered and removed. Aliases stored with -1 skip both requests.
        /// </summary>
        private void Sequence_ReleaseRequiredServices_Impl_8EE1D99A(SequenceContext context, RequiredServiceAttribute[] ReqServices, int PortProvidedPortId)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Recover parameters from stack
            RequiredServiceAttribute reqService = default;
            int j = default;
            int portId = default;
            ReleaseServiceResponse releaseServiceResponse = default;
            int i = default;
            ClosePortResponse closePortResponse = default;
            IAbstractClient serviceClient = default;
            System.Collections.IEnumerator clientIter = default;
            IDisposable deltaEnum = default;
            object[] debugObjArray = default;
            object[] debugObjArray1 = default;
            if (context.ExecutionPosition != 0)
            {
                // clientIter and deltaEnum are pushed last in SaveExecutionState, so they are
                // popped first.
                deltaEnum = (IDisposable)context.PopObject();
                clientIter = (System.Collections.IEnumerator)context.PopObject();
                debugObjArray1 = (object[])context.PopObject();
                debugObjArray = (object[])context.PopObject();
                serviceClient = (IAbstractClient)context.PopObject();
                closePortResponse = (ClosePortResponse)context.PopObject();
                i = (int)context.PopObject();
                releaseServiceResponse = (ReleaseServiceResponse)context.PopObject();
                j = (int)context.PopObject();
                portId = (int)context.PopObject();
                reqService = (RequiredServiceAttribute)context.PopObject();
            }

            void SaveExecutionState()
            {
                context.PushObject(reqService);
                context.PushObject(portId);
                context.PushObject(j);
                context.PushObject(releaseServiceResponse);
                context.PushObject(i);
                context.PushObject(closePortResponse);
                context.PushObject(serviceClient);
                context.PushObject(debugObjArray);
                context.PushObject(debugObjArray1);
                context.PushObject(clientIter);
                context.PushObject(deltaEnum);
                context.SequenceParameters[0] = ReqServices;
                context.SequenceParameters[1] = PortProvidedPortId;
            }

            // Execute Sequence from current position
            int resumePosition = context.ExecutionPosition;
            if (resumePosition > 2)
                throw new ExecutionFinishedException();  

            // Re-entry at position 2 skips phase one entirely, with i and reqService restored for
            // phase two.
            if (resumePosition < 2)
            {
                if (resumePosition == 0)
                {
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
    
                    Log.Info (this,"release all required services");
                    DbC.Assert(this, _ModuleName != null, "ModuleName not set");
                    j = 0;
                }
                for (; j < ReqServices.Length; ++j)
                {
                    if (resumePosition == 0)
                    {
                        reqService = ReqServices[j];
                        // Every required alias must have an entry for this instance; a missing one
                        // fails as a contract violation.
                        if (!_OpenRequiredPortStorage.PortOpenForPortAlias (reqService.PortAliasName, PortProvidedPortId, out portId))
                            DbC.Fail(this, "used services without open port instance are impossible");
                        // A -1 entry marks an optional service that was never connected, so there
                        // is nothing to release and its response step is skipped too.
                        if (portId == (int)ServiceProviderManager.OpenRequiredPortStorage.eSpecialPortIds.NotConnectedPort)
                            continue;
                        Log.Debug (this, "release service for my port " + PortProvidedPortId + " port alias " + reqService.PortAliasName + " with PortId: " + portId);
                        _Collaborators.ApplicationServer.ReleaseServiceRequest(context.RequestIdentifier, portId, _ModuleName, reqService.PortAliasName, reqService.RequiredService);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    // Reached after the release request finished, at once or on re-entry; back to
                    // 0 so the next alias sends its own request.
                    resumePosition = 0;
    
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
    
                    releaseServiceResponse = ReleaseServiceResponse.FromResult(context.ExecutionResult);
                    DbC.Assert (this, releaseServiceResponse.IsSuccessful(), "could not successfully release service", releaseServiceResponse.ResponseCode);                
                }
                Log.Info (this, "close ports of former required services");
                i = 0;
            }
            for (; i < ReqServices.Length; ++i)
            {
                if (resumePosition == 0)
                {
                    reqService = ReqServices[i];
                    // Aliases without an entry are skipped, and so is their removal below.
                    if (!_OpenRequiredPortStorage.PortOpenForPortAlias (reqService.PortAliasName, PortProvidedPortId, out portId))
                        continue;
                    // Only real port ids are closed; e.g. for entries Log 12 and Opt -1, only port
                    // 12 gets a ClosePortRequest, yet both entries are removed.
                    if (portId != (int)ServiceProviderManager.OpenRequiredPortStorage.eSpecialPortIds.NotConnectedPort)
                    {
                        Log.Info (this, "release port for my port " + PortProvidedPortId + " port alias " + reqService.PortAliasName + " with PortId: " + portId);
                        _Collaborators.ApplicationServer.ClosePortRequest(context.RequestIdentifier, portId);
                        context.Yield();
                        if (context.WaitForResponse(2))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                        resumePosition = 2;
                    }
                }
                // Handles the close response, whether it came at once or on re-entry.
                if (resumePosition == 2)
                {
                    resumePosition = 0;
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
    
                    closePortResponse = ClosePortResponse.FromResult(context.ExecutionResult);
                    DbC.Assert (this, closePortResponse.IsSuccessful(), "could not successfully close port", closePortResponse.ResponseCode);
                }
                // The entry goes after the port is closed, so a later open for this alias and
                // instance starts again with an OpenPortRequest.
                _OpenRequiredPortStorage.RemovePortIdForPortAlias (reqService.PortAliasName, PortProvidedPortId);
            }
            // This unregisters the clients recorded for this provided port instance and removes
            // them from the list.
            for (int k = _ServiceClients.Count - 1; k >= 0; --k)
            {
                // Walking backwards keeps RemoveAt from shifting entries not yet visited; e.g. ids
                // [3, 5, 3] released for 3 lose index 2, then index 0, leaving [5].
                if ((int)_ServiceClientPortIds[k] != PortProvidedPortId)
                    continue;
                serviceClient = (IAbstractClient)_ServiceClients[k];
                // The clients were asserted to be MarshalByRefObject when they were obtained in
                // Sequence_GetServices.
                RemoteObjectLifetimeSponsor.UnregisterSponsor(serviceClient as MarshalByRefObject);
                _ServiceClients.RemoveAt(k);
                _ServiceClientPortIds.RemoveAt(k);
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //--------------------------------------------------------------------------------
        /// <param name="context">
        /// Primarily used to control the execution of this sequence. 
        /// </param>
        /// <param name="RequesterModuleId">
        /// This name identifies the module asking for the port respectively of the
        /// actual runtime of the module.
        /// </param>
        /// <param name="PortName">
        /// The opened port instance connects this modules port of the port name to 
        /// the requesting module.
        /// </param>
        internal void Sequence_OpenPortRequest(SequenceContext context, string RequesterModuleId, string PortName, PortInitializationData portInitData)
        {
            StartSequence(context, new SequenceFunction(Sequence_OpenPortRequest_Proxy_C3BF9658), new object[] { RequesterModuleId, PortName, portInitData });
        }
    
        [SequenceImplementationFound]
        private void Sequence_OpenPortRequest_Proxy_C3BF9658(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OpenPortRequest_Impl_C3BF9658(context, (string)parameters[0], (string)parameters[1], (PortInitializationData)parameters[2]);
        }

        /// <summary>
        /// Opens a new instance of a named provided port and brings it up like the main port: 0
        /// opens it and gathers its required services, 1 sends the initialize request, 2 marks it
        /// initialized and activates it if the module is running, 3 ends. The result is the new
        /// instance id, also when OpenPort reports packed as false and no set-up is done.
        /// </summary>
        private void Sequence_OpenPortRequest_Impl_C3BF9658(SequenceContext context, string RequesterModuleId, string PortName, PortInitializationData portInitData)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Recover parameters from stack
            ClassCollector.Port codiaPort = default;
            IPortConnectServer portConnectServer = default;
            bool packed = default;
            int portId = default;
            IModuleDataset moduleDataset = default;
            IPortConnectServer connectMainPort = default;
            IResourceManager resourceManager = default;
            string profileName = default;
            RequiredServiceAttribute[] reqServices = default;
            RequiredServices reqServicesData = default;
            bool wasInitialized = default;
            bool portIsActivated = default;
            object[] debugObjArray = default;
            object[] debugObjArray1 = default;
            object[] debugObjArray2 = default;
            if (context.ExecutionPosition != 0)
            {
                debugObjArray2 = (object[])context.PopObject();
                debugObjArray1 = (object[])context.PopObject();
                debugObjArray = (object[])context.PopObject();
                portIsActivated = (bool)context.PopObject();
                wasInitialized = (bool)context.PopObject();
                reqServicesData = (RequiredServices)context.PopObject();
                reqServices = (RequiredServiceAttribute[])context.PopObject();
                profileName = (string)context.PopObject();
                resourceManager = (IResourceManager)context.PopObject();
                connectMainPort = (IPortConnectServer)context.PopObject();
                moduleDataset = (IModuleDataset)context.PopObject();
                portId = (int)context.PopObject();
                packed = (bool)context.PopObject();
                portConnectServer = (IPortConnectServer)context.PopObject();
                codiaPort = (ClassCollector.Port)context.PopObject();
            }

            void SaveExecutionState()
            {
                context.PushObject(codiaPort);
                context.PushObject(portConnectServer);
                context.PushObject(packed);
                context.PushObject(portId);
                context.PushObject(moduleDataset);
                context.PushObject(connectMainPort);
                context.PushObject(resourceManager);
                context.PushObject(profileName);
                context.PushObject(reqServices);
                context.PushObject(reqServicesData);
                context.PushObject(wasInitialized);
                context.PushObject(portIsActivated);
                context.PushObject(debugObjArray);
                context.PushObject(debugObjArray1);
                context.PushObject(debugObjArray2);
                context.SequenceParameters[0] = RequesterModuleId;
                context.SequenceParameters[1] = PortName;
                context.SequenceParameters[2] = portInitData;
            }

            // Execute Sequence from current position
            int resumePosition = context.ExecutionPosition;
            if (resumePosition > 3 )
                throw new ExecutionFinishedException();  

            if (resumePosition == 0)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                // The definition is looked up by PortName with no check here; it decides which
                // provided port gets the new instance.
                codiaPort = _Collaborators.ClassCollector.GetPortDef(PortName);
                // open new service port instance
                // receive the portConnectServer because it has been instantiated during OpenPort()
                portId = codiaPort.OpenPort(out portConnectServer, out packed);
                if (packed)
                {
                    portConnectServer.ModuleBuilderBlackBox = new PortConnectClient();
                    moduleDataset = _Collaborators.ClassCollector.GetDataset ();
                    // The main port's server from Sequence_InitializeModuleMainClass becomes this
                    // instance's main-port connection, so that sequence has to have run for it to
                    // be non-null.
                    connectMainPort = _MainObj;
                    resourceManager = getResourceManager();
                    // Same profile naming as the main port, using this port's name and its new
                    // instance id.
                    profileName = _ApplicationInstanceId + "-" + _ModuleName + "-" + codiaPort.Name + "-" + portId;
    
                    portConnectServer.PortInitializeInternals (_Collaborators.StatemachineContribution, moduleDataset, connectMainPort, null, resourceManager, _ModuleConfig, _ModuleName, profileName);
                    reqServices = codiaPort.GetRequiredServices ();
                    // This instance's id keys its required ports, and the caller's portInitData is
                    // forwarded into the RequiredServices.
                    Sequence_GetServices(context.NewChild(), reqServices, portConnectServer, portId, _ModuleData, portInitData);
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        SaveExecutionState();
                        return;
                    }
                    context.BreakAfterYield = true;
                    resumePosition = 1;
                }
            }
            if (resumePosition == 1)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                // Any unhandled exception left by the service gathering is rethrown as an
                // ApplicationModuleException naming module and port, before the result is read.
                context.ExecutionResult.UnhandledExceptions.Rethrow (typeof(ApplicationModuleException), "can not create port instance: " + _ModuleName + ":" + PortName);
                context.ExecutionResult.Result.AssertResponseParameters (1);
                reqServicesData = context.ExecutionResult.ToObject() as RequiredServices;
    
                Sequence_PortInitializeRequestProxy(context.NewChild(), portConnectServer, reqServicesData, _Collaborators.ApplicationServer, portConnectServer.ModuleBuilderBlackBox as PortConnectClient);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    SaveExecutionState();
                    return;
                }
                context.BreakAfterYield = true;
                resumePosition = 2;
            }
            if (resumePosition == 2)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                    
    			// Same rule as the main port: the instance is marked initialized first and
    			// activated only in the running state.
    			codiaPort.SetPortStateInitialized (portId);
                // Only Activate if Module shall be in running state. (This is because of multi-layered applications!)
                if (_Collaborators.StatemachineContribution.IsModuleInState(CAbstractAppModuleStatemachine.StateId.running))
                {
    				wasInitialized = codiaPort.IsInitialized (portId);
    				portIsActivated = codiaPort.IsPortActivated (portId);
    				if (wasInitialized && !portIsActivated)
    				{
    					codiaPort.SetPortStateActivated (portId);
                        Log.Info (this, new LazyString ("Perform ActivatePortRequest for Port: ", codiaPort.Name, " ProvidedPort-Id: ", portId));
    					Sequence_PortActivateRequestProxy (context.NewChild (), portConnectServer);
                        context.Yield();
                        if (context.WaitForResponse(3))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                        resumePosition = 3;
                    }
    				else
                        Log.Info (this, new LazyString("Skip Perform ActivatePortRequest for Port: ", codiaPort.Name, " ProvidedPort-Id: ", portId, (wasInitialized ? "" : "(not initialized)"), (portIsActivated ? "(already Activated)" : "")));
                }
            }
            if (resumePosition == 3)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
            }
            // The new instance id is the single result parameter, the same kind of id that
            // Sequence_CloseProvidedPortInstance takes.
            context.SetSequenceResult (CoDIAException.Success, portId);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <param name="context">
        /// Primarily used to control the execution of this sequence. 
        /// </param>
        /// <param name="RequesterModuleId">
        /// This name identifies the module asking for the port respectively of the
        /// actual runtime of the module.
        /// </param>
        internal void Sequence_OpenControlPortRequest(SequenceContext context, string RequesterModuleId, string ProviderPortName, object PortInit)
        {
            StartSequence(context, new SequenceFunction(Sequence_OpenControlPortRequest_Proxy_32096A8F), new object[] { RequesterModuleId, ProviderPortName, PortInit });
        }
    
        [SequenceImplementationFound]
        private void Sequence_OpenControlPortRequest_Proxy_32096A8F(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OpenControlPortRequest_Impl_32096A8F(context, (string)parameters[0], (string)parameters[1], parameters[2]);
        }

        /// <summary>
        /// Opens an instance of the module's control port the same way as a named provided port,
        /// with three differences: PortInit must be ControlPortInitializationData naming this
        /// module and the port name must be "ControlPort"; its Control is passed to
        /// PortInitializeInternals; and the init data goes on to Sequence_GetServices as the port
        /// initialization data.
        /// </summary>
        private void Sequence_OpenControlPortRequest_Impl_32096A8F(SequenceContext context, string RequesterModuleId, string ProviderPortName, object PortInit)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Recover parameters from stack
            ControlPortInitializationData ctrlPortInit = default;
            Control control = default;
            ClassCollector.Port codiaPort = default;
            IPortConnectServer portConnectServer = default;
            bool packed = default;
            int portId = default;
            IModuleDataset moduleDataset = default;
            IPortConnectServer connectMainPortClient = default;
            IResourceManager resourceManager = default;
            string profileName = default;
            RequiredServiceAttribute[] reqServices = default;
            RequiredServices reqServicesData = default;
            bool wasInitialized = default;
            bool portIsActivated = default;
            object[] debugObjArray = default;
            object[] debugObjArray_1 = default;
            object[] debugObjArray1 = default;
            if (context.ExecutionPosition != 0)
            {
                debugObjArray1 = (object[])context.PopObject();
                debugObjArray_1 = (object[])context.PopObject();
                debugObjArray = (object[])context.PopObject();
                portIsActivated = (bool)context.PopObject();
                wasInitialized = (bool)context.PopObject();
                reqServicesData = (RequiredServices)context.PopObject ();
                reqServices = (RequiredServiceAttribute[])context.PopObject ();
                profileName = (string)context.PopObject();
                resourceManager = (IResourceManager)context.PopObject();
                connectMainPortClient = (IPortConnectServer)context.PopObject ();
                moduleDataset = (IModuleDataset)context.PopObject ();
                portId = (int)context.PopObject();
                packed = (bool)context.PopObject();
                portConnectServer = (IPortConnectServer)context.PopObject ();
                codiaPort = (ClassCollector.Port)context.PopObject ();
                control = (Control)context.PopObject();
                ctrlPortInit = (ControlPortInitializationData)context.PopObject();
            }

            void SaveExecutionState()
            {
                context.PushObject(ctrlPortInit);
                context.PushObject(control);
                context.PushObject(codiaPort);
                context.PushObject(portConnectServer);
                context.PushObject(packed);
                context.PushObject(portId);
                context.PushObject(moduleDataset);
                context.PushObject(connectMainPortClient);
                context.PushObject(resourceManager);
                context.PushObject(profileName);
                context.PushObject(reqServices);
                context.PushObject(reqServicesData);
                context.PushObject(wasInitialized);
                context.PushObject(portIsActivated);
                context.PushObject(debugObjArray);
                context.PushObject(debugObjArray_1);
                context.PushObject(debugObjArray1);
                context.SequenceParameters[0] = RequesterModuleId;
                context.SequenceParameters[1] = ProviderPortName;
                context.SequenceParameters[2] = PortInit;
            }

            // Execute Sequence from current position
            int resumePosition = context.ExecutionPosition;
            if (resumePosition > 3)
                throw new ExecutionFinishedException();  

            if (resumePosition == 0)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                ctrlPortInit = PortInit as ControlPortInitializationData;
                // Missing init data, or init data of another type, fails this precondition.
                DbC.Require(this, ctrlPortInit != null, "The control port initialization information is missing.");
                control = ctrlPortInit.Control;
                // Only the literal port name "ControlPort" is accepted, and the definition is then
                // fetched by that literal.
                DbC.Assert(this, ProviderPortName == "ControlPort", "Invalid port name by control port. Use WellKnownPortNames.ControlPort constant as port name.");
                codiaPort = _Collaborators.ClassCollector.GetPortDef("ControlPort");
                // The init data must name this module as the provider.
                DbC.Assert(this, ctrlPortInit.ProviderModuleName == _ModuleName, "ControlPort ProviderModuleName does not match module name.");
                // open new service port instance
                // receive the portConnectServer because it has been instantiated during OpenPort()
                portId = codiaPort.OpenPort(out portConnectServer, out packed);
                if (packed)
                {
                    portConnectServer.ModuleBuilderBlackBox = new PortConnectClient();
                    moduleDataset = _Collaborators.ClassCollector.GetDataset ();
                    connectMainPortClient = _MainObj;
                    resourceManager = getResourceManager();
                    profileName = _ApplicationInstanceId + "-" + _ModuleName + "-" + codiaPort.Name + "-" + portId;
    
                    portConnectServer.PortInitializeInternals (_Collaborators.StatemachineContribution, moduleDataset, connectMainPortClient, control, resourceManager, _ModuleConfig, _ModuleName, profileName);
                    reqServices = codiaPort.GetRequiredServices ();
                    Sequence_GetServices(context.NewChild(), reqServices, portConnectServer, portId, _ModuleData, ctrlPortInit);
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        SaveExecutionState();
                        return;
                    }
                    context.BreakAfterYield = true;
                    resumePosition = 1;
                }
            }
            if (resumePosition == 1)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                context.ExecutionResult.UnhandledExceptions.Rethrow (typeof(ApplicationModuleException), "can not create control-port instance: " + _ModuleName);
                context.ExecutionResult.Result.AssertResponseParameters (1);
                    
                reqServicesData = context.ExecutionResult.ToObject() as RequiredServices;
                    
                Sequence_PortInitializeRequestProxy(context.NewChild(), portConnectServer, reqServicesData, _Collaborators.ApplicationServer, portConnectServer.ModuleBuilderBlackBox as PortConnectClient);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    SaveExecutionState();
                    return;
                }
                context.BreakAfterYield = true;
                resumePosition = 2;
            }
            if (resumePosition == 2)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                    
    			codiaPort.SetPortStateInitialized (portId);
                // Only Activate if Module shall be in running state. (This is because of multi-layered applications!)
                if (_Collaborators.StatemachineContribution.IsModuleInState(CAbstractAppModuleStatemachine.StateId.running))
                {
    				wasInitialized = codiaPort.IsInitialized (portId);
    				portIsActivated = codiaPort.IsPortActivated (portId);
    				// Unlike the other open sequences, activation here tests only that the
    				// instance is not active; wasInitialized is read but shows only in the skip
    				// log.
    				if (!portIsActivated)
    				{
    					codiaPort.SetPortStateActivated (portId);
                        Log.Info (this, new LazyString ("Perform ActivatePortRequest for Port: ", codiaPort.Name, " ProvidedPort-Id: ", portId));
    					Sequence_PortActivateRequestProxy (context.NewChild (), portConnectServer);
                        context.Yield();
                        if (context.WaitForResponse(3))
                        {
                            SaveExecutionState();
                            return;
                        }
                        context.BreakAfterYield = true;
                        resumePosition = 3;
                    }
    				else
                        Log.Info (this, new LazyString("Skip Perform ActivatePortRequest for Control-Port: ", codiaPort.Name, " ProvidedPort-Id: ", portId, (wasInitialized ? "" : "(not initialized)"), "(already Activated)"));
                }
            }
            if (resumePosition == 3)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
            }
            // Returns the new control-port instance id as the single result parameter.
            context.SetSequenceResult (CoDIAException.Success, portId);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        
        //--------------------------------------------------------------------------------
        /// <param name="context">
        /// Primarily used to control the execution of this sequence. 
        /// </param>
        internal void Sequence_CloseProvidedPortInstance(SequenceContext context, int PortId)
        {
            StartSequence(context, new SequenceFunction(Sequence_CloseProvidedPortInstance_Proxy_E60CED7D), new object[] { PortId });
        }
    
        [SequenceImplementationFound]
        private void Sequence_CloseProvidedPortInstance_Proxy_E60CED7D(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CloseProvidedPortInstance_Impl_E60CED7D(context, (int)parameters[0]);
        }

        /// <summary>
        /// Closes one provided or control port instance by id. An active instance is flagged
        /// deactivating and deactivated through a child request (position 1), an instance still
        /// holding required services has them released (position 2), the flag is cleared, and the
        /// instance is closed unless it is still flagged deactivating. Other port kinds and
        /// uninitialized instances end without action.
        /// </summary>
        private void Sequence_CloseProvidedPortInstance_Impl_E60CED7D(SequenceContext context, int PortId)
        {
            // This code executes on any send, receive or yield and will skip all other code prior to 
            // the point where the execution is to be continued.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Recover parameters from stack
            ClassCollector.Port codiaPort = default;
            bool wasInitialized = default;
            bool portIsActivated = default;
            IPortConnectServer portConnectServer = default;
            RequiredServiceAttribute[] reqServices = default;
            object[] debugObjArray = default; 
            object[] debugObjArray1 = default;
            if (context.ExecutionPosition != 0)
            {
                debugObjArray1 = (object[])context.PopObject();
                debugObjArray = (object[])context.PopObject();
                reqServices = (RequiredServiceAttribute[])context.PopObject();
                portConnectServer = (IPortConnectServer)context.PopObject();
                portIsActivated = (bool)context.PopObject();
                wasInitialized = (bool)context.PopObject();
                codiaPort = (ClassCollector.Port)context.PopObject();
            }

            void SaveExecutionState()
            {
                context.PushObject(codiaPort);
                context.PushObject(wasInitialized);
                context.PushObject(portIsActivated);
                context.PushObject(portConnectServer);
                context.PushObject(reqServices);
                context.PushObject(debugObjArray);
                context.PushObject(debugObjArray1);
                context.SequenceParameters[0] = PortId;
            }

            // Execute Sequence from current position
            int resumePosition = context.ExecutionPosition;
            if (resumePosition > 2)
                throw new ExecutionFinishedException();  

            if (resumePosition == 0)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
    
                // The definition is found from the instance id alone.
                codiaPort = _Collaborators.ClassCollector.GetPortDef(PortId);
    
                // Only provided and control ports are closed here; any other kind ends the
                // sequence at once.
                if (codiaPort.PortKind != PortKind.Provided && codiaPort.PortKind != PortKind.IsControlPort)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
    			wasInitialized = codiaPort.IsInitialized (PortId);
    			portIsActivated = codiaPort.IsPortActivated (PortId);
    			// An instance that was never initialized ends the sequence without being closed.
    			if (!wasInitialized)
    			{
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
    			// An instance that is not active still holds its required services, unless the module
    			// already released them or a deactivation is still running on it.
    			reqServices = codiaPort.GetRequiredServices();
    			// Only the first required alias is probed; e.g. an initialized, inactive instance
    			// with a stored entry for it jumps straight to the release in stage 1.
    			if (!codiaPort.IsPortDeactivating (PortId) && reqServices.Length > 0 && _OpenRequiredPortStorage.PortOpenForPortAlias (reqServices[0].PortAliasName, PortId, out int _))
    				resumePosition = 1;
    			if (portIsActivated)
    			{
                    // The deactivating flag is set before the request and cleared in stage 2,
                    // after the services are released.
                    codiaPort.SetPortStateDeactivating (PortId, true);
                    codiaPort.SetPortStateDeactivated (PortId);
                    portConnectServer = codiaPort.GetProvidedPortInstance (PortId);
                    Log.Info (this, new LazyString ("Perform DeactivatePortRequest for Port: ", codiaPort.Name));
                    Sequence_PortDeactivateRequestProxy(context.NewChild(), portConnectServer);
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        SaveExecutionState();
                        return;
                    }
                    context.BreakAfterYield = true;
                    // After a deactivation the services are released, whatever the probe found.
                    resumePosition = 1;
    			}
            }
            // An instance that is initialized but not active skips deactivation and goes on to
            // the service release only while it still holds its services.
            if (resumePosition == 1)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                reqServices = codiaPort.GetRequiredServices();
                // Releases this instance's required services through the child sequence; re-entry
                // at 2 means that release finished.
                Sequence_ReleaseRequiredServices (context.NewChild (), reqServices, PortId);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    SaveExecutionState();
                    return;
                }
                context.BreakAfterYield = true;
                resumePosition = 2;
            }
            if (resumePosition == 2)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                // Clears the deactivating flag before the close check below, both after a
                // deactivation and after a release alone.
                codiaPort.SetPortStateDeactivating (PortId, false);
            }
            // An instance still flagged deactivating, e.g. one whose deactivation from
            // Sequence_DeactivateAllProvidedPorts is still running, is left open; any other
            // instance reaching here is closed.
            if (!codiaPort.IsPortDeactivating (PortId))
            {
                Log.Info (this, new LazyString ("Dispose Port: ", codiaPort.Name));
                codiaPort.ClosePortInstance (PortId);
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        #endregion
        #region Internal Interfaces to the ClassCollector
        internal IAbstractServer GetService(int PortId, string RequesterModuleId, string PortName, System.Type ServiceName, IAbstractClient ServiceClient)
        {
            // Forwards to the ClassCollector with the instance id, port name, service type and
            // client.
            return _Collaborators.ClassCollector.GetService(PortId, PortName, ServiceName, ServiceClient);
        }

        internal void ReleaseAllProvidedServices()
        {
            // Forwards to the ClassCollector.
            _Collaborators.ClassCollector.ReleaseAllProvidedServices();
        }
        #endregion
    }
}
