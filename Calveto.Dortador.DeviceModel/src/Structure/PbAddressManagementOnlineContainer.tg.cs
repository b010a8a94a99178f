/*
 * Keeps a list of Obtanor devices found on the DTM channels whose identifiers start with "Spur",
 * and changes their bus addresses on request. Each multi-step job runs as a resumable CoRoutine
 * sequence. Connection indications drive the container: the first connect fetches the channel
 * list, and an UpdateDeviceList run then scans every such channel and replaces both ObtanorDevices
 * and its shadow snapshot. A session apply that changed a NewAddress starts SetDeviceAddresses,
 * which writes each new address, updates the matching child DTM, waits for the device at its new
 * address and rescans. _isConnected and _isCanceled are flags polled between steps, and progress
 * goes to the shared log list.
 */
namespace Calveto.Dortador.DeviceModel.Structure
{
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using System.Collections;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.Application.UserInteraction.MessagingService;
    using System.Xml;
    using PrireLin.Services.Extensions.Fdt.Helper;
    using BrinoLin.Services.Extension.Fdt.Topology;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
    using BrinoLin.BasicDataTypes;
    using System;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Infrastructure.Localization;
    using PrireLin.Frameworks.Communication.Profinet;
    using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
    using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
    using Calveto.Dortador.Shared;
    using BrinoLin.Infrastructure.DesignByContract;
    using System.Collections.Generic;
    using System.Diagnostics;
    using PrireLin.Frameworks.BaseModules;
    using BrinoLin.Services.Application.Communication;
    using BrinoLin.Services.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
    using PrireLin.Frameworks.DataObjects.Framework;
    using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
    using PrireLin.DataTypes;
    using PrireLin.Infrastructure.Helper;
    using PrireLin.Services.Infrastructure.ModuleTimerService;
    
    
    /// <summary>
    /// Container class for PbAddressManagementOnlineContainer
    /// </summary>
    public class PbAddressManagementOnlineContainer : DataObjectContainerBase
    {
        
        /// <summary>
        /// Editable device list shown to the user. The IsModified and NewAddress values of its
        /// entries decide, in SessionManager_PostApplyEvent and Sequence_SetDeviceAddresses, which
        /// addresses get changed.
        /// </summary>
        [NoConstraints()]
        [DAWritable()]
        public GenericListDataObject<ObtanorDevice> ObtanorDevices;
        
        /// <summary>
        /// Snapshot of the last scan result. SessionManager_PostRevertEvent rebuilds ObtanorDevices
        /// from it when the user discards edits.
        /// </summary>
        [NoConstraints()]
        public GenericListDataObject<ObtanorDevice> ObtanorDevicesShadow;
        
        /// <summary>
        /// Runs Sequence_DetectAllObtanorDevices through UpdateDeviceList_ExecuteCommandEvent.
        /// ConnectedIndication and RetrieveDtmChannels_OnExecutionFinished also start it, and it is
        /// made non-writable when retrieving the DTM channels fails.
        /// </summary>
        [NoConstraints()]
        [DAWritableIfArgumentsAndParametersEqual("^.CommunicationInformation.ConnectionState", PrireLin.DataTypes.EConnectionState.Connected, FreezeSessionBeforeWrite = false)]
        [ConstantHelp("Calveto.Dortador.DeviceModel.Strings", "PbAddressManagementContainer.UpdateDeviceList.Help", "3c1a78cd-1d81-4bb8-b440-9143bba17087", "Searches again for all connected OBTANOR devices and updates the list accordingly", "n.a.")]
        [ConstantLabel("Calveto.Dortador.DeviceModel.Strings", "PbAddressManagementContainer.UpdateDeviceList.Label", "eb8ab538-5c97-4e57-ba78-315d39e40ef5", "Refresh", "n.a.")]
        public CommandDataObject UpdateDeviceList;
        
        /// <summary>
        /// Started from SessionManager_PostApplyEvent when an applied edit changes an address.
        /// Sequence_SetDeviceAddresses reports its end through ExecutionFinishedWithSuccess or
        /// ExecutionFinishedWithError.
        /// </summary>
        [NoConstraints()]
        public CommandDataObject SetDeviceAddresses;
        
        /// <summary>
        /// Only raises _isCanceled. The running sequences see it at their next check, so a request
        /// already sent to the device still completes.
        /// </summary>
        [NoConstraints()]
        [DAWritable(FreezeSessionBeforeWrite = false)]
        public CommandDataObject CancelCommands;
        
        /// <summary>
        /// Published copy of _logMessages. Unlike the other data objects it is created at
        /// declaration, and each AddLogMessage replaces its value with a new copy of the backing
        /// list.
        /// </summary>
        [NoConstraints()]
        public GenericListDataObject<LocalizedStringValue> SetDeviceAddressesLog = new GenericListDataObject<LocalizedStringValue>();
        
        /// <summary>
        /// Source of both communication servers and of the ConnectionHandle passed with every
        /// device read, write and scan request.
        /// </summary>
        private StaticMainPort _staticMainPort;
        
        /// <summary>
        /// Used for the SlaveDiag read, the SetSlaveAddress write and all channel scans.
        /// </summary>
        private IDeviceModelCommunicationServer _dmCommServer;
        
        /// <summary>
        /// Passed only to the channel scan in Sequence_DetectAllObtanorDevices.
        /// </summary>
        private ITransactionManagementServer _pbCommServer;
        
        /// <summary>
        /// Session whose apply and revert events start SetDeviceAddresses and restore the list from
        /// the shadow.
        /// </summary>
        private IDataObjectSession _sessionManager;
        
        /// <summary>
        /// Domain used to create every top-level SequenceContext in this class.
        /// </summary>
        private string _sequenceDomain;
        
        /// <summary>
        /// Used for the topology work: channel list, child DTMs, instance allocation, parameter get
        /// and set, and release.
        /// </summary>
        private ITopologyManagementServer _topologyManagementServer;
        
        /// <summary>
        /// Supplies the 10-second delays between polls while a device is awaited at its new
        /// address.
        /// </summary>
        private IModuleTimerServer _timerServer;
        
        /// <summary>
        /// Shows the error dialog when retrieving the DTM channels fails.
        /// </summary>
        private IMessagingServer _messagingServer;
        
        /// <summary>
        /// Stays null until Sequence_RetrieveDtmChannels succeeds. Both command handlers do nothing
        /// while it is null, and ConnectedIndication retries the retrieval on each connect until it
        /// is set.
        /// </summary>
        private DtmChannel[] _dtmChannels = null;
        
        /// <summary>
        /// Set and cleared by the connection indications. The sequences poll it between steps, and
        /// ScanObtanorChannel_CheckCanceled reads it.
        /// </summary>
        private bool _isConnected = false;
        
        /// <summary>
        /// Set by CancelCommands and reset at the start of Sequence_SetDeviceAddresses and of a
        /// scan run while UpdateDeviceList is active. It is checked before each channel scan and
        /// before each poll in the wait phase.
        /// </summary>
        private bool _isCanceled = false;
        
        /// <summary>
        /// Backing list for SetDeviceAddressesLog. AddLogMessage and ReplaceLogMessage edit it and
        /// then publish a copy.
        /// </summary>
        private List<LocalizedStringValue> _logMessages = new List<LocalizedStringValue>();
        
        #region Construction
        
