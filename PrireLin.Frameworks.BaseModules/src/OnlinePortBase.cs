/*
 * Implements an online device model session port. Activation and deactivation run as multi-step
 * sequences that register the port with MainPort, connect the session, acquire or release a
 * license and raise hook events. After activation, the port relays connection changes from
 * MainPort's communication manager as ConnectedIndication or DisconnectedIndication.
 * InitializeInternal must run before GetSessionInitData, because it sets the session communication
 * server. Each sequence entry goes through StartSequence, which hands a proxy to CoRoutine. The
 * _Impl methods are laid out as steps keyed by context.ExecutionPosition, so a re-entry skips the
 * steps before that position.
 */
namespace PrireLin.Frameworks.BaseModules
{
  #region Using directives.

  using System;
  using System.Collections;
  using System.Diagnostics;

  using BrinoLin.Infrastructure.DesignByContract;
  using BrinoLin.Infrastructure.Logging;
  using BrinoLin.Infrastructure.AsynchronousExecution;
  using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
  using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

  using PrireLin.DataTypes;
  using PrireLin.Frameworks.DataObjects.Framework;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.DefaultTrees;
  using PrireLin.Frameworks.DataObjects.Communication;
  using PrireLin.Frameworks.DataObjects.Communication.Implementation;
  using static PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.DataObjectSession;

  #endregion
  
  public abstract class OnlinePortBase : DeviceModelSessionPortBase
  {
    /// <summary>
    /// Null until InitializeInternal builds the session server; it is read through the
    /// ExplicitDataObjectCommunicationServer property.
    /// </summary>
    IExplicitDataObjectCommunicationServer _explicitSessionCommunicationServer;
    /// <summary>
    /// When true, activation skips MainPort.OnlineOfflineSyncDesired and deactivation skips
    /// MainPort.OnlineOfflineSyncNotDesired.
    /// </summary>
    readonly bool _suppressOnlineOfflineSync;

    public event EventHandler ConnectedIndication;
    public event EventHandler DisconnectedIndication;

    #region Constructors
    /// <summary>
    /// Shorthand for an unlocked dataset with online/offline sync enabled.
    /// </summary>
    protected OnlinePortBase(OnlineSessionBase session)
      : this(false, false, session)
    {
    }

    /// <summary>
    /// The port always registers as SessionType.OnlineSession; lockDataset is passed on to the
    /// base.
    /// </summary>
    protected OnlinePortBase(bool lockDataset, bool suppressOnlineOfflineSync, OnlineSessionBase session)
      : base(lockDataset, session, SessionType.OnlineSession)
    {
      _suppressOnlineOfflineSync = suppressOnlineOfflineSync;
    }
    #endregion

    /// <summary>
    /// Hides the base property with the typed container. The `as` cast yields null if the base
    /// container is not an OnlineSessionBase, and callers below would then fail with a
    /// NullReferenceException.
    /// </summary>
    public OnlineSessionBase SessionDataObjectContainer
    {
      get
        {
          DbC.RequireNotDisposed(this, IsDisposed);
          return base.SessionDataObjectContainer as OnlineSessionBase;
        }
    }

    protected IExplicitDataObjectCommunicationServer ExplicitDataObjectCommunicationServer
    {
      get
        {
          DbC.RequireNotDisposed(this, IsDisposed);
          return _explicitSessionCommunicationServer;
        }
    }

    /// <summary>
    /// Delegates to MainPort without the disposal check that the two properties above make.
    /// </summary>
    protected ExplicitDataObjectCommunicationClient ExplicitDataObjectCommunicationClient
    {
      get
        {
          return MainPort.ExplicitDataObjectCommunicationClient;
        }
    }
    
    /// <summary>
    /// Add is used, so none of the four keys may already be in initData. The session server value
    /// is null if this runs before InitializeInternal.
    /// </summary>
    protected override void GetSessionInitData(RequiredServices requiredServices, IDictionary initData)
    {
      base.GetSessionInitData (requiredServices, initData);
      
      initData.Add("ExplicitDataObjectCommunicationServer", ExplicitDataObjectCommunicationServer);
      initData.Add("ExplicitDataObjectCommunicationClient", ExplicitDataObjectCommunicationClient);
      
      initData.Add("ExplicitMainPortDataObjectCommunicationServer", MainPort.ExplicitDataObjectCommunicationServer);
      initData.Add("ExplicitMainPortDataObjectCommunicationClient", MainPort.ExplicitDataObjectCommunicationClient);
    }

