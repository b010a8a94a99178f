/*
 * Handles communication management calls for a hosted device type manager: enabling, releasing and
 * preparing to release communication, and starting connect requests. Each management call first
 * answers the caller through the outgoing call adapter and then notifies other parties: either
 * every transaction management service, or each open parent connection. Preparing to release is a
 * resumable sequence. It sends a closing notification once per parent connection, then waits until
 * every connect sequence has finished. Connect requests run in their own sequence domain so that
 * the release sequence can wait for that domain to become empty.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Test.Unit.Components.Hosts.FDT12Host.FDT.DTMBusinessObject;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	internal partial class CommunicationManagerActionLayer
	{
		/// <summary>
		/// Starts with communication disabled, no release prepared and empty parent and child
		/// connection collections. The three sequence domain names come from one host-specific base
		/// name: with a base of "X", connect sequences run in "X-Connect" and pending translations
		/// in "X-PendingTranslations".
		/// </summary>
		public CommunicationManagerActionLayer( HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter )
		{
			DbC.RequireParameterNotNull(this, hostRuntimeInformation);
			DbC.RequireParameterNotNull(this, fdtOutgoingCallAdapter);

			_communicationIsEnabled = false;
			_preparedToReleaseCommunication = false;
			_invokeIdContainer = new InvokeIdContainer();
			_commRefRecordCollectionParent = new CommRefRecordCollection();
			_commRefRecordCollectionChild = new CommRefRecordCollection();

			_fdtOutgoingCallAdapter = fdtOutgoingCallAdapter;
			_hostRuntimeInformation = hostRuntimeInformation;

			_sequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "CommunicationManager");
			_pendingTransactionTranslationsSequenceDomainName = _sequenceDomainName + "-PendingTranslations";
			_connectSequencesDomainName = _sequenceDomainName + "-Connect";
		}

		#region Properties

		/// <summary>
		/// The service collection must be assigned before SetCommunication or ReleaseCommunication
		/// is called, because both enumerate its Values and would throw on a null collection.
		/// </summary>
		public TransactionManagementProvidedServiceCollection TransactionManagementServices
		{
			set { _transactionManagementServices = value;}
		}

		public TransactionManagementClient TransactionManagementClientRef
		{
			set { _transactionManagementClient = value;}
		}

		public FdtCommunicationTranslationClient ParentTranslationClientRef
		{
			set { _parentTranslationClient = value;}
		}

		public FdtCommunicationTranslationClient ChildTranslationClientRef
		{
			set { _childTranslationClient = value;}
		}

	    /// <summary>
	    /// Becomes true only after SetCommunication has notified all services, so it still reads
	    /// false while those notifications run.
	    /// </summary>
	    public bool CommunicationIsEnabled => _communicationIsEnabled;

	    internal ISignalConnector CommunicationConnector
		{
			set { _communicationConnector = value; }
		}

		/// <summary>
		/// Counts parent-side connection records only; child records are not included.
		/// </summary>
		internal int NumberOfConnections
		{
			get
			{
				return _commRefRecordCollectionParent.Count;
			}
		}

		#endregion

		#region communication management service

		/// <summary>
		/// Answers the request with success before notifying anything, then sends
		/// CommunicationEnabledNotification to each transaction management service. The enabled
		/// flag is set only after all notifications have been sent. Any pending release preparation
		/// is cancelled first.
		/// </summary>
		internal void SetCommunication(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			LogTrace.Communication.Enter(this, "SetCommunication", callRuntimeInformation);

			_preparedToReleaseCommunication = false;
			var response = callRuntimeInformation.CreateResponse(true);
			_fdtOutgoingCallAdapter.Execute(callIdentifier, response);

			var notificationRuntimeInformation = new CallRuntimeInformation(CoDIASignals.ParentCommunicationPort.CommunicationManagementService.CommunicationEnabledNotification);

			foreach (TransactionManagementProvidedService tmpService in _transactionManagementServices.Values)
			{
				LogTrace.Communication.Call(this,"SetCommunication");

				tmpService.Execute(callIdentifier, notificationRuntimeInformation);
			}

			_communicationIsEnabled = true;

			LogTrace.Communication.TerminateNormally(this, "SetCommunication", response);
		}

		/// <summary>
		/// Mirrors SetCommunication with CommunicationDisabledNotification. Both the enabled and
		/// prepared flags are cleared only after every service has been notified.
		/// </summary>
		public void ReleaseCommunication(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			LogTrace.Communication.Enter(this, "ReleaseCommunication", callRuntimeInformation);

			var response = callRuntimeInformation.CreateResponse(true);
			_fdtOutgoingCallAdapter.Execute(callIdentifier, response);

			var notificationRuntimeInformation = new CallRuntimeInformation(CoDIASignals.ParentCommunicationPort.CommunicationManagementService.CommunicationDisabledNotification);

			foreach (TransactionManagementProvidedService tmpService in _transactionManagementServices.Values)
			{
				LogTrace.Communication.Call(this,"ReleaseCommunication");

				tmpService.Execute(callIdentifier, notificationRuntimeInformation);
			}

			_communicationIsEnabled = false;
			_preparedToReleaseCommunication = false;

			LogTrace.Communication.TerminateNormally(this, "ReleaseCommunication", response);
		}

		/// <summary>
		/// Every call gets a fresh context in the main sequence domain, so a new release
		/// preparation never resumes an earlier one.
		/// </summary>
		public void PrepareToReleaseCommunication(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			Sequence_PrepareToReleaseCommunication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
		}

		/// <summary>
		/// A resumable body. Position 0 is the first entry and position 1 is the re-entry after the
		/// wait for connect sequences. On re-entry, the locals saved before the yield are restored
		/// by popping in the reverse order of the pushes.
		/// </summary>
		private void Sequence_PrepareToReleaseCommunication_Impl_58109AB9(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			CallRuntimeInformation response = default(CallRuntimeInformation);
			bool normalRelease = default(bool);
			bool repeatNotification = default(bool);
			CommRefRecord commRefRecord = default(CommRefRecord);
			object[] notificationParameters = default(object[]);
			CallRuntimeInformation notificationRuntimeInformation = default(CallRuntimeInformation);
			WaitSequenceDomainEmpty step1 = default(WaitSequenceDomainEmpty);
			object[] param_CallRuntimeInformation = default(object[]);
			object[] param_CallIdentifier = default(object[]);
			System.Collections.IEnumerator CommRefRecordEnumerator = default(System.Collections.IEnumerator);
			object[] param_connectConnectionSlot = default(object[]);
			System.IDisposable IDisposable = default(System.IDisposable);
			object[] param_connectAttributes = default(object[]);
			
			if( context.ExecutionPosition < 0 )
			  throw new ExecutionNotStartedException();
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			
			if( context.ExecutionPosition != 0 )
			  {
			    param_connectAttributes = (object[])context.PopObject();
			    IDisposable = (System.IDisposable)context.PopObject();
			    param_connectConnectionSlot = (object[])context.PopObject();
			    CommRefRecordEnumerator = (System.Collections.IEnumerator)context.PopObject();
			    param_CallIdentifier = (object[])context.PopObject();
			    param_CallRuntimeInformation = (object[])context.PopObject();
			    step1 = (WaitSequenceDomainEmpty)context.PopObject();
			    notificationRuntimeInformation = (CallRuntimeInformation)context.PopObject();
			    notificationParameters = (object[])context.PopObject();
			    commRefRecord = (CommRefRecord)context.PopObject();
			    repeatNotification = (bool)context.PopObject();
			    normalRelease = (bool)context.PopObject();
			    response = (CallRuntimeInformation)context.PopObject();
			  }
			
			// Only the two positions exist; a later position means the sequence has already
			// completed.
			if( context.ExecutionPosition > 1 )
			  throw new ExecutionFinishedException();
			
			// These steps run only on first entry, so the success response is sent once and is
			// kept through any resume for the final log.
			if( context.ExecutionPosition == 0 )
			{
			   if( AutomaticBreakpoints.ProcessAtomaticBreak(context) )
			      System.Diagnostics.Debugger.Break();
			   LogTrace.Communication.Enter(this, "PrepareToReleaseCommunication", callRuntimeInformation);

			   _preparedToReleaseCommunication = true;

			   response = callRuntimeInformation.CreateResponse(true);
			   _fdtOutgoingCallAdapter.Execute(callIdentifier, response);

			   // Stays true only if no parent connection existed on any pass. It decides whether
			   // the host is told that release preparation is complete.
			   normalRelease = true;
			}
			else
			{
			   if( AutomaticBreakpoints.ProcessAtomaticBreak(context) )
			      System.Diagnostics.Debugger.Break();
			}

			// Repeats after each wait, because connections can open while connect sequences
			// finish. Example: one record is notified on the first pass; after the wait a second
			// record exists, and only that one is notified on the next pass.
			do
			{
			   repeatNotification = false;
			   if (_commRefRecordCollectionParent.Count > 0)
			   {
			      CommRefRecordEnumerator = _commRefRecordCollectionParent.Values.GetEnumerator();
			      try
			      {
			         while (CommRefRecordEnumerator.MoveNext())
			         {
			            commRefRecord = (CommRefRecord) CommRefRecordEnumerator.Current;
			            
			            param_connectConnectionSlot = new object[1];
			            param_connectConnectionSlot[0] = commRefRecord.Handle;
			            notificationParameters = param_connectConnectionSlot;
			            
			            if (!commRefRecord.ConnectionHasBeenNotifiedAsClosed())
			            {
			               notificationRuntimeInformation = new CallRuntimeInformation(CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ConnectionClosingNotification, notificationParameters);
			               LogTrace.Communication.Call(this, "ConnectionClosingNotification");
			               // Marked before the notification executes, so later passes and
			               // re-entries skip this record and each connection is notified once.
			               commRefRecord.MarkConnectionClosedNotification();
			               
			               commRefRecord.ProvidedService.Execute(callIdentifier, notificationRuntimeInformation);
			            }
			         }
			      }
			      finally
			      {
			         // Non-generic enumerators need not implement IDisposable, so disposal happens
			         // only when the cast succeeds.
			         IDisposable = CommRefRecordEnumerator as System.IDisposable;
			         if (IDisposable != null) IDisposable.Dispose();
			      }
			      
			      normalRelease = false;
			   }

			   // Waits only when connect sequences are still running in the connect domain; with
			   // an empty domain the loop ends after this pass.
			   step1 = new WaitSequenceDomainEmpty(_connectSequencesDomainName);
			   if (!BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.SequenceDomains.IsEmptyDomain(_connectSequencesDomainName))
			   {
			      step1.Sequence_WaitUntilDomainEmpty(context.NewChild());
			      
			      context.Yield();
			      // When the wait has to be suspended, the locals are saved in a fixed order that
			      // the restore block pops in reverse. The call arguments are also written back so
			      // that the proxy can pass them again when the sequence resumes.
			      if( context.WaitForResponse(1) )
			      {
			         context.PushObject(response);
			         context.PushObject(normalRelease);
			         context.PushObject(repeatNotification);
			         context.PushObject(commRefRecord);
			         context.PushObject(notificationParameters);
			         context.PushObject(notificationRuntimeInformation);
			         context.PushObject(step1);
			         context.PushObject(param_CallRuntimeInformation);
			         context.PushObject(param_CallIdentifier);
			         context.PushObject(CommRefRecordEnumerator);
			         context.PushObject(param_connectConnectionSlot);
			         context.PushObject(IDisposable);
			         context.PushObject(param_connectAttributes);
			         
			         context.SequenceParameters[0] = callIdentifier;
			         context.SequenceParameters[1] = callRuntimeInformation;
			         return;
			      }
			      // Reached when the wait completed without suspending; setting repeatNotification
			      // runs the notification pass once more before the domain is checked again.
			      context.BreakAfterYield = true;
			      
			      if( AutomaticBreakpoints.ProcessAtomaticBreak(context) )
			         System.Diagnostics.Debugger.Break();
			      repeatNotification = true;
			   }
			} while (repeatNotification);
			
			// Completion is reported only for a release with no parent connections and when
			// _commDtmParentCommActive is false; otherwise nothing further is started here.
			if (normalRelease && _commDtmParentCommActive == false)
			{
			   LogTrace.Communication.Call(this, "OnPreparedToReleaseCommunication", _hostRuntimeInformation.DtmReference);
			   Sequence_OnPreparedToReleaseCommunicationRequest(new SequenceContext(_sequenceDomainName), _hostRuntimeInformation.DtmReference);
			}
			
			LogTrace.Communication.TerminateNormally(this, "PrepareToReleaseCommunication", response);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		/// <summary>
		/// Adapts the generic sequence callback to the typed body by reading the integer call
		/// identifier from slot 0 and the call information from slot 1.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_PrepareToReleaseCommunication_Proxy_58109AB9(SequenceContext context)
		{
			object[] param = context.SequenceParameters;
			Sequence_PrepareToReleaseCommunication_Impl_58109AB9(context, (int)param[0], (CallRuntimeInformation)param[1]);
		}
		
		/// <summary>
		/// A null context is replaced with a default one, while a disposed context is rejected. The
		/// proxy and the two packed arguments are then handed to the coroutine executor.
		/// </summary>
		private void Sequence_PrepareToReleaseCommunication(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			SequenceFunction function = new SequenceFunction(Sequence_PrepareToReleaseCommunication_Proxy_58109AB9);
			
			if( context == null )
			  context = new SequenceContext();
			if( context.IsDisposed() == true )
			  throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			
			context.ContextInformation.SequenceFunction = function;
			object[] param = new object[2];
			param[0] = callIdentifier;
			param[1] = callRuntimeInformation;
			CoRoutine.ExecuteSequence(context, param);
		}

		/// <summary>
		/// Answers the prepare request with failure and withdraws the prepared state. It logs under
		/// the same name as the prepare call.
		/// </summary>
		public void PrepareToReleaseCommunicationResponseFailed(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			LogTrace.Communication.Enter(this, "PrepareToReleaseCommunication", callRuntimeInformation);

			var response = callRuntimeInformation.CreateResponse(false);
			_fdtOutgoingCallAdapter.Execute(callIdentifier, response);
			_preparedToReleaseCommunication = false;

			LogTrace.Communication.TerminateNormally(this, "PrepareToReleaseCommunication", response);
		}

		#endregion

		#region connectmanager service
		
		/// <summary>
		/// Runs in the connect domain so that a concurrent release preparation can wait for it
		/// through that domain.
		/// </summary>
		internal void ConnectRequestRequest( int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			LogTrace.Communication.Enter(this, "ConnectRequestRequest", callRuntimeInformation);

			var sequenceContext = new SequenceContext(_connectSequencesDomainName);
			Sequence_ConnectRequestRequest(sequenceContext, callIdentifier, callRuntimeInformation);
		}
		#endregion

		/// <summary>
		/// Release preparation checks this domain and waits until it is empty.
		/// </summary>
		readonly string _connectSequencesDomainName;
		protected readonly string _sequenceDomainName;
		readonly string _pendingTransactionTranslationsSequenceDomainName;

		/// <summary>
		/// Must be false for release preparation to report completion.
		/// </summary>
		bool _commDtmParentCommActive;

		TransactionManagementProvidedServiceCollection _transactionManagementServices;
		TransactionManagementClient _transactionManagementClient;

		FdtCommunicationTranslationClient _parentTranslationClient;
		FdtCommunicationTranslationClient _childTranslationClient;

		readonly FdtOutgoingCallAdapterBase _fdtOutgoingCallAdapter;
		readonly InvokeIdContainer _invokeIdContainer;
		/// <summary>
		/// Holds the records that receive closing notifications and that NumberOfConnections
		/// counts.
		/// </summary>
		readonly CommRefRecordCollection _commRefRecordCollectionParent;
		readonly CommRefRecordCollection _commRefRecordCollectionChild;

		bool _communicationIsEnabled;
		/// <summary>
		/// Set while a release is prepared; cleared by a set, a release or a failed preparation.
		/// </summary>
		bool _preparedToReleaseCommunication;

		readonly HostRuntimeInformation _hostRuntimeInformation;

		ISignalConnector _communicationConnector;
	}
}
