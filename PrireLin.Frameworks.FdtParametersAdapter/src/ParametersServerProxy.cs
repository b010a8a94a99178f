/*
 * Answers FDT adapter requests by passing them to a parameters adapter, to per-channel parameter
 * servers or to an online access adapter, and sends each result back through the client given to
 * SetClient. Get requests run straight through and reply at once. Set requests and device data
 * access requests run as sequences on a new SequenceContext in the configured domain, and they
 * pause at each asynchronous request until its response arrives. Each write is wrapped in a
 * dataset lock and unlock on the data synchronization server. A successful write is followed by a
 * device model update, and a failed one by an error message. SetClient must be called before any
 * request is handled, because every reply goes through the stored client.
 */
using System;
using System.Collections.Specialized;
using System.Xml;

using PrireLin.Services.Extensions.Fdt.Helper;

using PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using PrireLin.Infrastructure.Exceptions;
using PrireLin.Infrastructure.Helper;


namespace PrireLin.Frameworks.FdtParametersAdapter {
    public class ParametersServerProxy : ServiceBase, IFdtAdapterServer {
        
        /// <summary>
        /// Receives every response. It stays null until SetClient is called after construction.
        /// </summary>
        IFdtAdapterClient _client;
        /// <summary>
        /// Domain passed to each new SequenceContext that the interface entry points create.
        /// </summary>
        readonly string _sequenceDomain;
        
        readonly IDataSynchronizationServer _dataSync;
        /// <summary>
        /// Maps DTM channel identifier strings to IChannelParametersServer instances. Registering
        /// the same identifier again replaces the earlier server.
        /// </summary>
        readonly HybridDictionary           _channelToParameterServerMap;
        readonly IMessagingServer           _messagingServer;
        readonly StaticMainPortBase         _mainPort;
        readonly IParametersAdapter         _parametersAdapter;
        /// <summary>
        /// May be null. Only the single-device data access sequences use it, and they assert that
        /// it is set before calling it.
        /// </summary>
        readonly IOnlineAccess              _onlineAccess;
        /// <summary>
        /// Fallback asked when a channel identifier has no entry in the map. Its answer is not
        /// stored in the map, so it is asked again on every such request.
        /// </summary>
        IChannelAdapterResolver             _channelParametersAdapterResolver;


        /// <summary>
        /// Only stores the collaborators and creates an empty channel map. The client and the
        /// channel resolver are supplied later through SetClient and the property.
        /// </summary>
        public ParametersServerProxy(IDataSynchronizationServer dataSync, IMessagingServer messaging,
                                     string sequenceDomain,
                                     StaticMainPortBase mainPort,
                                     IParametersAdapter parametersAdapter,
                                     IOnlineAccess onlineAccess) {
            _sequenceDomain   = sequenceDomain;
            _dataSync         = dataSync;
            _messagingServer  = messaging;
            _mainPort         = mainPort;
            _parametersAdapter = parametersAdapter;
            _onlineAccess      = onlineAccess;
            _channelToParameterServerMap = new HybridDictionary();
        }

        internal void SetClient(IFdtAdapterClient client) {
            _client = client;
        }

        /// <summary>
        /// The indexer assignment on HybridDictionary adds a new entry or overwrites an existing
        /// one, so a duplicate identifier replaces the earlier server instead of throwing.
        /// </summary>
        public void RegisterChannelParametersServer(string dtmChannelIdentifier, IChannelParametersServer server) {
            DbC.RequireParameterNotNull(this, server, dtmChannelIdentifier);
            _channelToParameterServerMap[ dtmChannelIdentifier ] = server;
        }

        public IChannelAdapterResolver ChannelParametersAdapterResolver {
            set { _channelParametersAdapterResolver = value; }
            get { return _channelParametersAdapterResolver; }
        }


        #region IFdtServiceServer

        /// <summary>
        /// Failures are logged and reported to the client as a failure response code, together with
        /// whatever the document holds at that point. The tag stays empty if GetParameters threw before it
        /// set the tag.
        /// </summary>
        void IFdtAdapterServer.GetParametersRequest(int requestId, XmlDocument doc, XmlElement dtmDeviceNode) {
            string tag = String.Empty;
            CoDIAException responseCode = CoDIAException.Success;
            try {
                _parametersAdapter.GetParameters(doc, dtmDeviceNode, out tag);
                // The tag is appended to the device node only when GetParameters returned
                // normally. An exception skips this step.
                DtmParameters.AppendTag(dtmDeviceNode, tag);
            } catch( Exception x ) {
                Log.Error(this, "Exception during GetParameters", x);
                responseCode = new CoDIAException("Exception during GetParameters: " + ExceptionFormatter.FormatExceptionInformationSimple(x));
            }
            String parameters = XmlDocumentFormatter.Format(doc);
            // A response is sent exactly once on both the success path and the failure path. The
            // response code is CoDIAException.Success unless the catch block replaced it.
            _client.GetParametersResponse(requestId, responseCode, parameters, tag);
        }