        /// <summary>
        /// Takes its collaborators from initData by key. Each as-cast gives null for a wrong type,
        /// and each DbC check rejects a null member right after it is assigned. Both communication
        /// servers come from the main port with new client objects, and the session events are
        /// hooked before base.Initialize runs.
        /// </summary>
        public override void Initialize(IDictionary initData)
        {
            this._sequenceDomain = (initData["SequenceDomain"] as string);
            DbC.RequireMemberNotNull(this, this._sequenceDomain);
            this._sessionManager = (initData["SessionManager"] as IDatasetSessionManager).SessionManager;
            DbC.RequireMemberNotNull(this, this._sessionManager);
            this._timerServer = (initData["ModuleTimerServer"] as IModuleTimerServer);
            DbC.RequireMemberNotNull(this, this._timerServer);
            this._topologyManagementServer = (initData["TopologyManagement"] as ITopologyManagementServer);
            DbC.RequireMemberNotNull(this, this._topologyManagementServer);
            this._messagingServer = (initData["MessagingService"] as IMessagingServer);
            DbC.RequireMemberNotNull(this, this._messagingServer);
            this._staticMainPort = (initData["MainPort"] as StaticMainPort);
            DbC.RequireMemberNotNull(this, this._staticMainPort);
            this._dmCommServer = this._staticMainPort.GetMergingDeviceModelParentCommunication(new DeviceModelCommunicationClient());
            DbC.RequireMemberNotNull(this, this._dmCommServer);
            this._pbCommServer = this._staticMainPort.GetObtanorBridge(new TransactionManagementClient());
            DbC.RequireMemberNotNull(this, this._pbCommServer);
            this._sessionManager.PostApplyEvent += new DataObjectSessionEventDelegate(this.SessionManager_PostApplyEvent);
            this._sessionManager.PostRevertEvent += new DataObjectSessionEventDelegate(this.SessionManager_PostRevertEvent);
            base.Initialize(initData);
        }
        
        /// <summary>
        /// The three command fields are dereferenced after base.Decorate, so they must be non-null
        /// by then. UpdateDeviceList and SetDeviceAddresses start their sequences; CancelCommands
        /// only sets a flag.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);
            this.UpdateDeviceList.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(this.UpdateDeviceList_ExecuteCommandEvent);
            this.SetDeviceAddresses.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(this.SetDeviceAddresses_ExecuteCommandEvent);
            this.CancelCommands.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(this.CancelCommands_ExecuteCommandEvent);
        }
        #endregion
        
        #region Connection Stuff
        
        /// <summary>
        /// The channel list is fetched only while _dtmChannels is null, on the first connect or on
        /// any connect after a failed fetch. The finished handler of that retrieval then starts
        /// UpdateDeviceList. Later connects start the refresh directly.
        /// </summary>
        public void ConnectedIndication()
        {
            this._isConnected = true;
            if (this._dtmChannels == null)
            {
                SequenceContext context = new SequenceContext(this._sequenceDomain);
                context.OnExecutionFinished += new SequenceContext.OnExecutionFinishedEventHandler(this.RetrieveDtmChannels_OnExecutionFinished);
                this.Sequence_RetrieveDtmChannels(context);
            }
            else
            {
                this.UpdateDeviceList.StartCommand();
            }
        }
        
        /// <summary>
        /// Clearing _isConnected makes a running sequence stop at its next connection check, and
        /// both device lists are emptied.
        /// </summary>
        public void DisconnectedIndication()
        {
            this._isConnected = false;
            this.ClearDeviceList();
        }
        
        /// <summary>
        /// Replaces both lists with new empty lists rather than clearing the existing ones. It uses
        /// the same flag arguments as every other value change in this class.
        /// </summary>
        private void ClearDeviceList()
        {
            this.ObtanorDevices.SetVariantValueAndFlags(new GenericListValue<ObtanorDevice>(new List<ObtanorDevice>()), EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
            this.ObtanorDevicesShadow.SetVariantValueAndFlags(new GenericListValue<ObtanorDevice>(new List<ObtanorDevice>()), EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
        }
        
        #endregion
        
        #region EventHandler
        
        /// <summary>
        /// Runs after every session apply. If SetDeviceAddresses is not already active, it looks
        /// for any modified device whose NewAddress differs from Address and starts the command
        /// once for all of them. A device at Address 5 edited to 7 starts it; one edited back to 5
        /// does not. An apply during a running SetDeviceAddresses starts nothing.
        /// </summary>
        private void SessionManager_PostApplyEvent(IDataObjectSession sender)
        {
            if (this.SetDeviceAddresses.State != ECommandState.Active)
            {
                bool changed = false;
                foreach (Calveto.Dortador.Shared.ObtanorDevice device in this.ObtanorDevices.Value)
                {
                    if (device.IsModified && (device.NewAddress != device.Address))
                    {
                        changed = true;
                        break;
                    }
                }
                if (changed)
                {
                    this.SetDeviceAddresses.StartCommand();
                }
            }
        }
        
        /// <summary>
        /// Rebuilds ObtanorDevices from a clone of each shadow entry, which discards the user's
        /// unapplied edits. The shadow list itself is not replaced.
        /// </summary>
        private void SessionManager_PostRevertEvent(IDataObjectSession sender)
        {
            List<Calveto.Dortador.Shared.ObtanorDevice> pbDevices = new List<Calveto.Dortador.Shared.ObtanorDevice>();
            foreach (Calveto.Dortador.Shared.ObtanorDevice device in this.ObtanorDevicesShadow.Value)
            {
                pbDevices.Add(Calveto.Dortador.Shared.ObtanorDevice.Clone(device));
            }
            this.ObtanorDevices.SetVariantValueAndFlags(new GenericListValue<ObtanorDevice>(pbDevices), EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
        }

        /// <summary>
        /// Only records the request; _isCanceled lists where it takes effect.
        /// </summary>
        private void CancelCommands_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            this._isCanceled = true;
        }
        
        #endregion
        
        #region Commands
        
        /// <summary>
        /// The address sequence needs _dtmChannels to find each device's channel DTM, so nothing is
        /// started while that array is null.
        /// </summary>
        private void SetDeviceAddresses_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            if (this._dtmChannels != null)
            {
                SequenceContext context = new SequenceContext(this._sequenceDomain);
                this.Sequence_SetDeviceAddresses(context);
            }
        }
        
        /// <summary>
        /// Same gate as for SetDeviceAddresses: the scan walks _dtmChannels, so it does not start
        /// while the array is null.
        /// </summary>
        private void UpdateDeviceList_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            if (this._dtmChannels != null)
            {
                SequenceContext context = new SequenceContext(this._sequenceDomain);
                this.Sequence_DetectAllObtanorDevices(context);
            }
        }
        
        #endregion
        
        #region SequenceRetrieveDtmChannels
        
        /// <summary>
        /// Each call continues at context.ExecutionPosition: 0 sends the channel request, 1 handles
        /// its response, 2 follows the error dialog. When WaitForResponse returns true the method
        /// returns and is re-entered later at that position; otherwise it falls through and handles
        /// the response in the same call.
        /// </summary>
        private void Sequence_RetrieveDtmChannels_Impl_93204C72(SequenceContext context)
        {
            int resumePosition = context.ExecutionPosition;
            // A negative position and a position above 2 are both refused with exceptions.
            if ((resumePosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if ((resumePosition > 2))
            {
                throw new ExecutionFinishedException();
            }
            
            if ((resumePosition == 0))
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }
                // Asks the topology server for the channels of DtmInstance.CurrentDtm.
                this._topologyManagementServer.GetDtmChannelsRequest(context.RequestIdentifier, null, DtmInstance.CurrentDtm);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    return;
                }
                context.BreakAfterYield = true;
            }
            
