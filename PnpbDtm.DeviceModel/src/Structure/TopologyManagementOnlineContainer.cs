using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.DataTypes;
using static PrireLin.Frameworks.Communication.Profinet.PAScanningSupport;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PnpbDtm.Shared;

namespace PnpbDtm.DeviceModel.Structure
{
    public class TopologyManagementOnlineContainer : TopologyManagementOfflineContainer
    {
        /// <summary>
        /// Container for display settings and input widget of create scan merge list command
        /// </summary>
        [ApplyTo("Progress", typeof (DynamicProgressIsMarqueeAttribute), true)]
        [ApplyTo("Progress", typeof(ConstantU32DefaultAttribute), 50u)]
        [ApplyTo("Status", typeof(ConstantLocalizedStringDefaultAttribute), "PnpbDtm.DeviceModel.Strings", "TopologyManagement.DeviceScan.ProgressMessage.Text", "2e524449-1069-4419-9fc6-a9a87c5f4ceb", "Device scan in progress...", "Text shown above the progressbar while PFDCP scan is executed")]
        public class CreateScanMergeListProgressContainer : ProgessStatusCommandContainer
        {
            
        }

        /// <summary>
        /// List with scan merged DTMs
        /// </summary>
        [NoConstraints]
        public GenericListDataObject<ConfiguredDtm> ScanMergedDtms;

        /// <summary>
        /// Command that performs the scan and creates the scan merge list
        /// <para>May be executed when the device is in the offline mode or online mode and only when the communication is not started</para>
        /// </summary>
        [DAWritable(Initial = false)]
        [NoApplyOnWrite]
        [NoConstraints]
        [DAWritableIfArgumentsAndParametersEqual("^.CommunicationInformation.ConnectionState", EConnectionState.Connected)]
        public CommandDataObject CreateScanMergeList;

        /// <summary>
        /// Command to cancel a started PFDCP scan <seealso cref="CreateScanMergeList"/>  
        /// </summary>
        [DAWritable]
        [NoConstraints]
        [NoApplyOnWrite]
        public CommandDataObject CancelCreateScanMergeList;

        /// <summary>
        /// Progress container for create scan merge list command
        /// </summary>
        public CreateScanMergeListProgressContainer CreateScanMergeListProgress;

        /// <summary>
        /// Sequence position after the configured DTMs have been applied
        /// </summary>
        private const int c_stateApplyConfiguredDtms = 1;
        /// <summary>
        /// Sequence position after the scan of one channel
        /// </summary>
        private const int c_stateScanFap = 2;
        /// <summary>
        /// Sequence position after the system diagnosis has been read
        /// </summary>
        private const int c_stateReadSystemDiagnosis = 3;
        /// <summary>
        /// Sequence position after the DTM types have been requested
        /// </summary>
        private const int c_stateGetDtmTypes = 4;
        /// <summary>
        /// Marks the end of the sequence
        /// </summary>
        private const int c_stateFinished = -1;
        /// <summary>
        /// Number of scanned channels
        /// </summary>
        private const uint c_scanChannelCount = 4;

        /// <summary>
        /// Used for communication with DO-server
        /// </summary>
        private IExplicitDataObjectCommunicationServer _explicitCommServer;
        /// <summary>
        /// Device model communication object <seealso cref="IDeviceModelCommunicationServer"/>
        /// </summary>
        private IDeviceModelCommunicationServer _dmCommServer;
        /// <summary>
        /// PB communication object
        /// </summary>
        private BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer _pbComm;
        /// <summary>
        /// Connection handle of the communication service
        /// </summary>
        private ConnectionHandle _connHandle;
        /// <summary>
        /// Holder for access to respective profidrive parameter
        /// </summary>
        private BitEnumerationDataObject _systemDiagnosisDataObject;

        /// <summary>
        /// True if command CancelCreateScanMergeList is executed
        /// </summary>
        private bool _canceled;