        void IFdtAdapterServer.SetParametersRequest(int requestId, string doc) {
            // Every request gets its own context. CoRoutine later re-enters through the registered
            // proxy, so the request id and document are carried as sequence parameters rather than
            // locals.
            Sequence_SetParametersRequest(new SequenceContext(_sequenceDomain), requestId, doc);
        }

        /// <summary>
        /// A null context is replaced with a default one. A disposed context is rejected, because a
        /// finished sequence cannot be resumed.
        /// </summary>
        private void Sequence_SetParametersRequest(SequenceContext context, int requestId, string fdtDocument) {
            if( context == null )
                context = new SequenceContext();
            if( context.IsDisposed() )
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // Registers the proxy as the function the sequence engine calls on each entry, both
            // the first and every resumption after a response.
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_SetParametersRequest_Proxy);
            CoRoutine.ExecuteSequence(context, requestId, fdtDocument);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_SetParametersRequest_Proxy(SequenceContext context) {
            // The parameter order matches the arguments given to ExecuteSequence: index 0 is the
            // request id and index 1 is the FDT document string.
            object[] parameters = context.SequenceParameters;
            Sequence_SetParametersRequest_Impl(context, (int)parameters[0], (string)parameters[1]);
        }

        /// <summary>
        /// Each step issues at most one asynchronous request and sets the position at which its
        /// response is handled: 1 the lock, 2 the device model update, 3 the error message, 4 the unlock.
        /// </summary>
        private void Sequence_SetParametersRequest_Impl(SequenceContext context, int requestId, string fdtDocument) {
            string tag = String.Empty;
            CoDIAException responseCode = null;

            // The position is 0 on first entry and otherwise the value handed to WaitForResponse
            // when the sequence last paused.
            int position = context.ExecutionPosition;
            if( position < 0 )
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // On re-entry the locals are restored from the context stack. responseCode is popped
            // first because it was pushed last, after tag.
            if( position != 0 ) {
                responseCode = (CoDIAException)context.PopObject();
                tag = (string)context.PopObject();
            }
            // A position above 4 means the sequence already passed its final step and returned.
            if( position > 4 )
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            while( true ) {
                switch( position ) {
                    case 0:
                        // The dataset lock is requested before the document is parsed, so a document that
                        // cannot be parsed still takes and releases the lock. The sequence is suspended
                        // until the lock response arrives in context.ExecutionResult.
                        _dataSync.LockDatasetRequest(context.RequestIdentifier);
                        position = 1;
                        break;

                    case 1:
                        DbC.AssertResponseType(this, context, typeof(DataSynchronizationClientData.LockDatasetResponse));
                        responseCode = context.ExecutionResult.ResponseCode;
                        // The unlock further down is only sent on this branch, so the dataset is released
                        // exactly when the lock was granted.
                        if( !responseCode.IsSuccess() ) {
                            Log.Debug(this, "SetParameters(): " + responseCode);
                            _client.SetParametersResponse(requestId, responseCode, tag);
                            // Listeners are notified even when the lock was refused.
                            _mainPort.OnParametersChanged();
                            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                            return;
                        }
                        // If the document has no DtmDevice node, the as-cast yields null and
                        // GetAttribute throws. The catch below then turns that into a failure
                        // response code, just like a parse error or a thrown SetParameters.
                        XmlElement dtmParameterNode = null;
                        FdtXmlDocument parametersDoc = null;
                        try {
                            parametersDoc = new FdtXmlDocument(fdtDocument, "x-schema:DTMParameterSchema.xml");
                            dtmParameterNode = parametersDoc.SelectSingleNode("/default:FDT/default:DtmDevice") as XmlElement;
                            tag = dtmParameterNode.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml");

                            responseCode = _parametersAdapter.SetParameters(parametersDoc, tag);
                        } catch( Exception e ) {
                            Log.Error(this, "Unable to parse SetParameters document: " + fdtDocument, e);
                            responseCode = new CoDIAException("Unable to parse SetParameters document: " + ExceptionFormatter.FormatExceptionInformationSimple(e));
                        }

                        // A failure code returned by SetParameters takes the same path as a parse
                        // failure, so the user sees the same error message in both cases.
                        if( responseCode.IsSuccess() ) {
                            // The device model update runs as a child sequence. Its result is not
                            // inspected at position 2; the responseCode from SetParameters is what
                            // the client receives.
                            _mainPort.Sequence_UpdateDeviceModel(context.NewChild(), null);
                            position = 2;
                        }
                        else {
                            _messagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new LocalizedStringValue("FdtParametersAdapter.Strings", "SetParameters.Failed.Title", "37f22c0c-b368-4c18-8e54-0c3ba8088da2", "SetParameters() failed", "Error message title shown when FDT SetParameters document cannot be parsed"),
                                                                    new LocalizedStringValue("FdtParametersAdapter.Strings", "SetParameters.Failed.Message", "00000000-0003-0000-0017-000000000002", "FDT SetParameters document cannot be parsed. Details: {0}", "Error message shown when FDT SetParameters document cannot be parsed", ExceptionFormatter.FormatExceptionInformationSimple(responseCode)));
                            // Position 3 marks that the pending response is the error message
                            // acknowledgement rather than the device model update.
                            position = 3;
                        }
                        break;

                    case 2:
                    case 3:
                        // Only the error message path checks the response type. The device model
                        // update result passes through unchecked.
                        if( position == 3 )
                            DbC.AssertResponseType(this, context, typeof(MessagingClientData.ShowErrorMessageResponse));
                        // The client is answered before the unlock is requested, so the reply goes
                        // out while the dataset is still locked.
                        _client.SetParametersResponse(requestId, responseCode, tag);

                        _dataSync.UnlockDatasetRequest(context.RequestIdentifier);
                        position = 4;
                        break;

                    case 4:
                        // The unlock must have succeeded and have the unlock response type.
                        // Otherwise the assertion stops the sequence before listeners are
                        // notified.
                        DbC.AssertResponseSuccess(this, context);
                        DbC.AssertResponseType(this, context, typeof(DataSynchronizationClientData.UnlockDatasetResponse));
                        // Listeners are notified whether the write succeeded or failed.
                        _mainPort.OnParametersChanged();
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                }

                context.Yield();
                // When the response is still pending, the locals are saved and the method returns; the
                // sequence engine calls the proxy again later with the stored position.
                if( context.WaitForResponse(position) ) {
                    context.PushObject(tag);
                    context.PushObject(responseCode);
                    return;
                }
                // The response is already available here, so the loop continues with the new
                // position within the same call instead of returning.
                context.BreakAfterYield = true;
            }
        }


