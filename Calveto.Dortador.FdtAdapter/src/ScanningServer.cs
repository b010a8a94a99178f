/*
 * Runs two resumable FDT topology sequences for one spur: a scan that answers the spur's devices,
 * and a pass that writes the scanned address and tag into each applied child device. Each public
 * entry point stores a proxy as the sequence function and hands its arguments to
 * CoRoutine.ExecuteSequence; the proxy unpacks them into an _Impl method. Each _Impl method is a
 * switch on ExecutionPosition: each step sends one request, and WaitFor either suspends the
 * sequence or lets it fall through to the next case. The locals a step needs later travel in a
 * ScanState or AddressState object, pushed before each suspension and popped on re-entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using Calveto.Dortador.Shared;
using static BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData;
using static BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ServiceProviderClientData;
using static PrireLin.Frameworks.Communication.Profinet.PAScanningSupport;

namespace Calveto.Dortador.FdtAdapter
{
    /// <summary>
    /// The FDT 1.2.1 topology scan of one spur of the Dortador (written, it was missing; the
    /// PnpbDtm's scanning server, 085, is its model): it opens the Profinet device-model port and
    /// the Obtanor bridge port, scans the spur with the shared ScanHelper, answers the found
    /// devices as "address;tag" and closes the ports again; a device applied from that answer gets
    /// the address and tag in its parameters. Written in the processed sequence form.
    /// </summary>
    public class ScanningServer : ScanningServerBase
    {
        /// <summary>
        /// Application server used by the scan to open and close ports and to obtain the
        /// communication services behind them.
        /// </summary>
        private readonly BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer _das;
        /// <summary>
        /// Alias of the service the scan reaches through IDeviceModelCommunicationServer, opened
        /// first.
        /// </summary>
        private readonly string _pnioCommunicationServiceAlias;
        /// <summary>
        /// Alias of the service the scan reaches through ITransactionManagementServer, opened
        /// second.
        /// </summary>
        private readonly string _pbCommunicationServiceAlias;
        /// <summary>
        /// Module name passed with every port and service request to the application server.
        /// </summary>
        private readonly string _moduleName;
        private readonly StaticMainPort _mainPort;

        /// <summary>The locals of a running scan, kept across the waits.</summary>
        private class ScanState
        {
            /// <summary>
            /// Request id of the original ScanRequest; not used in the shown steps after case 0.
            /// </summary>
            public int RequestId;
            /// <summary>
            /// FDT invoke id that OnScanResponseRequest passes back in case 9 so the host can match
            /// the result to its request.
            /// </summary>
            public string InvokeId;
            /// <summary>
            /// Spur number derived from the channel identifier; passed to ScanHelper as the channel
            /// to scan.
            /// </summary>
            public uint ChannelNo;
            /// <summary>
            /// Starts in the final state; each failure path switches it to error, but it is still
            /// sent in case 9.
            /// </summary>
            public ObtanorScanIdentifications Result;
            /// <summary>
            /// -1 means no port is open; case 7 closes the port only when this is 0 or more, and
            /// resets it to -1 before waiting.
            /// </summary>
            public int PnioPortId = -1;
            /// <summary>
            /// Same -1 convention as PnioPortId, checked in case 8.
            /// </summary>
            public int PbPortId = -1;
            public IDeviceModelCommunicationServer Pnio;
            public ITransactionManagementServer Pb;
            /// <summary>
            /// Connection opened in case 5 and closed in case 6; only set once the connection
            /// request succeeded.
            /// </summary>
            public ConnectionHandle Handle;
        }

        /// <summary>The locals of a running address assignment, kept across the waits.</summary>
        private class AddressState
        {
            /// <summary>
            /// Position in the devices array; it survives suspensions because the whole
            /// AddressState is pushed and popped.
            /// </summary>
            public int Index;
            /// <summary>
            /// Set in case 1 even on failure; cases 2 to 4 use its DtmInstance, and they run only
            /// after a successful allocation.
            /// </summary>
            public AllocateDtmInstanceResponse Allocated;
        }

        public ScanningServer(string sequenceDomain,
            BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer das,
            string pnioCommunicationServiceAlias,
            string pbCommunicationServiceAlias,
            string moduleName,
            StaticMainPort mainPort) : base(sequenceDomain)
        {
            _das = das;
            _pnioCommunicationServiceAlias = pnioCommunicationServiceAlias;
            _pbCommunicationServiceAlias = pbCommunicationServiceAlias;
            _moduleName = moduleName;
            _mainPort = mainPort;
        }

        protected override void Sequence_ScanRequestRequest(SequenceContext context, int requestId, DtmChannel dtmChannel, string invokeId, FdtXmlDocument requestXml)
        {
            // A null context starts a fresh sequence; a disposed one cannot be reused and is
            // rejected.
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy must unpack the ExecuteSequence arguments in exactly this order:
            // requestId, channel, invokeId, XML.
            context.ContextInformation.SequenceFunction = Sequence_ScanRequestRequest_Proxy;
            CoRoutine.ExecuteSequence(context, requestId, dtmChannel, invokeId, requestXml);
        }

        [SequenceImplementationFound]
        private void Sequence_ScanRequestRequest_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            // The casts must match the argument order passed to ExecuteSequence in
            // Sequence_ScanRequestRequest.
            Sequence_ScanRequestRequest_Impl(context, (int)p[0], (DtmChannel)p[1], (string)p[2], (FdtXmlDocument)p[3]);
        }

        /// <summary>Yields for the request just sent; true when the sequence has to return and wait.</summary>
        private static bool WaitFor(SequenceContext context, int position, object state)
        {
            // If WaitForResponse returns true, the state is pushed and the caller returns. The
            // next call re-enters at position and pops it back. Otherwise BreakAfterYield is set
            // and the caller continues at once with goto. Every return at a position above 0 must
            // therefore push exactly one state object.
            context.Yield();
            if (context.WaitForResponse(position))
            {
                context.PushObject(state);
                return true;
            }
            context.BreakAfterYield = true;
            return false;
        }

        private void Sequence_ScanRequestRequest_Impl(SequenceContext context, int requestId, DtmChannel dtmChannel, string invokeId, FdtXmlDocument requestXml)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            // Positions 1 to 10 are the resume points used with WaitFor; anything higher means the
            // sequence already ran to its end.
            if (context.ExecutionPosition > 10)
                throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // At position 0 there is no pushed state yet; every later position pops the state
            // pushed by the WaitFor that suspended.
            ScanState state = context.ExecutionPosition == 0 ? null : (ScanState)context.PopObject();
            switch (context.ExecutionPosition)
            {
                case 0:
                    FDTTopologyScanRequest.EScanMode scanMode;
                    string scanModeData;
                    // Only a scan of one spur (FromSegmentPlus1 on a "Spur.." channel whose bus
                    // category the channel knows) is handled; every other request is refused.
                    if (!FDTTopologyScanRequest.ParseScanMode(requestXml, out scanMode, out scanModeData)
                        || scanMode != FDTTopologyScanRequest.EScanMode.FromSegmentPlus1
                        || !dtmChannel.Identifier.StartsWith(DortadorConst.Fdt.PAChannelPrefix)
                        || dtmChannel.GetCategoryByUuid(new Guid(scanModeData)) == null)
                    {
                        // A refused request gets only this error reply; no scan result document is
                        // sent to topology management.
                        _client.ScanRequestResponse(requestId, new CoDIAException("Unexpected/unsupported ScanRequest XML content"));
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }
                    // Acceptance is answered before scanning; the devices arrive later through
                    // OnScanResponseRequest in case 9.
                    _client.ScanRequestResponse(requestId, CoDIAException.Success);
                    state = new ScanState
                    {
                        RequestId = requestId,
                        InvokeId = invokeId,
                        ChannelNo = DortadorConst.Fdt.ChannelIdent2ChannelNo(dtmChannel.Identifier),
                        Result = new ObtanorScanIdentifications("036D1499-387B-11D4-86E1-00E0987270B9", ScanIdentifications.EResultState.final),
                    };
                    Log.Debug(this, "Scan Obtanor spur " + state.ChannelNo);
                    // Setup runs in a fixed order: PNIO port, PNIO service, PB port, PB service,
                    // then the PNIO connection. Each failure jumps to case 7, so only ports that
                    // were opened get closed.
                    _das.OpenPortRequest(context.RequestIdentifier, _moduleName, _pnioCommunicationServiceAlias);
                    if (WaitFor(context, 1, state)) return;
                    goto case 1;

                case 1:
                    OpenPortResponse pnioPort = context.GetResult<OpenPortResponse>();
                    if (!pnioPort.IsSuccessful())
                    {
                        Log.Warn(this, "Unable to open PNIO communication port", pnioPort.ResponseCode);
                        state.Result.SetResultState(ScanIdentifications.EResultState.error);
                        // No port is open yet (PnioPortId is still -1), so case 7 and case 8 skip
                        // straight to sending the error result.
                        goto case 7;
                    }
                    state.PnioPortId = pnioPort.PortId;
                    _das.GetServiceRequest(context.RequestIdentifier, state.PnioPortId, _moduleName, _pnioCommunicationServiceAlias,
                        typeof(IDeviceModelCommunicationServer), new DeviceModelCommunicationClient());
                    if (WaitFor(context, 2, state)) return;
                    goto case 2;

                case 2:
                    GetServiceResponse pnioService = context.GetResult<GetServiceResponse>();
                    state.Pnio = pnioService.IsSuccessful() ? pnioService.ServiceServer as IDeviceModelCommunicationServer : null;
                    if (state.Pnio == null)
                    {
                        Log.Warn(this, "Unable to get PNIO IDeviceModelCommunicationServer", pnioService.ResponseCode);
                        state.Result.SetResultState(ScanIdentifications.EResultState.error);
                        // The PNIO port is open, so case 7 closes it; PbPortId is still -1 and
                        // case 8 skips.
                        goto case 7;
                    }
                    _das.OpenPortRequest(context.RequestIdentifier, _moduleName, _pbCommunicationServiceAlias);
                    if (WaitFor(context, 3, state)) return;
                    goto case 3;

                case 3:
                    OpenPortResponse pbPort = context.GetResult<OpenPortResponse>();
                    if (!pbPort.IsSuccessful())
                    {
                        Log.Warn(this, "Unable to open PB communication port", pbPort.ResponseCode);
                        state.Result.SetResultState(ScanIdentifications.EResultState.error);
                        // Only the PNIO port is open here; it is closed in case 7.
                        goto case 7;
                    }
                    state.PbPortId = pbPort.PortId;
                    _das.GetServiceRequest(context.RequestIdentifier, state.PbPortId, _moduleName, _pbCommunicationServiceAlias,
                        typeof(ITransactionManagementServer), new TransactionManagementClient());
                    if (WaitFor(context, 4, state)) return;
                    goto case 4;

                case 4:
                    GetServiceResponse pbService = context.GetResult<GetServiceResponse>();
                    state.Pb = pbService.IsSuccessful() ? pbService.ServiceServer as ITransactionManagementServer : null;
                    if (state.Pb == null)
                    {
                        Log.Warn(this, "Unable to get PB ITransactionManagementServer", pbService.ResponseCode);
                        state.Result.SetResultState(ScanIdentifications.EResultState.error);
                        goto case 7;
                    }
                    // The connection is only needed for the child scan; every path that opens it
                    // successfully closes it in case 6.
                    state.Pnio.OpenConnectionRequest(context.RequestIdentifier, 0, "Sequence_ScanObtanorChannel");
                    if (WaitFor(context, 5, state)) return;
                    goto case 5;

                case 5:
                    OpenConnectionResponse openResponse = context.GetResult<OpenConnectionResponse>();
                    if (!openResponse.IsSuccessful())
                    {
                        Log.Warn(this, "Unable to open PNIO connection", openResponse.ResponseCode);
                        state.Result.SetResultState(ScanIdentifications.EResultState.error);
                        // No connection was opened, so case 7 skips the close-connection step and
                        // closes both ports.
                        goto case 7;
                    }
                    state.Handle = openResponse.Handle;
                    // Runs the spur scan as a child sequence; its outcome is read in case 6 from
                    // context.ExecutionResult.
                    new ScanHelper().Sequence_ScanObtanorChannel(context.NewChild(), state.Pnio, state.Pb, state.Handle, state.ChannelNo, null, null);
                    if (WaitFor(context, 6, state)) return;
                    goto case 6;

                case 6:
                    if (context.ExecutionResult.IsSuccessful())
                    {
                        // Each device as "address;tag" (the FDT scan's bus address of a DP/PA device).
                        foreach (ScanResultBase device in (List<ScanResultBase>)((object[])context.ExecutionResult.ResponseParameters)[0])
                            state.Result.Append_protocol_DP(device.Address.ToString(CultureInfo.InvariantCulture) + ";" + (device.Tag ?? ""), device.Ident);
                    }
                    else
                    {
                        state.Result.SetResultState(ScanIdentifications.EResultState.error);
                        Log.Warn(this, "Scanning spur failed", context.ExecutionResult.ResponseCode);
                    }
                    // The connection is closed whether the child scan succeeded or not.
                    state.Pnio.CloseConnectionRequest(context.RequestIdentifier, state.Handle);
                    if (WaitFor(context, 7, state)) return;
                    goto case 7;

                case 7:
                    if (state.PnioPortId < 0)
                        goto case 8;
                    _das.ClosePortRequest(context.RequestIdentifier, state.PnioPortId);
                    // Marked closed before waiting, so the port is not closed a second time.
                    state.PnioPortId = -1;
                    if (WaitFor(context, 8, state)) return;
                    goto case 8;

                case 8:
                    if (state.PbPortId < 0)
                        goto case 9;
                    _das.ClosePortRequest(context.RequestIdentifier, state.PbPortId);
                    state.PbPortId = -1;
                    if (WaitFor(context, 9, state)) return;
                    goto case 9;

                case 9:
                    // The result document is sent in every case, final or error, once the ports
                    // are released.
                    Log.Debug(this, "Scan result: " + state.Result.ResultDocument);
                    _topologyManagement.OnScanResponseRequest(context.RequestIdentifier, state.InvokeId, state.Result.ResultDocument);
                    if (WaitFor(context, 10, state)) return;
                    goto case 10;

                case 10:
                    // Only logs a failed OnScanResponseRequest; the sequence finishes either way.
                    DbC.WarnIfNotSuccess(this, context, "OnScanResponseRequest");
                    break;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        protected override void Sequence_SetChildrenAdressesRequest(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmDeviceList.Device[] devices)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy unpacks requestId, nestedCallHandle, channel and devices in this order.
            context.ContextInformation.SequenceFunction = Sequence_SetChildrenAdressesRequest_Proxy;
            CoRoutine.ExecuteSequence(context, requestId, nestedCallHandle, dtmChannel, devices);
        }

        [SequenceImplementationFound]
        private void Sequence_SetChildrenAdressesRequest_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_SetChildrenAdressesRequest_Impl(context, (int)p[0], (NestedCallHandle)p[1], (DtmChannel)p[2], (DtmDeviceList.Device[])p[3]);
        }

        /// <summary>
        /// Each device applied from a spur's scan: allocate its instance, write the "address;tag" of
        /// the scan's answer into its FDT parameters (busAddress, tag), set them and release the
        /// instance. A device that fails is logged and the next one goes on; the list is answered
        /// as a success.
        /// </summary>
        private void Sequence_SetChildrenAdressesRequest_Impl(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmDeviceList.Device[] devices)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            // Resume points are 1 to 5; case 6 is reached only by goto and never resumed at, so 5
            // is the highest valid position.
            if (context.ExecutionPosition > 5)
                throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // A fresh AddressState starts at Index 0. Looping back with goto case 0 keeps the same
            // object, so Index keeps counting across devices.
            AddressState state = context.ExecutionPosition == 0 ? new AddressState() : (AddressState)context.PopObject();
            switch (context.ExecutionPosition)
            {
                case 0:
                    // Loop exit: with two devices, Index 0 and then 1 are processed, and Index 2
                    // answers the list. An empty array is answered immediately. The reply always
                    // reports success, whatever failed per device.
                    if (state.Index >= devices.Length)
                    {
                        _client.SetChildrenAdressesResponse(requestId, CoDIAException.Success, DtmDeviceList.Create(devices));
                        break;
                    }
                    Log.Debug(this, "Setting address info on DTM " + devices[state.Index].SystemTag + ": " + string.Join(", ", devices[state.Index].BusAddress));
                    // Each device goes through allocate, get parameters, set parameters and
                    // release, one at a time, before the next one starts.
                    _topologyManagement.AllocateDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, new DtmReference(devices[state.Index].SystemTag));
                    if (WaitFor(context, 1, state)) return;
                    goto case 1;

                case 1:
                    state.Allocated = context.ExecutionResult.Result as AllocateDtmInstanceResponse;
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Warn(this, "Unable to get DTM instance " + devices[state.Index].SystemTag);
                        // No instance was obtained, so release is skipped and the loop moves on to
                        // the next device.
                        goto case 6;
                    }
                    _topologyManagement.GetDtmParametersRequest(context.RequestIdentifier, nestedCallHandle, state.Allocated.DtmInstance, "FDT");
                    if (WaitFor(context, 2, state)) return;
                    goto case 2;

                case 2:
                    GetDtmParametersResponse parameters = context.ExecutionResult.Result as GetDtmParametersResponse;
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Warn(this, "Unable to get parameters of DTM " + devices[state.Index].SystemTag);
                        // The instance was allocated, so case 4 still releases it before moving
                        // on.
                        goto case 4;
                    }
                    FdtXmlDocument document = new FdtXmlDocument(parameters.FdtDtmParametersDocument, "x-schema:DTMParameterSchema.xml");
                    // the first bus address is the scan's "address;tag"
                    string[] addressParts = devices[state.Index].BusAddress[0].Split(';');
                    XmlElement busElement = DtmParameters.GetMasterSlaveBusElement(document);
                    // A missing address or bus element only logs; the remaining steps still run.
                    if (string.IsNullOrEmpty(addressParts[0]) || busElement == null)
                        Log.Warn(this, "Unable to set address of DTM " + devices[state.Index].SystemTag);
                    else
                        busElement.SetAttribute("busAddress", addressParts[0]);
                    XmlElement deviceElement = DtmParameters.GetDtmDeviceElement(document);
                    if (addressParts.Length < 2 || string.IsNullOrEmpty(addressParts[1]) || deviceElement == null)
                        Log.Warn(this, "Unable to set tag of DTM " + devices[state.Index].SystemTag);
                    else
                        DtmParameters.AppendTag(deviceElement, addressParts[1]);
                    // The document is written back even if neither busAddress nor the tag was set.
                    _topologyManagement.SetDtmParametersRequest(context.RequestIdentifier, nestedCallHandle, state.Allocated.DtmInstance, document.FormattedOuterXml);
                    if (WaitFor(context, 3, state)) return;
                    goto case 3;

                case 3:
                    // A failed set is logged only; the instance is still released in case 4.
                    if (!context.ExecutionResult.IsSuccessful())
                        Log.Warn(this, "SetParameters call failed on DTM " + devices[state.Index].SystemTag, context.ExecutionResult.ResponseCode);
                    goto case 4;

                case 4:
                    // every allocated instance is released, also when its parameters failed
                    _topologyManagement.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, state.Allocated.DtmInstance);
                    if (WaitFor(context, 5, state)) return;
                    goto case 5;

                case 5:
                    // Only warns if the release failed; the loop continues with the next device.
                    DbC.WarnIfNotSuccess(this, context, "ReleaseDtmInstanceRequest");
                    goto case 6;

                case 6:
                    // Advances to the next device; case 0 then either processes it or sends the
                    // final response.
                    state.Index++;
                    goto case 0;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
