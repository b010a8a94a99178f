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
    public class ScanningServer : ScanningServerBase
    {
        private readonly BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer _das;
        private readonly String _pnioCommunicationServiceAlias;
        private readonly String _pbCommunicationServiceAlias;
        private readonly String _moduleName;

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

        protected override void Sequence_ScanRequestRequest(SequenceContext context, Int32 requestId,
            DtmChannel dtmChannel, String invokeId, FdtXmlDocument requestXml)
        {
            FDTTopologyScanRequest.EScanMode scanMode;
            String scanModeData;
            BusCategory busCategory;
            UInt32 channelId;
            ObtanorScanIdentifications psid;
            Exception exception;

            if (FDTTopologyScanRequest.ParseScanMode(requestXml, out scanMode, out scanModeData))
            {
                busCategory = dtmChannel.GetCategoryByUuid(new Guid(scanModeData));
                // Only a FromSegmentPlus1 scan on a channel whose identifier starts with "Segment"
                // and whose category UUID is known to that channel is handled. Every other request
                // is rejected with the same error.
                if (busCategory != null
                    && scanMode == FDTTopologyScanRequest.EScanMode.FromSegmentPlus1
                    && dtmChannel.Identifier.StartsWith("Segment"))
                {
                    // The scan request is acknowledged as accepted before scanning starts. The
                    // actual result is delivered later and asynchronously through
                    // OnScanResponseRequest.
                    _client.ScanRequestResponse(requestId, CoDIAException.Success);

                    // The numeric channel is derived from the "Segment..." identifier that was
                    // checked above.
                    channelId = PnpbConst.Fdt.ChannelIdent2ChannelNo(dtmChannel.Identifier);
                    psid = new ObtanorScanIdentifications(
                        "036D1499-387B-11D4-86E1-00E0987270B9",
                        ScanIdentifications.EResultState.final
                        );

                    // The scan runs in a child context and fills psid in place. After the yield,
                    // psid holds the devices that were found. If the scan was cut short, it holds
                    // error state, and that result is still reported below.
                    Sequence_ScanObtanorChannel(context.NewChild(), channelId, psid);
                    context.Yield();

                    // Exceptions from the child scan are logged and swallowed here, so a response
                    // is always sent to topology management whatever the outcome.
                    exception = context.ExecutionResult.UnhandledExceptions.Catch();
                    if (exception != null)
                    {
                        Log.Warn(this, "Unhandled exception while scanning", exception);
                    }

                    Log.Debug(this, "Scan result: " + psid.ResultDocument);
                    _topologyManagement.OnScanResponseRequest(context.RequestIdentifier, invokeId,
                        psid.ResultDocument);
                    context.Yield();
                    DbC.WarnIfNotSuccess(this, context, "OnScanResponseRequest");
                }
                else
                {
                    _client.ScanRequestResponse(requestId,
                        new CoDIAException("Unexpected/unsupported ScanRequest XML content"));
                }
            }
            else
            {
                _client.ScanRequestResponse(requestId,
                    new CoDIAException("Unexpected/unsupported ScanRequest XML content"));
            }
        }


        protected override void Sequence_SetChildrenAdressesRequest(SequenceContext context, Int32 requestId,
            NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmDeviceList.Device[] devices)
        {
            AllocateDtmInstanceResponse allocateResponse;
            GetDtmParametersResponse getParamResponse;
            FdtXmlDocument paramDocument;
            String[] addressParts;
            XmlElement elems;
            XmlElement elem;

            // Each device goes through these steps in order: allocate the instance, get its
            // parameters, patch busAddress and tag, set the parameters, and release the instance.
            // A failure at any step is logged and does not stop the next device.
            foreach (DtmDeviceList.Device device in devices)
            {
                Log.Debug(this, "Setting address info on DTM " +
                                device.SystemTag
                                + ": " + String.Join(", ", device.BusAddress));
                
                _topologyManagement.AllocateDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle,
                    new DtmReference(device.SystemTag));
                context.Yield();
                allocateResponse = context.ExecutionResult.Result as AllocateDtmInstanceResponse;
                if (!context.ExecutionResult.IsSuccessful())
                {
                    Log.Warn(this, "Unable to get DTM instance " + device.SystemTag);
                    // The instance is neither used nor released on this path, because the
                    // allocation did not succeed.
                    continue;
                }
                _topologyManagement.GetDtmParametersRequest(context.RequestIdentifier, nestedCallHandle,
                    allocateResponse.DtmInstance, "FDT");
                context.Yield();
                getParamResponse = context.ExecutionResult.Result as GetDtmParametersResponse;
                if (context.ExecutionResult.IsSuccessful())
                {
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
                        elem = DtmParameters.GetDtmDeviceElement(paramDocument);
                        if (elem != null)
                        {
                            // The tag attribute is written in the FDT data types schema namespace,
                            // whereas busAddress above has no namespace.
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
                    // The parameters are written back even when neither the address nor the tag
                    // could be set. In that case the document goes back unchanged.
                    _topologyManagement.SetDtmParametersRequest(context.RequestIdentifier, nestedCallHandle,
                        allocateResponse.DtmInstance, paramDocument.FormattedOuterXml);
                    context.Yield();
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Warn(this, "SetParamters call failed on DTM "
                                       + device.SystemTag, context.ExecutionResult.ResponseCode);
                    }
                }
                else
                {
                    Log.Warn(this, "Unable to get paramters of DTM " + device.SystemTag);
                }

                // Release runs for every device whose instance was allocated, even when reading or
                // writing the parameters failed. The only allocated instance that is not released
                // is one where the allocate call itself failed, since that path continues earlier.
                _topologyManagement.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle,
                    allocateResponse.DtmInstance);
                context.Yield();
                DbC.WarnIfNotSuccess(this, context, "ReleaseDtmInstanceRequest");
            }

            // Success is reported for the whole list even if individual devices failed. Those
            // failures appear only as warnings in the log.
            _client.SetChildrenAdressesResponse(requestId, CoDIAException.Success,
                DtmDeviceList.Create(devices));
        }

        /// <summary>
        /// This method opens two ports: PNIO for device-model access to the gateway, and PB for
        /// transactions on the segment. It then runs the FAP scan and closes both ports. Results
        /// are appended to scan, and the sequence result is set to Success whenever the PB port was
        /// obtained.
        /// </summary>
        private void Sequence_ScanObtanorChannel(SequenceContext context, UInt32 channelId, ObtanorScanIdentifications scan)
        {
            ScanHelper scanHelper;
            OpenPortResponse openPortResponsePNIO;
            GetServiceResponse getServiceResponse;
            IDeviceModelCommunicationServer pnioService;
            OpenPortResponse openPortResponsePB;
            ITransactionManagementServer pb;
            OpenConnectionResponse openResponse;
            IList<ScanResultBase> scanResult;

            Log.Debug(this, "Scan Obtanor channel " + channelId);

            scanHelper = new ScanHelper();

            _das.OpenPortRequest(context.RequestIdentifier, _moduleName, _pnioCommunicationServiceAlias);
            context.Yield();
            openPortResponsePNIO = context.GetResult<OpenPortResponse>();
            // An early return from here on leaves any port that is already open unclosed, and
            // SetSequenceResult is not called.
            if(!openPortResponsePNIO.IsSuccessful())
            {
                DbC.Fail(this, "Unable to open PNIO communication port", openPortResponsePNIO.ResponseCode);
                return;
            }

            _das.GetServiceRequest(context.RequestIdentifier, openPortResponsePNIO.PortId, _moduleName, _pnioCommunicationServiceAlias,
                typeof(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer), new DeviceModelCommunicationClient());
            context.Yield();
            getServiceResponse = context.GetResult<GetServiceResponse>();
            if(!getServiceResponse.IsSuccessful()
                || getServiceResponse.ServiceServer == null)
            {
                DbC.Fail(this, "Unable to get PNIO IDeviceModelCommunicationServer", getServiceResponse.ResponseCode);
                return;
            }
            pnioService = getServiceResponse.ServiceServer as IDeviceModelCommunicationServer;

            _das.OpenPortRequest(context.RequestIdentifier, _moduleName, _pbCommunicationServiceAlias);
            context.Yield();
            openPortResponsePB = context.GetResult<OpenPortResponse>();
            if(!openPortResponsePB.IsSuccessful())
            {
                DbC.Fail(this, "Unable to open PB communication port", openPortResponsePB.ResponseCode);
                return;
            }

            _das.GetServiceRequest(context.RequestIdentifier, openPortResponsePB.PortId, _moduleName, _pbCommunicationServiceAlias,
                typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer),
                new TransactionManagementClient());
            context.Yield();
            getServiceResponse = context.GetResult<GetServiceResponse>();
            if(!getServiceResponse.IsSuccessful()
                || getServiceResponse.ServiceServer == null)
            {
                DbC.Fail(this, "Unable to get PN ITransactionManagementServer", getServiceResponse.ResponseCode);
                return;
            }
            pb = getServiceResponse.ServiceServer as ITransactionManagementServer;

            // This opens the connection to the gateway. The handle is passed to the FAP scan and
            // must be closed before the ports are closed.
            pnioService.OpenConnectionRequest(context.RequestIdentifier, 0, "Sequence_ScanObtanorChannel");
            context.Yield();
            openResponse = context.GetResult<OpenConnectionResponse>();
            if(openResponse.IsSuccessful())
            {
                scanHelper.Sequence_ScanFap(context.NewChild(), pnioService, pb, openResponse.Handle, channelId);
                context.Yield();
                if(context.ExecutionResult.IsSuccessful())
                {
                    scanResult = context.ExecutionResult.ToObject() as IList<ScanResultBase>;
                    foreach (ScanResultBase d in scanResult)
                    {
                        // Each found device is encoded as "address;tag", with the address in
                        // invariant culture and a null tag written as empty.
                        // Sequence_SetChildrenAdressesRequest later splits this string on ';' to
                        // set busAddress and the tag.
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

                pnioService.CloseConnectionRequest(context.RequestIdentifier, openResponse.Handle);
                context.Yield();
                DbC.WarnIfNotSuccess(this, context, "CloseConnectionRequest PNIO");
            }
            else
            {
                // If the connection cannot be opened, no devices are appended and the result is
                // marked as error.
                scan.SetResultState(ObtanorScanIdentifications.EResultState.error);
                Log.Warn(this, "Unable to open PNIO connection", openResponse.ResponseCode);
            }

            // The PNIO port is closed first and then the PB port, in the reverse of the order they
            // were opened. Close failures only produce warnings.
            _das.ClosePortRequest(context.RequestIdentifier, openPortResponsePNIO.PortId);
            context.Yield();
            DbC.WarnIfNotSuccess(this, context, "ClosePortRequest PNIO");

            _das.ClosePortRequest(context.RequestIdentifier, openPortResponsePB.PortId);
            context.Yield();
            DbC.WarnIfNotSuccess(this, context, "ClosePortRequest PB");

            context.SetSequenceResult(CoDIAException.Success);
        }
    }
}