        /// <summary>
        /// Runs synchronously with no dataset lock. The server registered for the channel
        /// identifier is preferred, and the resolver is asked only when no server is registered.
        /// DbC.Fail signals a channel that neither of them can serve.
        /// </summary>
        void IFdtAdapterServer.GetChannelParameterRequest(int requestId, DtmChannel dtmChannel, GetRequestParameter parameter) {
            IChannelParametersServer channelParametersServer = _channelToParameterServerMap[ dtmChannel.Identifier ] as IChannelParametersServer;
            if( channelParametersServer == null ) {
                if( _channelParametersAdapterResolver != null ) {
                    channelParametersServer = _channelParametersAdapterResolver.GetChannelParametersAdapter(dtmChannel.Identifier);
                }
                if( channelParametersServer == null )
                    DbC.Fail(this, "No channel parameters server registered for channel: " + dtmChannel.Identifier);
            }

            XmlDocument resultXmlDocument = channelParametersServer.GetChannelParameterRequest(dtmChannel, parameter);
            DbC.Assert(this, (resultXmlDocument != null), "Sequence_GetChannelParameterRequest did not return an XmlDocument");

            String parameters = XmlDocumentFormatter.Format(resultXmlDocument);

            // This path always reports Success. A missing server or a null document is signalled
            // through the DbC calls above, not through a response code.
            _client.GetChannelParameterResponse(requestId, CoDIAException.Success, parameters);
        }



        void IFdtAdapterServer.SetChannelParameterRequest(int requestId, DtmChannel dtmChannel, SetRequestParameter parameter) {
            Sequence_SetChannelParameters(new SequenceContext(_sequenceDomain), requestId, dtmChannel, parameter);
        }

