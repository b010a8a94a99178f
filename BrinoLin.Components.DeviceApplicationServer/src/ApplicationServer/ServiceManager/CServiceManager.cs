/*
 * Passes port and service requests from requester modules to the provider modules they are wired
 * to. Each request is answered through the requester's application client, not as a return value.
 * Each public request builds a SequenceContext in this instance's sequence domain and starts a
 * resumable sequence. That sequence's Impl method re-enters at a numbered label and restores the
 * locals it saved on the context stack. Opened ports are kept in an id-indexed store with a count
 * per provider, and a second counter per provider tracks opens that are still in progress.
 * ClosePortRequest reads both under a mutex per module, so it shuts down an unused dynamic module
 * only when no open is underway. PreInitSetRequiredParts must run before any request, because
 * every sequence reads the collaborators it stores.
 */
using System;
using System.Collections;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
using BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient;
using BrinoLin.Components.DeviceApplicationServer.LifetimeServer.DASStatemachine;
using BrinoLin.Services.AbstractService;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ServiceProviderClientData;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ModuleInformationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Components.DeviceApplicationServer.ComponentGlue;

namespace BrinoLin.Components.DeviceApplicationServer.ApplicationServer.ServiceManager
{
	/// <summary>
	/// Of the server interfaces it implements, only the port and service requests do work here;
	/// LookupAttributeRequest reports a contract failure if it is called.
	/// </summary>
	public class CServiceManager
		: IServiceProviderServer, IModuleInformationServer, IAbstractServer
	{
		#region -- Collaborators ----------------------------------
		/// <summary>
		/// Holds the default zero value until PreInitSetRequiredParts replaces it, so both
		/// collaborator fields are null before that call.
		/// </summary>
		private Collaborators _Collaborators;
		private struct Collaborators
		{
			public readonly CModuleInformation ModuleInformation;
			public readonly IStateMachineInformation DASStatemachineInformation;
			public Collaborators(CModuleInformation ModuleInformation, IStateMachineInformation DASStatemachineInformation) 
			{
				this.ModuleInformation           = ModuleInformation;
				this.DASStatemachineInformation  = DASStatemachineInformation;
			}
		}
		#endregion		
		#region -- Local Datatypes --------------------------------
		/// <summary>
		/// Tracks ports opened through this manager. The list index returned by AddOpenPort is the
		/// external port id handed to the requester, and the hashtable counts open ports per
		/// provider module.
		/// </summary>
		private class OpenPortDataStorage
		{
			internal class OpenPortData
			{
				public readonly string              RequesterModuleId;
				public readonly string              ProviderModuleId;
				public readonly int                 ProvidedPortId;

				internal OpenPortData(string requesterModuleId, string providerModuleId, int providedPortId)
				{
					this.RequesterModuleId     = requesterModuleId;
					this.ProviderModuleId      = providerModuleId;
					this.ProvidedPortId        = providedPortId;
				}

			} // END CLASS OpenPortData

			/// <summary>
			/// Removal sets a slot to null and never compacts the list, so ids stay stable and are
			/// not reused; for example, after adding ids 0 and 1 and removing 0, the next add
			/// returns 2.
			/// </summary>
			private readonly ArrayList   _OpenPorts                     = new ArrayList();
			/// <summary>
			/// Counts per provider module; a key stays in the table with value 0 after its last
			/// port is removed.
			/// </summary>
			private readonly Hashtable   _CountOfOpenPortsForModule     = new Hashtable();
			
			public int AddOpenPort(string requesterModuleId, string providerModuleId, int providedPortId)
			{
				int                  externalPortId;
				
				// ArrayList.Add returns the index of the new element, and that index becomes the
				// external id.
				externalPortId = _OpenPorts.Add(new OpenPortData(requesterModuleId, providerModuleId, providedPortId));
				// The count is kept under the provider, not the requester, because shutdown
				// decisions in ClosePortRequest are made per provider.
				if (_CountOfOpenPortsForModule.ContainsKey(providerModuleId))
					_CountOfOpenPortsForModule[providerModuleId] = ((int)_CountOfOpenPortsForModule[providerModuleId]) + 1;
				else
					_CountOfOpenPortsForModule[providerModuleId] = 1;
				
				return externalPortId;
			}
			public OpenPortData GetOpenPort(int ExternalPortId)
			{
				OpenPortData          result;

				// A removed id yields null and trips the assertion, while an id at or past the
				// list count makes the ArrayList indexer throw before that.
				result = (OpenPortData) _OpenPorts[ExternalPortId];
				DbC.Assert(this, result != null, new LazyString(new object[] { "no port stored with id: ", ExternalPortId }));
				
				return result;
			}
			public void RemoveOpenPort(int ExternalPortId)
			{
				string               modId;
				
				// The precondition is the same as in GetOpenPort: the id must name a port that has
				// not been removed yet.
				DbC.Assert(this, _OpenPorts[ExternalPortId] != null, new LazyString(new object[] { "no port stored with id: ", ExternalPortId }));

				modId = ((OpenPortData)_OpenPorts[ExternalPortId]).ProviderModuleId;
				// Setting the slot to null instead of removing it keeps the ids of later ports
				// valid.
				_OpenPorts[ExternalPortId] = null;
				_CountOfOpenPortsForModule[modId] = ((int)_CountOfOpenPortsForModule[modId]) - 1;
			}
			public int OpenPortCountFromModule(string ModuleId)
			{
				int                  result = 0;
				
				// A module that was never counted reports 0 without adding a key.
				if (_CountOfOpenPortsForModule.ContainsKey(ModuleId))
					result = ((int)_CountOfOpenPortsForModule[ModuleId]);
				return result;
			}
		} // END CLASS OpenPortDataStorage

		/// <summary>
		/// Integer counters per module, created on demand; _purpose only prefixes the failure
		/// messages.
		/// </summary>
		private class ModuleSpecificCounter
		{
			private readonly string            _purpose;
			private readonly Hashtable         _counters;

			internal ModuleSpecificCounter(string purpose)
			{
				_purpose = purpose;
				_counters = new Hashtable();
			}
			internal int Value(string ModuleId)
			{
				int          result;

				// The Hashtable indexer returns null for a missing key, so the first read for a
				// module stores 0 and returns 0.
				if (_counters[ModuleId] == null)
				{
					result = 0;
					_counters[ModuleId] = result;
				}
				else
					result = (int) _counters[ModuleId];

				return result;
			}
			/// <summary>
			/// Returns the value from before the increment: the first call for a module returns 0
			/// and leaves 1, and the next call returns 1 and leaves 2.
			/// </summary>
			internal int PostIncrement(string ModuleId)
			{
				int          result;

				if (_counters[ModuleId] == null)
				{
					result = 0;
					_counters[ModuleId] = 1;
				}
				else
				{
					result = (int) _counters[ModuleId];
					_counters[ModuleId] = result + 1;
				}

				return result;
			}
			internal void Decrement(string ModuleId)
			{
				int          count;

				// Decrementing a module that was never counted reports a failure and leaves the
				// table unchanged.
				if (_counters[ModuleId] == null)
				{
					DbC.Fail(this, _purpose
						+ ": illegal decrement count of counter for Module: "
						+ ModuleId);
					return;
				}

				count = (int) _counters[ModuleId];
				// The new value is stored before the check, so Ensure tests the previous count: a
				// count of 1 becomes 0 and passes, while 0 becomes -1 and is reported.
				_counters[ModuleId] = count - 1;
				DbC.Ensure(this, count > 0, _purpose
					+ ": illegal decrement count of Opening Port for Module: "
					+ ModuleId);
			}

		} // END CLASS ModuleSpecificCounter
		#endregion		

		#region -- Attributes and Constructors --------------------
		/// <summary>
		/// Maps the external ids handed to requesters to the provider module and the provider-side
		/// port id.
		/// </summary>
		private readonly OpenPortDataStorage         _OpenPorts;
		/// <summary>
		/// Counts, per provider module, the OpenPortRequest sequences that have passed the
		/// connection check but have not yet answered.
		/// </summary>
		private readonly ModuleSpecificCounter       _OpeningPortsCounter;
		/// <summary>
		/// Filled lazily by module id; entries are never removed, so each module keeps one mutex
		/// for the lifetime of the manager.
		/// </summary>
		private readonly Hashtable                   _CriticalSectionModuleShutdownForModule;
		private readonly string                      _SequenceDomain;
		private readonly string                      _InstanceId;

		
		public CServiceManager(string InstanceId)
		{
			_InstanceId = InstanceId;
			_OpenPorts = new OpenPortDataStorage();
			_OpeningPortsCounter = new CServiceManager.ModuleSpecificCounter("OpeningPortsCounter");
			_CriticalSectionModuleShutdownForModule = new Hashtable();
			// Every public request runs its sequence in this domain; for example, instance "A"
			// gives "A.DAS".
			_SequenceDomain = InstanceId + ".DAS";
		}
		#endregion
		#region -- Initialization ----------------------------------
		public void PreInitSetRequiredParts(CModuleInformation  ModuleInformation, 
											IStateMachineInformation    DASStatemachineInformation)
		{
			// Must run before Initialize and before any request; Initialize only asserts that this
			// has happened.
			_Collaborators = new Collaborators(ModuleInformation, DASStatemachineInformation);			
		}
		
		public void Initialize()
		{
			DbC.Require(this, _Collaborators.ModuleInformation != null, "module is not connected to collaborators");
		}

		/// <summary>
		/// Returns the same mutex for every call with a given module id, so opens and closes of
		/// that module contend on one object.
		/// </summary>
		private CoRoutineMutex GetCritiacalSectionShutdownMutex(string ModuleId)
		{
			CoRoutineMutex              mutex;
			
			mutex = (CoRoutineMutex) _CriticalSectionModuleShutdownForModule[ModuleId];
			if (mutex == null)
			{
				mutex = new CoRoutineMutex(ModuleId + ": CriticalSection ShutDown");
				_CriticalSectionModuleShutdownForModule[ModuleId] = mutex;
			}
			return mutex;
		}				
		#endregion
		#region -- CModuleServer Services ----------------------------	
		public void LookupAttributeRequest(int RequestId, string Requester, string ModuleName, string AttributeName)
		{
			DbC.Fail(this, "dummy implementation -- never called -- just to fulfill an interface");
		}
		#endregion
		#region -- public Initialization-API ----------------

		/// <summary>
		/// The third argument is forwarded as the requested port name with no initialization data,
		/// so the port is resolved through the module wiring rather than as a control port.
		/// </summary>
		public void OpenPortRequest(int RequestId, string RequesterModuleId, string PortName) 
		{ 
			OpenPortRequest(RequestId, RequesterModuleId, PortName, null); 
		}
		/// <summary>
		/// This is the API that is called by the requester module.
		/// It connects a port of the requester module to the port of the providing module.
		/// </summary>
		/// <param name="RequestId"></param>
		/// <param name="RequesterModuleId"></param>
		/// <param name="ProviderModuleId"></param>
		/// <param name="portInitData"></param>
		public void OpenPortRequest(int RequestId, string RequesterModuleId, string ProviderModuleId, PortInitializationData portInitData)
		{
			// Each call gets a new context in this instance's domain; the outcome reaches the
			// requester only through OpenPortResponse on its application client.
			this.Sequence_OpenPortRequest(new SequenceContext(_SequenceDomain), RequestId, RequesterModuleId, ProviderModuleId, portInitData);
		}
		/// <summary>
		/// Request to exactly one provider port.
		/// </summary>
		private void Sequence_OpenPortRequest(SequenceContext context, int RequestId, string RequesterModuleId, string RequestedPortName, BrinoLin.Services.Infrastructure.Base.ServiceProvider.PortInitializationData portInitData)
		{
			// The order of this array must match the casts in Sequence_OpenPortRequest_Proxy.
			StartSequence(context, new SequenceFunction(Sequence_OpenPortRequest_Proxy), new object[] { RequestId, RequesterModuleId, RequestedPortName, portInitData });
		}

		[SequenceImplementationFound]
		private void Sequence_OpenPortRequest_Proxy(SequenceContext context)
		{
			// Unpacks the parameters by position; the indices must follow the array built in
			// Sequence_OpenPortRequest.
			object[] parameters = context.SequenceParameters;
			Sequence_OpenPortRequest_Impl(context, (int)parameters[0], (string)parameters[1], (string)parameters[2], (PortInitializationData)parameters[3]);
		}

		/// <summary>
		/// Yields while waiting for the shutdown mutex (1), for the provider to be available (2),
		/// for its port (3) and for it to be active again (4); the locals that live across these
		/// points are pushed at _save and popped in reverse order on resume.
		/// </summary>
		private void Sequence_OpenPortRequest_Impl(SequenceContext context, int RequestId, string RequesterModuleId, string RequestedPortName, BrinoLin.Services.Infrastructure.Base.ServiceProvider.PortInitializationData portInitData)
		{
			string                           providerModuleName = null;
			string                           providerPortName = null;
			bool                             isConnected;
			int                              providedPortId = -1;
			BrinoLinException                   moduleResult = BrinoLinException.Success;
			ControlPortInitializationData    controlPortInitData;
			int                              countOpeningPorts;
			bool                             lockNeeded = false;
			CoRoutineMutex                   mutex = null;
			string                           hint;
			ControlPortInitializationData    controlPortInitData1;
			CModuleLifetimeClient            moduleLifetimeClient = null;
			OpenPortResponse                 response = null;
			Exception                        unhandledExceptions;
			IApplicationClient               appClient;

			// A negative position means the sequence was never started, and a position past the
			// last label means it has already finished.
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			// On resume, the locals saved at _save are popped in reverse push order, while the
			// request parameters arrive again from the proxy.
			if (context.ExecutionPosition != 0)
			{
				response = (OpenPortResponse)context.PopObject();
				moduleLifetimeClient = (CModuleLifetimeClient)context.PopObject();
				mutex = (CoRoutineMutex)context.PopObject();
				lockNeeded = (bool)context.PopObject();
				providerPortName = (string)context.PopObject();
				providerModuleName = (string)context.PopObject();
			}
			// Position 0 runs from the start, and position n resumes at label _n.
			switch (context.ExecutionPosition)
			{
				case 0: break;
				case 1: goto _1;
				case 2: goto _2;
				case 3: goto _3;
				case 4: goto _4;
				default: throw new ExecutionFinishedException();
			}

			providedPortId = -1;
						
			// check if control port and connection information are available
			if (portInitData is ControlPortInitializationData)
			{
				isConnected    = true;
				DbC.Assert(this, RequestedPortName == "ControlPort", "Invalid port name by control port. Use WellKnownPortNames.ControlPort constant as port name.");
				providerPortName = RequestedPortName;
				controlPortInitData = portInitData as ControlPortInitializationData;
				providerModuleName = controlPortInitData.ProviderModuleName;
			}
			else
				// get module and port name of the physically connected (provider) port and check if port is actually connected
				_Collaborators.ModuleInformation.LookupPortRequestInfoToPortProviderModule(
						RequesterModuleId, RequestedPortName, out providerPortName, out providerModuleName, out isConnected);

			// An unconnected port skips the counter and the mutex completely and answers with a
			// NotConnectedException.
			if (!isConnected)
				goto _notConnected;

			// count Opening Ports to prevent obsolete Shutdowns
			countOpeningPorts = _OpeningPortsCounter.PostIncrement(providerModuleName);

			// is a Critical Section/lock needed for this OpenPort?)
			lockNeeded = (countOpeningPorts == 0 && _OpenPorts.OpenPortCountFromModule(providerModuleName) == 0);
			mutex      = null;
			// Only the first open toward a provider with no open ports takes the mutex. For
			// example, the first open to M gets 0 from PostIncrement and finds no ports, so it
			// locks; a parallel second open gets 1 and continues without the lock.
			if (lockNeeded)
			{
				mutex = GetCritiacalSectionShutdownMutex(providerModuleName);
				// When WaitOne returns true, this sequence yields and may leave through _save, to
				// resume at _1 once it is woken; when WaitOne returns false, it continues at once.
				if (mutex.WaitOne(context.RequestIdentifier))
				{
					context.Yield();
					// This pattern recurs at every numbered point: if WaitForResponse(n) returns
					// true, the method saves its locals at _save and returns, to be re-entered at
					// _n; otherwise it sets BreakAfterYield and falls through to the same label.
					if (context.WaitForResponse(1))
						goto _save;
					context.BreakAfterYield = true;
				}
			}
			_1:
			
			// create / lookup ModuleLifetimeClient for required (provider) module
			hint = null;
			if (portInitData is BrinoLin.Services.Infrastructure.Base.ServiceProvider.ControlPortInitializationData)
			{
				controlPortInitData1 = portInitData as ControlPortInitializationData;
				hint               = controlPortInitData1.RemotingChannelUri;
			}
			// For a control port, the RemotingChannelUri is passed as the hint; for any other
			// port, the hint stays null.
			moduleLifetimeClient = _Collaborators.ModuleInformation.CreateModuleLifetimeClient(providerModuleName, hint);
				
			// sequential ensure state availability
			// (to prevent access to not yet initialized provider module)
			moduleLifetimeClient.Sequence_EnsureStateAvailable(context.NewChild(), false);
			context.Yield();
			if (context.WaitForResponse(2))
				goto _save;
			context.BreakAfterYield = true;
			_2:
			context.ExecutionResult.UnhandledExceptions.Rethrow();

			// forward open port request to respondible port manager (module is recognized by ModuleName)
			moduleLifetimeClient.Sequence_OpenPortRequest(context.NewChild(), RequesterModuleId, providerPortName, portInitData);
			context.Yield();
			if (context.WaitForResponse(3))
				goto _save;
			context.BreakAfterYield = true;
			_3:
			context.ExecutionResult.UnhandledExceptions.Rethrow();

			// The result of the child open becomes the response, and its PortId is the
			// provider-side port id stored with the new entry.
			response = OpenPortResponse.FromResult(context.ExecutionResult);

			// Only a locked first open, made while the DAS is Active, also waits for the provider
			// to become active; all other opens jump to _5.
			if (!(lockNeeded && _Collaborators.DASStatemachineInformation.IsInState(DASStatemachineState.Active)))
				goto _5;
			// prevent module to be shutdown until ensureStateActive() has been called
			moduleLifetimeClient.Sequence_EnsureStateActive(context.NewChild(), false);
			context.Yield();
			if (context.WaitForResponse(4))
				goto _save;
			context.BreakAfterYield = true;
			_4:
			context.ExecutionResult.UnhandledExceptions.Rethrow();
			_5:

			moduleResult = BrinoLinException.Success;			
			// An exception caught on the next line replaces a failed response code, and only a run
			// without exceptions registers the port and gets a real external id.
			if (! response.IsSuccessful())
				moduleResult = new ApplicationServerException("Port-Provider did not open new port", response.ResponseCode);
			// check unhandledExceptions - if ModuleLifeTimeClient not be able to open a port for requester
			unhandledExceptions = context.ExecutionResult.UnhandledExceptions.Catch();
			if (unhandledExceptions != null)
				moduleResult = new ApplicationServerException("OpenPortRequest() failed -- errors during sequence", unhandledExceptions);
			else 
				// register open port request in internal list for further sequenceing (specific ReleaseServiceRequest())
				providedPortId = _OpenPorts.AddOpenPort(RequesterModuleId, providerModuleName, response.PortId);
						
			// Both the success path and the failure path through _5 undo the counter; only a
			// sequence that set lockNeeded releases the mutex.
			_OpeningPortsCounter.Decrement(providerModuleName);
			if (lockNeeded)
				mutex.ReleaseMutex();
			goto _answer;

			// Reached only before the counter was incremented or the mutex was taken, so neither
			// needs to be undone here.
			_notConnected:
			providedPortId = -1;
			moduleResult = new NotConnectedException("the requested port is marked as not connected -- that may be OK if all the required services are marked as optional");

			_answer:
			// call back the requesting module by calling its ApplicationClient.OpenPortResponse
			appClient = _Collaborators.ModuleInformation.GetModuleApplicationClient(RequesterModuleId);
			appClient.OpenPortResponse(RequestId, moduleResult, providedPortId);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;

			// The push order must be the exact reverse of the pops at the top of the method.
			_save:
			context.PushObject(providerModuleName);
			context.PushObject(providerPortName);
			context.PushObject(lockNeeded);
			context.PushObject(mutex);
			context.PushObject(moduleLifetimeClient);
			context.PushObject(response);
		}
		/// <summary>
		/// The result reaches the module that opened the port through ClosePortResponse, not as a
		/// return value.
		/// </summary>
		public void ClosePortRequest(int RequestId, int PortId) { this.Sequence_ClosePortRequest(new SequenceContext(_SequenceDomain), RequestId, PortId); }
		internal void Sequence_ClosePortRequest(SequenceContext context, int RequestId, int PortId)
		{
			StartSequence(context, new SequenceFunction(Sequence_ClosePortRequest_Proxy), new object[] { RequestId, PortId });
		}

		[SequenceImplementationFound]
		private void Sequence_ClosePortRequest_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// The indices follow the array built in Sequence_ClosePortRequest.
			Sequence_ClosePortRequest_Impl(context, (int)parameters[0], (int)parameters[1]);
		}

