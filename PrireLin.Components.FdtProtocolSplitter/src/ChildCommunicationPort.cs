/*
 * Exposes a transaction server that splits traffic among per-protocol transaction servers, which
 * the port obtains as dynamic services when it is asked to activate. Activation and deactivation
 * requests from PortConnectClient each start a resumable sequence. Activation requests one dynamic
 * service per name in _allProtocols and fills _transactionServers from the result. Deactivation
 * waits for SequenceDomain to drain, empties the map and releases the dynamic services. GetService
 * hands out a TransactionManagementServer over a TransactionProtocolSplitter built on that map and
 * _namespaceToProtocolMap, and GetServiceClient gives each dynamic server a client whose
 * connection aborts go to the last client passed to GetService.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

using System.Collections.Generic;
using System;

namespace PrireLin.Components.FdtProtocolSplitter {
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    public class ChildCommunicationPort : FdtProtocolSplitterPortBase {

        /// <summary>
        /// Last client given to GetService for the server role. It is read when a child server
        /// reports a connection abort, and it stays null until GetService has run.
        /// </summary>
        private ITransactionManagementClient _client;
        /// <summary>
        /// Maps each protocol name to the dynamic transaction server obtained for it. It is filled
        /// on activation, cleared on deactivation, and passed to each TransactionProtocolSplitter
        /// that GetService creates.
        /// </summary>
        private readonly Dictionary<string, ITransactionManagementServer> _transactionServers = new Dictionary<string, ITransactionManagementServer>();
        /// <summary>
        /// Prefix of the dynamic port alias for each protocol: a protocol named A is requested and
        /// looked up as Transaction.A.
        /// </summary>
        private const string TransactionServicePortAliasPrefix = "Transaction.";

        /// <summary>
        /// Activation runs in SequenceDomain and deactivation in SequenceDomainShutdown. Each
        /// request id is carried into its sequence so the matching response can be sent when the
        /// sequence ends. The services response is given at once, because the transaction servers
        /// are obtained later, during activation.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices) {
            PortConnectClient.PortActivateRequest += new StateChangeRequestDelegate(
                (id) => Sequence_ActivatePort(new SequenceContext(SequenceDomain), id));
            PortConnectClient.PortDeactivateRequest += new StateChangeRequestDelegate(
                (id) => Sequence_DeactivatePort(new SequenceContext(SequenceDomainShutdown), id));
			InitializeServicesResponse();
        }

        /// <summary>
        /// Resumable body of activation. At ExecutionPosition 0 it builds the service requests and
        /// starts the child sequence. At position 1, once that child has answered, it reads the
        /// services and responds. Locals survive a suspension only by being pushed on the context,
        /// so each resume first pops them.
        /// </summary>
        private void Sequence_ActivatePort_Impl(SequenceContext context, int id){
			string name = null;
			RequiredServices DynamicServices = null;
			string protocolName = null;
			List<string>.Enumerator _alllProtocols_Iterator = new List<string>.Enumerator();
			List<string>.Enumerator _allProtocolNames_Iterator = new List<string>.Enumerator();
			List<DynamicRequiredServiceAttribute> requiredServiceAttributes = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			// The pops mirror the pushes below in reverse order; changing one list without the
			// other mixes up the restored values.
			if (context.ExecutionPosition != 0){
				_alllProtocols_Iterator = (List<string>.Enumerator) context.PopObject();
				_allProtocolNames_Iterator = (List<string>.Enumerator) context.PopObject();
				protocolName = (string) context.PopObject();
				DynamicServices = (RequiredServices) context.PopObject();
				name = (string) context.PopObject();
				requiredServiceAttributes = (List<DynamicRequiredServiceAttribute>) context.PopObject();
			}
			if (context.ExecutionPosition != 1){
				// Any position above 1 means the sequence already ran to its end.
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				requiredServiceAttributes = new List<DynamicRequiredServiceAttribute>();
				// Builds one request per protocol name, each typed ITransactionManagementServer;
				// with protocols A and B the aliases are Transaction.A and Transaction.B.
				_allProtocolNames_Iterator = _allProtocols.GetEnumerator();
				try {
					while (_allProtocolNames_Iterator.MoveNext()){
						name = _allProtocolNames_Iterator.Current;
						requiredServiceAttributes.Add(new DynamicRequiredServiceAttribute(TransactionServicePortAliasPrefix + name, typeof(ITransactionManagementServer)));
					}
				} finally {
					_allProtocolNames_Iterator.Dispose();
				}
				Sequence_GetDynamicServices(context.NewChild(), requiredServiceAttributes.ToArray());
				context.Yield();
				// When WaitForResponse returns true, the sequence suspends. The locals are saved
				// and id is written back to the parameters, so the proxy passes it in again on
				// resume at position 1. Otherwise the answer is already there, and execution falls
				// through in this same call with BreakAfterYield set.
				if (context.WaitForResponse(1)){
					context.PushObject(requiredServiceAttributes);
					context.PushObject(name);
					context.PushObject(DynamicServices);
					context.PushObject(protocolName);
					context.PushObject(_allProtocolNames_Iterator);
					context.PushObject(_alllProtocols_Iterator);
					context.SequenceParameters[0] = id;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			// Execution stops here unless the child sequence reported success; its result holds
			// the obtained services.
			DbC.AssertResponseSuccess(this, context);
			DynamicServices = context.ExecutionResult.ToObject() as RequiredServices;
			_alllProtocols_Iterator = _allProtocols.GetEnumerator();
			try {
				// Dictionary.Add throws if a protocol name repeats or if the map still holds
				// entries from an earlier activation. A looked-up service that is not an
				// ITransactionManagementServer is stored as null by the as cast.
				while (_alllProtocols_Iterator.MoveNext()){
					protocolName = _alllProtocols_Iterator.Current;
					_transactionServers.Add(protocolName, DynamicServices.GetService(TransactionServicePortAliasPrefix + protocolName, typeof(ITransactionManagementServer)) as ITransactionManagementServer);
				}
			} finally {
				_alllProtocols_Iterator.Dispose();
			}
			// The request is answered with success only after every protocol entry is in the map.
			this.PortConnectClient.PortActivateResponse(id, CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

        //Proxy method
        [SequenceImplementationFound]
        private void Sequence_ActivatePort_Proxy(SequenceContext context) {
            // id is read back from the parameters, which the Impl methods rewrite before
            // suspending, so it is also available on resume.
            object[] parameters = context.SequenceParameters;
            Sequence_ActivatePort_Impl(context, (int)parameters[0] /* id */ );
        }

        //Name gaining method
        private void Sequence_ActivatePort(SequenceContext context, int id) {
            // Starts or resumes activation. A null context gets a fresh one, a disposed one is
            // rejected, and the proxy becomes the function the coroutine runner calls, with id as
            // its only parameter.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ActivatePort_Proxy);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[] { id });
        }

        /// <summary>
        /// Resumable deactivation with three positions: 0 waits until SequenceDomain has no running
        /// sequences, 1 clears the map and releases the dynamic services, and 2 responds.
        /// WaitForCompletion is the only local kept across suspensions.
        /// </summary>
        private void Sequence_DeactivatePort_Impl(SequenceContext context, int id){
			WaitSequenceDomainEmpty WaitForCompletion = default(WaitSequenceDomainEmpty);
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (context.ExecutionPosition != 0) WaitForCompletion = (WaitSequenceDomainEmpty) context.PopObject();
			if (context.ExecutionPosition != 2){
				// Position 1 skips the wait and resumes at the release step.
				if (context.ExecutionPosition != 1){
					if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
					// Waiting first lets sequences still running in SequenceDomain finish before
					// the map of servers is cleared.
					WaitForCompletion = new WaitSequenceDomainEmpty(SequenceDomain);
					WaitForCompletion.Sequence_WaitUntilDomainEmpty(context.NewChild());
					context.Yield();
					if (context.WaitForResponse(1)){
						context.PushObject(WaitForCompletion);
						context.SequenceParameters[0] = id;
						return;
					}
					context.BreakAfterYield = true;
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// Clearing here lets a later activation add the same protocol names again without
				// Add throwing.
				this._transactionServers.Clear();
				Sequence_ReleaseDynamicServices(context.NewChild());
				context.Yield();
				if (context.WaitForResponse(2)){
					context.PushObject(WaitForCompletion);
					context.SequenceParameters[0] = id;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			// Success is reported once release has answered; the release result is not checked
			// here.
			this.PortConnectClient.PortDeactivateResponse(id, CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

        //Proxy method
        [SequenceImplementationFound]
        private void Sequence_DeactivatePort_Proxy(SequenceContext context) {
            object[] parameters = context.SequenceParameters;
            Sequence_DeactivatePort_Impl(context, (int)parameters[0] /* id */ );
        }

        //Name gaining method
        private void Sequence_DeactivatePort(SequenceContext context, int id) {
            // Same start-or-resume pattern as activation, using the deactivation proxy.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_DeactivatePort_Proxy);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[] { id });
        }

        /// <summary>
        /// Each call for the server role records the caller as _client, replacing any earlier one.
        /// It returns a new server whose splitter works on the shared map and namespace map. Other
        /// service types go to the base port.
        /// </summary>
        public override BrinoLin.Services.AbstractService.IAbstractServer GetService(Type serviceName, IAbstractClient client) {
            if (serviceName == typeof(ITransactionManagementServer)) {
                _client = client as ITransactionManagementClient;

                return new TransactionManagementServer(SequenceDomain, 
                                                       new TransactionProtocolSplitter(_transactionServers, _namespaceToProtocolMap), 
                                                       _client);
            } else {
                return base.GetService(serviceName, client);
            }
        }

        public override BrinoLin.Services.AbstractService.IAbstractClient GetServiceClient(string portAliasName, Type requestedService) {
            if (requestedService == typeof(ITransactionManagementServer)) {
                // One client is made per dynamic transaction server. An abort reported by any of
                // them goes to whichever client is in _client when it fires, and is dropped if
                // none has connected yet.
                var client = new TransactionManagementClient();
                client.ConnectionAborted += new CommunicationManagementClient.ConnectionAbortedEventHandler(
                    (handle, parameters) => {
                        // Copied to a local so the null check and the call see the same reference.
                        var target = _client;
                        if (target != null) target.ConnectionAbortedNotification(handle, parameters);
                    });
                return client;
            } else {
                return base.GetServiceClient(portAliasName, requestedService);
            }
        }
    }
}