    internal protected override void InitializeInternal()
    {
      base.InitializeInternal();
      
      // Checked after base initialization because the session server built below wraps MainPort's
      // server.
      DbC.Require (this, MainPort.ExplicitDataObjectCommunicationServer != null, "MainPort has no ExplicitDataObjectCommunicationServer");
      // Wires the per-session server to MainPort's server, the session manager and the client. The
      // `as` cast passes null to SetClient if the client does not implement
      // IExplicitDataObjectCommunicationClient.
      SessionExplicitDataObjectCommunicationServer es = new SessionExplicitDataObjectCommunicationServer(SequenceDomain);
      es.SetServer (MainPort.ExplicitDataObjectCommunicationServer);
      es.SetSession (SessionManager.SessionManager);
      es.SetClient (ExplicitDataObjectCommunicationClient as IExplicitDataObjectCommunicationClient);
      _explicitSessionCommunicationServer = es;
      
      // The command is keyed by the sequence domain with "FunctionExecution" appended and uses
      // MainPort's function server.
      SessionDataObjectContainer.FunctionExecution.FunctionExecutionCommand.Initialize (SequenceDomain + "FunctionExecution", MainPort.FunctionServer);
    }

    #region Sequence helpers
    static void BreakOnAutomaticBreakpoint(SequenceContext context)
    {
      if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
    }

    /// <summary>
    /// A null context is replaced by a fresh one. A disposed context belongs to a finished run and
    /// is rejected, so callers must pass null or a new context to run a sequence again.
    /// </summary>
    static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction)
    {
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = sequenceFunction;
      // Runs the proxy with no extra arguments.
      CoRoutine.ExecuteSequence(context, new object[0]);
    }
    #endregion

    #region ActivatePort
    protected internal override void Sequence_ActivatePort(SequenceContext context)
    {
      StartSequence(context, new SequenceFunction(Sequence_ActivatePort_Proxy));
    }

    [SequenceImplementationFound]
    void Sequence_ActivatePort_Proxy(SequenceContext context)
    {
      Sequence_ActivatePort_Impl(context);
    }