		/// <summary>
		/// Yields for the provider's close (1), the shutdown mutex (2), the provider going
		/// unavailable (3), its persistency (4) and its way back to active (5) or to released (6).
		/// </summary>
		private void Sequence_ClosePortRequest_Impl(SequenceContext context, int RequestId, int PortId)
		{
			OpenPortDataStorage.OpenPortData        portData = null;
			CModuleLifetimeClient            moduleLifetimeClient = null;
			ClosePortResponse                response = null;
			string                           provModId = null;
			CoRoutineMutex                   mutex = null;
			CModuleLifetimeClient            modLifetimeClient = null;
			bool                             releaseIsSuccessful = false;
			IApplicationClient               appClient;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			// These pops mirror the seven pushes at _save in reverse order.
			if (context.ExecutionPosition != 0)
			{
				releaseIsSuccessful = (bool)context.PopObject();
				modLifetimeClient = (CModuleLifetimeClient)context.PopObject();
				mutex = (CoRoutineMutex)context.PopObject();
				provModId = (string)context.PopObject();
				response = (ClosePortResponse)context.PopObject();
				moduleLifetimeClient = (CModuleLifetimeClient)context.PopObject();
				portData = (OpenPortDataStorage.OpenPortData)context.PopObject();
			}
			switch (context.ExecutionPosition)
			{
				case 0: break;
				case 1: goto _1;
				case 2: goto _2;
				case 3: goto _3;
				case 4: goto _4;
				case 5: goto _5;
				case 6: goto _6;
				default: throw new ExecutionFinishedException();
			}

			// PortId is an external id from AddOpenPort; an id that is removed or unknown fails
			// the storage's assertion.
			portData = _OpenPorts.GetOpenPort ( PortId );

			// acquire provider module
			moduleLifetimeClient = _Collaborators.ModuleInformation.GetModuleLifetimeClient ( portData.ProviderModuleId );
			
			// forward ClosePortRequest() to provider module
			moduleLifetimeClient.Sequence_ClosePortRequest(
				context.NewChild(), 
				portData.ProvidedPortId);
			context.Yield();
			if (context.WaitForResponse(1))
				goto _save;
			context.BreakAfterYield = true;
			_1:

			context.ExecutionResult.UnhandledExceptions.Rethrow();
			// The port is removed only after the provider has answered, so it stays counted while
			// the close is in flight, and the provider's response code is forwarded even when it
			// reports failure.
			response = ClosePortResponse.FromResult(context.ExecutionResult);
			
			// unregister port request in internal list
			_OpenPorts.RemoveOpenPort ( PortId );
						
			// do not deregister part of dynamic module until DAS is deactivatedto prevent dynamic part to be shutdown
			// when DAS is closed Statemachine Dynamic Part is set to Deactivation state per default
			if (_Collaborators.DASStatemachineInformation.IsInState(DASStatemachineState.Deactivated))
				goto _answer;

			// enter critical section to stop ModuleLifetimeClient from being deregistered and shutdown
			// prevent sequential sharing race beetween ClosePortRequest() and OpenPortRequest() of a specific module
			provModId = portData.ProviderModuleId;
			// Both the direct path and the resume at position 2 reach _2, and every path from _2
			// that does not throw ends at _release, which releases this mutex.
			mutex = GetCritiacalSectionShutdownMutex(provModId);
			if (mutex.WaitOne(context.RequestIdentifier))
			{
				context.Yield();
				if (context.WaitForResponse(2))
					goto _save;
				context.BreakAfterYield = true;
			}
			_2:

			// verify port manager of module isn't used any more and open port count is 0
			if (!(_OpenPorts.OpenPortCountFromModule(portData.ProviderModuleId) == 0
				&& _OpeningPortsCounter.Value(portData.ProviderModuleId) == 0))
				goto _release;

			// acquire provider module
			modLifetimeClient = moduleLifetimeClient;
				
			// deactivate, shut down and deregister dynamic modules
			if (!_Collaborators.ModuleInformation.IsDynamicModule(provModId))
				goto _release;

			// Reached only when the provider has no open ports, has no opens in progress and is a
			// dynamic module.
			Log.Info(this, "Unused Module detected -- shut it down: " + provModId);	

			// State change to Unavailable (-> deactivate, release existing ModuleLifetimeclient and deregister)
			modLifetimeClient.Sequence_EnsureStateUnavailable(context.NewChild(), true);
			context.Yield();
			if (context.WaitForResponse(3))
				goto _save;
			context.BreakAfterYield = true;
			_3:
			context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (->Unavailable) for Module aborted: " + provModId);
			// The Boolean result of the child sequence decides below whether the module may return
			// to the active state.
			releaseIsSuccessful = context.ExecutionResult.ToBoolean();
					
			// now, decide if module is realy released or if it remains 
			// in state active
			_Collaborators.ModuleInformation.Sequence_RequestPersistencyFromModule(context.NewChild(), provModId);
			context.Yield();
			if (context.WaitForResponse(4))
				goto _save;
			context.BreakAfterYield = true;
			_4:
			context.ExecutionResult.UnhandledExceptions.Rethrow();

			// The module is made active again only if it was not released and something now needs
			// it: an open port, an open in progress, or a sequence waiting on this mutex, such as
			// a locked OpenPortRequest that arrived during the shutdown.
			if (!releaseIsSuccessful
				&& ((_OpenPorts.OpenPortCountFromModule(provModId) > 0)
				|| (_OpeningPortsCounter.Value(provModId) > 0)
				|| (mutex.SequencesWaiting())))					
			{
				// restore internal state 
				modLifetimeClient.Sequence_EnsureStateActive(context.NewChild(), false);
				context.Yield();
				if (context.WaitForResponse(5))
					goto _save;
				context.BreakAfterYield = true;
				// A resume at position 5 also jumps to _5, so this path skips both the released
				// state and the removal of the lifetime client.
				goto _5;
			}
			// if we reach this position, the dynamic module is no longer needed.
			// its port manager will be shutted down eventually
			modLifetimeClient.Sequence_EnsureStateReleased(context.NewChild(), false);
			context.Yield();
			if (context.WaitForResponse(6))
				goto _save;
			context.BreakAfterYield = true;
			_6:
			context.ExecutionResult.UnhandledExceptions.Rethrow(typeof(ApplicationServerException), "State Change (->Released) for Module aborted: " + provModId);
						
			// kind of Garbage collector for ModuleLifetimeClient objects
			_Collaborators.ModuleInformation.ReleaseModuleLifetimeClient(provModId);
			// The _5 and _release paths both end at the mutex release; the Deactivated path jumps
			// past it because it never took the mutex.
			_5:

			_release:
			mutex.ReleaseMutex();

			// The requester is taken from the stored port data, because the close request carries
			// only the port id.
			_answer:
			// acquire module application client and ClosePortResponse() callback
			appClient = _Collaborators.ModuleInformation.GetModuleApplicationClient(portData.RequesterModuleId);
			appClient.ClosePortResponse(RequestId, response.ResponseCode);
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;

			// The push order must be the exact reverse of the pops at the top of the method.
			_save:
			context.PushObject(portData);
			context.PushObject(moduleLifetimeClient);
			context.PushObject(response);
			context.PushObject(provModId);
			context.PushObject(mutex);
			context.PushObject(modLifetimeClient);
			context.PushObject(releaseIsSuccessful);
		}

