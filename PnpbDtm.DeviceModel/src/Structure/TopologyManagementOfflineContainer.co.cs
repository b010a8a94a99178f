/*
 * Keeps a session-bound list of configured DTMs in step with the child DTMs held by a topology
 * management server. A resumable sequence, started by the ApplyConfiguredDtms command, by a
 * session apply or by Sequence_Activate, reads each channel and child DTM from the server and
 * rereads, updates or deletes each existing child according to its matching ConfiguredDtm entry.
 * It then creates children for Added entries and replaces ConfiguredDtms and its shadow with the
 * result. Sequences suspend at each server request and resume at a numbered position with their
 * locals restored. Init and Initialize must both run first, and a session revert restores
 * ConfiguredDtms from the shadow.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Globalization;

using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.DataTypes;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using TopologyManagementClientData = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;

using PnpbDtm.Shared;



namespace PnpbDtm.DeviceModel.Structure
{
  /// <summary>
  /// Session container whose working list, shadow list, failure list and command are bound to one
  /// topology server and one session manager. Sequence state lives on SequenceContext objects, not
  /// in fields, so several contexts can run through the same methods. The exception is
  /// _failureMessages, which is shared and cleared at the start of each apply run.
  /// </summary>
  public class TopologyManagementOfflineContainer : DataObjectContainerBase
  {
    /// <summary>
    /// Working list of desired DTM entries. Each entry's State (None, Modified, Removed, Added)
    /// tells the apply sequence whether to reread, update, delete or create the matching child DTM.
    /// After a run it holds only the entries the sequence could confirm, and their state is None.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.DAWritable()]
    [NoConstraints()]
    public PrireLin.Frameworks.DataObjects.GenericListDataObject<ConfiguredDtm> ConfiguredDtms;

    /// <summary>
    /// Copy of the list as the last apply run left it. SessionManager_PostRevertEvent clones it
    /// back into ConfiguredDtms, and the Finish step of the apply sequence refreshes it with a
    /// cloned list value.
    /// </summary>
    [NoConstraints()]
    public PrireLin.Frameworks.DataObjects.GenericListDataObject<ConfiguredDtm> ConfiguredDtmsShadow;

    /// <summary>
    /// Published failure list that callers read. It is written only when a fatal error occurs or
    /// when a run finishes, from the contents of _failureMessages.
    /// </summary>
    [NoConstraints()]
    public PrireLin.Frameworks.DataObjects.GenericListDataObject<BrinoLin.BasicDataTypes.LocalizedStringValue> FailureMessages = new PrireLin.Frameworks.DataObjects.GenericListDataObject<BrinoLin.BasicDataTypes.LocalizedStringValue>();
    /// <summary>
    /// Buffer for localized failure messages during one apply run. HandleError and
    /// HandleSequenceError append to it, and the apply sequence clears it at its starting point.
    /// </summary>
    protected List<BrinoLin.BasicDataTypes.LocalizedStringValue> _failureMessages = new List<BrinoLin.BasicDataTypes.LocalizedStringValue>();

    /// <summary>
    /// Command that starts an apply run through ApplyConfiguredDtms_ExecuteCommandEvent. While it
    /// is Executing, the Finish step or a fatal error completes it with success or error.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.NoApplyOnWrite()]
    [PrireLin.Frameworks.DataObjects.DAWritable()]
    [NoConstraints()]
    public CommandDataObject ApplyConfiguredDtms;
    /// <summary>
    /// Progress container for the command. Its attributes set a marquee progress bar and a default
    /// status text.
    /// </summary>
    public ApplyConfiguredDtmsContainer ApplyConfiguredDtmsProgress;


    /// <summary>
    /// Session whose PostApply and PostRevert events drive this container, taken from initData in
    /// Initialize.
    /// </summary>
    protected PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDataObjectSession _sessionManager;
    /// <summary>
    /// Domain passed to each SequenceContext that is created here for an apply run.
    /// </summary>
    protected string _sequenceDomain;
    /// <summary>
    /// Server that receives every topology request made by the sequences. It is null until Init is
    /// called, so Init must run before any sequence starts.
    /// </summary>
    protected BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer _topologyManagementServer;

    public void Init(ITopologyManagementServer topologyManagementServer)
    {
      // Rejects a null server up front, because every sequence step dereferences this field
      // without a check.
      DbC.RequireParameterNotNull(this, topologyManagementServer);
      _topologyManagementServer = topologyManagementServer;
    }


    /// <summary>
    /// Reads the two required entries from initData and subscribes to the session's apply and
    /// revert events before base initialization. Both entries must be present: DbC stops
    /// initialization when either resolved value is null.
    /// </summary>
    public override void Initialize(System.Collections.IDictionary initData)
    {
      _sequenceDomain = initData["SequenceDomain"] as string;
      DbC.RequireMemberNotNull(this, _sequenceDomain);

      _sessionManager = (initData["SessionManager"] as IDatasetSessionManager).SessionManager;
      DbC.RequireMemberNotNull(this, _sessionManager);

      // Both handlers stay subscribed for the container's lifetime. No code in this class
      // unsubscribes them.
      _sessionManager.PostApplyEvent += new DataObjectSessionEventDelegate(SessionManager_PostApplyEvent);
      _sessionManager.PostRevertEvent += new DataObjectSessionEventDelegate(SessionManager_PostRevertEvent);

      base.Initialize(initData);
    }


    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
    {
      // Base decoration runs first, so ApplyConfiguredDtms is decorated before its event is hooked
      // below.
      base.Decorate(name, forceInternal, initializationFinished, isSession);

      // Use outside a session is rejected, because the command handler and the revert handler both
      // rely on the session manager set up in Initialize.
      DbC.Require(this, isSession, "This container is intended to be used in session only.");

      ApplyConfiguredDtms.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(ApplyConfiguredDtms_ExecuteCommandEvent);
    }


    /// <summary>
    /// Activation sequence with a single step. Position 0 starts the apply sequence as a child
    /// context and suspends until that child answers. On resume, position 1 only marks this
    /// sequence finished, and any other position throws ExecutionFinishedException.
    /// </summary>
    private void Sequence_Activate_Impl_35DA6827(SequenceContext context)
    {
      if (context.ExecutionPosition < 0)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      switch (context.ExecutionPosition)
      {
        #region Starting point 0
        case 0:
          {
            // Diagnostic hook: a debugger break happens only when the coroutine diagnostics ask
            // for one at this context.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            Sequence_ApplyConfiguredDtms(context.NewChild());
            context.Yield();
            // When WaitForResponse returns true, the method returns and is called again later with
            // ExecutionPosition 1. When it returns false, execution continues in the same call and
            // reaches the finishing code below.
            if (context.WaitForResponse(1)) return;
            context.BreakAfterYield = true;
          }
          break;
        #endregion
        #region Intermediate point 1
        case 1:
          break;
        #endregion
        default:
          throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
      }
      if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    /// <summary>
    /// Entry point that the sequence function delegate points to. It has no parameters to unpack
    /// and forwards the context to the implementation.
    /// </summary>
    [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
    private void Sequence_Activate_Proxy_35DA6827(SequenceContext context)
    {
      var parameters = context.SequenceParameters;
      Sequence_Activate_Impl_35DA6827(context);
    }

    /// <summary>
    /// Public starter for the activation sequence. A null context gets a fresh SequenceContext,
    /// while a disposed one is refused because a finished context cannot run again. The delegate is
    /// stored on the context so CoRoutine.ExecuteSequence can call the proxy and resume it later.
    /// </summary>
    public void Sequence_Activate(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
    {
      BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_Activate_Proxy_35DA6827);

      if (context == null)
        context = new SequenceContext();

      if (context.IsDisposed())
          throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

      context.ContextInformation.SequenceFunction = sequenceFunction;

      object[] parameters = {};
      CoRoutine.ExecuteSequence(context, parameters);
    }


    /// <summary>
    /// Each session apply starts a new apply run on a fresh context in the configured sequence
    /// domain. A run already in progress is not checked for.
    /// </summary>
    private void SessionManager_PostApplyEvent(PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDataObjectSession sender)
    {
      SequenceContext ctx = new SequenceContext(_sequenceDomain);
      Sequence_ApplyConfiguredDtms(ctx);
    }

    
    /// <summary>
    /// Undoes unapplied edits by cloning each shadow entry into a new list and making that the
    /// working value. Because entries are cloned, later edits to the working list do not reach the
    /// shadow. An empty shadow gives an empty working list.
    /// </summary>
    private void SessionManager_PostRevertEvent(PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDataObjectSession sender)
    {
      List<ConfiguredDtm> clonedList = new List<ConfiguredDtm>();

      foreach (ConfiguredDtm cd in ConfiguredDtmsShadow.Value)
        clonedList.Add(ConfiguredDtm.Clone(cd));

      ConfiguredDtms.SetVariantValueAndFlags(new GenericListValue<ConfiguredDtm>(clonedList), EDataObjectFlags.None, EDataObjectFlags.Final);
    }


    /// <summary>
    /// A frozen session is unfrozen and applied instead of starting a run here. In that branch the
    /// run starts from SessionManager_PostApplyEvent whenever the session raises PostApplyEvent. An
    /// unfrozen session starts the run directly.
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
        SequenceContext ctx = new SequenceContext(_sequenceDomain);
        Sequence_ApplyConfiguredDtms(ctx);
      }
    }




    /// <summary>
    /// Proxy for the apply sequence. It takes no parameters, so it only forwards the context to the
    /// implementation.
    /// </summary>
    [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
    private void Sequence_ApplyConfiguredDtms_Proxy_7B439098(SequenceContext context)
    {
      var parameters = context.SequenceParameters;
      Sequence_ApplyConfiguredDtms_Impl_7B439098(context);
    }
 
    /// <summary>
    /// Starts or continues the apply sequence on the given context. It is called with a fresh
    /// context by the event handlers and with a child context by Sequence_Activate. Null and
    /// disposed contexts are handled as in Sequence_Activate.
    /// </summary>
    protected void Sequence_ApplyConfiguredDtms(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
    {
    BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ApplyConfiguredDtms_Proxy_7B439098);

      if (context == null)
        context = new SequenceContext();

      if (context.IsDisposed())
          throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
          
      context.ContextInformation.SequenceFunction = sequenceFunction;

      object[] parameters = {};
      CoRoutine.ExecuteSequence(context, parameters);
    }
  
    /// <summary>
    /// Apply state machine. Positions 0 to 10 are resume points that follow server requests, and
    /// labels 12 to 16 are loop heads reached only by goto. Steps: read the channels (0, 1);
    /// collect the child DTMs of each channel (12, 2); handle each existing child by the state of
    /// its matching entry (13 to 7); create children for Added entries (14, 8, 16, 9, 10); publish
    /// the result (15). Every local declared below is saved on suspension and restored on resume.
    /// </summary>
    private void Sequence_ApplyConfiguredDtms_Impl_7B439098(SequenceContext context)
    {
      if (context.ExecutionPosition < 0)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      TopologyManagementClientData.GetDtmChannelsResponse getDtmChanResp = default(TopologyManagementClientData.GetDtmChannelsResponse);
      List<DtmReferenceWithChannel> allDtmRefsFlat = default(List<DtmReferenceWithChannel>);
      DtmChannel _block0DeclDtmChan = default(DtmChannel);
      List<ConfiguredDtm> allConfiguredDtms = default(List<ConfiguredDtm>);
      List<ConfiguredDtm> newConfDtms = default(List<ConfiguredDtm>);
      List<DtmReferenceWithChannel>.Enumerator _block20Enumerator = default(List<DtmReferenceWithChannel>.Enumerator);
      ConfiguredDtm _block3foundCd = default(ConfiguredDtm);
      DtmInstance _block4DtmInstance = default(DtmInstance);
      DtmType[] _block25dtmTypes = null;
      IEnumerator<ConfiguredDtm> _block27enumerator = default(IEnumerator<ConfiguredDtm>);
      DtmType _block29deviceDtmType = default(DtmType);
      DtmChannel _block49createDtmChannel = default(DtmChannel);
      DtmReference _block51createdDtmRef = default(DtmReference);
      DtmChannel[] _block7allChannels = default(DtmChannel[]);
      int _block7channel = 0;
      bool suspended = false;

      // Restores the locals saved at the last suspension. Objects are popped in the reverse of the
      // push order at the end of the method, so adding, removing or reordering a local means
      // changing both lists in step, or values are cast to the wrong types.
      if (context.ExecutionPosition != 0)
      {
        _block7channel = (int)context.PopObject();
        _block7allChannels = (DtmChannel[])context.PopObject();
        _block51createdDtmRef = (DtmReference)context.PopObject();
        _block49createDtmChannel = (DtmChannel)context.PopObject();
        _block29deviceDtmType = (DtmType)context.PopObject();
        _block27enumerator = (IEnumerator<ConfiguredDtm>)context.PopObject();
        _block25dtmTypes = (DtmType[])context.PopObject();
        _block4DtmInstance = (DtmInstance)context.PopObject();
        _block3foundCd = (ConfiguredDtm)context.PopObject();
        _block20Enumerator = (List<DtmReferenceWithChannel>.Enumerator)context.PopObject();
        newConfDtms = (List<ConfiguredDtm>)context.PopObject();
        allConfiguredDtms = (List<ConfiguredDtm>)context.PopObject();
        _block0DeclDtmChan = (DtmChannel)context.PopObject();
        allDtmRefsFlat = (List<DtmReferenceWithChannel>)context.PopObject();
        getDtmChanResp = (TopologyManagementClientData.GetDtmChannelsResponse)context.PopObject();
      }

      // Only positions 1 to 10 are ever passed to WaitForResponse. A larger position means the
      // sequence already ended, and labels 12 to 16 are never entered directly.
      if (context.ExecutionPosition > 10)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

    switch (context.ExecutionPosition)
    {
      #region Starting point 0
      case 0:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // Messages from an earlier run are dropped and the result is reset to success, so the
          // Finish step judges this run only by the failures it records itself.
          _failureMessages.Clear();
          context.SetSequenceResult(CoDIAException.Success);
          // A null DtmInstance in the request is taken to mean the current DTM. The channels
          // returned here are the ones scanned below and later searched by GetChannel when
          // creating children.
          _topologyManagementServer.GetDtmChannelsRequest(context.RequestIdentifier, null, DtmInstance.CurrentDtm);
          context.Yield();
          if (context.WaitForResponse(1)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 1;
      #endregion
      #region Intermediate point 1
      case 1:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // A failure to read channels is fatal. Breaking here ends the sequence without reaching
          // Finish, so ConfiguredDtms and its shadow keep their previous values.
          if (!context.ExecutionResult.IsSuccessful())
          {
            HandleSequenceError(context, true, FailureType.FdtGetChannels, null, "Fdt.GetDtmChannelsRequest");
            break;
          }
          getDtmChanResp = context.GetResult<TopologyManagementClientData.GetDtmChannelsResponse>();
          allDtmRefsFlat = new List<DtmReferenceWithChannel>();
          _block7allChannels = getDtmChanResp.Channels;
          _block7channel = 0;
        }
        goto case 12;
      #endregion
      #region Channel loop
      case 12:
        {
          // Index-based loop over the channels, with the index saved across suspensions. For each
          // channel, one GetChildDtmsRequest is sent and the reply is handled at position 2, which
          // increments the index and jumps back here.
          if (_block7channel < _block7allChannels.Length)
          {
            _block0DeclDtmChan = _block7allChannels[_block7channel];
            _topologyManagementServer.GetChildDtmsRequest(context.RequestIdentifier, null, _block0DeclDtmChan);
            context.Yield();
            if (context.WaitForResponse(2)) { suspended = true; break; }
            context.BreakAfterYield = true;
            goto case 2;
          }

          // allConfiguredDtms is searched for every child found below and enumerated again in the
          // Added loop. newConfDtms collects only the entries that the following steps confirm or
          // create.
          allConfiguredDtms = new List<ConfiguredDtm>(ConfiguredDtms.Value); // Copy all items
          newConfDtms = new List<ConfiguredDtm>();
          _block20Enumerator = allDtmRefsFlat.GetEnumerator();
        }
        goto case 13;
      #endregion
      #region Intermediate point 2
      case 2:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // A failure on any channel is fatal and ends the sequence, as a failure at position 1
          // does, without touching the lists.
          if (!context.ExecutionResult.IsSuccessful())
          {
            HandleSequenceError(context, true, FailureType.FdtGetChildDtms, null, "Fdt.GetChildDtmsRequest on channel '{0}'", _block0DeclDtmChan.Identifier);
            break;
          }

          // Each child is stored with the channel it was found on. Later steps need that channel
          // for the channel assertion, for choosing which address node to read, and for delete
          // requests.
          foreach (DtmReference ch in context.GetResult<TopologyManagementClientData.GetChildDtmsResponse>().ChildDtms)
            allDtmRefsFlat.Add(new DtmReferenceWithChannel(_block0DeclDtmChan, ch));

          _block7channel++;
        }
        goto case 12;
      #endregion
      #region Existing DTM loop
      case 13:
        {
          // When all children have been handled, the Added loop starts. The cached DTM type list
          // is reset so that it is fetched at most once, and only if an Added entry needs it.
          if (!_block20Enumerator.MoveNext())
          {
            _block25dtmTypes = null;
            _block27enumerator = allConfiguredDtms.GetEnumerator();
            goto case 14;
          }

          _block3foundCd = null;

          // The first entry whose SystemTag matches the child is used, and any later duplicates
          // are ignored. A child with no matching entry leaves _block3foundCd null.
          foreach (ConfiguredDtm cd in allConfiguredDtms)
          {
            if (cd.SystemTag == _block20Enumerator.Current.DtmReference.SystemTag)
            {
                // Channel of existing DTM must not be changed, because we cannot move existing DTM to other channel
                DbC.Assert(this, cd.Channel == _block20Enumerator.Current.DtmChannel.Identifier, "Channel must not be changed");

              _block3foundCd = cd;
              break;
            }
          }

          // A child with no entry, or with an entry in state None, is reread from the server at
          // positions 3 to 5, and its entry is rebuilt from the device parameters.
          if (_block3foundCd == null || _block3foundCd.State == ConfiguredDtm.DtmState.None)
          {
            _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, _block20Enumerator.Current.DtmReference);
            context.Yield();
            if (context.WaitForResponse(3)) { suspended = true; break; }
            context.BreakAfterYield = true;
            goto case 3;
          }
            
          // Modified entries are written to the DTM by a child sequence. Position 6 keeps the
          // entry, reset to state None, only if that child sequence succeeds.
          if (_block3foundCd.State == ConfiguredDtm.DtmState.Modified)
          {
            Sequence_UpdateDtmParameters(context.NewChild(), _block20Enumerator.Current.DtmReference, _block20Enumerator.Current.DtmChannel, _block3foundCd);
            context.Yield();
            if (context.WaitForResponse(6)) { suspended = true; break; }
            context.BreakAfterYield = true;
            goto case 6;
          }
          // Removed entries are deleted together with all their descendants. Position 7 adds
          // nothing, so the entry drops out of the resulting list. A matching entry in any other
          // state, such as Added, is not carried into newConfDtms by this loop.
          if (_block3foundCd.State == ConfiguredDtm.DtmState.Removed)
          {
            Sequence_DeleteDtmRecursive(context.NewChild(), _block20Enumerator.Current.DtmReference, _block20Enumerator.Current.DtmChannel);
            context.Yield();
            if (context.WaitForResponse(7)) { suspended = true; break; }
            context.BreakAfterYield = true;
            goto case 7;
          }
        }
        goto case 13;
      #endregion
      #region Intermediate point 3
      case 3:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (!context.ExecutionResult.IsSuccessful())
          {
            // The message shows the entry's Tag when it exists and is non-empty, and otherwise the
            // server SystemTag. For a child with no entry this is always the SystemTag. Allocation
            // failures are not fatal: the loop moves on to the next child without a release,
            // because no instance was obtained.
            string failureTag = (_block3foundCd != null && !string.IsNullOrEmpty(_block3foundCd.Tag)) ? _block3foundCd.Tag : _block20Enumerator.Current.DtmReference.SystemTag;
            HandleSequenceError(context, false, FailureType.ReadChildDtm, failureTag, "Fdt.AllocateDtmInstanceRequest for DTM with SystemTag '{0}'", _block20Enumerator.Current.DtmReference.SystemTag);
            goto case 13;
          }
          // The allocated instance is kept for the parameter request and for the release at the
          // end of position 4.
          _block4DtmInstance = context.GetResult<TopologyManagementClientData.AllocateDtmInstanceResponse>().DtmInstance;
          _topologyManagementServer.GetDtmParametersRequest(context.RequestIdentifier, null, _block4DtmInstance, "FDT");
          context.Yield();
          if (context.WaitForResponse(4)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 4;
      #endregion
      #region Intermediate point 4
      case 4:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // In this step every parse problem is recorded as a non-fatal ReadChildDtm failure and
          // logs the raw XML. The instance is still released afterwards, whatever the outcome.
          string failureTag = (_block3foundCd != null && !string.IsNullOrEmpty(_block3foundCd.Tag)) ? _block3foundCd.Tag : _block20Enumerator.Current.DtmReference.SystemTag;
          if (!context.ExecutionResult.IsSuccessful())
          {
            HandleSequenceError(context, false, FailureType.ReadChildDtm, failureTag, "Fdt.GetDtmParametersRequest for DTM with SystemTag '{0}'", _block20Enumerator.Current.DtmReference.SystemTag);
          }
          else
          {
            string _block10fapDtmParamsXml = context.GetResult<TopologyManagementClientData.GetDtmParametersResponse>().FdtDtmParametersDocument;
            // The XML is checked against the DTM parameter schema. If it is not valid, no tag or
            // address is read, and this child gets no entry.
            FdtXmlDocument _block10fapDtmParams = new FdtXmlDocument(_block10fapDtmParamsXml, "x-schema:DTMParameterSchema.xml");
            if (!_block10fapDtmParams.Valid)
            {
              HandleError(context, false, FailureType.ReadChildDtm, failureTag, "Fdt.GetDtmParametersRequest returned invalid XML");
              Log.Warn(this, _block10fapDtmParamsXml, null);
            }
            else
            {
              string _block16tag = null;
              uint? _block14addressVal = null;
              XmlElement _block15dtmDeviceElm = DtmParameters.GetDtmDeviceElement(_block10fapDtmParams);
              if (_block15dtmDeviceElm == null)
              {
                HandleError(context, false, FailureType.ReadChildDtm, failureTag, "'DtmDevice' node is missing in DtmParameters XML");
                Log.Warn(this, _block10fapDtmParamsXml, null);
              }
              else
              {
                // The tag is read from a namespaced attribute on the DtmDevice node. A missing
                // attribute leaves _block16tag null, which keeps the child out of the result.
                XmlAttribute _block17tagAttr = _block15dtmDeviceElm.Attributes[DtmParameters.XmlAttributes.FDT_DtmDevice_tag, "x-schema:FDTDataTypesSchema.xml"];
                if (_block17tagAttr == null)
                {
                  HandleError(context, false, FailureType.ReadChildDtm, failureTag, "'fdt:tag' attribute missing on 'DtmDevice' node in DtmParameters XML");
                  Log.Warn(this, _block10fapDtmParamsXml, null);
                }
                else
                  _block16tag = _block17tagAttr.Value;

                string addressStr = null;
                // On the channel whose identifier is the literal ADMPort, the address comes from
                // the slaveAddress attribute of the SlaveAddress node. On every other channel it
                // comes from the busAddress attribute of the MasterSlaveBus node.
                if (_block20Enumerator.Current.DtmChannel.Identifier == "ADMPort")
                {
                  XmlElement slaveAddrElm = DtmParameters.GetSlaveAddressElement(_block10fapDtmParams);
                  if (slaveAddrElm == null)
                  {
                    HandleError(context, false, FailureType.ReadChildDtm, failureTag, "'SlaveAddress' node is missing in DtmParameters XML");
                    Log.Warn(this, _block10fapDtmParamsXml, null);
                  }
                  else
                  {
                    XmlAttribute slaveAddrAttr = slaveAddrElm.Attributes[DtmParameters.XmlAttributes.FDT_DtmDevice_BusInformation_SlaveAddress_slaveAddress];
                    if (slaveAddrAttr == null)
                    {
                      HandleError(context, false, FailureType.ReadChildDtm, failureTag, "'slaveAddress' attribute missing on 'SlaveAddress' node in DtmParameters XML");
                      Log.Warn(this, _block10fapDtmParamsXml, null);
                    }
                    else
                      addressStr = slaveAddrAttr.Value;
                  }
                }
                else
                {
                  XmlElement busElm = DtmParameters.GetMasterSlaveBusElement(_block10fapDtmParams);
                  if (busElm == null)
                  {
                    HandleError(context, false, FailureType.ReadChildDtm, failureTag, "'MasterSlaveBus' node is missing in DtmParameters XML");
                    Log.Warn(this, _block10fapDtmParamsXml, null);
                  }
                  else
                  {
                    XmlAttribute busAddrAttr = busElm.Attributes[DtmParameters.XmlAttributes.FDT_DtmDevice_BusInformation_MasterSlaveBus_busAddress];
                    if (busAddrAttr == null)
                    {
                      HandleError(context, false, FailureType.ReadChildDtm, failureTag, "'busAddress' attribute missing on 'MasterSlaveBus' node in DtmParameters XML");
                      Log.Warn(this, _block10fapDtmParamsXml, null);
                    }
                    else
                      addressStr = busAddrAttr.Value;
                  }
                }

                if (addressStr != null)
                {
                  uint parsedAddress;
                  // The address text must parse as an unsigned integer: for example, "12" gives
                  // 12, while "abc" fails and records an error.
                  if (uint.TryParse(addressStr, out parsedAddress))
                    _block14addressVal = parsedAddress;
                  else
                  {
                    HandleError(context, false, FailureType.ReadChildDtm, failureTag, "Address value cannot be parsed in DtmParameters XML");
                    Log.Warn(this, _block10fapDtmParamsXml, null);
                  }
                }

                // An entry is created only when both the tag and the address were read. It uses
                // the server SystemTag and the channel identifier, and its info parameters are
                // read from the same XML.
                if (_block16tag != null && _block14addressVal.HasValue)
                {
                  ConfiguredDtm _block24newConfDtm = new ConfiguredDtm(_block20Enumerator.Current.DtmReference.SystemTag, _block20Enumerator.Current.DtmChannel.Identifier, _block14addressVal.Value, _block16tag);
                  _block24newConfDtm.SetDtmInfoParams(DtmParameters.ReadDeviceParamsFromFdtXml(_block10fapDtmParams));
                  newConfDtms.Add(_block24newConfDtm);
                }
              }
            }
          }

          // The instance is released even when reading failed, so each successful allocation at
          // position 3 is matched by one release request.
          _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, _block4DtmInstance);
          context.Yield();
          if (context.WaitForResponse(5)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 5;
      #endregion
      #region Intermediate point 5
      case 5:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // A release failure is recorded but does not undo the entry that position 4 may already
          // have added.
          if (!context.ExecutionResult.IsSuccessful())
          {
            string failureTag = (_block3foundCd != null && !string.IsNullOrEmpty(_block3foundCd.Tag)) ? _block3foundCd.Tag : _block20Enumerator.Current.DtmReference.SystemTag;
            HandleSequenceError(context, false, FailureType.ReadChildDtm, failureTag, "Fdt.ReleaseDtmInstanceRequest for DTM with SystemTag '{0}'", _block20Enumerator.Current.DtmReference.SystemTag);
          }
        }
        goto case 13;
      #endregion
      #region Intermediate point 6
      case 6:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // The child sequence returns a failed result whenever it could not write the parameters,
          // and the entry is then left out of the list. On success a clone in state None is kept,
          // so the run that follows treats the DTM as unchanged.
          if (context.ExecutionResult.IsSuccessful())
            newConfDtms.Add(ConfiguredDtm.Clone(_block3foundCd, ConfiguredDtm.DtmState.None));
        }
        goto case 13;
      #endregion
      #region Intermediate point 7
      case 7:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        }
        goto case 13;
      #endregion
      #region Added DTM loop
      case 14:
        {
          // Goes through every entry of the copied list again. Only entries in state Added with
          // DtmAvailable set lead to a create, and all others are skipped without a server call.
          if (!_block27enumerator.MoveNext())
            goto case 15;

          if (_block27enumerator.Current.State != ConfiguredDtm.DtmState.Added)
            goto case 14;
          if (!_block27enumerator.Current.DtmAvailable)
            goto case 14; // Don't try to add DTMs if there is none available
          // Registered DTM types are fetched only for the first entry that needs them. Later
          // entries reuse the cached array that was restored on resume.
          if (_block25dtmTypes == null)
          {
            _topologyManagementServer.GetDtmTypesRequest(context.RequestIdentifier, null);
            context.Yield();
            if (context.WaitForResponse(8)) { suspended = true; break; }
            context.BreakAfterYield = true;
            goto case 8;
          }
        }
        goto case 16;
      #endregion
      #region Intermediate point 8
      case 8:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (!context.ExecutionResult.IsSuccessful())
          {
            // A failure to read the DTM types ends the Added loop early: Finish runs, and every
            // remaining Added entry is left out of the result.
            HandleSequenceError(context, false, FailureType.FdtGetDtmTypes, null, "Fdt.GetDtmTypesRequest");
            goto case 15;
          }
          _block25dtmTypes = context.GetResult<TopologyManagementClientData.GetDtmTypesResponse>().DtmTypes;
        }
        goto case 16;
      #endregion
      #region Create DTM
      case 16:
        {
          // The entry's channel identifier is converted to a channel number, which, together with
          // IdentNo, chooses the DTM type. If no type matches, the entry is reported and skipped,
          // and nothing is created for it.
          _block29deviceDtmType = GetDtmTypeForDevice(_block25dtmTypes, PnpbDtm.Shared.PnpbConst.Fdt.ChannelIdent2ChannelNo(_block27enumerator.Current.Channel), _block27enumerator.Current.IdentNo, context);

          if (_block29deviceDtmType == null)
          {
            HandleError(context, false, FailureType.ResolveDtmType, _block27enumerator.Current.Tag, "Unable to resolve DTM for device with IdentNo '{0}' on channel '{1}'", _block27enumerator.Current.IdentNo, _block27enumerator.Current.Channel);
            goto case 14;
          }

          // The new child is created on the channel that position 1 returned with the entry's
          // identifier. The assertion catches an entry whose channel is not among those channels.
          _block49createDtmChannel = getDtmChanResp.GetChannel(_block27enumerator.Current.Channel);
          DbC.Assert(this, _block49createDtmChannel != null, "Channel for new DTM is invalid: " + _block27enumerator.Current.Channel);

          _topologyManagementServer.CreateChildDtmRequest(context.RequestIdentifier, null, _block49createDtmChannel, _block29deviceDtmType);
          context.Yield();
          if (context.WaitForResponse(9)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 9;
      #endregion
      #region Intermediate point 9
      case 9:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (!context.ExecutionResult.IsSuccessful())
          {
            // A failed create is reported with the vendor, name and version of the chosen type,
            // and the loop moves on to the next Added entry.
            HandleSequenceError(context, false, FailureType.AddChildDtm, _block27enumerator.Current.Tag, "Fdt.CreateChildDtmRequest: Vendor='{0}'; Name='{1}'; Version='{2}'", _block29deviceDtmType.Vendor, _block29deviceDtmType.Name, _block29deviceDtmType.Version);
            goto case 14;
          }
          _block51createdDtmRef = context.GetResult<TopologyManagementClientData.CreateChildDtmResponse>().DtmReference;

          // The new DTM gets the entry's tag and address through the same update sequence that
          // Modified entries use.
          Sequence_UpdateDtmParameters(context.NewChild(), _block51createdDtmRef, _block49createDtmChannel, _block27enumerator.Current);
          context.Yield();
          if (context.WaitForResponse(10)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 10;
      #endregion
      #region Intermediate point 10
      case 10:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // The entry is recorded only after its parameters were written. It gets the new
          // SystemTag from the server and the requested channel, address and tag, and its info
          // parameters come from the DTM type's information XML rather than from the device.
          if (context.ExecutionResult.IsSuccessful())
          {
            ConfiguredDtm _block54newlyCreatedConfDtm = new ConfiguredDtm(_block51createdDtmRef.SystemTag, _block27enumerator.Current.Channel, _block27enumerator.Current.Address, _block27enumerator.Current.Tag);
            _block54newlyCreatedConfDtm.SetDtmInfoParams(DtmParameters.ReadDeviceParamsFromFdtXml(_block29deviceDtmType.DtmInformationXmlDocument));
            newConfDtms.Add(_block54newlyCreatedConfDtm);
          }
        }
        goto case 14;
      #endregion
      #region Finish
      case 15:
        {
          // Both lists are replaced even when some steps failed, so entries that could not be
          // confirmed disappear. The shadow receives a clone of the list value, so a later revert
          // does not share entries with the working list.
          GenericListValue<ConfiguredDtm> _block57newDtmListValue = new GenericListValue<ConfiguredDtm>(newConfDtms);
          ConfiguredDtms.SetVariantValueAndFlags(_block57newDtmListValue, EDataObjectFlags.None, EDataObjectFlags.Final);
          ConfiguredDtmsShadow.SetVariantValueAndFlags((GenericListValue<ConfiguredDtm>)_block57newDtmListValue.Clone(), EDataObjectFlags.None, EDataObjectFlags.Final);

          // Any recorded message makes the run count as failed. Non-fatal errors let the run reach
          // this point, and their messages are published only here.
          if (_failureMessages.Count == 0)
          {
            context.SetSequenceResult(CoDIAException.Success);
            FailureMessages.SetVariantValueAndFlags(GenericListValue<LocalizedStringValue>.DefaultInstance, EDataObjectFlags.None, EDataObjectFlags.Final);

            if (ApplyConfiguredDtms.State == ECommandState.Executing)
              ApplyConfiguredDtms.ExecutionFinishedWithSuccess();
          }
          else
          {
            context.SetSequenceResult(new CoDIAException());
            FailureMessages.SetVariantValueAndFlags(new GenericListValue<LocalizedStringValue>(_failureMessages), EDataObjectFlags.None, EDataObjectFlags.Final);

            if (ApplyConfiguredDtms.State == ECommandState.Executing)
              ApplyConfiguredDtms.ExecutionFinishedWithError();
          }
        }
        break;
      #endregion
    }

    // Suspension saves every local, in the reverse of the pop order at the top of the method, and
    // returns without marking the sequence finished.
    if (suspended)
    {
      context.PushObject(getDtmChanResp);
      context.PushObject(allDtmRefsFlat);
      context.PushObject(_block0DeclDtmChan);
      context.PushObject(allConfiguredDtms);
      context.PushObject(newConfDtms);
      context.PushObject(_block20Enumerator);
      context.PushObject(_block3foundCd);
      context.PushObject(_block4DtmInstance);
      context.PushObject(_block25dtmTypes);
      context.PushObject(_block27enumerator);
      context.PushObject(_block29deviceDtmType);
      context.PushObject(_block49createDtmChannel);
      context.PushObject(_block51createdDtmRef);
      context.PushObject(_block7allChannels);
      context.PushObject(_block7channel);
      return;
    }

    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    return;
    }
  
  


    /// <summary>
    /// Unpacks the three arguments from SequenceParameters in the same order the starter stores
    /// them, then calls the implementation.
    /// </summary>
    [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
    private void Sequence_UpdateDtmParameters_Proxy_D7681A5E(SequenceContext context)
    {
      var parameters = context.SequenceParameters;
      Sequence_UpdateDtmParameters_Impl_D7681A5E(context, (DtmReference)parameters[0], (DtmChannel)parameters[1], (ConfiguredDtm)parameters[2]);
       }
 
    /// <summary>
    /// Starts or continues the update sequence. The DTM reference, its channel and the entry are
    /// carried as sequence parameters so that a resumed call receives them again.
    /// </summary>
    private void Sequence_UpdateDtmParameters(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, DtmReference dtmReference, DtmChannel dtmChannel, ConfiguredDtm dtmData)
    {
    BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_UpdateDtmParameters_Proxy_D7681A5E);

      if (context == null)
        context = new SequenceContext();

      if (context.IsDisposed())
          throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
          
      context.ContextInformation.SequenceFunction = sequenceFunction;

      object[] parameters = {dtmReference, dtmChannel, dtmData};
      CoRoutine.ExecuteSequence(context, parameters);
    }
  
    /// <summary>
    /// Writes an entry's tag, and on non-ADMPort channels its address, into a child DTM's
    /// parameters. Order: allocate (0, 1), read and change the XML (2), write it back (3), release
    /// (5, 4). Any failure after a successful allocation jumps to the release, so each allocated
    /// instance is released. _block0updateFailed turns recorded problems into a failed sequence
    /// result at the end.
    /// </summary>
    private void Sequence_UpdateDtmParameters_Impl_D7681A5E(SequenceContext context, DtmReference dtmReference, DtmChannel dtmChannel, ConfiguredDtm dtmData)
    {
      if (context.ExecutionPosition < 0)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      DtmInstance _block0DtmInstance = default(DtmInstance);
      bool _block0updateFailed = false;
      bool suspended = false;

      // Pop order is the reverse of the push order used on suspension: the flag first, then the
      // instance.
      if (context.ExecutionPosition != 0)
      {
        _block0updateFailed = (bool)context.PopObject();
        _block0DtmInstance = (DtmInstance)context.PopObject();
      }

      // Resume positions run from 1 to 4. Label 5, the release step, is reached only by goto, and
      // its reply resumes at position 4.
      if (context.ExecutionPosition > 4)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

    switch (context.ExecutionPosition)
    {
      #region Starting point 0
      case 0:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, dtmReference);
          context.Yield();
          if (context.WaitForResponse(1)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 1;
      #endregion
      #region Intermediate point 1
      case 1:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // When allocation fails, there is nothing to release, so the sequence ends immediately.
          // _block0updateFailed is not set on this path.
          if (!context.ExecutionResult.IsSuccessful())
          {
            HandleSequenceError(context, false, FailureType.UpdateChildDtm, dtmData.Tag, "Fdt.AllocateDtmInstanceRequest for DTM with SystemTag '{0}'", dtmReference.SystemTag);
            break;
          }

          _block0DtmInstance = context.GetResult<TopologyManagementClientData.AllocateDtmInstanceResponse>().DtmInstance;
          _topologyManagementServer.GetDtmParametersRequest(context.RequestIdentifier, null, _block0DtmInstance, "FDT");
          context.Yield();
          if (context.WaitForResponse(2)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 2;
      #endregion
      #region Intermediate point 2
      case 2:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (!context.ExecutionResult.IsSuccessful())
          {
            HandleSequenceError(context, false, FailureType.UpdateChildDtm, dtmData.Tag, "Fdt.GetDtmParametersRequest for DTM with SystemTag '{0}'", dtmReference.SystemTag);
            _block0updateFailed = true;
            goto case 5;
          }

          string _block2dtmParamsXmlString = context.GetResult<TopologyManagementClientData.GetDtmParametersResponse>().FdtDtmParametersDocument;
          FdtXmlDocument _block2dtmParams = new FdtXmlDocument(_block2dtmParamsXmlString, "x-schema:DTMParameterSchema.xml");
          if (!_block2dtmParams.Valid)
          {
            HandleError(context, false, FailureType.UpdateChildDtm, dtmData.Tag, "Fdt.GetDtmParametersRequest returned invalid XML");
            _block0updateFailed = true;
            Log.Warn(this, _block2dtmParamsXmlString, null);
            goto case 5;
          }

          bool _block3paramsReceivedOk = true;

          XmlElement _block4dtmDeviceElm = DtmParameters.GetDtmDeviceElement(_block2dtmParams);
          if (_block4dtmDeviceElm == null)
          {
            HandleError(context, false, FailureType.UpdateChildDtm, dtmData.Tag, "'DtmDevice' node is missing in DtmParameters XML");
            Log.Warn(this, _block2dtmParamsXmlString, null);
            _block3paramsReceivedOk = false;
          }
          else
          {
            Log.Debug(this, "Obtanor: Set tag to " + dtmData.Tag);
            // The tag is written to the same namespaced attribute that the apply sequence reads
            // back when it rebuilds entries.
            _block4dtmDeviceElm.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDevice_tag, "x-schema:FDTDataTypesSchema.xml", dtmData.Tag);
          }

          // No address is written on the ADMPort channel. There the slave address is left as the
          // DTM reports it.
          if (dtmChannel.Identifier != "ADMPort")
          {
            XmlElement busElm = DtmParameters.GetMasterSlaveBusElement(_block2dtmParams);

            if (busElm == null)
            {
              HandleError(context, false, FailureType.UpdateChildDtm, dtmData.Tag, "'MasterSlaveBus' node is missing in DtmParameters XML:{0}{1}", System.Environment.NewLine, _block2dtmParamsXmlString);
              _block3paramsReceivedOk = false;
            }
            else
            {
              Log.Debug(this, "Obtanor: Set address to " + dtmData.Address.ToString(CultureInfo.InvariantCulture));
              // The address is written with the invariant culture, for example 12 becomes "12", so
              // that parsing it back with uint.TryParse gives the same value.
              busElm.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDevice_BusInformation_MasterSlaveBus_busAddress, dtmData.Address.ToString(CultureInfo.InvariantCulture));
            }
          }

          // A missing DtmDevice or MasterSlaveBus node skips the write entirely. Nothing is sent
          // partly edited, and the instance is still released.
          if (!_block3paramsReceivedOk)
          {
            _block0updateFailed = true;
            goto case 5;
          }

          // The changed document is sent back in full as its OuterXml.
          _topologyManagementServer.SetDtmParametersRequest(context.RequestIdentifier, null, _block0DtmInstance, _block2dtmParams.OuterXml);
          context.Yield();
          if (context.WaitForResponse(3)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 3;
      #endregion
      #region Intermediate point 3
      case 3:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (!context.ExecutionResult.IsSuccessful())
          {
            HandleSequenceError(context, false, FailureType.UpdateChildDtm, dtmData.Tag, "Fdt.SetDtmParametersRequest for DTM with SystemTag '{0}'", dtmReference.SystemTag);
            _block0updateFailed = true;
          }
        }
        goto case 5;
      #endregion
      #region Release DTM instance
      case 5:
        {
          _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, _block0DtmInstance);
          context.Yield();
          if (context.WaitForResponse(4)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 4;
      #endregion
      #region Intermediate point 4
      case 4:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // A release failure is reported but does not set _block0updateFailed, so the parameters
          // written before still count as a success.
          if (!context.ExecutionResult.IsSuccessful())
            HandleSequenceError(context, false, FailureType.UpdateChildDtm, dtmData.Tag, "Fdt.ReleaseDtmInstanceRequest for DTM with SystemTag '{0}'", dtmReference.SystemTag);
        }
        break;
      #endregion
    }

    // Besides the locals, the arguments are written back into SequenceParameters so that the proxy
    // can unpack them again when the sequence resumes.
    if (suspended)
    {
      context.PushObject(_block0DtmInstance);
      context.PushObject(_block0updateFailed);
      context.SequenceParameters[0] = dtmReference;
      context.SequenceParameters[1] = dtmChannel;
      context.SequenceParameters[2] = dtmData;
      return;
    }

    // The failed result lets the caller's success check at its resume point keep the entry out of
    // the list.
    if (_block0updateFailed)
      context.SetSequenceResult(new CoDIAException());

    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    return;
    }
  
  


    /// <summary>
    /// Unpacks the DTM reference and its parent channel in the order the starter stores them.
    /// </summary>
    [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
    private void Sequence_DeleteDtmRecursive_Proxy_9A6D9F21(SequenceContext context)
    {
      var parameters = context.SequenceParameters;
      Sequence_DeleteDtmRecursive_Impl_9A6D9F21(context, (DtmReference)parameters[0], (DtmChannel)parameters[1]);
       }
 
    /// <summary>
    /// Starts or continues the recursive delete. The parent channel is the one the DTM must be
    /// deleted from.
    /// </summary>
    private void Sequence_DeleteDtmRecursive(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, DtmReference dtmReference, DtmChannel parentDtmChannel)
    {
    BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeleteDtmRecursive_Proxy_9A6D9F21);

      if (context == null)
        context = new SequenceContext();

      if (context.IsDisposed())
          throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
          
      context.ContextInformation.SequenceFunction = sequenceFunction;

      object[] parameters = {dtmReference, parentDtmChannel};
      CoRoutine.ExecuteSequence(context, parameters);
    }
  
    /// <summary>
    /// Deletes a DTM after first deleting all its descendants, depth first. Order: allocate it,
    /// list its channels, and for each channel list the children and run this sequence on each
    /// child with that channel as parent; then release the instance and delete the DTM from
    /// parentDtmChannel. For example, if A has channel c1 holding B, then B is deleted from c1
    /// before A is deleted from its own parent.
    /// </summary>
    private void Sequence_DeleteDtmRecursive_Impl_9A6D9F21(SequenceContext context, DtmReference dtmReference, DtmChannel parentDtmChannel)
    {
      if (context.ExecutionPosition < 0)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      DtmInstance _block0DtmInstance = default(DtmInstance);
      DtmChannel _block2DeclChan = default(DtmChannel);
      DtmChannel[] _block1allChannels = null;
      int _block1chan = 0;
      DtmReference[] _block3allChildDtms = default(DtmReference[]);
      int _block3childDtm = 0;
      bool suspended = false;

      if (context.ExecutionPosition != 0)
      {
        _block3childDtm = (int)context.PopObject();
        _block3allChildDtms = (DtmReference[])context.PopObject();
        _block1chan = (int)context.PopObject();
        _block1allChannels = (DtmChannel[])context.PopObject();
        _block2DeclChan = (DtmChannel)context.PopObject();
        _block0DtmInstance = (DtmInstance)context.PopObject();
      }

      // Resume positions run from 1 to 6. Labels 7 to 10 are reached only by goto.
      if (context.ExecutionPosition > 6)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

    switch (context.ExecutionPosition)
    {
      #region Starting point 0
      case 0:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

          context.SetSequenceResult(CoDIAException.Success);
          _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, null, dtmReference);
          context.Yield();
          if (context.WaitForResponse(1)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 1;
      #endregion
      #region Intermediate point 1
      case 1:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // If the DTM cannot be allocated, its children are skipped and the delete request for
          // this DTM is still sent, without a release.
          if (!context.ExecutionResult.IsSuccessful())
            goto case 10;

          _block0DtmInstance = context.GetResult<TopologyManagementClientData.AllocateDtmInstanceResponse>().DtmInstance;
          _topologyManagementServer.GetDtmChannelsRequest(context.RequestIdentifier, null, _block0DtmInstance);
          context.Yield();
          if (context.WaitForResponse(2)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 2;
      #endregion
      #region Intermediate point 2
      case 2:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // If its channels cannot be read, the sequence goes straight to release and delete.
          if (!context.ExecutionResult.IsSuccessful())
            goto case 9;

          _block1allChannels = context.GetResult<TopologyManagementClientData.GetDtmChannelsResponse>().Channels;
          _block1chan = 0;
        }
        goto case 7;
      #endregion
      #region Channel loop
      case 7:
        {
          if (_block1chan < _block1allChannels.Length)
          {
            _block2DeclChan = _block1allChannels[_block1chan];
            _topologyManagementServer.GetChildDtmsRequest(context.RequestIdentifier, null, _block2DeclChan);
            context.Yield();
            if (context.WaitForResponse(3)) { suspended = true; break; }
            context.BreakAfterYield = true;
            goto case 3;
          }
        }
        goto case 9;
      #endregion
      #region Intermediate point 3
      case 3:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // A channel whose children cannot be listed is skipped silently, and scanning continues
          // with the next channel.
          if (!context.ExecutionResult.IsSuccessful())
          {
            _block1chan++;
            goto case 7;
          }

          _block3allChildDtms = context.GetResult<TopologyManagementClientData.GetChildDtmsResponse>().ChildDtms;
          _block3childDtm = 0;
        }
        goto case 8;
      #endregion
      #region Child DTM loop
      case 8:
        {
          if (_block3childDtm < _block3allChildDtms.Length)
          {
            DtmReference _block2DeclChild = _block3allChildDtms[_block3childDtm];
            // Each child runs on a child context, and this sequence waits for it before moving to
            // the next child. Failures inside the child are recorded by the child itself and do
            // not stop this loop.
            Sequence_DeleteDtmRecursive(context.NewChild(), _block2DeclChild, _block2DeclChan);
            context.Yield();
            if (context.WaitForResponse(4)) { suspended = true; break; }
            context.BreakAfterYield = true;
            goto case 4;
          }
          _block1chan++;
        }
        goto case 7;
      #endregion
      #region Intermediate point 4
      case 4:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          _block3childDtm++;
        }
        goto case 8;
      #endregion
      #region Release DTM instance
      case 9:
        {
          _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, null, _block0DtmInstance);
          context.Yield();
          if (context.WaitForResponse(5)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 5;
      #endregion
      #region Intermediate point 5
      case 5:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        }
        goto case 10;
      #endregion
      #region Send delete request
      case 10:
        {
          // The delete request is always sent, whether or not the steps before it succeeded. Only
          // its own failure is reported, and that report is not fatal.
          _topologyManagementServer.DeleteChildDtmRequest(context.RequestIdentifier, null, dtmReference, parentDtmChannel);
          context.Yield();
          if (context.WaitForResponse(6)) { suspended = true; break; }
          context.BreakAfterYield = true;
        }
        goto case 6;
      #endregion
      #region Intermediate point 6
      case 6:
        {
          if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (!context.ExecutionResult.IsSuccessful())
          {
            HandleSequenceError(context, false, FailureType.DeleteChildDtm, dtmReference.SystemTag, "Fdt.DeleteChildDtmRequest for DTM with SystemTag '{0}' on Channel '{1}'", dtmReference.SystemTag, parentDtmChannel.Identifier);
          }
        }
        break;
      #endregion
    }

    if (suspended)
    {
      // Saved in the reverse of the pop order above. The arguments are written back too, so the
      // proxy can unpack them on resume.
      context.PushObject(_block0DtmInstance);
      context.PushObject(_block2DeclChan);
      context.PushObject(_block1allChannels);
      context.PushObject(_block1chan);
      context.PushObject(_block3allChildDtms);
      context.PushObject(_block3childDtm);
      context.SequenceParameters[0] = dtmReference;
      context.SequenceParameters[1] = parentDtmChannel;
      return;
    }

    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    return;
    }
  
  

    /// <summary>
    /// Records a failure that follows a failed server response. The context's result is logged
    /// through DbC.WarnIfNotSuccess, and the localized message, if any, is added to the buffer. A
    /// fatal failure replaces the result with a FatalErrorException built from the response code,
    /// publishes the messages gathered so far and completes an executing command with an error.
    /// </summary>
    protected void HandleSequenceError(SequenceContext context, bool failureIsFatal, FailureType failureType, object failureTypeArg, string debugOutput, params object[] debugOutputParams)
    {
      DbC.WarnIfNotSuccess(this, context, string.Format(debugOutput, debugOutputParams));

      LocalizedStringValue failureMessage = ResolveFailureMessage(failureType, failureTypeArg);
      if (failureMessage != null)
        _failureMessages.Add(failureMessage);

      if (failureIsFatal)
      {
        context.SetSequenceResult(new FatalErrorException(context.ExecutionResult.ResponseCode), (object[])null);
        FailureMessages.SetVariantValueAndFlags(new GenericListValue<LocalizedStringValue>(_failureMessages), EDataObjectFlags.None, EDataObjectFlags.Final);

        if (ApplyConfiguredDtms.State == ECommandState.Executing)
          ApplyConfiguredDtms.ExecutionFinishedWithError();
      }
    }

    /// <summary>
    /// Same as HandleSequenceError, but used for local problems, such as bad XML or an unknown DTM
    /// type, where no server response failed. It logs the formatted text with Log.Warn instead of
    /// checking the context.
    /// </summary>
    protected void HandleError(SequenceContext context, bool failureIsFatal, FailureType failureType, object failureTypeArg, string debugOutput, params object[] debugOutputParams)
    {
      Log.Warn(this, string.Format(debugOutput, debugOutputParams));

      LocalizedStringValue failureMessage = ResolveFailureMessage(failureType, failureTypeArg);
      if (failureMessage != null)
        _failureMessages.Add(failureMessage);

      if (failureIsFatal)
      {
        context.SetSequenceResult(new FatalErrorException(context.ExecutionResult.ResponseCode), (object[])null);
        FailureMessages.SetVariantValueAndFlags(new GenericListValue<LocalizedStringValue>(_failureMessages), EDataObjectFlags.None, EDataObjectFlags.Final);

        if (ApplyConfiguredDtms.State == ECommandState.Executing)
          ApplyConfiguredDtms.ExecutionFinishedWithError();
      }
    }

    /// <summary>
    /// Maps a failure kind to a localized message built from a resource key, an identifier and
    /// default text. For kinds whose text contains a placeholder, a null argument is passed as an
    /// empty string. InternalOnly, and any kind not listed, returns null, so no message is
    /// recorded; an unlisted kind also triggers DbC.Fail.
    /// </summary>
    private LocalizedStringValue ResolveFailureMessage(FailureType failureType, object failureTypeArg)
    {
      switch (failureType)
      {
        case FailureType.FdtGetChannels:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.FdtGetChannels", "76d3f8b1-14d4-40bf-969b-def344df37cf", "Resolving of DTM channels failed.", "n.a.");

        case FailureType.FdtGetChildDtms:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.FdtGetChildDtms", "539c44c7-809a-4744-8b6c-cf6916f2c713", "Resolving of child DTM's failed.", "n.a.");

        case FailureType.FdtGetDtmTypes:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.FdtGetDtmTypes", "dc2badc6-10f7-4414-9be5-3ee793664680", "Resolving of registered DTM types failed.", "n.a.");

        case FailureType.AddChildDtm:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.AddChildDtm", "cb7eb7ad-3c16-45e6-9973-8980fe46ebb6", "Failed to add child DTM ({0}).", "n.a.", failureTypeArg ?? string.Empty);

        case FailureType.ReadChildDtm:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.ReadChildDtm", "65bae6dd-8ec1-44e7-aed1-d20404d34faf", "Failed to read child DTM data ({0}).", "n.a.", failureTypeArg ?? string.Empty);

        case FailureType.UpdateChildDtm:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.UpdateChildDtm", "7c58c595-bc65-4a4c-a6c1-b67da914ba67", "Failed to update child DTM data ({0}).", "n.a.", failureTypeArg ?? string.Empty);

        case FailureType.DeleteChildDtm:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.DeleteChildDtm", "4d861ae7-c0fc-4764-995b-b69c1ec0a032", "Failed to delete child DTM ({0}).", "n.a.", failureTypeArg ?? string.Empty);

        case FailureType.ResolveDtmType:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.ResolveDeviceDtm", "12ac27a2-ecf6-43bc-94da-e1d3fa935ba1", "No registered DTM found matching the device type ({0}).",
            "Message shown when no registered DTM is found for current device type.", failureTypeArg ?? string.Empty);

        case FailureType.ScanFap:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.ScanFap", "f7e423c2-bb9a-4c3e-9235-f638fc4ab34b", "Failed to scan channel '{0}'.",
            "Message shown when no registered DTM is found for current device type.", failureTypeArg ?? string.Empty);

        case FailureType.ReadFromDevice:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.ReadFromGateway", "9130e7bd-142e-4d4f-8dc8-7b548552cf9d", "Failed to read device parameter from gateway.",
            "Message shown when no registered DTM is found for current device type.");

        case FailureType.LossOfCommunication:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.LossOfCommunication", "5e10cff1-0ba1-48d9-bea3-319c1dcb9d11", "Communication to device was lost.",
            "Message shown when communication is lost while wizard is executed.");

        case FailureType.Canceled:
          return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "ApplyConfiguredDtms.Failure.Canceled", "b532baec-cfca-49d4-93e2-933de3eae6d7", "Execution canceled by user.", "Message shown when user presses cancel.");

        case FailureType.InternalOnly:
          break;

        default:
          DbC.Fail(this, "Unknown type of failure detected!");
          break;
      }

      return null;
    }

    /// <summary>
    /// Chooses a DTM type for a device. Channel number 4 looks up the type by fixed name and vendor
    /// strings and ignores deviceIdentNo. Any other channel looks it up by identification number
    /// together with a fixed Guid. If several types match, the first is used and a warning is
    /// logged; if none match, null is returned.
    /// </summary>
    protected DtmType GetDtmTypeForDevice(IEnumerable<DtmType> allDtmTypes, uint channelNo, uint deviceIdentNo, SequenceContext context)
    {
      IList<DtmType> deviceDtms;

      if (channelNo == 4u)
        deviceDtms = DtmTypeParser.GetDtmTypes(allDtmTypes, "HD2-DM-A", "DORDEVEL+QUADALIO GmbH", null);
      else
        deviceDtms = DtmTypeParser.GetDtmTypes(allDtmTypes, null, deviceIdentNo, new Guid("036D1499-387B-11D4-86E1-00E0987270B9"));

      if (deviceDtms.Count > 0)
      {
        if (deviceDtms.Count > 1)
          Log.Warn(this, string.Format("Resolving DTM types for IdentNo '{0}' results in more than one type! Using first one.", deviceIdentNo));

        return deviceDtms[0];
      }

      return null;
    }


        #region [TopologyManagementOfflineContainer.ApplyConfiguredDtmsContainer definition]

    /// <summary>
    /// Progress container for the apply command. It shows a marquee progress bar with a default
    /// value of 50 and a default status text.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.ApplyTo("Progress", typeof ( PrireLin.Frameworks.DataObjects.DynamicProgressIsMarqueeAttribute ), true)]
    [PrireLin.Frameworks.DataObjects.ApplyTo("Status", typeof ( PrireLin.Frameworks.DataObjects.ConstantLocalizedStringDefaultAttribute ), "PnpbDtm.DeviceModel.Strings", "TopologyManagement.ApplyNewTopology.ProgressMessage.Text", "6edb4b01-e98b-45ce-afd0-84a46b970c41", "Topology update in progress...", "Text shown above the progressbar while topology is applied (DTMs are deleted/created/modified)" )]
    [PrireLin.Frameworks.DataObjects.ApplyTo("Progress", typeof ( PrireLin.Frameworks.DataObjects.ConstantU32DefaultAttribute ), 50u)]
    public class ApplyConfiguredDtmsContainer : PrireLin.Frameworks.DataObjects.DefaultTrees.ProgessStatusCommandContainer
    {

    }

        #endregion
      
  
    /// <summary>
    /// Pairs a child DTM reference with the channel it was found on. Apply runs need the pair to
    /// check the channel and to pass the channel to the update and delete sequences.
    /// </summary>
    private class DtmReferenceWithChannel
    {
      public DtmChannel DtmChannel { get; private set; }
      public DtmReference DtmReference { get; private set; }

      public DtmReferenceWithChannel(DtmChannel dtmChannel, DtmReference dtmReference)
      {
        DtmChannel = dtmChannel;
        DtmReference = dtmReference;
      }
    }


    /// <summary>
    /// Marks a failure that stops the apply run, and wraps the failing response code with a fixed
    /// message.
    /// </summary>
    protected class FatalErrorException : CoDIAException
    {
      public FatalErrorException(CoDIAException exception) : base("Fatal topology error", exception) { }
    }

    /// <summary>
    /// Kinds of failure that ResolveFailureMessage turns into user messages. InternalOnly is the
    /// one kind for which no message is recorded.
    /// </summary>
    protected enum FailureType
    {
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
      Canceled,
    }
  }
}
