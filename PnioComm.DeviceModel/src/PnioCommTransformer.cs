/*
 * Relays connection and transaction requests from a client to a parent server. Abort, close, open
 * and execute-transactions requests each run as a resumable sequence: it makes one downstream call
 * per step, suspends until the reply arrives, and passes the outcome to the client under the
 * client's original request id. Open requests first try to fill in the device's IP address, from
 * the topology DTM parameters document or else from a PFDCP scan matched on station name. When no
 * usable address results, the client gets an error and nothing is forwarded. SetStuff must run
 * before any request, since every sequence dereferences the references it stores.
 */
using System;
using System.Collections.Generic;
using Profinet = PrireLin.Services.ProtocolSpecific.Profinet;
using TransactionRequestBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase;
using IPAddress = System.Net.IPAddress;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using System.Net;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Infrastructure.Logging;
using System.Xml;
using PrireLin.Services.Extensions.Fdt.Helper;
using PnioComm.Shared;
using PF.FT.Communication.Pfdcp;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Implementation;
using PF.FT.Net;

namespace PnioComm.DeviceModel
{
    public class PnioCommTransformer : ServiceBase, ITransactionManagementServer, ICommunicationManagementServer
    {
        /// <summary>
        /// Domain name given to every SequenceContext the public request methods create; it is set
        /// once in the constructor and never changes afterwards.
        /// </summary>
        readonly string _sequenceDomain;
        /// <summary>
        /// Downstream server that receives the forwarded abort, close, open and transaction
        /// requests; it stays null until SetStuff runs.
        /// </summary>
        ITransactionManagementServer _parent;
        /// <summary>
        /// Upstream receiver of every response and of abort notifications; replies to it carry the
        /// caller's requestId, not the sequence's own identifier.
        /// </summary>
        ITransactionManagementClient _client;

        /// <summary>
        /// Used only by the open sequence, to allocate, query and release the DTM instance named by
        /// the system tag.
        /// </summary>
        BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer _topologyManagementServer;

        /// <summary>
        /// Only stores the domain; the collaborators arrive later through SetStuff, so requests
        /// made before that call dereference null fields.
        /// </summary>
        public PnioCommTransformer(string sequenceDomain)
        {
            _sequenceDomain = sequenceDomain;
        }

        /// <summary>
        /// Wires the three collaborators in one call. Calling it again replaces them, and suspended
        /// sequences see the new ones, because they read these fields again when they resume.
        /// </summary>
        public void SetStuff(ITransactionManagementClient client, ITransactionManagementServer parent, BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer topologyManagementServer)
        {
            _parent = parent;
            _topologyManagementServer = topologyManagementServer;
            _client = client;
        }

        /// <summary>
        /// Passes an abort reported from below straight to the client with the same handle and
        /// parameters, without starting a sequence or waiting.
        /// </summary>
        public void OnConnectionAborted(ConnectionHandle handle, AbortResponseParameters parameters)
        {
            _client.ConnectionAbortedNotification(handle, parameters);
        }

