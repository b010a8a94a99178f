using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
  /// <summary>
  /// Sessions let you use DataObjects using a given master data configuration. 
  /// The session's master data configuration cannot be modified or unlinked during run time.
  /// </summary>
  [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Will not be lowered" )]
  public sealed class DataObjectSession : IDataObjectSession, IDisposable, IInstanceInfo
  {
    private sealed class WritePropagater : ISyncSubscriber
    {
      private readonly WriteAccessDelegate _delegate;

      public bool Enabled { get; set; }

      public WritePropagater( WriteAccessDelegate writeAccessDelegate ) { _delegate = writeAccessDelegate; }

      public void ChangedIndication( object sender, IPublishingReasons reason, object argument )
      {
        if( Enabled )
        {
          var source = sender as IDataObjectBase;
          _delegate.Invoke( source, reason, argument );
        }
      }
    }

    /// <summary>
    /// Describes the type of the session
    /// </summary>
    public enum SessionType
    {
      Offline,  ///<summary>Offline session</summary>
      Online,   ///<summary>Online session</summary>
      // The base modules' session ports name them so.
      OfflineSession = Offline,
      OnlineSession = Online
    }

    private Dictionary<IDataObjectBase, IDataObjectBase> _session2MasterMap = new Dictionary<IDataObjectBase, IDataObjectBase>();
    private Dictionary<IDataObjectBase, IDataObjectBase[]> _master2SessionMap = new Dictionary<IDataObjectBase, IDataObjectBase[]>();

    private List<IDataObjectBase> _changedSessionObjects = new List<IDataObjectBase>();
    private List<IDataObjectBase> _flagschangedSessionObjects = new List<IDataObjectBase>();

    private bool _disposed;

    private IDataObjectToplevelTreenode _master;
    private IDataObjectToplevelTreenode _session;

    private WritePropagater _masterObserver;
    private WritePropagater _sessionObserver;

    private bool _frozen;
    private readonly SessionType _sessionType;

    private IDataObjectBase _currentMasterToSessionSync;

    private BooleanDataObject _sessionFrozenDataObject;
    private U32DataObject _masterFrozenSessionsCount;

    /// <summary>
    /// Occurs before apply
    /// </summary>
    public event DataObjectSessionEventDelegate PreApplyEvent;

    /// <summary>
    /// Occurs after apply
    /// </summary>
    public event DataObjectSessionEventDelegate PostApplyEvent;

    /// <summary>
    /// Occurs before revert
    /// </summary>
    public event DataObjectSessionEventDelegate PreRevertEvent;

    /// <summary>
    /// Occurs after revert
    /// </summary>
    public event DataObjectSessionEventDelegate PostRevertEvent;

    /// <summary>
    /// Occurs after freeze
    /// </summary>
    public event DataObjectSessionEventDelegate PostFreezeEvent;

    /// <summary>
    /// Occurs before freeze
    /// </summary>
    public event DataObjectSessionEventDelegate PreFreezeEvent;

    /// <summary>
    /// Construct a session with the indicated type
    /// </summary>
    /// <param name="sessionType">Type of session</param>
    /// <param name="session">DataObject toplevel treenode containing all hierarchy entries (ConfigurationData)</param>
    public DataObjectSession( SessionType sessionType, IDataObjectToplevelTreenode session )
    {
      _session = session;
      _sessionType = sessionType;

      _masterObserver = new WritePropagater( MasterObserver ) { Enabled = true };
      _sessionObserver = new WritePropagater( SessionObserver ) { Enabled = true };

      _sessionFrozenDataObject = _session.FindDataObject( "SessionState.SessionFrozen" ) as BooleanDataObject;
    }

    /// <summary>
    /// Create a session using the supplied master data
    /// </summary>
    /// <param name="master">DataObject toplevel treenode containing all hierarchy entries (ConfigurationData)</param>
    /// <exception cref="InvalidOperationException">Thrown if this session is disposed.</exception>
    public void Connect( IDataObjectToplevelTreenode master )
    {
      DbC.RequireNotDisposed( this, _disposed );

      _master = master;

      _masterFrozenSessionsCount = _master.FindDataObject( "SessionState.FrozenSessionsCount" ) as U32DataObject;

      // A null master parent makes DoConnect start at the master root; the hint starts empty.
      IDataObjectTreeNode dummy = null;
      DoConnect( _session, null, ref dummy );

      // Rules need the values copied from the master, so they are calculated only after DoConnect
      // has run.
      _session.InitialCalculateRules();   // session var values must already be initialized by copy from master; calculate for the session now
    }

    /// <summary>
    /// Reinitialize everything from _master to _session after all custom paths have been set.
    /// <see cref="SetCustomDataObjectPath"/>
    /// </summary>
    public void ReinitializeSession()
    {
      foreach( var masterentry in _master2SessionMap )
      {
        IDataObjectBase master = masterentry.Key;
        foreach( IDataObjectBase session in masterentry.Value )
          CopyMasterToSession( master, session );
      }

      _session.InitialCalculateRules();   // session var values must already be initialized by copy from master; calculate for the session now
    }

    /// <summary>
    /// Get flags which need to be propagated from master to session
    /// </summary>
    private EDataObjectFlags GetFlagsToPropagate( IDataObjectBase sessionObject )
    {
      EDataObjectFlags propFlags = EDataObjectFlags.WriteCommandActive | EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.DeviceAccessDenied;
      // An object with ApplicablePropagationInhibited keeps its own NotApplicable flag instead of
      // taking the master's.
      if( !sessionObject.ApplicablePropagationInhibited )
        propFlags |= EDataObjectFlags.NotApplicable;

      return propFlags;
    }

    private void CopyMasterToSession( IDataObjectBase master, IDataObjectBase session )
    {
      if( !session.IsRecord ) // ignore records, where flags are just unused
      {
        session.InitialVariantValue = master.VariantValue;
        EDataObjectFlags propFlags = GetFlagsToPropagate( session );

        // Bitwise merge: session flags outside the propagated set are kept, flags inside it are
        // taken from the master. For example, if only NotApplicable differs, the session ends up
        // with the master's NotApplicable bit and its own other bits.
        EDataObjectFlags newflags = (EDataObjectFlags)(
          (int)( ( session as IFlagsProvider ).FlagsEnum ) & ~(int)propFlags |                    //flags which must not be copied from the master
          (int)( ( master as IFlagsProvider ).FlagsEnum ) & (int)propFlags );                     //flags copied from the master
        session.Flags = new DataObjectFlagsValue( newflags );
      }
    }

    /// <summary>
    /// Find the associated master-DataObject for the supplied session-DataObject
    /// </summary>
    /// <param name="sessionObject">Session Dataobject</param>
    public IDataObjectBase FindMasterObject( IDataObjectBase sessionObject )
    {
      IDataObjectBase masterObject;
      if( _session2MasterMap.TryGetValue( sessionObject, out masterObject ) )
        return masterObject;

      return null;
    }

    /// <summary>
    /// Returns the toplevel tree node of the session
    /// </summary>
    public IDataObjectToplevelTreenode Session
    {
      [DebuggerStepThrough]
      get
      {
        DbC.RequireNotDisposed( this, _disposed );

        return _session;
      }
    }

    /// <summary>
    /// Is the session frozen?
    /// </summary>
    public bool Frozen
    {
      [DebuggerStepThrough]
      get
      {
        DbC.RequireNotDisposed( this, _disposed );

        return _frozen;
      }
    }

    private void SessionObserver( IDataObjectBase sessionDataObject, IPublishingReasons reason, object argument )
    {
      if( !sessionDataObject.IsRecord )  // ignore records, where flags are just unused
      {
        if( reason.ValueChanged || reason.FlagsChanged || reason.UnsynchronizedWritten )
        {
          if( sessionDataObject.BypassSessionManagement )
          {
            if( reason.ValueChanged || reason.UnsynchronizedWritten )
            {
              LogTrace.Trace( this, "Propagating session value change (session management bypass): " + sessionDataObject.Tag );

              // Bypassing objects write straight through to the master; an object without a
              // master keeps its value in the session.
              IDataObjectBase masterd;
              if( _session2MasterMap.TryGetValue( sessionDataObject, out masterd ) )
                masterd.VariantValue = sessionDataObject.VariantValue;
            }
          }
          else
          {
            // Changes to objects in the session state container are not tracked, so Apply and
            // Reset leave them alone.
            if( !( ( sessionDataObject.Parent as IDataObjectTreeNode ).Container is DefaultTrees.SessionStateContainer ) )
            {
              if( reason.ValueChanged || reason.UnsynchronizedWritten )
              {
                if( Log.IsEnabledFor.Trace( this ) )
                  LogTrace.Trace( this, "Session value changed: " + sessionDataObject.Tag + " " + sessionDataObject );

                // Writes made while copying from the master are not user edits and must not be
                // written back.
                if( _currentMasterToSessionSync != sessionDataObject )
                {
                  if( !_changedSessionObjects.Contains( sessionDataObject ) )
                    _changedSessionObjects.Add( sessionDataObject );
                }
              }
              else // ( reason.FlagsChanged )
              {
                if( Log.IsEnabledFor.Trace( this ) )
                  LogTrace.Trace( this, "Session Flags changed: " + sessionDataObject.Tag + " " + sessionDataObject );

                if( !_flagschangedSessionObjects.Contains( sessionDataObject ) )
                  _flagschangedSessionObjects.Add( sessionDataObject );
              }
            }
          }
        }
      }

      // Refresh causes are passed on to the master for every mapped object, including records and
      // objects that bypass session management.
      IDataObjectBase masterObject;
      if( _session2MasterMap.TryGetValue( sessionDataObject, out masterObject ) )
      {
        if( reason.PropagateAddRootRefreshCause )
          masterObject.AddRefreshCause( argument as IAttribute );

        if( reason.PropagateRemoveRootRefreshCause )
          masterObject.RemoveRefreshCause( argument as IAttribute );
      }
    }

    private void MasterObserver( IDataObjectBase masterDataObject, IPublishingReasons reason, object argument )
    {
      if( !masterDataObject.IsRecord )  // ignore records, where flags are just unused
      {
        if( reason.ValueChanged || reason.FlagsChanged ) // ignore RefreshDesired/Completed flags (only passed for record data sync)
        {
          var sessions = _master2SessionMap[masterDataObject];
          foreach( IDataObjectBase session in sessions )
          {
            // propagate variable value changes to all sessions, except frozen sessions with the exception mentioned below
            if( !_frozen || ( _frozen && ( !session.IsFreezable || session.BypassSessionManagement || !session.IsSourceSynchronized ) ) )
            {
              // Read before the value is written, because the write below can change the session
              // object's synchronization state.
              bool calculateRules = !session.IsSourceSynchronized;  // indicator used for rule calculation below, determines if session must calculate rules (if value is propagated right now or later when unfreeze occurs)

              // create flagsToPropagate with flags which need to be propagated from master to session:
              EDataObjectFlags propFlags = GetFlagsToPropagate( session );

              if( reason.ValueChanged )
              {
                EDataObjectFlags propPart = ( ( masterDataObject as IFlagsProvider ).FlagsEnum & propFlags );
                // Flags in the propagated set that the master has are set on the session; those
                // the master lacks are cleared. SessionModified is also cleared, since a value
                // taken from the master is not a user edit.
                EDataObjectFlags clearPart = (EDataObjectFlags)( ~(int)propPart & (int)propFlags );

                // Marks the session object whose write comes from the master, so SessionObserver
                // does not record that write as a user change to be applied back.
                _currentMasterToSessionSync = session;
                session.SetVariantValueAndFlags( masterDataObject.VariantValue, propPart, clearPart | EDataObjectFlags.SessionModified );
                _currentMasterToSessionSync = null;
              }
              else
              {
                EDataObjectFlags newflags = (EDataObjectFlags)(
                  (int)( ( session as IFlagsProvider ).FlagsEnum ) & ~(int)propFlags |                     //flags which must not be copied from the master
                  (int)( ( masterDataObject as IFlagsProvider ).FlagsEnum ) & (int)propFlags );            //flags copied from the master
                session.Flags = new DataObjectFlagsValue( newflags );
              }

              if( calculateRules )
                ( session.Parent as IDataObjectTreeNode ).CalculateRules( session );
            }
            else // Frozen && !AlwaysSynchronized
            {
              LogTrace.Trace( this, "NOT propagating master value change: " + masterDataObject.Tag );
              // The ValueChanged notification could not be processed because the session is frozen. To prevent a notification miss, the session object is remembered as "modified".
              if( !_changedSessionObjects.Contains( session ) )
                if ( reason.ValueChanged )
                  _changedSessionObjects.Add( session );
            }
          }
        }
      }
    }

    private void ConnectDataObjects( IDataObjectBase master, IDataObjectBase session )
    {
      DbC.RequireParameterNotNull( this, master );

      // first, copy current values from master to session:
      CopyMasterToSession( master, session );

      // Read-only session objects get the master's values once here, but they are not observed and
      // not mapped, so later master changes do not reach them.
      if( session.Writable )  // only writable objects are connected, read-only objects do not change from master to session anyway
      {
        session.AddListeningSubscriber( _sessionObserver );
        _session2MasterMap[session] = master;

        IDataObjectBase[] a, newa;
        // One master can feed several session objects, for example through custom paths. The
        // master gets its observer only once; later session objects are appended to its array.
        if( !_master2SessionMap.ContainsKey( master ) )
        {
          master.AddListeningSubscriber( _masterObserver );
          _master2SessionMap[master] = new IDataObjectBase[] { session };
        }
        else
        {
          a = _master2SessionMap[master];
          newa = new IDataObjectBase[a.Length + 1];
          a.CopyTo( newa, 0 );
          newa[a.Length] = session;
          _master2SessionMap[master] = newa;
        }
      }

      // Only non-attribute objects with refresh enabled ask the master to refresh.
      if( !session.IsAttribute && session.RefreshEnabled )
        master.RefreshDesired();
    }

    private void DoConnect( IDataObjectTreeNode sessionNode, IDataObjectTreeNode masterNodeParent, ref IDataObjectTreeNode startingHint )
    {
      LogTrace.Method.Enter( this, "Connect", _master.Name, _session.Name, sessionNode.BaseName );

      // Decorating stays set while the node is being connected and is cleared after its node state
      // has been calculated.
      sessionNode.Decorating = true;

      IDataObjectTreeNode masterNode;
      if( masterNodeParent == null )
      {
        masterNode = _master;
      }
      else
      {
        // The previous match is passed as a hint to speed up looking up the next sibling; the
        // shared hint only works if the session subnodes come in the same order as the master's.
        masterNode = masterNodeParent.GetSubnode( sessionNode.Name, startingHint );
        startingHint = masterNode;
      }

      IDataObjectBase masterDataObjectStartingHint = null;

      sessionNode.MasterTree = masterNode;

      foreach( IDataObjectManagement sessiond in sessionNode.DataObjects )
      {
        DataObjectReferenceValue masterTargetName = sessiond.SessionManagementBaseTarget;
        IDataObjectBase masterd = null;
        if( masterTargetName.Length != 0 )
        {
          // When there is no matching master node, a custom path is resolved from the master
          // parent node. A leading "^" element is dropped so the rest of the path is looked up
          // from there.
          if( masterNode == null )
          {
            if( masterTargetName.Value[0] == "^" ) //absolute path
            {
              string[] value = new string[masterTargetName.Value.Length - 1];
              Array.Copy( masterTargetName.Value, 1, value, 0, value.Length );

              masterTargetName = new DataObjectReferenceValue( value );
            }

            masterd = masterNodeParent.FindDataObject( masterTargetName ) as IDataObjectBase;
          }
          else
            masterd = masterNode.FindDataObject( masterTargetName ) as IDataObjectBase;

          // A custom path that does not resolve is a configuration error and fails at once.
          if( masterd == null )
            DbC.Fail( this, "Custom path master data object not found: " + masterTargetName );
        }
        else
        {
          if( masterNode != null )
          {
            masterd = masterNode.GetDataObject( sessiond.Name, masterDataObjectStartingHint );
            masterDataObjectStartingHint = masterd;
          }
        }
        if( masterd != null )
        {
          ConnectDataObjects( masterd, sessiond );
        }
        else
        {
          // An object without a master is still observed, so its edits are tracked, but it is
          // removed from the session-to-master map.
          sessiond.AddListeningSubscriber( _sessionObserver );
          _session2MasterMap.Remove( sessiond );
        }

        // Online sessions store device parameters to the device, and objects without a master to
        // the session. Offline sessions store to the session only objects that have no master and
        // are not device parameters.
        switch( _sessionType )
        {
          case SessionType.Online:
            if( sessiond.IsDeviceParameter )
              sessiond.StorageTargetIsDevice = true;
            if( masterd == null )
              sessiond.StorageTargetIsSession = true;
            break;

          case SessionType.Offline:
          default:
            if( masterd == null && !sessiond.IsDeviceParameter )
              sessiond.StorageTargetIsSession = true;
            break;
        }

        sessiond.ConvertToSessionObject();
      }

      IDataObjectTreeNode subSessionNodeStartingHint = null;
      foreach( IDataObjectTreeNode n in sessionNode.Subnodes )
      {
        DoConnect( n, masterNode, ref subSessionNodeStartingHint );

        // Record objects in a subnode are marked unmodified after connecting, because the initial
        // copy from the master is not a user edit.
        if( n.IsRecord )
        {
          foreach( IDataObjectBase recordd in n.DataObjects )
            recordd.IsSessionModified = false;
        }
      }

      sessionNode.CalculateNodeState();
      sessionNode.Decorating = false;
    }

    /// <summary>
    /// Disconnect the session - remove listeners from master DataObjects
    /// </summary>
    public void Disconnect()
    {
      LogTrace.Method.Enter( this, "Disconnect", _master.Name, _session.Name );

      DbC.RequireNotDisposed( this, _disposed );

      // Unfreezing first sets the frozen-session count on the master back before the links are
      // removed.
      if( _frozen )
        Unfreeze();

      // Every master was given the observer in ConnectDataObjects, records too.
      foreach( IDataObjectBase masterd in _master2SessionMap.Keys )
        masterd.RemoveListeningSubscriber( _masterObserver );

      foreach( IDataObjectBase sessiond in _session2MasterMap.Keys )
      {
        if( !sessiond.IsRecord )  // ignore records, where flags are just unused
        {
          sessiond.RemoveListeningSubscriber( _sessionObserver );

          // Refresh causes held on the master by this session object are removed, so the master
          // does not keep refreshing for a session that is gone.
          if( !sessiond.IsAttribute && !sessiond.StorageTargetIsSession && sessiond.RefreshEnabled && _session2MasterMap.ContainsKey( sessiond ) )
          {
            IDataObjectBase masterd = _session2MasterMap[sessiond];

            masterd.RemoveRefreshCause( sessiond );

            foreach( IAttribute attribute in sessiond.RootRefreshCauses )
              masterd.RemoveRefreshCause( attribute );
          }
        }
      }

      // The maps are cleared only after every observer has been removed, because the loops above
      // iterate over them.
      _master2SessionMap.Clear();
      _session2MasterMap.Clear();
    }

    /// <summary>
    /// Freeze the session.
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if this session is disposed or is already frozen</exception>
    public void Freeze()
    {
      LogTrace.Method.Enter( this, "Freeze", _master.Name, _session.Name );

      DbC.RequireNotDisposed( this, _disposed );
      DbC.Require( this, !_frozen, "Session is already frozen - cannot freeze again" );

      if( PreFreezeEvent != null )
        PreFreezeEvent( this );

      // Set between the Pre and Post events, so PreFreezeEvent handlers still see an unfrozen
      // session.
      _frozen = true;
      UpdateSessionState();

      if( PostFreezeEvent != null )
        PostFreezeEvent( this );
    }

    /// <summary>
    /// Unfreeze the session
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if this session is disposed or is not frozen</exception>
    public void Unfreeze()
    {
      LogTrace.Method.Enter( this, "Unfreeze", _master.Name, _session.Name );

      DbC.RequireNotDisposed( this, _disposed );
      DbC.Require( this, _frozen, "Session is not frozen - cannot unfreeze" );

      _frozen = false;
      UpdateSessionState();
    }

    private void UpdateSessionState()
    {
      if( _sessionFrozenDataObject != null )
        _sessionFrozenDataObject.Value = _frozen;

      // The master counts how many sessions are frozen. Each Freeze adds one and each Unfreeze
      // takes one away; Require checks stop a double freeze or unfreeze from counting twice.
      if( _masterFrozenSessionsCount != null )
      {
        if( _frozen )
          _masterFrozenSessionsCount.Value = _masterFrozenSessionsCount.Value + 1;
        else
          _masterFrozenSessionsCount.Value = _masterFrozenSessionsCount.Value - 1;
      }
    }

    /// <summary>
    /// Apply session value changes to the master instance.
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if this session is disposed</exception>
    [SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
    [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
    public void Apply()
    {
      DbC.RequireNotDisposed( this, _disposed );

      LogTrace.Method.Enter( this, "Apply", _master.Name, _session.Name );

      if( PreApplyEvent != null )
        PreApplyEvent( this );

      // If any object breaks its constraints, the invalid objects are listed and Apply fails
      // before anything is written to the master.
      if( !_session.AllMembersConstraintsSatisfied )
      {
        var visitor = new DataObjectCollectorVisitor( EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.ConstraintsSatisfied | EDataObjectFlags.NotApplicable | EDataObjectFlags.ConstraintsNotCalculatable, null );
        _session.VisitHierarchy( visitor );

        var sb = new StringBuilder( "Cannot apply - session is not valid. List of invalid DataObjects:\n" );

        foreach( IInstanceInfo info in visitor.GetDataObjects() )
        {
          sb.Append( info.InstanceName() );
          sb.Append( " (" );
          sb.Append( info.ContextInfo() );
          sb.Append( ")" );
          sb.Append( Environment.NewLine );
        }

        Log.Error( this, sb.ToString(), null );
        DbC.Fail( this, sb.ToString() );
      }

      // The lists are copied before iterating, because writing to master values can raise
      // notifications that change the tracked lists.
      List<IDataObjectBase> changed = new List<IDataObjectBase>( _changedSessionObjects );
      List<IDataObjectBase> flagschanged = new List<IDataObjectBase>( _flagschangedSessionObjects );

      //
      // changedobjects list contains all DataObject, which have write access in this session since last apply
      //
      foreach( IDataObjectBase sessiond in changed )
      {
        IDataObjectBase master;
        if( _session2MasterMap.TryGetValue( sessiond, out master ) )
        {
          // Objects without a master are still passed to SessionApply below, but no value is
          // copied for them.
          master.VariantValue = sessiond.VariantValue;

          // call collected SessionApply()
          ( master as IFlagsManagement ).SessionApply();
        }

        // call collected SessionApply()
        ( sessiond as IFlagsManagement ).SessionApply();
      }

      //
      // flagschanged list contains all DataObject, which have flag write access in this session since last apply
      //
      foreach( IDataObjectBase sessiond in flagschanged )
      {
        // call collected SessionApply()
        ( sessiond as IFlagsManagement ).SessionApply();
      }

      // Cleared only after all writes, so a failure part way through leaves the lists as they were
      // for another try.
      _changedSessionObjects.Clear();
      _flagschangedSessionObjects.Clear();

      if( PostApplyEvent != null )
        PostApplyEvent( this );
    }

    /// <summary>
    /// Revert session DataObjects to master DataObjects (or to defaults with RevertToDefault flag)
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if this session is disposed</exception>
    public void Reset()
    {
      DbC.RequireNotDisposed( this, _disposed );

      LogTrace.Method.Enter( this, "Reset", _master.Name, _session.Name );

      if( PreRevertEvent != null )
        PreRevertEvent( this );

      // The tracked lists are emptied before resetting; together with the disabled observer, the
      // reset writes are not tracked again.
      List<IDataObjectBase> objectstoreset = new List<IDataObjectBase>( _changedSessionObjects );
      _changedSessionObjects.Clear();
      objectstoreset.AddRange( _flagschangedSessionObjects );
      _flagschangedSessionObjects.Clear();

      _sessionObserver.Enabled = false;       //prevent this code from setting "modified"-Flag

      foreach( IDataObjectBase sessiond in objectstoreset )
      {
        if( Log.IsEnabledFor.Trace( this ) )
          LogTrace.Trace( this, "Resetting changed session object: " + sessiond.FullQualifiedName );

        IDataObjectBase masterd;
        if( _session2MasterMap.TryGetValue( sessiond, out masterd ) )
        {
          // RevertToDefault objects return to the master's default value, NoRevert objects keep
          // their value, and all others take the master's current value. Objects without a master
          // reset themselves.
          if( sessiond.RevertToDefault )
            sessiond.SetVariantValueAndFlags( masterd.DefaultValue, EDataObjectFlags.None, EDataObjectFlags.SessionModified );
          else if( !sessiond.NoRevert )
            sessiond.SetVariantValueAndFlags( masterd.VariantValue, EDataObjectFlags.None, EDataObjectFlags.SessionModified );
        }
        else
        {
          sessiond.SessionOnlyObjectReset();
        }
      }

      // Since the observer was off, nothing may have been added to the lists during the reset.
      DbC.Assert( this, _changedSessionObjects.Count == 0, "_changedSessionObjects contains items" );
      DbC.Assert( this, _flagschangedSessionObjects.Count == 0, "_flagschangedSessionObjects contains items" );

      _sessionObserver.Enabled = true;

      _changedSessionObjects.Clear();
      _flagschangedSessionObjects.Clear();

      if( PostRevertEvent != null )
        PostRevertEvent( this );
    } //Reset

    /// <summary>
    /// Marks all supplied dataObjects as applied to keep them from being reset
    /// </summary>
    /// <param name="dataObjects">DataObjects to be marked</param>
    public void DataObjectsApplied( params IDataObjectBase[] dataObjects )
    {
      // Objects that are not tracked are skipped. Only value changes are removed; flag changes
      // stay tracked.
      foreach( IDataObjectBase sessiond in dataObjects )
      {
        if( _changedSessionObjects.Contains( sessiond ) )
          _changedSessionObjects.Remove( sessiond );
      }
    }

    /// <summary>
    /// Dispose the session (not master)
    /// </summary>
    public void Dispose()
    {
      // The flag is set after Dispose(true), because Disconnect checks that the session is not yet
      // disposed.
      Dispose( true );
      _disposed = true;
    }

    /// <summary>
    /// Dispose the session (not master)
    /// </summary>
    /// <param name="disposing">true if we are disposing.  If false, then we are in a finalizer, so don't dispose any data members</param>
    [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
    void Dispose( bool disposing )
    {
      // A second Dispose does nothing, because _disposed is already set after the first.
      if( disposing && !_disposed )
      {
        // A session that was never connected has no master and nothing to disconnect.
        if( _master != null )
          Disconnect();
        _master = null;
        _session = null;
        _masterObserver = null;
        _sessionObserver = null;
        _currentMasterToSessionSync = null;
        _sessionFrozenDataObject = null;
        _masterFrozenSessionsCount = null;
        _changedSessionObjects = null;
        _flagschangedSessionObjects = null;
        _session2MasterMap = null;
        _master2SessionMap = null;
      }
    }

    string IInstanceInfo.ContextInfo()
    {
      return "Type: " + _sessionType + ", Master: " + _master.FullQualifiedName;
    }

    string IInstanceInfo.InstanceName()
    {
      return _session.FullQualifiedName.ToString();
    }
  }
}
