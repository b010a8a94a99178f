/*
 * Loads the application server config and the config of each known module when constructed, then
 * answers questions about them: module lists, the host module, port connections and effective
 * attributes. It also keeps a dictionary of module lifetime clients keyed by module id, with a
 * revision counter that goes up on each add or remove. The resumable persistency sequences use
 * that counter to restart their scan when the set of clients changes, and they write each module's
 * answer into a per-module persistency table that callers can read or read-and-clear. Method call
 * queues and worker threads are built either as one default queue per device type, optionally
 * shared across instances through static tables, or as a signaled queue set with one queue per
 * known module plus one for the server. The expected order is constructor, then
 * PreInitSetRequiredParts, then Initalize; Dispose shuts down the threads and releases the device
 * type's resources.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.DataPersistencyClientData;
using BrinoLin.Components.DeviceApplicationServer.ApplicationServer;
using BrinoLin.Components.DeviceApplicationServer.ComponentGlue;
using BrinoLin.Components.DeviceApplicationServer.ModuleGroupManagement;
using BrinoLin.Components.DeviceApplicationServer.ModuleInformation.ReadConfigs;
using BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AssemblyUtils;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Infrastructure.Threading;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ModuleInformationService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;

namespace BrinoLin.Components.DeviceApplicationServer.ModuleInformation
{

	/// <summary>
	/// contains global informations about all the Modules and their configs
	/// </summary>
	public class CModuleInformation :
		IDirtyNotification, IDisposable
	{
        /// <summary>
        /// ReadConfigs joins this file name to the config path handed to the constructor.
        /// </summary>
        internal const string _serverConfigFile = "ApplicationServerConf.xml";
		/// <summary>
		/// Each known module's config file name is its name plus this suffix, so module "M" is read
		/// from "M.ApplicationModuleConf.xml".
		/// </summary>
		private const string _moduleConfigName = ".ApplicationModuleConf.xml";

		private readonly string _deviceTypeId;
		private readonly string _instanceId;
		private CApplicationServer _applicationServer; 		//required collaborator
		private ISystemFailureClient _systemFailureClient; 	//required collaborator
		internal readonly AssemblyResolver AssemblyResolver;
		private readonly ReadConfigfile _readConfigfile;
		/// <summary>
		/// Target for forwarded dirty notifications, and also handed to every new lifetime client;
		/// PreInitSetRequiredParts sets it.
		/// </summary>
		private IDirtyNotification _moduleGroupNotifications;

		private bool _disposed;

		private ServerDef _serverConfig;
		/// <summary>
		/// Maps a module name to a DataSet. GetAndClearStoredPersistencyForModule sets an entry to
		/// null instead of removing it.
		/// </summary>
		private readonly Hashtable _modulePersistency;
		/// <summary>
		/// Per-module cache of effective attribute dictionaries, filled lazily by
		/// GetEffectiveAttributesForModule. Nothing in this class clears it.
		/// </summary>
		private readonly Hashtable _effectiveAttributes;
		private ISynchronizeInvoke _codiaInvoke;

		/// <summary>
		/// Goes up by one on every add and every remove of a lifetime client, so a sequence that
		/// compares it before and after waiting can tell whether the set changed.
		/// </summary>
		private int _moduleLifetimeClientsRevision;

		private readonly Dictionary<string, ModuleDef> _moduleConfigs =
		    new Dictionary<string, ModuleDef>();

	    private readonly Dictionary<string, CModuleLifetimeClient> _moduleLifetimeClients =
	        new Dictionary<string, CModuleLifetimeClient>();

		/// <summary>
		/// Merged into the effective attributes of every module, above the server-wide attributes
		/// and below the per-module attributes.
		/// </summary>
		private readonly IDictionary _commonModuleConfig;
		internal readonly ModuleInitDataContainer ModuleInitData = new ModuleInitDataContainer();

		/// <summary>
		/// Maps a module id, "&lt;DEFAULT&gt;" or a server queue name to its method call queue.
		/// </summary>
		private readonly Hashtable _MethodCallQueueForModule = new Hashtable();
		/// <summary>
		/// Threads created by GetDefaultMessageCallQueue. Dispose shuts them down, except the
		/// shared default thread, which it handles separately.
		/// </summary>
		private readonly ArrayList _CoDIAThreads = new ArrayList();
		//each default queue/thread pair is associated with a deviceType
		private static readonly Hashtable _s_StaticDefaultThreads = new Hashtable();
		/// <summary>
		/// Static, so one table serves every instance in the process, keyed by device type id.
		/// </summary>
		private static readonly Hashtable _s_StaticDefaultQueues = new Hashtable();

		/// <summary>
		/// Filled on the first call to GetAllModuleNames and reused after that.
		/// </summary>
		private string[] _AllModuleNames;
		
		// 
		// Public members
		//

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resolver"></param>
		/// <param name="DeviceTypeId"></param>
		/// <param name="InstanceId"></param>
		/// <param name="ConfigPath">reads configuration from the given path</param>
		/// <param name="frameworkPath"></param>
		/// <param name="commonModuleConfig"></param>
		public CModuleInformation(
			AssemblyResolver resolver, string DeviceTypeId, string InstanceId,	
			string ConfigPath,	string frameworkPath, IDictionary commonModuleConfig)
		{
		    // Any exception during construction, including a failed config read, is passed to
		    // DbC.Fail together with its cause.
		    try
		    {
		        _disposed = false;
		        _deviceTypeId = DeviceTypeId;
		        _instanceId = InstanceId;
		        //--------------------------------------
		        _readConfigfile = new ReadConfigfile();
		        //------------------------------------
		        _modulePersistency = new Hashtable();
		        _effectiveAttributes = new Hashtable();
		        _commonModuleConfig = commonModuleConfig;
		        //--------------------------------------
		        AssemblyResolver = resolver;
		        //--------------------------------------
		        DbC.Assert(this, ConfigPath.EndsWith(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture)),
		                   "_ServerConfigPath does not end with Separator");
		        // Fills _serverConfig and _moduleConfigs. Nearly every lookup below depends on
		        // them.
		        ReadConfigs(ConfigPath, frameworkPath);
		    }
		    catch (Exception e)
		    {
		        DbC.Fail(this, "can not construct component ModuleInformation", e);
		    }
		}

		/// <summary>
		/// Abort all module lifetime client threads
		/// </summary>
		public void AbortWorkerThreads()
		{
			if (_moduleLifetimeClients != null)
			{
				foreach (CModuleLifetimeClient clientWrapper in _moduleLifetimeClients.Values) 
				{
					// Each client is aborted inside its own try, so one failure is only logged and
					// the remaining clients are still aborted.
					try
					{
						clientWrapper.AbortWorkerThreads();
					}
					catch (Exception e)
					{
						Log.Warn(this, "Exception aborting module threads", e);
					}
				}
			}
		}

		#region constructions and destructions

		/// <summary>
		/// Must run before Initalize and before CreateModuleLifetimeClient, because new clients
		/// receive these collaborators.
		/// </summary>
		internal void PreInitSetRequiredParts(CApplicationServer ApplicationServer, 
			IDirtyNotification ModuleGroupNotifications, ISystemFailureClient SystemFailureClient,
			ISynchronizeInvoke CoDIAInvoke)
		{
			//bind the collaborator parts
			_applicationServer = ApplicationServer;
			_moduleGroupNotifications = ModuleGroupNotifications;
			_systemFailureClient = SystemFailureClient;
			_codiaInvoke = CoDIAInvoke;
		}

		/// <summary>
		/// call after Part setup - binds all relevant parts -
		/// but does not construct or initialize modules.
		/// This is still to be done explicit -> see other creations methods </summary>
		public void Initalize()
		{
			// Only checks that PreInitSetRequiredParts has bound the application server. No module
			// is created here.
			DbC.Require(this, !(_applicationServer == null), "collaborators not set");
		}

		public void SetDefaultDataForAllModules()
		{
			// After this, GetPersistencyForModule returns null with -1 for version and format for
			// every module until data is stored again.
			_modulePersistency.Clear();
		}

		public void SetPersistencyForModule(String ModuleName, byte[] data, int DataEncodingVersion, int DataEncodingFormat)
		{
			// A module that is not configured is only logged. Its data is still stored.
			if(!_moduleConfigs.ContainsKey(ModuleName))
				Log.Warn(this,
					"Persistency for module " + ModuleName + " found, but this module is not known in the current application!");
			// Replaces any earlier entry for the same module.
			_modulePersistency[ModuleName] = new DataSet(data, DataEncodingVersion, DataEncodingFormat);
		}
		
		
		/// <summary>
		/// Hands out the stored data once. The entry is nulled afterwards, so a second call returns
		/// null with -1 and -1.
		/// </summary>
		public byte[] GetAndClearStoredPersistencyForModule(string ModuleName, out int DataEncodingVersion, out int DataEncodingFormat)
		{
			DataSet dataset = _modulePersistency[ModuleName] as DataSet;
			byte[] data = null;
			// -1 in both outs means no data was stored.
			DataEncodingVersion = -1;
			DataEncodingFormat = -1;
			if (dataset != null)
			{
				data = dataset.Data;
				DataEncodingVersion = dataset.DataEncodingVersion;
				DataEncodingFormat = dataset.DataEncodingFormat;
			}
			// Hashtable returns null for a missing key as well, so a nulled entry and an absent
			// one read the same.
			_modulePersistency[ModuleName] = null;
			return data;
		}
		
		public byte[] GetPersistencyForModule(string ModuleName, out int DataEncodingVersion, out int DataEncodingFormat)
		{
			byte[] retDataRef = null;
			DataEncodingVersion = -1;
			DataEncodingFormat = -1;
			// Entries are only DataSet or null, so this cast succeeds for both.
			DataSet dataset = (DataSet)_modulePersistency[ModuleName];
			
			if (dataset != null)
			{
				retDataRef = dataset.Data;
				DataEncodingVersion = dataset.DataEncodingVersion;
				DataEncodingFormat = dataset.DataEncodingFormat;
			}
			return retDataRef;
		}

		/// <summary>
		/// Runs a coroutine sequence that asks every running module for its persistent data. A null
		/// context starts a fresh run.
		/// </summary>
		internal void Sequence_RequestPersistencyFromRunningModules(
			SequenceContext context)
		{
			SequenceFunction sequenceFunction =
				new SequenceFunction(Sequence_RequestPersistencyFromRunningModules_Proxy_25CA517C);
			if (context == null)
				context = new SequenceContext();
			// A finished context is disposed and cannot run the sequence again.
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] sequenceParameters = new object[] {
			};
			// CoRoutine.ExecuteSequence calls the proxy below through the SequenceFunction stored
			// on the context.
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}

		/// <summary>
		/// This sequence takes no parameters, so the proxy only forwards the context to the
		/// implementation.
		/// </summary>
		[SequenceImplementationFoundAttribute]
		private void Sequence_RequestPersistencyFromRunningModules_Proxy_25CA517C(
			SequenceContext context)
		{
			
			object[] sequenceParameters = context.SequenceParameters;
			this.Sequence_RequestPersistencyFromRunningModules_Impl_25CA517C(context);
			return;
		}
		
		/// <summary>
		/// Written as a resumable state machine. ExecutionPosition 0 is a fresh start and 1 is a
		/// resume after the child sequence answered. Locals are pushed onto the context before
		/// waiting and popped here on resume.
		/// </summary>
		private void Sequence_RequestPersistencyFromRunningModules_Impl_25CA517C(
			SequenceContext context)
		{
			int modRevision = default(int);
			string[] aModuleNames = default(string[]);
			int i = default(int);
			string ModuleName = default(string);
			CModuleLifetimeClient moduleLifetimeClient = default(CModuleLifetimeClient);
			// Get saved parameters from context
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			// Pops happen in the reverse of the push order used when waiting.
			if (context.ExecutionPosition != 0) {
				moduleLifetimeClient = (CModuleLifetimeClient)context.PopObject();
				ModuleName = (string)context.PopObject();
				i = (int)context.PopObject();
				aModuleNames = (string[])context.PopObject();
				modRevision = (int)context.PopObject();
			}
			bool resumed = context.ExecutionPosition == 1;
			if (!resumed)
			{
				// A position above 1 means the sequence already ran to the end.
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				// Debug-Support
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				//---------------------------------------
				modRevision = -1;
			}
			// Repeats the whole scan whenever clients were added or removed meanwhile. Starting
			// modRevision at -1 forces at least one pass. Example: the revision is 3 at the start,
			// and a module released while waiting raises it to 4; the for loop then breaks and the
			// scan restarts with fresh names.
			while (resumed || _moduleLifetimeClientsRevision != modRevision)
			{
			    if (!resumed)
			    {
			        modRevision = _moduleLifetimeClientsRevision;
			        // A snapshot of the names, because the dictionary may change while the
			        // sequence waits.
			        aModuleNames = GetAllLoadedModuleNames();
			        i = 0;
			    }
			    // On resume, i still points at the module whose request just finished. That
			    // iteration only clears the resumed flag and then moves on.
			    for (; i < aModuleNames.Length; i++)
			    {
			        if (resumed)
			        {
			            resumed = false;
			            // Debug-Support
			            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			            //---------------------------------------
			        }
			        else
			        {
			            ModuleName = aModuleNames[i];
			            // Skips names released since the snapshot, because GetModuleLifetimeClient
			            // would fail its precondition for them.
			            if (!IsModuleLoaded(ModuleName))
			                continue;
			            moduleLifetimeClient = GetModuleLifetimeClient(ModuleName);
			            // Only running modules are asked. The stored persistency of any other
			            // module is left as it is.
			            if (moduleLifetimeClient.IsInStateRunning())
			            {
			                // The child sequence writes this module's answer into
			                // _modulePersistency.
			                Sequence_RequestPersistencyFromModule(context.NewChild(), ModuleName);
			                context.Yield();
			                // If the child has not finished, the state is saved and the method
			                // returns. The coroutine runtime calls back later with position 1.
			                if (context.WaitForResponse(1))
			                {
			                    // Save parameters to context on wait
			                    context.PushObject(modRevision);
			                    context.PushObject(aModuleNames);
			                    context.PushObject(i);
			                    context.PushObject(ModuleName);
			                    context.PushObject(moduleLifetimeClient);
			                    return;
			                }
			                // Debug-Support
			                context.BreakAfterYield = true;
			                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			                //---------------------------------------
			            }
			        }
			        // Ends this pass as soon as the client set changes, so the while loop rescans
			        // with a new snapshot.
			        if (_moduleLifetimeClientsRevision != modRevision)
			            break;
			    }
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Asks one module's lifetime client for its persistent data and stores the answer, using
		/// the same start and resume pattern.
		/// </summary>
		internal void Sequence_RequestPersistencyFromModule(
			SequenceContext context, 
			string ModuleName)
		{
			SequenceFunction sequenceFunction =
				new SequenceFunction(Sequence_RequestPersistencyFromModule_Proxy_940FFC2D);
			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] sequenceParameters = new object[] {
				ModuleName};
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}

		[SequenceImplementationFoundAttribute]
		private void Sequence_RequestPersistencyFromModule_Proxy_940FFC2D(
			SequenceContext context)
		{
			
			object[] sequenceParameters = context.SequenceParameters;
			// The single sequence parameter is the module name.
			this.Sequence_RequestPersistencyFromModule_Impl_940FFC2D(context, ((string)(sequenceParameters[0])));
			return;
		}
		
		private void Sequence_RequestPersistencyFromModule_Impl_940FFC2D(
			SequenceContext context,
			string ModuleName)
		{
			GetPersistentDataResponse persistency = default(GetPersistentDataResponse);
			byte[] data = default(byte[]);
			int version = default(int);
			int format = default(int);
			CModuleLifetimeClient moduleLifetimeClient = default(CModuleLifetimeClient);
			// Get saved parameters from context
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0) {
				// Pops in the reverse of the push order below.
				format = (int)context.PopObject();
				version = (int)context.PopObject();
				data = (byte[])context.PopObject();
				persistency = (GetPersistentDataResponse)context.PopObject();
				moduleLifetimeClient = (CModuleLifetimeClient)context.PopObject();
			}
			bool resumed = context.ExecutionPosition == 1;
			if (!resumed)
			{
				if (context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();
				// Debug-Support
				if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				//---------------------------------------
				moduleLifetimeClient = GetModuleLifetimeClient(ModuleName);
			}
			// Only a constructed client is queried. Otherwise the sequence finishes without
			// touching the stored data.
			if (resumed || moduleLifetimeClient.IsConstructed())
			{
			    if (!resumed)
			    {
			        moduleLifetimeClient.Sequence_GetPersistentData(context.NewChild());
			        context.Yield();
			        if (context.WaitForResponse(1))
			        {
			            // Save parameters to context on wait
			            context.PushObject(moduleLifetimeClient);
			            context.PushObject(persistency);
			            context.PushObject(data);
			            context.PushObject(version);
			            context.PushObject(format);
			            // Puts the module name back into the parameters, so the proxy passes it in
			            // again on resume.
			            context.SequenceParameters[0] = ModuleName;
			            return;
			        }
			        // Debug-Support
			        context.BreakAfterYield = true;
			    }
			    if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			    //---------------------------------------
			    context.ExecutionResult.UnhandledExceptions.Rethrow();
			    persistency = GetPersistentDataResponse.FromResult(
			        context.ExecutionResult);
			    data = persistency.Data;
			    version = persistency.DataEncodingVersion;
			    format = persistency.DataEncodingFormat;
			    // Replaces whatever was stored for this module.
			    _modulePersistency[ModuleName] = new DataSet(data, version, format);
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		#endregion

		/// <summary>
		/// returns a Array with all known module Names that may start (ie. Host-Module Name is not part of the certain Array)
		/// </summary>
		public string[] GetAllModuleNames()
		{
			// Copies the Name of every known module, in config order, including any marked
			// IsHostModule. Each call returns the same cached array instance.
			if (_AllModuleNames == null)
			{
				string[] LongList = new string[_serverConfig.KnownModules.Length];
				for (int i = 0; i < _serverConfig.KnownModules.Length; i++)
					LongList[i] = _serverConfig.KnownModules[i].Name;
				_AllModuleNames = LongList;
			}
				
			return _AllModuleNames;
		}

		/// <summary>
		/// returns a Array with all known loaded modules ie. running ModuleLifetimeClients (Host Module is Part of this list!)
		/// </summary>
		public string[] GetAllLoadedModuleNames()
		{
			// A copy of the current keys, so callers can iterate it while clients are added or
			// removed.
			string[] aModules = new string[_moduleLifetimeClients.Count];
			_moduleLifetimeClients.Keys.CopyTo(aModules, 0);
			return aModules;
		}

		/// <summary>
		/// returns a Array with all known loaded modules ie. running ModuleLifetimeClients (Host Module is not Part of this list!)
		/// </summary>
		public string[] GetAllLoadedModuleNamesExceptHost()
		{
			string[] aModules = GetAllLoadedModuleNames();
			List<string> aaModules = new List<string>();
			// IsDynamicModule asserts when a name is not in KnownModules, so each loaded id is
			// expected to be a known module. The result is the loaded modules not flagged as host.
			foreach (string aMod in aModules)
				if (IsDynamicModule(aMod))
					aaModules.Add(aMod);
			return aaModules.ToArray();
		}

		public bool IsModuleLoaded(string ModuleId)
		{
			return _moduleLifetimeClients.ContainsKey(ModuleId);
		}

		internal ModuleDefImplementedIn GetModuleInstantiationInfo(string ModuleId)
		{	//is only used in this CModuleInformation implementation part
			ModuleDef moduleConfig;
			// Looks up the module config read at construction.
			moduleConfig = _moduleConfigs[ModuleId];
			DbC.Assert(this, moduleConfig != null, "unknown module: " + ModuleId);
			// Only implementations that name an assembly are accepted.
			DbC.Assert(this, moduleConfig.ImplementedIn.Item.Name != null, 
				"only .net Assemblies supported currently");
			return moduleConfig.ImplementedIn;
		}

		public CModuleLifetimeClient GetModuleLifetimeClient(string ModuleId)
		{
			// Fails the precondition for an id that was never created or has already been
			// released.
			DbC.Require(this, _moduleLifetimeClients.ContainsKey(ModuleId),
				new LazyString("The module is not found because it is not created yet or is already destroyed: ", ModuleId));
			return _moduleLifetimeClients[ModuleId];
		}

		public CModuleLifetimeClient CreateModuleLifetimeClient(string ModuleId, string remotingChannelUrl)
		{
			// An existing client is returned as it is, without initializing it again or raising
			// the revision.
			if (! _moduleLifetimeClients.ContainsKey(ModuleId))
			{
				CModuleLifetimeClient NewClient = new CModuleLifetimeClient();
				// Uses the collaborators from PreInitSetRequiredParts, so that call must come
				// first.
				NewClient.PreInitSetRequiredParts(this, _instanceId, _applicationServer,
					_moduleGroupNotifications, _systemFailureClient, _codiaInvoke);
				NewClient.Initialize(ModuleId, _deviceTypeId, remotingChannelUrl);
                _moduleLifetimeClients.Add(ModuleId, NewClient);
				// Lets a running persistency sequence notice the new client and rescan.
				_moduleLifetimeClientsRevision++;
				return NewClient;
			} 
			return GetModuleLifetimeClient(ModuleId);
		}

		public void ReleaseModuleLifetimeClient(string ModuleId)
		{
			Log.Info(this, "Module released: " + ModuleId);
			DbC.Assert(this, _moduleLifetimeClients.ContainsKey(ModuleId),
				"attempt to release non existing Module LifetimeClient");
			// The client is disposed, then removed, and the revision goes up so that running scans
			// restart.
			_moduleLifetimeClients[ModuleId].Dispose();
			_moduleLifetimeClients.Remove(ModuleId);
			_moduleLifetimeClientsRevision++;
		}
		// Implementation of Interfaces

		void IDirtyNotification.DirtyNotification(String additionalInfo)
		{   //only ReqAttribute may dirty notify this component and this component just forwards the event
			// Forwarded unchanged to the module group notification target.
			_moduleGroupNotifications.DirtyNotification(additionalInfo);
		}

		public virtual IApplicationClient GetModuleApplicationClient(string ModuleId)
		{
			// Just call the Property - there are some helpers here ...
			CModuleLifetimeClient clientWrapper = GetModuleLifetimeClient(ModuleId);
			// A null application client is treated as a contract failure.
			IApplicationClient ApplicationClientInstance = clientWrapper.GetApplicationClient();
			DbC.Assert(this, !(ApplicationClientInstance == null),
				"ApplicationClient request gets null");
			return ApplicationClientInstance;
		}

		/// <summary>
		/// Finds the provider port that is connected to the client's required port.
		/// </summary>
		/// <param name="RequestersOwnModuleId">The ID of the module that calls the
		/// method, ie. requests the port from the server.</param>
		/// <param name="RequestersPortName">The name of the client's required port.</param>
		/// <param name="ProvidersPortName">The name of the provider port that is connected
		/// with <paramref name="RequestersOwnModuleId"/>.<paramref name="RequestersPortName"/>.</param>
		/// <param name="ProvidersModuleId">The Module ID of the 
		/// provider port that is connected with
		/// <paramref name="RequestersOwnModuleId"/>.<paramref name="RequestersPortName"/>.</param>
		/// <param name="IsConnected">Whether the requested port is connected.</param>
		public void LookupPortRequestInfoToPortProviderModule(string RequestersOwnModuleId, string RequestersPortName,
			out string ProvidersPortName, out string ProvidersModuleId, out bool IsConnected)
		{
			//core of the LookupPortRequestInfoToPortProviderModule request
			//answer to a ModuleLifetimeClient LookupPortRequestInfoRequest
			// - this method is called by somebody to lookup the owner of a required port
			// used of ModuleLifetimeClient LookUp(Get)-Wrapper

			// first try exact match (RequestersOwnModuleId/ RequestersPortName) and than try wildcard
			// requester "*" for any of it client parts
			bool Found = false;
			// Defaults for when neither pass finds a match: no provider and not connected.
			ProvidersPortName = null;
			ProvidersModuleId = null;
			IsConnected = false;
			
			// First pass: the requester id and the port alias must both match. The first matching
			// definition wins.
			for (int i = 0; i < _serverConfig.ConnectionDefs.Length; i++)
			{
				ServerDefConnectionDef ConnectionDef = _serverConfig.ConnectionDefs[i];
				if (ConnectionDef.ClientModule == RequestersOwnModuleId &&
					ConnectionDef.PortAlias == RequestersPortName)
				{
					ProvidersModuleId = ConnectionDef.ServerModule;
					ProvidersPortName = ConnectionDef.ServerPort;
					// Connected only when both the server module and the port are set. A mapping
					// with both missing reports not connected.
					IsConnected = ConnectionDef.ServerModule != null && ConnectionDef.ServerPort != null;
					Found = true;
					break;
				}
			}

			if (!Found)
			{
				// Second pass, reached only without an exact match: definitions with requester "*"
				// for the same port alias. So an exact entry always takes precedence over a
				// wildcard.
				for (int i = 0; i < _serverConfig.ConnectionDefs.Length; i++)
				{
					ServerDefConnectionDef ConnectionDef = _serverConfig.ConnectionDefs[i];
					if (ConnectionDef.ClientModule == "*" &&
						ConnectionDef.PortAlias == RequestersPortName)
					{
						ProvidersModuleId = ConnectionDef.ServerModule;
						ProvidersPortName = ConnectionDef.ServerPort;
						IsConnected = ConnectionDef.ServerModule != null && ConnectionDef.ServerPort != null;
						Found = true;
						break;
					}
				}
			}

			// A port that has no mapping in either pass is a contract failure.
			DbC.Assert(this, Found, "No Mapping defined in ApplicationServer-Config for: Requester: "
				+ RequestersOwnModuleId + "  RequestedPortName: " + RequestersPortName);
			// A mapping that sets exactly one of provider module and port trips this assert, for
			// example a server module with no server port.
			DbC.Assert(this, (ProvidersModuleId != null && ProvidersPortName != null)
				|| (ProvidersModuleId == null && ProvidersPortName == null),
				"Provider ModuleId and PortName must be both present or both absent");
		}

		public string GetHostModuleName()
		{
			string HostModuleName = null;
			// The first module flagged IsHostModule wins. If none is flagged, the Ensure fails.
			for(int i = 0; i < _serverConfig.KnownModules.Length; i++)
				if (_serverConfig.KnownModules[i].IsHostModule)
				{
					HostModuleName = _serverConfig.KnownModules[i].Name;
					break;
				}
			DbC.Ensure(this, HostModuleName != null, "no Module is marked as HOST Module");
			return HostModuleName;
		}

		/// <summary>
		/// Check if the given module is a dynamic module or the static host module.
		/// </summary>
		public bool IsDynamicModule(string ModuleId)
		{
			// The result stays true unless the module is found and flagged as host. Unknown ids
			// trip the assert below.
			bool IsDynamic = true;
			bool ModuleFound = false;
			for(int i = 0; i < _serverConfig.KnownModules.Length; i++)
				if (_serverConfig.KnownModules[i].Name == ModuleId)
				{
					IsDynamic = !_serverConfig.KnownModules[i].IsHostModule;
					ModuleFound = true;
					break;
				}
			DbC.Assert(this, ModuleFound, "unknown ModuleId in request for IsDynamicModule");
			return IsDynamic;
		}

		public bool IsKnownModule(string ModuleId)
		{
			// A linear search by name over the known modules. Unlike IsDynamicModule, it does not
			// assert on unknown ids.
			bool IsKnown = false;
			for(int i = 0; i < _serverConfig.KnownModules.Length; i++)
				if (_serverConfig.KnownModules[i].Name == ModuleId)
				{
					IsKnown = true;
					break;
				}
			return IsKnown;
		}

		public IDictionary GetEffectiveAttributesForModule(string ModuleName)
		{
			// A null module name means the host module.
			if (ModuleName == null) ModuleName = GetHostModuleName();
			// Built on first request by CollectEffectiveAttributesForModule and cached for later
			// calls.
			IDictionary attr = _effectiveAttributes[ModuleName] as IDictionary;
			if (attr == null)
			{
				attr = CollectEffectiveAttributesForModule(ModuleName);
				_effectiveAttributes[ModuleName] = attr;
			}
			return attr;
		}

		/// <summary>
		/// Layers four sources in order, each overwriting keys set earlier: the module config's
		/// constant attributes, the server-wide attributes, the common module config, then the
		/// attributes of this module's known-module entry. Example: key X set to a in the module
		/// config and to b in the known-module entry ends up as b.
		/// </summary>
		private IDictionary CollectEffectiveAttributesForModule(string ModuleName)
		{	// Orderd, to act nice in a Web-Gui...
			IDictionary EffectiveAttributes = new System.Collections.Specialized.OrderedDictionary();
			
			ModuleDef ModuleDefinition = _moduleConfigs[ModuleName];
			if (ModuleDefinition.ConstantAttributes != null) 
				foreach (object a in ModuleDefinition.ConstantAttributes)
				{
					ModuleDefAttribute a2 = a as ModuleDefAttribute;
					if (a2 != null)
					{
						// An optional attribute with a null value is skipped. A required one is
						// stored even when its value is null.
						if (a2.Value != null || !a2.IsOptional)
							EffectiveAttributes[a2.Key] = a2.Value;
                        // Skips the localized-attribute test below for an entry that was already
                        // handled as a plain attribute.
                        continue;
					}
					ModuleDefLocAttribute a3 = a as ModuleDefLocAttribute;
					// Localized attributes are stored as LocalizedString, not as string.
					if (a3 != null)
						EffectiveAttributes[a3.Key] = new LocalizedString(a3.I18nResNs, a3.I18nId,
						                                                  a3.I18nUuid, a3.I18nDefText, a3.I18nMeta);
					else
						DbC.Fail(this, "Unknown attribute: " + a);
				}

			// Server-wide attributes, applied to every module.
			if (_serverConfig.Attributes != null) 
				foreach (object a in _serverConfig.Attributes.Items)
				{
				    AttributesAttribute a2 = a as AttributesAttribute;
				    if (a2 != null)
				        EffectiveAttributes[a2.Key] = a2.Value;
				    else
				    {
				        AttributesLocAttribute a3 = a as AttributesLocAttribute;

				        if (a3 != null)
				        {
				            string ResNs = a3.I18nResNs;
				            string Id = a3.I18nId;
				            string Uuid = a3.I18nUuid;
				            string DefText = a3.I18nDefText;
				            string Meta = a3.I18nMeta;
				            LocalizedString lstr = new LocalizedString(ResNs, Id, Uuid, DefText, Meta);
				            EffectiveAttributes[a3.Key] = lstr;
				        }
				        else
				            DbC.Fail(this, "Unknown attribute: " + a);
				    }
				}

			// The indexer lets a common config key override the same key set by an earlier
			// source.
			foreach(DictionaryEntry e in _commonModuleConfig)
				EffectiveAttributes[e.Key.ToString()] = e.Value;

			// Finds this module's entry among the server's known modules. The per-module
			// attributes applied below have the last word.
			Attributes attributes = null;
			for(int i = 0; i < _serverConfig.KnownModules.Length; i++)
				if (_serverConfig.KnownModules[i].Name == ModuleName) 
				{
					attributes = _serverConfig.KnownModules[i].Attributes;
					break;
				}
			if (attributes != null)
				foreach (object m in attributes.Items)
				{
				    AttributesAttribute m2 = m as AttributesAttribute;
				    if (m2 != null)
				        EffectiveAttributes[m2.Key] = m2.Value;
				    else
				    {
				        AttributesLocAttribute m3 = m as AttributesLocAttribute;
				        if (m3 != null)
				        {
				            string ResNs = m3.I18nResNs;
				            string Id = m3.I18nId;
				            string Uuid = m3.I18nUuid;
				            string DefText = m3.I18nDefText;
				            string Meta = m3.I18nMeta;
				            LocalizedString lstr = new LocalizedString(ResNs, Id, Uuid, DefText, Meta);
				            EffectiveAttributes[m3.Key] = lstr;
				        }
				        else
				            DbC.Fail(this, "Unknown attribute: " + m);
				    }
				}

			return EffectiveAttributes;
		}
		/// <summary>
		/// Finds all the Module info's that are connected with the <c>Module</c>'s ports.
		/// </summary>
		/// <param name="RequestId">The ID of the request.</param>
		/// <param name="Requester">The module that has issued the request.</param>
		/// <param name="ModuleName">The name of the module the issuing <c>Module</c>
		/// asks information about.</param>
		/// <param name="AttributeName">The name of the requested attribute.</param>
		public void LookupAttributeRequest(int RequestId, string Requester,
			string ModuleName, string AttributeName)
		{
			//core of the LookupAttribute GetIAttributeClient request
			//answer to a ModuleLifetimeClient LookupAttributeRequest
			// - this method is called by ModuleLifetimeClient LookupAttribute request
			
			CoDIAException ce = CoDIAException.Success;
			// Both stay null when the lookup fails, so the response carries only the error.
			string value = null;
			LocalizedString LostrValue = null;
			// Resolved outside the try, so a failure here produces no response to the requester.
			IApplicationClient theClient = GetModuleApplicationClient(Requester);
			try 
			{
				// Only CoDIAException is caught and sent back as the response error. Any other
				// exception type propagates to the caller.
				IDictionary attributes = GetEffectiveAttributesForModule(ModuleName);			
				object valueObj = attributes[AttributeName];
				value = valueObj as string;
				LostrValue = valueObj as LocalizedString;
				DbC.Assert(this, valueObj != null, new LazyString("Attribute not defined:", AttributeName));
				DbC.Assert(this, value != null || LostrValue != null,
				           new LazyString("Attribute has unexpected type: ", AttributeName));
			}
			catch (CoDIAException e) 
			{
				ce = e;
			}

			// A localized value is wrapped before sending. Otherwise the plain string is sent,
			// which is null after an error.
			if (LostrValue != null)
				theClient.LookupAttributeResponse(RequestId, ce, new BasicDataTypes.LocalizedStringValue(LostrValue));
			else
				theClient.LookupAttributeResponse(RequestId, ce, value);
		}

		/// <summary>
		/// Creates a message call queue.
		/// </summary>
		/// <param name="ModuleId">The ID of the module to create the queue for.</param>
		/// <returns>The created queue.</returns>
		internal IMethodCallQueueInput GetMessageCallQueue(string ModuleId)
		{
			// Cached per module id. GetDefaultMessageCallQueue decides which queue a module
			// actually gets.
			IMethodCallQueueInput Queue = _MethodCallQueueForModule[ModuleId] as IMethodCallQueueInput;
			if (Queue == null)
			{
				Queue = GetDefaultMessageCallQueue(ModuleId, _systemFailureClient);
				_MethodCallQueueForModule[ModuleId] = Queue;
			}
			return Queue;
		}
		/// <summary>
		/// create (if not already accessed before) a MethodCallQueue for the DeviceApplcationServer
		/// </summary>
		/// <returns> a IMethodCallQueueInput that can be used to put MethodCalls into </returns>
		internal IMethodCallQueueInput GetDASQueue()
		{
			DbC.RequireMemberNotNull(this, _systemFailureClient);
			// Uses the bound failure client, so PreInitSetRequiredParts must have run.
			return GetDefaultMessageCallQueue(_instanceId + "_DeviceApplicationServer", _systemFailureClient);
		}

		/// <summary>
		/// create (if not already accessed before) a MethodCallQueue for the DeviceApplcationServer
		/// </summary>
		/// <returns> a IMethodCallQueueInput that can be used to put MethodCalls into </returns>
		internal IMethodCallQueueInput GetDASQueue(ISystemFailureClient SystemFailureClient)
		{
			DbC.RequireParameterNotNull(this, SystemFailureClient);
			// Same as the overload above, but with a caller-supplied failure client.
			return GetDefaultMessageCallQueue(_instanceId + "_DeviceApplicationServer", SystemFailureClient);
		}

		private int DecodeNumberAndNamedConstant(string num)
		{
			// null and "" both give 0. Any other text is parsed as an XML integer, and XmlConvert
			// throws on text that is not numeric or is out of range.
			switch(num)
			{
				case null: return 0;
				case "": return 0;
				default: return System.Xml.XmlConvert.ToInt32(num);
			}
		}

		/// <summary>
		/// Per-instance view of the static table, keyed by this instance's device type. The setter
		/// allows only storing into an empty slot or clearing it with null.
		/// </summary>
		private CoDIAThread _s_StaticDefaultThread
		{
			get => _s_StaticDefaultThreads[_deviceTypeId] as CoDIAThread;
			set
			{
				DbC.Assert(typeof(CModuleInformation), value == null || _s_StaticDefaultThreads[_deviceTypeId] == null,
				           new LazyString("Default Thread already set for DeviceType", _deviceTypeId));
				_s_StaticDefaultThreads[_deviceTypeId] = value;
			}
		}

		/// <summary>
		/// Same pattern as the default thread, for the queue of the device type.
		/// </summary>
		private MethodCallQueue _s_StaticDefaultQueue
		{
			get => _s_StaticDefaultQueues[_deviceTypeId] as MethodCallQueue;
			set
			{
				DbC.Assert(typeof(CModuleInformation), value == null || _s_StaticDefaultQueues[_deviceTypeId] == null,
				           new LazyString("Default Queue already set for DeviceType", _deviceTypeId));
				_s_StaticDefaultQueues[_deviceTypeId] = value;
			}
		}

		/// <summary>
		/// numStartupThreads selects the mode. A value of 1 or below, including null or empty,
		/// gives one default queue and thread. A higher value gives a signaled queue set served by
		/// that many threads.
		/// </summary>
		internal MethodCallQueue GetDefaultMessageCallQueue(string ModuleId, ISystemFailureClient SystemFailureClient)
		{
			DbC.RequireMemberNotNull(this, _serverConfig);
			MethodCallQueue Queue = _MethodCallQueueForModule[ModuleId] as MethodCallQueue;
			if (Queue == null)
			{
				if (DecodeNumberAndNamedConstant(_serverConfig.ThreadDefs.NonDedicatedThreads.numStartupThreads) <= 1)
				{
					// default singlethread & queue per Module
					ModuleId = "<DEFAULT>";
					Queue = _MethodCallQueueForModule[ModuleId] as MethodCallQueue;

					//configurable whether default thread should be shared between instances
					bool shared = _serverConfig.ThreadDefs.NonDedicatedThreads.isSharedBetweenInstances;
					if (Queue == null)
					{
						// Creates a new queue and thread when sharing is off, or when it is on but
						// no instance of this device type has created them yet.
						if (shared == false || _s_StaticDefaultQueue == null)
						{
							ISemaphore Semaphore1 = new Semaphore();
							MethodCallQueue Queue1 = new MethodCallQueue(ModuleId, Semaphore1,_deviceTypeId);
							CoDIAThread Thread1 = new CoDIAThread(Queue1, null, _deviceTypeId);
							_CoDIAThreads.Add(Thread1);
							
							Queue = Queue1;
							if(shared){
								// Publishing to the static tables lets other instances of this
								// device type reuse them. The ref count is raised once for each
								// instance that takes the shared queue.
								_s_StaticDefaultQueue = Queue1;
								_s_StaticDefaultThread = Thread1;
								_s_StaticDefaultQueue.AddRefCount();
							}
						}
						else
						{
							// Reuses the queue another instance of this device type published.
							Queue = _s_StaticDefaultQueue;
							//only increase if shared
							if (shared)
								_s_StaticDefaultQueue.AddRefCount();
						}
						// Cached under "<DEFAULT>", so later calls from this instance find it
						// directly.
						_MethodCallQueueForModule[ModuleId] = Queue;
					}
				}
				else 
				{
					// real n-Threads <-> n-Queues per Module				
					// first count relevant modules: one only reusable signal serviced queueset for all
					// this modules

					int NumRelevantModules = 1;
					// NumRelevantModules starts at 1 and goes up once per known module, so it ends
					// at the module count plus one, which leaves a slot for the server queue.
					// HostModuleOffsetIndex is the host's zero-based position. Example: modules A,
					// Host, B give 4 slots and offset 1.
					int HostModuleOffsetIndex = -1;
					for (int i = 0; i < _serverConfig.KnownModules.Length; i++)
					{
						if (_serverConfig.KnownModules[i].IsHostModule)
							HostModuleOffsetIndex = NumRelevantModules - 1;
						NumRelevantModules++;
					}
					
					DbC.Assert(this, HostModuleOffsetIndex != -1,
						"No host module found");
					ISemaphore Semaphore = new Semaphore();
					
					SignaledQueueSet QueueSet = new SignaledQueueSet(NumRelevantModules, Semaphore,
						HostModuleOffsetIndex);
					// This branch is expected to run only once per instance. After that, every
					// known module and both server names resolve from the table at the top.
					DbC.Assert(this, _CoDIAThreads.Count == 0,
						"no created thread expected at this point");

					
					// Every thread serves the one queue set. The threads are named default_0,
					// default_1 and so on.
					for(int i=0;
						i < DecodeNumberAndNamedConstant(_serverConfig.ThreadDefs.NonDedicatedThreads.numStartupThreads); i++)
					{
						CoDIAThread Thread = new CoDIAThread(QueueSet, "default_" + i, _deviceTypeId);
						// we normally do not have contact to these Threads and they get never started nor aborted, but ...
						_CoDIAThreads.Add(Thread);
					}
					
					// Each module queue is created without a semaphore and then given the one that
					// RegisterQueue returns, so its signals go through the shared set.
					for (int i = 0; i < _serverConfig.KnownModules.Length; i++)
					{
						string name = _serverConfig.KnownModules[i].Name;
						MethodCallQueue aQueue = new MethodCallQueue(name, null, _deviceTypeId);
						ISemaphore aSemaphore = QueueSet.RegisterQueue(aQueue);
						aQueue.ReplaceSemaphore(aSemaphore);
						_MethodCallQueueForModule[name] = aQueue;
					}
					
					MethodCallQueue DASQueue = new MethodCallQueue(_instanceId + "_DeviceApplicationServer",
						null, _deviceTypeId);
					ISemaphore DASSemaphore = QueueSet.RegisterQueue(DASQueue);
					DASQueue.ReplaceSemaphore(DASSemaphore);
					// The server queue name and the host name both map to this one queue.
					_MethodCallQueueForModule[_instanceId + "_DeviceApplicationServer"] = DASQueue;
					_MethodCallQueueForModule[_instanceId + "_Host"] = DASQueue;
					// The requested id must be one of the names registered just above, otherwise
					// the assert fires.
					Queue = _MethodCallQueueForModule[ModuleId] as MethodCallQueue;
					DbC.Assert(this, _MethodCallQueueForModule[ModuleId] != null,
						"requested default queue was not created before");
				}
			}
			return Queue;
		}

		/// <summary>Creates new controls for the module running in the ApplicationServer.</summary>
		/// <returns>The ControlFactory.</returns>
		internal IControlFactory GetControlFactory(string ModuleId)
		{
			// Loads the module's assembly by name, through the resolver when one is present and
			// otherwise through Assembly.Load, and lets the module builder produce the control
			// factory from it.
			ModuleDefImplementedIn implementedIn = GetModuleInstantiationInfo(ModuleId);
			DbC.Assert(this, implementedIn.Item.Name != null, 
				"only .net Assemblies supported currently");
			Assembly Assy;
			if (AssemblyResolver != null)
				// getting the assembly via AssemblyResolver implicitly gets the Module assemblies from pluginpath
				Assy = AssemblyResolver.TryLoadAssembly(implementedIn.Item.Name, false);
			else
				Assy = Assembly.Load(implementedIn.Item.Name);
		    
		    return DeviceApplicationModuleBuilder.GetControlFactory(Assy, _systemFailureClient);
		}
		
		internal void CheckAllModulesGone()
		{
		}

		#region Config reading (and Module registry inheritance resolvation)

		#endregion
		
		/// <summary>
		/// Reads the server config first, because its KnownModules list drives which module configs
		/// are read.
		/// </summary>
		private void ReadConfigs(
			string serverConfigPath,
			string frameworkPath)
		{
		    try
		    {
		        _readConfigfile.ReadApplicationServerConfig(
		            Path.Combine(serverConfigPath, _serverConfigFile),
		            out _serverConfig);
		        ReadConfigOfAllKnownModules(_serverConfig.KnownModules, serverConfigPath, frameworkPath);
		    }
		    catch (Exception e)
		    {
		        DbC.Fail(this, "can not read Configurations", e);
		    }
		}
		
		private void ReadConfigOfAllKnownModules(ServerDefKnownModule[] KnownModules,
			string serverConfigPath,
			string frameworkPath)
		{
		    try
		    {
		        for (int i = 0; i < KnownModules.Length; i++)
		        {
		            ServerDefKnownModule modInfo = KnownModules[i];
		            // Looks in the server config path first and then in the framework path. A file
		            // missing from both throws, and the catch below reports it.
		            string moduleConfigPath = Path.Combine(serverConfigPath, modInfo.Name + _moduleConfigName);
		            if (!File.Exists(moduleConfigPath))
		            {
		                moduleConfigPath = Path.Combine(frameworkPath, modInfo.Name + _moduleConfigName);
		                if(!File.Exists(moduleConfigPath))
		                    throw new Exception(string.Format("Module config of module '{0}' not found!",modInfo.Name));
		            }
		            ModuleDef moduleConfig;
		            _readConfigfile.ReadApplicationModuleConfig(moduleConfigPath, out moduleConfig);
		            DbC.Assert(this, moduleConfig != null, "");

		            // A name listed twice in KnownModules makes Add throw, which ends in the
		            // DbC.Fail below.
		            _moduleConfigs.Add(modInfo.Name, moduleConfig);

		            //warning if config name is different from config file name
		            if (moduleConfig.Name != modInfo.Name)
		            {
		                // A config whose internal name differs is logged, then renamed to the
		                // known-module name, so lookups by that name stay consistent.
		                Log.Warn(this, "config of Module " + modInfo.Name
		                                           + " is inconsistent: it defines a different Module Name: " + moduleConfig.Name
		                                           + " -- treat it as " + modInfo.Name);
						//setting the module name just prevents bad functioning but should be an error later
						moduleConfig.Name = modInfo.Name;
		            }
		        }
		    }
		    catch(Exception e)
		    {
		        DbC.Fail(this, "can not read config of all known modules", e);
		    }
		}

		/// <summary>
		/// Resource files are registered only when CodiaResourceManager.RegisterDeviceType returns
		/// false. Global resources come first, then the resources of each known module.
		/// </summary>
		internal void RegisterResources()
		{
            DbC.RequireMemberNotNull(this, _deviceTypeId);
            //create the resource manager for this type of device if not already exist
			if (!CodiaResourceManager.RegisterDeviceType(_deviceTypeId, _instanceId))
			{
				RegisterGlobalResources(_serverConfig);
                //iterate modules and register
                foreach (ServerDefKnownModule module in _serverConfig.KnownModules)
                {
                    // Every known module has a config here, because construction fails otherwise.
                    ModuleDef moduleDef = _moduleConfigs[module.Name];
                    RegisterModuleResources(moduleDef);
                }
			}
		}
		/// <summary>
		/// Registers each embedded resource under this device type. Every entry must name an
		/// assembly.
		/// </summary>
		private void RegisterGlobalResources(ServerDef ServerDef)
		{
            DbC.RequireMemberNotNull(this, _deviceTypeId);
			try
			{
				if (ServerDef.Resources != null)
					foreach (ResourcesTypeEmbeddedResX resDef in ServerDef.Resources)
					{
						DbC.Assert(this, resDef.Assembly != null, 
							"AssemblyName of a resource is required");
						CodiaResourceManager.RegisterResourceFile(_deviceTypeId, resDef.Assembly, resDef.Namespace);
					}
			}
			catch(Exception e)
			{
				DbC.Fail(this,
					"can not register global resources", e);
			}
		}
		/// <summary>
		/// Same registration as for the global resources, taken from one module's config.
		/// </summary>
		private void RegisterModuleResources(ModuleDef ModuleDef)
		{
            DbC.RequireMemberNotNull(this, _deviceTypeId);
			try
			{
				if (ModuleDef.Resources != null)
					foreach (ResourcesTypeEmbeddedResX resDef in ModuleDef.Resources)
					{
						DbC.Assert(this, resDef.Assembly != null, 
							"AssemblyName of a resource is required");
						CodiaResourceManager.RegisterResourceFile(_deviceTypeId, resDef.Assembly, resDef.Namespace);
					}
			}
			catch(Exception e)
			{
				DbC.Fail(this,
					"can not register module resources", e);
			}
		}
		
		/// <summary>
		/// Unregisters the device type and shuts down the threads this instance owns. It also shuts
		/// down the shared default thread, but clears the static entries only once the shared queue
		/// reports itself closed; until then they remain for other instances of the same device
		/// type.
		/// </summary>
		public void Dispose()
		{
			//force that dispose is only called once
			DbC.RequireNotDisposed(this, _disposed);
			DbC.RequireMemberNotNull(this, _deviceTypeId);
			CodiaResourceManager.UnregisterDeviceType(_deviceTypeId, _instanceId);
			//de-initialize remaining components
			for(int i = 0; i < _CoDIAThreads.Count; i++)
			{
				CoDIAThread tmpTh = _CoDIAThreads[i] as CoDIAThread;
				// The shared default thread is skipped here and handled below.
				if (tmpTh != _s_StaticDefaultThread)
					tmpTh.ThreadShutdown();
			}
			if (_s_StaticDefaultThread != null)
			{
				_s_StaticDefaultThread.ThreadShutdown();
				if (_s_StaticDefaultQueue.IsClosed())
				{
					_s_StaticDefaultQueue = null;
					_s_StaticDefaultThread = null;
				}
			}

			_disposed = true;
		}
		
		/// <summary>
		/// Holds one init data object per module id. An id can be set only once, and reading an id
		/// that was never set returns null.
		/// </summary>
		internal sealed class ModuleInitDataContainer
		{
		    private readonly Hashtable _ModuleInitData = new Hashtable();
			internal void SetModuleInitData(string ModuleId, object InitData)
			{
				//Can't set init-data twice
				DbC.Require(this, !_ModuleInitData.ContainsKey(ModuleId),
					"ModuleInitialization data already set");
				_ModuleInitData[ModuleId] = InitData;
			}
			
			internal object GetModuleInitData(string ModuleId)
			{
				object data = null;
				if (_ModuleInitData.ContainsKey(ModuleId))
					data = _ModuleInitData[ModuleId];
				return data;
			}
		}

		/// <summary>
		/// Holds one persistency blob together with its encoding version and format. The fields are
		/// readonly and set only by the constructor.
		/// </summary>
		private class DataSet
		{
			public readonly byte[] Data;
			public readonly int DataEncodingVersion;
			public readonly int DataEncodingFormat;
			public DataSet(byte[] Data, int DataEncodingVersion, int DataEncodingFormat)
			{
				this.Data = Data;
				this.DataEncodingVersion = DataEncodingVersion;
				this.DataEncodingFormat = DataEncodingFormat;
			}
		}
	}
}