        /// <summary>
        /// Starts the abort sequence in a fresh context of this instance's domain; the client
        /// receives the outcome through AbortConnectionResponse, not through a return value.
        /// </summary>
        public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            Sequence_AbortConnection(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), requestId, handle, parameters);
        }

        /// <summary>
        /// Binds the proxy as the context's sequence function and hands the arguments to
        /// CoRoutine.ExecuteSequence as an object array. The proxy reads them back by index, so the
        /// order requestId, handle, parameters must stay in step with it. A null context is
        /// replaced by one without a domain, and a disposed context is rejected because a finished
        /// sequence cannot be restarted on it.
        /// </summary>
        private void Sequence_AbortConnection(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(this.Sequence_AbortConnection_Proxy_D135C356);
            if (context == null)
            {
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[] {
                        requestId,
                        handle,
                        parameters});
        }

        /// <summary>
        /// Entry point the coroutine runtime calls on the first run and on every resume; it recasts
        /// SequenceParameters by position and forwards to the implementation, so a changed argument
        /// order breaks these casts.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        private void Sequence_AbortConnection_Proxy_D135C356(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] param_1_0 = context.SequenceParameters;
            Sequence_AbortConnection_Impl_D135C356(context, ((int)(param_1_0[0])), ((ConnectionHandle)(param_1_0[1])), ((AbortRequestParameters)(param_1_0[2])));
        }

        /// <summary>
        /// Written as a resumable step function. ExecutionPosition 0 means a first run and 1 means
        /// the parent's abort reply is back; a position below 0 or above 1 throws. On a first run
        /// it forwards the abort to _parent and, if it must wait, saves its locals and returns. On
        /// resume it restores them and sends the reply to _client.
        /// </summary>
        private void Sequence_AbortConnection_Impl_D135C356(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse result = default(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse);
            if ((context.ExecutionPosition < 0))
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }
            // Set to EXECUTING on every entry, first run or resume; FINISHED is set only after the
            // reply reaches the client, and the suspension path returns without touching it.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.EXECUTING;
            object[] m_object_1 = default(object[]);
            // On resume the two locals saved at doContinue1 are popped in the reverse of their
            // push order, so both lists must be changed together.
            if ((context.ExecutionPosition != 0))
            {
                m_object_1 = ((object[])(context.PopObject()));
                result = ((BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse)(context.PopObject()));
            }
            if ((context.ExecutionPosition != 1))
            {
                if ((context.ExecutionPosition > 1))
                {
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                }
                // When the automatic-breakpoint diagnostic asks for it, a debugger break is
                // signalled before the step runs; every step of all four sequences repeats this
                // check.
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }
                // The parameters are wrapped in an array and passed with the handle to the DbC
                // precondition check before anything is sent to _parent.
                m_object_1 = new object[] { parameters };
                DbC.RequireParameterNotNull(this, handle, m_object_1);
                // The sequence's own RequestIdentifier goes downstream rather than requestId,
                // which is kept in SequenceParameters and used only for the reply to _client.
                _parent.AbortConnectionRequest(context.RequestIdentifier, handle, parameters);
                context.Yield();
                // When WaitForResponse(1) returns true, control jumps to doContinue1 to save state
                // and return, and the runtime later resumes at position 1. Otherwise
                // BreakAfterYield is set and execution falls through to the reply handling in this
                // same run.
                if (context.WaitForResponse(1))
                {
                    goto doContinue1;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                System.Diagnostics.Debugger.Break();
            }
            // Unlike the other sequences, the response object comes from GetResult, and the
            // response code sent to the client comes from context.ExecutionResult rather than from
            // that object.
            result = context.GetResult<BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse>();
            _client.AbortConnectionResponse(requestId, context.ExecutionResult.ResponseCode, result.Parameters);
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FINISHED;
            return;
        // Suspension path: locals are pushed and the arguments written back into
        // SequenceParameters, so the proxy can rebuild the call when the runtime resumes the
        // sequence.
        doContinue1:
            context.PushObject(result);
            context.PushObject(m_object_1);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = handle;
            context.SequenceParameters[2] = parameters;
        }

        /// <summary>
        /// Starts the close sequence in a fresh context of this instance's domain; the client
        /// receives the result through CloseConnectionResponse.
        /// </summary>
        public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            Sequence_CloseConnectionRequest(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), requestId, handle, parameters);
        }

        /// <summary>
        /// Same setup as the abort wrapper, bound to the close proxy; the argument order must match
        /// the casts in that proxy.
        /// </summary>
        private void Sequence_CloseConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(this.Sequence_CloseConnectionRequest_Proxy_BA74D96F);
            if (context == null)
            {
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[] {
                        requestId,
                        handle,
                        parameters});
        }

        /// <summary>
        /// Recasts the three stored arguments by index for the close implementation on each run or
        /// resume.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        private void Sequence_CloseConnectionRequest_Proxy_BA74D96F(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] param_1_0 = context.SequenceParameters;
            Sequence_CloseConnectionRequest_Impl_BA74D96F(context, ((int)(param_1_0[0])), ((ConnectionHandle)(param_1_0[1])), ((CloseRequestParameters)(param_1_0[2])));
        }

        /// <summary>
        /// Same step layout as the abort sequence, with a single saved local: the request is
        /// forwarded at position 0 and relayed at position 1.
        /// </summary>
        private void Sequence_CloseConnectionRequest_Impl_BA74D96F(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse result = default(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse);
            if ((context.ExecutionPosition < 0))
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.EXECUTING;
            if ((context.ExecutionPosition != 0))
            {
                result = ((BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse)(context.PopObject()));
            }
            if ((context.ExecutionPosition != 1))
            {
                if ((context.ExecutionPosition > 1))
                {
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                }
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }
                // Forwards the close under the sequence's identifier; unlike abort, no DbC
                // precondition check runs first.
                _parent.CloseConnectionRequest(context.RequestIdentifier, handle, parameters);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    goto doContinue1;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                System.Diagnostics.Debugger.Break();
            }
            // Both the response code and the parameters sent to the client are taken from the
            // downstream CloseConnectionResponse object.
            result = (context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse);
            _client.CloseConnectionResponse(requestId, result.ResponseCode, result.Parameters);
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FINISHED;
            return;
        // Suspension path: the response local and all three arguments are saved for the resume at
        // position 1.
        doContinue1:
            context.PushObject(result);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = handle;
            context.SequenceParameters[2] = parameters;
        }

        /// <summary>
        /// Starts the open sequence, which may resolve the device's IP address before forwarding.
        /// The client receives either the parent's answer or a CannotOpenConnectionException built
        /// here.
        /// </summary>
        public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            Sequence_OpenConnectionRequest(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), requestId, clientReference, connectionName, parameters);
        }

        /// <summary>
        /// Same setup as the other wrappers, with four arguments; their order must match the casts
        /// in the open proxy.
        /// </summary>
        private void Sequence_OpenConnectionRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(this.Sequence_OpenConnectionRequest_Proxy_2810B397);
            if (context == null)
            {
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[] {
                        requestId,
                        clientReference,
                        connectionName,
                        parameters});
        }

        /// <summary>
        /// Index 3 holds the original parameters, not the address-resolved copy; that copy travels
        /// on the saved-object stack instead.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        private void Sequence_OpenConnectionRequest_Proxy_2810B397(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] param_1_0 = context.SequenceParameters;
            Sequence_OpenConnectionRequest_Impl_2810B397(context, ((int)(param_1_0[0])), ((int)(param_1_0[1])), ((string)(param_1_0[2])), ((OpenRequestParameters)(param_1_0[3])));
        }

        /// <summary>
        /// Positions: 0 is a first run, 1 follows AllocateDtmInstance, 2 follows GetDtmParameters
        /// (doContinue1), 3 follows ReleaseDtmInstance (doContinue2) and 4 follows the parent's
        /// open (doContinue3); any position above 4 throws. Every suspension point pushes all
        /// seventeen locals, because the restore block pops the same seventeen values whatever
        /// position is resumed.
        /// </summary>
        private void Sequence_OpenConnectionRequest_Impl_2810B397(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            Profinet.ProfinetOpenRequestParameters profinetParams = default(Profinet.ProfinetOpenRequestParameters);
            BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.AllocateDtmInstanceResponse dtmInstRes = default(BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.AllocateDtmInstanceResponse);
            BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.GetDtmParametersResponse getParamRes = default(BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.GetDtmParametersResponse);
            PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument fdtXmlDocument = default(PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument);
            XmlElement userDefinedBus = default(XmlElement);
            XmlElement ipNetwork = default(XmlElement);
            string ipString = default(string);
            IPAddress documentIpAddress = default(IPAddress);
            List<PfdcpResponseFrame> results = default(List<PfdcpResponseFrame>);
            PfdcpResponseFrame pfdcpResponseFrame = default(PfdcpResponseFrame);
            string tag = default(string);
            IPAddress ipAddress = default(IPAddress);
            string message = default(string);
            BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse result = default(BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse);
            bool pnioDataRequired = default(bool);
            List<PfdcpResponseFrame>.Enumerator enumerator = default(List<PfdcpResponseFrame>.Enumerator);
            PF.FT.Net.IPAddress ftIpAddress = default(PF.FT.Net.IPAddress);
            if ((context.ExecutionPosition < 0))
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.EXECUTING;
            // Pops in the exact reverse of the push order used in the four suspension blocks;
            // adding a local means adding it to all five places in mirrored order.
            if ((context.ExecutionPosition != 0))
            {
                ftIpAddress = ((PF.FT.Net.IPAddress)(context.PopObject()));
                enumerator = ((List<PfdcpResponseFrame>.Enumerator)(context.PopObject()));
                pnioDataRequired = ((bool)(context.PopObject()));
                result = ((BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse)(context.PopObject()));
                message = ((string)(context.PopObject()));
                ipAddress = ((IPAddress)(context.PopObject()));
                tag = ((string)(context.PopObject()));
                pfdcpResponseFrame = ((PfdcpResponseFrame)(context.PopObject()));
                results = ((List<PfdcpResponseFrame>)(context.PopObject()));
                documentIpAddress = ((IPAddress)(context.PopObject()));
                ipString = ((string)(context.PopObject()));
                ipNetwork = ((XmlElement)(context.PopObject()));
                userDefinedBus = ((XmlElement)(context.PopObject()));
                fdtXmlDocument = ((PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument)(context.PopObject()));
                getParamRes = ((BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.GetDtmParametersResponse)(context.PopObject()));
                dtmInstRes = ((BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.AllocateDtmInstanceResponse)(context.PopObject()));
                profinetParams = ((Profinet.ProfinetOpenRequestParameters)(context.PopObject()));
            }
            // Position 1 falls through to the allocation result handling below; positions 2 to 4
            // jump straight to their resume labels.
            if ((context.ExecutionPosition != 1))
            {
                if ((context.ExecutionPosition == 2))
                {
                    goto doContinue1;
                }
                if ((context.ExecutionPosition == 3))
                {
                    goto doContinue2;
                }
                if ((context.ExecutionPosition == 4))
                {
                    goto doContinue3;
                }
                if ((context.ExecutionPosition > 4))
                {
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                }
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }
                // An empty or null SystemTag skips the topology lookup, the scan and the release,
                // and goes straight to the address check with whatever address the caller
                // supplied.
                profinetParams = (parameters as Profinet.ProfinetOpenRequestParameters);
                if (String.IsNullOrEmpty(profinetParams.SystemTag))
                {
                    goto checkJumpList1;
                }
                // Allocates the DTM instance named by the system tag; its reply is expected at
                // position 1.
                _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, new DtmReference(profinetParams.SystemTag));
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    goto doContinue4;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                System.Diagnostics.Debugger.Break();
            }
            // A failed allocation only logs a warning and skips to the address check, so neither
            // the parameter lookup, the scan nor the release runs in that case.
            DbC.WarnIfNotSuccess(this, context, "AllocateDtmInstanceRequest");
            if (!context.ExecutionResult.IsSuccessful())
            {
                goto checkJumpList1;
            }
            dtmInstRes = (context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.AllocateDtmInstanceResponse);
            // Requests the instance's parameters in the FDT format; the reply is expected at
            // position 2.
            _topologyManagementServer.GetDtmParametersRequest(context.RequestIdentifier, null, dtmInstRes.DtmInstance, "FDT");
            context.Yield();
            if (context.WaitForResponse(2))
            {
                goto doContinue5;
            }
            context.BreakAfterYield = true;
        doContinue1:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                System.Diagnostics.Debugger.Break();
            }
            // A failed parameter request is only logged; the sequence still goes on to the address
            // check and the release, with the address unchanged.
            DbC.WarnIfNotSuccess(this, context, "GetDtmParametersRequest");
            if (context.ExecutionResult.IsSuccessful())
            {
                getParamRes = (context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.GetDtmParametersResponse);
                // The document is parsed against the DTM parameter schema. Each missing or invalid
                // piece below logs a warning and leaves profinetParams as it was.
                fdtXmlDocument = new PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument(getParamRes.FdtDtmParametersDocument, "x-schema:DTMParameterSchema.xml");
                if (fdtXmlDocument.Valid)
                {
                    userDefinedBus = DtmParameters.GetUserDefinedBusElement(fdtXmlDocument);
                    if (userDefinedBus != null)
                    {
                        ipNetwork = (userDefinedBus.SelectSingleNode("pnio:DeviceList/pnio:Network", fdtXmlDocument.NamespaceManager) as XmlElement);
                        if (ipNetwork != null)
                        {
                            ipString = ipNetwork.GetAttribute("ipAddress");
                            if (IPAddress.TryParse(ipString, out documentIpAddress))
                            {
                                // A new parameters object is built with every other field copied
                                // and only the address taken from the document.
                                profinetParams = new Profinet.ProfinetOpenRequestParameters(profinetParams.Channel, profinetParams.NameOfStation, profinetParams.ManufacturerId, profinetParams.DeviceTypeId, profinetParams.LocalIndex, profinetParams.SystemTag, documentIpAddress);
                            }
                            else
                            {
                                Log.Warn(this, "Cannot parse IP: " + ipString);
                            }
                        }
                        else
                        {
                            Log.Warn(this, "pnio:DeviceList/pnio:Network not found: " + getParamRes.FdtDtmParametersDocument);
                        }
                    }
                    else
                    {
                        Log.Warn(this, "User defined bus not found: " + getParamRes.FdtDtmParametersDocument);
                    }
                }
                else
                {
                    Log.Warn(this, "Parameters document is not valid: " + getParamRes.FdtDtmParametersDocument);
                }
            }
            if (((profinetParams.IpAddress == null) || IPAddress.None.Equals(profinetParams.IpAddress)) || IPAddress.Any.Equals(profinetParams.IpAddress) || IPAddress.IPv6Any.Equals(profinetParams.IpAddress))
            {
                Log.Info(this, "No IP address for device " + profinetParams.NameOfStation + " - trying PFDCP scan");
                pnioDataRequired = false;
                // The scan blocks this sequence until PfdcpScan.Execute returns; the coroutine
                // does not yield during it. pnioDataRequired is declared with the other locals so
                // it can be saved when the sequence suspends.
                results = PfdcpScan.Execute(null, null, pnioDataRequired);
                // Walks the scan results and stops at the first frame whose Tag equals
                // NameOfStation under ordinal string comparison, so a difference in case means no
                // match. The enumerator is disposed even if reading a frame variable throws.
                enumerator = results.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        pfdcpResponseFrame = enumerator.Current;
                        tag = pfdcpResponseFrame.Frame.GetVariable<PfdcpVarString>("Tag").Value;
                        if ((tag == profinetParams.NameOfStation))
                        {
                            // The device's current IPv4 address is read from the frame, converted
                            // to a System.Net address and copied into a new parameters object, as
                            // on the document path. If no frame matches, profinetParams keeps its
                            // missing address and the check after the release refuses the open.
                            ftIpAddress = pfdcpResponseFrame.Frame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.AddrActIpv4(0, 0)).Value;
                            ipAddress = ftIpAddress.DotNetIpAddress;
                            profinetParams = new Profinet.ProfinetOpenRequestParameters(profinetParams.Channel, profinetParams.NameOfStation, profinetParams.ManufacturerId, profinetParams.DeviceTypeId, profinetParams.LocalIndex, profinetParams.SystemTag, ipAddress);
                            break;
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            // Release runs whether or not the parameter lookup or the scan found an address; its
            // reply is expected at position 3, and a failure only logs a warning.
            _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, dtmInstRes.DtmInstance);
            context.Yield();
            if (context.WaitForResponse(3))
            {
                goto doContinue6;
            }
            context.BreakAfterYield = true;
        doContinue2:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                System.Diagnostics.Debugger.Break();
            }
            DbC.WarnIfNotSuccess(this, context, "ReleaseDtmInstanceRequest");
        checkJumpList1:
            if (((profinetParams.IpAddress == null) || IPAddress.None.Equals(profinetParams.IpAddress)) || IPAddress.Any.Equals(profinetParams.IpAddress) || IPAddress.IPv6Any.Equals(profinetParams.IpAddress))
            {
                message = ("Unable to find device " + profinetParams.NameOfStation + " via scanning");
                // The failure reply carries a CannotOpenConnectionException as the response code,
                // no handle, and response parameters holding the final parameters and the message;
                // the parent is never asked to open.
                _client.OpenConnectionResponse(requestId, new BrinoLin.Services.Application.Communication.CommunicationManagementService.CannotOpenConnectionException(message), null, new Profinet.ProfinetOpenResponseParameters(profinetParams, message));
                goto doContinue7;
            }
            // The parent receives the possibly address-resolved profinetParams, not the original
            // parameters; its reply is expected at position 4.
            _parent.OpenConnectionRequest(context.RequestIdentifier, clientReference, connectionName, profinetParams);
            context.Yield();
            if (context.WaitForResponse(4))
            {
                goto doContinue8;
            }
            context.BreakAfterYield = true;
        doContinue3:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                System.Diagnostics.Debugger.Break();
            }
            result = (context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse);
            // Relays the parent's response code, handle and response data to the client under the
            // original requestId.
            _client.OpenConnectionResponse(requestId, result.ResponseCode, result.Handle, result.ResponseData);
        // Both the local refusal and the relayed parent reply end here, marking the sequence
        // finished.
        doContinue7:
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FINISHED;
            return;
        // Suspension after the allocation request, resumed at position 1. This block and the three
        // after it push identical state and differ only in which WaitForResponse call led to them.
        doContinue4:
            context.PushObject(profinetParams);
            context.PushObject(dtmInstRes);
            context.PushObject(getParamRes);
            context.PushObject(fdtXmlDocument);
            context.PushObject(userDefinedBus);
            context.PushObject(ipNetwork);
            context.PushObject(ipString);
            context.PushObject(documentIpAddress);
            context.PushObject(results);
            context.PushObject(pfdcpResponseFrame);
            context.PushObject(tag);
            context.PushObject(ipAddress);
            context.PushObject(message);
            context.PushObject(result);
            context.PushObject(pnioDataRequired);
            context.PushObject(enumerator);
            context.PushObject(ftIpAddress);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = clientReference;
            context.SequenceParameters[2] = connectionName;
            context.SequenceParameters[3] = parameters;
            return;
        // Suspension after the parameter request, resumed at position 2 through doContinue1.
        doContinue5:
            context.PushObject(profinetParams);
            context.PushObject(dtmInstRes);
            context.PushObject(getParamRes);
            context.PushObject(fdtXmlDocument);
            context.PushObject(userDefinedBus);
            context.PushObject(ipNetwork);
            context.PushObject(ipString);
            context.PushObject(documentIpAddress);
            context.PushObject(results);
            context.PushObject(pfdcpResponseFrame);
            context.PushObject(tag);
            context.PushObject(ipAddress);
            context.PushObject(message);
            context.PushObject(result);
            context.PushObject(pnioDataRequired);
            context.PushObject(enumerator);
            context.PushObject(ftIpAddress);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = clientReference;
            context.SequenceParameters[2] = connectionName;
            context.SequenceParameters[3] = parameters;
            return;
        // Suspension after the release request, resumed at position 3 through doContinue2.
        doContinue6:
            context.PushObject(profinetParams);
            context.PushObject(dtmInstRes);
            context.PushObject(getParamRes);
            context.PushObject(fdtXmlDocument);
            context.PushObject(userDefinedBus);
            context.PushObject(ipNetwork);
            context.PushObject(ipString);
            context.PushObject(documentIpAddress);
            context.PushObject(results);
            context.PushObject(pfdcpResponseFrame);
            context.PushObject(tag);
            context.PushObject(ipAddress);
            context.PushObject(message);
            context.PushObject(result);
            context.PushObject(pnioDataRequired);
            context.PushObject(enumerator);
            context.PushObject(ftIpAddress);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = clientReference;
            context.SequenceParameters[2] = connectionName;
            context.SequenceParameters[3] = parameters;
            return;
        // Suspension after the parent's open, resumed at position 4 through doContinue3.
        doContinue8:
            context.PushObject(profinetParams);
            context.PushObject(dtmInstRes);
            context.PushObject(getParamRes);
            context.PushObject(fdtXmlDocument);
            context.PushObject(userDefinedBus);
            context.PushObject(ipNetwork);
            context.PushObject(ipString);
            context.PushObject(documentIpAddress);
            context.PushObject(results);
            context.PushObject(pfdcpResponseFrame);
            context.PushObject(tag);
            context.PushObject(ipAddress);
            context.PushObject(message);
            context.PushObject(result);
            context.PushObject(pnioDataRequired);
            context.PushObject(enumerator);
            context.PushObject(ftIpAddress);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = clientReference;
            context.SequenceParameters[2] = connectionName;
            context.SequenceParameters[3] = parameters;
        }

        /// <summary>
        /// Starts the transaction sequence. The client receives the parent's transaction responses
        /// through ExecuteTransactionsResponse.
        /// </summary>
        public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
        {
            Sequence_ExecuteTransactionsRequest(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), requestId, handle, lockReference, transactions);
        }

        /// <summary>
        /// Same setup as the other wrappers; the order requestId, handle, lockReference,
        /// transactions must match the casts in the proxy.
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(this.Sequence_ExecuteTransactionsRequest_Proxy_72469321);
            if (context == null)
            {
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[] {
                        requestId,
                        handle,
                        lockReference,
                        transactions});
        }

        /// <summary>
        /// Recasts the four stored arguments by index for the transaction implementation on each
        /// run or resume.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        private void Sequence_ExecuteTransactionsRequest_Proxy_72469321(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] param_1_0 = context.SequenceParameters;
            Sequence_ExecuteTransactionsRequest_Impl_72469321(context, ((int)(param_1_0[0])), ((ConnectionHandle)(param_1_0[1])), ((string)(param_1_0[2])), ((TransactionRequestBase[])(param_1_0[3])));
        }

        /// <summary>
        /// Same two-position layout as close: the request is forwarded at position 0 and relayed at
        /// position 1, and any other positive position throws.
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest_Impl_72469321(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
        {
            BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse result = default(BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse);
            if ((context.ExecutionPosition < 0))
            {
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.EXECUTING;
            if ((context.ExecutionPosition != 0))
            {
                result = ((BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse)(context.PopObject()));
            }
            if ((context.ExecutionPosition != 1))
            {
                if ((context.ExecutionPosition > 1))
                {
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                }
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }
                // Handle, lock reference and transactions go to _parent unchanged, under the
                // sequence's identifier, with no check made here.
                _parent.ExecuteTransactionsRequest(context.RequestIdentifier, handle, lockReference, transactions);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    goto doContinue1;
                }
                context.BreakAfterYield = true;
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                System.Diagnostics.Debugger.Break();
            }
            result = (context.ExecutionResult.Result as BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse);
            // Response code, handle and transaction responses all come from the parent's response
            // object and are sent under the original requestId.
            _client.ExecuteTransactionsResponse(requestId, result.ResponseCode, result.Handle, result.TransactionResponses);
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FINISHED;
            return;
        // Suspension path: the response local and all four arguments are saved so the proxy can
        // rebuild the call at position 1.
        doContinue1:
            context.PushObject(result);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = handle;
            context.SequenceParameters[2] = lockReference;
            context.SequenceParameters[3] = transactions;
        }

        public void LockConnectionRequest(int requestId, ConnectionHandle handle)
        {
            DbC.Fail(this, "not implemented");
        }

        public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference)
        {
            DbC.Fail(this, "not implemented");
        }
    }
}
