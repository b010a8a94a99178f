using System;
using System.Collections.Generic;
using System.Diagnostics;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using SystemString = System.String;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;
using ConnectRequestResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.ConnectRequestResponse;
using DisconnectRequestResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.DisconnectRequestResponse;
using TransactionRequestResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.TransactionRequestResponse;
using AbortResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.AbortResponse;
using OnConnectResponseResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.OnConnectResponseResponse;
using OnDisconnectResponseResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.OnDisconnectResponseResponse;
using OnTransactionResponseResponse = BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClientData.OnTransactionResponseResponse;
// ReSharper disable once CheckNamespace
namespace PrireLin.Components.FdtProtocolSplitter    
{
    // <seealso cref="PrireLin.Services.Extensions.Fdt.Implementation.Communication.FdtCommunicationTranslationService.IFdtCommunicationTranslationMasterServer" />
    internal class TranslationProtocolSplitter : PrireLin.Services.Extensions.Fdt.Implementation.Communication.FdtCommunicationTranslationService.IFdtCommunicationTranslationMasterServer
    {
        /// <summary>
        /// Maps protocol identifiers to the translation server that handles them. Every value in
        /// _nsToProtocol must be a key here.
        /// </summary>
        private readonly Dictionary<SystemString, IFdtCommunicationTranslationServer> _servers;
        /// <summary>
        /// Maps an XML namespace string to a protocol identifier. Each key is matched as a
        /// substring of the request's document text, so short keys can match inside longer
        /// namespaces.
        /// </summary>
        private readonly Dictionary<SystemString, SystemString> _nsToProtocol;

        /// <summary>
        /// Keeps references to the caller's dictionaries and does not copy them, so later changes
        /// by the caller affect routing. Neither argument is checked for null; a null map fails on
        /// the first dispatch.
        /// </summary>
        public TranslationProtocolSplitter(Dictionary<SystemString, IFdtCommunicationTranslationServer> servers, Dictionary<SystemString, SystemString> nsToProtocol)
        {
            _servers = servers;
            _nsToProtocol = nsToProtocol;
        }
        // <summary>
        // Implementation of the Sequence function Sequence_ConnectRequestRequest
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.ConnectRequestRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.ConnectRequestRequest interface method</param>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        private void Sequence_ConnectRequestRequest_Impl_30A2D93C(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, ConnectRequestRequestData parameters)
        {
            // A negative position means ExecuteSequence was not used to start this run, so there
            // is no valid state to work from.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
            
            ConnectRequestResponse connectRequestResponse = null;
            IFdtCommunicationTranslationServer server = null;

            if (context.ExecutionPosition > 0)
            {
                // Pops in the reverse order of the pushes in the suspend branch below, because the
                // context keeps these values on a stack: the response was pushed last, so it comes
                // off first. If the push order changes, this order and the casts must change with
                // it, or the casts fail at resume.
                connectRequestResponse = (ConnectRequestResponse)context.PopObject();
                server = (IFdtCommunicationTranslationServer)context.PopObject();
            }
            
            // Sequence code
            if (context.ExecutionPosition != 1)
            {
                // Position 1 is the only valid resume point, so a larger value means this context
                // already ran to completion.
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                {
                    server = GetServer(parameters.XmlDocument);
                    if (server != null)							// <YIELD />
                    {
                        server.ConnectRequestRequest(context.RequestIdentifier, parameters);
                        context.Yield();
                        // After the request is forwarded with context.RequestIdentifier, the
                        // context may report that this sequence must wait for one response. In
                        // that case, state is saved and the method returns so it can be resumed
                        // later. Otherwise the sequence does not suspend, and BreakAfterYield is
                        // set before falling through to finish.
                        if (context.WaitForResponse(1))
                        {
                        // Saves the locals before returning, because a resumed run re-enters this
                        // method with fresh locals. The response is still null here but is pushed
                        // anyway, so the stack layout matches the two pops at the top of the
                        // method.
                        context.PushObject(server);
                        context.PushObject(connectRequestResponse);
                        // Writes the arguments back into SequenceParameters so the proxy can cast
                        // them again when the context resumes the sequence. Index 0 must stay the
                        // int request id and index 1 the request data, matching the casts in the
                        // proxy.
                        context.SequenceParameters[0] = requestId;
                        context.SequenceParameters[1] = parameters;
                        return;
                        }
                        else context.BreakAfterYield = true;
                    }
                    else
                        {
                            // No namespace matched, so no server is asked. The sequence still ends
                            // as FinishedSucceeded, and the failure travels inside the result as a
                            // CoDIAException in the response. Callers must inspect the response,
                            // not the execution state, to see this case. The channel and protocol
                            // id from the request are copied into the response data.
                            connectRequestResponse =
                                new ConnectRequestResponse(requestId, new CoDIAException("Unable to parse XML file"),
                                    new ConnectRequestResponseData(
                                        new TranslatedOpenRequestParameters(null, parameters.Channel,
                                            parameters.ProtocolId)));

                            context.SetSequenceResult(connectRequestResponse);

                            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
                            return;
                        }

                }
            }
            
            // This path is reached on a resume at position 1, or when the context did not ask to
            // wait. The forwarded server's reply is not read here, and completion only marks the
            // state.
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
        }

