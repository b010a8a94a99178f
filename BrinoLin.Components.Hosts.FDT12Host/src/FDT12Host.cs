/*
 * Hosts one device type manager behind FDT-style entry points. Each public call packs its
 * arguments, a request signal and a default answer into a CallRuntimeInformation and runs it
 * through the filter supervisor's synchronous Execute. The constructor wires three paths: incoming
 * calls from the host connector through the filter supervisor to the execution engine, and
 * outgoing calls from the engine back out through the connector and the scheduler. Startup is
 * split across calls. SetPersistentData or InitNew set the paths, Environment supplies the system
 * tag and container, and StartSystem loads the filters, initializes the DAS server and sends the
 * start and Environment signals. The channel wrappers and the latest persistence snapshot are
 * cached in fields and shared between calls.
 */
namespace BrinoLin.Components.Hosts.FDT12Host
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Xml;
    using System.ComponentModel;

	using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;
	using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals;
	using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents;
    using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
	using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
	using BrinoLin.Infrastructure.Logging;
	using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
	using BrinoLin.Services.Extension.Fdt.Topology;
	using Jigfdt.Fdt100;
    using BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess;
    using BrinoLin.Components.Hosts.FDT12Host.OutgoingScheduler;
	using BrinoLin.Components.Hosts.FDT12Host.HostPersistency;
    using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Exit;
    
	/// <summary>
	/// Owns the execution engine and the outgoing scheduler, and disposes both in Dispose; every
	/// other entry point assumes the constructor's wiring is complete.
	/// </summary>
	public sealed class FDT12Host : IDisposable
	{
		/// <summary>
		/// Calls made through this property go to the filter supervisor, not to the
		/// _executionEngine field; the supervisor was initialized with the engine's incoming
		/// server, so the frame-specific filters sit on the call path.
		/// </summary>
		private ExecutionEngineComponents.Interfaces.Entry.ISyncCallExecution ExecutionEngine
		{
			get { return _filterSupervisor; }
		}

		/// <summary>
		/// The engine itself, used for wiring, for renaming the sequence domain and for DAS server
		/// initialization; it is set to null on Dispose.
		/// </summary>
		private ExecutionEngine _executionEngine;
        private ApplicationLifetimeManager _applicationLifetimeManager;
		/// <summary>
		/// Built once in the constructor from the runtime and frame information, and read
		/// everywhere: exceptions handler, paths, device type channels and frame application info.
		/// </summary>
		public readonly HostRuntimeInformation HostRuntimeInformation;
        /// <summary>
        /// Raw persistence handed in by SetPersistentData; it stays null for a new instance, and
        /// only a non-null value makes Environment start the system with a Load request.
        /// </summary>
        private byte[] _persistentData;
        /// <summary>
        /// Passed unchanged, together with _persistentData, as the second argument of the
        /// IDtm.Environment signal in StartSystem.
        /// </summary>
        private bool _persistentDataIsCoDIAFormat;
        /// <summary>
        /// Wraps the container given to Environment; the scheduler uses it for calls back to the
        /// frame, and it is cleared on Dispose.
        /// </summary>
        private FrameApplicationReference _frameApplicationReference;
		/// <summary>
		/// Cached channel wrappers, rebuilt by GetChannels whenever the device type's channel
		/// revision changes.
		/// </summary>
		private FDTChannel[] _channels;
        /// <summary>
        /// Starts at -1 so that it cannot equal a real revision before the first build; together
        /// with the null check on _channels, this forces the first GetChannels call to build the
        /// cache.
        /// </summary>
        private int _channelsRev = -1;
		/// <summary>
		/// Carries outgoing calls to the frame; it receives the lifetime manager, the frame
		/// reference, the communication object and the channel array as they become known.
		/// </summary>
		private readonly Scheduler _outgoingScheduler;
        private FDT12HostConnector _hostConnector;
        /// <summary>
        /// Readonly, so it is assigned only in the constructor; every incoming call passes through
        /// it via the ExecutionEngine property.
        /// </summary>
        private readonly FilterSupervisor _filterSupervisor;
        /// <summary>
        /// Holds the last snapshot taken by SaveDefaultPersistence; Save and GetSizeMax both
        /// refresh it before reading it.
        /// </summary>
        private readonly PersistentDefaultDataContainer _defaultPersistentValue;
        /// <summary>
        /// Makes the second and later Dispose calls do nothing.
        /// </summary>
        private bool _Disposed;

		/// <summary>
		/// Constructs a FDT12Host.
		/// </summary>
		/// <param name="hostPath"></param>
		/// <param name="systemTag"></param>
		/// <param name="frameAdaptor"></param>
		public FDT12Host(
                string hostPath, 
                string systemTag, 
                IFrameSpecificAdaptor frameAdaptor, 
                RuntimeInformation runtimeInfo,
                DTMTransparentProxyBase thisDtm,
                IOutgoingCallsThreadProvider guiThreadAccess,
                FrameApplicationInformation frameInfo,
                bool beta
                )
		{
			// Set Information
            HostRuntimeInformation = new HostRuntimeInformation(
                hostPath, 
                systemTag, 
                runtimeInfo.DTMProxyProgId, 
                runtimeInfo.DTMProxyClassId, 
                runtimeInfo.DTMProxyName, 
                runtimeInfo.DTMProxyVersion, 
                runtimeInfo.DTMProxyVendor,
                runtimeInfo.DTMBuildDate, 
                frameInfo,
                beta
                );

            // Initialize Instances
            _applicationLifetimeManager = new ApplicationLifetimeManager(HostRuntimeInformation);
			// No channel wrappers exist until GetChannels is first called.
			_channels = null;
            _outgoingScheduler = new Scheduler(this, thisDtm);
            // The engine gets the GUI thread access, the scheduler for outgoing work, and the
            // exceptions handler's callback for failures during execution.
            _executionEngine = new ExecutionEngine(guiThreadAccess, _outgoingScheduler, HostRuntimeInformation.ExceptionsHandler.ProcessExceptionHandling); 
            // Provisional domain name; Environment renames it to "<systemTag>.ExecutionEngine"
            // once the tag is known, for example "TAG7.ExecutionEngine".
            _executionEngine.SetSequenceDomain("NoSystemTagYet.ExecutionEngine");
			// The scheduler receives the lifetime manager here, right after both objects exist and
			// before any call can run.
			_outgoingScheduler.SetApplicationLifetimeManager(_applicationLifetimeManager);
			_hostConnector = new FDT12HostConnector();
            _filterSupervisor = null;
            _defaultPersistentValue = new PersistentDefaultDataContainer();

            // Initialize frame specific filter
            _filterSupervisor = new FilterSupervisor(HostRuntimeInformation);
            System.Diagnostics.Debug.Assert(_filterSupervisor != null);
            // The supervisor is configured through its IHostFilterConfiguration view; the four
            // steps that follow connect it between the host connector and the engine.
            IHostFilterConfiguration configuration = _filterSupervisor;
            // The connector's client is taken first; it becomes the supervisor's outgoing end in
            // the Initialize call below.
            ExecutionEngineComponents.Interfaces.Entry.IAsyncCallExecutionClient clientToOutgoing = _hostConnector.GetServiceClient();
			// The connector is told to call into the server the supervisor provides, so incoming
			// traffic from the connector reaches the filters.
			_hostConnector.InitializeRequiredService(configuration.GetProvidedServer());
            // The engine's incoming server is created around the client the supervisor requires,
            // which makes the engine the inner end of the incoming path.
            ExecutionEngineComponents.Interfaces.Entry.IAsyncCallExecutionServer serverFromIncoming = _executionEngine.GetServiceServer(configuration.GetRequiredClient());
			// Initialize needs all three objects made above, so this step has to come after them.
			configuration.Initialize(_executionEngine, serverFromIncoming, clientToOutgoing);

            // The frame adaptor chooses the filters from the frame application information; they
            // are added to the supervisor in the order the array returns them.
            SimpleFilterBase[] filterCfg = frameAdaptor.GetFilter(HostRuntimeInformation.FrameApplicationInformation);
            foreach (SimpleFilterBase filter in filterCfg)
                _filterSupervisor.Add(filter);

            // Connect ExecutionEngine
            ExecutionEngineComponents.Interfaces.Exit.IAsyncCallExecutionClient serviceClientExi = _executionEngine.GetServiceClient();
            ExecutionEngineComponents.Interfaces.Exit.IAsyncCallExecutionServer serviceServerExi = _hostConnector.GetServiceServer(serviceClientExi);
            // Without this step the engine has no server to send outgoing calls to.
            _executionEngine.InitializeRequiredService(serviceServerExi);

            // Reached only when every wiring step above returned without an exception.
            Log.Info(this, "Initialization successfully finished.");
		}

        #region IDisposable Members and Destructor

        /// <summary>
        /// Always passes true; the class declares no finalizer, so the false branch of
        /// Dispose(bool) is not reached from the code shown.
        /// </summary>
        public void Dispose() { Dispose(true); }

        private void Dispose(bool disposing)
        {
            // Cleanup runs only the first time Dispose is called with disposing set; later calls
            // find _Disposed already true.
            if (disposing && !this._Disposed)
            {
                _applicationLifetimeManager = null;
                // The scheduler is disposed only together with the engine, so once
                // _executionEngine is null a repeated cleanup would skip both.
                if (_executionEngine != null)
                {
                    _executionEngine.Dispose();
                    _outgoingScheduler.Dispose();
                }
                // The references are cleared after disposal, so later use of these members fails
                // on null instead of reaching disposed objects.
                _executionEngine = null;
                _frameApplicationReference = null;
                _hostConnector = null;
            }

            // Set even when disposing is false, which marks the instance as disposed.
            _Disposed = true;
        }
        #endregion

        public string GetFunctions(String operationState)
        {
            // The second argument of CreateSynchronousIncoming is the default answer; here it is a
            // fixed function-menu document that is returned when no filter or state serves the
            // request.
            return (string)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><Functions label=\"No FDT Function menu\" fdt:name=\"No FDT Function menu\" help=\"No FDT Function menu\" /></FDT>", FDTSignals.IDtm.GetFunctions.Request, operationState));
        }

        #region IFDTManagement Support
        public bool SetLanguage(int languageId)
        {
            // Default answer false; the language id is passed unchanged as the only signal
            // argument.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, false, FDTSignals.IDtm.SetLanguage.Request, languageId));
        }
        #endregion

        #region IFDT Support

        public bool Config(String userInfo)
        {
            // Names the topology and container signals that belong to this Config call as nested
            // synchronous calls; SetParameters and ExecuteDirect build their own lists.
            NestedSynchronousAttribute nested = new NestedSynchronousAttribute(new HostSignal[] { 
                                                        FDTSignals.IFdtTopology.GetDtmForSystemTag, 
                                                        FDTSignals.IFdtTopology.ReleaseDtmForSystemTag, 
                                                        FDTSignals.IFdtTopology.GetChildNodes, 
                                                        FDTSignals.IFdtTopology.GetDtmInfoList, 
                                                        FDTSignals.IFdtTopology.GetParentNodes,
                                                        FDTSignals.IFdtContainer.LockDataSet,
                                                        FDTSignals.IFdtContainer.UnlockDataSet,
                                                        FDTSignals.IFdtContainer.SaveRequest});
            // Default false; userInfo follows the nested attribute as the signal argument.
            bool config = (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateNestedSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager,
                                                                                                            FDTSignals.IDtm.Config.Request,
                                                                                                            false,
                                                                                                            nested,
                                                                                                            userInfo));
			
            // out-off state-machine-approach
			// Optional but very helpful:
			// Preafill the GetParameters method, so that the not existing calling of GetParameters in the
			// target framework will not slow down the processing.

            ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, "", FDTSignals.IDtmParameter.Incoming.GetParameters.Request, "FDT"));
			// Only the Config result is returned; the prefill call's string result is discarded,
			// and its default is an empty string.
			return config;
        }

        public bool ReleaseCommunication()
        {
            // The scheduler drops its communication before the DTM is signaled, so outgoing calls
            // that follow no longer use the old communication object.
            _outgoingScheduler.ReleaseCommunication();
            // Default false when the release request is not served.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, false, FDTSignals.IDtm.ReleaseCommunication.Request));
        }

        public bool PrepareToDelete()
        {
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, false, FDTSignals.IDtm.PrepareToDelete.Request));
        }

        public bool InitNew(String deviceApplicationFolder)
        {
            // Null and empty folders are both rejected before any path is set.
            DbC.RequireParameterNotNull(this, deviceApplicationFolder);
            DbC.Require(this, deviceApplicationFolder != String.Empty, "Value cannot be empty.");
            // The paths must be set before StartSystem, because StartSystem initializes the DAS
            // server through the same lifetime manager and its assembly resolver.
            HostRuntimeInformation.InitializePaths(_applicationLifetimeManager.AssemblyResolver, deviceApplicationFolder);

            // A new instance has no module aliases, so an empty Hashtable is passed; StartSystem
            // sends InitNew as the start signal instead of Load.
            bool init = StartSystem(FDTSignals.IPersistXXX.InitNew.Request, new Hashtable());
            // IDtm.InitNew is sent only when the system started; a false from StartSystem is
            // returned unchanged.
            if (init) init = (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, false, FDTSignals.IDtm.InitNew.Request));
            return init;
        }

        public bool PrepareToRelease()
        {
            // Runs as an asynchronous request; the returned bool is the immediate answer from
            // Execute and is false when the request is not served.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtm.PrepareToRelease.Request, false, AsynchronousCallType.AsynchronousRequest, true));
        }

        public bool Environment(String systemTag, IFdtContainer container, IDictionary moduleAliases)
        {
            // The system tag must be non-null and non-empty and the container non-null; all three
            // are checked before any state changes.
            DbC.RequireParameterNotNull(this, systemTag);
            DbC.Require(this, systemTag != String.Empty, "Value cannot be empty.");
            DbC.RequireParameterNotNull(this, container);

            // Replaces the provisional domain that the constructor set.
            _executionEngine.SetSequenceDomain(systemTag + ".ExecutionEngine");
            _frameApplicationReference = new FrameApplicationReference(container);
            // The scheduler has no frame to call back into until this reference is set.
            _outgoingScheduler.SetFrameApplicationReference(_frameApplicationReference);
            // Exceptions are reported against the same container from here on.
            HostRuntimeInformation.ExceptionsHandler.FrameApplication = container;

            // A stored persistence means a loaded instance, so the system is started here with
            // Load. Without stored data the method returns true and the system stays unstarted;
            // InitNew starts it instead.
            if (_persistentData != null) return StartSystem(FDTSignals.IPersistXXX.Load.Request, moduleAliases);
            return true;
        }

        public bool PrepareToReleaseCommunication()
        {
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtm.PrepareToReleaseCommunication.Request, false, AsynchronousCallType.AsynchronousRequest, true));
        }

        public bool PrivateDialogEnabled(bool enabled)
        {
            // Unlike the neighboring calls, the default answer is true and no asynchronous call
            // type is used; the flag is passed as the only argument.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtm.PrivateDialogEnabled.Request, true, AsynchronousCallType.NoAsynchronousCallType, false, enabled));
        }

        public bool SetCommunication(IFdtCommunication communication)
        {
            // The scheduler gets the communication before the DTM is signaled, so the
            // communication is already in place while the SetCommunication signal is handled.
            _outgoingScheduler.SetCommunication(communication);
            // Only whether a communication exists is sent: true for a non-null object and null
            // when clearing; the object itself is handed to the scheduler alone.
            bool result =  (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, false, FDTSignals.IDtm.SetCommunication.Request, communication == null ? null : (object)true));
            // If the DTM refuses, the scheduler is cleared so that it does not keep a
            // communication the DTM rejected; for a null communication this repeats the earlier
            // clear.
            if (!result) _outgoingScheduler.SetCommunication(null);
            return result;
        }

        public bool InvokeFunctionRequest(string invokeId, string functionCall)
        {
            // Asynchronous request carrying invokeId and functionCall; false is the default
            // answer.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtm.InvokeFunctionRequest.Request, false, AsynchronousCallType.AsynchronousRequest, true, invokeId, functionCall));
        }

        public string GetInformation()
        {
            // An empty string is returned when the information request is not served.
            return (string)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, "", FDTSignals.IDtmInformation.GetInformation.Request));
        }

        public bool SetParameters(string parameterPath, string fdtXmlDocument)
        {
            // Parameter changes may raise change events and container lock, unlock and save calls,
            // so these four signals are listed as nested calls for this request.
            NestedSynchronousAttribute nested = new NestedSynchronousAttribute(new HostSignal[] { 
                                                        FDTSignals.IFdtEvents.OnParameterChanged, 
                                                        FDTSignals.IFdtContainer.SaveRequest, 
                                                        FDTSignals.IFdtContainer.LockDataSet,
                                                        FDTSignals.IFdtContainer.UnlockDataSet});
            // Default false; path and document are passed in that order.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateNestedSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, 
                                                                                                        FDTSignals.IDtmParameter.Incoming.SetParameters.Request, 
                                                                                                        false, 
                                                                                                        nested, 
                                                                                                        parameterPath, 
                                                                                                        fdtXmlDocument));
        }

        public string GetParameters(string parameterPath)
        {
            // An empty string is the default; Config also uses this signal with the path "FDT" to
            // prefill it.
            return (string)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, "", FDTSignals.IDtmParameter.Incoming.GetParameters.Request, parameterPath));
        }

        public string GetActiveXProgId(string functionCall)
        {
            // An empty string is returned when no ProgId is supplied for the function call.
            return (string)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, "", FDTSignals.IDtmActiveXInformation.GetActiveXProgId.Request, functionCall));
        }

        public string GetActiveXGuid(string functionCall)
        {
            // Same pattern as GetActiveXProgId, for the GUID; the default is an empty string.
            return (string)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, "", FDTSignals.IDtmActiveXInformation.GetActiveXGuid.Request, functionCall));
        }

        #endregion

        #region IFDTEvents Support

        public void OnLockDataSet(string systemTag, string userName)
        {
            // Events are passed on with a null default and no asynchronous call type, and the
            // result is discarded; the system tag is wrapped in a DtmReference.
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IFdtEvents.OnLockDataSet.Request, null, AsynchronousCallType.NoAsynchronousCallType, false, new DtmReference(systemTag), userName));
        }

        public void OnParameterChanged(string systemTag, string fdtXmlDocument)
        {
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IFdtEvents.OnParameterChanged.Request, null, AsynchronousCallType.NoAsynchronousCallType, false, new DtmReference(systemTag), fdtXmlDocument));
        }

        public bool OnUnlockDataSet(string systemTag, string userName)
        {
            // The only event here that returns a value; the default is false.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IFdtEvents.OnUnlockDataSet.Request, false, AsynchronousCallType.NoAsynchronousCallType, false, new DtmReference(systemTag), userName));
        }

        public void OnChildParameterChanged(string systemTag)
        {
            // Carries only the DtmReference for the changed child.
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IFdtEvents.OnChildParameterChanged.Request, null, AsynchronousCallType.NoAsynchronousCallType, false, new DtmReference(systemTag)));
        }

        #endregion

        #region IFDTCommunicationEvents Members

        public void OnAbort(String communicationReference)
        {
            // Communication events are wrapped in their request container before being signaled;
            // the result of Execute is discarded.
            IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Request request = new IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Request(communicationReference);
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Request, null, AsynchronousCallType.NoAsynchronousCallType, false, request));
        }

        public void OnConnectResponse(string invokeId, string response)
        {
            // The invokeId and response are kept together in one request object as the single
            // signal argument.
            IFdtCommunicationEventsDataContainer.Incoming.OnConnectResponse.Request request = new IFdtCommunicationEventsDataContainer.Incoming.OnConnectResponse.Request(invokeId, response);
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Request, null, AsynchronousCallType.NoAsynchronousCallType, false, request));
        }

        public void OnDisconnectResponse(string invokeId, string response)
        {
            // Same wrapping as OnConnectResponse, for the disconnect answer.
            IFdtCommunicationEventsDataContainer.Incoming.OnDisconnectResponse.Request request = new IFdtCommunicationEventsDataContainer.Incoming.OnDisconnectResponse.Request(invokeId, response);
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Request, null, AsynchronousCallType.NoAsynchronousCallType, false, request));
        }

        public void OnTransactionResponse(string invokeId, string response)
        {
            // Same wrapping for transaction answers.
            IFdtCommunicationEventsDataContainer.Incoming.OnTransactionResponse.Request request = new IFdtCommunicationEventsDataContainer.Incoming.OnTransactionResponse.Request(invokeId, response);
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IFdtCommunicationEvents.Incoming.OnTransactionResponse.Request, null, AsynchronousCallType.NoAsynchronousCallType, false, request));
        }

		#endregion

		#region IFDTChannel Support

		public FDTChannel[] GetChannels()
		{
            // Rebuilds when nothing is cached or the revision has moved. For example, the first
            // call sees null and -1 and builds with revision 3; later calls return copies until
            // the device type reports revision 4.
            if (_channels == null || _channelsRev != HostRuntimeInformation.DeviceTypeInformation.Channels.Revision)
			{
                // The revision is recorded before the build, so a failing build still leaves the
                // new revision stored.
                _channelsRev = HostRuntimeInformation.DeviceTypeInformation.Channels.Revision;
				DtmChannel[] dtmChannels = HostRuntimeInformation.DeviceTypeInformation.Channels.Channels;
                // One slot for each device type channel; slots are filled in the same order.
                _channels = new FDTChannel[dtmChannels.Length];

				int count=0;
				FDTChannel newInstance;
				foreach (DtmChannel channel in dtmChannels)
				{
					// Reset on every pass, so a channel of an unknown type leaves null in its slot
					// instead of the previous wrapper.
					newInstance = null;

					switch (channel.ChannelType)
					{
						// Each channel type maps to one wrapper class; all wrappers share the same
						// execution path and this host.
						case DtmChannelType.CommunicationWithFdt121ScanningAndTopology:
							newInstance = new FDTCommunicationChannelWithScanningAndTopology(channel, ExecutionEngine, this);
							break;
						case DtmChannelType.CommunicationWithFdt121Scanning:
							newInstance = new FDTCommunicationChannelWithScanning(channel, ExecutionEngine, this);
							break;
						case DtmChannelType.Communication:
							newInstance = new FDTCommunicationChannel(channel, ExecutionEngine, this);
							break;
						case DtmChannelType.Process:
							newInstance = new FDTProcessChannel(channel, ExecutionEngine, this);
							break;
						default:
							// Unknown channel types are reported through the contract check.
							DbC.Fail(this, "Invalid channel type");
							break;
					}
					_channels[count] = newInstance;
					count ++;
				}
                // The scheduler receives the cached array itself, not a copy.
                _outgoingScheduler.SetChannels(_channels);
			}
			
			// Clone is a shallow array copy: callers may replace entries without touching the
			// cache, but they share the wrapper objects.
			return _channels.Clone() as FDTChannel[];
		}

		#endregion

		#region IPersistXXX Support

        public void SaveDefaultPersistence()
        {
			// Takes a fresh snapshot from the lifetime manager and overwrites the previous one.
			_defaultPersistentValue.Data = _applicationLifetimeManager.GetPersistentData();
        }
        
        public byte[] Save()
		{
            // The Save signal goes first so that the DTM state is written before the snapshot is
            // taken; no default answer is given.
            ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IPersistXXX.Save.Request));
            SaveDefaultPersistence();
			// Returns the snapshot taken just above.
			return _defaultPersistentValue.Data;
		}

        public int GetSizeMax()
        {
            // Computes the size by taking a full snapshot, which also replaces the stored one
            // without sending the Save signal first.
            SaveDefaultPersistence();
            return _defaultPersistentValue.Data.Length;
        }

		#endregion

        #region IDirectExecutionService

		public object[] ExecuteDirect(string callerSystemTag, string functionName, string[] functionParameters)
		{
            // The caller's tag becomes a DtmReference; the function name and parameters are passed
            // through unchanged.
            IDirectExecutionDataContainer.Incoming.ExecuteDirect.Request request = new IDirectExecutionDataContainer.Incoming.ExecuteDirect.Request(new DtmReference(callerSystemTag), functionName, functionParameters);
            // The widest nested list in this class: besides container and topology calls it covers
            // child creation and deletion, channel and parameter access, and a nested
            // ExecuteDirect.
            NestedSynchronousAttribute nested = new NestedSynchronousAttribute(new HostSignal[] { 
                                                        FDTSignals.IFdtContainer.LockDataSet, 
                                                        FDTSignals.IFdtContainer.UnlockDataSet, 
                                                        FDTSignals.IFdtContainer.SaveRequest, 
                                                        FDTSignals.IFdtTopology.GetDtmForSystemTag, 
                                                        FDTSignals.IFdtTopology.ReleaseDtmForSystemTag,
                                                        FDTSignals.IFdtTopology.CreateChild, 
                                                        FDTSignals.IFdtTopology.DeleteChild, 
                                                        FDTSignals.IFdtTopology.GetChildNodes, 
                                                        FDTSignals.IFdtTopology.GetParentNodes, 
                                                        FDTSignals.IFdtTopology.GetDtmInfoList,
                                                        FDTSignals.IDtmChannel.Outgoing.GetChannels,
                                                        FDTSignals.IDtmParameter.Outgoing.GetParameters,
                                                        FDTSignals.IDtmParameter.Outgoing.SetParameters,
                                                        InternalSignals.DirectExecution.Outgoing.ExecuteDirect});
            // The default answer reports that direct calls are not supported; it is returned when
            // the call is not served.
            object result = ExecutionEngine.Execute(CallRuntimeInformation.CreateNestedSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, 
                                                                                                            InternalSignals.DirectExecution.Incoming.ExecuteDirect.Request, 
                                                                                                            new IDirectExecutionDataContainer.Incoming.ExecuteDirect.Response(new BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.DirectCallNotSupportedException(), string.Empty), 
                                                                                                            nested, 
                                                                                                            request));
            // The cast holds for both the served answer and the default, which is also an
            // ExecuteDirect Response.
            IDirectExecutionDataContainer.Incoming.ExecuteDirect.Response response = (IDirectExecutionDataContainer.Incoming.ExecuteDirect.Response)result;
            // The exception wrapped by Result is returned so the caller can tell why the call did
            // not succeed.
            Exception innerException = response.Result.InnerException;
            // The DTM id is derived from the same Result object by the container's ResultToId.
            int createdDtmId = IDirectExecutionDataContainer.ResultToId(response.Result);
            string resultString = response.FunctionResult;

            // Fixed layout: index 0 holds the inner exception, index 1 the id as an int, and index
            // 2 the function's result string.
            return new object[] {innerException, createdDtmId, resultString};
		}

		#endregion

        #region IFDTInformation

        public string GetDocumentation(string functionCall)
        {
            // The function call is wrapped in a request object as the single argument.
            IDtmDocumentationDataContainer.GetDocumentation.Request request = new IDtmDocumentationDataContainer.GetDocumentation.Request(functionCall);
            // The default answer is a complete Response object around a fixed documentation
            // document, so the cast below also works when the call is not served.
            object result = ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, new IDtmDocumentationDataContainer.GetDocumentation.Response("<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMDocumentationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:dtmi=\"x-schema:DTMInformationSchema.xml\" title=\"Default response\"  fdt:descriptor=\"This is a default response that means during the GetDocumentation process is an error occur.\"><fdt:VersionInformation name=\"Name concerning this information\" vendor=\"TestVendor\" version=\"Current Version\"  date=\"2009-02-28\" descriptor=\"Additional Description\"/><DocumentVariables fdt:name=\"Default response\" /></FDT>"), FDTSignals.IDtmDocumentation.GetDocumentation.Request, request));
            IDtmDocumentationDataContainer.GetDocumentation.Response wholeResponse = (IDtmDocumentationDataContainer.GetDocumentation.Response)result;
            // Only the documentation string is returned to the caller.
            return wholeResponse.Documentation;
		}

        #endregion

        #region IFDTOnlineParameter

        public bool CancelAction(string invokeId)
        {
            // Asynchronous request identified by invokeId; false is the default answer.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtmOnlineParameter.CancelAction.Request, false, AsynchronousCallType.AsynchronousRequest, true, invokeId));
        }

        public bool DownloadRequest(string invokeId, string parameterPath)
        {
            // The invokeId and parameter path are passed in that order; the default is false.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtmOnlineParameter.DownloadRequest.Request, false, AsynchronousCallType.AsynchronousRequest, true, invokeId, parameterPath));
        }

        public bool UploadRequest(string invokeId, string parameterPath)
        {
            // Same shape as DownloadRequest, for the upload direction.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtmOnlineParameter.UploadRequest.Request, false, AsynchronousCallType.AsynchronousRequest, true, invokeId, parameterPath));
		}

		#endregion

        #region IFDTSingleDeviceDataAccess

        public void ItemListRequest(string invokeId)
        {
            // Asynchronous request with a null default; the result of Execute is discarded.
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtmSingleDeviceDataAccess.ItemListRequest.Request, null, AsynchronousCallType.AsynchronousRequest, false, invokeId));
        }

        public void ReadRequest(string invokeId, string itemSelectionList)
        {
            // The item selection list travels after the invokeId; nothing is returned to the
            // caller.
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtmSingleDeviceDataAccess.ReadRequest.Request, null, AsynchronousCallType.AsynchronousRequest, false, invokeId, itemSelectionList));
        }

        public void WriteRequest(string invokeId, string itemSelectionList)
        {
            // Same shape as ReadRequest, for writing.
            ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, FDTSignals.IDtmSingleDeviceDataAccess.WriteRequest.Request, null, AsynchronousCallType.AsynchronousRequest, false, invokeId, itemSelectionList));
        }

        #endregion

        #region IFDTSingleInstanceDataAccess
        
        public String GetItemList()
        {
            // Fixed item list document used only as the default answer.
            string e = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMItemListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmItemInfoList><DtmItemInfo fdt:id=\"1\" fdt:name=\"defaultname\" fdt:dataType=\"defaultdataType\" itemType=\"standard\"><ItemKind itemKind=\"analogInput\"/><UnitDescription><ItemReference fdt:idref=\"1\"/></UnitDescription><RangeDescriptions><RangeDescription><LowerRangeDescription><ItemReference fdt:idref=\"1\"/></LowerRangeDescription><UpperRangeDescription><ItemReference fdt:idref=\"1\"/></UpperRangeDescription></RangeDescription></RangeDescriptions></DtmItemInfo><DtmItemInfo fdt:id=\"1\" fdt:name=\"defaultname\" fdt:dataType=\"defaultdataType\" itemType=\"standard\"><ItemKind itemKind=\"contained\"/><ValueDescription><PossibleEnumerations></PossibleEnumerations></ValueDescription></DtmItemInfo></DtmItemInfoList></FDT>";

            // Returns the served item list or, failing that, the document above.
            return (string)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, e, FDTSignals.IDtmSingleInstanceDataAccess.GetItemList.Request));
        }

        public String Read(String itemSelectionList)
        {
            // Read uses the same default document as GetItemList.
            string e = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMItemListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmItemInfoList><DtmItemInfo fdt:id=\"1\" fdt:name=\"defaultname\" fdt:dataType=\"defaultdataType\" itemType=\"standard\"><ItemKind itemKind=\"analogInput\"/><UnitDescription><ItemReference fdt:idref=\"1\"/></UnitDescription><RangeDescriptions><RangeDescription><LowerRangeDescription><ItemReference fdt:idref=\"1\"/></LowerRangeDescription><UpperRangeDescription><ItemReference fdt:idref=\"1\"/></UpperRangeDescription></RangeDescription></RangeDescriptions></DtmItemInfo><DtmItemInfo fdt:id=\"1\" fdt:name=\"defaultname\" fdt:dataType=\"defaultdataType\" itemType=\"standard\"><ItemKind itemKind=\"contained\"/><ValueDescription><PossibleEnumerations></PossibleEnumerations></ValueDescription></DtmItemInfo></DtmItemInfoList></FDT>";

            // The selection list is the only signal argument.
            return (string)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, e, FDTSignals.IDtmSingleInstanceDataAccess.Read.Request, itemSelectionList));
        }

        public String Write(String itemSelectionList)
        {
            // Write uses the same default document as GetItemList.
            string e = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMItemListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmItemInfoList><DtmItemInfo fdt:id=\"1\" fdt:name=\"defaultname\" fdt:dataType=\"defaultdataType\" itemType=\"standard\"><ItemKind itemKind=\"analogInput\"/><UnitDescription><ItemReference fdt:idref=\"1\"/></UnitDescription><RangeDescriptions><RangeDescription><LowerRangeDescription><ItemReference fdt:idref=\"1\"/></LowerRangeDescription><UpperRangeDescription><ItemReference fdt:idref=\"1\"/></UpperRangeDescription></RangeDescription></RangeDescriptions></DtmItemInfo><DtmItemInfo fdt:id=\"1\" fdt:name=\"defaultname\" fdt:dataType=\"defaultdataType\" itemType=\"standard\"><ItemKind itemKind=\"contained\"/><ValueDescription><PossibleEnumerations></PossibleEnumerations></ValueDescription></DtmItemInfo></DtmItemInfoList></FDT>";

            // Returns the string answer of the Write signal or the default above.
            return (string)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, e, FDTSignals.IDtmSingleInstanceDataAccess.Write.Request, itemSelectionList));
        }

        #endregion

        #region Internal Methodes

		/// <summary>
		/// Initializes the HMI FDT12Hport for operating on a device application
		/// </summary>
        /// <param name="data"></param>
        /// <param name="persistenceIsCoDIAFormat"></param>
        /// <param name="deviceApplicationFolder"></param>
        public void SetPersistentData(byte[] data, bool persistenceIsCoDIAFormat, String deviceApplicationFolder)
        {
            // Data and folder must be non-null; unlike InitNew, an empty folder is not rejected
            // here.
            DbC.RequireParameterNotNull(this, data);
            DbC.RequireParameterNotNull(this, deviceApplicationFolder);
            // The data is only stored at this point; it is loaded later, when Environment calls
            // StartSystem.
            _persistentData = data;
            _persistentDataIsCoDIAFormat = persistenceIsCoDIAFormat;
            // Paths are set here because Environment, which starts the system from this data,
            // takes no folder.
            HostRuntimeInformation.InitializePaths(_applicationLifetimeManager.AssemblyResolver, deviceApplicationFolder);
        }

        /// <summary>
        /// Is only called from the IFdt and loads the dtm into a running system.
        /// </summary>
        /// <param name="requestFromStateUp"></param>
        /// <param name="moduleAliases"></param>
        /// <remarks>
        /// Method shall only be called from IFdt
        /// </remarks>
        private bool StartSystem(RequestSignal requestFromStateUp, IDictionary moduleAliases)
        {
            // Default State: all models deactivated
            _filterSupervisor.Load();
            // Runs after the filters are loaded; the DAS server receives the module aliases, the
            // connector, the engine and the engine's invoke.
            bool ok = _applicationLifetimeManager.InitializeDASServer(moduleAliases, _hostConnector, _executionEngine, _executionEngine.BrinoLinInvoke);
            // The start signal (InitNew or Load) is sent only if the DAS server came up; its
            // result is not inspected.
            if (ok) ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, requestFromStateUp));
            // Environment carries the stored persistence and its format flag; for a fresh InitNew
            // without SetPersistentData the data is null. This signal's result is what StartSystem
            // returns.
            if (ok) ok = (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, false, FDTSignals.IDtm.Environment.Request, _persistentData, _persistentDataIsCoDIAFormat));
            return ok;
        }

        #endregion

        #region IControlService

        public bool CloseControlModule(string invokeId, object control)
        {
            // The response cast is needed because the default answer here is a response object;
            // its AcceptedRequest flag is returned. The GUI thread waits pumping its messages: the
            // screen's deactivation and its data answers are posted to this thread's message queue.
            return ((IDtmActiveXControlDataContainer.PrepareToRelease.Response)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedDoEvents, 
                                                                                                      InternalSignals.Controls.Close.Request, 
                                                                                                      DefaultReturnValues.IDtmActiveXControl.PrepareToRelease, 
                                                                                                      AsynchronousCallType.AsynchronousRequest, 
                                                                                                      true, 
                                                                                                      new IDtmActiveXControlDataContainer.PrepareToRelease.Request(invokeId, control as Control)))).AcceptedRequest;
        }

        public bool CreateControlModule(Int32 controlModuleHandle, string invokeId, Control ctrl, string remotingChannelUrl)
        {
            // Handle, invokeId, control and channel URL are passed in that order; the default
            // answer is false.
            return (bool)ExecutionEngine.Execute(CallRuntimeInformation.CreateAsynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, 
                                                                                                      InternalSignals.Controls.Open.Request, 
                                                                                                      false, 
                                                                                                      AsynchronousCallType.AsynchronousRequest, 
                                                                                                      true, 
                                                                                                      controlModuleHandle, 
                                                                                                      invokeId, 
                                                                                                      ctrl, 
                                                                                                      remotingChannelUrl));
        }

        public object[] InitializeControlModule(string invokeId, string xmlFunctionInformation)
        {
            // The default answer is a shared instance from DefaultReturnValues, which the
            // reference comparison below relies on.
            object[] result = (object[])ExecutionEngine.Execute(CallRuntimeInformation.CreateSynchronousIncoming(ExecutionModes.IncomingUsedParkedThreadManager, 
                                                                                                                   DefaultReturnValues.IDtmActiveXControl.InitializeControlModule, 
                                                                                                                   InternalSignals.Controls.Initialize.Request, 
                                                                                                                   invokeId,
                                                                                                                   xmlFunctionInformation));
            object[] controlModuleInformation = null;
            // A reference comparison: getting the very default instance back means the request was
            // not served, and null is returned.
            if (result != DefaultReturnValues.IDtmActiveXControl.InitializeControlModule)
            {
                // A served answer must be a two-element array holding the implementation number
                // and the control class name.
                DbC.Assert(this, result != null, "Invalid result received.");
                DbC.Assert(this, result.Length == 2, "Invalid result received.");
                // The unboxing cast requires an int at index 0; any other type throws here.
                int controlImplementationNumber = (int)result[0];
                string controlClassName = result[1] as string;
                DbC.Assert(this, controlClassName != null, "Invalid module name received.");
                DbC.Assert(this, controlClassName != string.Empty, "Empty module name received.");
                // The lifetime manager resolves the number and class name, for example 2 and a
                // class name, to the control information returned to the caller.
                controlModuleInformation = _applicationLifetimeManager.GetControlInformation(controlImplementationNumber, controlClassName);
                DbC.Assert(this, controlModuleInformation != null, "Invlalid control information found.");
                // Callers receive exactly three entries whenever the request was served.
                DbC.Assert(this, controlModuleInformation.Length == 3, "Wrong amount of control information.");
            }
            return controlModuleInformation;
        }

        #endregion

		/// <summary>
		/// Delegates to the lifetime manager.
		/// </summary>
		public String[] GetSearchPaths() { return _applicationLifetimeManager.GetSearchPaths(); }

        public void AddAvailableDevicesTypes(XmlDocument doc, XmlElement dtmDeviceTypesNode)
        {
            // The lifetime manager adds its available device applications under the given node of
            // doc.
            _applicationLifetimeManager.AddAvailableDeviceApplications(doc, dtmDeviceTypesNode);
        }
    }
}
