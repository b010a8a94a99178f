/*
 * Binds the abstract DAS transitions to the lifetime client, persistence management, module
 * information and module group management, and runs slow work as resumable sequences. The
 * collaborators are set through PreInitSetRequiredParts before events arrive. Events enter through
 * SendAndExecute, which serialises callers and runs the base machine. Setup, release and
 * persistent-data reads each start a sequence. Each sequence calls a child sequence, may suspend
 * by saving its locals on the context, and on completion answers the client; setup and release
 * also send SetupFinished back into the machine.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using PrireLin.Infrastructure.Statemachine;

using PrireLin.Infrastructure.Exceptions;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Components.DeviceApplicationServer.LifetimeServer.PersistenceManagement;
using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
using BrinoLin.Components.DeviceApplicationServer.ModuleGroupManagement;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;


using SequenceContext = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext;

namespace BrinoLin.Components.DeviceApplicationServer.LifetimeServer.DASStatemachine {
	public class CDASStatemachine : CAbstractDASStatemachine {

		private IApplicationLifetimeClient _appLifetimeClient;
		private CPersistenceManagement _persistenceManagement;
		private CModuleInformation _moduleInformation;
		private CModuleGroupManagement _moduleGroupManagement;
		/// <summary>
		/// Holds the request id, border module name and init data from
		/// InitializeApplicationRequest, plus the setup result. The action fills it; the
		/// SetupApplication sequence and the exit handler that answers the client read it.
		/// </summary>
		private sPendingInitStageStorage _pendingInitApplication;
		/// <summary>
		/// Set once from the instance id, e.g. "Dev7" gives "Dev7.DAS". It is the domain of the
		/// contexts passed to the sequences and is also returned as InstanceName.
		/// </summary>
		private readonly string _sequenceDomain;
		/// <summary>
		/// Nesting depth of SendAndExecute; only the outermost call, at level 0, runs base.Execute.
		/// </summary>
		private int RecursionLevel;

		public CDASStatemachine(string InstanceId) {
			LogTrace.Method.Enter(this, "Constructor");
			_sequenceDomain = InstanceId + ".DAS";
		}

		#region PreInitialize

		/// <summary>
		/// Must be called before the first event that reaches an action, since the actions and
		/// sequences call these objects without null checks.
		/// </summary>
		public void PreInitSetRequiredParts(IApplicationLifetimeClient	                     LifetimeClient		 ,
		                                    CPersistenceManagement						     PersistenceManagement,
		                                    CModuleGroupManagement							 ModuleGroupManagement,
		                                    CModuleInformation	 							 ModuleInformation)
		{
			_appLifetimeClient          = LifetimeClient        ;
			_persistenceManagement       = PersistenceManagement       ;
			_moduleGroupManagement = ModuleGroupManagement;
			_moduleInformation    = ModuleInformation   ;
		}

		public void Initialize() {
		}

		#endregion

		#region Functions from StateMachines

		/// <summary>
		/// Putes the new event in Stack, and, if the internal loop is not
		/// running that is, the engine leisures, then the internalExecution
		/// Procedure is started.
		/// </summary>
		/// <param name="eventId">EventId, which should be putted to Stack</param>
		/// <param name="args"> list of parameters, which should given on the Stack</param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public CoDIAException SendAndExecute(int eventId, params object[] args) {
			// Synchronized locks the instance, so a sequence finishing on another thread waits
			// while an event runs. A call from inside Execute on the same thread re-enters the
			// lock, and RecursionLevel then stops it from calling Execute again, so it only queues
			// its event. Such nested calls always return Success.
			CoDIAException result = CoDIAException.Success;

		    this.Send(eventId, args);

		    if (this.RecursionLevel == 0) {
		        this.RecursionLevel++;
		        bool validEvent = base.Execute();
		        this.RecursionLevel--;
		        // When Execute reports the event as not valid, the caller gets a
		        // ServerStateMachineException. The machine is also sent SetErrorState, which
		        // expected and all its substates handle.
		        if (!validEvent) {
		            string message = "DAS-Statemachine: event in wrong state -- goto ErrorState. Last _sent_ (not _dispatched_) event: " + eventId + " in state " + this.CurrentStateID;

		            Log.Error(this, message, null);
		            result = new ServerStateMachineException(message);
		            this.Send(EventId.SetErrorState, new object[0]);
		            validEvent = base.Execute();
		            DbC.Assert(this, validEvent, "impossible to set error state");
		        }
		    }

			LogTrace.Method.StateMachineSignalExit(this, EventId.ToString(eventId), args);
			return result;
		}

		/// <summary>
		/// A null context is replaced by one created with no arguments. A disposed context is
		/// refused because a finished sequence cannot run again. The function is stored in the
		/// context before CoRoutine.ExecuteSequence starts it with the parameters.
		/// </summary>
		private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, object[] sequenceParameters) {
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}
		
		#endregion
		
		
		#region Acions


		/// <summary>
		/// Expects exactly the request id and reports success at once; no further initialisation
		/// happens here.
		/// </summary>
		protected override void ActionInitializeResponse_true(object[] args) {
			DbC.Assert(this, args.Length == 1, "wrong parameter count");
			int RequestId = (int) args[0];
			_appLifetimeClient.InitializeResponse(RequestId, CoDIAException.Success);
		} 
		
		/// <summary>
		/// Only stores the request; EntryHandler_SetupApplication reads these fields, so they must
		/// be set before that state is entered. The args are request id, border module name and
		/// init data, in that order, and are not checked.
		/// </summary>
		protected override void ActionInitializeApplicationRequest(object[] args) {
			int RequestId = (int) args[0];
			string BorderModuleName    = (string) args[1];
			object BorderModuleInitializationData = args[2]		 ;
			_pendingInitApplication.RequestId = RequestId;
			_pendingInitApplication.BorderModuleInitializationData = BorderModuleInitializationData;
			_pendingInitApplication.BorderModuleName    = BorderModuleName	;
		}
		protected override void ActionInitializeApplicationResponse(object[] args) {
		}
		/// <summary>
		/// Only checks that all modules are gone; released is entered next, and its entry handler
		/// leads on to dispose.
		/// </summary>
		protected override void ActionReleaseModule(object[] args) {
			_moduleInformation.CheckAllModulesGone();
		}
		/// <summary>
		/// Served in any substate of data_available as an internal transition. The answer is sent
		/// later by the sequence, not here.
		/// </summary>
		protected override void ActionGetPersistentDataResponse(object[] args) {
			DbC.Require(this, args.Length == 1             , "wrong parameter count");
			DbC.Require(this, args[0] is int, "expect int");
			int id 			  = (int)    args[0]		  ;
			Sequence_GetPersistentData(new SequenceContext(_sequenceDomain), id);
		}

	    private void Sequence_GetPersistentData(SequenceContext context, int RequestId) {
			StartSequence(context, new SequenceFunction(Sequence_GetPersistentData_Proxy_67F56A7A), new object[] { RequestId });
	    }

	    /// <summary>
	    /// Resumable body. Position 0 is the first run, position 1 is the resume after the child
	    /// sequence answered, and anything larger throws. Locals are pushed before suspending and
	    /// popped in reverse order on resume: EncodedData, ApplicationVersion, EncodingVersion and
	    /// Result are pushed, and Result is popped first.
	    /// </summary>
	    private void Sequence_GetPersistentData_Impl_67F56A7A(SequenceContext context, int RequestId) {
			byte[] EncodedData = null;
			int ApplicationVersion = 0;
			int EncodingVersion = 0;
			CoDIAException Result = null;
			if (context.ExecutionPosition<0){throw new ExecutionNotStartedException();}
			context.ExecutionState=SequenceContext.SequenceExecutionState.workingInCaller;
			if (context.ExecutionPosition!=0){
			  Result=(CoDIAException)context.PopObject();
			  EncodingVersion=(int)context.PopObject();
			  ApplicationVersion=(int)context.PopObject();
			  EncodedData=(byte[])context.PopObject();
			} 
			if (context.ExecutionPosition!=1){
			  if (context.ExecutionPosition>1){throw new ExecutionFinishedException();}
			    if (AutomaticBreakpoints.ProcessAtomaticBreak (context)){Debugger.Break();}
			  _persistenceManagement.Sequence_GetPersistentData(context.NewChild());
			  context.Yield();
			  // If the child has not answered yet, the locals and request id are saved in the
			  // context and the method returns; a later run through the proxy resumes at position
			  // 1. Otherwise it falls through and reads the result in this same call.
			  if (context.WaitForResponse(1)) {
			    context.PushObject(EncodedData);
			    context.PushObject(ApplicationVersion);
			    context.PushObject(EncodingVersion);
			    context.PushObject(Result);
			    context.SequenceParameters[0]=RequestId;
			    return;
			  }
			  context.BreakAfterYield=true;
			} 
			if (AutomaticBreakpoints.ProcessAtomaticBreak (context)){Debugger.Break();}
			// The child must answer with three values: encoded data, application version and
			// encoding version. Any exception it left unhandled becomes Result, which the client
			// receives along with the data.
			context.ExecutionResult.Result.AssertResponseParameters(3);
			EncodedData=(byte[])context.ExecutionResult.ResponseParameters[0];
			ApplicationVersion=(int)context.ExecutionResult.ResponseParameters[1];
			EncodingVersion=(int)context.ExecutionResult.ResponseParameters[2];
			Result=context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
		    _appLifetimeClient.GetPersistentDataResponse(RequestId, Result, EncodedData, ApplicationVersion, EncodingVersion);

			context.ExecutionState=SequenceContext.SequenceExecutionState.finished;
	    }


		/// <summary>
		/// Registered as the sequence function. It unpacks the request id from SequenceParameters
		/// on every run, which is why the Impl writes the id back before suspending.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_GetPersistentData_Proxy_67F56A7A(SequenceContext context) {
			object[] sequenceParameters = context.SequenceParameters;
			int RequestId=(int)sequenceParameters[0];
	    	Sequence_GetPersistentData_Impl_67F56A7A(context, RequestId);
		}

		/// <summary>
		/// Expects request id and module name, and always answers with success and whatever
		/// GetControlFactory returns for that name.
		/// </summary>
		protected override void ActionGetControlFactory(object[] args) {
			DbC.Require(this, args.Length == 2, "Wrong Parametercount");
			DbC.Require(this, args[0] is int   , "int expected"   );
			DbC.Require(this, args[1] is string, "string expected");
			int RequestId = (int)    args[0];
			string ModuleName  = (string) args[1];
			_appLifetimeClient.GetControlFactoryResponse(RequestId, CoDIAException.Success, _moduleInformation.GetControlFactory(ModuleName));
		}
		
		/// <summary>
		/// The finally block gives the client exactly one answer: success, or an
		/// ApplicationServerException wrapping the failure.
		/// </summary>
		protected override void ActionSetDefaultDataResponse(object[] args) {
			DbC.Assert(this, args.Length == 1, "parameter count wrong");
			int RequestId = (int) args[0];
			CoDIAException result = CoDIAException.Success;
			try {
				_persistenceManagement.SetDefaultData();
			} catch(Exception ex) {
				result = new ApplicationServerException("set default data for whole Application failed", ex);
			} finally {
				_appLifetimeClient.SetDefaultDataResponse(RequestId, result);
			}
		}
		 
		/// <summary>
		/// The args hold request id, data, application version, encoding version and a section
		/// dictionary, in that order. As with default data, failures are wrapped and answered in
		/// finally instead of being thrown.
		/// </summary>
		protected override void ActionSetPersistentDataResponse(object[] args) {						  
			DbC.Assert(this, args.Length == 5, "parameter count wrong");
			int RequestId    				 = (int)   		args[0];
			byte[] bearbeiteteDaten		 = (byte[])			args[1];
			int AppVersion           = (int)    		args[2];
			int EncVersion           = (int)    		args[3];
			IDictionary	Section                    = 
				(IDictionary)  	args[4];
			CoDIAException result = CoDIAException.Success;
			try {
				_persistenceManagement.SetPersistentDataAnyFormat(bearbeiteteDaten, AppVersion,EncVersion ,Section) ;
			} catch(Exception ex) {
				result = new ApplicationServerException("set persistent data for whole Application failed", ex);
			} finally {
				_appLifetimeClient.SetPersistentDataResponse(RequestId,result);
			}
		}

		#endregion

		#region Entry Handler

		struct sPendingInitStageStorage {
			public						   int				RequestId				   	       ;
			public						   CoDIAException	Result								   ;
			public						   string	        BorderModuleName		       ;
			public						   object	        BorderModuleInitializationData         ;
		}

		/// <summary>
		/// Uses Send without executing because this runs during the machine's own execution; the
		/// queued dispose then takes released to disposed.
		/// </summary>
		protected override void EntryHandler_released() {
			Send(EventId.dispose, new object[0]);
		}

		/// <summary>
		/// Drops the lifetime client and persistence management, so no event after disposal may
		/// reach an action that uses them.
		/// </summary>
		protected override void EntryHandler_disposed() {
			_appLifetimeClient = null;
			_persistenceManagement = null;
			LogTrace.Method.TerminateNormally(this, "Disposed");
		}

		/// <summary>
		/// Starts the module group setup with the border module data stored by
		/// ActionInitializeApplicationRequest.
		/// </summary>
		protected override void EntryHandler_SetupApplication() {
			Sequence_SetupApplication(new SequenceContext(_sequenceDomain));
		}

	    private void Sequence_SetupApplication(SequenceContext context) {
			StartSequence(context, new SequenceFunction(Sequence_SetupApplication_Proxy_3B0E2056), new object[0]);
	    }

	    /// <summary>
	    /// Follows the same resume pattern as the persistent-data sequence, with e and args as the
	    /// saved locals. When setup is done, the result is kept in _pendingInitApplication and sent
	    /// back as SetupFinished. On success the guard moves the machine to ApplicationServices,
	    /// and the exit handler answers the client.
	    /// </summary>
	    private void Sequence_SetupApplication_Impl_3B0E2056(SequenceContext context) {
			CoDIAException e = null;
			object[] args = null;
			if (context.ExecutionPosition<0){throw new ExecutionNotStartedException();}
			context.ExecutionState=SequenceContext.SequenceExecutionState.workingInCaller;
			if (context.ExecutionPosition!=0){
			  args=(object[])context.PopObject();
			  e=(CoDIAException)context.PopObject();
			} 
			if (context.ExecutionPosition!=1){
			  if (context.ExecutionPosition>1){throw new ExecutionFinishedException();}
			    if (AutomaticBreakpoints.ProcessAtomaticBreak (context)){Debugger.Break();}
			  _moduleGroupManagement.Sequence_SetupApplication(context.NewChild(), _pendingInitApplication.BorderModuleName, _pendingInitApplication.BorderModuleInitializationData);
			  context.Yield();
			  if (context.WaitForResponse(1)) {
			    context.PushObject(e);
			    context.PushObject(args);
			    return;
			  }
			  context.BreakAfterYield=true;
			} 
			if (AutomaticBreakpoints.ProcessAtomaticBreak (context)){Debugger.Break();}
			e=context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
			_pendingInitApplication.Result = e;
			int EventId = CAbstractDASStatemachine.EventId.SetupFinished;
			args = new object[1];
			args[0] = e;
			// If the setup finished while the entry handler was still running, this is a nested
			// call and only queues the event.
			this.SendAndExecute(EventId, args);

			context.ExecutionState=SequenceContext.SequenceExecutionState.finished;
		}


		/// <summary>
		/// Setup takes no parameters, so the proxy only forwards the context.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_SetupApplication_Proxy_3B0E2056(SequenceContext context) {
			object[] sequenceParameters = context.SequenceParameters;
	    	Sequence_SetupApplication_Impl_3B0E2056(context);
		}

		/// <summary>
		/// Runs when SetupApplication is left and answers InitializeApplicationRequest with the
		/// stored result. The sequence stores that result before sending SetupFinished.
		/// </summary>
		protected override void ExitHandler_SetupApplication() {
			_appLifetimeClient.InitializeApplicationResponse(_pendingInitApplication.RequestId, _pendingInitApplication.Result);
		}

		#endregion


		#region Action

		/// <summary>
		/// Starts the module group release under a new context, with the request id carried as the
		/// sequence parameter.
		/// </summary>
		protected override void ActionReleaseApplicationRequest(object[] args) {
			int RequestId = (int)args[0];
			Sequence_ReleaseApplication(new SequenceContext(_sequenceDomain), RequestId);
		}

	    private void Sequence_ReleaseApplication(SequenceContext context, int requestId) {
			StartSequence(context, new SequenceFunction(Sequence_ReleaseApplication_Proxy_883739C7), new object[] { requestId });
	    }

	    /// <summary>
	    /// Unlike setup, the client is answered here directly with the release result.
	    /// SetupFinished is sent afterwards, and its guard leads to stopped only on success.
	    /// </summary>
	    private void Sequence_ReleaseApplication_Impl_883739C7(SequenceContext context, int requestId) {
			CoDIAException e = null;
			object[] args = null;
			if (context.ExecutionPosition<0){throw new ExecutionNotStartedException();}
			context.ExecutionState=SequenceContext.SequenceExecutionState.workingInCaller;
			if (context.ExecutionPosition!=0){
			  args=(object[])context.PopObject();
			  e=(CoDIAException)context.PopObject();
			} 
			if (context.ExecutionPosition!=1){
			  if (context.ExecutionPosition>1){throw new ExecutionFinishedException();}
			    if (AutomaticBreakpoints.ProcessAtomaticBreak (context)){Debugger.Break();}
			  _moduleGroupManagement.Sequence_ReleaseApplication(context.NewChild());
			  context.Yield();
			  if (context.WaitForResponse(1)) {
			    context.PushObject(e);
			    context.PushObject(args);
			    context.SequenceParameters[0]=requestId;
			    return;
			  }
			  context.BreakAfterYield=true;
			} 
			if (AutomaticBreakpoints.ProcessAtomaticBreak (context)){Debugger.Break();}
			e=context.ExecutionResult.UnhandledExceptions.CatchCoDIA();
			_appLifetimeClient.ReleaseApplicationResponse(requestId,e);
			int EventId = CAbstractDASStatemachine.EventId.SetupFinished;
			args = new object[1];
			args[0] = e;
			this.SendAndExecute(EventId, args);

			context.ExecutionState=SequenceContext.SequenceExecutionState.finished;
	    }


		/// <summary>
		/// Restores the request id from SequenceParameters, where the Impl saves it before
		/// suspending.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_ReleaseApplication_Proxy_883739C7(SequenceContext context) {
			object[] sequenceParameters = context.SequenceParameters;
			int requestId=(int)sequenceParameters[0];
	    	Sequence_ReleaseApplication_Impl_883739C7(context, requestId);
		}

		#endregion
		#region Guards..........

		/// <summary>
		/// Takes the first argument as a CoDIAException, so an argument of any other type becomes
		/// null, and compares it with CoDIAException.Success. Setup and release both send their
		/// result here.
		/// </summary>
		protected override bool Guard_SetupFinished(object[] args) {
			CoDIAException result = args[0] as CoDIAException;
			return result == CoDIAException.Success;
		}
		#endregion

		#region Virtual Functions From State Machines

		/// <summary>
		/// Returns the sequence domain, e.g. "Dev7.DAS", as the instance name.
		/// </summary>
		public override string InstanceName() {
			return _sequenceDomain;
		}

		#endregion
	}
}