    /// <summary>
    /// Blocks 0 to 4 each start one child step. When WaitForResponse returns true, the method
    /// returns, and a later call re-enters with the position given, skipping earlier blocks through
    /// the `&lt;=` tests. When it returns false, the next block runs in the same pass. For example,
    /// a re-entry at 2 skips port registration and starts by connecting the session. A position
    /// above 5 means the run already completed.
    /// </summary>
    void Sequence_ActivatePort_Impl(SequenceContext context)
    {
      int position = context.ExecutionPosition;
      if (position < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (position > 5)
        throw new ExecutionFinishedException();

      if (position == 0)
      {
        BreakOnAutomaticBreakpoint(context);
        if (!_suppressOnlineOfflineSync)
          MainPort.OnlineOfflineSyncDesired();
        MainPort.Sequence_AddCommunicationPort(context.NewChild(), this);
        context.Yield();
        if (context.WaitForResponse(1))
          return;
        context.BreakAfterYield = true;
      }

      if (position <= 1)
      {
        BreakOnAutomaticBreakpoint(context);
        MainPort.Sequence_AddOnlineDeviceModelPort(context.NewChild(), this);
        context.Yield();
        if (context.WaitForResponse(2))
          return;
        context.BreakAfterYield = true;
      }

      if (position <= 2)
      {
        BreakOnAutomaticBreakpoint(context);
        // The session is connected to MainPort's online dataset before the lock flag is copied
        // into its DatasetState.
        SessionManager.Connect(MainPort.OnlineDatasetToplevelTreenode);
        SessionDataObjectContainer.DatasetState.DataSetLocked.Value = IsDatasetLocked;
        Sequence_GetLicense(context.NewChild());
        context.Yield();
        if (context.WaitForResponse(3))
          return;
        context.BreakAfterYield = true;
      }

      if (position <= 3)
      {
        BreakOnAutomaticBreakpoint(context);
        // The success of context.ExecutionResult, read on the pass after the license request,
        // alone sets IsSessionLicensed. Deactivation reads that flag back to decide whether to
        // release the license.
        Log.Debug(this, "GetLicense: " + context.ExecutionResult.IsSuccessful(), null);
        SessionDataObjectContainer.Licensing.IsSessionLicensed.Value = context.ExecutionResult.IsSuccessful();
        Sequence_ActivateOnlinePort(context.NewChild());
        context.Yield();
        if (context.WaitForResponse(4))
          return;
        context.BreakAfterYield = true;
      }

      if (position <= 4)
      {
        BreakOnAutomaticBreakpoint(context);
        OnActivatePort(new SequenceEventArgs(context));
        context.Yield();
        if (context.WaitForResponse(5))
          return;
        context.BreakAfterYield = true;
      }

      BreakOnAutomaticBreakpoint(context);
      // Subscribing only after all steps means no indication fires during activation. If the
      // dataset is already connected, the handler is called directly, since no change event would
      // follow for a state that already holds.
      MainPort.DeviceModelCommunicationManager.ConnectedDisconnectedChangedEvent += DeviceModelCommunicationManager_ConnectedDisconnectedChanged;
      if (Dataset.CommunicationInformation.ConnectionState.Value == EConnectionState.Connected)
        DeviceModelCommunicationManager_ConnectedDisconnectedChanged(null, new ConnectionStateChangedEventArgs(EConnectionState.Connected));
      SessionDataObjectContainer.ToplevelTreenode.TransactionFinished();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }
    #endregion

    #region ActivateOnlinePort
    /// <summary>
    /// Virtual, so a subclass can replace the child step that runs between the license step and
    /// OnActivatePort.
    /// </summary>
    protected virtual void Sequence_ActivateOnlinePort(SequenceContext context)
    {
      StartSequence(context, new SequenceFunction(Sequence_ActivateOnlinePort_Proxy));
    }

    [SequenceImplementationFound]
    void Sequence_ActivateOnlinePort_Proxy(SequenceContext context)
    {
      Sequence_ActivateOnlinePort_Impl(context);
    }

    /// <summary>
    /// Accepts only position 0 and does nothing beyond the breakpoint check before marking itself
    /// finished.
    /// </summary>
    void Sequence_ActivateOnlinePort_Impl(SequenceContext context)
    {
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition > 0)
        throw new ExecutionFinishedException();
      BreakOnAutomaticBreakpoint(context);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }
    #endregion

    #region DeactivatePort
    protected internal override void Sequence_DeactivatePort(SequenceContext context)
    {
      StartSequence(context, new SequenceFunction(Sequence_DeactivatePort_Proxy));
    }

    [SequenceImplementationFound]
    void Sequence_DeactivatePort_Proxy(SequenceContext context)
    {
      Sequence_DeactivatePort_Impl(context);
    }