		public void GetServiceRequest(int RequestId, int PortId, string RequesterModuleId, string PortName, Type ServiceName, IAbstractClient ServiceClient)
		{
			// The given service client is bound to the requester's call queue and passed to the
			// provider; the server that is found comes back through GetServiceResponse.
			this.Sequence_GetServiceRequest(new SequenceContext(_SequenceDomain), RequestId, PortId, RequesterModuleId, PortName, ServiceName, ServiceClient);
		}
		private void Sequence_GetServiceRequest(SequenceContext context, int RequestId, int PortId, string RequesterModuleId, string PortName, Type RequestersServiceName, IAbstractClient ServiceClient)
		{
			StartSequence(context, new SequenceFunction(Sequence_GetServiceRequest_Proxy), new object[] { RequestId, PortId, RequesterModuleId, PortName, RequestersServiceName, ServiceClient });
		}

		[SequenceImplementationFound]
		private void Sequence_GetServiceRequest_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_GetServiceRequest_Impl(context, (int)parameters[0], (int)parameters[1], (string)parameters[2], (string)parameters[3], (Type)parameters[4], (IAbstractClient)parameters[5]);
		}

		/// <summary>
		/// Yields for the provider to be available (1) and for its service (2).
		/// </summary>
		private void Sequence_GetServiceRequest_Impl(SequenceContext context, int RequestId, int PortId, string RequesterModuleId, string PortName, Type RequestersServiceName, IAbstractClient ServiceClient)
		{
			OpenPortDataStorage.OpenPortData        portData = null;
			string                           providerModName = null;
			string                           providerPortName = null;
			bool                             isConnected;
			BrinoLinException                   paramResult = BrinoLinException.Success;
			CModuleLifetimeClient            moduleLifetimeClient = null;
			GetServiceResponse         response;

			IAbstractServer              provider    = null;
			IMethodCallQueueInput        callQueue;
			IApplicationClient           appClient;
			Exception                    unhandledExceptions;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				moduleLifetimeClient = (CModuleLifetimeClient)context.PopObject();
				providerPortName = (string)context.PopObject();
				providerModName = (string)context.PopObject();
				portData = (OpenPortDataStorage.OpenPortData)context.PopObject();
			}
			switch (context.ExecutionPosition)
			{
				case 0: break;
				case 1: goto _1;
				case 2: goto _2;
				default: throw new ExecutionFinishedException();
			}

			// These preconditions are checked only on the first entry, because a resume jumps past
			// them.
			DbC.Require(this, RequesterModuleId != null, "RequestersModuleId not set");
			DbC.Require(this, RequestersServiceName != null, "RequestersServiceName not set");
			DbC.Require(this, _Collaborators.ModuleInformation != null, "_ModuleInformation undefined");
			DbC.Require(this, ServiceClient != null, "ServiceClient has wrong type: expected " + typeof(IAbstractClient) + " is: " + ServiceClient);

			// The port data supplies only the provider-side port id; the provider module and port
			// name are looked up again from the requester's wiring by PortName.
			portData = _OpenPorts.GetOpenPort(PortId);

			_Collaborators.ModuleInformation.LookupPortRequestInfoToPortProviderModule(RequesterModuleId, PortName, 
				out providerPortName, out providerModName, out isConnected);

			if (!isConnected)
				goto _notConnected;

			// Unlike OpenPortRequest, this looks up an existing lifetime client instead of
			// creating one.
			moduleLifetimeClient = _Collaborators.ModuleInformation.GetModuleLifetimeClient(providerModName);
			moduleLifetimeClient.Sequence_EnsureStateAvailable(context.NewChild(), false);
			context.Yield();
			if (context.WaitForResponse(1))
				goto _save;
			context.BreakAfterYield = true;
			_1:

			// create MethodCallQueue for Requester Module and forward it to provider module
			callQueue = _Collaborators.ModuleInformation.GetMessageCallQueue(RequesterModuleId);
			// Queue names join the instance id and the module id; for example, instance "A" and
			// module "M" give "A_M".
			ProxyFactory.SetServiceQueue(ServiceClient, callQueue, _InstanceId + "_" + RequesterModuleId);
						
			// forward get service request to porvider module
			moduleLifetimeClient.Sequence_GetServiceRequest(context.NewChild(), 
				portData.ProvidedPortId,
				RequesterModuleId,
				providerPortName,
				providerModName,
				RequestersServiceName,
				ServiceClient);
			context.Yield();
			if (context.WaitForResponse(2))
				goto _save;
			context.BreakAfterYield = true;
			_2:

			response = GetServiceResponse.FromResult(context.ExecutionResult);
			paramResult = response.ResponseCode;
			provider = response.ServiceServer;

			// when found -- create dedicated MethodCallQueue and forward it to requested server
			if (provider != null)
			{
				// The provider's server is bound to the provider module's call queue, mirroring
				// how the client was bound to the requester's queue.
				callQueue = _Collaborators.ModuleInformation.GetMessageCallQueue(providerModName);
				ProxyFactory.SetServiceQueue(provider, callQueue, _InstanceId + "_" + providerModName);
			}
			goto _answer;

			_notConnected:
			paramResult = new NotConnectedException();
			provider = null;

			_answer:
			appClient = _Collaborators.ModuleInformation.GetModuleApplicationClient(RequesterModuleId);
			DbC.Assert(this, appClient != null, "no ApplicationClient for Module");
			// A caught exception replaces any response code and clears the provider, so the
			// requester never receives a server together with an error from the sequence.
			unhandledExceptions = context.ExecutionResult.UnhandledExceptions.Catch();
			if (unhandledExceptions != null)
			{
				paramResult = new ApplicationServerException("GetServiceRequest failed -- errors during sequence", unhandledExceptions);
				provider = null;
			}
			appClient.GetServiceResponse(RequestId, paramResult, provider);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;

			// The push order must be the exact reverse of the pops at the top of the method.
			_save:
			context.PushObject(portData);
			context.PushObject(providerModName);
			context.PushObject(providerPortName);
			context.PushObject(moduleLifetimeClient);
		}

		public void ReleaseServiceRequest(int RequestId, int PortId, string RequesterModuleId, string PortName, System.Type ServiceName)
		{
			// The result reaches the requester only through ReleaseServiceResponse on its
			// application client.
			this.Sequence_ReleaseServiceRequest(new SequenceContext(_SequenceDomain), RequestId, PortId, RequesterModuleId, PortName, ServiceName);
		}
		internal void Sequence_ReleaseServiceRequest(SequenceContext context, int RequestId, int PortId, string RequesterModuleId, string PortName, System.Type ServiceName)
		{
			StartSequence(context, new SequenceFunction(Sequence_ReleaseServiceRequest_Proxy), new object[] { RequestId, PortId, RequesterModuleId, PortName, ServiceName });
		}

		[SequenceImplementationFound]
		private void Sequence_ReleaseServiceRequest_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ReleaseServiceRequest_Impl(context, (int)parameters[0], (int)parameters[1], (string)parameters[2], (string)parameters[3], (Type)parameters[4]);
		}

		/// <summary>
		/// Yields for the provider to be available or unavailable (1) and for its release (2).
		/// </summary>
		private void Sequence_ReleaseServiceRequest_Impl(SequenceContext context, int RequestId, int PortId, string RequesterModuleId, string PortName, System.Type ServiceName)
		{
			string                              provModName = null;
			string                              provPortName = null;
			bool                                isConnected;
			BrinoLinException                      paramResult = BrinoLinException.Success;
			OpenPortDataStorage.OpenPortData    portData = null;
			CModuleLifetimeClient               moduleLifetimeClient = null;
			IApplicationClient                  appClient;
			Exception                           unhandledExceptions;

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				moduleLifetimeClient = (CModuleLifetimeClient)context.PopObject();
				portData = (OpenPortDataStorage.OpenPortData)context.PopObject();
				provPortName = (string)context.PopObject();
				provModName = (string)context.PopObject();
			}
			switch (context.ExecutionPosition)
			{
				case 0: break;
				case 1: goto _1;
				case 2: goto _2;
				default: throw new ExecutionFinishedException();
			}

			// The lookup comes before the port data is read, and GetOpenPort asserts on the id
			// even when the port turns out not to be connected.
			_Collaborators.ModuleInformation.LookupPortRequestInfoToPortProviderModule(RequesterModuleId, PortName, out provPortName, out provModName, out isConnected);
			portData = _OpenPorts.GetOpenPort(PortId);
			if (!isConnected)
			{
				paramResult = new NotConnectedException();
				goto _answer;
			}
			moduleLifetimeClient = _Collaborators.ModuleInformation.GetModuleLifetimeClient(provModName);
			// This waits for the available-or-unavailable state rather than for available only, as
			// GetServiceRequest does.
			moduleLifetimeClient.Sequence_EnsureStateAvailableOrUnavailable(context.NewChild(), false);
			context.Yield();
			if (context.WaitForResponse(1))
				goto _save;
			context.BreakAfterYield = true;
			_1:

			// forward release service request to provider module
			moduleLifetimeClient.Sequence_ReleaseServiceRequest(context.NewChild(), 
				portData.ProvidedPortId,
				RequesterModuleId,
				provPortName,
				provModName,
				ServiceName);
			context.Yield();
			if (context.WaitForResponse(2))
				goto _save;
			context.BreakAfterYield = true;
			_2:

			_answer:
			// obtain module application client callback
			appClient = _Collaborators.ModuleInformation.GetModuleApplicationClient(RequesterModuleId);
			DbC.Assert(this, appClient != null, "no ApplicationClient for Module");
			
			// An exception from either child sequence replaces paramResult here, including a
			// NotConnectedException set earlier.
			unhandledExceptions = context.ExecutionResult.UnhandledExceptions.Catch();
			if (unhandledExceptions != null)
				paramResult = new ApplicationServerException("ReleaseServiceRequest failed -- errors during sequence", unhandledExceptions);
			appClient.ReleaseServiceResponse(RequestId, paramResult);
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;

			// The push order must be the exact reverse of the pops at the top of the method.
			_save:
			context.PushObject(provModName);
			context.PushObject(provPortName);
			context.PushObject(portData);
			context.PushObject(moduleLifetimeClient);
		}

		/// <summary>
		/// Starts a sequence function on the context, a new one where none is given.
		/// </summary>
		private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, object[] sequenceParameters)
		{
			// A null context is replaced by one built without the domain argument, unlike the
			// contexts created by the public methods.
			if (context == null) context = new SequenceContext();
			// A context whose sequence has finished cannot be reused; callers must pass a new
			// context or null.
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}

		#endregion
	}
}