        /// <summary>
        /// Initialize Container
        /// </summary>
        /// <param name="name">Name of <c>this</c></param>
        /// <param name="forceInternal">force creation of the internal workspace</param>
        /// <param name="initializationFinished">initialize done</param>
        /// <param name="isSession">Adds additionally to these initialization steps is this container a session container</param>
        public override void Decorate(string name, bool forceInternal,
            DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);
            // This container only works as a session container; Initialize and Init supply its
            // communication objects, and SetConnectionHandle supplies the handle.
            DbC.Assert(this, isSession, "Must be a session container");
            this.CreateScanMergeList.ExecuteCommandEvent += this.CreateScanMergeList_ExecuteCommandEvent;
            this.CancelCreateScanMergeList.ExecuteCommandEvent += this.CancelCreateScanMergeList_ExecuteCommandEvent;
        }

        /// <summary>
        /// Initialize this container
        /// </summary>
        /// <param name="initData">Initialize on session attributes for this container.</param>
        public override void Initialize(IDictionary initData)
        {
            base.Initialize(initData);
            _explicitCommServer = initData["ExplicitDataObjectCommunicationServer"] as IExplicitDataObjectCommunicationServer;
            DbC.RequireMemberNotNull(this, _explicitCommServer);
        }

        /// <summary>
        /// Initialize the container
        /// </summary>
        /// <param name="topologyManagementServer">Client object used for synchronous communication with PnpbDtm <seealso cref="ITopologyManagementServer"/></param>
        /// <param name="dmCommServer">Device model communication object <seealso cref="IDeviceModelCommunicationServer"/></param>
        /// <param name="pbComm">PB communication object</param>
        /// <param name="systemDiagnosisDataObject">Holder of respective control word parameter</param>
        public void Init(ITopologyManagementServer topologyManagementServer, IDeviceModelCommunicationServer dmCommServer, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer pbComm, BitEnumerationDataObject systemDiagnosisDataObject)
        {
            Init(topologyManagementServer);

            DbC.RequireParameterNotNull(this, dmCommServer, pbComm);
            _dmCommServer = dmCommServer;
            _pbComm = pbComm;

            DbC.RequireParameterNotNull(this, systemDiagnosisDataObject);
            _systemDiagnosisDataObject = systemDiagnosisDataObject;
        }

        /// <summary>
        /// Hand over the connection handle
        /// </summary>
        /// <param name="connHandle"></param>
        public void SetConnectionHandle(ConnectionHandle connHandle)
        {
            _connHandle = connHandle;
        }

