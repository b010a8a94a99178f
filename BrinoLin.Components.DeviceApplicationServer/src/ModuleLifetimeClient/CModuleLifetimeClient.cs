/*
 * Drives one device application module through its lifetime. It loads the module and then moves a
 * local state machine through states such as Created, Connected, Configurable, Inactive, Active,
 * Unavailable and Released, sending the module one request per step. Each step is a resumable
 * CoRoutine sequence: the entry method binds a proxy delegate, and the Impl method sends a request
 * tagged with context.RequestIdentifier and yields. The nested CModuleLifetimeClientProxy receives
 * the module's answer and resumes the waiting sequence by that id. The Sequence_EnsureState family
 * chains these steps in child contexts to reach a target state. Callers must run
 * PreInitSetRequiredParts and then Initialize before any sequence.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Services.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine;
using BrinoLin.Components.DeviceApplicationServer.ModuleInformation; 
using BrinoLin.Components.DeviceApplicationServer.ApplicationServer;
using BrinoLin.Components.DeviceApplicationServer.ComponentGlue;
using BrinoLin.Components.DeviceApplicationServer.ModuleGroupManagement;
using BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient.DAMStatemachine;

using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.ModuleInitializationService;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ModuleInitializationClientData;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.DataPersistencyClientData;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ServiceProviderClientData;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using IDirtyNotification = BrinoLin.Components.DeviceApplicationServer.ModuleInformation.IDirtyNotification;

namespace BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient
{
	/// <summary>
	/// Serves as the notifier and failure client for the module's callbacks. It owns the reference
	/// to the module's lifetime server, the state machine mirroring that module, and the per-port
	/// service container for the module named in Initialize.
	/// </summary>
	public class CModuleLifetimeClient : IModuleLifetimeClientNotifier, ISystemFailureClient, IAbstractClient, IDisposable
	{
		/// <summary>
		/// Holds service objects per port, keyed by PortId. GetServiceRequest adds both the
		/// requester's client and the returned server under one PortId, and ClosePortRequest asks
		/// the container to dispose the services under that PortId once the port is closed.
		/// </summary>
		private readonly ServiceContainer _serviceContainer = new ServiceContainer();

		private ISystemFailureClient _systemFailureClient = null;
		/// <summary>
		/// Local mirror of the module's lifetime state. Most transition steps fire an event on it
		/// right after sending their request, and the IsInState queries and every EnsureState
		/// dispatcher read CurrentStateID from it to choose the next step.
		/// </summary>
		private readonly CAppModuleStatemachine _damStatemachine;

		/// <summary>
		/// The loaded module, already wrapped onto its message call queue by ModuleFactory. Null
		/// means not constructed: ConstructModule asserts it is null, IsConstructed tests it, and
		/// EnsureStateReleased sets it back to null after the release step has disposed it.
		/// </summary>
		private IModuleLifetimeServer _moduleLifetimeServer = null;
		private CModuleInformation _moduleInformation = null;
		/// <summary>
		/// Registered on the server-side queue in PreInitSetRequiredParts and handed to the module
		/// inside InitializeModuleRequest.
		/// </summary>
		private BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer _applicationServer = null;
		/// <summary>
		/// Target of DirtyNotification. It is assigned only by PreInitSetRequiredParts, so that
		/// call has to precede any notification coming back from the module.
		/// </summary>
		private IDirtyNotification _ModuleGroupNotifier = null;

		private string _moduleName = null;
		private string _applicationId;
		private string _applicationInstanceId;
		/// <summary>
		/// Set only after a successful InitializeModuleResponse in the Created-to-Connected step.
		/// Until then GetApplicationClient fails its assertion.
		/// </summary>
		private IApplicationClient _applicationClient = null;
		
		/// <summary>
		/// Callback object handed to the module with InitializeModuleRequest; its response methods
		/// resume suspended sequences. It is created in PreInitSetRequiredParts and released by
		/// Dispose.
		/// </summary>
		private IModuleLifetimeClient _moduleLifetimeClientProxy = null;
		/// <summary>
		/// Channel URL that ModuleFactory passes to RemoteObjectActivator when it creates the
		/// module builder.
		/// </summary>
		private string _remotingChannelUrl = null;

		/// <summary>
		/// Invoker forwarded to the module builder's SetAssembly in ModuleFactory.
		/// </summary>
		private ISynchronizeInvoke _codiaInvoke;



		/// <summary>
		/// Only creates the state machine. The machine gets its module name in Initialize, and the
		/// collaborators arrive in PreInitSetRequiredParts, so neither call may be skipped.
		/// </summary>
		public CModuleLifetimeClient()
		{
			_damStatemachine = new CAppModuleStatemachine();

		}


		/// <summary>
		/// Forwards only while a module is constructed. Before ConstructModule, and after
		/// EnsureStateReleased has cleared the reference, it does nothing.
		/// </summary>
		public void AbortWorkerThreads()
		{
			if( _moduleLifetimeServer != null )
				_moduleLifetimeServer.AbortWorkerThreads();
		}

		/// <summary>
		/// Must run before Initialize, which requires _moduleInformation and _applicationServer. It
		/// routes both the callback proxy and the application server through one server-side queue,
		/// registered under ApplicationInstanceId plus "_DeviceApplicationServer"; for example,
		/// instance "app1" gives "app1_DeviceApplicationServer".
		/// </summary>
		internal void PreInitSetRequiredParts(CModuleInformation ModuleInformation,
												string ApplicationInstanceId,
												CApplicationServer ApplicationServer,
												IDirtyNotification ModuleGroupNotifier,
												ISystemFailureClient SystemFailureClient,
												ISynchronizeInvoke CoDIAInvoke)
		{
			_applicationInstanceId = ApplicationInstanceId;
			_systemFailureClient = SystemFailureClient;
			_moduleInformation = ModuleInformation;
			_ModuleGroupNotifier = ModuleGroupNotifier;
			_codiaInvoke = CoDIAInvoke;

			// The queue is fetched from _moduleInformation, so that field has to be assigned on
			// the line above before this call.
			IMethodCallQueueInput messageCallQueue = _moduleInformation.GetDASQueue(_systemFailureClient);
			
			// The proxy receives this object as both notifier and failure client. Callbacks from
			// the module therefore land in DirtyNotification and FatalErrorNotification of this
			// class.
			_moduleLifetimeClientProxy = new CModuleLifetimeClient.CModuleLifetimeClientProxy(this, this);
			ProxyFactory.SetServiceQueue(_moduleLifetimeClientProxy, messageCallQueue, _applicationInstanceId + "_DeviceApplicationServer");

			_applicationServer = ApplicationServer;
			ProxyFactory.SetServiceQueue(_applicationServer, messageCallQueue, _applicationInstanceId + "_DeviceApplicationServer");
		}
		
		/// <summary>
		/// Stores the identifiers and initializes the state machine with the module name. The only
		/// check is the DbC precondition that PreInitSetRequiredParts ran first.
		/// </summary>
		public CoDIAException Initialize(string ModuleId, string ApplicationId, string remotingChannelUrl)
		{
			DbC.Require(this, _moduleInformation != null && _applicationServer != null, "collaborators not set");
			
			// Nothing below changes result, so this method returns Success whenever the
			// precondition holds.
			CoDIAException result = CoDIAException.Success;
			
			_moduleName = ModuleId;
			_remotingChannelUrl = remotingChannelUrl;
			_applicationId = ApplicationId;

			//Create the module objects
			_damStatemachine.Initialize(_moduleName);

			return result;
		}
		
		public IApplicationClient GetApplicationClient()
		{
			// Valid only after the Created-to-Connected step has received a successful
			// InitializeModuleResponse.
			DbC.Assert(this, _applicationClient != null, "Application Client is not initialized");
			return _applicationClient;
		}
		/// <summary>
		/// True from construction, either by ConstructModule or lazily inside EnsureStateAvailable,
		/// until EnsureStateReleased clears the reference.
		/// </summary>
		public bool IsConstructed()
		{
			return _moduleLifetimeServer != null;
		}
		/// <summary>
		/// These queries only read the local state machine; they do not ask the module.
		/// </summary>
		public bool IsInStateRunning()
		{
			return _damStatemachine.IsInState(CAbstractAppModuleStatemachine.StateId.Running);
		}
		public bool IsInStateInactive()
		{
			return _damStatemachine.IsInState(CAbstractAppModuleStatemachine.StateId.Inactive);
		}
		public bool IsInStateUnavailable()
		{
			return _damStatemachine.IsInState(CAbstractAppModuleStatemachine.StateId.Unavailable);
		}
		public bool IsInStateReleased()
		{
			return _damStatemachine.IsInState(CAbstractAppModuleStatemachine.StateId.Released);
		}

		/// <summary>
		/// Loads the module named by ModuleId into _moduleLifetimeServer. It asserts that no module
		/// is constructed yet and looks up the instantiation data. It builds through ModuleFactory
		/// only when that data names an assembly; a null name leaves the field null and trips the
		/// closing DbC.Ensure.
		/// </summary>
		public void ConstructModule(string ModuleId)
		{
			DbC.Assert(this, _moduleLifetimeServer == null, new LazyString("Module already constructed: ", ModuleId));

			ModuleInformation.ReadConfigs.ModuleDefImplementedIn ModuleInstantiationInfo = _moduleInformation.GetModuleInstantiationInfo(ModuleId);

			// Only managed assemblies are handled: a null Item.Name is asserted against and then
			// skipped by the if below.
			DbC.Assert(this, ModuleInstantiationInfo.Item.Name != null, "only .net Assemblies supported currently");
			if (ModuleInstantiationInfo.Item.Name != null)
			{
				string assemblyName = ModuleInstantiationInfo.Item.Name;
				// ModuleFactory assigns the field through its out parameter and sets it to null if
				// loading throws.
				ModuleFactory(assemblyName, ModuleId, out _moduleLifetimeServer, _remotingChannelUrl);
				Log.Info(this, "Create Module: " + ModuleId);
			}

			DbC.Ensure(this, _moduleLifetimeServer != null, "Module not constructed");
		}

		/// <summary>
		/// Entry for the Created-to-Connected step. A null context starts a fresh one, and a
		/// disposed context is refused with ObjectDisposedException. Every other Sequence_ entry
		/// method below repeats this prologue.
		/// </summary>
		void Sequence_StateCreatedToConnected(SequenceContext context)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			// CoRoutine calls the proxy rather than the Impl, both on the first run and on each
			// resume.
			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StateCreatedToConnected_Proxy_80F20534);

			// An empty parameter array, because this step takes nothing beyond the context.
			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Resumable body of the Created-to-Connected step. ExecutionPosition 0 is a fresh run, and
		/// 1 is the resume after the module answers InitializeModuleRequest. A fresh run gathers
		/// the module's effective attributes and a resource manager, sends the request and fires
		/// InitializeModule. The resume reads the typed response and, on success, keeps the
		/// application client.
		/// </summary>
		private void Sequence_StateCreatedToConnected_Impl_80F20534(SequenceContext context)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			// Marked Running on every entry, fresh or resumed; only the path that reaches the end
			// marks it Finished.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			IDictionary ModuleInfoDict = null;
			IResourceManager rm = null;
			// All locals are declared before the switch so that case 1 can overwrite them with the
			// values saved at the yield.
			InitializeModuleResponse result_initModule = default(InitializeModuleResponse);
			IMethodCallQueueInput messageCallQueue = default(IMethodCallQueueInput);

			// Dispatches on the resume position; negative positions were already rejected above.
			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				// Pops run in reverse of the PushObject calls at the _1 label: ModuleInfoDict, rm,
				// result, queue are pushed, so queue comes back first. A new local must be added
				// to both lists in mirrored order.
				case 1:
					messageCallQueue = (IMethodCallQueueInput)context.PopObject();
					result_initModule = (InitializeModuleResponse)context.PopObject();
					rm = (IResourceManager)context.PopObject();
					ModuleInfoDict = (IDictionary)context.PopObject();
					break;
				default:
					// A position above the last yield point means this sequence already completed,
					// so it throws ExecutionFinishedException.
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				// These preconditions are checked only on a fresh run. ConstructModule (or
				// EnsureStateAvailable) and Initialize must already have run.
				DbC.Require(this, _moduleLifetimeServer != null, "_moduleLifetimeServer not set");
				DbC.Require(this, !string.IsNullOrEmpty(_moduleName), "_moduleName not set");

				ModuleInfoDict = _moduleInformation.GetEffectiveAttributesForModule(_moduleName);
				rm = CodiaResourceManager.GetResourceManager(_applicationId, _applicationInstanceId);

				// The request carries context.RequestIdentifier. The module answers through
				// _moduleLifetimeClientProxy.InitializeModuleResponse with the same id, and
				// HandleResponseCall passes it to CoRoutine.ContinueSequence, which resumes this
				// method at position 1.
				_moduleLifetimeServer.InitializeModuleRequest(context.RequestIdentifier, 
															_moduleLifetimeClientProxy,
															_applicationServer,
															_moduleName,
															_applicationId,
															_applicationInstanceId,
															ModuleInfoDict,
															rm);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.InitializeModule);
				context.Yield(); 
				// The argument is the position the resumed call will see. When WaitForResponse
				// returns true the method leaves through _1, saving its locals for the resumed
				// call. When it returns false, BreakAfterYield is set and execution continues in
				// this same call to the result handling below.
				if( context.WaitForResponse(1) ) 
					goto _1;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			// ExecutionResult holds the response object delivered on resume; FromResult turns it
			// into the typed InitializeModuleResponse.
			result_initModule = InitializeModuleResponse.FromResult(context.ExecutionResult); 
 
			// On success, the application client returned by the module is wrapped onto the
			// module's own message queue, named ApplicationInstanceId_ModuleName (for example
			// "app1_modA"). From then on GetApplicationClient passes its assertion.
			if( result_initModule.IsSuccessful() )
			{
				messageCallQueue = _moduleInformation.GetMessageCallQueue(_moduleName);
				_applicationClient = ProxyFactory.AssignQueue(result_initModule.ApplicationServiceClient, messageCallQueue, _applicationInstanceId + "_" + _moduleName, _systemFailureClient);
			}
			else
			{
				// FatalError is fired on the state machine before the DbC failure is reported, so
				// the mirror records the failure in either case.
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.FatalError);
				DbC.Fail(this, "could not change state created-->connected for Module: " + _moduleName, result_initModule.ResponseCode);
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_1:

			// pack stack variables 
			context.PushObject(ModuleInfoDict);
			context.PushObject(rm);
			context.PushObject(result_initModule);
			context.PushObject(messageCallQueue);

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_StateCreatedToConnected_Proxy_80F20534(SequenceContext context)
		{
			Sequence_StateCreatedToConnected_Impl_80F20534(context);
		}



		/// <summary>
		/// Entry for the Connected-to-Configurable step. It has a single request with one resume
		/// point.
		/// </summary>
		void Sequence_StateConnectedToInitializingToConfigurable(SequenceContext context)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StateConnectedToInitializingToConfigurable_Proxy_51B8DAC9);

			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// A fresh run sends InitializeRequest and fires InitializeEnd. The resume at position 1
		/// fires ConfigureComplete on success, or FatalError followed by a DbC failure, so the
		/// state machine receives two events across this one request.
		/// </summary>
		private void Sequence_StateConnectedToInitializingToConfigurable_Impl_51B8DAC9(SequenceContext context)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			InitializeResponse result_Initialize = default(InitializeResponse);

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					result_Initialize = (InitializeResponse)context.PopObject();
					break;
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Require(this, _moduleLifetimeServer != null, "_moduleLifetimeServer not set");
				DbC.Require(this, !string.IsNullOrEmpty(_moduleName), "_moduleName not set");

				// Carries only the request id; the module answers through the proxy's
				// InitializeResponse.
				_moduleLifetimeServer.InitializeRequest(context.RequestIdentifier);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.InitializeEnd);
				context.Yield(); 
				// A true result exits through _1 to save result_Initialize; a false result reads
				// the answer in this same call.
				if( context.WaitForResponse(1) ) 
					goto _1;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			// The typed response is rebuilt from ExecutionResult on resume; only its success flag
			// and ResponseCode are used.
			result_Initialize = InitializeResponse.FromResult(context.ExecutionResult); 
 
			if( result_Initialize.IsSuccessful() )
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.ConfigureComplete); 
			else
			{
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.FatalError);
				DbC.Fail(this, "could not initialize module: " + _moduleName, result_Initialize.ResponseCode);
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_1:

			// pack stack variables 
			context.PushObject(result_Initialize);

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_StateConnectedToInitializingToConfigurable_Proxy_51B8DAC9(SequenceContext context)
		{
			Sequence_StateConnectedToInitializingToConfigurable_Impl_51B8DAC9(context);
		}



		void Sequence_StateConfigurableToInactive(SequenceContext context)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StateConfigurableToInactive_Proxy_BC8EE709);

			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Loads the module's data on the way from Configurable to Inactive, by one of two requests
		/// with separate resume points. Position 1 follows SetDefaultDataRequest, and position 2
		/// follows SetPersistentDataRequest. Stored persistence, when present, takes precedence
		/// over defaults. Unlike most steps, no event fires when a request is sent; PreInactiveEnd
		/// or GoneToInactive fires only after the answer.
		/// </summary>
		private void Sequence_StateConfigurableToInactive_Impl_BC8EE709(SequenceContext context)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			int ModuleDataEncodingVersion = 0;
			int ModuleDataEncodingFormat = 0;
			byte[] serializedObjectData = null;

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					// The three locals are pushed as version, format, data at _3, so they are
					// popped here as data, format, version.
					serializedObjectData = (byte[])context.PopObject();
					ModuleDataEncodingFormat = (int)context.PopObject();
					ModuleDataEncodingVersion = (int)context.PopObject();
					break;
				// Both resume points saved the same three locals, so position 2 reuses the pops of
				// case 1.
				case 2:
					// no variables to unpack 
					goto case 1; 
				default:
					if( context.ExecutionPosition > 2 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			// Position 2 skips the fresh-run block and jumps to the persistent-data result check
			// under _1. Position 1 falls past the fresh-run block into the default-data result
			// check.
			if( context.ExecutionPosition == 2 )
				goto _1;

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				// Returns the stored bytes, with their encoding version and format in the out
				// parameters, and clears them from the module information. Null means nothing was
				// stored, so defaults are requested instead.
				serializedObjectData = _moduleInformation.GetAndClearStoredPersistencyForModule(_moduleName, out ModuleDataEncodingVersion, out ModuleDataEncodingFormat);

				// With stored data present, the default-data request below is never sent.
				if( serializedObjectData != null )
					goto _2;

				_moduleLifetimeServer.SetDefaultDataRequest(context.RequestIdentifier);

				// Default-data path, which resumes at position 1.
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					goto _3;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			// For default data the answer is only asserted; PreInactiveEnd then fires, and the
			// jump to _4 skips the persistent-data handling.
			DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "Setting SetDefaultData returned bad response", context.ExecutionResult.ResponseCode);

			_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.PreInactiveEnd);

			goto _4;

			// Persistent-data path: the stored bytes go back to the module with the version and
			// format they were saved with. It resumes at position 2.
			_2:

			_moduleLifetimeServer.SetPersistentDataRequest(context.RequestIdentifier, serializedObjectData, ModuleDataEncodingVersion, ModuleDataEncodingFormat);

			context.Yield(); 
			if( context.WaitForResponse(2) ) 
				goto _3;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_1:

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();
 

			// A failed restore is reported to the system failure client under the module name and
			// then through DbC.Fail, before GoneToInactive is fired.
			if( !context.ExecutionResult.IsSuccessful() )
			{
				_systemFailureClient.FatalErrorNotification(_moduleName, new CoDIAException("Unable to load persistence.", context.ExecutionResult.ResponseCode));
				DbC.Fail(this, "Unable to load persistence", context.ExecutionResult.ResponseCode);
			}

			// GoneToInactive is reached only on the persistent-data path; the default path fired
			// PreInactiveEnd and jumped past this line.
			_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.GoneToInactive);

			_4:

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_3:

			// pack stack variables 
			context.PushObject(ModuleDataEncodingVersion);
			context.PushObject(ModuleDataEncodingFormat);
			context.PushObject(serializedObjectData);

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_StateConfigurableToInactive_Proxy_BC8EE709(SequenceContext context)
		{
			Sequence_StateConfigurableToInactive_Impl_BC8EE709(context);
		}



		void Sequence_StateInactiveToActive(SequenceContext context)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StateInactiveToActive_Proxy_5EE691F3);

			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Requires a constructed module in state Inactive. It sends ActivateRequest, fires
		/// Activate, and on resume only asserts that the answer succeeded. With no locals to keep,
		/// a true WaitForResponse simply returns without saving anything.
		/// </summary>
		private void Sequence_StateInactiveToActive_Impl_5EE691F3(SequenceContext context)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					// no variables to unpack 
					goto case 0; 
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Assert(this, _moduleLifetimeServer != null, "Module is not constructed");
				// The state name is inserted into the message on failure, for example "... wrong
				// state active expected: inactive".
				DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Inactive), "Module is in wrong state " + CAbstractAppModuleStatemachine.StateId.ToString(_damStatemachine.CurrentStateID) + " expected: inactive");

				_moduleLifetimeServer.ActivateRequest(context.RequestIdentifier);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.Activate);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					return; 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			// Any failure code from the module is passed to the assertion as its cause.
			DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "received bad answer for ActivateRequest", context.ExecutionResult.ResponseCode);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_StateInactiveToActive_Proxy_5EE691F3(SequenceContext context)
		{
			Sequence_StateInactiveToActive_Impl_5EE691F3(context);
		}



		void Sequence_StateActiveToInactive(SequenceContext context)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StateActiveToInactive_Proxy_608EFDA6);

			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Mirror of the activation step. It requires state Active, sends DeactivateRequest and
		/// fires Deactivate; after the resume it only asserts the answer.
		/// </summary>
		private void Sequence_StateActiveToInactive_Impl_608EFDA6(SequenceContext context)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					// no variables to unpack 
					goto case 0; 
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Assert(this, _moduleLifetimeServer != null, "Module is not constructed");
				// The module must be Active; EnsureStateInactive calls this step only from that
				// state.
				DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Active), "Module is in wrong state " + CAbstractAppModuleStatemachine.StateId.ToString(_damStatemachine.CurrentStateID) + " expected: active");

				_moduleLifetimeServer.DeactivateRequest(context.RequestIdentifier);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.Deactivate);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					return; 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "received bad answer for DeactivateRequest", context.ExecutionResult.ResponseCode);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_StateActiveToInactive_Proxy_608EFDA6(SequenceContext context)
		{
			Sequence_StateActiveToInactive_Impl_608EFDA6(context);
		}



		void Sequence_StateInactiveToUnavailable(SequenceContext context)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StateInactiveToUnavailable_Proxy_2CAAB833);

			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Sends ReleasePortsRequest and fires ReleasePorts. The current state is not asserted
		/// here, but the callers in this class reach it only from Inactive, either directly or
		/// after a child EnsureStateInactive.
		/// </summary>
		private void Sequence_StateInactiveToUnavailable_Impl_2CAAB833(SequenceContext context)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					// no variables to unpack 
					goto case 0; 
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Assert(this, _moduleLifetimeServer != null, "Module is not constructed");

				// Only construction is asserted before the request goes out.
				_moduleLifetimeServer.ReleasePortsRequest(context.RequestIdentifier);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.ReleasePorts);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					return; 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "received bad answer for ReleasePortsRequest", context.ExecutionResult.ResponseCode);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_StateInactiveToUnavailable_Proxy_2CAAB833(SequenceContext context)
		{
			Sequence_StateInactiveToUnavailable_Impl_2CAAB833(context);
		}



		void Sequence_StateToReleased(SequenceContext context)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StateToReleased_Proxy_F27339B0);

			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Sends ReleaseRequest, fires Release, and disposes the module server after the answer.
		/// The field keeps pointing at the disposed object until EnsureStateReleased sets it to
		/// null on resume.
		/// </summary>
		private void Sequence_StateToReleased_Impl_F27339B0(SequenceContext context)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					// no variables to unpack 
					goto case 0; 
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Assert(this, _moduleLifetimeServer != null, "Module is not constructed");

				// Calling sequences enter this step from Created, Unavailable or Postinactive, or
				// after releasing ports.
				_moduleLifetimeServer.ReleaseRequest(context.RequestIdentifier);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.Release);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					return; 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			// Disposal happens only on the resume path, after the answer has been asserted.
			DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "received bad answer for ReleaseRequest", context.ExecutionResult.ResponseCode);


			_moduleLifetimeServer.Dispose();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_StateToReleased_Proxy_F27339B0(SequenceContext context)
		{
			Sequence_StateToReleased_Impl_F27339B0(context);
		}



		/// <summary>
		/// Dispatcher taking a numeric target state. TargetState and SingleStep travel in
		/// SequenceParameters, so the proxy can hand them back on every resume.
		/// </summary>
		internal void Sequence_EnsureState(SequenceContext context, int TargetState, bool SingleStep)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_EnsureState_Proxy_4B675721);

			CoRoutine.ExecuteSequence(context, new object[] { TargetState, SingleStep });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Runs one child Ensure sequence chosen by TargetState, each with its own resume position
		/// from 1 to 6, and forwards the child's result as its own. For example, TargetState Active
		/// starts EnsureStateActive in a child context and waits at position 4. On resume, every
		/// position above 0 jumps to _1 and copies context.ExecutionResult.Result into the sequence
		/// result.
		/// </summary>
		private void Sequence_EnsureState_Impl_4B675721(SequenceContext context, int TargetState, bool SingleStep)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			int backupState = 0;

			// Only backupState is saved, and only case 1 pops it. Positions 2 to 6 chain down
			// through goto case into case 1, so all six resume points restore the same single
			// value.
			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					backupState = (int)context.PopObject();
					break;
				case 2:
					// no variables to unpack 
					goto case 1; 
				case 3:
					// no variables to unpack 
					goto case 2; 
				case 4:
					// no variables to unpack 
					goto case 3; 
				case 5:
					// no variables to unpack 
					goto case 4; 
				case 6:
					// no variables to unpack 
					goto case 5; 
				default:
					if( context.ExecutionPosition > 6 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition > 0 )
				goto _1;

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();
 

			// backupState is a copy of TargetState that is pushed across the yield.
			backupState = TargetState;

			switch( backupState )
			{
				case CAppModuleStatemachine.StateId.Available:
					// NewChild gives the child its own context. This parent yields and, on resume
					// at the matching position, reads the child's outcome from ExecutionResult.
					Sequence_EnsureStateAvailable(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(1) ) 
						goto _3;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Running:
					Sequence_EnsureStateRunning(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(2) ) 
						goto _3;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Inactive:
					Sequence_EnsureStateInactive(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(3) ) 
						goto _3;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Active:
					Sequence_EnsureStateActive(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(4) ) 
						goto _3;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Unavailable:
					Sequence_EnsureStateUnavailable(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(5) ) 
						goto _3;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Released:
					Sequence_EnsureStateReleased(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(6) ) 
						goto _3;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				// An unknown target is reported through DbC.Fail. It then jumps to _2, where the
				// result is set from context.ExecutionResult without any child having run.
				default:
					DbC.Fail(this, "unknown TargetState: " + CAbstractAppModuleStatemachine.StateId.ToString(TargetState));
					goto _2;
			}

			//Resume after yield 
			_1:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			_2:
			context.SetSequenceResult(context.ExecutionResult.Result);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_3:

			// pack stack variables 
			context.PushObject(backupState);

			// Parameters are written back on every suspend; the proxy reads them from
			// SequenceParameters on resume.
			context.SequenceParameters[0] = TargetState;
			context.SequenceParameters[1] = SingleStep;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_EnsureState_Proxy_4B675721(SequenceContext context)
		{
			// Unpacks in the order the entry method packed them: index 0 is TargetState and index
			// 1 is SingleStep.
			object[] parameters = context.SequenceParameters;
			Sequence_EnsureState_Impl_4B675721(context, (int)parameters[0], (bool)parameters[1]);
		}



		internal void Sequence_EnsureStateAvailableOrUnavailable(SequenceContext context, bool SingleStep)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_EnsureStateAvailableOrUnavailable_Proxy_E0E7285D);

			CoRoutine.ExecuteSequence(context, new object[] { SingleStep });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// A module already Unavailable finishes at once, without a yield, with Success and the
		/// single parameter true. Any other state runs EnsureStateAvailable as a child and returns
		/// that child's result unchanged.
		/// </summary>
		private void Sequence_EnsureStateAvailableOrUnavailable_Impl_E0E7285D(SequenceContext context, bool SingleStep)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			object[] parameters = null;

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					parameters = (object[])context.PopObject();
					break;
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				// This check runs only on a fresh run; the resume at position 1 goes straight to
				// copying the child's result.
				if( _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Unavailable) )
				{
					parameters = new object[] { true };
					context.SetSequenceResult(CoDIAException.Success, parameters);
					goto _1;
				}

				Sequence_EnsureStateAvailable(context.NewChild(), SingleStep);

				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					goto _2;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			// Forwards the child's result, including its boolean parameter.
			context.SetSequenceResult(context.ExecutionResult.Result);

			_1:

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_2:

			// pack stack variables 
			context.PushObject(parameters);

			context.SequenceParameters[0] = SingleStep;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_EnsureStateAvailableOrUnavailable_Proxy_E0E7285D(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateAvailableOrUnavailable_Impl_E0E7285D(context, (bool)parameters[0]);
		}



		internal void Sequence_EnsureStateAvailable(SequenceContext context, bool SingleStep)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_EnsureStateAvailable_Proxy_FCD3318B);

			CoRoutine.ExecuteSequence(context, new object[] { SingleStep });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Brings the module up to the configurable stage. From Created it constructs the module if
		/// needed, runs Created-to-Connected (position 1) and then, unless SingleStep,
		/// Connected-to-Configurable (position 2). From Connected it runs only the second step. Any
		/// other state must already be Available. The result is Success with one boolean: true when
		/// the target was reached or already held, false when SingleStep stopped after the first
		/// step.
		/// </summary>
		private void Sequence_EnsureStateAvailable_Impl_FCD3318B(SequenceContext context, bool SingleStep)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			int oldState = 0;
			bool success = false;
			int ModInfo_1_Value = 0;
			object[] parameters = null;
			object[] parameters2 = null;

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					parameters2 = (object[])context.PopObject();
					parameters = (object[])context.PopObject();
					ModInfo_1_Value = (int)context.PopObject();
					success = (bool)context.PopObject();
					oldState = (int)context.PopObject();
					break;
				case 2:
					// no variables to unpack 
					goto case 1; 
				default:
					if( context.ExecutionPosition > 2 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			// Position 1 resumes after Created-to-Connected and position 2 after
			// Connected-to-Configurable. Both restore the same five locals through case 1.
			if( context.ExecutionPosition == 1 )
				goto _1;
			if( context.ExecutionPosition == 2 )
				goto _2;

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();
 

			// oldState is captured before any step, so the fallback message names the state the
			// call started from.
			oldState = _damStatemachine.CurrentStateID;
			success = false;

			ModInfo_1_Value = oldState;

			switch( ModInfo_1_Value )
			{
				case CAppModuleStatemachine.StateId.Created:
					// Construction is lazy here, so a caller may skip ConstructModule; the module
					// is loaded before the first request is sent.
					if( _moduleLifetimeServer == null)
						ConstructModule(_moduleName);

					// The child step's state-machine events move the mirror from Created toward
					// Connected.
					Sequence_StateCreatedToConnected(context.NewChild());

					context.Yield(); 
					if( context.WaitForResponse(1) ) 
						goto _6;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Connected:
					goto _3;
				default:
					goto _4;
			}

			//Resume after yield 
			_1:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			// Rethrows any exception the child left unhandled, so a failed child stops this parent
			// before the next step.
			context.ExecutionResult.UnhandledExceptions.Rethrow();


			// With SingleStep the module stays Connected, and success keeps its initial false.
			if(SingleStep == true)
				goto _5;

			_3:
			Sequence_StateConnectedToInitializingToConfigurable(context.NewChild());

			context.Yield(); 
			if( context.WaitForResponse(2) ) 
				goto _6;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_2:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			// Same propagation for the second child; reaching the next line means both steps ran.
			context.ExecutionResult.UnhandledExceptions.Rethrow();

			success = true;

			goto _5;

			// Fallback for every state other than Created and Connected: nothing is sent, the
			// state machine must already be Available, and the result is true.
			_4:
			parameters = new object[] { "Module ", _moduleName, ": dont know how to change state ", CAbstractAppModuleStatemachine.StateId.ToString(oldState), "--> available" };
			DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Available), new LazyString(parameters));
			success = true;

			_5:
			parameters2 = new object[] { success };
			context.SetSequenceResult(CoDIAException.Success, parameters2);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_6:

			// pack stack variables 
			context.PushObject(oldState);
			context.PushObject(success);
			context.PushObject(ModInfo_1_Value);
			context.PushObject(parameters);
			context.PushObject(parameters2);

			context.SequenceParameters[0] = SingleStep;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_EnsureStateAvailable_Proxy_FCD3318B(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateAvailable_Impl_FCD3318B(context, (bool)parameters[0]);
		}




		internal void Sequence_EnsureStateRunning(SequenceContext context, bool SingleStep)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_EnsureStateRunning_Proxy_5B5BAC06);

			CoRoutine.ExecuteSequence(context, new object[] { SingleStep });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Runs Configurable-to-Inactive to load the module's data. Created and Connected first run
		/// EnsureStateAvailable as a child with the same SingleStep, then, unless SingleStep, the
		/// data step. Configurable runs the data step directly. Any other state must already be
		/// Running. Example: Connected with SingleStep false reaches Configurable in the child,
		/// then loads defaults or stored data, and reports true.
		/// </summary>
		private void Sequence_EnsureStateRunning_Impl_5B5BAC06(SequenceContext context, bool SingleStep)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			int oldState = 0;
			bool success = false;
			int ModInfo_1_Value = 0;
			object[] parameters = null;
			object[] parameters2 = null;

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					parameters2 = (object[])context.PopObject();
					parameters = (object[])context.PopObject();
					ModInfo_1_Value = (int)context.PopObject();
					success = (bool)context.PopObject();
					oldState = (int)context.PopObject();
					break;
				case 2:
					// no variables to unpack 
					goto case 1; 
				default:
					if( context.ExecutionPosition > 2 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 1 )
				goto _1;
			if( context.ExecutionPosition == 2 )
				goto _2;

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();
 

			oldState = _damStatemachine.CurrentStateID;

			ModInfo_1_Value = oldState;

			switch( ModInfo_1_Value )
			{
				case CAppModuleStatemachine.StateId.Created:
				case CAppModuleStatemachine.StateId.Connected:
					// The child gets the same SingleStep, so from Created with SingleStep true it
					// stops at Connected.
					Sequence_EnsureStateAvailable(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(1) ) 
						goto _6;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Configurable:
					goto _3;
				default:
					goto _4;
			}

			//Resume after yield 
			_1:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();

			// The child's own boolean is ignored. After a child run this level reports false
			// unless it goes on to complete the data step.
			success = false;


			if(SingleStep == true)
				goto _5;

			_3:
			Sequence_StateConfigurableToInactive(context.NewChild());

			context.Yield(); 
			if( context.WaitForResponse(2) ) 
				goto _6;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_2:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			// Reaching the next line means the data step finished without an unhandled exception,
			// so success becomes true.
			context.ExecutionResult.UnhandledExceptions.Rethrow();

			success = true;

			goto _5;

			// States past Configurable are not stepped backwards: they must already be Running, or
			// the assertion reports the transition it cannot make.
			_4:
			parameters = new object[] { "dont know how to change state ", CAbstractAppModuleStatemachine.StateId.ToString(oldState), "--> running" };
			DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Running), new LazyString(parameters));
			success = true;

			_5:
			parameters2 = new object[] { success };
			context.SetSequenceResult(CoDIAException.Success, parameters2);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_6:

			// pack stack variables 
			context.PushObject(oldState);
			context.PushObject(success);
			context.PushObject(ModInfo_1_Value);
			context.PushObject(parameters);
			context.PushObject(parameters2);

			context.SequenceParameters[0] = SingleStep;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_EnsureStateRunning_Proxy_5B5BAC06(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateRunning_Impl_5B5BAC06(context, (bool)parameters[0]);
		}



		internal void Sequence_EnsureStateActive(SequenceContext context, bool SingleStep)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_EnsureStateActive_Proxy_73A108BB);

			CoRoutine.ExecuteSequence(context, new object[] { SingleStep });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Same pattern one level up. Created, Connected and Configurable first reach Running
		/// through a child EnsureStateRunning, then, unless SingleStep, run Inactive-to-Active.
		/// Inactive activates directly. Any other state must already be Active.
		/// </summary>
		private void Sequence_EnsureStateActive_Impl_73A108BB(SequenceContext context, bool SingleStep)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			int oldState = 0;
			bool success = false;
			int ModInfo_1_Value = 0;
			object[] parameters = null;
			object[] parameters2 = null;

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					parameters2 = (object[])context.PopObject();
					parameters = (object[])context.PopObject();
					ModInfo_1_Value = (int)context.PopObject();
					success = (bool)context.PopObject();
					oldState = (int)context.PopObject();
					break;
				case 2:
					// no variables to unpack 
					goto case 1; 
				default:
					if( context.ExecutionPosition > 2 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 1 )
				goto _1;
			if( context.ExecutionPosition == 2 )
				goto _2;

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();
 

			oldState = _damStatemachine.CurrentStateID;

			ModInfo_1_Value = oldState;

			switch( ModInfo_1_Value )
			{
				case CAppModuleStatemachine.StateId.Created:
				case CAppModuleStatemachine.StateId.Connected:
				case CAppModuleStatemachine.StateId.Configurable:
					// Whatever the child reports, this level then continues to activation unless
					// SingleStep is set.
					Sequence_EnsureStateRunning(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(1) ) 
						goto _6;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Inactive:
					goto _3;
				default:
					goto _4;
			}

			//Resume after yield 
			_1:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			// An exception from the child stops this sequence before activation is attempted.
			context.ExecutionResult.UnhandledExceptions.Rethrow();

			success = false;


			// With SingleStep true the module is left where the child stopped, and the result is
			// false.
			if(SingleStep == true)
				goto _5;

			_3:
			Sequence_StateInactiveToActive(context.NewChild());

			context.Yield(); 
			if( context.WaitForResponse(2) ) 
				goto _6;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_2:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();

			success = true;

			goto _5;

			// Fallback: no request is sent, the module must already be Active, and the result is
			// true.
			_4:
			parameters = new object[] { "dont know how to change state ", CAbstractAppModuleStatemachine.StateId.ToString(oldState), "--> active" };
			DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Active), new LazyString(parameters));
			success = true;

			_5:
			parameters2 = new object[] { success };
			context.SetSequenceResult(CoDIAException.Success, parameters2);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_6:

			// pack stack variables 
			context.PushObject(oldState);
			context.PushObject(success);
			context.PushObject(ModInfo_1_Value);
			context.PushObject(parameters);
			context.PushObject(parameters2);

			context.SequenceParameters[0] = SingleStep;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_EnsureStateActive_Proxy_73A108BB(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateActive_Impl_73A108BB(context, (bool)parameters[0]);
		}



		internal void Sequence_EnsureStateInactive(SequenceContext context, bool SingleStep)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_EnsureStateInactive_Proxy_D55B5DAC);

			CoRoutine.ExecuteSequence(context, new object[] { SingleStep });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Reaches Inactive from either side. Created, Connected and Configurable run
		/// EnsureStateRunning as a child and adopt the child's boolean as their own result. Active
		/// runs Active-to-Inactive and reports true. Any other state must already be Inactive.
		/// Nothing follows the child, so SingleStep only changes what the child does.
		/// </summary>
		private void Sequence_EnsureStateInactive_Impl_D55B5DAC(SequenceContext context, bool SingleStep)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			int oldState = 0;
			bool success = false;
			int ModInfo_1_Value = 0;
			object[] parameters = null;
			object[] parameters2 = null;

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					parameters2 = (object[])context.PopObject();
					parameters = (object[])context.PopObject();
					ModInfo_1_Value = (int)context.PopObject();
					success = (bool)context.PopObject();
					oldState = (int)context.PopObject();
					break;
				case 2:
					// no variables to unpack 
					goto case 1; 
				default:
					if( context.ExecutionPosition > 2 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 1 )
				goto _1;
			if( context.ExecutionPosition == 2 )
				goto _2;

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();
 

			oldState = _damStatemachine.CurrentStateID;

			ModInfo_1_Value = oldState;

			switch( ModInfo_1_Value )
			{
				case CAppModuleStatemachine.StateId.Created:
				case CAppModuleStatemachine.StateId.Connected:
				case CAppModuleStatemachine.StateId.Configurable:
					// The child receives SingleStep unchanged; its reported success becomes this
					// sequence's result.
					Sequence_EnsureStateRunning(context.NewChild(), SingleStep);

					context.Yield(); 
					if( context.WaitForResponse(1) ) 
						goto _6;  //exit method after stack restore 

					context.BreakAfterYield = true; 
					break;
				case CAppModuleStatemachine.StateId.Active:
					goto _3;
				default:
					goto _4;
			}

			//Resume after yield 
			_1:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();


			// The child result is checked to carry one response parameter, the boolean that the
			// child set with SetSequenceResult.
			context.ExecutionResult.Result.AssertResponseParameters(1);
			success = context.ExecutionResult.ToBoolean();

			goto _5;

			_3:
			Sequence_StateActiveToInactive(context.NewChild());

			context.Yield(); 
			if( context.WaitForResponse(2) ) 
				goto _6;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_2:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();

			// Deactivation completed without an unhandled exception, so the result is true.
			success = true;

			goto _5;

			// Fallback: no request is sent, the state machine must already be Inactive, and the
			// result is true.
			_4:
			parameters = new object[] { "dont know how to change state ", CAbstractAppModuleStatemachine.StateId.ToString(oldState), "--> inactive" };
			DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Inactive), new LazyString(parameters));
			success = true;

			_5:
			parameters2 = new object[] { success };
			context.SetSequenceResult(CoDIAException.Success, parameters2);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_6:

			// pack stack variables 
			context.PushObject(oldState);
			context.PushObject(success);
			context.PushObject(ModInfo_1_Value);
			context.PushObject(parameters);
			context.PushObject(parameters2);

			context.SequenceParameters[0] = SingleStep;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_EnsureStateInactive_Proxy_D55B5DAC(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateInactive_Impl_D55B5DAC(context, (bool)parameters[0]);
		}



		internal void Sequence_EnsureStateUnavailable(SequenceContext context, bool SingleStep)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_EnsureStateUnavailable_Proxy_2FEB9A93);

			CoRoutine.ExecuteSequence(context, new object[] { SingleStep });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Unavailable is reached only through Inactive. Already Unavailable reports true without a
		/// request. Inactive runs Inactive-to-Unavailable (position 1) and reports true. Any other
		/// state first runs EnsureStateInactive as a child (position 2); it then reports false
		/// under SingleStep, or otherwise continues at _5 to release the ports. Example: Active
		/// with SingleStep false goes to Inactive in the child, then to Unavailable, and reports
		/// true.
		/// </summary>
		private void Sequence_EnsureStateUnavailable_Impl_2FEB9A93(SequenceContext context, bool SingleStep)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			int oldState = 0;
			bool success = false;
			int ModInfo_1_Value = 0;
			object[] parameters = null;

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					parameters = (object[])context.PopObject();
					ModInfo_1_Value = (int)context.PopObject();
					success = (bool)context.PopObject();
					oldState = (int)context.PopObject();
					break;
				case 2:
					// no variables to unpack 
					goto case 1; 
				default:
					if( context.ExecutionPosition > 2 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 1 )
				goto _1;
			if( context.ExecutionPosition == 2 )
				goto _2;

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();
 

			oldState = _damStatemachine.CurrentStateID;
			success = false;

			ModInfo_1_Value = oldState;

			switch( ModInfo_1_Value )
			{
				// Already in the target state: no request is sent, and the jump to _4 reports
				// true.
				case CAppModuleStatemachine.StateId.Unavailable:
					success = true;
					goto _4;
				case CAppModuleStatemachine.StateId.Inactive:
					break;
				default:
					goto _3;
			}

			// _5 is reached both by falling through from the Inactive case and by jumping back
			// after the child at position 2.
			_5:
			Sequence_StateInactiveToUnavailable(context.NewChild());

			context.Yield(); 
			if( context.WaitForResponse(1) ) 
				goto _6;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_1:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();

			success = true;

			goto _4;

			// Every state except Unavailable and Inactive first has to reach Inactive through this
			// child.
			_3:
			Sequence_EnsureStateInactive(context.NewChild(), SingleStep);

			context.Yield(); 
			if( context.WaitForResponse(2) ) 
				goto _6;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_2:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();

			// Under SingleStep the sequence stops here and reports false, leaving the module
			// wherever the child left it.
			success = false;

			if(SingleStep == false)
				goto _5;

			_4:
			parameters = new object[] { success };
			context.SetSequenceResult(CoDIAException.Success, parameters);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_6:

			// pack stack variables 
			context.PushObject(oldState);
			context.PushObject(success);
			context.PushObject(ModInfo_1_Value);
			context.PushObject(parameters);

			context.SequenceParameters[0] = SingleStep;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_EnsureStateUnavailable_Proxy_2FEB9A93(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateUnavailable_Impl_2FEB9A93(context, (bool)parameters[0]);
		}



		internal void Sequence_EnsureStateReleased(SequenceContext context, bool SingleStep)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_EnsureStateReleased_Proxy_6B531051);

			CoRoutine.ExecuteSequence(context, new object[] { SingleStep });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Created, Unavailable and Postinactive go straight to the release step (position 1).
		/// Inactive first releases ports (position 2). Any other state first runs
		/// EnsureStateInactive as a child (position 3). SingleStep stops after the first step taken
		/// and reports false; otherwise each path continues down to release. Example: Active with
		/// SingleStep false runs the child to Inactive, then Inactive-to-Unavailable, then release,
		/// and reports true.
		/// </summary>
		private void Sequence_EnsureStateReleased_Impl_6B531051(SequenceContext context, bool SingleStep)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			int oldState = 0;
			bool success = false;
			int ModInfo_1_Value = 0;
			object[] parameters = null;

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					parameters = (object[])context.PopObject();
					ModInfo_1_Value = (int)context.PopObject();
					success = (bool)context.PopObject();
					oldState = (int)context.PopObject();
					break;
				case 2:
					// no variables to unpack 
					goto case 1; 
				case 3:
					// no variables to unpack 
					goto case 2; 
				default:
					if( context.ExecutionPosition > 3 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 1 )
				goto _1;
			if( context.ExecutionPosition == 2 )
				goto _2;
			if( context.ExecutionPosition == 3 )
				goto _3;

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();
 

			oldState = _damStatemachine.CurrentStateID;
			success = false;

			ModInfo_1_Value = oldState;

			switch( ModInfo_1_Value )
			{
				// From these three states no ports need releasing first, so control falls through
				// to _4.
				case CAppModuleStatemachine.StateId.Created:
				case CAppModuleStatemachine.StateId.Unavailable:
				case CAppModuleStatemachine.StateId.Postinactive:
					break;
				case CAppModuleStatemachine.StateId.Inactive:
					// Inactive first releases ports at _5 before the release step.
					goto _5;
				default:
					goto _6;
			}

			_4:
			Sequence_StateToReleased(context.NewChild());

			context.Yield(); 
			if( context.WaitForResponse(1) ) 
				goto _8;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_1:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();


			// The release step has already disposed the module. Clearing the reference returns
			// IsConstructed to false and lets a later ConstructModule pass its assertion.
			_moduleLifetimeServer = null;
			success = true;

			goto _7;

			_5:
			Sequence_StateInactiveToUnavailable(context.NewChild());

			context.Yield(); 
			if( context.WaitForResponse(2) ) 
				goto _8;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_2:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();


			// Ports are released; under SingleStep the sequence stops here with false, otherwise
			// it jumps back up to the release step at _4.
			success = false;

			if(SingleStep == true)
				goto _7;

			goto _4;

			_6:
			Sequence_EnsureStateInactive(context.NewChild(), SingleStep);

			context.Yield(); 
			if( context.WaitForResponse(3) ) 
				goto _8;  //exit method after stack restore 

			context.BreakAfterYield = true; 

			//Resume after yield 
			_3:
			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();


			context.ExecutionResult.UnhandledExceptions.Rethrow();


			// After reaching Inactive in the child, the chain continues to release ports unless
			// SingleStep is set.
			success = false;

			if(SingleStep == false)
				goto _5;

			_7:
			parameters = new object[] { success };
			context.SetSequenceResult(CoDIAException.Success, parameters);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_8:

			// pack stack variables 
			context.PushObject(oldState);
			context.PushObject(success);
			context.PushObject(ModInfo_1_Value);
			context.PushObject(parameters);

			context.SequenceParameters[0] = SingleStep;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_EnsureStateReleased_Proxy_6B531051(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_EnsureStateReleased_Impl_6B531051(context, (bool)parameters[0]);
		}





		/// <summary>
		/// Parameters are packed in the order the proxy casts them back: requester id, provider id,
		/// port data.
		/// </summary>
		internal void Sequence_OpenPortRequest(SequenceContext context, string RequesterModuleId, string ProvidersModuleId, PortInitializationData portInitData)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_OpenPortRequest_Proxy_27B3573B);

			CoRoutine.ExecuteSequence(context, new object[] { RequesterModuleId, ProvidersModuleId, portInitData });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Asks the module to open a port for the requester and provider; the module must be
		/// constructed and Available. It fires AssignPortAdded when sending, asserts the answer,
		/// and hands the OpenPortResponse, which carries the new PortId, to the caller as the
		/// sequence result.
		/// </summary>
		private void Sequence_OpenPortRequest_Impl_27B3573B(SequenceContext context, string RequesterModuleId, string ProvidersModuleId, PortInitializationData portInitData)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			OpenPortResponse result_OpenPort = default(OpenPortResponse);

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					result_OpenPort = (OpenPortResponse)context.PopObject();
					break;
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Assert(this, _moduleLifetimeServer != null, "Module is not constructed");
				// Ports are opened only in state Available; closing also accepts Unavailable.
				DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Available), "Module is in wrong state " + CAbstractAppModuleStatemachine.StateId.ToString(_damStatemachine.CurrentStateID) + " expected: available");

				_moduleLifetimeServer.OpenPortRequest(context.RequestIdentifier, RequesterModuleId, ProvidersModuleId, portInitData);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.AssignPortAdded);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					goto _2;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			result_OpenPort = OpenPortResponse.FromResult(context.ExecutionResult);

			// The response is asserted before being handed on, so a caller only sees it after the
			// success check.
			DbC.Assert(this, result_OpenPort.IsSuccessful(), "receieved error from OpenPortRequest", result_OpenPort.ResponseCode);

			context.SetSequenceResult(result_OpenPort);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_2:

			// pack stack variables 
			context.PushObject(result_OpenPort);

			// All three arguments are stored back so the proxy can pass them again on resume.
			context.SequenceParameters[0] = RequesterModuleId;
			context.SequenceParameters[1] = ProvidersModuleId;
			context.SequenceParameters[2] = portInitData;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_OpenPortRequest_Proxy_27B3573B(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_OpenPortRequest_Impl_27B3573B(context, (string)parameters[0], (string)parameters[1], (PortInitializationData)parameters[2]);
		}



		internal void Sequence_ClosePortRequest(SequenceContext context, int PortId)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_ClosePortRequest_Proxy_C8713515);

			CoRoutine.ExecuteSequence(context, new object[] { PortId });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Allowed in Available or Unavailable. It sends ClosePortRequest and fires
		/// ProvidingPortRemoved. After a successful answer, the services held under PortId in
		/// _serviceContainer are disposed, and the ClosePortResponse becomes the sequence result.
		/// </summary>
		private void Sequence_ClosePortRequest_Impl_C8713515(SequenceContext context, int PortId)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			ClosePortResponse result_ClosePort = default(ClosePortResponse);

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					result_ClosePort = (ClosePortResponse)context.PopObject();
					break;
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Assert(this, _moduleLifetimeServer != null, "Module is not constructed");
				// Unavailable is accepted here as well, so ports can still be closed after the
				// module has released its ports.
				DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Available) || _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Unavailable), "Module is in wrong state " + CAbstractAppModuleStatemachine.StateId.ToString(_damStatemachine.CurrentStateID) + " expected: available or unavailable");

				_moduleLifetimeServer.ClosePortRequest(context.RequestIdentifier, PortId);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.ProvidingPortRemoved);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					goto _2;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			result_ClosePort = ClosePortResponse.FromResult(context.ExecutionResult);

			// Disposal below happens only after this success check.
			DbC.Assert(this, result_ClosePort.IsSuccessful(), "received error from ClosePortRequest", result_ClosePort.ResponseCode);

			Log.Info(this, "Port closed: " + PortId);
			// Disposes what GetServiceRequest stored under the same PortId.
			_serviceContainer.DisposeServices(PortId);

			context.SetSequenceResult(result_ClosePort);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_2:

			// pack stack variables 
			context.PushObject(result_ClosePort);

			context.SequenceParameters[0] = PortId;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_ClosePortRequest_Proxy_C8713515(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ClosePortRequest_Impl_C8713515(context, (int)parameters[0]);
		}



		internal void Sequence_GetServiceRequest(SequenceContext context, int PortId, string RequesterModuleId, string PortName, string ProviderModuleId, Type ServiceName, IAbstractClient ServiceClient)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_GetServiceRequest_Proxy_5F1AC83C);

			// The parameter order here must match the casts in the proxy below.
			CoRoutine.ExecuteSequence(context, new object[] { PortId, RequesterModuleId, PortName, ProviderModuleId, ServiceName, ServiceClient });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// The requester's ServiceClient is stored under PortId before the request goes out. The
		/// provider's server is added under the same PortId once the answer succeeds. A failed
		/// answer must carry no server and a CannotAllocateServiceException as its code. The
		/// GetServiceResponse is returned as the sequence result either way.
		/// </summary>
		private void Sequence_GetServiceRequest_Impl_5F1AC83C(SequenceContext context, int PortId, string RequesterModuleId, string PortName, string ProviderModuleId, Type ServiceName, IAbstractClient ServiceClient)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			GetServiceResponse result_GetService = default(GetServiceResponse);

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					result_GetService = (GetServiceResponse)context.PopObject();
					break;
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Assert(this, _moduleLifetimeServer != null, "Module is not constructed");
				DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Available), "Module is in wrong state " + CAbstractAppModuleStatemachine.StateId.ToString(_damStatemachine.CurrentStateID) + " expected: available");
				// _serviceContainer only takes ServiceBase objects, hence this assertion and the
				// as casts.
				DbC.Assert(this, ServiceClient is ServiceBase, "ServiceClient must derive from ServiceBase");
				_serviceContainer.Add(PortId, ServiceClient as ServiceBase);

				// The client is already in the container when the request is sent, so a later
				// ClosePort disposes it even if the provider fails.
				_moduleLifetimeServer.GetServiceRequest(context.RequestIdentifier, PortId, RequesterModuleId, PortName, ServiceName, ServiceClient);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.RequiredPortAdded);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					goto _2;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			// The typed response supplies the server and the code used by both branches below.
			result_GetService = GetServiceResponse.FromResult(context.ExecutionResult);

			if(result_GetService.IsSuccessful()) 
			{
				DbC.Assert(this, result_GetService.ServiceServer != null, "got null as ServiceProvider");
				DbC.Assert(this, result_GetService.ServiceServer is ServiceBase, "Service must derive from ServiceBase");
				_serviceContainer.Add(PortId, result_GetService.ServiceServer as ServiceBase);
			}
			else 
				DbC.Assert(this, result_GetService.ServiceServer == null && result_GetService.ResponseCode is CannotAllocateServiceException, "got null from service provider");

			context.SetSequenceResult(result_GetService);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_2:

			// pack stack variables 
			context.PushObject(result_GetService);

			context.SequenceParameters[0] = PortId;
			context.SequenceParameters[1] = RequesterModuleId;
			context.SequenceParameters[2] = PortName;
			context.SequenceParameters[3] = ProviderModuleId;
			context.SequenceParameters[4] = ServiceName;
			context.SequenceParameters[5] = ServiceClient;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_GetServiceRequest_Proxy_5F1AC83C(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_GetServiceRequest_Impl_5F1AC83C(context, (int)parameters[0], (string)parameters[1], (string)parameters[2], (string)parameters[3], (Type)parameters[4], (IAbstractClient)parameters[5]);
		}



		internal void Sequence_ReleaseServiceRequest(SequenceContext context, int PortId, string RequesterModuleId, string PortName, string ProviderModuleId, Type ServiceName)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_ReleaseServiceRequest_Proxy_CAA29E58);

			CoRoutine.ExecuteSequence(context, new object[] { PortId, RequesterModuleId, PortName, ProviderModuleId, ServiceName });
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Allowed in Available or Unavailable. It sends ReleaseServiceRequest and fires
		/// RequiredPortRemoved. The resume reads nothing from the answer and sets no sequence
		/// result; with no locals to keep, suspending saves only the parameters.
		/// </summary>
		private void Sequence_ReleaseServiceRequest_Impl_CAA29E58(SequenceContext context, int PortId, string RequesterModuleId, string PortName, string ProviderModuleId, Type ServiceName)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					// no variables to unpack 
					goto case 0; 
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				DbC.Assert(this, _moduleLifetimeServer != null, "Module is not constructed");
				DbC.Assert(this, _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Available) || _damStatemachine.IsInState(CAppModuleStatemachine.StateId.Unavailable), "Module is in wrong state " + CAbstractAppModuleStatemachine.StateId.ToString(_damStatemachine.CurrentStateID) + " expected: available or unavailable");

				// The service objects stay in _serviceContainer here; they are disposed when the
				// port is closed.
				_moduleLifetimeServer.ReleaseServiceRequest(context.RequestIdentifier, PortId, RequesterModuleId, PortName, ServiceName);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.RequiredPortRemoved);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					goto _2;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_2:

			context.SequenceParameters[0] = PortId;
			context.SequenceParameters[1] = RequesterModuleId;
			context.SequenceParameters[2] = PortName;
			context.SequenceParameters[3] = ProviderModuleId;
			context.SequenceParameters[4] = ServiceName;

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_ReleaseServiceRequest_Proxy_CAA29E58(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ReleaseServiceRequest_Impl_CAA29E58(context, (int)parameters[0], (string)parameters[1], (string)parameters[2], (string)parameters[3], (Type)parameters[4]);
		}



		internal void Sequence_GetPersistentData(SequenceContext context)
		{
			if( context == null )
				context = new SequenceContext();

			if( context.IsDisposed() )
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_GetPersistentData_Proxy_CB2DE065);

			CoRoutine.ExecuteSequence(context, new object[0]);
		}

		
		#pragma warning disable 162 
		/// <summary>
		/// Asks the module for its data and fires GetPersistencyData. No state is asserted before
		/// sending. The GetPersistentDataResponse, carrying the bytes with their encoding version
		/// and format, becomes the sequence result.
		/// </summary>
		private void Sequence_GetPersistentData_Impl_CB2DE065(SequenceContext context)
		{
			#region Implementation

			// Enforce state deferring rules 
			if( context.ExecutionPosition < 0 ) 
				throw new ExecutionNotStartedException();
 
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running; 

			// Unpack stack variables 
			GetPersistentDataResponse result_GetPersistentData = default(GetPersistentDataResponse);

			switch( context.ExecutionPosition )
			{
				case 0:
					break;
				case 1:
					result_GetPersistentData = (GetPersistentDataResponse)context.PopObject();
					break;
				default:
					if( context.ExecutionPosition > 1 ) 
						throw new ExecutionFinishedException(); 

					goto case 0; 
			}

			if( context.ExecutionPosition == 0 ) 
			{  //Do this only if not resuming 

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
					Debugger.Break();
 

				// The module must be constructed, since the request goes straight to
				// _moduleLifetimeServer.
				_moduleLifetimeServer.GetPersistentDataRequest(context.RequestIdentifier);

				//Advance DAM statemachine, yield and enter transitory state 
				_damStatemachine.SendAndExecute(CAppModuleStatemachine.StatemachineMethods.GetPersistencyData);
				context.Yield(); 
				if( context.WaitForResponse(1) ) 
					goto _2;  //exit method after stack restore 

				context.BreakAfterYield = true; 
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) 
				Debugger.Break();

			// The assertion runs on the raw ExecutionResult before it is converted to the typed
			// response.
			DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "GetPersistentData returned bad response", context.ExecutionResult.ResponseCode);

			result_GetPersistentData = GetPersistentDataResponse.FromResult(context.ExecutionResult);

			context.SetSequenceResult(result_GetPersistentData);

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
			return; 
 
			//Exit after yield 
			_2:

			// pack stack variables 
			context.PushObject(result_GetPersistentData);

			#endregion Implementation
		}
		#pragma warning restore 162 

		[SequenceImplementationFound]
		private void Sequence_GetPersistentData_Proxy_CB2DE065(SequenceContext context)
		{
			Sequence_GetPersistentData_Impl_CB2DE065(context);
		}



		/// <summary>
		/// Builds the module from an assembly name. It loads the assembly and creates the module
		/// builder through RemoteObjectActivator at the given channel URL, with the failure client
		/// as the constructor argument. The builder receives the assembly, the module's init data
		/// and the invoker, and the module it returns is wrapped onto the module's message call
		/// queue. Any exception sets AppModule to null and is reported through DbC.Fail.
		/// </summary>
		private void ModuleFactory(string Assembly, string ModuleId, out IModuleLifetimeServer AppModule, string remotingChannelUrl)
		{
			Log.Debug(this, "loading .net Assembly: " + Assembly);

			try
			{
				System.Reflection.Assembly a;
				// An AssemblyResolver on the module information takes precedence; without one the
				// name goes to Assembly.Load.
				if(_moduleInformation.AssemblyResolver != null)
					a = _moduleInformation.AssemblyResolver.TryLoadAssembly(Assembly, false);
				else
					a = System.Reflection.Assembly.Load(Assembly);

				// The builder is activated through the remoting channel rather than constructed
				// directly.
				IFactory building_factory =
					(IFactory) RemoteObjectActivator.CreateInstance(
								remotingChannelUrl, typeof(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.DeviceApplicationModuleBuilder),
								new object[]{this._systemFailureClient}
					);

				object ImlementationData = _moduleInformation.ModuleInitData.GetModuleInitData(ModuleId);
				// SetAssembly has to come before GetModule: the module is taken from the builder
				// only after the assembly, init data and invoker are set.
				building_factory.SetAssembly(a, ImlementationData, _codiaInvoke);
				AppModule = building_factory.GetModule();

				IMethodCallQueueInput messageCallQueue = _moduleInformation.GetMessageCallQueue(ModuleId);
				// The raw module is replaced by what ProxyFactory.AssignQueue returns for the
				// queue named ApplicationInstanceId_ModuleId. Every later request goes through
				// that wrapper.
				AppModule = ProxyFactory.AssignQueue(AppModule, messageCallQueue, _applicationInstanceId + "_" + ModuleId, _systemFailureClient);
			}
			catch(Exception e)
			{
				// The out parameter is assigned on the failure path too, as C# requires before the
				// method returns.
				AppModule = null;
				DbC.Fail(this, "can not instantiate ApplicationModule: " + Assembly, e);
			}
		}


		#region IModuleLifetimeClientNotifier Members

		/// <summary>
		/// Reached from the proxy's DirtyNotification; relays to the module group notifier set in
		/// PreInitSetRequiredParts.
		/// </summary>
		public void DirtyNotification(string additionalInfo)
		{
			this._ModuleGroupNotifier.DirtyNotification(additionalInfo);
		}

		#endregion

		#region ISystemFailureClient Members

		/// <summary>
		/// Reached from the proxy, which received this object as its failure client; relays to the
		/// failure client set in PreInitSetRequiredParts.
		/// </summary>
		public void FatalErrorNotification(string ClientId, CoDIAException Reason)
		{
			this._systemFailureClient.FatalErrorNotification(ClientId, Reason);
		}

		#endregion



		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}


		/// <summary>
		/// Disposes only the callback proxy and drops the reference; the module server is disposed
		/// by the release step.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The is-check guards the cast; when it fails, the reference is still dropped
				// below.
				if (_moduleLifetimeClientProxy != null && _moduleLifetimeClientProxy is IDisposable)
					((IDisposable)_moduleLifetimeClientProxy).Dispose();
				
				_moduleLifetimeClientProxy = null;
			}
		}
		#endregion



		/// <summary>
		/// Callback object the module answers on, registered on the server queue. Each response
		/// method wraps its arguments in the matching response data object and resumes the sequence
		/// waiting on that RequestId. The two notification methods forward to the outer client.
		/// </summary>
		private class CModuleLifetimeClientProxy : ServiceBase, IModuleLifetimeClient
		{
			private IModuleLifetimeClientNotifier _notifier;
			private ISystemFailureClient _systemFailureClient;

			internal CModuleLifetimeClientProxy(IModuleLifetimeClientNotifier notifier, ISystemFailureClient systemFailureClient)
			{
				_notifier = notifier;
				_systemFailureClient = systemFailureClient;
			}
			/// <summary>
			/// Drops the references to the outer client before the ServiceBase disposal.
			/// </summary>
			protected override void Dispose(bool disposing) 
			{
				if (disposing)
				{
					_notifier = null;
					_systemFailureClient = null;
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// RequestId is the context.RequestIdentifier that a sequence sent with its request, so
			/// CoRoutine.ContinueSequence resumes that sequence with ResultObject as the result it
			/// reads next.
			/// </summary>
			private void HandleResponseCall(int RequestId, ServiceClientBaseData ResultObject)
			{
				// ResultObject is dereferenced for logging, so it must not be null; every caller
				// here passes a newly created object.
				Log.Debug(this, "DAS: HandleResponseCall(" + RequestId + ") " + ResultObject.GetType().Name + " - " + ResultObject.ResponseCode);
				CoRoutine.ContinueSequence(RequestId, ResultObject);
			}

			public void OpenPortResponse(int RequestId, CoDIAException Response, int PortId)
			{
				HandleResponseCall(RequestId, new OpenPortResponse(RequestId,Response,PortId));
			}

			public void GetServiceResponse(int RequestId, CoDIAException Result, IAbstractServer ServiceProvider)
			{
				HandleResponseCall(RequestId, new GetServiceResponse(RequestId,Result,ServiceProvider));
			}

			public void ReleaseServiceResponse(int RequestId, CoDIAException Response)
			{
				HandleResponseCall(RequestId, new ReleaseServiceResponse(RequestId,Response));
			}

			public void ClosePortResponse(int RequestId, CoDIAException Response)
			{
				HandleResponseCall(RequestId, new ClosePortResponse(RequestId,Response));
			}

			public void SetDefaultDataResponse(int RequestId, CoDIAException Result)
			{
				HandleResponseCall(RequestId, new SetDefaultDataResponse(RequestId,Result));
			}

			public void DirtyNotification(string additionalInfo)
			{
				_notifier.DirtyNotification(additionalInfo);
			}

			/// <summary>
			/// The data, version and format reach the caller of GetPersistentData through this
			/// response object.
			/// </summary>
			public void GetPersistentDataResponse(int RequestId, CoDIAException Result, byte[] Data, int DataEncodingVersion, int DataEncodingFormat)
			{
				HandleResponseCall(RequestId, new GetPersistentDataResponse(RequestId,Result,Data,DataEncodingVersion,DataEncodingFormat));
			}

			public void SetPersistentDataResponse(int RequestId, CoDIAException Result)
			{
				HandleResponseCall(RequestId, new SetPersistentDataResponse(RequestId,Result));
			}

			/// <summary>
			/// The ResponseService carried here is what the Created-to-Connected step wraps and
			/// stores in _applicationClient.
			/// </summary>
			public void InitializeModuleResponse(int RequestId, CoDIAException Result, IApplicationClient ResponseService)
			{
				HandleResponseCall(RequestId, new InitializeModuleResponse(RequestId,Result,ResponseService));
			}

			public void ReleasePortsResponse(int RequestId, CoDIAException Result)
			{
				HandleResponseCall(RequestId, new ReleasePortsResponse(RequestId,Result));
			}

			public void ReleaseResponse(int RequestId, CoDIAException Result)
			{
				HandleResponseCall(RequestId, new ReleaseResponse(RequestId,Result));
			}

			public void ActivateResponse(int RequestId, CoDIAException Result)
			{
				HandleResponseCall(RequestId, new ActivateResponse(RequestId,Result));
			}

			public void StopResponse(int RequestId, CoDIAException Result)
			{
				HandleResponseCall(RequestId, new StopResponse(RequestId,Result));
			}

			public void InitializeResponse(int RequestId, CoDIAException Result)
			{
				HandleResponseCall(RequestId, new InitializeResponse(RequestId,Result));
			}

			public void DeactivateResponse(int RequestId, CoDIAException Result)
			{
				HandleResponseCall(RequestId, new DeactivateResponse(RequestId,Result));
			}

			public void FatalErrorNotification(string ClientId, CoDIAException Cause)
			{
				_systemFailureClient.FatalErrorNotification(ClientId, Cause);
			}
		}


	}
}