        /// <summary>
        /// Entry point that the context calls on both first run and resume, through the
        /// SequenceFunction delegate set by the public wrapper.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void
            Sequence_ConnectRequestRequest_Proxy_30A2D93C(
                BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // Unpacks the argument array built by the public wrapper, or rewritten by the suspend
            // branch. The casts rely on index 0 holding an int and index 1 holding the matching
            // request data type.
            object[] parameters = context.SequenceParameters;
            Sequence_ConnectRequestRequest_Impl_30A2D93C(context, (int) parameters[0], (ConnectRequestRequestData) parameters[1]);
        }

        // <summary>
        // Method to call asynchronous function Sequence_ConnectRequestRequest and get sequence context object for tracking this execution
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.ConnectRequestRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.ConnectRequestRequest interface method</param>
        // <exception cref="System.ObjectDisposedException">SequenceContext ist disposed at the end of coroutine execution</exception>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        public void Sequence_ConnectRequestRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, ConnectRequestRequestData parameters)
        {
            // The delegate must point at this operation's own proxy, because the context calls it
            // again on resume.
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ConnectRequestRequest_Proxy_30A2D93C);
            // A null context starts a fresh execution. Because the new context is not returned,
            // the caller cannot track that run.
            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            // A context is disposed once its sequence finishes, so it cannot be reused. Pass null
            // or a new context to run again.
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // The array order (request id, then data) is the contract the proxy's casts depend on.
            context.ExecuteSequence(new object[] {requestId, parameters});
        }


        // <summary>
        // Implementation of the Sequence function Sequence_DisconnectRequestRequest
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.DisconnectRequestRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.DisconnectRequestRequest interface method</param>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        private void Sequence_DisconnectRequestRequest_Impl_23D02799(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, DisconnectRequestRequestData parameters)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
            
            // Disconnect follows the same first-run, suspend and resume pattern as connect. Keep
            // the push and pop order of server and response in step.
            DisconnectRequestResponse disconnectRequestResponse = null;
            IFdtCommunicationTranslationServer server = null;


            if (context.ExecutionPosition > 0)
            {
                // The response comes off first because it was pushed last.
                disconnectRequestResponse = (DisconnectRequestResponse)context.PopObject();
                server = (IFdtCommunicationTranslationServer)context.PopObject();
            }
            
