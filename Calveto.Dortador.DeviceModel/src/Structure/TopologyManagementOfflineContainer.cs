/*
 * Reconciles a planned list of child devices with the child DTMs that actually sit under the
 * current DTM, using an asynchronous topology management server. A run starts from the session's
 * post-apply event or from the ApplyConfiguredDtms command. It reads every channel and its
 * children, then reads back, updates or deletes each existing child according to its planned
 * entry, and creates the entries marked Added. The result list replaces ConfiguredDtms, and a
 * clone goes to ConfiguredDtmsShadow, which the post-revert handler copies back. Each sequence is
 * a resumable coroutine: the Impl method is re-entered at the context's ExecutionPosition, with
 * its locals saved on the context's object stack while it waits. Failure messages collect in the
 * shared _failureMessages list and are published through FailureMessages; Init, Initialize and
 * Decorate must all run before any sequence starts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Diagnostics;
using System.Xml;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin;
using PrireLin.DataTypes;
using PrireLin.Frameworks.Communication;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services;
using PrireLin.Services.Extensions.Fdt.Helper;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using Calveto.Dortador.Shared;
using ITopologyManagementServer = BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer;
using TopologyManagementClientData = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;

namespace Calveto.Dortador.DeviceModel.Structure
{
    /// <summary>
    /// Data object container whose public fields are the data objects exposed to the session. The
    /// nested sequences share the server reference, the session manager and the failure message
    /// list.
    /// </summary>
    public class TopologyManagementOfflineContainer : DataObjectContainerBase
    {
        /// <summary>
        /// Child DTM reference together with the channel it is located on
        /// </summary>
        private class DtmReferenceWithChannel
        {
            public DtmChannel DtmChannel { get; private set; }
            public DtmReference DtmReference { get; private set; }

            /// <summary>
            /// Pairs a child DTM with the channel it was found on. The apply sequence needs that
            /// channel later as the parent channel for deletes and as the channel identifier of
            /// read-back entries.
            /// </summary>
            public DtmReferenceWithChannel(DtmChannel dtmChannel, DtmReference dtmReference)
            {
                DtmChannel = dtmChannel;
                DtmReference = dtmReference;
            }
        }

        /// <summary>
        /// Special exception to identify the case where a fatal error came back as a result value
        /// </summary>
        protected class FatalErrorException : CoDIAException
        {
            /// <summary>
            /// Wraps the response code of the failed server call. HandleSequenceError and
            /// HandleError set it as the sequence result only when the failure is marked fatal.
            /// </summary>
            public FatalErrorException(CoDIAException exception) : base("Fatal topology error", exception)
            {
                
            }
        }

        /// <summary>
        /// Failure type describing what was going on when the failure occurred
        /// </summary>
        protected enum FailureType
        {
            /// <summary>
            /// ResolveFailureMessage maps this value to null, so such a failure is logged but adds
            /// nothing to the user-visible list.
            /// </summary>
            InternalOnly,
            FdtGetChannels,
            FdtGetChildDtms,
            FdtGetDtmTypes,
            ResolveDtmType,
            AddChildDtm,
            ReadChildDtm,
            UpdateChildDtm,
            DeleteChildDtm,
            ScanFap,
            ReadFromDevice,
            LossOfCommunication,
            Canceled
        }

        /// <summary>
        /// TopologyManagement progress command container
        /// </summary>
        [ApplyTo("Progress", typeof(DynamicProgressIsMarqueeAttribute), true)]
        [ApplyTo("Status", typeof(ConstantLocalizedStringDefaultAttribute),
            new object[]
                {
                    "Calveto.Dortador.DeviceModel.Strings",
                    "TopologyManagement.ApplyNewTopology.ProgressMessage.Text",
                    "c97c35a2-67e9-4401-98ea-d033803c4e81",
                    "Topology update in progress...",
                    "Text shown above the progressbar while topology is applied (DTMs are deleted/created/modified)"
                })]
        [ApplyTo("Progress", typeof(ConstantU32DefaultAttribute), 50u)]
        public class ApplyConfiguredDtmsContainer : ProgessStatusCommandContainer
        {
            // The class attributes give the progress container a marquee progress, a constant
            // localized status text and a constant progress value of 50; the constructor adds
            // nothing.
            public ApplyConfiguredDtmsContainer()
            {
            }
        }

        #region Constructors/Destructors/Initialisation/Disposal

        /// <summary>
        /// Setup happens later: Init supplies the server, Initialize supplies the session manager
        /// and sequence domain, and Decorate hooks the command handler.
        /// </summary>
        public TopologyManagementOfflineContainer()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Every sequence sends its requests through this server, so Init must be called before any
        /// run. A null server is rejected by the contract check.
        /// </summary>
        public void Init(ITopologyManagementServer topologyManagementServer)
        {
            DbC.RequireParameterNotNull(this, topologyManagementServer);
            _topologyManagementServer = topologyManagementServer;
        }

        /// <summary>
        /// A null context is replaced by a fresh one, while a disposed context is rejected. The
        /// proxy is then registered as the sequence function and the run is handed to
        /// CoRoutine.ExecuteSequence, which calls the proxy and, after each suspension, calls it
        /// again. The three other Sequence_ entry methods follow the same pattern.
        /// </summary>
        public void Sequence_Activate(SequenceContext context)
        {
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            // The coroutine runtime re-enters the sequence through this delegate each time a
            // response arrives.
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_Activate_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_Activate_Proxy(SequenceContext context)
        {
            Sequence_Activate_Impl(context);
        }

        private void Sequence_Activate_Impl(SequenceContext context)
        {
            // A negative position means the runtime never started this context.
            if (context.ExecutionPosition < 0) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                // Runs the apply sequence as a child context. If WaitForResponse(1) reports that
                // the child is still running, the method returns without finishing and is
                // re-entered at position 1.
                case 0:
                    Sequence_ApplyConfiguredDtms(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1)) { return; }
                    // Reached only when the child completed without suspending; execution then
                    // continues in this same call.
                    context.BreakAfterYield = true;
                    break;
                case 1:
                    break;
                // Only positions 0 and 1 exist, so any other resume position is an error.
                default:
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Both entries are mandatory: the domain is used for every SequenceContext this container
        /// creates, and the session manager supplies the apply and revert events.
        /// </summary>
        public override void Initialize(IDictionary initData)
        {
            _sequenceDomain = initData["SequenceDomain"] as string;
            DbC.RequireMemberNotNull(this, _sequenceDomain);
            _sessionManager =
                (initData["SessionManager"] as PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDatasetSessionManager).SessionManager;
            DbC.RequireMemberNotNull(this, _sessionManager);
            // After each apply, a new reconciliation runs. After each revert, the planned list is
            // restored from the shadow of the last result.
            _sessionManager.PostApplyEvent += SessionManager_PostApplyEvent;
            _sessionManager.PostRevertEvent += SessionManager_PostRevertEvent;
            base.Initialize(initData);
        }

        /// <summary>
        /// The command handler is attached only after base.Decorate has run.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);
            // The container depends on session apply and revert events, so it refuses to be
            // decorated outside a session.
            DbC.Require(this, isSession, "This container is intended to be used in session only.");
            ApplyConfiguredDtms.ExecuteCommandEvent += ApplyConfiguredDtms_ExecuteCommandEvent;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Entry point of the reconciliation, used by Sequence_Activate (as a child), by the
        /// post-apply handler and by the command handler.
        /// </summary>
        protected void Sequence_ApplyConfiguredDtms(SequenceContext context)
        {
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ApplyConfiguredDtms_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_ApplyConfiguredDtms_Proxy(SequenceContext context)
        {
            Sequence_ApplyConfiguredDtms_Impl(context);
        }

        /// <summary>
        /// The reconciliation, resumed by position: 1 channels read, 2 children of a channel read, 3-5
        /// an existing DTM read back (allocate, parameters, release), 6 a modified one updated, 7 a
        /// deleted one removed, 8 the DTM types read, 9 a planned DTM created, 10 it updated. The
        /// cases above 10 are loop steps reached only within one call. The locals survive a
        /// suspension on the context's object stack (popped in the reverse order of the pushes).
        /// </summary>
        private void Sequence_ApplyConfiguredDtms_Impl(SequenceContext context)
        {
            // Negative positions mean the runtime never started this context, the same check as in
            // the other Impl methods.
            if (context.ExecutionPosition < 0) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // All locals are declared up front because each resume re-enters the method from the
            // top. Their values come back from the stack at the next line.
            TopologyManagementClientData.GetDtmChannelsResponse response = null;
            List<DtmReferenceWithChannel> dtmList = null;
            DtmChannel[] channels = null;
            int channelIndex = 0;
            List<ConfiguredDtm> configuredDtms = null;
            List<ConfiguredDtm> updatedConfiguredDtms = null;
            int dtmIndex = 0;
            ConfiguredDtm foundDtm = null;
            DtmInstance dtmInstance = null;
            DtmType[] allDtmTypes = null;
            int configuredIndex = 0;
            DtmType dtmType = null;
            DtmChannel channel = null;
            DtmReference newDtmReference = null;
            bool suspended = false;
            // The pops mirror the pushes at the end of the method in reverse order. A new local
            // must be added to both lists at matching places, or every value after it is restored
            // into the wrong variable.
            if (context.ExecutionPosition != 0)
            {
                newDtmReference = (DtmReference)context.PopObject();
                channel = (DtmChannel)context.PopObject();
                dtmType = (DtmType)context.PopObject();
                configuredIndex = (int)context.PopObject();
                allDtmTypes = (DtmType[])context.PopObject();
                dtmInstance = (DtmInstance)context.PopObject();
                foundDtm = (ConfiguredDtm)context.PopObject();
                dtmIndex = (int)context.PopObject();
                updatedConfiguredDtms = (List<ConfiguredDtm>)context.PopObject();
                configuredDtms = (List<ConfiguredDtm>)context.PopObject();
                channelIndex = (int)context.PopObject();
                channels = (DtmChannel[])context.PopObject();
                dtmList = (List<DtmReferenceWithChannel>)context.PopObject();
                response = (TopologyManagementClientData.GetDtmChannelsResponse)context.PopObject();
            }
            // Only positions 1 to 10 are ever saved as wait points. The cases numbered 11 and
            // above are goto targets within one call.
            if (context.ExecutionPosition > 10) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException(); }
            // These two are not saved across a suspension; each case re-reads them from its list
            // by the saved index.
            DtmReferenceWithChannel dtmEntry;
            ConfiguredDtm configuredDtm;
            switch (context.ExecutionPosition)
            {
                case 0:
                    // Each run starts with an empty failure list and a success result, which later
                    // steps only replace on failure.
                    _failureMessages.Clear();
                    context.SetSequenceResult(CoDIAException.Success, new object[0]);
                    // Asks for the channels of the DTM this container belongs to. The response is
                    // waited for at position 1.
                    _topologyManagementServer.GetDtmChannelsRequest(context.RequestIdentifier, null, DtmInstance.CurrentDtm);
                    context.Yield();
                    if (context.WaitForResponse(1)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 1;
                case 1:
                    // A failed channel read is fatal. HandleSequenceError sets a
                    // FatalErrorException result, publishes the messages and finishes the command
                    // with an error. The break then ends the run before case 14, so ConfiguredDtms
                    // keeps its old value.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        HandleSequenceError(context, true, FailureType.FdtGetChannels, null as object, "Fdt.GetDtmChannelsRequest", new object[0]);
                        break;
                    }
                    // The whole response is kept because case 15 later resolves a planned channel
                    // identifier back to its channel object through it.
                    response = context.GetResult<TopologyManagementClientData.GetDtmChannelsResponse>();
                    dtmList = new List<DtmReferenceWithChannel>();
                    channels = response.Channels;
                    channelIndex = 0;
                    goto case 11;
                case 11:
                    // Channel loop: requests the children of one channel per pass, and the result
                    // comes back at position 2. For channels A (children X, Y) and B (no
                    // children), dtmList ends as [X on A, Y on A].
                    if (channelIndex < channels.Length)
                    {
                        _topologyManagementServer.GetChildDtmsRequest(context.RequestIdentifier, null, channels[channelIndex]);
                        context.Yield();
                        if (context.WaitForResponse(2)) { suspended = true; break; }
                        context.BreakAfterYield = true;
                        goto case 2;
                    }
                    // Once all channels are read, the planned list is copied into a working
                    // snapshot and an empty result list is started. The index starts at -1 because
                    // case 12 increments before it reads.
                    configuredDtms = new List<ConfiguredDtm>(ConfiguredDtms.Value);
                    updatedConfiguredDtms = new List<ConfiguredDtm>();
                    dtmIndex = -1;
                    goto case 12;
                case 2:
                    // Failing to list the children of any channel is fatal and ends the run
                    // exactly like a failed channel read.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        HandleSequenceError(context, true, FailureType.FdtGetChildDtms, null as object, "Fdt.GetChildDtmsRequest on channel '{0}'", new object[] { channels[channelIndex].Identifier });
                        break;
                    }
                    foreach (DtmReference childDtm in context.GetResult<TopologyManagementClientData.GetChildDtmsResponse>().ChildDtms)
                    {
                        dtmList.Add(new DtmReferenceWithChannel(channels[channelIndex], childDtm));
                    }
                    channelIndex++;
                    goto case 11;
                case 12:
                    // First loop: walks the found children and matches each one to the first
                    // planned entry with the same SystemTag. A matched entry must still name the
                    // channel the child was found on.
                    dtmIndex++;
                    if (dtmIndex >= dtmList.Count)
                    {
                        configuredIndex = -1;
                        goto case 13;
                    }
                    dtmEntry = dtmList[dtmIndex];
                    foundDtm = null;
                    foreach (ConfiguredDtm foundConfiguredDtm in configuredDtms)
                    {
                        if (foundConfiguredDtm.SystemTag == dtmEntry.DtmReference.SystemTag)
                        {
                            DbC.Assert(this, foundConfiguredDtm.Channel == dtmEntry.DtmChannel.Identifier, "Channel must not be changed");
                            foundDtm = foundConfiguredDtm;
                            break;
                        }
                    }
                    // A child with no planned entry, or with an Unchanged one, is read back from
                    // its own parameters. The result therefore reflects the DTM's real tag and
                    // address, and children created outside the plan also enter the list.
                    if (foundDtm == null || foundDtm.State == ConfiguredDtm.DtmState.Unchanged)
                    {
                        _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, dtmEntry.DtmReference);
                        context.Yield();
                        if (context.WaitForResponse(3)) { suspended = true; break; }
                        context.BreakAfterYield = true;
                        goto case 3;
                    }
                    // A Modified entry is written into the existing DTM and then stored as
                    // Unchanged. If the update fails, the entry is left out of the result. A Deleted
                    // entry is removed from the topology and is never carried forward. Any other
                    // state, such as Added with a matching SystemTag, also disappears from the list.
                    if (foundDtm.State == ConfiguredDtm.DtmState.Modified)
                    {
                        // The update runs as a child sequence; its result decides at position 6
                        // whether the entry is kept.
                        Sequence_UpdateDtmParameters(context.NewChild(), dtmEntry.DtmReference, dtmEntry.DtmChannel, foundDtm);
                        context.Yield();
                        if (context.WaitForResponse(6)) { suspended = true; break; }
                        context.BreakAfterYield = true;
                        goto case 6;
                    }
                    if (foundDtm.State == ConfiguredDtm.DtmState.Deleted)
                    {
                        // The recursive delete runs as a child sequence and records its own
                        // failure message.
                        Sequence_DeleteDtmRecursive(context.NewChild(), dtmEntry.DtmReference, dtmEntry.DtmChannel);
                        context.Yield();
                        if (context.WaitForResponse(7)) { suspended = true; break; }
                        context.BreakAfterYield = true;
                        goto case 7;
                    }
                    goto case 12;
                case 3:
                    // Re-fetched because dtmEntry is not saved across suspensions; dtmIndex is.
                    dtmEntry = dtmList[dtmIndex];
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        // A read failure is not fatal: the loop moves on to the next DTM, and this
                        // one is left out of the result list. The instance was never allocated, so
                        // there is nothing to release.
                        HandleSequenceError(context, false, FailureType.ReadChildDtm, FailureTag(foundDtm, dtmEntry),
                            "Fdt.AllocateDtmInstanceRequest for DTM with SystemTag '{0}'", new object[] { dtmEntry.DtmReference.SystemTag });
                        goto case 12;
                    }
                    // From here on, the instance is allocated, and position 4 releases it whether
                    // or not the parameter read succeeds.
                    dtmInstance = context.GetResult<TopologyManagementClientData.AllocateDtmInstanceResponse>().DtmInstance;
                    _topologyManagementServer.GetDtmParametersRequest(context.RequestIdentifier, null, dtmInstance, "FDT");
                    context.Yield();
                    if (context.WaitForResponse(4)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 4;
                case 4:
                    dtmEntry = dtmList[dtmIndex];
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        HandleSequenceError(context, false, FailureType.ReadChildDtm, FailureTag(foundDtm, dtmEntry),
                            "Fdt.GetDtmParametersRequest for DTM with SystemTag '{0}'", new object[] { dtmEntry.DtmReference.SystemTag });
                    }
                    else
                    {
                        // Null means the document lacked a tag or a usable address. The message is
                        // already recorded, and the child is left out of the result.
                        ConfiguredDtm readDtm = ReadConfiguredDtm(context, dtmEntry, foundDtm,
                            context.GetResult<TopologyManagementClientData.GetDtmParametersResponse>().FdtDtmParametersDocument);
                        if (readDtm != null)
                            updatedConfiguredDtms.Add(readDtm);
                    }
                    // The release is sent after both a successful and a failed parameter read.
                    _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, dtmInstance);
                    context.Yield();
                    if (context.WaitForResponse(5)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 5;
                case 5:
                    dtmEntry = dtmList[dtmIndex];
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        // A failed release is only recorded; an entry already added to the result
                        // stays there.
                        HandleSequenceError(context, false, FailureType.ReadChildDtm, FailureTag(foundDtm, dtmEntry),
                            "Fdt.ReleaseDtmInstanceRequest for DTM with SystemTag '{0}'", new object[] { dtmEntry.DtmReference.SystemTag });
                    }
                    goto case 12;
                case 6:
                    if (context.ExecutionResult.IsSuccessful())
                    {
                        // Storing the clone as Unchanged means the next run reads this DTM back
                        // instead of writing it again.
                        updatedConfiguredDtms.Add(ConfiguredDtm.Clone(foundDtm, ConfiguredDtm.DtmState.Unchanged));
                    }
                    goto case 12;
                case 7:
                    // The delete result is not checked: the entry is dropped either way, and a
                    // failed delete has already added its own message.
                    goto case 12;
                case 13:
                    // Second loop: walks the planned snapshot again, starting from the -1 set in
                    // case 12. Planned entries that matched no found child are not copied here, so
                    // an Unchanged, Modified or Deleted entry without a DTM vanishes from the
                    // result.
                    configuredIndex++;
                    if (configuredIndex >= configuredDtms.Count)
                        goto case 14;
                    configuredDtm = configuredDtms[configuredIndex];
                    // Only entries marked Added with DtmAvailable set are created. Other entries
                    // are skipped here, and an Added entry with DtmAvailable cleared also leaves
                    // the list.
                    if (configuredDtm.State != ConfiguredDtm.DtmState.Added || !configuredDtm.DtmAvailable)
                        goto case 13;
                    // The registered DTM types are fetched lazily, at most once per run, and only
                    // when at least one DTM has to be created.
                    if (allDtmTypes == null)
                    {
                        _topologyManagementServer.GetDtmTypesRequest(context.RequestIdentifier, null as NestedCallHandle);
                        context.Yield();
                        if (context.WaitForResponse(8)) { suspended = true; break; }
                        context.BreakAfterYield = true;
                        goto case 8;
                    }
                    goto case 15;
                case 8:
                    // The flag is false, so the run is not aborted: case 14 still writes the
                    // entries gathered so far.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        // If fetching fails, the loop stops: every remaining Added entry is skipped
                        // and leaves the list.
                        HandleSequenceError(context, false, FailureType.FdtGetDtmTypes, null as object, "Fdt.GetDtmTypesRequest", new object[0]);
                        goto case 14;
                    }
                    // Kept in a saved local, so later Added entries reuse the same type list
                    // without another request.
                    allDtmTypes = context.GetResult<TopologyManagementClientData.GetDtmTypesResponse>().DtmTypes;
                    goto case 15;
                case 15:
                    configuredDtm = configuredDtms[configuredIndex];
                    // The planned channel identifier is turned into a channel number and passed,
                    // together with the device IdentNo, to pick one registered type.
                    dtmType = GetDtmTypeForDevice(allDtmTypes, DortadorConst.Fdt.ChannelIdent2ChannelNo(configuredDtm.Channel), configuredDtm.IdentNo, context);
                    if (null == dtmType)
                    {
                        // HandleError is used because no server call failed here. The problem is
                        // logged with Log.Warn, and the entry is dropped without creating
                        // anything.
                        HandleError(context, false, FailureType.ResolveDtmType, configuredDtm.Tag,
                            "Unable to resolve DTM for device with IdentNo '{0}' on channel '{1}'", new object[] { configuredDtm.IdentNo, configuredDtm.Channel });
                        goto case 13;
                    }
                    // Maps the stored channel identifier back to the channel object from the first
                    // response. The assertion requires that channel to still exist.
                    channel = response.GetChannel(configuredDtm.Channel);
                    DbC.Assert(this, null != channel, "Channel for new DTM is invalid: " + configuredDtm.Channel, null as Exception);
                    _topologyManagementServer.CreateChildDtmRequest(context.RequestIdentifier, null, channel, dtmType);
                    context.Yield();
                    if (context.WaitForResponse(9)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 9;
                case 9:
                    configuredDtm = configuredDtms[configuredIndex];
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        // A failed create is not fatal: the entry is dropped and the loop
                        // continues. dtmType still holds the resolved type for the message text.
                        HandleSequenceError(context, false, FailureType.AddChildDtm, configuredDtm.Tag,
                            "Fdt.CreateChildDtmRequest: Vendor='{0}'; Name='{1}'; Version='{2}'", new object[] { dtmType.Vendor, dtmType.Name, dtmType.Version });
                        goto case 13;
                    }
                    // The new DTM receives the planned tag and address through the same update
                    // sequence used for Modified entries.
                    newDtmReference = context.GetResult<TopologyManagementClientData.CreateChildDtmResponse>().DtmReference;
                    Sequence_UpdateDtmParameters(context.NewChild(), newDtmReference, channel, configuredDtm);
                    context.Yield();
                    if (context.WaitForResponse(10)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 10;
                case 10:
                    configuredDtm = configuredDtms[configuredIndex];
                    // On failure, no entry is added, and the update sequence has already recorded
                    // why. The created DTM then has no planned entry, so a later run reads it back
                    // as an unmatched child.
                    if (context.ExecutionResult.IsSuccessful())
                    {
                        // The new entry stores the SystemTag that the freshly created DTM was given.
                        ConfiguredDtm newUpdatedConfiguredDtm = new ConfiguredDtm(newDtmReference.SystemTag, configuredDtm.Channel, configuredDtm.Address, configuredDtm.Tag);
                        // Device information for the new entry comes from the chosen type's
                        // information document, not from the device's parameter document as in
                        // ReadConfiguredDtm.
                        newUpdatedConfiguredDtm.SetDtmInfoParams(DtmParameters.ReadDeviceParamsFromFdtXml(dtmType.DtmInformationXmlDocument));
                        updatedConfiguredDtms.Add(newUpdatedConfiguredDtm);
                    }
                    goto case 13;
                case 14:
                    // Publishes the result, using the same flag arguments as every other data
                    // object write in this class.
                    GenericListValue<ConfiguredDtm> newConfiguredDtms = new GenericListValue<ConfiguredDtm>(updatedConfiguredDtms);
                    ConfiguredDtms.SetVariantValueAndFlags(newConfiguredDtms, EDataObjectFlags.None,
                        (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
                    // The shadow receives a clone of the same result list; the post-revert handler
                    // later copies it back into ConfiguredDtms.
                    ConfiguredDtmsShadow.SetVariantValueAndFlags((GenericListValue<ConfiguredDtm>)newConfiguredDtms.Clone(), EDataObjectFlags.None,
                        (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
                    // Overall success depends only on whether any failure message was collected.
                    if (0 == _failureMessages.Count)
                    {
                        context.SetSequenceResult(CoDIAException.Success, new object[0]);
                        // On success, the published failure list is reset to the default empty
                        // value.
                        FailureMessages.SetVariantValueAndFlags(GenericListValue<LocalizedStringValue>.DefaultInstance, EDataObjectFlags.None,
                            (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
                        // The command is completed only if it is still Busy. A fatal error may
                        // already have finished it, and a run started by the session apply event may
                        // not have a running command at all.
                        if (ApplyConfiguredDtms.State == ECommandState.Busy)
                            ApplyConfiguredDtms.ExecutionFinishedWithSuccess(new string[0]);
                    }
                    else
                    {
                        // Non-fatal failures give a generic failure result, and the whole
                        // collected message list is published.
                        context.SetSequenceResult(new CoDIAException(), new object[0]);
                        FailureMessages.SetVariantValueAndFlags(new GenericListValue<LocalizedStringValue>(_failureMessages), EDataObjectFlags.None,
                            (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
                        if (ApplyConfiguredDtms.State == ECommandState.Busy)
                            ApplyConfiguredDtms.ExecutionFinishedWithError(new string[0]);
                    }
                    break;
            }
            // While waiting, every saved local is pushed in a fixed order and the method returns
            // without setting Finished, so the runtime re-enters at the recorded position.
            if (suspended)
            {
                context.PushObject(response);
                context.PushObject(dtmList);
                context.PushObject(channels);
                context.PushObject(channelIndex);
                context.PushObject(configuredDtms);
                context.PushObject(updatedConfiguredDtms);
                context.PushObject(dtmIndex);
                context.PushObject(foundDtm);
                context.PushObject(dtmInstance);
                context.PushObject(allDtmTypes);
                context.PushObject(configuredIndex);
                context.PushObject(dtmType);
                context.PushObject(channel);
                context.PushObject(newDtmReference);
                return;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// The name a read failure names: the configured tag when one exists, else the SystemTag.
        /// </summary>
        private static string FailureTag(ConfiguredDtm foundDtm, DtmReferenceWithChannel dtmEntry)
        {
            // For example, a read-back child with no planned entry, or one whose tag is empty, is
            // named by its SystemTag.
            return (foundDtm == null || string.IsNullOrEmpty(foundDtm.Tag)) ? dtmEntry.DtmReference.SystemTag : foundDtm.Tag;
        }

        /// <summary>
        /// Reads a child DTM's configured entry (tag and bus address) back from its FDT parameter
        /// document; null (the failure recorded) when the document lacks either.
        /// </summary>
        private ConfiguredDtm ReadConfiguredDtm(SequenceContext context, DtmReferenceWithChannel dtmEntry, ConfiguredDtm foundDtm,
                                                string fdtDtmParametersResponse)
        {
            // The parameter document is parsed against the DTM parameter schema; an invalid
            // document is recorded and logged in full.
            FdtXmlDocument xmlDoc = new FdtXmlDocument(fdtDtmParametersResponse,
                "x-schema:DTMParameterSchema.xml");
            if (!xmlDoc.Valid)
            {
                HandleError(context, false, FailureType.ReadChildDtm,
                    (foundDtm == null || string.IsNullOrEmpty(foundDtm.Tag))
                        ? dtmEntry.DtmReference.SystemTag
                        : foundDtm.Tag,
                    "Fdt.GetDtmParametersRequest returned invalid XML", new object[0]);
                Log.Warn(this, fdtDtmParametersResponse, (Exception) null);
            }
            else
            {
                string tag = null;
                uint? address = null;
                // Tag and address are looked up independently, so one document can produce two
                // messages. A missing tag together with a busAddress of "abc" records two
                // ReadChildDtm failures and returns null.
                XmlElement dtmDeviceElem = DtmParameters.GetDtmDeviceElement(xmlDoc);
                if (dtmDeviceElem == null)
                {
                    HandleError(context, false, FailureType.ReadChildDtm,
                        (foundDtm == null || string.IsNullOrEmpty(foundDtm.Tag))
                            ? dtmEntry.DtmReference.SystemTag
                            : foundDtm.Tag,
                        "'DtmDevice' node is missing in DtmParameters XML", new object[0]);
                    Log.Warn(this, fdtDtmParametersResponse, (Exception) null);
                }
                else
                {
                    // The tag attribute is looked up in the FDT data types namespace, while
                    // busAddress at the MasterSlaveBus node is looked up without a namespace.
                    XmlAttribute tagAttribute =
                        dtmDeviceElem.Attributes[
                            DtmParameters.XmlAttributes.FDT_DtmDevice_tag,
                            "x-schema:FDTDataTypesSchema.xml"];
                    if (tagAttribute == null)
                    {
                        HandleError(context, false, FailureType.ReadChildDtm,
                            (foundDtm == null || string.IsNullOrEmpty(foundDtm.Tag))
                                ? dtmEntry.DtmReference.SystemTag
                                : foundDtm.Tag,
                            "'fdt:tag' attribute missing on 'DtmDevice' node in DtmParameters XML",
                            new object[0]);
                        Log.Warn(this, fdtDtmParametersResponse, (Exception) null);
                    }
                    else
                        tag = tagAttribute.Value;
                    string addressString = null;
                    XmlElement masterSlaveElem = DtmParameters.GetMasterSlaveBusElement(xmlDoc);
                    if (masterSlaveElem == null)
                    {
                        HandleError(context, false, FailureType.ReadChildDtm,
                            (foundDtm == null || string.IsNullOrEmpty(foundDtm.Tag))
                                ? dtmEntry.DtmReference.SystemTag
                                : foundDtm.Tag,
                            "'MasterSlaveBus' node is missing in DtmParameters XML",
                            new object[0]);
                        Log.Warn(this, fdtDtmParametersResponse, (Exception) null);
                    }
                    else
                    {
                        XmlAttribute addressAttribute =
                            masterSlaveElem.Attributes[
                                DtmParameters.XmlAttributes.
                                    FDT_DtmDevice_BusInformation_MasterSlaveBus_busAddress];
                        if (addressAttribute == null)
                        {
                            HandleError(context, false, FailureType.ReadChildDtm,
                                (foundDtm == null || string.IsNullOrEmpty(foundDtm.Tag))
                                    ? dtmEntry.DtmReference.SystemTag
                                    : foundDtm.Tag,
                                "'busAddress' attribute missing on 'MasterSlaveBus' node in DtmParameters XML",
                                new object[0]);
                            Log.Warn(this, fdtDtmParametersResponse, (Exception) null);
                        }
                        else
                            addressString = addressAttribute.Value;
                    }
                    if (null != addressString)
                    {
                        uint parsedAddress;
                        // uint.TryParse uses the current culture. "12" gives 12, while "-1",
                        // "0x0C" or an empty value fail and are recorded.
                        if (
                            uint.TryParse(addressString, out parsedAddress))
                            address = parsedAddress;
                        else
                        {
                            HandleError(context, false, FailureType.ReadChildDtm,
                                (foundDtm == null || string.IsNullOrEmpty(foundDtm.Tag))
                                    ? dtmEntry.DtmReference.SystemTag
                                    : foundDtm.Tag,
                                "Address value cannot be parsed in DtmParameters XML",
                                new object[0]);
                            Log.Warn(this, fdtDtmParametersResponse, (Exception) null);
                        }
                    }
                    // An entry is built only when both values were found. It takes the child's
                    // real SystemTag and the channel it was found on, not the values of the
                    // planned entry.
                    if (((null != tag) && address.HasValue))
                    {
                        ConfiguredDtm newConfiguredDtm = new ConfiguredDtm(dtmEntry.DtmReference.SystemTag,
                            dtmEntry.DtmChannel.Identifier, address.Value, tag);
                        newConfiguredDtm.SetDtmInfoParams(
                            DtmParameters.ReadDeviceParamsFromFdtXml(xmlDoc));
                        return newConfiguredDtm;
                    }
                }
            }
            // Any missing or unparsable part leads here, after its message has been recorded.
            return null;
        }

        /// <summary>
        /// The three arguments travel in an object array, and the proxy unpacks them by position,
        /// so the order here and in the proxy must match.
        /// </summary>
        private void Sequence_UpdateDtmParameters(SequenceContext context, DtmReference dtmReference,
                                                  DtmChannel dtmChannel, ConfiguredDtm dtmData)
        {
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_UpdateDtmParameters_Proxy);
            CoRoutine.ExecuteSequence(context, new object[] { dtmReference, dtmChannel, dtmData });
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_UpdateDtmParameters_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Indexes 0 to 2 follow the array built in Sequence_UpdateDtmParameters.
            Sequence_UpdateDtmParameters_Impl(context, (DtmReference)parameters[0], (DtmChannel)parameters[1], (ConfiguredDtm)parameters[2]);
        }

        /// <summary>
        /// Positions: 1 allocated, 2 parameters read, 3 parameters set, 4 released; 11 (within one
        /// call) releases the instance.
        /// </summary>
        private void Sequence_UpdateDtmParameters_Impl(SequenceContext context, DtmReference dtmReference,
                                                       DtmChannel dtmChannel, ConfiguredDtm dtmData)
        {
            // Negative positions mean the runtime never started this context, as in the other Impl
            // methods.
            if (context.ExecutionPosition < 0) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            DtmInstance dtmInstance = null;
            bool updateFailed = false;
            bool suspended = false;
            // The pop order mirrors the pushes at the end of the method in reverse.
            if (context.ExecutionPosition != 0)
            {
                updateFailed = (bool)context.PopObject();
                dtmInstance = (DtmInstance)context.PopObject();
            }
            // Positions 1 to 4 are the only saved wait points; 11 is reached only by goto.
            if (context.ExecutionPosition > 4) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException(); }
            switch (context.ExecutionPosition)
            {
                // Opens the child DTM so its FDT parameters can be read and written; the answer
                // comes back at position 1.
                case 0:
                    _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, dtmReference);
                    context.Yield();
                    if (context.WaitForResponse(1)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 1;
                case 1:
                    // If allocation fails, there is no instance, so the sequence ends without
                    // sending a release.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        HandleSequenceError(context, false, FailureType.UpdateChildDtm, dtmData.Tag,
                                            "Fdt.AllocateDtmInstanceRequest for DTM with SystemTag '{0}'", new object[] { dtmReference.SystemTag });
                        break;
                    }
                    dtmInstance = context.GetResult<TopologyManagementClientData.AllocateDtmInstanceResponse>().DtmInstance;
                    _topologyManagementServer.GetDtmParametersRequest(context.RequestIdentifier, null, dtmInstance, "FDT");
                    context.Yield();
                    if (context.WaitForResponse(2)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 2;
                case 2:
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        HandleSequenceError(context, false, FailureType.UpdateChildDtm, dtmData.Tag,
                                            "Fdt.GetDtmParametersRequest for DTM with SystemTag '{0}'", new object[] { dtmReference.SystemTag });
                        // After a successful allocation, every failure path goes through case 11,
                        // so the instance is always released once.
                        updateFailed = true;
                        goto case 11;
                    }
                    // Null means the document could not be written. WriteDtmParameters has already
                    // recorded the message, so only the flag is set here.
                    string parametersDocument = WriteDtmParameters(context, dtmData,
                        context.GetResult<TopologyManagementClientData.GetDtmParametersResponse>().FdtDtmParametersDocument);
                    if (parametersDocument == null)
                    {
                        updateFailed = true;
                        goto case 11;
                    }
                    // The edited document is sent back to the same instance; its result is checked
                    // at position 3.
                    _topologyManagementServer.SetDtmParametersRequest(context.RequestIdentifier, null, dtmInstance, parametersDocument);
                    context.Yield();
                    if (context.WaitForResponse(3)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 3;
                case 3:
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        HandleSequenceError(context, false, FailureType.UpdateChildDtm, dtmData.Tag,
                                            "Fdt.SetDtmParametersRequest for DTM with SystemTag '{0}'", new object[] { dtmReference.SystemTag });
                        // A failed set still continues to the release below.
                        updateFailed = true;
                    }
                    goto case 11;
                case 11:
                    _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, dtmInstance);
                    context.Yield();
                    if (context.WaitForResponse(4)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 4;
                case 4:
                    // A failed release is recorded but does not set updateFailed, so a successful
                    // set still counts as a successful update.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        HandleSequenceError(context, false, FailureType.UpdateChildDtm, dtmData.Tag,
                                            "Fdt.ReleaseDtmInstanceRequest for DTM with SystemTag '{0}'", new object[] { dtmReference.SystemTag });
                    }
                    break;
            }
            // Only two locals need saving here; the three arguments come back through
            // SequenceParameters.
            if (suspended)
            {
                context.PushObject(dtmInstance);
                context.PushObject(updateFailed);
                return;
            }
            // The failure flag becomes a generic failure result for the sequence. Without it, the
            // result stays as the server calls left it.
            if (updateFailed)
                context.SetSequenceResult(new CoDIAException(), new object[0]);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Writes the planned tag and bus address into a child DTM's FDT parameter document; null
        /// (the failure recorded) when the document is invalid or lacks a node.
        /// </summary>
        private string WriteDtmParameters(SequenceContext context, ConfiguredDtm dtmData, string fdtDtmParametersResponse)
        {
            // The document is parsed against the DTM parameter schema. An invalid document is
            // recorded and logged in full, and no string is returned.
            FdtXmlDocument xmlDoc = new FdtXmlDocument(fdtDtmParametersResponse,
                                                       "x-schema:DTMParameterSchema.xml");
            if (!xmlDoc.Valid)
            {
                HandleError(context, false, FailureType.UpdateChildDtm, dtmData.Tag,
                            "Fdt.GetDtmParametersRequest returned invalid XML", new object[0]);
                Log.Warn(this, fdtDtmParametersResponse, (Exception) null);
            }
            else
            {
                // Both nodes are checked even when the first is missing, so one document can yield
                // two messages before null is returned.
                bool documentIsValid = true;
                XmlElement dtmDeviceElem = DtmParameters.GetDtmDeviceElement(xmlDoc);
                if (dtmDeviceElem == null)
                {
                    HandleError(context, false, FailureType.UpdateChildDtm, dtmData.Tag,
                                "'DtmDevice' node is missing in DtmParameters XML", new object[0]);
                    Log.Warn(this, fdtDtmParametersResponse, (Exception) null);
                    documentIsValid = false;
                }
                else
                {
                    Log.Debug(this, "Obtanor: Set tag to " + dtmData.Tag, (Exception) null);
                    // The tag is written into the FDT data types namespace, the same namespace
                    // ReadConfiguredDtm reads it from.
                    dtmDeviceElem.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDevice_tag,
                                               "x-schema:FDTDataTypesSchema.xml",
                                               dtmData.Tag);
                }
                XmlElement masterSlaveElem = DtmParameters.GetMasterSlaveBusElement(xmlDoc);
                if (masterSlaveElem == null)
                {
                    // Unlike the other checks, the raw document is placed in the message text
                    // itself instead of a separate warning log.
                    HandleError(context, false, FailureType.UpdateChildDtm, dtmData.Tag,
                                "'MasterSlaveBus' node is missing in DtmParameters XML:{0}{1}", new object[]
                                    {
                                        Environment.NewLine,
                                        fdtDtmParametersResponse
                                    });
                    documentIsValid = false;
                }
                else
                {
                    Log.Debug(this, "Obtanor: Set address to " + dtmData.Address.ToString(CultureInfo.InvariantCulture), (Exception) null);
                    // The address is written in invariant culture; a planned address of 12 becomes
                    // busAddress="12".
                    masterSlaveElem.SetAttribute(
                        DtmParameters.XmlAttributes.FDT_DtmDevice_BusInformation_MasterSlaveBus_busAddress,
                        dtmData.Address.ToString(CultureInfo.InvariantCulture));
                }
                // Only a document with both attributes written is returned as outer XML for
                // SetDtmParametersRequest.
                return documentIsValid ? xmlDoc.OuterXml : null;
            }
            return null;
        }

        /// <summary>
        /// The parent channel is needed because the final delete is issued against the channel that
        /// holds this DTM.
        /// </summary>
        private void Sequence_DeleteDtmRecursive(SequenceContext context, DtmReference dtmReference,
                                                 DtmChannel parentDtmChannel)
        {
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeleteDtmRecursive_Proxy);
            CoRoutine.ExecuteSequence(context, new object[] { dtmReference, parentDtmChannel });
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_DeleteDtmRecursive_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Indexes 0 and 1 follow the array built in Sequence_DeleteDtmRecursive.
            Sequence_DeleteDtmRecursive_Impl(context, (DtmReference)parameters[0], (DtmChannel)parameters[1]);
        }

        /// <summary>
        /// Positions: 1 allocated, 2 channels read, 3 children of a channel read, 4 a child deleted,
        /// 5 released, 6 deleted; 11 and 12 (within one call) are the channel and child loops, 13 the
        /// release and 14 the delete.
        /// </summary>
        private void Sequence_DeleteDtmRecursive_Impl(SequenceContext context, DtmReference dtmReference,
                                                      DtmChannel parentDtmChannel)
        {
            // Negative positions mean the runtime never started this context, as in the other Impl
            // methods.
            if (context.ExecutionPosition < 0) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            DtmInstance dtmInstance = null;
            DtmChannel[] channels = null;
            int channelIndex = 0;
            DtmReference[] childDtms = null;
            int childIndex = 0;
            bool suspended = false;
            // The pop order mirrors the pushes at the end of the method in reverse; the arguments
            // come back through SequenceParameters.
            if (context.ExecutionPosition != 0)
            {
                childIndex = (int)context.PopObject();
                childDtms = (DtmReference[])context.PopObject();
                channelIndex = (int)context.PopObject();
                channels = (DtmChannel[])context.PopObject();
                dtmInstance = (DtmInstance)context.PopObject();
            }
            // Positions 1 to 6 are the only saved wait points; 11 to 14 are reached only by goto.
            if (context.ExecutionPosition > 6) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException(); }
            switch (context.ExecutionPosition)
            {
                case 0:
                    // The result starts as success; only a failed final delete records a message.
                    // Failures while walking children are passed over silently.
                    context.SetSequenceResult(CoDIAException.Success, new object[0]);
                    _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, dtmReference);
                    context.Yield();
                    if (context.WaitForResponse(1)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 1;
                case 1:
                    // If the instance cannot be allocated, the children are not walked and nothing
                    // is released; the delete is attempted directly.
                    if (!context.ExecutionResult.IsSuccessful())
                        goto case 14;
                    dtmInstance = context.GetResult<TopologyManagementClientData.AllocateDtmInstanceResponse>().DtmInstance;
                    _topologyManagementServer.GetDtmChannelsRequest(context.RequestIdentifier, null, dtmInstance);
                    context.Yield();
                    if (context.WaitForResponse(2)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 2;
                case 2:
                    // If the channels cannot be read, the instance is released and the DTM itself
                    // is still deleted.
                    if (!context.ExecutionResult.IsSuccessful())
                        goto case 13;
                    channels = context.GetResult<TopologyManagementClientData.GetDtmChannelsResponse>().Channels;
                    channelIndex = 0;
                    goto case 11;
                case 11:
                    // Deletion is depth first: every child on every channel is deleted before this
                    // DTM. For A with child B on channel c1, B is allocated, released and deleted
                    // on c1, then A is released and deleted on its parent channel.
                    if (channelIndex >= channels.Length)
                        goto case 13;
                    _topologyManagementServer.GetChildDtmsRequest(context.RequestIdentifier, null, channels[channelIndex]);
                    context.Yield();
                    if (context.WaitForResponse(3)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 3;
                case 3:
                    // A channel whose children cannot be listed is skipped, and the walk moves on
                    // to the next channel.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        channelIndex++;
                        goto case 11;
                    }
                    childDtms = context.GetResult<TopologyManagementClientData.GetChildDtmsResponse>().ChildDtms;
                    childIndex = 0;
                    goto case 12;
                case 12:
                    if (childIndex >= childDtms.Length)
                    {
                        channelIndex++;
                        goto case 11;
                    }
                    // Each child is deleted by a nested run of this same sequence, using the
                    // current channel as its parent channel.
                    Sequence_DeleteDtmRecursive(context.NewChild(), childDtms[childIndex], channels[channelIndex]);
                    context.Yield();
                    if (context.WaitForResponse(4)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 4;
                case 4:
                    // The child's own result is not checked; a failed child delete has already
                    // recorded its message inside that nested run.
                    childIndex++;
                    goto case 12;
                case 13:
                    _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, dtmInstance);
                    context.Yield();
                    if (context.WaitForResponse(5)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 5;
                case 5:
                    // A release failure is ignored; the delete follows regardless.
                    goto case 14;
                case 14:
                    _topologyManagementServer.DeleteChildDtmRequest(context.RequestIdentifier, null, dtmReference, parentDtmChannel);
                    context.Yield();
                    if (context.WaitForResponse(6)) { suspended = true; break; }
                    context.BreakAfterYield = true;
                    goto case 6;
                case 6:
                    // Only this failure adds a message, naming the DTM by its SystemTag.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        HandleSequenceError(context, false, FailureType.DeleteChildDtm, dtmReference.SystemTag,
                                            "Fdt.DeleteChildDtmRequest for DTM with SystemTag '{0}' on Channel '{1}'",
                                            new object[] { dtmReference.SystemTag, parentDtmChannel.Identifier });
                    }
                    break;
            }
            if (suspended)
            {
                context.PushObject(dtmInstance);
                context.PushObject(channels);
                context.PushObject(channelIndex);
                context.PushObject(childDtms);
                context.PushObject(childIndex);
                return;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Runs a new reconciliation in the container's sequence domain after each session apply.
        /// </summary>
        private void SessionManager_PostApplyEvent(PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDataObjectSession sender)
        {
            SequenceContext context = new SequenceContext(_sequenceDomain);
            Sequence_ApplyConfiguredDtms(context);
        }

        private void SessionManager_PostRevertEvent(PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDataObjectSession sender)
        {
            // Each shadow entry is cloned into a new list before ConfiguredDtms is replaced. The
            // failure messages are left as they are.
            List<ConfiguredDtm> shadowValue = new List<ConfiguredDtm>();
            foreach (ConfiguredDtm configuredDtm in ConfiguredDtmsShadow.Value)
            {
                shadowValue.Add(ConfiguredDtm.Clone(configuredDtm));
            }
            ConfiguredDtms.SetVariantValueAndFlags(new GenericListValue<ConfiguredDtm>(shadowValue),
                EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
        }


        /// <summary>
        /// When the session is frozen, the command unfreezes and applies it and starts no sequence
        /// itself. Otherwise it starts the reconciliation directly.
        /// </summary>
        private void ApplyConfiguredDtms_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            if (_sessionManager.Frozen)
            {
                _sessionManager.Unfreeze();
                _sessionManager.Apply();
            }
            else
            {
                SequenceContext context = new SequenceContext(_sequenceDomain);
                Sequence_ApplyConfiguredDtms(context);
            }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// The planned list, writable through data access, whose entry states drive the
        /// reconciliation. Every completed run replaces it with the result list.
        /// </summary>
        [NoConstraints]
        [DAWritable]
        public GenericListDataObject<ConfiguredDtm> ConfiguredDtms;

        /// <summary>
        /// Holds the last written result and is the source for revert; only case 14 writes it.
        /// </summary>
        [NoConstraints]
        public GenericListDataObject<ConfiguredDtm> ConfiguredDtmsShadow;

        /// <summary>
        /// The command whose execution starts a run. Its Busy state is checked before every finish,
        /// so an already finished command is not finished again.
        /// </summary>
        [NoApplyOnWrite]
        [DAWritable]
        [NoConstraints]
        public CommandDataObject ApplyConfiguredDtms;

        /// <summary>
        /// Progress/status container configured by the attributes on ApplyConfiguredDtmsContainer.
        /// </summary>
        public ApplyConfiguredDtmsContainer ApplyConfiguredDtmsProgress;

        /// <summary>
        /// User-visible failures of the last run. It is written at the end of a run, or at once on
        /// a fatal failure.
        /// </summary>
        [NoConstraints]
        public GenericListDataObject<LocalizedStringValue> FailureMessages = new GenericListDataObject<LocalizedStringValue>();

        /// <summary>
        /// Set in Initialize; supplies the apply and revert events, plus the freeze state used by
        /// the command handler.
        /// </summary>
        protected PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDataObjectSession _sessionManager;

        /// <summary>
        /// Domain given to every SequenceContext this container creates for a new run.
        /// </summary>
        protected string _sequenceDomain;

        /// <summary>
        /// Set by Init and used by every sequence for all FDT topology requests.
        /// </summary>
        protected ITopologyManagementServer _topologyManagementServer;

        /// <summary>
        /// Helper for accumulating failure messages
        /// </summary>
        protected List<LocalizedStringValue> _failureMessages = new List<LocalizedStringValue>();

        #endregion

        #region Helper methods

        /// <summary>
        /// Handle a sequence error (calls WarnIfNotSuccess etc.)
        /// </summary>
        /// <param name="context">The sequence context</param>
        /// <param name="failureIsFatal">A bool flag whether the failure was fatal.</param>
        /// <param name="failureType">Describes what type of failure we have</param>
        /// <param name="failureTypeArg">An optional argument for the failure type (e.g. the DTM tag)</param>
        /// <param name="debugOutput">A composite string describing the failure</param>
        /// <param name="debugOutputParams">Parameters for debugOutput</param>
        protected void HandleSequenceError(SequenceContext context, bool failureIsFatal,
                                           FailureType failureType, object failureTypeArg,
                                           string debugOutput, params object[] debugOutputParams)
        {
            // The text is built with string.Format, so the placeholders in debugOutput must match
            // debugOutputParams. The warning is logged through DbC.WarnIfNotSuccess against the
            // context's current result.
            DbC.WarnIfNotSuccess(this, context, string.Format(debugOutput, debugOutputParams));
            // Failure types that map to null (InternalOnly) are logged but not shown to the user.
            LocalizedStringValue failureMessage = ResolveFailureMessage(failureType, failureTypeArg);
            if (null != failureMessage)
                _failureMessages.Add(failureMessage);
            // A fatal failure publishes the messages at once and finishes a Busy command with an
            // error, because the caller breaks out before the normal end of the run.
            if (failureIsFatal)
            {
                context.SetSequenceResult(new FatalErrorException(context.ExecutionResult.ResponseCode), null);
                FailureMessages.SetVariantValueAndFlags(new GenericListValue<LocalizedStringValue>(_failureMessages),
                                                        EDataObjectFlags.None,
                                                        (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
                if (ApplyConfiguredDtms.State == ECommandState.Busy)
                    ApplyConfiguredDtms.ExecutionFinishedWithError(new string[0]);
            }
        }

        /// <summary>
        /// Handle an error (calls Warn etc.)
        /// </summary>
        /// <param name="context">The sequence context</param>
        /// <param name="failureIsFatal">A bool flag whether the failure was fatal.</param>
        /// <param name="failureType">Describes what type of failure we have</param>
        /// <param name="debugOutput">A composite string describing the failure</param>
        /// <param name="failureTypeArg">An optional argument for the failure type (e.g. the DTM tag)</param>
        /// <param name="debugOutputParams">Parameters for debugOutput</param>
        protected void HandleError(SequenceContext context, bool failureIsFatal,
                                   FailureType failureType, object failureTypeArg,
                                   string debugOutput, params object[] debugOutputParams)
        {
            // Same as HandleSequenceError except that it logs with Log.Warn. It is used where the
            // failure is detected locally (bad XML, no matching type) instead of being reported by
            // a server response.
            Log.Warn(this, string.Format(debugOutput, debugOutputParams));
            LocalizedStringValue failureMessage = ResolveFailureMessage(failureType, failureTypeArg);
            if (null != failureMessage)
                _failureMessages.Add(failureMessage);
            if (failureIsFatal)
            {
                // Mirrors the fatal branch of HandleSequenceError; none of the calls in this class
                // pass true here.
                context.SetSequenceResult(new FatalErrorException(context.ExecutionResult.ResponseCode), null);
                FailureMessages.SetVariantValueAndFlags(new GenericListValue<LocalizedStringValue>(_failureMessages), EDataObjectFlags.None, (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified));
                if (ApplyConfiguredDtms.State == ECommandState.Busy)
                    ApplyConfiguredDtms.ExecutionFinishedWithError(new string[0]);
            }
        }

        /// <summary>
        /// Resolve the failure message to show to the user
        /// </summary>
        /// <param name="failureType">Describes what type of failure we have</param>
        /// <param name="failureTypeArg">An optional argument for the failure type (e.g. the DTM tag)</param>
        /// <returns>Failure message to display to the user (or null if the failure should not be reported to the user)</returns>
        private LocalizedStringValue ResolveFailureMessage(FailureType failureType, object failureTypeArg)
        {
            // Each failure type maps to a localized string resource. The optional argument fills
            // the {0} placeholder, and a null argument is replaced by an empty string.
            switch (failureType)
            {
                case FailureType.FdtGetChannels:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.FdtGetChannels", "62f0bf88-5648-4671-85ca-fd912e134e95", "Resolving of DTM channels failed.", "n.a.");
                case FailureType.FdtGetChildDtms:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.FdtGetChildDtms", "326fd310-d9b9-4e32-a4b8-c7bcd35304c2", "Resolving of child DTM's failed.", "n.a.");
                case FailureType.FdtGetDtmTypes:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.FdtGetDtmTypes", "5e42da78-e08b-49a1-ad8e-418a834958f3", "Resolving of registered DTM types failed.", "n.a.");
                case FailureType.AddChildDtm:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.AddChildDtm", "bd16c8b2-de99-4aff-b7e8-4489a5a1629d", "Failed to add child DTM ({0}).", "n.a.", (failureTypeArg ?? ""));
                case FailureType.ReadChildDtm:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.ReadChildDtm", "abacc38f-be79-4df2-9a14-e6a311d2a50c", "Failed to read child DTM data ({0}).", "n.a.", (failureTypeArg ?? ""));
                case FailureType.UpdateChildDtm:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.UpdateChildDtm", "1646241d-1719-4148-86a6-e17898d02a9c", "Failed to update child DTM data ({0}).", "n.a.", (failureTypeArg ?? ""));
                case FailureType.DeleteChildDtm:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.DeleteChildDtm", "f9dffe38-4ef7-4f6e-86ed-b5ca556b910e", "Failed to delete child DTM ({0}).", "n.a.", (failureTypeArg ?? ""));
                case FailureType.ResolveDtmType:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.ResolveDeviceDtm", "48da2617-0b18-4c5c-b569-9dc3449ef7ae", "No registered DTM found matching the device type ({0}).", "Message shown when no registered DTM is found for current device type.", (failureTypeArg ?? ""));
                case FailureType.ScanFap:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.ScanFap", "a0626526-bf0a-43ee-b79f-89e18c82e749", "Failed to scan channel '{0}'.", "Message shown when no registered DTM is found for current device type.", (failureTypeArg ?? ""));
                case FailureType.ReadFromDevice:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.ReadFromGateway", "4e1b92a7-64c5-4553-a48b-159bc9fda8f9", "Failed to read device parameter from gateway.", "Message shown when no registered DTM is found for current device type.");
                case FailureType.LossOfCommunication:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.LossOfCommunication", "97b9cd5b-cb8f-4037-bbd4-339a78f4a128", "Communication to device was lost.", "Message shown when communication is lost while wizard is executed.");
                case FailureType.Canceled:
                    return new LocalizedStringValue("Calveto.Dortador.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.Canceled", "25bfa55c-f0cb-4a49-83b0-91e00b59a0d1", "Execution canceled by user.", "Message shown when user presses cancel.");
                case FailureType.InternalOnly:
                    return null;
            }
            // Reached only by an enum value not listed above; the contract failure is raised and
            // no message is added.
            DbC.Fail(this, "Unknown type of failure detected!");
            return null;
        }

        /// <summary>
        /// Gets the DtmType for a device by channel number and IdentNo
        /// </summary>
        /// <param name="allDtmTypes">All registered DTM types</param>
        /// <param name="channelNo">Channel to search for (e.g. 0 for FAP</param>
        /// <param name="deviceIdentNo">Device identnumber of the device to search fot</param>
        /// <param name="context">The sequence context</param>
        /// <returns>The registered DtmType (or null)</returns>
        protected DtmType GetDtmTypeForDevice(IEnumerable<DtmType> allDtmTypes,
                                              uint channelNo, uint deviceIdentNo,
                                              SequenceContext context)
        {
            // Filters the registered types by device ident number and the fixed Guid passed here;
            // the channel number argument is not passed to the parser.
            IList<DtmType> dtmList = DtmTypeParser.GetDtmTypes(allDtmTypes, null, deviceIdentNo,
                                                               new Guid("036D1499-387B-11D4-86E1-00E0987270B9"));

            // With several matches, a warning is logged and the first is used; three matches give
            // one warning and the first in the list.
            if (dtmList.Count > 0)
            {
                if (dtmList.Count > 1)
                    Log.Warn(this,
                             string.Format(
                                 "Resolving DTM types for IdentNo '{0}' results in more than one type! Using first one.",
                                 deviceIdentNo));
                return dtmList[0];
            }

            // Null makes the caller record a ResolveDtmType failure and skip the entry.
            return null;
        }

        #endregion
    }
}
