/*
 * Answers two topology requests as resumable sequences: scanning a segment channel, and writing
 * the scanned address and tag into each child DTM's parameters. Each public entry binds a proxy to
 * the SequenceContext and hands its parameters to CoRoutine.ExecuteSequence. The proxy unpacks
 * them and calls an Impl method that jumps to the label for the current ExecutionPosition. At each
 * wait, Final pushes the locals that must survive and rewrites the parameters, and resumption pops
 * them in reverse. The scan runs Sequence_ScanObtanorChannel as a child, which fills a shared
 * ObtanorScanIdentifications with "address;tag" entries, the same form that SetChildrenAdresses
 * splits apart.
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
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using static BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using static BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ServiceProviderClientData;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using static PrireLin.Frameworks.Communication.Profinet.PAScanningSupport;
using PnpbDtm.Shared;

namespace PnpbDtm.FdtAdapter
{
    /// <summary>
    /// Answers go out through _client for the original requests and through _topologyManagement for
    /// the follow-up calls on DTM instances and scan results.
    /// </summary>
    public class ScanningServer : ScanningServerBase
    {
        /// <summary>
        /// Application server through which the channel scan opens and closes the PNIO and PB ports
        /// and obtains their communication services.
        /// </summary>
        private readonly BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer _das;
        /// <summary>
        /// Alias passed with _moduleName to open the PNIO port and to request its
        /// IDeviceModelCommunicationServer.
        /// </summary>
        private readonly String _pnioCommunicationServiceAlias;
        /// <summary>
        /// Alias used the same way for the PB port and its ITransactionManagementServer.
        /// </summary>
        private readonly String _pbCommunicationServiceAlias;
        /// <summary>
        /// Module name sent with every OpenPortRequest and GetServiceRequest of the scan.
        /// </summary>
        private readonly String _moduleName;

        /// <summary>
        /// Only stores its arguments and passes sequenceDomain to ScanningServerBase; nothing is
        /// checked for null here.
        /// </summary>
        public ScanningServer(String sequenceDomain,
            BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer das,
            String pnioCommunicationServiceAlias,
            String pbCommunicationServiceAlias,
            String moduleName) : base(sequenceDomain)
        {
            _das = das;
            _pnioCommunicationServiceAlias = pnioCommunicationServiceAlias;
            _pbCommunicationServiceAlias = pbCommunicationServiceAlias;
            _moduleName = moduleName;
        }

        /// <summary>
        /// A null context starts a fresh sequence, and a disposed one is refused with the message
        /// below. The proxy is registered as the sequence function so the coroutine can call it
        /// again when the sequence resumes.
        /// </summary>
        protected override void Sequence_ScanRequestRequest(SequenceContext context, Int32 requestId,
            DtmChannel dtmChannel, String invokeId, FdtXmlDocument requestXml)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_ScanRequestRequest_Proxy);
            CoRoutine.ExecuteSequence(context, new object[] { requestId, dtmChannel, invokeId, requestXml });
        }

        /// <summary>
        /// Casts SequenceParameters back in the order the entry packed them and Final rewrites
        /// them; a change to that order has to be made in all three places.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ScanRequestRequest_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_ScanRequestRequest_Impl(context, (Int32)p[0], (DtmChannel)p[1], (String)p[2], (FdtXmlDocument)p[3]);
        }

        private void Sequence_ScanRequestRequest_Impl(SequenceContext context, Int32 requestId,
            DtmChannel dtmChannel, String invokeId, FdtXmlDocument requestXml)
        {
            // Only psid survives a wait; the other locals are set and used between two waits.
            FDTTopologyScanRequest.EScanMode scanMode;
            String scanModeData;
            BusCategory busCategory;
            UInt32 channelId;
            ObtanorScanIdentifications psid = null;
            Exception exception;

            // A negative position is rejected as not started, and a position above 2 as already
            // finished.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // the one local that lives across the waits: the scan result that the child fills
            if (context.ExecutionPosition != 0)
                psid = (ObtanorScanIdentifications)context.PopObject();
            // Positions 1 and 2 are the two wait points; position 0 runs from the top.
            if (context.ExecutionPosition == 1) goto ExecutionPosition_1;
            if (context.ExecutionPosition == 2) goto ExecutionPosition_2;
            if (context.ExecutionPosition > 2)
                throw new ExecutionFinishedException();

            // The request is served only when the scan mode parses, its data names a bus category
            // known to the channel, the mode is FromSegmentPlus1 and the channel identifier starts
            // with "Segment". Every other case falls through to the error response below.
            // scanModeData must be GUID text, since the Guid constructor throws on any other
            // format.
            if (FDTTopologyScanRequest.ParseScanMode(requestXml, out scanMode, out scanModeData))
            {
                busCategory = dtmChannel.GetCategoryByUuid(new Guid(scanModeData));
                if (busCategory != null
                    && scanMode == FDTTopologyScanRequest.EScanMode.FromSegmentPlus1
                    && dtmChannel.Identifier.StartsWith("Segment"))
                {
                    // The request is acknowledged as successful before scanning starts; the
                    // devices found are delivered later through OnScanResponseRequest, matched by
                    // invokeId.
                    _client.ScanRequestResponse(requestId, CoDIAException.Success);

                    // Turns the segment identifier into the channel number that the child scan
                    // uses.
                    channelId = PnpbConst.Fdt.ChannelIdent2ChannelNo(dtmChannel.Identifier);
                    // The result starts in state final; the child switches it to error when the
                    // connection or the FAP scan fails.
                    psid = new ObtanorScanIdentifications(
                        "036D1499-387B-11D4-86E1-00E0987270B9",
                        ScanIdentifications.EResultState.final
                        );

                    // The scan runs in a child context and fills psid in place. After the wait,
                    // psid holds the devices that were found. If the scan was cut short, it holds
                    // error state, and that result is still reported below.
                    Sequence_ScanObtanorChannel(context.NewChild(), channelId, psid);
                    // When WaitForResponse(1) returns true, the method saves its state at Final
                    // and returns, to be re-entered at position 1. When it returns false, the
                    // response is already there and execution continues at the label with
                    // BreakAfterYield set. Every later wait in this class follows the same
                    // pattern.
                    context.Yield();
                    if (context.WaitForResponse(1))
                        goto Final;
                    context.BreakAfterYield = true;
                    goto ExecutionPosition_1;
                }
            }
            // An unsupported request is answered with an error, and the sequence ends without
            // scanning.
            _client.ScanRequestResponse(requestId,
                new CoDIAException("Unexpected/unsupported ScanRequest XML content"));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // An unhandled exception from the child is only logged, so whatever psid holds is reported
        // either way.
        ExecutionPosition_1:
            exception = context.ExecutionResult.UnhandledExceptions.Catch();
            if (exception != null)
            {
                Log.Warn(this, "Unhandled exception while scanning", exception);
            }

            Log.Debug(this, "Scan result: " + psid.ResultDocument);
            // The result document goes to topology management under this sequence's request
            // identifier and the invokeId of the original request.
            _topologyManagement.OnScanResponseRequest(context.RequestIdentifier, invokeId,
                psid.ResultDocument);
            context.Yield();
            if (context.WaitForResponse(2))
                goto Final;
            context.BreakAfterYield = true;

        // A failed OnScanResponseRequest only produces a warning; the sequence still finishes.
        ExecutionPosition_2:
            DbC.WarnIfNotSuccess(this, context, "OnScanResponseRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // Saves psid for the next resumption and writes the parameters back so the proxy can
        // unpack them again.
        Final:
            context.PushObject(psid);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = dtmChannel;
            context.SequenceParameters[2] = invokeId;
            context.SequenceParameters[3] = requestXml;
        }


        /// <summary>
        /// Same entry pattern as the scan request, here for writing addresses and tags into the
        /// child DTMs listed in devices.
        /// </summary>
        protected override void Sequence_SetChildrenAdressesRequest(SequenceContext context, Int32 requestId,
            NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmDeviceList.Device[] devices)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_SetChildrenAdressesRequest_Proxy);
            CoRoutine.ExecuteSequence(context, new object[] { requestId, nestedCallHandle, dtmChannel, devices });
        }

        [SequenceImplementationFound]
        private void Sequence_SetChildrenAdressesRequest_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_SetChildrenAdressesRequest_Impl(context, (Int32)p[0], (NestedCallHandle)p[1], (DtmChannel)p[2], (DtmDeviceList.Device[])p[3]);
        }

        private void Sequence_SetChildrenAdressesRequest_Impl(SequenceContext context, Int32 requestId,
            NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmDeviceList.Device[] devices)
        {
            // index drives the loop over devices and is saved with allocateResponse at every wait.
            Int32 index = 0;
            DtmDeviceList.Device device = null;
            AllocateDtmInstanceResponse allocateResponse = null;
            GetDtmParametersResponse getParamResponse;
            FdtXmlDocument paramDocument;
            String[] addressParts;
            XmlElement elems;
            XmlElement elem;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // the device being handled and its allocated instance live across the waits
            if (context.ExecutionPosition != 0)
            {
                // Popped in reverse of the push order at Final, where allocateResponse is pushed
                // last.
                allocateResponse = (AllocateDtmInstanceResponse)context.PopObject();
                index = (Int32)context.PopObject();
                // device itself is never saved; it is looked up again by the restored index.
                device = devices[index];
            }
            // Each device passes through four wait points: allocate, read parameters, write
            // parameters and release.
            if (context.ExecutionPosition == 1) goto ExecutionPosition_1;
            if (context.ExecutionPosition == 2) goto ExecutionPosition_2;
            if (context.ExecutionPosition == 3) goto ExecutionPosition_3;
            if (context.ExecutionPosition == 4) goto ExecutionPosition_4;
            if (context.ExecutionPosition > 4)
                throw new ExecutionFinishedException();

        // The loop is built from labels because each device can take up to four waits. An empty
        // array goes straight to the success response with an empty list.
        LoopCondition:
            if (index >= devices.Length)
                goto LoopEnd;
            device = devices[index];
            Log.Debug(this, "Setting address info on DTM " +
                            device.SystemTag
                            + ": " + String.Join(", ", device.BusAddress));

            // Allocates the child DTM named by SystemTag within the nested call.
            _topologyManagement.AllocateDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle,
                new DtmReference(device.SystemTag));
            context.Yield();
            if (context.WaitForResponse(1))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_1:
            allocateResponse = context.ExecutionResult.Result as AllocateDtmInstanceResponse;
            // If allocation fails, nothing was allocated, so the device is skipped without a
            // release.
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Warn(this, "Unable to get DTM instance " + device.SystemTag);
                goto LoopContinue;
            }
            // Reads the parameters of the allocated instance in FDT format.
            _topologyManagement.GetDtmParametersRequest(context.RequestIdentifier, nestedCallHandle,
                allocateResponse.DtmInstance, "FDT");
            context.Yield();
            if (context.WaitForResponse(2))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_2:
            getParamResponse = context.ExecutionResult.Result as GetDtmParametersResponse;
            // A failed read still releases the instance allocated at position 1.
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Warn(this, "Unable to get paramters of DTM " + device.SystemTag);
                goto ReleaseInstance;
            }
            paramDocument = new FdtXmlDocument(getParamResponse.FdtDtmParametersDocument,
                "x-schema:DTMParameterSchema.xml");
            // Only the first entry of BusAddress is read. Its format is "address;tag", as
            // built by Sequence_ScanObtanorChannel. For example, "5;FT101" sets
            // busAddress "5" and tag "FT101", and "7;" sets only the address and logs that
            // there is no tag.
            addressParts = device.BusAddress[0].Split(';');
            if (addressParts.Length > 0
                && !String.IsNullOrEmpty(addressParts[0]))
            {
                // busAddress is written only if the master-slave bus element exists in the
                // document; otherwise the device keeps its old address and a warning is logged.
                elems = DtmParameters.GetMasterSlaveBusElement(paramDocument);
                if (elems != null)
                {
                    Log.Debug(this, "Obtanor: Set address address to " + addressParts[0]);
                    elems.SetAttribute("busAddress", addressParts[0]);
                }
                else
                {
                    Log.Warn(this,
                        "Unable to set address of DTM " + device.SystemTag +
                        " MasterSlaveBusElement not found in parameters document");
                }
            }
            else
            {
                Log.Warn(this, "No address info for DTM " + device.SystemTag);
            }

            if (addressParts.Length > 1
                && !String.IsNullOrEmpty(addressParts[1]))
            {
                // The tag is written on the device element and is independent of whether the
                // address part was present.
                elem = DtmParameters.GetDtmDeviceElement(paramDocument);
                if (elem != null)
                {
                    // The attribute is set with the FDT data types schema as its namespace.
                    elem.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml",
                        addressParts[1]);
                }
                else
                {
                    Log.Warn(this,
                        "Unable to set tag of DTM " + device.SystemTag +
                        " DtmDeviceElement not found in parameters document");
                }
            }
            else
            {
                Log.Warn(this, "No tag info for DTM " + device.SystemTag);
            }
            // The document is written back even if neither attribute could be set.
            _topologyManagement.SetDtmParametersRequest(context.RequestIdentifier, nestedCallHandle,
                allocateResponse.DtmInstance, paramDocument.FormattedOuterXml);
            context.Yield();
            if (context.WaitForResponse(3))
                goto Final;
            context.BreakAfterYield = true;
        // A failed write is logged with its response code, and the instance is still released.
        ExecutionPosition_3:
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Warn(this, "SetParamters call failed on DTM "
                               + device.SystemTag, context.ExecutionResult.ResponseCode);
            }

        // Reached after both a successful and a failed parameter read, so every allocated instance
        // is released before the next device.
        ReleaseInstance:
            _topologyManagement.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle,
                allocateResponse.DtmInstance);
            context.Yield();
            if (context.WaitForResponse(4))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_4:
            DbC.WarnIfNotSuccess(this, context, "ReleaseDtmInstanceRequest");

        // Advances to the next device after a release or after a failed allocation.
        LoopContinue:
            index++;
            goto LoopCondition;

        // All devices are answered together from the same devices array, whatever happened to each
        // one; per-device failures only appear in the log.
        LoopEnd:
            _client.SetChildrenAdressesResponse(requestId, CoDIAException.Success,
                DtmDeviceList.Create(devices));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // Saves index, then allocateResponse; the top of the method pops them in the opposite
        // order.
        Final:
            context.PushObject(index);
            context.PushObject(allocateResponse);
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = nestedCallHandle;
            context.SequenceParameters[2] = dtmChannel;
            context.SequenceParameters[3] = devices;
        }

        /// <summary>
        /// Child sequence started by the scan request. Its findings reach the parent through the
        /// scan object it fills, not through its sequence result.
        /// </summary>
        private void Sequence_ScanObtanorChannel(SequenceContext context, UInt32 channelId, ObtanorScanIdentifications scan)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_ScanObtanorChannel_Proxy);
            CoRoutine.ExecuteSequence(context, new object[] { channelId, scan });
        }

        [SequenceImplementationFound]
        private void Sequence_ScanObtanorChannel_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            // Casts the two parameters back in the order the entry packed them and Final rewrites
            // them.
            Sequence_ScanObtanorChannel_Impl(context, (UInt32)p[0], (ObtanorScanIdentifications)p[1]);
        }

        private void Sequence_ScanObtanorChannel_Impl(SequenceContext context, UInt32 channelId, ObtanorScanIdentifications scan)
        {
            // getServiceResponse and scanResult are used only between two waits and are never
            // saved.
            ScanHelper scanHelper = null;
            OpenPortResponse openPortResponsePNIO = null;
            GetServiceResponse getServiceResponse;
            IDeviceModelCommunicationServer pnioService = null;
            OpenPortResponse openPortResponsePB = null;
            ITransactionManagementServer pb = null;
            OpenConnectionResponse openResponse = null;
            IList<ScanResultBase> scanResult;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // the ports, services and connection live across the waits
            if (context.ExecutionPosition != 0)
            {
                // Popped in reverse of the push order at Final.
                openResponse = (OpenConnectionResponse)context.PopObject();
                pb = (ITransactionManagementServer)context.PopObject();
                openPortResponsePB = (OpenPortResponse)context.PopObject();
                pnioService = (IDeviceModelCommunicationServer)context.PopObject();
                openPortResponsePNIO = (OpenPortResponse)context.PopObject();
                scanHelper = (ScanHelper)context.PopObject();
            }
            // Nine wait points: two ports and two services to set up, the connection, the FAP scan
            // and three closing calls.
            switch (context.ExecutionPosition)
            {
                case 0: break;
                case 1: goto ExecutionPosition_1;
                case 2: goto ExecutionPosition_2;
                case 3: goto ExecutionPosition_3;
                case 4: goto ExecutionPosition_4;
                case 5: goto ExecutionPosition_5;
                case 6: goto ExecutionPosition_6;
                case 7: goto ExecutionPosition_7;
                case 8: goto ExecutionPosition_8;
                case 9: goto ExecutionPosition_9;
                default: throw new ExecutionFinishedException();
            }

            Log.Debug(this, "Scan Obtanor channel " + channelId);

            // ScanHelper runs the FAP scan as a child sequence at position 6.
            scanHelper = new ScanHelper();

            // The PNIO port is opened first; once it is open, every later path passes through
            // ClosePorts.
            _das.OpenPortRequest(context.RequestIdentifier, _moduleName, _pnioCommunicationServiceAlias);
            context.Yield();
            if (context.WaitForResponse(1))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_1:
            openPortResponsePNIO = context.GetResult<OpenPortResponse>();
            // A failure from here on closes any port that is already open and then fails the
            // sequence; SetSequenceResult is not called.
            if(!openPortResponsePNIO.IsSuccessful())
            {
                // Nothing is open yet, so this path skips ClosePorts and goes straight to
                // Finished.
                DbC.Fail(this, "Unable to open PNIO communication port", openPortResponsePNIO.ResponseCode);
                goto Finished;
            }

            _das.GetServiceRequest(context.RequestIdentifier, openPortResponsePNIO.PortId, _moduleName, _pnioCommunicationServiceAlias,
                typeof(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer), new DeviceModelCommunicationClient());
            context.Yield();
            if (context.WaitForResponse(2))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_2:
            getServiceResponse = context.GetResult<GetServiceResponse>();
            // A successful reply without a server counts as a failure. ClosePorts then closes only
            // the PNIO port, because the PB port response is still null.
            if(!getServiceResponse.IsSuccessful()
                || getServiceResponse.ServiceServer == null)
            {
                Log.Warn(this, "Unable to get PNIO IDeviceModelCommunicationServer", getServiceResponse.ResponseCode);
                goto ClosePorts;
            }
            pnioService = getServiceResponse.ServiceServer as IDeviceModelCommunicationServer;

            _das.OpenPortRequest(context.RequestIdentifier, _moduleName, _pbCommunicationServiceAlias);
            context.Yield();
            if (context.WaitForResponse(3))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_3:
            openPortResponsePB = context.GetResult<OpenPortResponse>();
            // The PB port response is kept even when it failed, and the check after position 8
            // uses it to skip closing that port.
            if(!openPortResponsePB.IsSuccessful())
            {
                Log.Warn(this, "Unable to open PB communication port", openPortResponsePB.ResponseCode);
                goto ClosePorts;
            }

            _das.GetServiceRequest(context.RequestIdentifier, openPortResponsePB.PortId, _moduleName, _pbCommunicationServiceAlias,
                typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer),
                new TransactionManagementClient());
            context.Yield();
            if (context.WaitForResponse(4))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_4:
            getServiceResponse = context.GetResult<GetServiceResponse>();
            if(!getServiceResponse.IsSuccessful()
                || getServiceResponse.ServiceServer == null)
            {
                Log.Warn(this, "Unable to get PN ITransactionManagementServer", getServiceResponse.ResponseCode);
                goto ClosePorts;
            }
            pb = getServiceResponse.ServiceServer as ITransactionManagementServer;

            // Opens a PNIO connection whose handle is passed to the FAP scan and closed at
            // position 7.
            pnioService.OpenConnectionRequest(context.RequestIdentifier, 0, "Sequence_ScanObtanorChannel");
            context.Yield();
            if (context.WaitForResponse(5))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_5:
            openResponse = context.GetResult<OpenConnectionResponse>();
            if(!openResponse.IsSuccessful())
            {
                // If the connection cannot be opened, no devices are appended and the result is
                // marked as error.
                scan.SetResultState(ObtanorScanIdentifications.EResultState.error);
                Log.Warn(this, "Unable to open PNIO connection", openResponse.ResponseCode);
                goto ClosePorts;
            }
            // The FAP scan runs as a child over the PNIO service and the PB transaction server, on
            // this connection and channel.
            scanHelper.Sequence_ScanFap(context.NewChild(), pnioService, pb, openResponse.Handle, channelId);
            context.Yield();
            if (context.WaitForResponse(6))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_6:
            if(context.ExecutionResult.IsSuccessful())
            {
                // Each result becomes an entry "address;tag" with its ident. The address uses the
                // invariant culture so the text does not depend on the machine's number format,
                // and a null Tag gives an empty tag part: Address 12 with no tag yields "12;".
                scanResult = context.ExecutionResult.ToObject() as IList<ScanResultBase>;
                foreach (ScanResultBase d in scanResult)
                {
                    scan.Append_protocol_DP("" + d.Address.ToString(CultureInfo.InvariantCulture)
                        + ";" + (d.Tag == null ? "" : d.Tag), d.Ident);
                }
            }
            else
            {
                // A failed scan marks the result as error instead of failing the
                // sequence, so the caller still reports the partial result.
                scan.SetResultState(ObtanorScanIdentifications.EResultState.error);
                Log.Warn(this, "Scanning FAP failed", context.ExecutionResult.ResponseCode);
            }

            // Reached only after the connection was opened; earlier failures jump straight to
            // ClosePorts.
            pnioService.CloseConnectionRequest(context.RequestIdentifier, openResponse.Handle);
            context.Yield();
            if (context.WaitForResponse(7))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_7:
            DbC.WarnIfNotSuccess(this, context, "CloseConnectionRequest PNIO");

        // Every path that reaches here has an open PNIO port, so it is closed without a check.
        ClosePorts:
            _das.ClosePortRequest(context.RequestIdentifier, openPortResponsePNIO.PortId);
            context.Yield();
            if (context.WaitForResponse(8))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_8:
            DbC.WarnIfNotSuccess(this, context, "ClosePortRequest PNIO");
            // The PB port is closed only if it was opened successfully; a null response means the
            // run failed before it tried.
            if (openPortResponsePB == null || !openPortResponsePB.IsSuccessful())
                goto PortsClosed;

            _das.ClosePortRequest(context.RequestIdentifier, openPortResponsePB.PortId);
            context.Yield();
            if (context.WaitForResponse(9))
                goto Final;
            context.BreakAfterYield = true;
        ExecutionPosition_9:
            DbC.WarnIfNotSuccess(this, context, "ClosePortRequest PB");
        // pb is null whenever a step from the PNIO service request through the PB service request
        // failed, and such runs call DbC.Fail here after the ports are closed. A failed connection
        // at position 5 leaves pb set, so that run is reported only through the error state of
        // scan.
        PortsClosed:
            if (pb == null)
                DbC.Fail(this, "Unable to get the PNIO and PB communication services");

            context.SetSequenceResult(CoDIAException.Success);
        Finished:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

        // Pushes the six locals in the order the top of the method pops them in reverse, and
        // rewrites channelId and scan into the parameters for the proxy.
        Final:
            context.PushObject(scanHelper);
            context.PushObject(openPortResponsePNIO);
            context.PushObject(pnioService);
            context.PushObject(openPortResponsePB);
            context.PushObject(pb);
            context.PushObject(openResponse);
            context.SequenceParameters[0] = channelId;
            context.SequenceParameters[1] = scan;
        }
    }
}