        /// <summary>
        /// Execute command handler for 'CreateScanMergeList'
        /// </summary>
        private void CreateScanMergeList_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            SequenceContext context = new SequenceContext(_sequenceDomain);
            Sequence_CreateMergeList(context, e.Command);
        }

        /// <summary>
        /// Execute command handler for 'CancelCreateScanMergeList'
        /// </summary>
        private void CancelCreateScanMergeList_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            // Only sets the flag; the running scan sees it at the next cancel check or step
            // boundary, and this command itself always reports success.
            _canceled = true;
            e.Command.ExecutionFinishedWithSuccess();
        }

        /// <summary>
        /// State of the create merge list sequence kept between the asynchronous steps
        /// </summary>
        private sealed class CreateMergeListState
        {
            public TopologyManagementOnlineContainer Container;
            public ScanHelper ScanHelper;
            public List<ScanResultBase> ScanResults;
            public uint Channel;
            public Action<uint> ProgressCallback;
            public ScanHelper.CancelCheckFunc CancelCheck;
            public List<ConfiguredDtm> MergedDtms;
            public DtmType[] DtmTypes;
            public int ScanResultIndex;

            public void ReportProgress(uint progress)
            {
                // Each channel owns a band of 100 in the 0..500 progress range, so a helper
                // progress of 40 on channel 2 shows as 240.
                Container.CreateScanMergeListProgress.Progress.Value = Channel * 100 + progress;
            }
        }

        /// <summary>
        /// Execute intelligent device scan. Consider previously configured adresses.
        /// <para>Response codes:
        /// <list type="table">
        /// <item><c>TopologyManagementOfflineContainer.FailureType</c>.Canceled - operation canceled</item>
        /// <item><c>TopologyManagementOfflineContainer.FatalErrorException</c> - fatal error occured - container can't be used further</item>
        /// </list>
        /// </para>
        /// </summary>
        /// <param name="context">Sequence context</param>
        /// <param name="sender">parent command <seealso cref="CommandDataObject"/></param>
        private void Sequence_CreateMergeList_Impl(SequenceContext context, CommandDataObject sender)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Position 0 is the first entry and gets a fresh state; every later entry resumes with
            // the state pushed before the sequence waited for a response.
            CreateMergeListState state = context.ExecutionPosition != 0
                ? (CreateMergeListState)context.PopObject()
                : new CreateMergeListState();

            // Positions above c_stateGetDtmTypes are not valid resume points; a sequence that has
            // already finished cannot be resumed.
            if (context.ExecutionPosition > c_stateGetDtmTypes) throw new ExecutionFinishedException();

            int position = context.ExecutionPosition;
            while (true)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                int next;
                switch (position)
                {
                    case c_stateApplyConfiguredDtms:
                        next = CreateMergeList_StartScan(context, state, sender);
                        break;
                    case c_stateScanFap:
                        next = CreateMergeList_ChannelScanned(context, state, sender);
                        break;
                    case c_stateReadSystemDiagnosis:
                        next = CreateMergeList_MergeScanResults(context, state, sender);
                        break;
                    case c_stateGetDtmTypes:
                        next = CreateMergeList_DtmTypesReceived(context, state, sender);
                        break;
                    // Position 0 lands here: it clears a cancel left over from an earlier run,
                    // resets the configured DTMs and applies them again before scanning.
                    default:
                        _canceled = false;
                        ConfiguredDtms.ResetToDefault();

                        Sequence_ApplyConfiguredDtms(context.NewChild());
                        next = c_stateApplyConfiguredDtms;
                        break;
                }

                if (next == c_stateFinished)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                // If the step started an asynchronous request, the state and the sender are stored
                // so the proxy can hand them back when execution resumes; otherwise the loop
                // continues at the next position straight away.
                context.Yield();
                // Stop execution.
                if (context.WaitForResponse(next))
                {
                    context.PushObject(state);
                    context.SequenceParameters[0] = sender;
                    return;
                }
                context.BreakAfterYield = true;
                position = next;
            }
        }

        /// <summary>
        /// Checks the result of applying the configured DTMs and starts the channel scan
        /// </summary>
        private int CreateMergeList_StartScan(SequenceContext context, CreateMergeListState state, CommandDataObject sender)
        {
            // Only a fatal error from applying the configured DTMs stops here; other failures of
            // that step still let the scan go ahead.
            if (!context.ExecutionResult.IsSuccessful() && context.ExecutionResult.ResponseCode is FatalErrorException)
            {
                // terminate sequence
                sender.ExecutionFinishedWithError();
                return c_stateFinished;
            }

            if (_canceled)
            {
                HandleError(context, true, FailureType.Canceled, null, "Execution canceled by user");
                sender.ExecutionFinishedWithError();
                return c_stateFinished;
            }

            // The scan needs a connection handle from SetConnectionHandle; without one the
            // sequence ends as a loss of communication before any channel is touched.
            if (_connHandle == null)
            {
                HandleError(context, true, FailureType.LossOfCommunication, null, "No communication on start of Sequence_CreateMergeList");
                sender.ExecutionFinishedWithError();
                return c_stateFinished;
            }

            // Progress layout: 0..399 for the four channel scans, 400 while the system diagnosis
            // is read, 450 while merging, with a maximum of 500.
            CreateScanMergeListProgress.Progress.Min = 0;
            CreateScanMergeListProgress.Progress.Max = 500;
            CreateScanMergeListProgress.Progress.IsMarquee = false;

            state.ScanHelper = new ScanHelper();
            state.ScanResults = new List<ScanResultBase>();
            state.Container = this;
            state.Channel = 0;

            return CreateMergeList_StartNextStep(context, state);
        }

        /// <summary>
        /// Starts the scan of the next channel or, when all channels are scanned, reads the system diagnosis
        /// </summary>
        private int CreateMergeList_StartNextStep(SequenceContext context, CreateMergeListState state)
        {
            // Channels are scanned one after another, 0 to 3; each scan is a child sequence that
            // resumes at c_stateScanFap, which advances the channel and comes back here.
            if (state.Channel < c_scanChannelCount)
            {
                CreateScanMergeListProgress.Progress.Value = state.Channel * 100;

                // The callback and the cancel check are created once and reused for every channel;
                // the check reads the flag each time it is called, so a later cancel command is
                // seen during the scan.
                if (state.ProgressCallback == null)
                    state.ProgressCallback = state.ReportProgress;
                if (state.CancelCheck == null)
                    state.CancelCheck = () => _canceled;

                state.ScanHelper.Sequence_ScanFap(context.NewChild(), _dmCommServer, _pbComm, _connHandle, state.Channel, state.ProgressCallback, state.CancelCheck);
                return c_stateScanFap;
            }

            // This step is only reached after all four channels succeeded, because any failed
            // channel ends the sequence.
            CreateScanMergeListProgress.Progress.Value = 400;
            _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), _systemDiagnosisDataObject);
            return c_stateReadSystemDiagnosis;
        }

        /// <summary>
        /// Collects the scan result of one channel
        /// </summary>
        private int CreateMergeList_ChannelScanned(SequenceContext context, CreateMergeListState state, CommandDataObject sender)
        {
            if (!context.ExecutionResult.IsSuccessful())
            {
                if (context.ExecutionResult.ResponseCode is ScanHelper.CanceledException)
                    HandleError(context, true, FailureType.Canceled, null, "Execution canceled by user");
                else if (context.ExecutionResult.ResponseCode is NoConnectionException)
                    HandleSequenceError(context, true, FailureType.LossOfCommunication, null, "Loss of communication while executing ScanHelper.Sequence_ScanFap channel='{0}'", PnpbConst.Fdt.ChannelNo2ChannelIdent(state.Channel));
                else
                    HandleSequenceError(context, true, FailureType.ScanFap, PnpbConst.Fdt.ChannelNo2ChannelIdent(state.Channel), "ScanHelper.Sequence_ScanFap channel='{0}'", PnpbConst.Fdt.ChannelNo2ChannelIdent(state.Channel));
                sender.ExecutionFinishedWithError();
                return c_stateFinished;
            }
            // The results of all channels are gathered into one list, which is later reduced by
            // the merge and then drained by index.
            state.ScanResults.AddRange(context.ExecutionResult.ToObject() as List<ScanResultBase>);

            state.Channel++;

            return CreateMergeList_StartNextStep(context, state);
        }

        /// <summary>
        /// Evaluates the system diagnosis and merges the scan results with the configured DTMs
        /// </summary>
        private int CreateMergeList_MergeScanResults(SequenceContext context, CreateMergeListState state, CommandDataObject sender)
        {
            if (!context.ExecutionResult.IsSuccessful())
            {
                if (context.ExecutionResult.ResponseCode is NoConnectionException)
                    HandleSequenceError(context, true, FailureType.LossOfCommunication, null, "Loss of communication while executing Sequence_ReadDataObjectRequest parameter='DAP.Diagnosis'");
                else
                    HandleSequenceError(context, true, FailureType.ReadFromDevice, null, "Sequence_ReadDataObjectRequest parameter='DAP.Diagnosis'");
                sender.ExecutionFinishedWithError();
                return c_stateFinished;
            }

            // Bit 256 of the system diagnosis adds a fixed PA scan result for channel 4, which
            // then goes through the same merge as the scanned devices.
            if ((_systemDiagnosisDataObject.Value & 256u) != 0)
            {
                // Add DA module to list, if the device supports the functionality
                ScanResultPa scanResultPa = new ScanResultPa(PnpbConst.Fdt.AdmChannelNo, PnpbConst.Fdt.AdmAutoAddress, 0);
                scanResultPa.ManufacturerId = 93;
                scanResultPa.Tag = "ADM";
                scanResultPa.DeviceIdOrOrderId = "HD2-DM-A";
                state.ScanResults.Add(scanResultPa);
            }

            // Cancel is checked only between steps here; a cancel during the diagnosis read takes
            // effect at this point.
            if (_canceled)
            {
                HandleError(context, true, FailureType.Canceled, null, "Execution canceled by user");
                sender.ExecutionFinishedWithError();
                return c_stateFinished;
            }

            CreateScanMergeListProgress.Progress.Value = 450;

            state.MergedDtms = new List<ConfiguredDtm>();

            ConfiguredDtm[] configuredDtmList = ConfiguredDtms.Value;
            for (int j = 0; j < configuredDtmList.Length; j++)
            {
                ConfiguredDtm initialScanRecord = configuredDtmList[j];
                bool match = false;
                // Each configured entry consumes at most one scan result, the first matching one;
                // removing it keeps a second configured entry with the same address, ident and
                // channel from matching the same device.
                for (int k = 0; k < state.ScanResults.Count; k++)
                {
                    ScanResultBase scanResult = state.ScanResults[k];
                    if ((scanResult.Address == initialScanRecord.Address) && (scanResult.Ident == initialScanRecord.IdentNo) && (scanResult.Channel == PnpbConst.Fdt.ChannelIdent2ChannelNo(initialScanRecord.Channel)))
                    {
                        // A scan result with an empty tag matches on address, ident and channel
                        // alone; a non-empty tag must equal the configured tag after trimming
                        // trailing blanks, and a null configured tag counts as empty.
                        if (!string.IsNullOrEmpty(scanResult.Tag) && !(scanResult.Tag.TrimEnd() == (initialScanRecord.Tag ?? "").TrimEnd()))
                            continue;
                        match = true;
                        // The loop breaks right after the removal, so the shifted indices are
                        // never visited.
                        state.ScanResults.RemoveAt(k);
                        break;
                    }
                }
                // Every configured entry is kept: a matched one is marked as completely matching,
                // an unmatched one as present only in the configuration.
                state.MergedDtms.Add(ConfiguredDtm.Clone(initialScanRecord, match ? ConfiguredDtm.DtmState.ScanMergeMatchCompletely : ConfiguredDtm.DtmState.ScanMergeOnlyInDescription));
            }

            // The DTM types are requested lazily, so the request is skipped when no unconfigured
            // device remains after the merge.
            state.DtmTypes = null;
            state.ScanResultIndex = 0;

            return CreateMergeList_AddScanResults(context, state, sender);
        }

        /// <summary>
        /// Takes over the DTM types and continues with the remaining scan results
        /// </summary>
        private int CreateMergeList_DtmTypesReceived(SequenceContext context, CreateMergeListState state, CommandDataObject sender)
        {
            if (!context.ExecutionResult.IsSuccessful())
            {
                HandleSequenceError(context, true, FailureType.FdtGetDtmTypes, null, "Fdt.GetDtmTypesRequest");
                sender.ExecutionFinishedWithError();
                return c_stateFinished;
            }

            state.DtmTypes = context.GetResult<TopologyManagementClientData.GetDtmTypesResponse>().DtmTypes;

            // The scan result that triggered the request was not added before leaving the loop, so
            // it is added here and the index is moved past it before the loop goes on.
            state.MergedDtms.Add(CreateScanMergeRecord(context, state.DtmTypes, state.ScanResults[state.ScanResultIndex]));
            state.ScanResultIndex++;

            return CreateMergeList_AddScanResults(context, state, sender);
        }

        /// <summary>
        /// Adds the not configured scan results to the merge list, requests the DTM types when needed
        /// </summary>
        private int CreateMergeList_AddScanResults(SequenceContext context, CreateMergeListState state, CommandDataObject sender)
        {
            // The index lives in the state so the loop can leave to wait for the DTM types and
            // later continue at the same scan result.
            for (; state.ScanResultIndex < state.ScanResults.Count; state.ScanResultIndex++)
            {
                // At most one DTM types request is made; after the response DtmTypes is set, and
                // the remaining results are handled synchronously.
                if (state.DtmTypes == null)
                {
                    _topologyManagementServer.GetDtmTypesRequest(context.RequestIdentifier, null);
                    return c_stateGetDtmTypes;
                }

                state.MergedDtms.Add(CreateScanMergeRecord(context, state.DtmTypes, state.ScanResults[state.ScanResultIndex]));
            }

            // The merge list is published only on success; on every error path ScanMergedDtms
            // keeps its previous value.
            ScanMergedDtms.SetVariantValueAndFlags(new GenericListValue<ConfiguredDtm>(state.MergedDtms), PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None);

            sender.ExecutionFinishedWithSuccess();

            return c_stateFinished;
        }

        /// <summary>
        /// Creates the merge list entry of a scanned device that is not configured
        /// </summary>
        private ConfiguredDtm CreateScanMergeRecord(SequenceContext context, DtmType[] dtmTypes, ScanResultBase scanResult)
        {
            DtmType dtmType = GetDtmTypeForDevice(dtmTypes, scanResult.Channel, scanResult.Ident, context);
            bool selectedDtmTypeFound = dtmType != null;

            ConfiguredDtm tempRecord = new ConfiguredDtm(PnpbConst.Fdt.ChannelNo2ChannelIdent(scanResult.Channel), (uint)scanResult.Address, (uint)scanResult.Ident, scanResult.Tag, selectedDtmTypeFound);
            if (dtmType != null)
                tempRecord.SetDtmInfoParams(DtmParameters.ReadDeviceParamsFromFdtXml(dtmType.DtmInformationXmlDocument));
            else
            {
                // With no matching DTM type, the entry is built from the scan data, and the
                // manufacturer name comes from the vendor list when the ID is known; an unknown or
                // missing ID leaves the name null, and a missing ID is passed as 0.
                string manufacturerName = null;

                // Hard coded entry - no dtm found
                if (scanResult.ManufacturerId.HasValue)
                {
                    ObtanorHelper.ManufacturerInfo mInfo = ObtanorHelper.GetManufacturerInfo(scanResult.ManufacturerId.Value);
                    if (mInfo != null)
                        manufacturerName = mInfo.Name;
                }
                tempRecord.SetDtmInfoParams((uint)scanResult.Ident, scanResult.DeviceIdOrOrderId, scanResult.ManufacturerId.GetValueOrDefault(), manufacturerName);
            }

            // A device with no tag gets a generated one, for example channel text, address 5 and
            // ident 0x81A gives "<channel>_5_0x081A" when no device type is known.
            if (string.IsNullOrEmpty(tempRecord.Tag))
            {
                if (!string.IsNullOrEmpty(tempRecord.DeviceType))
                    tempRecord.Tag = string.Format("{0}_{1}_{2}", tempRecord.Channel, tempRecord.Address, tempRecord.DeviceType);
                else
                    tempRecord.Tag = string.Format("{0}_{1}_0x{2:X4}", tempRecord.Channel, tempRecord.Address, tempRecord.IdentNo);
            }

            return tempRecord;
        }

        [SequenceImplementationFound]
        private void Sequence_CreateMergeList_Proxy(SequenceContext context)
        {
            // The sender is kept in the sequence parameters, so it is still available when the
            // sequence resumes after an asynchronous step.
            object[] senderRef = context.SequenceParameters;
            Sequence_CreateMergeList_Impl(context, (CommandDataObject)senderRef[0]);
        }
        /// <summary>
        /// Execute intelligent device scan. Consider previously configured adresses.
        /// <para>Response codes:
        /// <list type="table">
        /// <item><c>TopologyManagementOfflineContainer.FailureType</c>.Canceled - operation canceled</item>
        /// <item><c>TopologyManagementOfflineContainer.FatalErrorException</c> - fatal error occured - container can't be used further</item>
        /// </list>
        /// </para>
        /// </summary>
        /// <param name="context">Sequence context</param>
        /// <param name="sender">parent command <seealso cref="CommandDataObject"/></param>
        private void Sequence_CreateMergeList(SequenceContext context, CommandDataObject sender)
        {
            SequenceFunction sf = Sequence_CreateMergeList_Proxy;
            if (context == null) context = new SequenceContext();
            // A disposed context belongs to a finished run; a new context or null is needed to
            // start again.
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sf;
            object[] parameters = { sender };
            CoRoutine.ExecuteSequence(context, parameters);
        }
    }
}
