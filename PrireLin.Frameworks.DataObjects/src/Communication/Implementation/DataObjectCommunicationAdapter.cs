/*
 * Connects a data object tree to two device services: a device model communication server for
 * reads and writes, and a parameter monitoring server for cyclic values. On the implicit path,
 * tree events fill pending caches (monitors, unmonitors, context changes, writes), and
 * ProcessMonitorCache sends them as batched coroutine sequences when the dataset becomes stable.
 * Cyclic values come back through DeviceParameterValueNotification and are stored with
 * SetCommunicationDeviceValue, which keeps a value read from the device from being queued as a
 * write. The explicit path validates the objects, then runs read or write child sequences that
 * reserve client ids from _clientId and set the sequence result. Expected call order:
 * SetCommunicationServers, ConnectToTree, set both connection handles, EnableCommunication; then
 * DisableCommunication before DisconnectFromTree, and Dispose expects the monitoring caches to be
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.Communication.Implementation
{
    public partial class DataObjectCommunicationAdapter : ServiceBase,
        IDataObjectCommunicationAdapter
    {
        /// <summary>
        /// A pending context change. It keeps the context the device last knew, so that the old
        /// subscription can be named in the request.
        /// </summary>
        private class ContextChangedEntry
        {
            public readonly IDataObjectBase DataObject;
            /// <summary>
            /// The context the device last knew for this object. The new context is not stored
            /// here: ProcessMonitorCache reads it from the data object at flush time. So several
            /// context changes between two flushes become one request, from the first old context
            /// to the newest current one.
            /// </summary>
            public readonly IDictionary OldContext;

            public ContextChangedEntry(IDataObjectBase dataObject, IDictionary oldContext)
            {
                DataObject = dataObject;
                OldContext = oldContext;
            }
        }

        /// <summary>
        /// Raised by both the implicit and the explicit write sequence, only after a successful
        /// write response and before the per-item checks. The arguments carry the array the write
        /// sequence was given, which is the priority-sorted copy for implicit writes and for
        /// multiple explicit writes.
        /// </summary>
        public event EventHandler<DataObjectsWrittenEventArgs> DataObjectsWritten;


        /// <summary>
        /// Holds at most one entry per data object, because MonitorContextChanged skips objects
        /// that are already queued. ProcessMonitorCache consumes the list and clears it on every
        /// run that finds entries, including entries whose objects are no longer monitored.
        /// </summary>
        private readonly List<ContextChangedEntry> _toBeContextChanged = new List<ContextChangedEntry>();

        /// <summary>
        /// Main monitoring cache: for each monitored object it keeps the monitoring client id and
        /// the context last sent to the device. Monitor adds objects before any request is sent, so
        /// Contains is already true while a monitor is still pending. Enumeration yields entries
        /// whose Value is the data object, and GetDataObject maps a client id from a notification
        /// back to its object.
        /// </summary>
        private readonly MonitoredParametersCache _monitoredParameters = new MonitoredParametersCache();

        /// <summary>
        /// Monitors that were queued but not sent yet, each with its client id and description.
        /// Monitor adds an object here and to _monitoredParameters together, and Unmonitor removes
        /// it from both, so every entry here also has an entry in the main cache.
        /// </summary>
        private readonly MonitoredParametersDescriptionCache _toBeMonitored = new MonitoredParametersDescriptionCache();

        /// <summary>
        /// Unmonitors that were queued but not sent yet. Each entry keeps the client id and the
        /// context the device knows, so the request names the existing subscription. Monitor may
        /// remove an entry again when the same object is monitored with an equal context before the
        /// flush.
        /// </summary>
        private readonly MonitoredParametersDescriptionCache _toBeUnmonitored = new MonitoredParametersDescriptionCache();

        /// <summary>
        /// Queue of objects waiting for an implicit write. ImplicitWriteObject rejects duplicates,
        /// ExplicitDontWriteImplicit removes objects that an explicit write takes over, and
        /// ProcessMonitorCache sends the whole queue as one sequence and then empties it.
        /// </summary>
        private readonly List<IDataObjectBase> _writeObjects = new List<IDataObjectBase>();

        private readonly string _sequenceDomainName;

        private IMessagingServer _messaging;

        // Used in SetCommunicationDeviceValue to prevent loops
        private IDataObjectBase _currentlyWritingDataObject;

        /// <summary>
        /// Receives monitor, unmonitor, context-change and invalidation requests, all on the
        /// monitoring connection handle. Reads and writes go to _explicitDmCommServer on the
        /// explicit handle instead. Both servers are set by SetCommunicationServers and set to null
        /// by DisconnectFromTree.
        /// </summary>
        private IDeviceParameterMonitoringServer _monitoringServer;

        /// <summary>
        /// Set by ConnectToTree and cleared by DisconnectFromTree. Besides being the source of tree
        /// events, it also gates DeviceParameterValueNotification, which ignores incoming values
        /// while this field is null.
        /// </summary>
        private IDataObjectToplevelTreenode _treeNode;

        private IDeviceModelCommunicationServer _explicitDmCommServer;
        /// <summary>
        /// Receives forwarded progress notifications for multiple reads and writes. Each explicit
        /// request sequence requires it to be non-null before it starts, even though the child read
        /// and write sequences do not use it.
        /// </summary>
        private IExplicitDataObjectCommunicationClient _explicitClient;

        /// <summary>
        /// Counter for explicit read and write client ids. Each request reserves one id per object
        /// and moves the counter past the block. It starts at 0 and is only ever increased in this
        /// class.
        /// </summary>
        private int _clientId;

        private ConnectionHandle _explicitConnectionHandle;
        private ConnectionHandle _monitoringConnectionHandle;

        #region Properties

        /// <summary>
        /// Handle for explicit reads and writes. If it is null, explicit reads and writes skip the
        /// request and report ConnectionNotOpenException. Implicit writes do not have that path:
        /// their sequence requires the handle through DbC.
        /// </summary>
        public ConnectionHandle ConnectionHandle
        {
            get { return _explicitConnectionHandle; }
            set
            {
                LogTrace.Trace(this, "New ConnectionHandle: " + (value != null ? value.ToString() : "<null>"));
                _explicitConnectionHandle = value;
            }
        }

        /// <summary>
        /// Handle used for all requests to the monitoring server. The monitor, unmonitor and
        /// context-change sequences require it through DbC, so it must be set before the first
        /// ProcessMonitorCache that has pending entries.
        /// </summary>
        public ConnectionHandle MonitoringConnectionHandle
        {
            get { return _monitoringConnectionHandle; }
            set
            {
                LogTrace.Trace(this, "New MonitoringConnectionHandle: " + (value != null ? value.ToString() : "<null>"));
                _monitoringConnectionHandle = value;
            }
        }

        protected string SequenceDomainName
        {
            get { return _sequenceDomainName; }
        }

        private bool _communicationEnabled;

        /// <summary>
        /// True from the end of EnableCommunication until the start of DisableCommunication.
        /// Disable clears it before unmonitoring, so the flag is already false while the last
        /// unmonitor requests are being sent.
        /// </summary>
        public bool CommunicationEnabled
        {
            get { return _communicationEnabled; }
        }

        public bool ImplicitCommunicationSuspended
        {
            get { return false; }
        }

        /// <summary>
        /// Builds a new array from the main cache on every call, in the cache's enumeration order.
        /// It includes objects whose monitor request has not been sent yet, because Monitor adds
        /// them to the cache right away.
        /// </summary>
        protected IDataObjectBase[] MonitoredDataObjects
        {
            get
            {
                List<IDataObjectBase> doList = new List<IDataObjectBase>();
                foreach (DictionaryEntry e in _monitoredParameters)
                {
                    doList.Add((IDataObjectBase) e.Value);
                }
                return doList.ToArray();
            }
        }

        public int WriteOperationsInProgress
        {
            get { return 0; }
        }

        #endregion

        /// <summary>
        /// The sequence domain name is given to every SequenceContext made by
        /// CreateSequenceContext.
        /// </summary>
        public DataObjectCommunicationAdapter(string sequenceDomainName)
        {
            _sequenceDomainName = sequenceDomainName;
        }

        /// <summary>
        /// Must run before ConnectToTree, which requires the explicit server. DisconnectFromTree
        /// sets both servers to null again, so connecting a tree a second time needs another call
        /// to this method first.
        /// </summary>
        public void SetCommunicationServers(IDeviceModelCommunicationServer explicitCommServer,
                                            IDeviceParameterMonitoringServer monitoringServer)
        {
            _explicitDmCommServer = explicitCommServer;
            _monitoringServer = monitoringServer;
        }

        /// <summary>
        /// Each call creates a new client and subscribes this adapter's read and write progress
        /// handlers to it. The adapter keeps no reference to the returned client. Progress that
        /// arrives through it is forwarded to _explicitClient.
        /// </summary>
        public DeviceModelCommunicationClient GetDeviceModelCommunicationClient()
        {
            DeviceModelCommunicationClient dmCommClient = new DeviceModelCommunicationClient();

            dmCommClient.ReadMultipleProgressNotification += ReadMultipleProgressNotification;
            dmCommClient.WriteMultipleProgressNotification += WriteMultipleProgressNotification;

            return dmCommClient;
        }

        /// <summary>
        /// Each call creates a new client wired to DeviceParameterValueNotification, which is the
        /// only way cyclic monitoring values reach the data objects. The adapter keeps no reference
        /// to the returned client.
        /// </summary>
        public DeviceParameterMonitoringClient GetDeviceParameterMonitoringClient()
        {
            DeviceParameterMonitoringClient monitoringClient = new DeviceParameterMonitoringClient();

            monitoringClient.DeviceParameterValueNotification += DeviceParameterValueNotification;

            return monitoringClient;
        }

        public void SetExplicitClient(IExplicitDataObjectCommunicationClient client)
        {
            _explicitClient = client;
        }

        public void SetMessagingServer(IMessagingServer messaging)
        {
            _messaging = messaging;
        }

        #region Connect/Disconnect/Enable/Disable

        /// <summary>
        /// Only attaches the tree. Monitoring starts with EnableCommunication, so the monitored
        /// cache must still be empty here.
        /// </summary>
        public virtual void ConnectToTree(IDataObjectToplevelTreenode treeNode)
        {
            LogTrace.Method.Enter(this, "ConnectToTree", treeNode);

            DbC.RequireParameterNotNull(this, treeNode);
            // A second ConnectToTree without a DisconnectFromTree in between fails here, so the
            // adapter serves one tree at a time.
            DbC.Require(this, _treeNode == null, "already a treeNode set");
            DbC.Require(this, _explicitDmCommServer != null, "no server set");

            _treeNode = treeNode;

            DbC.Require(this, _monitoredParameters.Count == 0, "_monitoredParameters is not empty in Connect()");

            LogTrace.Method.TerminateNormally(this, "ConnectToTree");
        }

        public virtual void DisconnectFromTree()
        {
            LogTrace.Method.Enter(this, "DisconnectFromTree");

            // Both the server and the tree must still be set, so calling DisconnectFromTree twice,
            // or without a connect first, fails this contract.
            DbC.RequireMemberNotNull(this, _explicitDmCommServer);
            DbC.RequireMemberNotNull(this, _treeNode);

            // Only DisableCommunication removes the tree event handler and unmonitors objects.
            // This method just drops references, so DisableCommunication should run before it
            // while the servers are still available.
            _treeNode = null;
            _explicitDmCommServer = null;
            _monitoringServer = null;

            LogTrace.Method.TerminateNormally(this, "DisconnectFromTree");
        }

        /// <summary>
        /// Starts monitoring for every device or storage-target-device object in the tree that is
        /// refresh-enabled, not virtual, and not access-denied. The monitors are only queued and go
        /// out with the next ProcessMonitorCache.
        /// </summary>
        public void EnableCommunication()
        {
            LogTrace.Method.Enter(this, "EnableCommunication");

            DbC.RequireMemberNotNull(this, _explicitDmCommServer);
            DbC.RequireMemberNotNull(this, _treeNode);

            // From here on every tree event goes through TreeElementEventNotification. The
            // matching unsubscribe is in DisableCommunication, which is the only place that
            // removes this handler.
            _treeNode.TreeElementEvent += TreeElementEventNotification;

            // The visitor collects objects by these flags. The loop below applies the refresh,
            // virtual and access checks, which the visitor does not do.
            DataObjectCollectorVisitor visitor = new DataObjectCollectorVisitor(EDataObjectFlags.Device | EDataObjectFlags.StorageTargetDevice,
                                                                                EDataObjectFlags.None, null);
            _treeNode.VisitHierarchy(visitor);

            foreach (IDataObjectBase dataObject in visitor.GetDataObjects())
            {
                // Monitor requires the object not to be monitored yet. That holds here, because
                // ConnectToTree requires an empty cache and DisableCommunication checks that it
                // left the cache empty. Monitor also skips objects whose context sets
                // IgnoreImplicitCommunication, so not every object that passes this test ends up
                // in the cache.
                if (!dataObject.IsVirtualDeviceParameter &&
                    dataObject.RefreshEnabled &&
                    !dataObject.IsDeviceAccessDenied)
                {
                    Monitor( dataObject );
                }
            }

            _communicationEnabled = true;

            LogTrace.Method.TerminateNormally(this, "EnableCommunication");
        }

        /// <summary>
        /// Stops tree notifications first, then unmonitors every monitored object. A copy of the
        /// list is used, because Unmonitor changes _monitoredParameters. The pending unmonitors are
        /// sent right away, since no DatasetStable event will follow.
        /// </summary>
        public void DisableCommunication()
        {
            LogTrace.Method.Enter(this, "DisableCommunication");

            DbC.RequireMemberNotNull(this, _explicitDmCommServer);
            DbC.RequireMemberNotNull(this, _treeNode);

            // The flag is cleared before the handler is removed and before the unmonitors, so
            // readers never see it true while monitoring is being torn down.
            _communicationEnabled = false;

            _treeNode.TreeElementEvent -= TreeElementEventNotification;

            List<IDataObjectBase> monitoredObjects = new List<IDataObjectBase>(_monitoredParameters.Count);
            IDataObjectBase dataObject;
            foreach (DictionaryEntry entry in _monitoredParameters)
            {
                dataObject = entry.Value as IDataObjectBase;
                monitoredObjects.Add(dataObject);
            }
            foreach (IDataObjectBase monitoredObject in monitoredObjects)
            {
                Unmonitor(monitoredObject);
            }

            CheckMonitoredParametersCacheNotEmpty("Unmonitoring parameters did not work; _monitoredParameters",
                                                  _monitoredParameters);

            // Pending monitors are dropped here. Unmonitor has already removed the ones that were
            // never sent.
            _toBeMonitored.Clear();
            // ProcessMonitorCache also handles the other queues. Entries left in
            // _toBeContextChanged are dropped, because none of their objects is monitored any
            // more, while queued implicit writes in _writeObjects are sent in the same call. When
            // _toBeUnmonitored is empty, neither of these is flushed here.
            if (_toBeUnmonitored.Count > 0)
            {
                ProcessMonitorCache();
            }

            LogTrace.Method.TerminateNormally(this, "DisableCommunication");
        }

        public void SuspendImplicitCommunication()
        {
            LogTrace.Method.Enter(this, "SuspendImplicitCommunication");
            DbC.Fail(this, "Not implemented");
        }

        public void ResumeImplicitCommunication()
        {
            LogTrace.Method.Enter(this, "ResumeImplicitCommunication");
            DbC.Fail(this, "Not implemented");
        }

        #endregion

        #region TreeElement Event Notification Logic

        /// <summary>
        /// Handler for all tree events. It keeps the monitoring caches and the implicit write queue
        /// in step with data object state changes. Nothing goes to the device here, except through
        /// ProcessMonitorCache when the dataset becomes stable.
        /// </summary>
        private void TreeElementEventNotification(IAttribute obj, IPublishingReasons reason, object arg)
        {
            // DatasetStable is tested first, so a reason that carries it never reaches the
            // synchronization branch, even if ValueChanged or ContextChanged is also set.
            if (reason.DatasetStable)
            {
                // must handle ‘DatasetStable’ reason separately, because dataset may
                // become stable but also changed
                DbC.Assert(this, !reason.RefreshDesired && !reason.NoRefreshDesired,
                           new LazyString("Reason has DatasetStable mixed with (No)RefreshDesired: ", reason));
                // Monitor, unmonitor, context-change and write requests gathered while the dataset
                // was changing are sent together only now. So many events become one batch per
                // request kind.
                ProcessMonitorCache();
            }
            else if (reason.RefreshDesired || reason.NoRefreshDesired ||
                     reason.ValueChanged || reason.FlagsChanged ||
                     reason.ContextChanged || reason.UnsynchronizedWritten)
            {
                // Synchronization
                IDataObjectBase dataObject = obj as IDataObjectBase;
                if (dataObject == null)
                {
                    DbC.Fail(this, "ImplicitDataObjectCommunicationAdapter only works with DataObjects that implement" +
                                   typeof(IDataObjectBase));
                }

                // Attributes are never monitored or written.
                if (dataObject.IsAttribute)
                    return;

                // Data object is a (storage) device parameter?
                if (dataObject.IsDeviceParameter && dataObject.StorageTargetIsDevice)
                {
                    // Virtual device parameters, and objects whose storage target is not the
                    // device, get no monitoring and no implicit writes. The event is simply
                    // dropped for them.
                    if (!dataObject.IsVirtualDeviceParameter)
                    {
                        if (!dataObject.IsDeviceAccessDenied)
                        {
                            // At most one branch of this chain runs per event, in this priority:
                            // RefreshDesired, NoRefreshDesired, FlagsChanged, ContextChanged. So
                            // when FlagsChanged and ContextChanged arrive in one reason, only the
                            // FlagsChanged branch runs.
                            if (reason.RefreshDesired)
                            {
                                DbC.Assert(this, !reason.NoRefreshDesired && !reason.ValueChanged &&
                                                 !reason.FlagsChanged && !reason.UnsynchronizedWritten,
                                           "invalid reason mix: " + reason);
                                // Monitor requires the object to be new, so this check makes
                                // repeated RefreshDesired events harmless.
                                if (!_monitoredParameters.Contains(dataObject))
                                {
                                    Monitor(dataObject);
                                }
                            }
                            else if (reason.NoRefreshDesired)
                            {
                                DbC.Assert(this, !reason.RefreshDesired && !reason.ValueChanged &&
                                                 !reason.FlagsChanged && !reason.UnsynchronizedWritten,
                                           "invalid reason mix: " + reason);
                                // Unmonitor requires the object to be in the cache. An object
                                // skipped by Monitor because of IgnoreImplicitCommunication is not
                                // in it, so NoRefreshDesired does nothing for that object.
                                if (_monitoredParameters.Contains(dataObject))
                                {
                                    Unmonitor(dataObject);
                                }
                            }
                            else if (reason.FlagsChanged)
                            {
                                DbC.Assert(this, !reason.RefreshDesired && !reason.NoRefreshDesired,
                                           "invalid reason mix: " + reason);
                                // A flag change may have turned RefreshEnabled on without a
                                // RefreshDesired reason, so monitoring starts here as well.
                                if (dataObject.RefreshEnabled && !_monitoredParameters.Contains(dataObject))
                                {
                                    Monitor(dataObject);
                                }
                            }
                            else if (reason.ContextChanged && _monitoredParameters.Contains(dataObject))
                            {
                                // Only monitored objects queue a context change. An unmonitored
                                // object needs none, because Monitor reads the current context
                                // when it runs. The argument must be the old context as an
                                // IDictionary; anything else fails one of these two Requires.
                                DbC.Require(this, (arg != null), "reason.ContextChanged is missing an argument");
                                IDictionary oldContext = arg as IDictionary;
                                DbC.Require(this, (oldContext != null), "reason.ContextChanged has a wrong argument (not IDictionary)");

                                MonitorContextChanged(dataObject, oldContext);
                            }

                            // This is checked separately from the refresh chain above, because one
                            // reason can carry both FlagsChanged or ContextChanged and
                            // ValueChanged.
                            if ((reason.ValueChanged || reason.UnsynchronizedWritten) && dataObject.IsDeviceWritable)
                            {
                                DbC.Assert(this, !reason.RefreshDesired && !reason.NoRefreshDesired,
                                           "invalid reason mix: " + reason);

                                // The write is only queued here. It is sent in ProcessMonitorCache
                                // after the dataset becomes stable.
                                ImplicitWriteObject(dataObject);
                            }
                        }
                        else
                        {
                            // Once device access is denied, a flags change stops monitoring. No
                            // new monitoring or writes are started for such objects.
                            if (reason.FlagsChanged)
                            {
                                // For access-denied objects this is the only reaction.
                                // RefreshDesired, ValueChanged and ContextChanged are all ignored,
                                // so such an object can leave monitoring here but never enter it
                                // through the event path.
                                DbC.Assert(this, !reason.RefreshDesired && !reason.NoRefreshDesired,
                                           "invalid reason mix: " + reason);
                                if (_monitoredParameters.Contains(dataObject))
                                {
                                    Unmonitor(dataObject);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the object as not confirmed by the device. Callers: newly monitored and
        /// unmonitored objects in ProcessMonitorCache, implicit writes with refresh type Implicit,
        /// and explicit reads of objects that were unsynchronized and not refresh-enabled.
        /// </summary>
        private void ResetSourceSynchronized(IDataObjectBase dataObject)
        {
            LogTrace.Method.Enter(this, "ResetSourceSynchronized", dataObject);

            // Records keep this state in RecordIsSourceSynchronized, so an object with IsRecord
            // set is cast to IRecordDataObjectBase. Every other object uses IsSourceSynchronized.
            if (dataObject.IsRecord)
                (dataObject as IRecordDataObjectBase).RecordIsSourceSynchronized = false;
            else
                dataObject.IsSourceSynchronized = false;

            LogTrace.Method.TerminateNormally(this, "ResetSourceSynchronized", dataObject);
        }

        #endregion

        #region Monitoring Logic

        /// <summary>
        /// Registers an object for cyclic monitoring and assigns its client id. The request to the
        /// device is deferred to ProcessMonitorCache. Objects whose context has
        /// IgnoreImplicitCommunication set to true are skipped entirely.
        /// </summary>
        private void Monitor(IDataObjectBase dataObject)
        {
            LogTrace.Method.Enter(this, "Monitor", dataObject);

            DbC.Require(this, !_monitoredParameters.Contains(dataObject),
                        "Monitor: Data object is already monitored: " + dataObject.FullQualifiedName);

            IDictionary context = dataObject.Context;

            // Object.Equals with a boxed true matches only a bool true. A missing entry that reads
            // as null, false, or any other value lets the object be monitored. Unmonitor and
            // ImplicitWriteObject repeat this same test.
            if (!Object.Equals(context["IgnoreImplicitCommunication"], true))
            {
                // Add returns the client id for the new entry. The object counts as monitored from
                // this point on, even though its request only goes out in ProcessMonitorCache.
                int id = _monitoredParameters.Add(dataObject);
                if (Log.IsEnabledFor.Trace(this))
                {
                    LogTrace.Trace(this, "Monitoring " + id + ": " + dataObject.FullQualifiedName);
                }
                // If an unmonitor for the same object and context is still pending, both cancel
                // out. The object keeps its old client id and context, and nothing is sent to the
                // device.
                if (_toBeUnmonitored.Contains(dataObject))
                {
                    DeviceParameterDescription desc2 = _toBeUnmonitored.GetDescription(dataObject);

                    // With a different context, the pending unmonitor stays and a new monitor with
                    // the new id is queued. Both requests are then sent.
                    if (desc2.Context.Equals(context))
                    {
                        // Gives back the id the device still uses for the existing subscription.
                        // The id that Add just returned is dropped, so cancelling an unmonitor
                        // never changes the client id the device sends values with.
                        _monitoredParameters.ChangeId(dataObject, _toBeUnmonitored.GetClientId(dataObject));
                        IDictionary oldContext = _toBeUnmonitored.GetContext(dataObject);
                        if (oldContext == null)
                            DbC.Fail(this, "No context for object: " + dataObject);
                        // Restores the context stored with the pending unmonitor. By the check
                        // above it is equal to the current context, so later unmonitors and
                        // context changes still describe the subscription the device knows.
                        _monitoredParameters.SetContext(dataObject, oldContext);
                        _toBeUnmonitored.Remove(dataObject);
                        return;
                    }
                }

                // Reached for a new object, or when the pending unmonitor had another context.
                // Example: an object with id 5 and context A is unmonitored, then monitored again
                // with context B before the flush. It gets a new id, say 9, and both requests go
                // out: the unmonitor (5, A) before the monitor (9, B).
                DeviceParameterDescription desc1 = new DeviceParameterDescription(dataObject.DeviceParameterName, context, id);
                _toBeMonitored.Add(dataObject, id, desc1);
            }

            LogTrace.Method.TerminateNormally(this, "Monitor");
        }

        /// <summary>
        /// Reverse of Monitor. A still-unsent monitor is simply dropped. Otherwise an unmonitor is
        /// queued with the context that was last sent to the device, not the current one.
        /// </summary>
        private void Unmonitor(IDataObjectBase dataObject)
        {
            LogTrace.Method.Enter(this, "Unmonitor", dataObject);

            // This must match the check in Monitor. An object skipped there was never added, and
            // the Require below would fail for it.
            if (!Object.Equals(dataObject.Context["IgnoreImplicitCommunication"], true))
            {
                DbC.Require(this, _monitoredParameters.Contains(dataObject),
                            "Unmonitor: Data object is not being monitored: " + dataObject.FullQualifiedName);

                // The context must be read before Remove, which discards it together with the
                // entry.
                IDictionary dictionary = _monitoredParameters.GetContext(dataObject);
                // Remove returns the client id the entry had. The unmonitor request must name that
                // same id, or the device could not match it to the subscription.
                int id = _monitoredParameters.Remove(dataObject);

                if (Log.IsEnabledFor.Trace(this))
                {
                    LogTrace.Trace(this, "Unmonitoring " + id + ": " + dataObject.FullQualifiedName);
                }

                // The device never saw this monitor request, so no unmonitor request is needed
                // either.
                if (_toBeMonitored.Contains(dataObject))
                {
                    _toBeMonitored.Remove(dataObject);
                    return;
                }
                else
                {
                    // The stored context is null only if none was ever set. ProcessMonitorCache
                    // sets it when the monitor is sent, and Monitor's cancel path restores it, so
                    // a sent subscription always has one.
                    if (dictionary == null)
                        DbC.Fail(this, "No monitored context available for data object: " + dataObject);
                    DeviceParameterDescription desc =
                        new DeviceParameterDescription(dataObject.DeviceParameterName, dictionary, id);
                    // The context is stored twice: inside the description and as a separate entry.
                    // Monitor compares the description's context and restores the separate one
                    // when it cancels this unmonitor.
                    _toBeUnmonitored.Add(dataObject, id, desc);
                    _toBeUnmonitored.SetContext(dataObject, dictionary);
                }
            }

            LogTrace.Method.TerminateNormally(this, "Unmonitor");
        }

        /// <summary>
        /// Queues one context change per object. A later change before ProcessMonitorCache is
        /// ignored, so the oldest context is kept as the one the device knows.
        /// </summary>
        private void MonitorContextChanged(IDataObjectBase dataObject, IDictionary oldContext)
        {
            LogTrace.Method.Enter(this, "MonitorContextChanged", dataObject, oldContext);

            // Repeats the caller's check, so unmonitored objects never enter the list and the
            // flush never has to describe a subscription that does not exist.
            if (_monitoredParameters.Contains(dataObject))
            {
                // Linear search over the pending entries. Because the first entry wins, a later
                // call for the same object keeps the oldest context.
                foreach (ContextChangedEntry entry in _toBeContextChanged)
                {
                    if (entry.DataObject == dataObject)
                    {
                        LogTrace.Method.TerminateNormally(this, "MonitorContextChanged");
                        return;
                    }
                }
                _toBeContextChanged.Add( new ContextChangedEntry(dataObject, oldContext));
            }

            LogTrace.Method.TerminateNormally(this, "MonitorContextChanged");
        }

        /// <summary>
        /// Queues an object for the next batched implicit write. An object whose value is being set
        /// from the device (_currentlyWritingDataObject) is skipped, so a value read back is not
        /// echoed as a write. Duplicates are also ignored.
        /// </summary>
        private void ImplicitWriteObject(IDataObjectBase dataObject)
        {
            LogTrace.Method.Enter(this, "ImplicitWriteObject", dataObject);

            // Unlike Monitor, which checks IgnoreImplicitCommunication once when monitoring
            // starts, this reads the object's current context each time a write is queued.
            if ((dataObject != _currentlyWritingDataObject) &&
                !Object.Equals(dataObject.Context["IgnoreImplicitCommunication"], true) &&
                !_writeObjects.Contains(dataObject))
            {
                _writeObjects.Add(dataObject);
            }

            LogTrace.Method.TerminateNormally(this, "ImplicitWriteObject");
        }

        /// <summary>
        /// Turns the pending caches into device requests. Order: context changes are resolved
        /// first, then unmonitor, context-change, monitor, and finally the implicit writes.
        /// </summary>
        private void ProcessMonitorCache()
        {
            LogTrace.Method.Enter(this, "ProcessMonitorCache");

            // Each list stays null when its cache is empty. A null list means that kind of request
            // is not sent in this run.
            List<DeviceParameterDescription> listOfMonitoredParameters = null;
            List<DeviceParameterDescription> listOfUnmonitoredParameters = null;
            List<DeviceParameterDescription> listOfContextChangedOldParameters = null;
            List<DeviceParameterDescription> listOfContextChangedNewParameters = null;

            // Do all context changes first

            if (_toBeContextChanged.Count > 0)
            {
                listOfContextChangedOldParameters = new List<DeviceParameterDescription>();
                listOfContextChangedNewParameters = new List<DeviceParameterDescription>();

                foreach( ContextChangedEntry entry in _toBeContextChanged)
                {
                    IDataObjectBase dataObject = entry.DataObject;

                    // The object may have been unmonitored after the context change was queued.
                    // Its entry is then dropped.
                    if (_monitoredParameters.Contains(dataObject))
                    {
                        // GetDescription returns null when no monitor is pending for the object,
                        // which is the case for subscriptions that were already sent.
                        DeviceParameterDescription toBeMonitored = _toBeMonitored.GetDescription(dataObject);
                        // A monitor that has not been sent yet just takes the new context. A
                        // separate context-change request would refer to a subscription the device
                        // does not know.
                        if (toBeMonitored != null)
                        {
                            // Combine the previous context change with the new context
                            DeviceParameterDescription parameter =
                                new DeviceParameterDescription(toBeMonitored.DeviceParameterName, dataObject.Context, toBeMonitored.ClientId);
                            // Keeps the pending monitor's client id and only swaps in the current
                            // context, so the queued request and the entry in _monitoredParameters
                            // still agree on the id.
                            _toBeMonitored.SetDescription(dataObject, parameter);
                        }
                        else
                        {
                            string name = dataObject.DeviceParameterName;
                            // The old and new descriptions share the monitoring id and differ only
                            // in context. Example: id 7 queued with old context A while the
                            // current context is C produces old (name, A, 7) and new (name, C, 7).
                            int id = _monitoredParameters.GetClientId(dataObject);

                            listOfContextChangedOldParameters.Add(
                                new DeviceParameterDescription(name, entry.OldContext, id));

                            IDictionary newContext = dataObject.Context;

                            listOfContextChangedNewParameters.Add(
                                new DeviceParameterDescription(name, newContext, id));
                            // The cache now holds the context sent to the device. A later
                            // Unmonitor uses it to describe the subscription.
                            _monitoredParameters.SetContext(dataObject, newContext);
                        }
                    }
                }
                // Cleared after the loop, including entries that were skipped because their object
                // is no longer monitored, so none of them is handled twice.
                _toBeContextChanged.Clear();
            }

            // Compile new list of monitored parameters

            if (_toBeMonitored.Count > 0)
            {
                listOfMonitoredParameters = new List<DeviceParameterDescription>();

                // This runs after the context-change loop, so a pending monitor whose description
                // was updated there is sent with the newest context.
                foreach (DictionaryEntry de in _toBeMonitored)
                {
                    IDataObjectBase dataObject = de.Value as IDataObjectBase;
                    DeviceParameterDescription parameter = _toBeMonitored.GetDescription(dataObject);

                    LogTrace.Method.Call(this, "ResetSourceSynchronized", dataObject);
                    // Newly monitored and unmonitored objects lose their synchronized state. Their
                    // values are not confirmed by the device until monitoring values arrive.
                    ResetSourceSynchronized(dataObject);
                    listOfMonitoredParameters.Add(parameter);
                    // After this line, the context in the main cache is the one the device is
                    // being asked to monitor. A later context change or unmonitor compares against
                    // it.
                    _monitoredParameters.SetContext(dataObject, parameter.Context);
                }
                _toBeMonitored.Clear();
            }

            // Compile new list of unmonitored parameters

            if (_toBeUnmonitored.Count > 0)
            {
                listOfUnmonitoredParameters = new List<DeviceParameterDescription>();

                // Unmonitors that Monitor cancelled are already gone from this cache, so only
                // subscriptions the device knows reach this list.
                foreach (DictionaryEntry de in _toBeUnmonitored)
                {
                    IDataObjectBase dataObject = de.Value as IDataObjectBase;
                    DeviceParameterDescription parameter = _toBeUnmonitored.GetDescription(dataObject);

                    LogTrace.Method.Call(this, "ResetSourceSynchronized", dataObject);
                    ResetSourceSynchronized(dataObject);
                    listOfUnmonitoredParameters.Add(parameter);
                }
                _toBeUnmonitored.Clear();
            }

            // Send device commands

            if (listOfUnmonitoredParameters != null)
            {
                // Unmonitor is sent first. This releases old subscriptions, including one replaced
                // by a Monitor with a different context, before new ones with the same name are
                // created.
                Sequence_UnmonitorDeviceParameters(CreateSequenceContext(),
                                                   listOfUnmonitoredParameters.ToArray());
            }

            // The old and new lists are filled as pairs in the loop above, so they always have the
            // same length.
            if ((listOfContextChangedNewParameters != null) && (listOfContextChangedNewParameters.Count > 0))
            {
                DbC.Assert(this, (listOfContextChangedOldParameters != null) &&
                                 (listOfContextChangedNewParameters.Count == listOfContextChangedOldParameters.Count),
                           "contextChangeOld / contextChangeNew size mismatch");
                // Each old and new pair names the same subscription, and the device side matches
                // them by index.
                Sequence_MonitoredDeviceParametersContextChanged(CreateSequenceContext(),
                                                                 listOfContextChangedOldParameters.ToArray(),
                                                                 listOfContextChangedNewParameters.ToArray());
            }

            if (listOfMonitoredParameters != null)
            {
                // Each kind of request gets its own new SequenceContext from
                // CreateSequenceContext, so one flush can start up to four separate sequences.
                SequenceContext context = CreateSequenceContext();
                Sequence_MonitorDeviceParameters( context,
                                                  listOfMonitoredParameters.ToArray());
            }

            if (_writeObjects.Count > 0)
            {
                // The copy is what the sequence receives. Changes to _writeObjects after this
                // point do not affect the batch being sent.
                IDataObjectBase[] writeObjects = _writeObjects.ToArray();
                if (Log.IsEnabledFor.Trace(this))
                {
                    foreach (IDataObjectBase dataObject in writeObjects)
                        LogTrace.Trace(this, "ProcessMonitorCache: writing " + dataObject.FullQualifiedName);
                }
                // The queue is copied and cleared before the sequence starts. Writes queued while
                // it runs go into the next batch.
                _writeObjects.Clear();
                Sequence_ImplicitWriteDataObjects(CreateSequenceContext(),
                                                  writeObjects);
            }

            LogTrace.Method.TerminateNormally(this, "ProcessMonitorCache");
        }

        #region Sequence: Monitor/Unmonitor/MonitorContextChanged

        // Data object command to device

        //-----------------------------------------------------------------
        [SequenceImplementationFoundAttribute(SequenceSynchronizationType.Reentrant)]
        private void Sequence_ImplicitWriteDataObjects_Proxy_3119F54E(SequenceContext context)
        {
            // Proxy called when the sequence runs or resumes. It unpacks SequenceParameters in the
            // order the starter method packed them. Each proxy in this class follows the same
            // pattern.
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ImplicitWriteDataObjects_Impl_3119F54E(context, (IDataObjectBase[]) sequenceParameters[0]);
        }
        private void Sequence_ImplicitWriteDataObjects(SequenceContext context, IDataObjectBase[] dataObjects)
        {
            // Starter: a null context is replaced with a new one, and a disposed context throws.
            // The proxy is stored in ContextInformation and the arguments are packed into an
            // object array for CoRoutine.ExecuteSequence. All the other starter methods here
            // follow the same steps.
            SequenceFunction func = Sequence_ImplicitWriteDataObjects_Proxy_3119F54E;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { dataObjects } );
        }
        //-----------------------------------------------------------------
        private void Sequence_ImplicitWriteDataObjects_Impl_3119F54E( SequenceContext context, IDataObjectBase[] dataObjects )
        {
            // All locals are declared at the top, so they can be saved to the context's object
            // stack when the coroutine suspends and restored on resume.
            IDataObjectBase[] writeObjects = null;
            DeviceParameterValue[] parameters = null;
            int paramsIndex = 0;
            IDataObjectBase writeObject = null;
            CoDIADeviceValue deviceValue = default(CoDIADeviceValue);
            int clientId = 0;
            DeviceParameterValue parameter = null;
            DeviceModelCommunicationClientData.WriteDeviceParametersResponse response = null;
            int paramCount = 0;
            DeviceParameterValue devReq = null;
            DeviceParameterValue desc = null;
            DeviceParameterValue[] devDescriptions = null;
            int resultCount = 0;
            IDataObjectBase dataObject = null;

            // Resumable coroutine body: ExecutionPosition says where to continue. Position 0 is a
            // fresh start, 1 resumes after the device write, and 2 resumes after the
            // Sequence_DataObjectsWritten child.
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // On resume, the locals are popped in exactly the reverse of the push order in the
            // suspended block below. Adding, removing or reordering a local needs the same change
            // in both places, or the casts will fail or restore the wrong values.
            if( position != 0 )
            {
                dataObject = (IDataObjectBase) context.PopObject();
                resultCount = (int) context.PopObject();
                devDescriptions = (DeviceParameterValue[]) context.PopObject();
                desc = (DeviceParameterValue) context.PopObject();
                devReq = (DeviceParameterValue) context.PopObject();
                paramCount = (int) context.PopObject();
                response = (DeviceModelCommunicationClientData.WriteDeviceParametersResponse) context.PopObject();
                parameter = (DeviceParameterValue) context.PopObject();
                clientId = (int) context.PopObject();
                deviceValue = (CoDIADeviceValue) context.PopObject();
                writeObject = (IDataObjectBase) context.PopObject();
                paramsIndex = (int) context.PopObject();
                parameters = (DeviceParameterValue[]) context.PopObject();
                writeObjects = (IDataObjectBase[]) context.PopObject();
            }
            // Only three resume points exist, so a position above 2 means the sequence already ran
            // to completion.
            if( position > 2 ) throw( new ExecutionFinishedException() );

            bool suspended = false;

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_ImplicitWriteDataObjects", context, dataObjects);
                // Implicit writes have no ConnectionNotOpen path. A missing server or connection
                // handle fails these contracts, which the explicit write sequence handles by
                // reporting ConnectionNotOpenException instead.
                DbC.Require(this, _explicitDmCommServer != null, "Cannot operate without device model comm server");
                DbC.RequireMemberNotNull(this, _explicitConnectionHandle);
                // Objects are sent in ascending WritePriority order. SortByWritePriority returns a
                // sorted copy, so the caller's array is left as it was.
                writeObjects = SortByWritePriority(dataObjects);

                parameters = new DeviceParameterValue[writeObjects.Length];
                // Builds one request entry per object, in priority order. Index i of parameters
                // and of writeObjects always refer to the same object.
                for (paramsIndex = 0; paramsIndex < writeObjects.Length; ++paramsIndex)
                {
                    writeObject = writeObjects[paramsIndex];
                    // CommunicationDeviceValue supplies both the value and the context sent with
                    // it, so an implicit write always uses the object's own current context.
                    deviceValue = writeObject.CommunicationDeviceValue;

                    // An object that is not cyclically monitored is written with client id 0. A
                    // monitored one reuses its monitoring id, so the device side can relate the
                    // write to the subscription.
                    clientId = 0;
                    if (_monitoredParameters.Contains(writeObject))
                        clientId = _monitoredParameters.GetClientId(writeObject);
                    parameter = new DeviceParameterValue(writeObject.DeviceParameterName,
                                                         deviceValue.Context, clientId,
                                                         deviceValue.Value);
                    parameters[paramsIndex] = parameter;

                    // Indicate that a write operation is now active
                    (writeObject as IDataObjectManagement).WriteCommandStarted();
                }

                // Implicit writes always pass clientRef 0, so they never take part in
                // multiple-write progress notifications.
                _explicitDmCommServer.WriteDeviceParametersRequest(context.RequestIdentifier,
                                                                   _explicitConnectionHandle, 0, parameters);

                context.Yield();
                // WaitForResponse returns true when the coroutine must suspend. Otherwise the
                // response is already there, and the code goes straight on to the next block in
                // the same call.
                suspended = context.WaitForResponse(1);
                if( !suspended ) context.BreakAfterYield = true;
            }

            // A resume at position 1 and an immediate response both enter here. Skipping this
            // block on resume would leave the objects in the write-active state forever.
            if( !suspended && position <= 1 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

                DbC.Assert(this, context.ExecutionResult.Result is DeviceModelCommunicationClientData.WriteDeviceParametersResponse,
                           "WriteDeviceParametersRequest: Received wrong response class: " +
                           context.ExecutionResult.Result);

                response = context.ExecutionResult.Result as DeviceModelCommunicationClientData.WriteDeviceParametersResponse;

                // On failure, neither the event is raised nor the per-item checks run. The objects
                // still pass through Sequence_DataObjectsWritten and WriteCommandFinished below.
                if (context.ExecutionResult.IsSuccessful())
                {
                    // A successful response must carry exactly one item per request entry, in the
                    // same order. The loop below relies on that.
                    DbC.Assert(this, (parameters.Length == response.DeviceParameters.Length),
                               "wrong number of response values: " +
                               response.DeviceParameters.Length + " instead of " + parameters.Length);

                    // DataObjectsWritten is raised only on overall success, and before the
                    // per-item checks.
                    if (DataObjectsWritten != null)
                        DataObjectsWritten(this, new DataObjectsWrittenEventArgs(writeObjects));

                    for (paramCount = 0; paramCount < parameters.Length; ++paramCount)
                    {
                        // This checks the response's global code once per item. It does not read
                        // an individual result code.
                        DbC.Assert(this, response.ResponseCode.IsSuccess(),
                                   "Sequence_WriteDataObjects: Global result is success but individual result is an exception!",
                                   response.ResponseCode);

                        // Response item i must echo request item i in name, context and client id.
                        // For monitored objects that id is the monitoring id, and otherwise it is
                        // 0.
                        devReq = parameters[paramCount];
                        desc = response.DeviceParameters[paramCount];
                        DbC.Assert(this, (devReq.DeviceParameterName == desc.DeviceParameterName),
                                   "DeviceParameterName mismatch: " +
                                   desc.DeviceParameterName + " instead of " + devReq.DeviceParameterName);
                        DbC.Assert(this, devReq.Context.Equals(desc.Context), "Communication context mismatch!");
                        DbC.Assert(this, desc.ClientId == devReq.ClientId,
                                   "Client ID mismatch: " + desc.ClientId + " instead of " + devReq.ClientId);
                    }
                }

                // Falls back to the request values when the response has no array or a different
                // length. Sequence_DataObjectsWritten then always gets one entry per written
                // object.
                devDescriptions = parameters;
                if (response.DeviceParameters != null && response.DeviceParameters.Length == writeObjects.Length)
                    devDescriptions = response.DeviceParameters;

                // The child runs with implicitWrite true. It resets synchronized state for entries
                // with refresh type Implicit, and asserts that no entry has refresh type
                // NonRefresh.
                Sequence_DataObjectsWritten(context.NewChild(), writeObjects, devDescriptions, true);

                context.Yield();
                suspended = context.WaitForResponse(2);
                if( !suspended ) context.BreakAfterYield = true;
            }

            // Suspended state is saved in the reverse order of the pops above. The original
            // argument is written back into SequenceParameters so that the proxy can pass it again
            // on resume.
            if( suspended )
            {
                context.PushObject(writeObjects );
                context.PushObject(parameters );
                context.PushObject( paramsIndex );
                context.PushObject( writeObject );
                context.PushObject( deviceValue );
                context.PushObject( clientId );
                context.PushObject( parameter );
                context.PushObject( response );
                context.PushObject( paramCount );
                context.PushObject( devReq );
                context.PushObject( desc );
                context.PushObject(devDescriptions );
                context.PushObject( resultCount );
                context.PushObject( dataObject );
                context.SequenceParameters[ 0 ] = dataObjects;
                return;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            // Every object that had WriteCommandStarted is finished here, whether the write
            // succeeded or failed. This clears IsWriteCommandActive, which
            // DeviceParameterValueNotification checks.
            for( resultCount = 0; resultCount < writeObjects.Length; ++resultCount )
            {
                // Indicate that a write operation is now inactive
                dataObject = writeObjects[resultCount];
                (dataObject as IDataObjectManagement).WriteCommandFinished();
            }
            // The object stack was not pushed on this path, so the finished sequence leaves
            // nothing on it.
            LogTrace.Method.TerminateNormally(this, "Sequence_ImplicitWriteDataObjects");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #region Monitor/Unmonitor
        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_MonitorDeviceParameters_Proxy_EB364170(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_MonitorDeviceParameters_Impl_EB364170(context, (DeviceParameterDescription[]) sequenceParameters[0]);
        }
        private void Sequence_MonitorDeviceParameters(SequenceContext context, DeviceParameterDescription[] deviceParameters)
        {
            SequenceFunction func = Sequence_MonitorDeviceParameters_Proxy_EB364170;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { deviceParameters } );
        }
        //-----------------------------------------------------------------
        private void Sequence_MonitorDeviceParameters_Impl_EB364170( SequenceContext context, DeviceParameterDescription[] deviceParameters )
        {
            // Single resume point: position 0 sends the request, and position 1 checks the
            // response. No locals need to survive suspension, so only the argument is written
            // back.
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_MonitorDeviceParameters", context, deviceParameters);

                // This sequence only checks the monitoring connection handle. The objects were
                // already added to _monitoredParameters before it was started.
                DbC.RequireMemberNotNull(this, _monitoringConnectionHandle);

                _monitoringServer.MonitorDeviceParametersRequest(context.RequestIdentifier,
                                                                 _monitoringConnectionHandle, deviceParameters);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    // The argument is written back so the proxy can pass it again when the
                    // sequence resumes at position 1.
                    context.SequenceParameters[0] = deviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

            // Only the response class is checked. The response code is not evaluated here, and the
            // objects stay in the cache either way.
            DbC.Assert(this, context.ExecutionResult.Result is DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse,
                       "MonitorDeviceParametersRequest: Received wrong response class: " +
                       context.ExecutionResult.Result);

            LogTrace.Method.TerminateNormally(this, "Sequence_MonitorDeviceParameters");

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_UnmonitorDeviceParameters_Proxy_C831DBB8(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_UnmonitorDeviceParameters_Impl_C831DBB8(context, (DeviceParameterDescription[]) sequenceParameters[0]);
        }
        private void Sequence_UnmonitorDeviceParameters(SequenceContext context, DeviceParameterDescription[] deviceParameters)
        {
            SequenceFunction func = Sequence_UnmonitorDeviceParameters_Proxy_C831DBB8;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { deviceParameters } );
        }
        //-----------------------------------------------------------------
        private void Sequence_UnmonitorDeviceParameters_Impl_C831DBB8( SequenceContext context, DeviceParameterDescription[] deviceParameters )
        {
            // Same shape as the monitor sequence. Unmonitor already removed the objects from
            // _monitoredParameters before this request is sent.
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_UnmonitorDeviceParameters", context, deviceParameters);

                DbC.RequireMemberNotNull(this, _monitoringConnectionHandle);

                _monitoringServer.UnmonitorDeviceParametersRequest(context.RequestIdentifier,
                                                                   _monitoringConnectionHandle, deviceParameters);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    context.SequenceParameters[0] = deviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

            // As with monitoring, only the response class is asserted. No cache state depends on
            // the outcome.
            DbC.Assert(this, context.ExecutionResult.Result is DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse,
                       "UnmonitorDeviceParametersRequest: Received wrong response class: " +
                       context.ExecutionResult.Result);

            LogTrace.Method.TerminateNormally(this, "Sequence_UnmonitorDeviceParameters");

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        #endregion
        #region MonitoredDeviceParametersContextChanged
        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_MonitoredDeviceParametersContextChanged_Proxy_6EE502D1(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            // Two arrays are unpacked. They stay index-aligned because ProcessMonitorCache fills
            // them as pairs.
            Sequence_MonitoredDeviceParametersContextChanged_Impl_6EE502D1(context, (DeviceParameterDescription[]) sequenceParameters[0], (DeviceParameterDescription[]) sequenceParameters[1]);
        }
        private void Sequence_MonitoredDeviceParametersContextChanged(SequenceContext context, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters)
        {
            SequenceFunction func = Sequence_MonitoredDeviceParametersContextChanged_Proxy_6EE502D1;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { oldDeviceParameters, newDeviceParameters } );
        }
        //-----------------------------------------------------------------
        private void Sequence_MonitoredDeviceParametersContextChanged_Impl_6EE502D1( SequenceContext context, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters )
        {
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_MonitoredDeviceParametersContextChanged",
                                                   context, oldDeviceParameters, newDeviceParameters);

                DbC.RequireMemberNotNull(this, _monitoringConnectionHandle);

                // One request carries both arrays, so the device can move each subscription from
                // its old context to its new one without a separate unmonitor and monitor.
                _monitoringServer.MonitoredDeviceParametersContextChangedRequest(context.RequestIdentifier,
                                                                                 _monitoringConnectionHandle, oldDeviceParameters, newDeviceParameters);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    // Both arrays are written back, so a resumed call sees the same pairs.
                    context.SequenceParameters[0] = oldDeviceParameters;
                    context.SequenceParameters[1] = newDeviceParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

            DbC.Assert(this, context.ExecutionResult.Result is DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse,
                       "MonitoredDeviceParametersContextChangedRequest: Received wrong response class: " +
                       context.ExecutionResult.Result);

            LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredDeviceParametersContextChanged");

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        #endregion
        #endregion
        #endregion

        #region Notifications

        /// <summary>
        /// Applies cyclic values from the device. Failed entries and unknown client ids (for
        /// example after unmonitoring) are skipped.
        /// </summary>
        private void DeviceParameterValueNotification(ConnectionHandle handle, DeviceParameterValue[] deviceParameters)
        {
            LogTrace.Method.Enter(this, "DeviceParameterValueNotification", handle, deviceParameters);

            // Values that arrive after DisconnectFromTree are ignored completely, because there is
            // no tree to update.
            if (_treeNode != null)
            {
                DeviceParameterValue description;
                for (int i = 0; i < deviceParameters.Length; i++)
                {
                    description = deviceParameters[i];

                    // Entries with a failed result are skipped without a trace line. Only
                    // successful entries are matched to objects.
                    if ( description.Result.IsSuccess() )
                    {
                        // Returns null for ids that are no longer in the main cache, for example
                        // after Unmonitor removed the entry while values for the old subscription
                        // were still arriving.
                        IDataObjectBase dataObject = _monitoredParameters.GetDataObject( description.ClientId );
                        if( dataObject != null )
                        {
                            // A matching id with a different name would mean the cache and the
                            // device disagree about this subscription.
                            DbC.Assert(this, description.DeviceParameterName == dataObject.DeviceParameterName,
                                       new LazyString("Response DeviceParameterName does not match the DataObject's DeviceParameterName, received: ",
                                       description.DeviceParameterName, " instead of ", dataObject.DeviceParameterName));

                            // Values that arrive while a write is active are not applied, because
                            // they could overwrite the value being written. If the entry asks for
                            // a refresh, a new read is requested through the monitoring
                            // invalidation instead.
                            if (!dataObject.IsWriteCommandActive)
                            {
                                // The value is stored with the context from the notification, not
                                // the cached one. SetCommunicationDeviceValue makes sure the
                                // ValueChanged event this causes does not queue an implicit write.
                                SetCommunicationDeviceValue(dataObject, new CoDIADeviceValue(description.Data, description.Context));
                            }
                            else if (description.Context["RefreshType"] != null &&
                                     !CommunicationContext.RefreshType.NoRefresh.Equals(description.Context["RefreshType"]))
                            {
                                // Starts a separate invalidation for this object and its
                                // ReadParametersAfterWrite list. If RefreshType is missing or
                                // NoRefresh, the value is just dropped and no read is requested.
                                SequenceContext context = CreateSequenceContext();
                                IDataObjectBase[] dataObjects = { dataObject };
                                Sequence_MonitoredParametersInvalid( context, dataObjects);
                            }
                        }
                        else
                        {
                            LogTrace.Trace(this, "Implicit read response for invalid client ID (" +
                                   description.ClientId + "): " + description.DeviceParameterName + "[" +
                                   description.Context + "] -> " + description.Data);
                        }
                    }
                }
            }

            LogTrace.Method.TerminateNormally(this, "DeviceParameterValueNotification");
        }

        /// <summary>
        /// Forwards progress to the explicit client. _explicitClient must be set before a multiple
        /// read or write starts.
        /// </summary>
        private void ReadMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions)
        {
            LogTrace.Method.Enter(this, "ReadMultipleProgressNotification", handle, clientRef,
                                    totalTransactions, finishedTransactions);

            // clientRef is passed on unchanged. Implicit writes send 0, so progress with clientRef
            // 0 comes from single explicit requests or implicit writes.
            _explicitClient.ReadMultipleProgressNotification(clientRef, totalTransactions, finishedTransactions);

            LogTrace.Method.TerminateNormally(this, "ReadMultipleProgressNotification");
        }

        private void WriteMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions)
        {
            LogTrace.Method.Enter(this, "WriteMultipleProgressNotification", handle, clientRef,
                                    totalTransactions, finishedTransactions);

            // Same forwarding as for reads, to the write progress callback of the explicit client.
            _explicitClient.WriteMultipleProgressNotification(clientRef, totalTransactions, finishedTransactions);

            LogTrace.Method.TerminateNormally(this, "WriteMultipleProgressNotification");
        }

        #endregion

        #region Sequence: Explicit Device Access

        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_ReadDataObjectRequest_Proxy_C335193A(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ReadDataObjectRequest_Impl_C335193A(context, (IDataObjectBase) sequenceParameters[0]);
        }
        void IExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            SequenceFunction func = Sequence_ReadDataObjectRequest_Proxy_C335193A;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { dataObject } );
        }
        //-----------------------------------------------------------------
        private void Sequence_ReadDataObjectRequest_Impl_C335193A( SequenceContext context, IDataObjectBase dataObject )
        {
            // Holds the one-element array used for validation. It is pushed on suspend and popped
            // on resume, so the locals match on both sides of the resume point.
            IDataObjectBase[] dataObjects = null;

            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position != 0 )
                dataObjects = (IDataObjectBase[]) context.PopObject();
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_ReadDataObjectRequest", context, dataObject);

                DbC.Require(this, _explicitClient != null,
                                "Cannot operate without a client");

                // Wraps the single object in an array, so the same validation as for multiple
                // requests applies.
                dataObjects = new IDataObjectBase[] {dataObject};
                ExplicitCheckDataObjectsValid(dataObjects);

                // A single read passes clientRef 0 and stores the read value in the object. The
                // child sets the sequence result.
                Sequence_ExplicitReadDataObjects( context.NewChild(), 0, new IDataObjectBase[] { dataObject }, false, true);

                // This parent sequence only waits for the child. Resuming at position 1 just
                // finishes the sequence.
                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    // Pushed before the argument is written back. The pop at the start of the
                    // method reads it back on resume.
                    context.PushObject(dataObjects );
                    context.SequenceParameters[ 0 ] = dataObject;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.TerminateNormally(this, "Sequence_ReadDataObjectRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_ReadMultipleDataObjectsRequest_Proxy_D11E7FD9(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ReadMultipleDataObjectsRequest_Impl_D11E7FD9(context, (int) sequenceParameters[0], (IDataObjectBase[]) sequenceParameters[1]);
        }
        void IExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects)
        {
            SequenceFunction func = Sequence_ReadMultipleDataObjectsRequest_Proxy_D11E7FD9;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { clientRef, dataObjects } );
        }
        //-----------------------------------------------------------------
        private void Sequence_ReadMultipleDataObjectsRequest_Impl_D11E7FD9( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects )
        {
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_ReadMultipleDataObjectsRequest",
                                        context, clientRef, dataObjects);

                DbC.Require(this, _explicitClient != null,
                                "Cannot operate without a client");

                // Validation uses asserts on every object, including null checks, before any
                // request is built.
                ExplicitCheckDataObjectsValid( dataObjects);

                // With multiple and store both true, the child reports a
                // ReadMultipleDataObjectsResponse that carries clientRef, and it writes the read
                // values into the objects.
                Sequence_ExplicitReadDataObjects( context.NewChild(), clientRef,
                        dataObjects, true, true);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    // Both arguments are written back for the proxy. No locals are pushed, because
                    // this method declares none that must survive.
                    context.SequenceParameters[ 0 ] = clientRef;
                    context.SequenceParameters[ 1 ] = dataObjects;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.TerminateNormally(this, "Sequence_ReadMultipleDataObjectsRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_ReadDataObjectDeviceValueRequest_Proxy_3F69EA7A(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ReadDataObjectDeviceValueRequest_Impl_3F69EA7A(context, (IDataObjectBase) sequenceParameters[0]);
        }
        void IExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectDeviceValueRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            SequenceFunction func = Sequence_ReadDataObjectDeviceValueRequest_Proxy_3F69EA7A;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { dataObject } );
        }
        //-----------------------------------------------------------------
        private void Sequence_ReadDataObjectDeviceValueRequest_Impl_3F69EA7A( SequenceContext context, IDataObjectBase dataObject )
        {
            IDataObjectBase[] dataObjects = null;

            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position != 0 )
                dataObjects = (IDataObjectBase[]) context.PopObject();
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_ReadDataObjectDeviceValueRequest", context, dataObject);

                DbC.Require(this, _explicitClient != null, "Cannot operate without a client");

                dataObjects = new IDataObjectBase[] {dataObject};
                ExplicitCheckDataObjectsValid(dataObjects);

                // Reads the device value only: the object is not changed, and the raw device data
                // is returned.
                Sequence_ExplicitReadDataObjects(context.NewChild(), 0, new IDataObjectBase[] { dataObject }, false, false);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    // Same save order as the single read: the local array is pushed first, then
                    // the argument is written back.
                    context.PushObject(dataObjects);
                    context.SequenceParameters[ 0 ] = dataObject;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.TerminateNormally(this, "Sequence_ReadDataObjectDeviceValueRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_WriteDataObjectRequest_Proxy_20E1786B(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_WriteDataObjectRequest_Impl_20E1786B(context, (IDataObjectBase) sequenceParameters[0]);
        }
        void IExplicitDataObjectCommunicationServer.Sequence_WriteDataObjectRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            SequenceFunction func = Sequence_WriteDataObjectRequest_Proxy_20E1786B;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { dataObject } );
        }
        //-----------------------------------------------------------------
        private void Sequence_WriteDataObjectRequest_Impl_20E1786B( SequenceContext context, IDataObjectBase dataObject )
        {
            IDataObjectBase[] dataObjects = null;

            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position != 0 )
                dataObjects = (IDataObjectBase[]) context.PopObject();
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_WriteDataObjectRequest",
                                        context, dataObject);

                DbC.Require(this, _explicitClient != null,
                                "Cannot operate without a client");

                // The array exists for validation and for the push/pop symmetry. The child gets
                // its own new one-element array.
                dataObjects = new IDataObjectBase[] {dataObject};
                ExplicitCheckDataObjectsValid(dataObjects);

                // Single write: clientRef 0, multiple false and no value array. So the object's
                // CommunicationDeviceValue is written, and the result is a WriteDataObjectResponse
                // for that object.
                Sequence_ExplicitWriteDataObjects( context.NewChild(), 0,
                        new IDataObjectBase[] {dataObject}, false, null);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    context.PushObject(dataObjects );
                    context.SequenceParameters[ 0 ] = dataObject;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.TerminateNormally(this, "Sequence_WriteDataObjectRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_WriteMultipleDataObjectsRequest_Proxy_2544D04B(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_WriteMultipleDataObjectsRequest_Impl_2544D04B(context, (int) sequenceParameters[0], (IDataObjectBase[]) sequenceParameters[1]);
        }
        void IExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectsRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects)
        {
            SequenceFunction func = Sequence_WriteMultipleDataObjectsRequest_Proxy_2544D04B;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { clientRef, dataObjects } );
        }
        //-----------------------------------------------------------------
        private void Sequence_WriteMultipleDataObjectsRequest_Impl_2544D04B( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects )
        {
            // Holds the sorted copy that is sent. The caller's unsorted array is what gets written
            // back into SequenceParameters.
            IDataObjectBase[] objects = null;

            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position != 0 )
                objects = (IDataObjectBase[]) context.PopObject();
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_WriteMultipleDataObjectsRequest",
                                        context, clientRef, dataObjects);

                DbC.Require(this, _explicitClient != null,
                                "Cannot operate without a client");

                ExplicitCheckDataObjectsValid( dataObjects);

                // A multiple write sorts by WritePriority. A single write needs no sorting. The
                // value-array variant does not sort, so that values stay lined up with their
                // objects.
                objects = SortByWritePriority(dataObjects);

                // The child receives the sorted array, so its WriteMultipleDataObjectsResponse
                // lists the objects in priority order, not in the caller's order.
                Sequence_ExplicitWriteDataObjects( context.NewChild(), clientRef,
                        objects, true, null);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    // The sorted copy is pushed so a resume sees the same array. The proxy gets
                    // the original arguments back.
                    context.PushObject(objects );
                    context.SequenceParameters[ 0 ] = clientRef;
                    context.SequenceParameters[ 1 ] = dataObjects;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.TerminateNormally(this, "Sequence_WriteMultipleDataObjectsRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_WriteMultipleDataObjectValuesRequest_Proxy_E5EA0F77(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_WriteMultipleDataObjectValuesRequest_Impl_E5EA0F77(context, (int) sequenceParameters[0], (IDataObjectBase[]) sequenceParameters[1], (CoDIAValue[]) sequenceParameters[2]);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectValuesRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, CoDIAValue[] values)
        {
            SequenceFunction func = Sequence_WriteMultipleDataObjectValuesRequest_Proxy_E5EA0F77;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { clientRef, dataObjects, values } );
        }
        //-----------------------------------------------------------------
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Sequence_WriteMultipleDataObjectValuesRequest_Impl_E5EA0F77( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, CoDIAValue[] values )
        {
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_WriteMultipleDataObjectsRequest",
                                        context, clientRef, dataObjects);

                DbC.Require(this, _explicitClient != null,
                                "Cannot operate without a client");

                // Only the objects are validated. The values array is not checked here, and the
                // child indexes it by the object's position.
                ExplicitCheckDataObjectsValid( dataObjects);

                // values[i] is written with dataObjects[i]'s current context. Example: objects [A,
                // B] with values [v1, v2] send (A, v1) and (B, v2), each with its own context.
                Sequence_ExplicitWriteDataObjects( context.NewChild(), clientRef,
                        dataObjects, true, values);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    context.SequenceParameters[ 0 ] = clientRef;
                    context.SequenceParameters[ 1 ] = dataObjects;
                    context.SequenceParameters[ 2 ] = values;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.TerminateNormally(this, "Sequence_WriteMultipleDataObjectsRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_MonitoredParametersInvalidRequest_Proxy_025C8AC4(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_MonitoredParametersInvalidRequest_Impl_025C8AC4(context, (IDataObjectBase[]) sequenceParameters[0]);
        }
        void IExplicitDataObjectCommunicationServer.Sequence_MonitoredParametersInvalidRequest(SequenceContext context, IDataObjectBase[] dataObjects)
        {
            SequenceFunction func = Sequence_MonitoredParametersInvalidRequest_Proxy_025C8AC4;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { dataObjects } );
        }
        //-----------------------------------------------------------------
        private void Sequence_MonitoredParametersInvalidRequest_Impl_025C8AC4( SequenceContext context, IDataObjectBase[] dataObjects )
        {
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_MonitoredParametersInvalidRequest",
                                        context, dataObjects);

                DbC.Require(this, _explicitClient != null,
                                "Cannot operate without a client");

                // Every listed object must be a non-virtual device parameter. Whether it is
                // monitored is checked only later, in the child.
                ExplicitCheckDataObjectsValid( dataObjects);

                // The child sets a MonitoredParametersInvalidResponse carrying the monitoring
                // server's response code.
                Sequence_MonitoredParametersInvalid( context.NewChild(),
                        dataObjects);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    context.SequenceParameters[ 0 ] = dataObjects;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredParametersInvalidRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_ReadMultipleDataObjectDeviceValuesRequest_Proxy_16D6ACAD(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ReadMultipleDataObjectDeviceValuesRequest_Impl_16D6ACAD(context, (int) sequenceParameters[0], (IDataObjectBase[]) sequenceParameters[1], (IDictionary[]) sequenceParameters[2]);
        }
        public void Sequence_ReadMultipleDataObjectDeviceValuesRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, IDictionary[] contexts)
        {
            SequenceFunction func = Sequence_ReadMultipleDataObjectDeviceValuesRequest_Proxy_16D6ACAD;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { clientRef, dataObjects, contexts } );
        }
        //-----------------------------------------------------------------
        private void Sequence_ReadMultipleDataObjectDeviceValuesRequest_Impl_16D6ACAD( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, IDictionary[] contexts )
        {
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_ReadMultipleDataObjectDeviceValuesRequest",
                                        context, dataObjects, contexts);

                DbC.Require(this, _explicitClient != null,
                                "Cannot operate without a client");

                // Contexts are optional. If present, there must be one per object, and null
                // entries fall back to the object's context.
                if (contexts != null)
                    DbC.Assert(this, dataObjects.Length == contexts.Length,
                               "context length mismatch");

                // Validation comes after the contexts check, so a length mismatch is reported
                // before any per-object assert.
                ExplicitCheckDataObjectsValid( dataObjects);

                // With multiple true and store false, the child reports a
                // ReadMultipleDataObjectDeviceValuesResponse with the raw device data and leaves
                // the objects unchanged.
                Sequence_ExplicitReadDataObjects( context.NewChild(), clientRef, dataObjects, true, false, contexts);

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    context.SequenceParameters[ 0 ] = clientRef;
                    context.SequenceParameters[ 1 ] = dataObjects;
                    context.SequenceParameters[ 2 ] = contexts;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.TerminateNormally(this, "Sequence_ReadMultipleDataObjectDeviceValuesRequest");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_ExplicitReadDataObjects_Proxy_F9BCECA1(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ExplicitReadDataObjects_Impl_F9BCECA1(context, (int) sequenceParameters[0], (IDataObjectBase[]) sequenceParameters[1], (bool) sequenceParameters[2], (bool) sequenceParameters[3]);
        }
        private void Sequence_ExplicitReadDataObjects(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, bool storeReadValueIntoDataObject)
        {
            SequenceFunction func = Sequence_ExplicitReadDataObjects_Proxy_F9BCECA1;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { clientRef, dataObjects, multiple, storeReadValueIntoDataObject } );
        }
        //-----------------------------------------------------------------
        private void Sequence_ExplicitReadDataObjects_Impl_F9BCECA1( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, bool storeReadValueIntoDataObject )
        {
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( position > 1 ) throw( new ExecutionFinishedException() );

            if( position == 0 )
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                // Overload without per-object contexts. It runs the full version as a child
                // sequence.
                Sequence_ExplicitReadDataObjects( context.NewChild(), clientRef, dataObjects, multiple, storeReadValueIntoDataObject, null);

                // This overload only waits for the full version. It finishes without setting a
                // result of its own.
                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    context.SequenceParameters[ 0 ] = clientRef;
                    context.SequenceParameters[ 1 ] = dataObjects;
                    context.SequenceParameters[ 2 ] = multiple;
                    context.SequenceParameters[ 3 ] = storeReadValueIntoDataObject;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_ExplicitReadDataObjects_Proxy_095D9AE2(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ExplicitReadDataObjects_Impl_095D9AE2(context, (int) sequenceParameters[0], (IDataObjectBase[]) sequenceParameters[1], (bool) sequenceParameters[2], (bool) sequenceParameters[3], (IDictionary[]) sequenceParameters[4]);
        }
        private void Sequence_ExplicitReadDataObjects(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, bool storeReadValueIntoDataObject, IDictionary[] contexts)
        {
            SequenceFunction func = Sequence_ExplicitReadDataObjects_Proxy_095D9AE2;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { clientRef, dataObjects, multiple, storeReadValueIntoDataObject, contexts } );
        }
        //-----------------------------------------------------------------
        private void Sequence_ExplicitReadDataObjects_Impl_095D9AE2( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, bool storeReadValueIntoDataObject, IDictionary[] contexts )
        {
            // Resumable body with one resume point. The locals are popped in the reverse of the
            // push order in the WaitForResponse block, and both lists must change together.
            CoDIAException result = null;
            // Index i of dataObjectValues, devParams and the response items all refer to
            // dataObjects[i].
            DataObjectValue[] dataObjectValues = null;
            DeviceParameterDescription[] devParams = null;
            int clientIdStart = 0, paramIndex = 0;
            IDataObjectBase dataObject = null;
            string paramName = null;
            IDictionary dataObjectContext = null;
            DeviceModelCommunicationClientData.ReadDeviceParametersResponse response = null;
            int resultCount = 0;
            IDataObjectBase storedDataObject = null;
            CoDIAException deviceParameterValueResult = null;
            CoDIAValue value = null;
            IDataObjectBase dataObject2 = null;
            CoDIAValue value2 = null;
            DataObjectValue dataObjectValue = null;

            int position = context.ExecutionPosition;
            if (position < 0) throw (new ExecutionNotStartedException());
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (position != 0)
            {
                dataObjectValue = (DataObjectValue) context.PopObject();
                value2 = (CoDIAValue) context.PopObject();
                dataObject2 = (IDataObjectBase) context.PopObject();
                value = (CoDIAValue) context.PopObject();
                deviceParameterValueResult = (CoDIAException) context.PopObject();
                storedDataObject = (IDataObjectBase) context.PopObject();
                resultCount = (int) context.PopObject();
                response = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse) context.PopObject();
                dataObjectContext = (IDictionary) context.PopObject();
                paramName = (string) context.PopObject();
                dataObject = (IDataObjectBase) context.PopObject();
                paramIndex = (int) context.PopObject();
                clientIdStart = (int) context.PopObject();
                devParams = (DeviceParameterDescription[]) context.PopObject();
                dataObjectValues = (DataObjectValue[]) context.PopObject();
                result = (CoDIAException) context.PopObject();
            }
            if (position > 1) throw (new ExecutionFinishedException());

            bool connectionNotOpen = false;

            if (position == 0)
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_ExplicitReadDataObjects",
                                      context, clientRef, dataObjects, multiple);

                // Allocated before the connection check. So even without a connection, every
                // response carries an array of dataObjects.Length entries, all of them null.
                dataObjectValues = new DataObjectValue[dataObjects.Length];

                // Without a server or connection, no request is sent. The result is
                // ConnectionNotOpenException, and the response carries empty value entries.
                if ((_explicitDmCommServer == null) || (_explicitConnectionHandle == null))
                {
                    result = new ConnectionNotOpenException();
                    connectionNotOpen = true;
                }
                else
                {
                    // Request descriptions are built only when a connection exists. On the
                    // ConnectionNotOpen path devParams stays null and is never read.
                    devParams = new DeviceParameterDescription[dataObjects.Length];

                    // Explicit reads reserve a block of fresh client ids from _clientId. Example:
                    // with _clientId at 10 and 3 objects, the ids are 10, 11 and 12, and _clientId
                    // becomes 13. These ids are separate from the ids in the monitoring cache.
                    clientIdStart = _clientId;
                    _clientId += dataObjects.Length;

                    for (paramIndex = 0; paramIndex < dataObjects.Length; ++paramIndex)
                    {
                        dataObject = dataObjects[paramIndex];
                        paramName = dataObject.DeviceParameterName;

                        DbC.Assert(this, !string.IsNullOrEmpty(paramName), "Cannot read DataObject with empty name: " +
                                dataObject.FullQualifiedName);

                        // A per-object context from the caller takes priority over the object's
                        // own context. A null entry falls back to the object's context.
                        if( contexts != null && contexts[paramIndex] != null)
                            dataObjectContext = contexts[paramIndex];
                        else
                           dataObjectContext = dataObject.Context;

                        DbC.Assert(this, dataObjectContext != null, "Cannot read DataObject with empty context: " +
                                dataObject.FullQualifiedName);

                        // A context with no keys fails here, so every explicit read carries at
                        // least one context entry.
                        DbC.Assert(this, (dataObjectContext.Keys.Count != 0) && (dataObjectContext.Values.Count != 0),
                                    "Cannot read DataObject with empty context: " +
                                        dataObject.FullQualifiedName);

                        // Client id clientIdStart + i. HandleReadResponse later compares each item
                        // against the id stored here.
                        devParams[paramIndex] =
                            new DeviceParameterDescription(paramName, dataObjectContext, (clientIdStart + paramIndex));
                    }

                    // clientRef is passed through as given. Single reads pass 0, and multiple
                    // reads pass the caller's reference.
                    _explicitDmCommServer.ReadDeviceParametersRequest(context.RequestIdentifier,
                            _explicitConnectionHandle, clientRef, devParams);

                    context.Yield();
                    if( context.WaitForResponse(1) )
                    {
                        context.PushObject(result);
                        context.PushObject(dataObjectValues);
                        context.PushObject(devParams);
                        context.PushObject(clientIdStart);
                        context.PushObject(paramIndex);
                        context.PushObject(dataObject);
                        context.PushObject(paramName);
                        context.PushObject(dataObjectContext);
                        context.PushObject(response);
                        context.PushObject(resultCount);
                        context.PushObject(storedDataObject);
                        context.PushObject(deviceParameterValueResult);
                        context.PushObject(value);
                        context.PushObject(dataObject2);
                        context.PushObject(value2);
                        context.PushObject(dataObjectValue);
                        context.SequenceParameters[ 0 ] = clientRef;
                        context.SequenceParameters[ 1 ] = dataObjects;
                        context.SequenceParameters[ 2 ] = multiple;
                        context.SequenceParameters[ 3 ] = storeReadValueIntoDataObject;
                        context.SequenceParameters[ 4 ] = contexts;
                        return;
                    }
                    context.BreakAfterYield = true;
                }
            }

            // Skipped when there was no connection. In that case result stays
            // ConnectionNotOpenException and no response is read.
            if (!connectionNotOpen)
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

                DbC.Assert(this, context.ExecutionResult.Result is DeviceModelCommunicationClientData.ReadDeviceParametersResponse,
                        "ReadDeviceParametersRequest: Received wrong response class: " +
                            context.ExecutionResult.Result);

                // The overall response code becomes the result reported in every response type
                // below, whether or not the values are evaluated.
                result = context.ExecutionResult.ResponseCode;

                // When only device values are requested, the response is evaluated even on
                // failure, so that per-item results reach the caller.
                if (result.IsSuccess() || !storeReadValueIntoDataObject)
                {
                    response = context.ExecutionResult.Result as DeviceModelCommunicationClientData.ReadDeviceParametersResponse;

                    // When storing, HandleReadResponse writes the values into the objects before
                    // the loop below reads VariantValue back from them.
                    HandleReadResponse(dataObjects, devParams, response, storeReadValueIntoDataObject);

                    for (resultCount = 0; resultCount < dataObjects.Length; ++resultCount)
                    {
                        storedDataObject = dataObjects[resultCount];

                        // A failed response may have no item array. The dataObjectValues entries
                        // then stay null.
                        if (response.DeviceParameters != null)
                        {
                            // The per-item result is kept even when it is an error, so the caller
                            // can tell which objects failed.
                            deviceParameterValueResult = response.DeviceParameters[resultCount].Result;
                            // With storing, the value reported is the object's value after the
                            // update, not the raw item data. For failed items it is whatever value
                            // the object already had.
                            if (storeReadValueIntoDataObject)
                                value = storedDataObject.VariantValue;
                            else
                                value = response.DeviceParameters[resultCount].Data;
                            dataObjectValues[resultCount] = new DataObjectValue(storedDataObject, value,
                                    deviceParameterValueResult);
                        }
                    }
                }
            }

            // The two flags pick one of four response types. Only the multiple variants carry
            // clientRef.
            if (multiple)
            {
                if (storeReadValueIntoDataObject)
                    context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse(
                            context.RequestIdentifier, result, clientRef, dataObjectValues));
                else
                    context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectDeviceValuesResponse(
                            context.RequestIdentifier, result, clientRef, dataObjectValues));
            }
            else
            {
                // Reset so that a missing entry 0 yields a response with a null object and a null
                // value.
                dataObject2 = null;
                value2 = null;
                // Single reads use only entry 0. It is null if the connection was not open or the
                // response had no items.
                dataObjectValue = dataObjectValues[0];
                if (dataObjectValue != null)
                {
                    dataObject2 = dataObjectValue.DataObject;
                    value2 = dataObjectValue.Value;
                }

                if (storeReadValueIntoDataObject)
                    context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadDataObjectResponse(
                            context.RequestIdentifier, result, dataObject2, value2));
                else
                    context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadDataObjectDeviceValueResponse(
                            context.RequestIdentifier, result, dataObject2, value2));
            }

            LogTrace.Method.TerminateNormally(this, "Sequence_ExplicitReadDataObjects");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        private void HandleReadResponse(IDataObjectBase[] dataObjects, DeviceParameterDescription[] deviceParametersReq, DeviceModelCommunicationClientData.ReadDeviceParametersResponse res, bool storeReadValueIntoDataObject)
        {
            LogTrace.Method.Enter(this, "HandleReadResponse", dataObjects, deviceParametersReq, res);

            // Returns early only when the response is both unsuccessful and has no items. A
            // successful response must always carry one item per object.
            if( !res.IsSuccessful() && (res.DeviceParameters == null) ) return;

            // An unsuccessful response that still has items goes through the same checks as a
            // successful one.
            DeviceParameterValue[] result = res.DeviceParameters;

            // One item per object, in request order. A mismatch here also means the loop below
            // would index past one of the arrays.
            DbC.Assert(this, (result.Length == dataObjects.Length),
                       "wrong number of response values: " + result.Length + " instead of " + dataObjects.Length);

            for (int i = 0; i < dataObjects.Length; ++i)
            {
                // The expected id comes from the request description, because explicit ids are
                // clientIdStart + i and not monitoring ids.
                int clientId = deviceParametersReq[i].ClientId;
                DeviceParameterValue desc = result[i];
                IDataObjectBase dataObject = dataObjects[i];
                DbC.Assert(this, (desc.DeviceParameterName == dataObject.DeviceParameterName),
                           "DeviceParameterName mismatch, received: " +
                           desc.DeviceParameterName + " instead of " + dataObject.DeviceParameterName);
                // For explicit reads with caller-given contexts, this compares against the
                // context that was sent and not the object's own context.
                DbC.Assert(this, desc.Context.Equals(deviceParametersReq[i].Context), "Communication context mismatch!");
                DbC.Assert(this, (desc.ClientId == clientId),
                           "Client ID mismatch: " + desc.ClientId + " instead of " + clientId);
            }

            if (storeReadValueIntoDataObject)
            {
                for (int i = 0; i < dataObjects.Length; ++i)
                {
                    DeviceParameterValue deviceValueNew = result[i];
                    // Failed items leave their objects untouched, and the caller still sees their
                    // result in the sequence response.
                    if (deviceValueNew.Result.IsSuccess())
                    {
                        IDataObjectBase dataObject = dataObjects[i];

                        // Example: an object that was unsynchronized and not refresh-enabled is
                        // reset after the store. A refresh-enabled object keeps whatever state the
                        // store gave it.
                        bool syncState = dataObject.IsSourceSynchronized;
                        SetCommunicationDeviceValue(dataObject,
                                                    new CoDIADeviceValue(deviceValueNew.Data,
                                                                         deviceValueNew.Context));

                        // Reset SourceSynchronized flag to it's previous state, since
                        // reading explicitly does not change the logical value, so
                        // this should have no side effects
                        if (!syncState && !dataObject.RefreshEnabled)
                        {
                            ResetSourceSynchronized(dataObject);
                        }
                    }
                }
            }

            LogTrace.Method.TerminateNormally(this, "HandleReadResponse");
        }

        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_ExplicitWriteDataObjects_Proxy_E7980678(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ExplicitWriteDataObjects_Impl_E7980678(context, (int) sequenceParameters[0], (IDataObjectBase[]) sequenceParameters[1], (bool) sequenceParameters[2], (CoDIAValue[]) sequenceParameters[3]);
        }
        private void Sequence_ExplicitWriteDataObjects(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, CoDIAValue[] values)
        {
            SequenceFunction func = Sequence_ExplicitWriteDataObjects_Proxy_E7980678;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { clientRef, dataObjects, multiple, values } );
        }
        //-----------------------------------------------------------------
        private void Sequence_ExplicitWriteDataObjects_Impl_E7980678( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, CoDIAValue[] values )
        {
            // Resumable body with resume points 1 (after the device write) and 2 (after
            // Sequence_DataObjectsWritten). The locals are popped in the reverse of the push order
            // in the suspended block.
            CoDIAException result = null;
            // Filled with the objects in request order. It is what the response reports and what
            // WriteCommandFinished walks.
            IDataObjectBase[] dataObjectsToDo = null;
            int clientIdStart = 0;
            DeviceParameterValue[] devParams = null;
            int paramIndex = 0;
            IDataObjectBase dataObject = null;
            CoDIADeviceValue value = default(CoDIADeviceValue);
            DeviceModelCommunicationClientData.WriteDeviceParametersResponse response = null;
            int writeResponseCount = 0;
            int refClientId = 0;
            DeviceParameterValue devReq = null;
            DeviceParameterValue desc = null;
            IDataObjectManagement dataObject2 = null;
            IDataObjectBase[] objects = null;
            int resultCount = 0;

            int position = context.ExecutionPosition;
            if (position < 0) throw (new ExecutionNotStartedException());
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (position != 0)
            {
                resultCount = (int) context.PopObject();
                objects = (IDataObjectBase[]) context.PopObject();
                dataObject2 = (IDataObjectManagement) context.PopObject();
                desc = (DeviceParameterValue) context.PopObject();
                devReq = (DeviceParameterValue) context.PopObject();
                refClientId = (int) context.PopObject();
                writeResponseCount = (int) context.PopObject();
                response = (DeviceModelCommunicationClientData.WriteDeviceParametersResponse) context.PopObject();
                value = (CoDIADeviceValue) context.PopObject();
                dataObject = (IDataObjectBase) context.PopObject();
                paramIndex = (int) context.PopObject();
                devParams = (DeviceParameterValue[]) context.PopObject();
                clientIdStart = (int) context.PopObject();
                dataObjectsToDo = (IDataObjectBase[]) context.PopObject();
                result = (CoDIAException) context.PopObject();
            }
            if (position > 2) throw (new ExecutionFinishedException());

            bool suspended = false;
            bool connectionNotOpen = false;

            if (position == 0)
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_ExplicitWriteDataObjects",
                                      context, clientRef, dataObjects, multiple);

                // Starts as success. It only changes when there is no connection or the write
                // response fails.
                result = CoDIAException.Success;

                dataObjectsToDo = new IDataObjectBase[dataObjects.Length];

                // Without a server or handle, no object gets WriteCommandStarted and nothing is
                // sent. The sequence then goes straight to setting its result.
                if ((_explicitDmCommServer == null) || (_explicitConnectionHandle == null))
                {
                    result = new ConnectionNotOpenException();
                    connectionNotOpen = true;
                }
                else
                {
                    // Reserves a block of client ids, the same as for explicit reads. The response
                    // is checked against clientIdStart + index.
                    clientIdStart = _clientId;
                    _clientId += dataObjects.Length;

                    devParams = new DeviceParameterValue[dataObjects.Length];

                    for (paramIndex = 0; paramIndex < dataObjects.Length; ++paramIndex)
                    {
                        dataObject = dataObjects[paramIndex];
                        dataObjectsToDo[paramIndex] = dataObject;

                        // Indicate that a write operation is now active
                        (dataObject as IDataObjectManagement).WriteCommandStarted();

                        // An explicit write replaces any queued implicit write of the same object,
                        // so the value is not sent twice.
                        ExplicitDontWriteImplicit(dataObject);

                        // When values are given, they are sent with the object's current context
                        // and the object's own value is not used. The values array must then be at
                        // least as long as dataObjects.
                        if (values != null)
                            value = new CoDIADeviceValue(values[paramIndex], dataObject.Context);
                        else
                            value = dataObject.CommunicationDeviceValue;

                        // Example: with _clientId at 20 and two objects, the ids are 20 and 21,
                        // and the counter becomes 22. The response check below recomputes the same
                        // ids.
                        devParams[paramIndex] = new DeviceParameterValue(dataObject.DeviceParameterName,
                                value.Context, (clientIdStart + paramIndex), value.Value);
                    }

                    _explicitDmCommServer.WriteDeviceParametersRequest(context.RequestIdentifier,
                            _explicitConnectionHandle, clientRef, devParams);

                    context.Yield();
                    suspended = context.WaitForResponse(1);
                    if (!suspended) context.BreakAfterYield = true;
                }
            }

            // On failure, result takes the response code, but Sequence_DataObjectsWritten still
            // runs with the request values.
            if (!suspended && !connectionNotOpen && position <= 1)
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

                DbC.Assert(this, context.ExecutionResult.Result is DeviceModelCommunicationClientData.WriteDeviceParametersResponse,
                        "WriteDeviceParametersRequest: Received wrong response class: " +
                            context.ExecutionResult.Result);

                // The overall response code decides here. On failure the items are not checked and
                // no event is raised, but the write still counts as finished below.
                if (context.ExecutionResult.ResponseCode.IsSuccess())
                {
                    response = context.ExecutionResult.Result as DeviceModelCommunicationClientData.WriteDeviceParametersResponse;

                    DbC.Assert(this, (devParams.Length == response.DeviceParameters.Length),
                               "wrong number of response values: " +
                               response.DeviceParameters.Length + " instead of " + devParams.Length);

                    // Raised with the array this sequence received, which is the sorted copy for
                    // multiple writes.
                    if (DataObjectsWritten != null)
                        DataObjectsWritten(this, new DataObjectsWrittenEventArgs(dataObjects));

                    for (writeResponseCount = 0; writeResponseCount < devParams.Length; ++writeResponseCount)
                    {
                        // The expected id is recomputed from clientIdStart instead of being read
                        // from devParams. Both give the same value.
                        refClientId = (clientIdStart + writeResponseCount);

                        DbC.Assert(this, response.ResponseCode.IsSuccess(),
                                "Sequence_WriteDataObjects: Global result is success but individual result is an exception!",
                                response.ResponseCode);

                        devReq = devParams[writeResponseCount];
                        desc = response.DeviceParameters[writeResponseCount];
                        DbC.Assert(this, ((devReq.DeviceParameterName == desc.DeviceParameterName)),
                                "DeviceParameterName mismatch: " +
                                    desc.DeviceParameterName + " instead of " + devReq.DeviceParameterName);
                        DbC.Assert(this, devReq.Context.Equals(desc.Context), "Communication context mismatch!");
                        DbC.Assert(this, (desc.ClientId == refClientId),
                                "Client ID mismatch: " + desc.ClientId + " instead of " + refClientId);
                    }
                }
                else
                    result = context.ExecutionResult.ResponseCode;

                // Runs on success and on failure, with the request values and implicitWrite false.
                // The child asserts that no entry has refresh type Implicit.
                Sequence_DataObjectsWritten( context.NewChild(), dataObjects, devParams, false);

                context.Yield();
                suspended = context.WaitForResponse(2);
                if (!suspended) context.BreakAfterYield = true;
            }

            // Reached after either resume point's wait. The same push order is used, so either
            // resume pops the same set of values.
            if (suspended)
            {
                context.PushObject(result);
                context.PushObject(dataObjectsToDo);
                context.PushObject(clientIdStart);
                context.PushObject(devParams);
                context.PushObject(paramIndex);
                context.PushObject(dataObject);
                context.PushObject(value);
                context.PushObject(response);
                context.PushObject(writeResponseCount);
                context.PushObject(refClientId);
                context.PushObject(devReq);
                context.PushObject(desc);
                context.PushObject(dataObject2);
                context.PushObject(objects);
                context.PushObject(resultCount);
                context.SequenceParameters[ 0 ] = clientRef;
                context.SequenceParameters[ 1 ] = dataObjects;
                context.SequenceParameters[ 2 ] = multiple;
                context.SequenceParameters[ 3 ] = values;
                return;
            }

            // WriteCommandFinished runs for every started object, and only if they were started.
            // With no connection, none were.
            if (!connectionNotOpen)
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                // Only objects that received WriteCommandStarted are in this array, because it is
                // filled in the same loop that starts them.
                objects = dataObjectsToDo;
                for (resultCount = 0; resultCount < objects.Length; ++resultCount)
                {
                    dataObject2 = (IDataObjectManagement) objects[resultCount];
                    // Indicate that a write operation is now inactive
                    dataObject2.WriteCommandFinished();
                }
            }

            // A single write reports dataObjectsToDo[0]. Without a connection that entry is null,
            // because the array was allocated but never filled.
            if (multiple)
                context.SetSequenceResult(
                        new ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse(context.RequestIdentifier, result, clientRef,
                                                                                                      dataObjectsToDo));
            else
                context.SetSequenceResult(
                        new ExplicitDataObjectCommunicationClientData.WriteDataObjectResponse(context.RequestIdentifier, result, dataObjectsToDo[0]));

            LogTrace.Method.TerminateNormally(this, "Sequence_ExplicitWriteDataObjects");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_MonitoredParametersInvalid_Proxy_DC526BB4(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_MonitoredParametersInvalid_Impl_DC526BB4(context, (IDataObjectBase[]) sequenceParameters[0]);
        }
        private void Sequence_MonitoredParametersInvalid(SequenceContext context, IDataObjectBase[] dataObjects)
        {
            SequenceFunction func = Sequence_MonitoredParametersInvalid_Proxy_DC526BB4;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { dataObjects } );
        }
        //-----------------------------------------------------------------
        private void Sequence_MonitoredParametersInvalid_Impl_DC526BB4( SequenceContext context, IDataObjectBase[] dataObjects )
        {
            IDataObjectBase dataObject = null;
            DeviceParameterDescription dataObjectDescription = null;
            IDataObjectBase[] dataObjList = null;
            IDataObjectBase dataObject2 = null;
            DeviceParameterDescription dataObjectDescription2 = null;
            List<DeviceParameterDescription> deviceParameters = null;

            int position = context.ExecutionPosition;
            if (position < 0) throw (new ExecutionNotStartedException());
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (position != 0)
            {
                dataObjectDescription2 = (DeviceParameterDescription) context.PopObject();
                dataObject2 = (IDataObjectBase) context.PopObject();
                dataObjList = (IDataObjectBase[]) context.PopObject();
                dataObjectDescription = (DeviceParameterDescription) context.PopObject();
                dataObject = (IDataObjectBase) context.PopObject();
                deviceParameters = (List<DeviceParameterDescription>) context.PopObject();
            }
            if (position > 1) throw (new ExecutionFinishedException());

            if (position == 0)
            {
                if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
                LogTrace.Method.Enter(this, "Sequence_MonitoredParametersInvalid",
                                      context, dataObjects);

                // Collects one description per monitored object, using its current context and its
                // monitoring client id.
                deviceParameters = new List<DeviceParameterDescription>();

                // Objects that are not monitored still contribute their ReadParametersAfterWrite
                // list, so invalidating one object can refresh only its dependents.
                foreach (IDataObjectBase dataObject1 in dataObjects)
                {
                    dataObject = dataObject1;
                    // Only monitored objects can be invalidated, because the request needs their
                    // monitoring client id. Unmonitored objects in the list add nothing.
                    if (_monitoredParameters.Contains(dataObject))
                    {
                        dataObjectDescription =
                            new DeviceParameterDescription(dataObject.DeviceParameterName, dataObject.Context,
                                                           _monitoredParameters.GetClientId(dataObject));
                        if (!deviceParameters.Contains(dataObjectDescription))
                            deviceParameters.Add(dataObjectDescription);
                    }

                    // Objects listed in ReadParametersAfterWrite are invalidated as well, so the
                    // device reads them again. Duplicate descriptions are removed by Contains.
                    dataObjList = dataObject.ReadParametersAfterWrite;
                    if (dataObjList != null)
                    {
                        foreach (IDataObjectBase dataObject22 in dataObjList)
                        {
                            dataObject2 = dataObject22;
                            if (_monitoredParameters.Contains(dataObject2))
                            {
                                dataObjectDescription2 =
                                    new DeviceParameterDescription(dataObject2.DeviceParameterName,
                                                                   dataObject2.Context,
                                                                   _monitoredParameters.GetClientId(dataObject2));
                                if (!deviceParameters.Contains(dataObjectDescription2))
                                    deviceParameters.Add(dataObjectDescription2);
                            }
                        }
                    }
                }

                // The request is sent even when no listed object is monitored. In that case it
                // carries an empty array.
                _monitoringServer.MonitoredDeviceParametersInvalidRequest(context.RequestIdentifier,
                        _monitoringConnectionHandle, deviceParameters.ToArray());

                context.Yield();
                if( context.WaitForResponse(1) )
                {
                    context.PushObject(deviceParameters);
                    context.PushObject(dataObject);
                    context.PushObject(dataObjectDescription);
                    context.PushObject(dataObjList);
                    context.PushObject(dataObject2);
                    context.PushObject(dataObjectDescription2);
                    context.SequenceParameters[ 0 ] = dataObjects;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();

            DbC.Assert(this, context.ExecutionResult.Result is DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse,
                    "MonitoredDeviceParametersInvalidRequest: Received wrong response class: " +
                        context.ExecutionResult.Result);

            // Carries only the response code. Values come back later through the monitoring
            // notifications.
            context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.MonitoredParametersInvalidResponse(context.RequestIdentifier,
                                        context.ExecutionResult.ResponseCode));

            LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredParametersInvalid");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        /// <summary>
        /// Called for each object of an explicit write, before the request is sent. An implicit
        /// write that is already running is not affected.
        /// </summary>
        private void ExplicitDontWriteImplicit(IDataObjectBase dataObject)
        {
            LogTrace.Method.Enter(this, "ExplicitDontWriteImplicit", dataObject);

            if (_writeObjects.Contains(dataObject))
            {
                _writeObjects.Remove(dataObject);
                // ImplicitWriteObject rejects duplicates, so one Remove is enough to clear the
                // object from the queue.
                DbC.Assert(this, !_writeObjects.Contains(dataObject), "DataObject was in _writeObjects more than once!");
            }

            LogTrace.Method.TerminateNormally(this, "ExplicitDontWriteImplicit");
        }

        /// <summary>
        /// Shared validation for every explicit request, done with asserts. Unlike the tree event
        /// path, it does not check StorageTargetIsDevice or IsDeviceAccessDenied.
        /// </summary>
        private void ExplicitCheckDataObjectsValid(params IDataObjectBase[] dataObjects)
        {
            LogTrace.Method.Enter(this, "ExplicitCheckDataObjectsValid", (object[])dataObjects);

            foreach (IDataObjectBase dataObject in dataObjects)
            {
                DbC.Assert(this, (dataObject != null),
                           "Unable to read or write because at least one passed DataObject reference is NULL!");

                DataObjectReferenceValue name = dataObject.FullQualifiedName;

                DbC.Assert(this, !dataObject.IsAttribute, "Cannot read Attributes from device: " + name);
                // Checked after the attribute test, so an attribute is reported as an attribute
                // and not as a non-device-parameter.
                DbC.Assert(this, dataObject.IsDeviceParameter,
                           "DataObject is no device parameter: " + name);
                DbC.Assert(this, !dataObject.IsVirtualDeviceParameter,
                           "Cannot read VirtualDeviceParameter: " + name);
            }

            LogTrace.Method.TerminateNormally(this, "ExplicitCheckDataObjectsValid");
        }

        //-----------------------------------------------------------------
        [SequenceImplementationFound]
        private void Sequence_DataObjectsWritten_Proxy_AF94AAD7(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_DataObjectsWritten_Impl_AF94AAD7(context, (IDataObjectBase[]) sequenceParameters[0], (DeviceParameterValue[]) sequenceParameters[1], (bool) sequenceParameters[2]);
        }
        private void Sequence_DataObjectsWritten(SequenceContext context, IDataObjectBase[] dataObjects, DeviceParameterValue[] devParameterValues, bool implicitWrite)
        {
            SequenceFunction func = Sequence_DataObjectsWritten_Proxy_AF94AAD7;
            if( context == null ) context = new SequenceContext();
            if( context.IsDisposed() ) throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence( context, new object[] { dataObjects, devParameterValues, implicitWrite } );
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// After a write, clears source-synchronized state for every object written with refresh
        /// type Implicit. Objects are paired by name, not by index: the values may be fewer than
        /// the objects.
        /// </summary>
        private void Sequence_DataObjectsWritten_Impl_AF94AAD7( SequenceContext context, IDataObjectBase[] dataObjects, DeviceParameterValue[] devParameterValues, bool implicitWrite )
        {
            int position = context.ExecutionPosition;
            if( position < 0 ) throw( new ExecutionNotStartedException() );
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // There is no resume point: the body runs to completion in one call, and any later
            // position throws.
            if( position > 0 ) throw( new ExecutionFinishedException() );

            if( AutomaticBreakpoints.ProcessAtomaticBreak(context) ) Debugger.Break();
            LogTrace.Method.Enter(this, "Sequence_DataObjectsWritten", context, dataObjects);

            // Values are matched to objects by name. Example: values for A and B with objects [A,
            // B, C] handle A and B only. C is never reset, and a value whose name matches no
            // object is ignored.
            foreach (DeviceParameterValue devParameterValue in devParameterValues)
            {
                foreach (IDataObjectBase dataObject in dataObjects)
                {
                    if (dataObject.DeviceParameterName == devParameterValue.DeviceParameterName)
                    {
                        // Only refresh type Implicit changes state. NonRefresh only checks that
                        // this was an explicit write, and any other refresh type is passed over.
                        if (Equals(devParameterValue.Context["RefreshType"], CommunicationContext.RefreshType.Implicit))
                        {
                            DbC.Assert(this, implicitWrite, "Values have been written 'implicitly' for an 'explicit' write request: " + dataObject.FullQualifiedName);
                            LogTrace.Trace(this, "Resetting SSync for implicit write (of " + dataObject.FullQualifiedName + ")");
                            ResetSourceSynchronized(dataObject);
                        }
                        else if (Equals(devParameterValue.Context["RefreshType"], CommunicationContext.RefreshType.NonRefresh))
                        {
                            DbC.Assert(this, !implicitWrite, "Values have been written 'explicitly' for an 'implicit' write request: " + dataObject.FullQualifiedName);
                        }
                        // Only the first object with a matching name is handled for each value, so
                        // duplicate names in dataObjects are handled only once.
                        break;
                    }
                }
            }

            LogTrace.Method.TerminateNormally(this, "Sequence_DataObjectsWritten");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        private void SetCommunicationDeviceValue(IDataObjectBase obj, CoDIADeviceValue deviceValue)
        {
            LogTrace.Method.Enter(this, "SetCommunicationDeviceValue", obj, deviceValue);

            // Assure there's no loop !
            DbC.Assert(this, (_currentlyWritingDataObject != obj),
                       "loop in SetCommunicationDeviceValue: already writing this data object!");
            // The previous value is saved and restored, so nested calls for different objects
            // unwind correctly. If the setter throws, it is not restored.
            IDataObjectBase currentlyWriting = _currentlyWritingDataObject;
            _currentlyWritingDataObject = obj;

            // Setting the value can raise tree events such as ValueChanged. ImplicitWriteObject
            // ignores the object while _currentlyWritingDataObject holds it, so a device value is
            // not written back.
            obj.CommunicationDeviceValue = deviceValue;

            _currentlyWritingDataObject = currentlyWriting;

            LogTrace.Method.TerminateNormally(this, "SetCommunicationDeviceValue");
        }

        /// <summary>
        /// Virtual so that a subclass can choose how contexts are made. Every sequence started by
        /// ProcessMonitorCache or by the notification-triggered invalidation begins here, while
        /// explicit requests use child contexts of the caller's context.
        /// </summary>
        protected virtual SequenceContext CreateSequenceContext()
        {
            return new SequenceContext(_sequenceDomainName);
        }

        /// <summary>
        /// Orders objects by ascending WritePriority, so lower values are written first.
        /// </summary>
        private class WritePriorityComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                IDataObjectBase data1 = x as IDataObjectBase;
                IDataObjectBase data2 = y as IDataObjectBase;
                // Non-data-object entries compare as equal. An insertion sort is used, which keeps
                // the original order among equal priorities.
                if ((data1 != null) && (data2 != null))
                    return data1.WritePriority.CompareTo(data2.WritePriority);
                return 0;
            }
        }

        /// <summary>
        /// Example: priorities [3, 1, 2] become [1, 2, 3], and [2a, 1, 2b] become [1, 2a, 2b].
        /// Equal priorities keep their input order.
        /// </summary>
        private IDataObjectBase[] SortByWritePriority(IDataObjectBase[] dataObjects)
        {
            // Arrays of length 0 or 1 are returned unchanged, and not copied.
            if (dataObjects.Length <= 1) return dataObjects;

            // Copying keeps the caller's array unchanged, which matters because the explicit
            // multiple write writes the original array back into SequenceParameters.
            IDataObjectBase[] inst = new IDataObjectBase[dataObjects.Length];
            Array.Copy(dataObjects, inst, dataObjects.Length);

            // Sorts the copy in place with the comparer above.
            InsertionSort.Sort(inst, new WritePriorityComparer());

            return inst;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the managed dispose path checks. Each non-empty monitoring cache fails through
            // DbC, so DisableCommunication must have emptied them first. _toBeContextChanged and
            // _writeObjects are not checked.
            if (disposing)
            {
                CheckMonitoredParametersCacheNotEmpty("_monitoredParameters", _monitoredParameters);
                CheckMonitoredParametersCacheNotEmpty("_toBeMonitored", _toBeMonitored);
                CheckMonitoredParametersCacheNotEmpty("_toBeUnmonitored", _toBeUnmonitored);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Fails through DbC when the cache still holds entries, and lists every leftover object.
        /// Callers pass the main cache or the pending ones.
        /// </summary>
        private void CheckMonitoredParametersCacheNotEmpty(string name, MonitoredParametersCache cache)
        {
            // An empty cache passes without building a message.
            if (cache.Count > 0)
            {
                // The message names the cache and its entry count, and the loop then adds each
                // leftover object's FullQualifiedName on its own line.
                string message = name + " is not empty while disposing: " + cache.Count + "objects still active:\n";
                foreach (DictionaryEntry entry in cache)
                {
                    IDataObjectBase dataObject = entry.Value as IDataObjectBase;
                    message = message + dataObject.FullQualifiedName + "\n";
                }
                DbC.Fail(this, message);
            }
        }
    }
}