    /// <summary>
    /// Tears down in roughly the reverse order of activation over positions 0 to 6, using the same
    /// suspend-and-re-enter pattern. Step 2 suspends only when a license is to be released.
    /// </summary>
    void Sequence_DeactivatePort_Impl(SequenceContext context)
    {
      int position = context.ExecutionPosition;
      if (position < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (position > 6)
        throw new ExecutionFinishedException();

      if (position == 0)
      {
        BreakOnAutomaticBreakpoint(context);
        // Unsubscribed first so that no Connected or Disconnected indication fires while the port
        // is being torn down.
        MainPort.DeviceModelCommunicationManager.ConnectedDisconnectedChangedEvent -= DeviceModelCommunicationManager_ConnectedDisconnectedChanged;
        Log.Debug(this, "DeactivateOnlinePort", null);
        Sequence_DeactivateOnlinePort(context.NewChild());
        context.Yield();
        if (context.WaitForResponse(1))
          return;
        context.BreakAfterYield = true;
      }

      if (position <= 1)
      {
        BreakOnAutomaticBreakpoint(context);
        OnDeactivatePort(new SequenceEventArgs(context));
        context.Yield();
        if (context.WaitForResponse(2))
          return;
        context.BreakAfterYield = true;
      }

      // This is a local, so it is false again on every re-entry and is set only when a pass goes
      // through position 2.
      bool releaseLicense = false;
      if (position <= 2)
      {
        BreakOnAutomaticBreakpoint(context);
        releaseLicense = SessionDataObjectContainer.Licensing.IsSessionLicensed.Value;
        if (releaseLicense)
        {
          Log.Debug(this, "ReleaseLicense", null);
          Sequence_ReleaseLicense(context.NewChild());
          context.Yield();
          if (context.WaitForResponse(3))
            return;
          context.BreakAfterYield = true;
        }
      }

      if (position <= 3)
      {
        // A licensed run suspends after the release and re-enters at 3, so the check runs. A
        // licensed run that does not suspend carries releaseLicense as true, so the check also
        // runs. An unlicensed run falls through from step 2, whose check already ran in this pass,
        // so it is skipped here.
        if (position == 3 || releaseLicense)
          BreakOnAutomaticBreakpoint(context);
        SessionDataObjectContainer.ToplevelTreenode.TransactionFinished();
        Log.Debug(this, "WaitSequenceDomainEmpty", null);
        // The domain must drain before the next step disconnects the session and removes the port
        // from MainPort.
        Sequence_WaitSequenceDomainEmpty(context.NewChild(), SequenceDomain);
        context.Yield();
        if (context.WaitForResponse(4))
          return;
        context.BreakAfterYield = true;
      }

      if (position <= 4)
      {
        BreakOnAutomaticBreakpoint(context);
        SessionManager.Disconnect();
        MainPort.Sequence_RemoveOnlineDeviceModelPort(context.NewChild(), this);
        context.Yield();
        if (context.WaitForResponse(5))
          return;
        context.BreakAfterYield = true;
      }

      if (position <= 5)
      {
        BreakOnAutomaticBreakpoint(context);
        MainPort.Sequence_RemoveCommunicationPort(context.NewChild(), this);
        context.Yield();
        if (context.WaitForResponse(6))
          return;
        context.BreakAfterYield = true;
      }

      BreakOnAutomaticBreakpoint(context);
      // Undoes the sync request made during activation, under the same flag.
      if (!_suppressOnlineOfflineSync)
        MainPort.OnlineOfflineSyncNotDesired();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }
    #endregion

    #region DeactivateOnlinePort
    protected virtual void Sequence_DeactivateOnlinePort(SequenceContext context)
    {
      StartSequence(context, new SequenceFunction(Sequence_DeactivateOnlinePort_Proxy));
    }

    [SequenceImplementationFound]
    void Sequence_DeactivateOnlinePort_Proxy(SequenceContext context)
    {
      Sequence_DeactivateOnlinePort_Impl(context);
    }

    /// <summary>
    /// Accepts only position 0 and does nothing beyond the breakpoint check before marking itself
    /// finished.
    /// </summary>
    void Sequence_DeactivateOnlinePort_Impl(SequenceContext context)
    {
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition > 0)
        throw new ExecutionFinishedException();
      BreakOnAutomaticBreakpoint(context);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }
    #endregion

    /// <summary>
    /// Invoked by the communication manager's event and also called directly at the end of
    /// activation with a null sender.
    /// </summary>
    void DeviceModelCommunicationManager_ConnectedDisconnectedChanged(object sender, ConnectionStateChangedEventArgs e)
    {
      if (e.ConnectionState == EConnectionState.Connected)
      {
        Log.Debug(this, "Connection established - fire ConnectedIndication", null);
        // Copying the delegate to a local prevents a null call if the last handler is removed
        // between the check and the invocation.
        EventHandler connected = ConnectedIndication;
        if (connected != null)
          connected(this, EventArgs.Empty);
        return;
      }
      if (e.ConnectionState == EConnectionState.Disconnected)
      {
        Log.Debug(this, "Connection down - fire DisconnectedIndication", null);
        EventHandler disconnected = DisconnectedIndication;
        if (disconnected != null)
          disconnected(this, EventArgs.Empty);
        return;
      }
      // Any state other than Connected or Disconnected is reported as a contract failure.
      DbC.Fail(this, "Unexpected connection state event", null);
    }
  }
}