        /// <summary>
        /// Written as one linear sequence, with a Yield after each asynchronous request, instead of
        /// the explicit position switch used for SetParameters. responseCode is assigned on both
        /// branches before the final response.
        /// </summary>
        private void Sequence_SetChannelParameters(SequenceContext context, int requestId, DtmChannel dtmChannel, SetRequestParameter parameter) {
            CoDIAException responseCode;

            _dataSync.LockDatasetRequest(context.RequestIdentifier);
            context.Yield();

            DbC.AssertResponseType(this, context, typeof(DataSynchronizationClientData.LockDatasetResponse));
            // The channel write, device model update and unlock happen only when the lock was
            // granted, so the unlock is never sent without a matching lock.
            if( context.ExecutionResult.IsSuccessful() ) {
                IChannelParametersServer channelParametersServer = _channelToParameterServerMap[ dtmChannel.Identifier ] as IChannelParametersServer;
                if( channelParametersServer == null ) {
                    if( _channelParametersAdapterResolver != null ) {
                        channelParametersServer = _channelParametersAdapterResolver.GetChannelParametersAdapter(dtmChannel.Identifier);
                    }
                    if( channelParametersServer == null )
                        DbC.Fail(this, "No channel parameters server registered for channel: " + dtmChannel.Identifier);
                }

                // The channel server runs as a child sequence and receives both the request
                // parameter and its XmlDocument. Its result is read after the next Yield.
                channelParametersServer.Sequence_SetChannelParameterRequest(context.NewChild(), dtmChannel, parameter, parameter.XmlDocument);
                context.Yield();

                responseCode = context.ExecutionResult.ResponseCode;
                if( responseCode.IsSuccess() ) {
                    _mainPort.Sequence_UpdateDeviceModel(context.NewChild(), null);
                    context.Yield();
                }
                else {
                    _messagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new LocalizedStringValue("FdtParametersAdapter.Strings", "SetChannelParameters.Failed.Title", "7645f318-6097-4901-afc2-8f0723706595", "SetChannelParameters() failed", "Error message title shown when FDT SetChannelParameters document cannot be parsed"),
                                                            new LocalizedStringValue("FdtParametersAdapter.Strings", "SetChannelParameters.Failed.InvalidDocument", "00000000-0003-0000-0017-000000000003", "FDT SetChannelParameters document cannot be parsed. Details: {0}", "Error message shown when FDT SetChannelParameters document cannot be parsed", ExceptionFormatter.FormatExceptionInformationSimple(responseCode)));
                    context.Yield();
                    DbC.AssertResponseType(this, context, typeof(MessagingClientData.ShowErrorMessageResponse));
                }

                // The unlock is requested whether the write succeeded or failed, after the update
                // or the error message has finished.
                _dataSync.UnlockDatasetRequest(context.RequestIdentifier);
                context.Yield();

                DbC.AssertResponseType(this, context, typeof(DataSynchronizationClientData.UnlockDatasetResponse));
                // An unlock failure is only logged. The response code from the channel write still
                // goes to the client.
                if( !context.ExecutionResult.IsSuccessful() )
                    Log.Error(this, "Failed to unlock dataset during SetChannelParameters call!");
            }
            else {
                Log.Error(this, "Failed to lock dataset during SetChannelParameters call!");
                // The lock result is wrapped as the inner response code. No unlock follows,
                // because nothing was locked.
                responseCode = new CoDIAException("Cannot lock dataset", context.ExecutionResult.ResponseCode);
                _messagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new LocalizedStringValue("FdtParametersAdapter.Strings", "SetChannelParameters.Failed.Title", "bd108c23-9e81-4490-a93e-f22f1f1976fd", "SetChannelParameters() failed", "Error message title shown when FDT SetChannelParameters document cannot be parsed"),
                                                        new LocalizedStringValue("FdtParametersAdapter.Strings", "SetChannelParameters.Failed.Lock", "00000000-0003-0000-0017-000000000001", "Dataset could not be locked.", "Error message when SetChannelParameters fails"));
                context.Yield();
                DbC.AssertResponseType(this, context, typeof(MessagingClientData.ShowErrorMessageResponse));
            }

            // Every branch reaches this single response, so the client is answered exactly once
            // per request.
            _client.SetChannelParameterResponse(requestId, responseCode);
        }
        #endregion


        #region Sequence_IDtmSingleDeviceDataAccessItemListRequest
        void IFdtAdapterServer.IDtmSingleInstanceDataAccessGetItemListRequest(int requestId) {
            throw new NotSupportedException();
        }

        void IFdtAdapterServer.IDtmSingleInstanceDataAccessReadRequest(int requestId, string itemSelectionList) {
            throw new NotSupportedException();
        }

        void IFdtAdapterServer.IDtmSingleInstanceDataAccessWriteRequest(int requestId, string itemSelectionList) {
            throw new NotSupportedException();
        }

        void IFdtAdapterServer.IDtmSingleDeviceDataAccessItemListRequest(int requestId) {
            Sequence_IDtmSingleDeviceDataAccessItemListRequest(new SequenceContext(_sequenceDomain), requestId);
        }

        /// <summary>
        /// Passes the whole request to the online access child sequence. The child's result XML is
        /// formatted, and its response code is passed on unchanged.
        /// </summary>
        private void Sequence_IDtmSingleDeviceDataAccessItemListRequest(SequenceContext context, int requestId) {
            DbC.Assert(this, _onlineAccess != null, "When a DTM supports IDtm.SingleDeviceDataAccess, an Online Access Adapter must be provided.");

            _onlineAccess.Sequence_IDtmSingleDeviceDataAccessItemListRequest(context.NewChild());
            context.Yield();

            XmlDocument itemListDoc = context.ExecutionResult.ToObject() as XmlDocument;
            String itemListDocString = XmlDocumentFormatter.Format(itemListDoc);
            _client.IDtmSingleDeviceDataAccessItemListResponse(requestId, context.ExecutionResult.ResponseCode, itemListDocString);
        }
        #endregion


        #region Sequence_IDtmSingleDeviceDataAccessReadRequest
        void IFdtAdapterServer.IDtmSingleDeviceDataAccessReadRequest(int requestId, string itemSelectionList) {
            Sequence_IDtmSingleDeviceDataAccessReadRequest(new SequenceContext(_sequenceDomain), requestId, itemSelectionList);
        }

        /// <summary>
        /// A selection list that fails to parse is only logged, and instanceIds stays null. That
        /// skips the online read and leaves the data string empty.
        /// </summary>
        private void Sequence_IDtmSingleDeviceDataAccessReadRequest(SequenceContext context, int requestId, string itemSelectionList) {
            DbC.Assert(this, _onlineAccess != null, "When a DTM supports IDtm.SingleDeviceDataAccess, an Online Access Adapter must be provided.");

            string[] instanceIds = null;

            try {
                FdtXmlDocument doc = new FdtXmlDocument(itemSelectionList, "x-schema:DTMItemListSchema.xml");
                instanceIds = DtmItemSelectionList.GetIds(doc);
            } catch( Exception e ) {
                Log.Error(this, "Unable to parse IDtmSingleDeviceDataAccessReadRequest ItemSelectionList: " + itemSelectionList, e);
            }

            String dataItemString = String.Empty;
            // The online read runs only when the selection list was parsed into ids. Its XML
            // result becomes the data string.
            if( instanceIds != null ) {
                _onlineAccess.Sequence_IDtmSingleDeviceDataAccessReadRequest(context.NewChild(), instanceIds);
                context.Yield();

                dataItemString = XmlDocumentFormatter.Format(context.ExecutionResult.ToObject() as XmlDocument);
            }
            else
                context.SetSequenceResult(new CoDIAException("Empty item list or unparsable selection list"));

            // The response code comes from the context's execution result. On the parse-failure
            // path, a failure was recorded with SetSequenceResult just before this line.
            _client.IDtmSingleDeviceDataAccessReadResponse(requestId, context.ExecutionResult.ResponseCode, dataItemString);
        }
        #endregion


        #region IFdtAdapterServer implementation

        void IFdtAdapterServer.IDtmSingleDeviceDataAccessWriteRequest(int requestId, string itemSelectionList) {
            _client.IDtmSingleDeviceDataAccessWriteResponse(requestId, new CoDIAException("Not implemented"), String.Empty);
        }

        void IFdtAdapterServer.IDtmOnlineDiagnosisGetDeviceStatusRequest(int requestId) {
            _client.IDtmOnlineDiagnosisGetDeviceStatusResponse(requestId, new CoDIAException("Not implemented"), String.Empty);
        }
        #endregion
    }
}