            // Sequence code
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                {
                    server = GetServer(parameters.XmlDocument);
                    if(server != null)							// <YIELD />
                    {
                        server.DisconnectRequestRequest(context.RequestIdentifier, parameters);
                        context.Yield();
                        // Suspends only when the context asks to wait for one response; otherwise
                        // BreakAfterYield is set and the sequence completes at once.
                        if (context.WaitForResponse(1))
                        {
                            // The server is pushed first and the response last, mirroring the pops
                            // above. The null response is pushed only to keep the stack layout.
                            context.PushObject(server);
                            context.PushObject(disconnectRequestResponse);
                            context.SequenceParameters[0] = requestId;
                            context.SequenceParameters[1] = parameters;
                            return;
                        }
                        else context.BreakAfterYield = true;
                    }
                    else
                    {
                        // An unmatched namespace yields a successful sequence whose result carries
                        // the error, with empty data and null translated close parameters.
                        disconnectRequestResponse =
                            new DisconnectRequestResponse(requestId, new CoDIAException("Unable to parse XML file"),
                                new DisconnectRequestResponseData(String.Empty,
                                    new TranslatedCloseRequestParameters(null)));

                        context.SetSequenceResult(disconnectRequestResponse);   
                        context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
                        return;
                    }
                }
            }
            
            // Reached on resume at position 1 or when no wait was requested.
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void
            Sequence_DisconnectRequestRequest_Proxy_23D02799(
                BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_DisconnectRequestRequest_Impl_23D02799(context, (int) parameters[0], (DisconnectRequestRequestData) parameters[1]);
        }

        // <summary>
        // Method to call asynchronous function Sequence_DisconnectRequestRequest and get sequence context object for tracking this execution
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.DisconnectRequestRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.DisconnectRequestRequest interface method</param>
        // <exception cref="System.ObjectDisposedException">SequenceContext ist disposed at the end of coroutine execution</exception>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        public void Sequence_DisconnectRequestRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, DisconnectRequestRequestData parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DisconnectRequestRequest_Proxy_23D02799);
            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            context.ExecuteSequence(new object[] {requestId, parameters});
        }








        // <summary>
        // Implementation of the Sequence function Sequence_TransactionRequestRequest
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.TransactionRequestRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.TransactionRequestRequest interface method</param>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        private void Sequence_TransactionRequestRequest_Impl_D4BAE356(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, TransactionRequestRequestData parameters)
        {
            // The locals are declared before the start check; this does not change behaviour,
            // because they are only filled after the checks pass.
            TransactionRequestResponse transactionRequestResponse = null;
            IFdtCommunicationTranslationServer server = null;
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
            
            if (context.ExecutionPosition > 0)
            {
                // Pop order is response then server, the reverse of the pushes in the suspend
                // branch.
                transactionRequestResponse = (TransactionRequestResponse)context.PopObject();
                server = (IFdtCommunicationTranslationServer) context.PopObject();
            }
            
            // Sequence code
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                {
                    server = GetServer(parameters.XmlDocument);
                    if (server != null) // <YIELD />
                    {
                        server.TransactionRequestRequest(context.RequestIdentifier, parameters);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                        // The same stack layout is used as in the other operations: server, then
                        // response.
                        context.PushObject(server);
                        context.PushObject(transactionRequestResponse);
                        context.SequenceParameters[0] = requestId;
                        context.SequenceParameters[1] = parameters;
                        return;
                        }
                        else context.BreakAfterYield = true;
                    }
                    else
                    {
                        // When no server matches, the error is returned inside a completed result
                        // with an empty string and null translated transaction data.
                        transactionRequestResponse =
                            new TransactionRequestResponse(requestId, new CoDIAException("Unable to parse XML file"),
                                new TransactionRequestResponseData(String.Empty,
                                    new TranslatedTransactionRequestBase(null)));

                        context.SetSequenceResult(transactionRequestResponse);  
                        context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
                        return;
                    }
                }
            }
            
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void
            Sequence_TransactionRequestRequest_Proxy_D4BAE356(
                BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_TransactionRequestRequest_Impl_D4BAE356(context, (int) parameters[0], (TransactionRequestRequestData) parameters[1]);
        }

        // <summary>
        // Method to call asynchronous function Sequence_TransactionRequestRequest and get sequence context object for tracking this execution
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.TransactionRequestRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.TransactionRequestRequest interface method</param>
        // <exception cref="System.ObjectDisposedException">SequenceContext ist disposed at the end of coroutine execution</exception>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        public void Sequence_TransactionRequestRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, TransactionRequestRequestData parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_TransactionRequestRequest_Proxy_D4BAE356);
            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            context.ExecuteSequence(new object[] {requestId, parameters });
        }








        // <summary>
        // Implementation of the Sequence function Sequence_AbortRequest
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.AbortRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.AbortRequest interface method</param>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        private void Sequence_AbortRequest_Impl_1EE59EDE(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, AbortRequestData parameters)
        {
            // Abort uses the same routing, so an abort whose document matches no namespace is not
            // forwarded to any server.
            AbortResponse abortResponse = null;
            IFdtCommunicationTranslationServer server = null;

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;

            if (context.ExecutionPosition > 0)
            {
                abortResponse = (AbortResponse)context.PopObject();
                server = (IFdtCommunicationTranslationServer)context.PopObject();
            }

            // Sequence code
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                {
                    server = GetServer(parameters.XmlDocument);
                    if (server != null)						    // <YIELD />
                    {
                        // The context's request identifier is forwarded, not the requestId
                        // argument. That argument is used only in the error response and the saved
                        // parameters.
                        server.AbortRequest(context.RequestIdentifier, parameters);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                        // Push order must match the pops at the top of this method.
                        context.PushObject(server);
                        context.PushObject(abortResponse);
                        context.SequenceParameters[0] = requestId;
                        context.SequenceParameters[1] = parameters;
                        return;
                        }
                        else context.BreakAfterYield = true;
                    }
                    else
                    {
                        // The error result for an unmatched namespace has empty data and null
                        // translated abort parameters.
                        abortResponse =
                            new AbortResponse(requestId, new CoDIAException("Unable to parse XML file"),
                                new AbortResponseData(String.Empty,
                                    new TranslatedAbortRequestParameters(null)));

                        context.SetSequenceResult(abortResponse); 
                        context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
                        return;
                    }
                }
            }
            
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void
            Sequence_AbortRequest_Proxy_1EE59EDE(
                BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_AbortRequest_Impl_1EE59EDE(context, (int) parameters[0], (AbortRequestData) parameters[1]);
        }

        // <summary>
        // Method to call asynchronous function Sequence_AbortRequest and get sequence context object for tracking this execution
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.AbortRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.AbortRequest interface method</param>
        // <exception cref="System.ObjectDisposedException">SequenceContext ist disposed at the end of coroutine execution</exception>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        public void Sequence_AbortRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, AbortRequestData parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_AbortRequest_Proxy_1EE59EDE);
            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            context.ExecuteSequence(new object[] {requestId, parameters});
        }












        // <summary>
        // Implementation of the Sequence function Sequence_OnConnectResponseRequest
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.OnConnectResponseRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.OnConnectResponseRequest interface method</param>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        private void Sequence_OnConnectResponseRequest_Impl_FE9A8BB2(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, OnConnectResponseRequestData parameters)
        {
            // Callback-direction operation. It is routed in the same way, from the namespace in
            // its own XML document.
            OnConnectResponseResponse onConnectResponseResponse = null;
            IFdtCommunicationTranslationServer server = null;

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
            
            if (context.ExecutionPosition > 0)
            {
                onConnectResponseResponse = (OnConnectResponseResponse)context.PopObject();
                server = (IFdtCommunicationTranslationServer)context.PopObject();
            }
            
            // Sequence code
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                {
                    server = GetServer(parameters.XmlDocument);
                    if (server != null) // <YIELD />
                    {
                        // Forwards the connect response to the server picked from this message's
                        // document, not necessarily the server that handled the connect request.
                        server.OnConnectResponseRequest(context.RequestIdentifier, parameters);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                        // The same push layout as the request operations.
                        context.PushObject(server);
                        context.PushObject(onConnectResponseResponse);
                        context.SequenceParameters[0] = requestId;
                        context.SequenceParameters[1] = parameters;
                        return;
                        }
                        else context.BreakAfterYield = true;
                    }
                    else
                    {
                        // Here the error is set both on the outer response and inside the response
                        // data, so either level reports the failure.
                        onConnectResponseResponse =
                            new OnConnectResponseResponse(requestId,
                                new CoDIAException("Unable to parse XML file"),
                                new OnConnectResponseResponseData(
                                    new CoDIAException("Unable to parse XML file"),
                                    new TranslatedOpenResponseParameters(null)));

                        context.SetSequenceResult(onConnectResponseResponse);   
                        context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
                        return;
                    }
                }
            }
            
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void
            Sequence_OnConnectResponseRequest_Proxy_FE9A8BB2(
                BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OnConnectResponseRequest_Impl_FE9A8BB2(context, (int) parameters[0], (OnConnectResponseRequestData) parameters[1]);
        }

        // <summary>
        // Method to call asynchronous function Sequence_OnConnectResponseRequest and get sequence context object for tracking this execution
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.OnConnectResponseRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.OnConnectResponseRequest interface method</param>
        // <exception cref="System.ObjectDisposedException">SequenceContext ist disposed at the end of coroutine execution</exception>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        public void Sequence_OnConnectResponseRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, OnConnectResponseRequestData parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_OnConnectResponseRequest_Proxy_FE9A8BB2);
            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            context.ExecuteSequence(new object[] {requestId, parameters});
        }


        // <summary>
        // Implementation of the Sequence function Sequence_OnDisconnectResponseRequest
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.OnDisconnectResponseRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.OnDisconnectResponseRequest interface method</param>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        private void Sequence_OnDisconnectResponseRequest_Impl_6AD6A5CD(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, OnDisconnectResponseRequestData parameters)
        {
            OnDisconnectResponseResponse onDisconnectResponseResponse = null;
            IFdtCommunicationTranslationServer server = null;

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
            
            if (context.ExecutionPosition > 0)
            {
                onDisconnectResponseResponse = (OnDisconnectResponseResponse)context.PopObject();
                server = (IFdtCommunicationTranslationServer)context.PopObject();
            }
            
            // Sequence code
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                {
                    // The disconnect response is routed by its own document text.
                    server = GetServer(parameters.XmlDocument);
                    if (server != null) // <YIELD />
                    {
                        server.OnDisconnectResponseRequest(context.RequestIdentifier, parameters);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                        context.PushObject(server);
                        context.PushObject(onDisconnectResponseResponse);
                        context.SequenceParameters[0] = requestId;
                        context.SequenceParameters[1] = parameters;
                        return;
                        }
                        else context.BreakAfterYield = true;
                    }
                    else
                    {
                        // The error is duplicated in the outer response and in the data, as for
                        // the connect response.
                        onDisconnectResponseResponse = new OnDisconnectResponseResponse(requestId,
                            new CoDIAException("Unable to parse XML file"),
                            new OnDisconnectResponseResponseData(
                                new CoDIAException("Unable to parse XML file"),
                                new TranslatedCloseResponseParameters(null)));

                        context.SetSequenceResult(onDisconnectResponseResponse);  
                        context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
                        return;
                    }
                }
            }
            
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void
            Sequence_OnDisconnectResponseRequest_Proxy_6AD6A5CD(
                BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OnDisconnectResponseRequest_Impl_6AD6A5CD(context, (int) parameters[0], (OnDisconnectResponseRequestData) parameters[1]);
        }

        // <summary>
        // Method to call asynchronous function Sequence_OnDisconnectResponseRequest and get sequence context object for tracking this execution
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.OnDisconnectResponseRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.OnDisconnectResponseRequest interface method</param>
        // <exception cref="System.ObjectDisposedException">SequenceContext ist disposed at the end of coroutine execution</exception>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        public void Sequence_OnDisconnectResponseRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, OnDisconnectResponseRequestData parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_OnDisconnectResponseRequest_Proxy_6AD6A5CD);
            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            context.ExecuteSequence(new object[] {requestId, parameters});
        }


        // <summary>
        // Implementation of the Sequence function Sequence_OnTransactionResponseRequest
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.OnTransactionResponseRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.OnTransactionResponseRequest interface method</param>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        private void Sequence_OnTransactionResponseRequest_Impl_01046499(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, OnTransactionResponseRequestData parameters)
        {
            OnTransactionResponseResponse onTransactionResponseResponse = null;
            IFdtCommunicationTranslationServer server = null;

            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
            
            if (context.ExecutionPosition > 0)
            {
                onTransactionResponseResponse = (OnTransactionResponseResponse)context.PopObject();
                server = (IFdtCommunicationTranslationServer)context.PopObject();
            }
            
            // Sequence code
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                {
                    // The transaction response is routed by its own document text.
                    server = GetServer(parameters.XmlDocument);
                    if (server != null) // <YIELD />
                    {
                        server.OnTransactionResponseRequest(context.RequestIdentifier, parameters);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                        context.PushObject(server);
                        context.PushObject(onTransactionResponseResponse);
                        context.SequenceParameters[0] = requestId;
                        context.SequenceParameters[1] = parameters;
                        return;
                        }
                        else context.BreakAfterYield = true;
                    }
                    else
                    {
                        // The error is set at both levels, with null translated transaction
                        // response data.
                        onTransactionResponseResponse =
                            new OnTransactionResponseResponse(requestId,
                                new CoDIAException("Unable to parse XML file"),
                                new OnTransactionResponseResponseData(
                                    new CoDIAException("Unable to parse XML file"),
                                    new TranslatedTransactionResponseBase(null))); 


                        context.SetSequenceResult(onTransactionResponseResponse); 
                        context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
                        return;
                    }
                }
            }
            
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            // Completion only; the forwarded server's reply is not examined.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedSucceeded;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void
            Sequence_OnTransactionResponseRequest_Proxy_01046499(
                BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_OnTransactionResponseRequest_Impl_01046499(context, (int) parameters[0], (OnTransactionResponseRequestData) parameters[1]);
        }

        // <summary>
        // Method to call asynchronous function Sequence_OnTransactionResponseRequest and get sequence context object for tracking this execution
        // </summary>
        // <param name="context">Context information for synchronous / asynchronous execution</param>
        // <param name="requestId">requestId parameter passed to the masterserver.OnTransactionResponseRequest interface method</param>
        // <param name="parameters">parameters parameter passed to the masterserver.OnTransactionResponseRequest interface method</param>
        // <exception cref="System.ObjectDisposedException">SequenceContext ist disposed at the end of coroutine execution</exception>
        // <exception cref="ExecutionException">All exceptions leaving a asynchronous function will be wrapped into an ExecutionException by the CoRoutine implementation</exception>
        public void Sequence_OnTransactionResponseRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, OnTransactionResponseRequestData parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_OnTransactionResponseRequest_Proxy_01046499);
            if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            context.ExecuteSequence(new object[] {requestId, parameters});
        }

        /// <summary>
        /// Picks the translation server for a request by scanning the namespace-to-protocol map and
        /// testing whether the XML document text contains each namespace key as a substring. The
        /// first key found wins, so a document that holds several known namespaces goes to
        /// whichever key the Dictionary enumerates first, and Dictionary gives no ordering promise.
        /// Every protocol value in _nsToProtocol must also be a key in _servers, or the indexer
        /// throws KeyNotFoundException instead of returning null. A null return means no namespace
        /// matched, and every caller turns that into an error response. The document must not be
        /// null, because Contains is called on it directly. An empty map or an empty document
        /// matches nothing and returns null, unless a key is itself empty.
        /// </summary>
        private IFdtCommunicationTranslationServer GetServer(String document)
        {
            foreach (var kvp in _nsToProtocol)
                if (document.Contains(kvp.Key))
                    return _servers[kvp.Value];
            return null;
        }
    }
}