            // Runs after a fresh call falls through from position 0, and on resumption at position
            // 1.
            if ((resumePosition != 2))
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }
                if (context.ExecutionResult.IsSuccessful())
                {
                    // Storing the channels lets both command handlers run, and lets
                    // RetrieveDtmChannels_OnExecutionFinished start the first scan.
                    this._dtmChannels = context.GetResult<TopologyManagementClientData.GetDtmChannelsResponse>().Channels;
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
                // On failure UpdateDeviceList is made non-writable, a warning is logged and an
                // error dialog is shown. _dtmChannels stays null, so the next ConnectedIndication
                // tries again.
                this.UpdateDeviceList.IsDAWritable = false;
                DbC.WarnIfNotSuccess(this, context, "Sequence_RetrieveDtmChannels");
                this._messagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "RetrieveDtmChannels.Failed.Title", "ffcb6aa3-4a68-4463-8d73-75b7d0868795", "Resolving DTM channels failed", "n.a."), new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "RetrieveDtmChannels.Failed.Message", "ba4f1d56-ba89-4f12-9757-f45e1f848535", "Failed to resolve own DTM channels!.", "n.a."));
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    return;
                }
                context.BreakAfterYield = true;
            }
            
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                Debugger.Break();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        
        [SequenceImplementationFound()]
        private void Sequence_RetrieveDtmChannels_Proxy_93204C72(SequenceContext context)
        {
            this.Sequence_RetrieveDtmChannels_Impl_93204C72(context);
        }
        
        /// <summary>
        /// Binds the proxy as the context's sequence function and hands the context to
        /// CoRoutine.ExecuteSequence with no parameters. A null context is replaced by one created
        /// without a sequence domain. A disposed context is refused, so a finished context must be
        /// re-created to run the sequence again.
        /// </summary>
        public void Sequence_RetrieveDtmChannels(SequenceContext context)
        {
            SequenceFunction del = new SequenceFunction(this.Sequence_RetrieveDtmChannels_Proxy_93204C72);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = del;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
        
        /// <summary>
        /// Starts UpdateDeviceList only when the retrieval stored a channel list; after a failed
        /// retrieval nothing is started.
        /// </summary>
        private void RetrieveDtmChannels_OnExecutionFinished(SequenceContext context)
        {
            if (this._dtmChannels != null)
            {
                this.UpdateDeviceList.StartCommand();
            }
        }
        #endregion
        
        #region SequenceDetectAllObtanorDevices
        
        /// <summary>
        /// Scans each channel whose identifier starts with "Spur" in turn and collects one
        /// ObtanorDevice per detected device. Position 0 starts a fresh run and position 1 resumes
        /// after a channel scan; all locals are saved on the context stack between the two.
        /// </summary>
        private void Sequence_DetectAllObtanorDevices_Impl_171F4923(SequenceContext context)
        {
            ScanHelper helper = null;
            List<ObtanorDevice> pbDevices = null;
            int failureCounter = 0;
            DtmChannel dtmChannelSpur = null;
            uint spurNo = 0;
            DtmChannel[] dtmChannels = null;
            int channelIndex = 0;
            int resumePosition = context.ExecutionPosition;
            if ((resumePosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            
            // Locals are popped in the reverse of the push order at the suspension, because the
            // context stack is last in, first out. A new local must be added to both places in
            // matching order.
            if ((resumePosition != 0))
            {
                channelIndex = ((int)(context.PopObject()));
                dtmChannels = ((DtmChannel[])(context.PopObject()));
                spurNo = ((uint)(context.PopObject()));
                dtmChannelSpur = ((DtmChannel)(context.PopObject()));
                failureCounter = ((int)(context.PopObject()));
                pbDevices = ((List<ObtanorDevice>)(context.PopObject()));
                helper = ((ScanHelper)(context.PopObject()));
            }
            if ((resumePosition > 1))
            {
                throw new ExecutionFinishedException();
            }
            
            if ((resumePosition == 0))
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }
                // The run starts from a success result. A failed channel sets an error result at
                // the end, and a cancel or lost connection sets a fatal one through HandleError.
                context.SetSequenceResult(CoDIAException.Success);
                // Only a run made while UpdateDeviceList is active resets _isCanceled and clears
                // the log. As the child scan of Sequence_SetDeviceAddresses, it keeps the log that
                // sequence built unless UpdateDeviceList is active at the same time.
                if ((this.UpdateDeviceList.State == ECommandState.Active))
                {
                    this._isCanceled = false;
                    this._logMessages.Clear();
                    this.SetDeviceAddressesLog.SetVariantValueAndFlags(new GenericListValue<LocalizedStringValue>(new List<LocalizedStringValue>()), EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
                }
                
                helper = new ScanHelper();
                pbDevices = new List<ObtanorDevice>();
                failureCounter = 0;
                // The channel array is copied at the start, so the loop and its saved state refer
                // to the same array across suspensions.
                dtmChannels = this._dtmChannels;
                channelIndex = 0;
            }
            
            // On resumption at position 1, the first pass goes straight to the pending scan result
            // for the saved channelIndex. Later passes start new scans.
            bool resumed = (resumePosition == 1);
            for (; (channelIndex < dtmChannels.Length); channelIndex++)
            {
                if (!resumed)
                {
                    dtmChannelSpur = dtmChannels[channelIndex];
                    // Channels without the "Spur" prefix are skipped and not counted as failures.
                    if (!dtmChannelSpur.Identifier.StartsWith("Spur"))
                    {
                        continue;
                    }
                    
                    // spurNo comes from the channel identifier and is passed to the scan. Stored
                    // devices carry spurNo + 1 as their ChannelNo, so spurNo 0 gives ChannelNo 1.
                    spurNo = Calveto.Dortador.Shared.DortadorConst.Fdt.ChannelIdent2ChannelNo(dtmChannelSpur.Identifier);
                    
                    // Cancel and connection are checked before each channel scan. Either one ends
                    // the run with a fatal result and fails an active UpdateDeviceList. Both
                    // device lists stay unchanged, because the early return skips the list update
                    // below.
                    if (this._isCanceled)
                    {
                        this.HandleError(context, true, FailureType.Canceled, null, "Sequence_ScanObtanorChannel: canceled");
                        if ((this.UpdateDeviceList.State == ECommandState.Active))
                        {
                            this.UpdateDeviceList.ExecutionFinishedWithError();
                        }
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }
                    
                    if (!(this._isConnected))
                    {
                        this.HandleError(context, true, FailureType.LossOfCommunication, null, "Sequence_ScanObtanorChannel: loss of communication");
                        if ((this.UpdateDeviceList.State == ECommandState.Active))
                        {
                            this.UpdateDeviceList.ExecutionFinishedWithError();
                        }
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }
                    
                    // ScanObtanorChannel_CheckCanceled reports only a lost connection, so the
                    // user's cancel flag is not seen inside a running channel scan.
                    helper.Sequence_ScanObtanorChannel(context.NewChild(), this._dmCommServer, this._pbCommServer, this._staticMainPort.DeviceModelCommunicationManager.ConnectionHandle, spurNo, null, new ScanHelper.CancelCheckFunc(this.ScanObtanorChannel_CheckCanceled));
                    // If the scan result is not yet available, all seven locals are saved and the
                    // method returns; the coroutine re-enters it at position 1.
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(helper);
                        context.PushObject(pbDevices);
                        context.PushObject(failureCounter);
                        context.PushObject(dtmChannelSpur);
                        context.PushObject(spurNo);
                        context.PushObject(dtmChannels);
                        context.PushObject(channelIndex);
                        return;
                    }
                    context.BreakAfterYield = true;
                }
                resumed = false;
                
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }
                
                // A failed channel is logged, counted and skipped, so devices from the other
                // channels are still listed.
                if (!context.ExecutionResult.IsSuccessful())
                {
                    this.HandleSequenceError(context, false, FailureType.ScanObtanorChannel, dtmChannelSpur.Identifier, "ScanObtanorChannel");
                    failureCounter = (failureCounter + 1);
                }
                else
                {
                    // A successful scan must carry exactly one response parameter: the list of
                    // scan results. Each result becomes a device tagged with this channel's
                    // identifier and ChannelNo.
                    DbC.Assert(this, (((object[])(context.ExecutionResult.ResponseParameters)).Length == 1), "Expected exactly one object as successful result of Sequence_ScanFap!");
                    List<PAScanningSupport.ScanResultBase> results = (((object[])(context.ExecutionResult.ResponseParameters))[0] as List<PAScanningSupport.ScanResultBase>);
                    foreach (PAScanningSupport.ScanResultBase detectedDevice in results)
                    {
                        pbDevices.Add(new ObtanorDevice(dtmChannelSpur.Identifier, (spurNo + 1), detectedDevice.Address, detectedDevice.Ident, detectedDevice.Tag, detectedDevice.DeviceIdOrOrderId));
                    }
                }
            }
            
            // Both lists are replaced even when some channels failed, so they hold the partial
            // result of the channels that did scan.
            GenericListValue<ObtanorDevice> pbDevicesValue = new GenericListValue<ObtanorDevice>(pbDevices);
            
            // The shadow gets its own clone, so edits to ObtanorDevices do not change the
            // snapshot that a revert restores.
            this.ObtanorDevices.SetVariantValueAndFlags(pbDevicesValue, EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
            this.ObtanorDevicesShadow.SetVariantValueAndFlags(((GenericListValue<ObtanorDevice>)(pbDevicesValue.Clone())), EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
            
            // Any failed channel makes the sequence result an error, which a parent sequence sees
            // as a failed rescan. An active UpdateDeviceList ends with error or success to match.
            if ((failureCounter > 0))
            {
                context.SetSequenceResult(new CoDIAException("Obtanor scan on at least one channel failed."));
            }
            
            if ((this.UpdateDeviceList.State == ECommandState.Active))
            {
                if ((failureCounter > 0))
                {
                    this.UpdateDeviceList.ExecutionFinishedWithError();
                }
                else
                {
                    this.UpdateDeviceList.ExecutionFinishedWithSuccess();
                }
            }
            
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        
        [SequenceImplementationFound()]
        private void Sequence_DetectAllObtanorDevices_Proxy_171F4923(SequenceContext context)
        {
            this.Sequence_DetectAllObtanorDevices_Impl_171F4923(context);
        }
        
        /// <summary>
        /// Same wrapper shape as Sequence_RetrieveDtmChannels. The UpdateDeviceList handler calls
        /// it with a new context, and Sequence_SetDeviceAddresses calls it with a child context at
        /// its end.
        /// </summary>
        public void Sequence_DetectAllObtanorDevices(SequenceContext context)
        {
            SequenceFunction del = new SequenceFunction(this.Sequence_DetectAllObtanorDevices_Proxy_171F4923);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = del;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
        #endregion
        
        #region private methods for Sequence_DetectAllObtanorDevices
        /// <summary>
        /// Returns true exactly when _isConnected is false.
        /// </summary>
        private bool ScanObtanorChannel_CheckCanceled()
        {
            return (!this._isConnected);
        }
        
        #endregion
        
        #region SequenceSetDeviceAddresses
        
        /// <summary>
        /// Changes addresses in three phases over resume positions 0 to 10: 1 to 7 are the
        /// per-device write loop, 8 and 9 the wait for the new addresses, 10 the final rescan.
        /// Every value that must outlive a suspension sits in one SetDeviceAddressesState object.
        /// It is the single item pushed before each return and popped on re-entry.
        /// </summary>
        private void Sequence_SetDeviceAddresses_Impl_846A4399(SequenceContext context)
        {
            SetDeviceAddressesState state;
            int resumePosition = context.ExecutionPosition;
            if ((resumePosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            
            // state is popped on every resumption. A fresh call creates a new one, filled in
            // below.
            if ((resumePosition != 0))
            {
                state = ((SetDeviceAddressesState)(context.PopObject()));
            }
            else
            {
                state = new SetDeviceAddressesState();
            }
            // Positions above 10 are refused, since the sequence has no step beyond the rescan.
            if ((resumePosition > 10))
            {
                throw new ExecutionFinishedException();
            }
            
            if ((resumePosition == 0))
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }
                // A fresh run resets the cancel flag and the log and starts as a success. Any
                // non-fatal failure later only clears state.Success, so the remaining devices are
                // still processed.
                state.Success = true;
                this._isCanceled = false;
                this._logMessages.Clear();
                context.SetSequenceResult(CoDIAException.Success);
                state.ChangedDevices = new List<ObtanorDevice>();
                state.DeviceIndex = 0;
            }
            
            // Skipped when resuming in the wait phase or at the rescan, since those positions are
            // above 7.
            if ((resumePosition <= 7))
            {
                // The resumePosition != 0 test makes the loop run its body for the resumed device.
                // The body zeroes resumePosition at once, so later passes use only the index test.
                for (; ((resumePosition != 0) || (state.DeviceIndex < this.ObtanorDevices.Value.Length)); state.DeviceIndex++)
                {
                    // entry chooses where in the chain of steps this pass starts. Each block below
                    // runs when entry is at or below its own position, so resuming at 3 skips the
                    // read and the write and goes straight to the child-DTM result.
                    int entry = resumePosition;
                    resumePosition = 0;
                    
                    if ((entry == 0))
                    {
                        // Devices that are not modified, or whose NewAddress equals Address, are
                        // passed over. Only the others get the read, write, DTM update and wait
                        // steps.
                        state.Device = this.ObtanorDevices.Value[state.DeviceIndex];
                        if (!state.Device.IsModified || (state.Device.NewAddress == state.Device.Address))
                        {
                            continue;
                        }
                        
                        this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.ChangeDeviceAdress", "0bb20e36-bc72-4278-b985-9909a5d632d6", "Changing address of device \'{0}\' at Spur {1} from {2} to {3}...", "n.a.", new object[] {
                                    state.Device.Tag,
                                    state.Device.ChannelNo,
                                    state.Device.Address,
                                    state.Device.NewAddress}));
                        
                        // Default ident, used when the SlaveDiag read fails or returns too few
                        // bytes; a good read replaces it.
                        state.OrderIdentFromDevice = state.Device.IdentNo;
                        
                        state.DiagDesc = new ContextDictionary();
                        
                        // Descriptor for the SlaveDiag read. The slot is the device's ChannelNo
                        // and the index is 8448 plus the current address, so Address 3 gives
                        // ProfinetIndex 8451.
                        state.DiagDesc.Add("Area", "FAP");
                        state.DiagDesc.Add("ProfinetSlot", ((ushort)(state.Device.ChannelNo)));
                        state.DiagDesc.Add("ProfinetIndex", ((ushort)((8448 + state.Device.Address))));
                        
                        // A lost connection here ends the whole command with an error. Unlike the
                        // checks in the wait phase, it is reported as non-fatal.
                        if (!(this._isConnected))
                        {
                            this.HandleError(context, false, FailureType.LossOfCommunication, null, "Sequence_SetDeviceAddresses: loss of communication");
                            this.SetDeviceAddresses.ExecutionFinishedWithError();
                            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                            return;
                        }
                        
                        // Reads the SlaveDiag parameter; the result is handled at position 1.
                        this._dmCommServer.ReadDeviceParametersRequest(context.RequestIdentifier, this._staticMainPort.DeviceModelCommunicationManager.ConnectionHandle, 0, new DeviceParameterDescription[] {
                                    new DeviceParameterDescription("SlaveDiag", state.DiagDesc, 0)});
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            context.PushObject(state);
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    
                    if ((entry <= 1))
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        {
                            Debugger.Break();
                        }
                        
                        // A failed read is logged but does not stop this device; the address write
                        // below then uses the default ident from IdentNo.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            this.HandleSequenceError(context, false, FailureType.ReadSlaveDiag, state.Device.ToString(), "ReadSlaveDiag");
                        }
                        else
                        {
                            DeviceModelCommunicationClientData.ReadDeviceParametersResponse readDiagResponse = context.GetResult<DeviceModelCommunicationClientData.ReadDeviceParametersResponse>();
                            DbC.Assert(this, (readDiagResponse != null), "SlaveDiag: context is successful but readDiagResponse==null");
                            DbC.Assert(this, (readDiagResponse.DeviceParameters != null), "SlaveDiag: context is successful but DeviceParameters==null");
                            DbC.Assert(this, (readDiagResponse.DeviceParameters.Length == 1), "SlaveDiag: context is successful but DeviceParameters.Length!=1");
                            ByteArrayValue diagBytes = (readDiagResponse.DeviceParameters[0].Data as ByteArrayValue);
                            DbC.Assert(this, (diagBytes != null), "SlaveDiag: context is successful but DeviceParameters[0] is not ByteArrayValue");
                            // Bytes 8 and 9 form a big-endian ident, so 0x12 and 0x34 give 0x1234.
                            // A shorter answer is logged and the default ident kept.
                            if ((diagBytes.Length >= 10))
                            {
                                state.OrderIdentFromDevice = ((ushort)(((diagBytes.Value[8] << 8) + diagBytes.Value[9])));
                            }
                            else
                            {
                                this.HandleError(context, false, FailureType.ReadSlaveDiag, state.Device.ToString(), "ReadSlaveDiag returned too few bytes ({0}).", diagBytes.Length);
                            }
                        }
                        
                        // Connection is checked again right before the write, because the read may
                        // have suspended the sequence.
                        if (!(this._isConnected))
                        {
                            this.HandleError(context, false, FailureType.LossOfCommunication, null, "Sequence_SetDeviceAddresses: loss of communication");
                            this.SetDeviceAddresses.ExecutionFinishedWithError();
                            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                            return;
                        }
                        
                        // Ten-byte write value: bytes 0-1 zero, 2-3 the value 1 big-endian, 4 the
                        // current address, 5 the new address, 6-7 the ident big-endian, 8-9 zero.
                        // Address 3 to 7 with ident 0x1234 gives 00 00 00 01 03 07 12 34 00 00.
                        // The byte casts keep only the low eight bits of each address.
                        byte[] settingValue = new byte[10];
                        settingValue[0] = 0;
                        settingValue[1] = 0;
                        BitShifter.SetBytesBE((ushort)1, settingValue, 2);
                        settingValue[4] = (byte)state.Device.Address;
                        settingValue[5] = (byte)state.Device.NewAddress;
                        BitShifter.SetBytesBE(state.OrderIdentFromDevice, settingValue, 6);
                        settingValue[8] = 0;
                        settingValue[9] = 0;
                        
                        // The same dictionary serves the write. It is cleared and given the slot
                        // again, with no index and with MayFail set to true.
                        state.DiagDesc.Clear();
                        state.DiagDesc.Add("Area", "FAP");
                        state.DiagDesc.Add("ProfinetSlot", ((ushort)(state.Device.ChannelNo)));
                        state.DiagDesc.Add("MayFail", true);
                        
                        // Writes the SetSlaveAddress parameter; the result is handled at position
                        // 2.
                        this._dmCommServer.WriteDeviceParametersRequest(context.RequestIdentifier, this._staticMainPort.DeviceModelCommunicationManager.ConnectionHandle, 0, new DeviceParameterValue[] {
                                    new DeviceParameterValue("SetSlaveAddress", state.DiagDesc, 0, new ByteArrayValue(settingValue, false))});
                        context.Yield();
                        if (context.WaitForResponse(2))
                        {
                            context.PushObject(state);
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    
                    if ((entry <= 2))
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        {
                            Debugger.Break();
                        }
                        
                        // A failed write skips the remaining steps for this device through
                        // continue, so it gets neither a DTM update nor a wait.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            this.HandleSequenceError(context, false, FailureType.SetSlaveAddress, state.Device.ToString(), "SetSlaveAddress");
                            state.Success = false;
                            continue;
                        }
                        
                        // Only devices with a successful write are awaited in the second phase.
                        state.ChangedDevices.Add(state.Device);
                        
                        this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.DoneGeneric", "e0885c34-4738-4de0-83b4-7067c07c0302", "...done", "n.a."));
                        
                        // Finds the channel DTM whose identifier equals the device's Channel,
                        // which the scan filled from the "Spur" channel identifier.
                        state.ChannelDtm = null;
                        for (int iDtm = 0; (iDtm < this._dtmChannels.Length); iDtm = (iDtm + 1))
                        {
                            if ((this._dtmChannels[iDtm].Identifier == state.Device.Channel))
                            {
                                state.ChannelDtm = this._dtmChannels[iDtm];
                                break;
                            }
                        }
                        
                        DbC.Assert(this, (state.ChannelDtm != null), string.Format("Unable to find channel (\'{0}\') in channel list!", state.Device.Channel));
                        
                        // Asks for the DTMs attached below that channel; the result is handled at
                        // position 3.
                        this._topologyManagementServer.GetChildDtmsRequest(context.RequestIdentifier, null, state.ChannelDtm);
                        context.Yield();
                        if (context.WaitForResponse(3))
                        {
                            context.PushObject(state);
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    
                    if ((entry <= 3))
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        {
                            Debugger.Break();
                        }
                        
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            this.HandleSequenceError(context, false, FailureType.FdtGetChildDtms, state.ChannelDtm.Identifier, "Fdt.GetChildDtmsRequest on channel \'{0}\'", state.ChannelDtm.Identifier);
                            state.Success = false;
                            continue;
                        }
                        
                        // With zero child DTMs, or more than one, the DTM update is skipped for
                        // this device without marking a failure. The device is still awaited in
                        // the wait phase.
                        if ((context.GetResult<TopologyManagementClientData.GetChildDtmsResponse>().ChildDtms.Length != 1))
                        {
                            continue;
                        }
                        
                        this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.ChangeDtmAdress", "447adeae-aa28-4ec4-a934-fdd756917e7a", "Setting new address to DTM attached to Spur {0}...", "n.a.", new object[] {
                                    state.Device.ChannelNo}));
                        
                        // The single child DTM is allocated as an instance, so its parameters can
                        // be read and written; the result is handled at position 4.
                        state.DeviceDtmRef = context.GetResult<TopologyManagementClientData.GetChildDtmsResponse>().ChildDtms[0];
                        this._topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, state.DeviceDtmRef);
                        context.Yield();
                        if (context.WaitForResponse(4))
                        {
                            context.PushObject(state);
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    
                    if ((entry <= 4))
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        {
                            Debugger.Break();
                        }
                        
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            // No instance was obtained, so the parameter steps and the release are
                            // skipped through continue.
                            this.HandleSequenceError(context, false, FailureType.UpdateChildDtm, state.ChannelDtm.Identifier, "Fdt.AllocateDtmInstanceRequest for DTM with SystemTag \'{0}\'", state.DeviceDtmRef.SystemTag);
                            state.Success = false;
                            continue;
                        }
                        
                        // Reads the instance's "FDT" parameter document; the result is handled at
                        // position 5.
                        state.DeviceDtm = context.GetResult<TopologyManagementClientData.AllocateDtmInstanceResponse>().DtmInstance;
                        this._topologyManagementServer.GetDtmParametersRequest(context.RequestIdentifier, null, state.DeviceDtm, "FDT");
                        context.Yield();
                        if (context.WaitForResponse(5))
                        {
                            context.PushObject(state);
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    
                    // parametersWritten means a SetDtmParameters result is pending here. It is
                    // true on resumption at 6, or when the write below does not suspend. A failed
                    // read or parse leaves it false and goes straight to the release.
                    bool parametersWritten = (entry == 6);
                    if ((entry <= 5))
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        {
                            Debugger.Break();
                        }
                        
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            this.HandleSequenceError(context, false, FailureType.UpdateChildDtm, state.ChannelDtm.Identifier, "Fdt.GetDtmParametersRequest for DTM with SystemTag \'{0}\'", state.DeviceDtmRef.SystemTag);
                            state.Success = false;
                        }
                        else
                        {
                            string deviceDtmParams = context.GetResult<TopologyManagementClientData.GetDtmParametersResponse>().FdtDtmParametersDocument;
                            
                            // Parsed against the DTMParameterSchema. An invalid document is
                            // written in full to the warning log and marks the run failed.
                            FdtXmlDocument pbParamDocument = new FdtXmlDocument(deviceDtmParams, "x-schema:DTMParameterSchema.xml");
                            
                            if (!(pbParamDocument.Valid))
                            {
                                this.HandleError(context, false, FailureType.UpdateChildDtm, state.ChannelDtm.Identifier, "Fdt.GetDtmParametersRequest returned invalid XML");
                                Log.Warn(this, deviceDtmParams, null);
                                state.Success = false;
                            }
                            else
                            {
                                // The new address goes into the MasterSlaveBus element. Without
                                // that element the document is logged and nothing is written.
                                XmlElement pbParamElem = DtmParameters.GetMasterSlaveBusElement(pbParamDocument);
                                if ((pbParamElem == null))
                                {
                                    this.HandleError(context, false, FailureType.UpdateChildDtm, state.ChannelDtm.Identifier, "'MasterSlaveBus' node is missing in DtmParameters XML:{0}{1}", System.Environment.NewLine, deviceDtmParams);
                                    state.Success = false;
                                }
                                else
                                {
                                    Log.Debug(this, ("Obtanor: Set address to " + state.Device.NewAddress.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                                    
                                    // The new address is written in the invariant culture, so 7
                                    // becomes "7", and the whole edited document is sent back with
                                    // SetDtmParameters.
                                    pbParamElem.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDevice_BusInformation_MasterSlaveBus_busAddress, state.Device.NewAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    
                                    this._topologyManagementServer.SetDtmParametersRequest(context.RequestIdentifier, null, state.DeviceDtm, pbParamDocument.OuterXml);
                                    context.Yield();
                                    if (context.WaitForResponse(6))
                                    {
                                        context.PushObject(state);
                                        return;
                                    }
                                    context.BreakAfterYield = true;
                                    parametersWritten = true;
                                }
                            }
                        }
                    }
                    
                    // Logs "...done" for the DTM update only when the parameter write succeeded.
                    if (parametersWritten)
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        {
                            Debugger.Break();
                        }
                        
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            this.HandleSequenceError(context, false, FailureType.UpdateChildDtm, state.ChannelDtm.Identifier, "Fdt.SetDtmParametersRequest for DTM with SystemTag \'{0}\'", state.DeviceDtmRef.SystemTag);
                            state.Success = false;
                        }
                        else
                        {
                            this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.DoneGeneric", "0c02e1f4-c544-4903-910e-f9859d2b6b38", "...done", "n.a."));
                        }
                    }
                    
                    // The allocated instance is released after the parameter steps, whether they
                    // succeeded or not. On resumption at 7 only the release result remains to be
                    // checked.
                    if ((entry != 7))
                    {
                        this._topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, state.DeviceDtm);
                        context.Yield();
                        if (context.WaitForResponse(7))
                        {
                            context.PushObject(state);
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    {
                        Debugger.Break();
                    }
                    
                    // The release result is checked both after resumption at 7 and when the
                    // release answered without suspending.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        this.HandleSequenceError(context, false, FailureType.UpdateChildDtm, state.ChannelDtm.Identifier, "Fdt.ReleaseDtmInstanceRequest for DTM with SystemTag \'{0}\'", state.DeviceDtmRef.SystemTag);
                        state.Success = false;
                    }
                }
            }
            
            // Wait phase; it is skipped only when resuming at the rescan, position 10.
            if ((resumePosition <= 9))
            {
                // Set up once per run, on the pass that leaves the write loop. The two-minute
                // budget and the stopwatch are shared by all changed devices, so a device late in
                // the list gets only the time left over.
                if ((resumePosition == 0) && (state.ChangedDevices.Count > 0))
                {
                    state.Timeout = System.TimeSpan.FromMinutes(2);
                    state.Timer = new Stopwatch();
                    state.Timer.Start();
                    state.PaScanningSupport = new PAScanningSupport();
                    state.ChangedDeviceIndex = 0;
                }
                
                // One pass per device with a successful write. On resumption at 8 or 9, the saved
                // ChangedDeviceIndex continues with the same device.
                for (; (state.ChangedDeviceIndex < state.ChangedDevices.Count); state.ChangedDeviceIndex++)
                {
                    // entry 0 means a new device: it is announced and Found and the dots are
                    // reset. entry 8 or 9 resumes inside the polling loop below.
                    int entry = resumePosition;
                    resumePosition = 0;
                    
                    if ((entry == 0))
                    {
                        state.ChangedDevice = state.ChangedDevices[state.ChangedDeviceIndex];
                        
                        state.Message = new LocalizedString("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.WaitForNewAddress", "95549cc7-e368-4502-a568-b1cc87f2157c", "Waiting for device \'{0}\' at Spur {1} to appear at new address {2}", "n.a.", new object[] {
                                    state.ChangedDevice.Tag,
                                    state.ChangedDevice.ChannelNo,
                                    state.ChangedDevice.NewAddress});
                        // Grows by one dot after each delay.
                        state.ProgressIndicator = "";
                        this.AddLogMessage(new LocalizedStringValue(state.Message));
                        
                        state.Found = false;
                    }
                    
                    // Polls the channel until the new address shows up or the budget runs out. The
                    // budget is checked only after a scan, so each remaining device still gets one
                    // scan even when the time is spent.
                    while (true)
                    {
                        if ((entry == 0))
                        {
                            // Cancel and a lost connection are checked before each poll. Both end
                            // the command with a fatal result and skip the final rescan.
                            if (this._isCanceled)
                            {
                                this.HandleError(context, true, FailureType.Canceled, null, "Sequence_SetDeviceAddresses: canceled");
                                this.SetDeviceAddresses.ExecutionFinishedWithError();
                                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                                return;
                            }
                            
                            if (!(this._isConnected))
                            {
                                this.HandleError(context, true, FailureType.LossOfCommunication, null, "Sequence_SetDeviceAddresses: loss of communication");
                                this.SetDeviceAddresses.ExecutionFinishedWithError();
                                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                                return;
                            }
                            
                            // Scans the device's channel with ChannelNo and ChannelNo - 1. For a
                            // device stored with ChannelNo 1 the second argument is 0, the spurNo
                            // it was found with.
                            state.PaScanningSupport.Sequence_ScanFap(context.NewChild(), this._dmCommServer, this._staticMainPort.DeviceModelCommunicationManager.ConnectionHandle, state.ChangedDevice.ChannelNo, (state.ChangedDevice.ChannelNo - 1u));
                            context.Yield();
                            if (context.WaitForResponse(8))
                            {
                                context.PushObject(state);
                                return;
                            }
                            context.BreakAfterYield = true;
                        }
                        
                        // delayed is true on resumption after the 10-second delay; it is also set
                        // below when the delay answers without suspending.
                        bool delayed = (entry == 9);
                        if ((entry <= 8))
                        {
                            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            {
                                Debugger.Break();
                            }
                            
                            // A failed scan is logged and ends polling for this device. It gets no
                            // timeout message, because the result is already a failure.
                            if (!context.ExecutionResult.IsSuccessful())
                            {
                                this.HandleSequenceError(context, false, FailureType.ScanFap, state.ChangedDevice.Channel, "paScanningSupport.Sequence_ScanFap on channel \'{0}\'", state.ChangedDevice.Channel);
                                state.Success = false;
                                break;
                            }
                            
                            DbC.Assert(this, (((object[])(context.ExecutionResult.ResponseParameters)) != null), "Sequence_ScanFap: context is successful but ResponseParameters==null");
                            DbC.Assert(this, (((object[])(context.ExecutionResult.ResponseParameters)).Length == 1), "Sequence_ScanFap: context is successful but ResponseParameters.Length!=1");
                            List<PAScanningSupport.ScanResultBase> results = (((object[])(context.ExecutionResult.ResponseParameters))[0] as List<PAScanningSupport.ScanResultBase>);
                            DbC.Assert(this, (results != null), "Sequence_ScanFap: context is successful but ResponseParameters[0] is not List<ScanResultBase>");
                            
                            // Found only when a scan result's Address equals the expected
                            // NewAddress; other devices on the channel are ignored.
                            foreach (PAScanningSupport.ScanResultBase scanRes in results)
                            {
                                if ((scanRes.Address == state.ChangedDevice.NewAddress))
                                {
                                    state.Found = true;
                                    break;
                                }
                            }
                            
                            // Waits 10 seconds through the timer server before the next poll; the
                            // result is handled at position 9.
                            if (!(state.Found))
                            {
                                this._timerServer.DelayRequest(context.RequestIdentifier, System.TimeSpan.FromSeconds(10));
                                context.Yield();
                                if (context.WaitForResponse(9))
                                {
                                    context.PushObject(state);
                                    return;
                                }
                                context.BreakAfterYield = true;
                                delayed = true;
                            }
                        }
                        
                        // Each delay appends one dot and replaces the last log line, so after
                        // three delays the waiting message ends with three dots.
                        if (delayed)
                        {
                            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            {
                                Debugger.Break();
                            }
                            
                            state.ProgressIndicator = (state.ProgressIndicator + ".");
                            this.ReplaceLogMessage(new LocalizedStringValue(new UnlocalizedString("{0}{1}", new object[] {
                                        state.Message,
                                        state.ProgressIndicator})));
                        }
                        
                        // Resets entry, so the next pass of the while loop scans again instead of
                        // jumping to the result handling.
                        entry = 0;
                        // Stops when the device is found or the stopwatch reaches two minutes; at
                        // most about twelve 10-second delays fit into that shared budget.
                        if (state.Found || !(state.Timer.Elapsed < state.Timeout))
                        {
                            break;
                        }
                    }
                    
                    // Found logs "...ok". Not found after a successful last scan means a timeout
                    // and marks the run failed. Not found after a failed scan was already logged
                    // at the scan.
                    if (state.Found)
                    {
                        this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.WaitForNewAddress.Success", "5e0ba952-1666-42bf-8845-e6da8cd7ce30", "...ok", "n.a."));
                    }
                    else if (context.ExecutionResult.IsSuccessful())
                    {
                        this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.WaitForNewAddress.Failed", "71a3ec7e-e652-413d-991b-a5f2a7defb03", "...device did not appear on new address", "n.a."));
                        state.Success = false;
                    }
                }
            }
            
            // After every address attempt the full list is rescanned as a child sequence.
            // ObtanorDevices and the shadow then show what is really on the bus, even after
            // errors.
            if ((resumePosition != 10))
            {
                // Rescans in a child context. If the child does not finish at once, the parent
                // resumes at position 10 when it does.
                this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.UpdateDeviceList", "88c02247-5890-4be9-8527-37e8cffcdbfe", "Updating device list...", "n.a."));
                
                this.Sequence_DetectAllObtanorDevices(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(10))
                {
                    context.PushObject(state);
                    return;
                }
                context.BreakAfterYield = true;
            }
            
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                Debugger.Break();
            }
            
            // A failed child scan, one with at least one failed channel, turns the whole run into
            // an error.
            if (context.ExecutionResult.IsSuccessful())
            {
                this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.DoneGeneric", "b4acd5ef-6748-494c-aa9e-deddcea33c36", "...done", "n.a."));
            }
            else
            {
                state.Success = false;
            }
            
            // state.Success gathers every non-fatal failure from all three phases. It chooses the
            // final log message and whether SetDeviceAddresses finishes with success or error.
            if (state.Success)
            {
                this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.CompletedSuccessfully", "6817ac00-de31-45a8-a394-ef4536a4c037", "Setting addresses completed successfully.", "n.a."));
                this.SetDeviceAddresses.ExecutionFinishedWithSuccess();
            }
            else
            {
                this.AddLogMessage(new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Steps.CompletedButErrors", "2cfdd3f0-44bd-42e5-a9f1-2b6ed723eb56", "Setting addresses finished with errors. See log above for details.", "n.a."));
                this.SetDeviceAddresses.ExecutionFinishedWithError();
            }
            
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        
        [SequenceImplementationFound()]
        private void Sequence_SetDeviceAddresses_Proxy_846A4399(SequenceContext context)
        {
            this.Sequence_SetDeviceAddresses_Impl_846A4399(context);
        }
        
        public void Sequence_SetDeviceAddresses(SequenceContext context)
        {
            SequenceFunction del = new SequenceFunction(this.Sequence_SetDeviceAddresses_Proxy_846A4399);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = del;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
        #endregion
        
        #region private methods for Sequence_SetDeviceAddresses
        /// <summary>
        /// Publishes a new list built from _logMessages each time, so the data object never holds
        /// the list this class keeps editing.
        /// </summary>
        private void AddLogMessage(LocalizedStringValue message)
        {
            this._logMessages.Add(message);
            this.SetDeviceAddressesLog.SetVariantValueAndFlags(new GenericListValue<LocalizedStringValue>(new List<LocalizedStringValue>(this._logMessages)), EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
        }
        
        /// <summary>
        /// Removes the last entry only when the log holds at least two entries; with one or none,
        /// the message is simply appended. After the waiting message is added, it is the last
        /// entry, so the dots build up on that one line.
        /// </summary>
        private void ReplaceLogMessage(LocalizedStringValue message)
        {
            if ((this._logMessages.Count > 1))
            {
                this._logMessages.RemoveAt((this._logMessages.Count - 1));
            }
            this.AddLogMessage(message);
        }
        
        /// <summary>
        /// For failures carried in the sequence result: warns with the context's result and the
        /// formatted text, then logs the resolved user message. For fatal failures it sets a
        /// FatalErrorException that wraps the current response code. The text
        /// "Fdt.GetChildDtmsRequest on channel '{0}'" with "Spur1" gives a warning with that
        /// identifier filled in.
        /// </summary>
        protected void HandleSequenceError(SequenceContext context, bool failureIsFatal, FailureType failureType, object failureTypeArg, string debugOutput, params object[] debugOutputParams)
        {
            DbC.WarnIfNotSuccess(this, context, string.Format(debugOutput, debugOutputParams));
            LocalizedStringValue message = this.ResolveFailureMessage(failureType, failureTypeArg);
            if ((message != null))
            {
                this.AddLogMessage(message);
            }
            if (failureIsFatal)
            {
                context.SetSequenceResult(new FatalErrorException(context.ExecutionResult.ResponseCode), null);
            }
        }
        
        /// <summary>
        /// Same as HandleSequenceError, for failures this class finds itself, such as a short
        /// SlaveDiag answer, a cancel or a lost connection. It writes a plain log warning instead
        /// of a warning tied to the context result.
        /// </summary>
        protected void HandleError(SequenceContext context, bool failureIsFatal, FailureType failureType, object failureTypeArg, string debugOutput, params object[] debugOutputParams)
        {
            Log.Warn(this, string.Format(debugOutput, debugOutputParams));
            LocalizedStringValue message = this.ResolveFailureMessage(failureType, failureTypeArg);
            if ((message != null))
            {
                this.AddLogMessage(message);
            }
            if (failureIsFatal)
            {
                context.SetSequenceResult(new FatalErrorException(context.ExecutionResult.ResponseCode), null);
            }
        }
        
        /// <summary>
        /// Maps each FailureType to its localized log message and shows a null argument as an empty
        /// string. All eight enum values have a case, so the default only catches other numeric
        /// values; its null is skipped by both callers.
        /// </summary>
        private LocalizedStringValue ResolveFailureMessage(FailureType failureType, object failureTypeArg)
        {
            switch (failureType)
            {
                case FailureType.FdtGetChildDtms:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Failure.FdtGetChildDtms", "d07e1b0a-83cc-4e03-9414-6c1a0982769a", "Resolving of child DTM\'s on channel \'{0}\' failed.", "n.a.", new object[] {
                                ((failureTypeArg == null) ? "" : failureTypeArg)});
                case FailureType.UpdateChildDtm:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Failure.UpdateChildDtm", "e73bbee3-806f-4989-a17d-eb7fe1943d94", "Failed to update child DTM data on channel \'{0}\'.", "n.a.", new object[] {
                                ((failureTypeArg == null) ? "" : failureTypeArg)});
                case FailureType.ScanFap:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Failure.ScanFap", "819137f5-efd5-4adb-bf66-50bb7f7fccd1", "Failed to scan channel \'{0}\'.", "n.a.", new object[] {
                                ((failureTypeArg == null) ? "" : failureTypeArg)});
                case FailureType.ScanObtanorChannel:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Failure.ScanObtanorChannel", "b3546f72-87ad-4377-b83a-9624c4011e83", "Failed to scan channel \'{0}\'.", "n.a.", new object[] {
                                ((failureTypeArg == null) ? "" : failureTypeArg)});
                case FailureType.SetSlaveAddress:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Failure.SetSlaveAddress", "3e6f9c80-a9e5-4555-8bb1-e0d0f1d99c2e", "Failed to set new address for \'{0}\'.", "n.a.", new object[] {
                                ((failureTypeArg == null) ? "" : failureTypeArg)});
                case FailureType.ReadSlaveDiag:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Failure.ReadSlaveDiag", "88b49235-7146-4309-b7c3-b4dbd275eb30", "Failed to read SlaveDiag for \'{0}\'.", "n.a.", new object[] {
                                ((failureTypeArg == null) ? "" : failureTypeArg)});
                case FailureType.LossOfCommunication:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Failure.LossOfCommunication", "a41e9dcb-a4d3-4dfb-b3a6-960f382b616f", "Communication to device was lost.", "n.a.");
                case FailureType.Canceled:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "SetDeviceAddresses.Failure.Canceled", "60a106c2-0c7f-424b-be67-d5d34fe77692", "Execution canceled.", "n.a.");
                default:
                    DbC.Fail(this, "Unknown type of failure detected!");
                    return null;
            }
        }
        
        /// <summary>
        /// Wraps the response code current at the time of the fatal failure under a fixed message.
        /// </summary>
        protected class FatalErrorException : CoDIAException
        {
            
            public FatalErrorException(CoDIAException exception) : 
                    base("Fatal topology error", exception)
            {
            }
        }
        #endregion
        
        /// <summary>
        /// Picks the log text in ResolveFailureMessage and is passed to HandleError and
        /// HandleSequenceError by the failure paths.
        /// </summary>
        protected enum FailureType
        {
            
            ScanObtanorChannel = 0,
            
            ScanFap = 1,
            
            ReadSlaveDiag = 2,
            
            SetSlaveAddress = 3,
            
            FdtGetChildDtms = 4,
            
            UpdateChildDtm = 5,
            
            LossOfCommunication = 6,
            
            Canceled = 7,
        }
        
        /// <summary>
        /// Values of Sequence_SetDeviceAddresses that are kept while the sequence waits for a response.
        /// </summary>
        private sealed class SetDeviceAddressesState
        {
            /// <summary>
            /// Cleared by any non-fatal failure and never set back to true during a run.
            /// </summary>
            public bool Success;
            
            /// <summary>
            /// Devices whose SetSlaveAddress write succeeded; the wait phase covers only these.
            /// </summary>
            public List<ObtanorDevice> ChangedDevices;
            
            /// <summary>
            /// Index into ObtanorDevices.Value for the write loop. The list is read again through
            /// Value on each pass.
            /// </summary>
            public int DeviceIndex;
            
            public ObtanorDevice Device;
            
            /// <summary>
            /// IdentNo by default, replaced by bytes 8 and 9 of the SlaveDiag answer.
            /// </summary>
            public ushort OrderIdentFromDevice;
            
            /// <summary>
            /// Descriptor dictionary shared by the read request and the write request of the
            /// current device.
            /// </summary>
            public IDictionary DiagDesc;
            
            /// <summary>
            /// Channel DTM matched by identifier; used for the child lookup and in error texts.
            /// </summary>
            public DtmChannel ChannelDtm;
            
            public DtmReference DeviceDtmRef;
            
            /// <summary>
            /// Allocated instance that the release step gives back.
            /// </summary>
            public DtmInstance DeviceDtm;
            
            /// <summary>
            /// Two minutes, set once per run and shared by all changed devices.
            /// </summary>
            public TimeSpan Timeout;
            
            public Stopwatch Timer;
            
            public PAScanningSupport PaScanningSupport;
            
            public int ChangedDeviceIndex;
            
            public ObtanorDevice ChangedDevice;
            
            public LocalizedString Message;
            
            /// <summary>
            /// One dot per delay, appended to Message in the replaced log line.
            /// </summary>
            public string ProgressIndicator;
            
            /// <summary>
            /// Set when the current changed device answered at its new address.
            /// </summary>
            public bool Found;
        }
    }
}
