/*
 * Connects a tree of data objects to two device model services: a monitoring server that keeps
 * device parameters refreshed and pushes value notifications, and a communication server that
 * serves one-shot reads and writes. Tree element events are not forwarded one by one. They fill
 * caches of pending monitor, unmonitor, context-change and write entries, and ProcessMonitorCache
 * sends these as batched requests when the tree reports DatasetStable or when implicit
 * communication is resumed. Values coming back through the clients built by the Get...Client
 * methods are matched to data objects by client id. Explicit reads and writes run as resumable
 * sequences that send a request in one ExecutionPosition case and handle the response in the next.
 * Setup order is SetCommunicationServers, ConnectToTree, EnableCommunication, undone through
 * DisableCommunication and DisconnectFromTree.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Implementation;
using BrinoLin.Infrastructure;
using PrireLin.Infrastructure.Helper;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects.Communication.Implementation
{
    /// <summary>
    /// Plays two roles: the implicit side (monitoring driven by tree events) and the explicit side
    /// (the IExplicitDataObjectCommunicationServer sequences). Both roles share the
    /// monitored-parameter cache, the pending write list and the write counter.
    /// </summary>
    public class DataObjectCommunicationAdapter2 : ServiceBase, IDataObjectCommunicationAdapter
    {
        #region Events

        /// <summary>
        /// Raised once per finished write request, implicit or explicit. After a successful
        /// response it carries the written data objects. After a failed response it carries an
        /// empty array, so subscribers cannot tell from the event alone which objects were
        /// affected.
        /// </summary>
        public event EventHandler<DataObjectsWrittenEventArgs> DataObjectsWritten;

        #endregion

        /// <summary>
        /// Connection used for explicit reads and implicit or explicit writes on the communication
        /// server. The explicit read and write sequences answer with ConnectionNotOpenException
        /// while it is null; the implicit write sequence requires it through DbC.
        /// </summary>
        public ConnectionHandle ConnectionHandle { get { return _explicitConnectionHandle; } set { LogTrace.Trace(this, "New ConnectionHandle: " + (value == null ? "<null>" : value.ToString())); _explicitConnectionHandle = value; } }
        /// <summary>
        /// Connection used for every request to the monitoring server (monitor, unmonitor, context
        /// change, invalidation). It is independent of ConnectionHandle, so each must be set
        /// separately before communication starts.
        /// </summary>
        public ConnectionHandle MonitoringConnectionHandle { get { return _monitoringConnectionHandle; } set { LogTrace.Trace(this, "New MonitoringConnectionHandle: " + (value == null ? "<null>" : value.ToString())); _monitoringConnectionHandle = value; } }

        protected string SequenceDomainName { get { return _sequenceDomainName; } }
        public bool CommunicationEnabled { get { return _communicationEnabled; } }
        /// <summary>
        /// True while the suspend counter is above zero. In that state DatasetStable events no
        /// longer flush the caches, and flushed unmonitors do not reset SourceSynchronized.
        /// </summary>
        public bool ImplicitCommunicationSuspended { get { return _implicitCommunicationSuspended > 0; } }

        /// <summary>
        /// Builds a new array from the values of the monitored cache on each call, so later changes
        /// to monitoring do not affect a returned array.
        /// </summary>
        protected IDataObjectBase[] MonitoredDataObjects // should only be used for debugging purposes
        {
            get
            {
                List<IDataObjectBase> ret = new List<IDataObjectBase>();
                foreach(DictionaryEntry de in _monitoredParameters)
                    ret.Add((IDataObjectBase)de.Value);
                return ret.ToArray();
            }
        }

        /// <summary>
        /// Counts write requests sent to the communication server that have not yet reached their
        /// response step. Implicit and explicit writes both raise it just before sending and lower
        /// it at the response step. A write that ends early with ConnectionNotOpenException never
        /// touches it.
        /// </summary>
        public int WriteOperationsInProgress { get { return _writeOperationsInProgress; } }

        /// <summary>
        /// Pending context changes of monitored objects, at most one entry per object, consumed and
        /// cleared by ProcessMonitorCache.
        /// </summary>
        readonly List<ContextChangedEntry> _toBeContextChanged = new List<ContextChangedEntry>();
        /// <summary>
        /// Every object currently regarded as monitored, keyed to its client id and to the context
        /// last sent to the monitoring server. Objects enter it as soon as Monitor runs, before the
        /// device request is actually sent.
        /// </summary>
        readonly MonitoredParametersCache _monitoredParameters = new MonitoredParametersCache();
        /// <summary>
        /// Monitor requests not yet sent, each with the client id and context it will be sent with.
        /// It is emptied by ProcessMonitorCache, and Unmonitor also removes entries from it.
        /// </summary>
        readonly MonitoredParametersDescriptionCache _toBeMonitored = new MonitoredParametersDescriptionCache();
        /// <summary>
        /// Unmonitor requests not yet sent, holding the client id and context the monitoring server
        /// currently knows. Monitor can take an entry back out if the same object is monitored
        /// again with an equal context before a flush.
        /// </summary>
        readonly MonitoredParametersDescriptionCache _toBeUnmonitored = new MonitoredParametersDescriptionCache();
        /// <summary>
        /// Data objects waiting for an implicit write, without duplicates. It is sent as one batch
        /// by ProcessMonitorCache, and explicit writes remove their objects from it.
        /// </summary>
        readonly List<IDataObjectBase> _writeObjects = new List<IDataObjectBase>();

        readonly string _sequenceDomainName;

        IMessagingServer _messaging;
        /// <summary>
        /// Object whose value is being set from device data by SetCommunicationDeviceValue.
        /// ImplicitWriteObject compares against it so that a value arriving from the device is not
        /// queued for writing straight back to the device.
        /// </summary>
        IDataObjectBase _currentlyWritingDataObject;
        IDeviceParameterMonitoringServer _monitoringServer;
        IDataObjectToplevelTreenode _treeNode;
        IDeviceModelCommunicationServer _explicitDmCommServer;
        IExplicitDataObjectCommunicationClient _explicitClient;
        /// <summary>
        /// Running counter for client ids in explicit read and write requests. Each request
        /// reserves a block as long as its data object array.
        /// </summary>
        int _clientId;
        ConnectionHandle _explicitConnectionHandle;
        ConnectionHandle _monitoringConnectionHandle;
        bool _communicationEnabled;
        /// <summary>
        /// Nesting counter for SuspendImplicitCommunication and ResumeImplicitCommunication. It is
        /// zero when implicit communication runs normally.
        /// </summary>
        int _implicitCommunicationSuspended;
        int _writeOperationsInProgress;

		/// <summary>
		/// The domain name is stored for CreateSequenceContext, which passes it to every sequence
		/// context this class starts.
		/// </summary>
		public DataObjectCommunicationAdapter2(string sequenceDomainName)
        {
        	_sequenceDomainName = sequenceDomainName;
        }

        /// <summary>
        /// Must be called before ConnectToTree, which requires the explicit server.
        /// DisconnectFromTree clears both servers, so it has to be called again before
        /// reconnecting.
        /// </summary>
        public void SetCommunicationServers(IDeviceModelCommunicationServer explicitCommServer, IDeviceParameterMonitoringServer monitoringServer)
        {
            _explicitDmCommServer = explicitCommServer;
            _monitoringServer = monitoringServer;
        }

        /// <summary>
        /// Returns a new client on each call. Its read and write progress notifications are
        /// forwarded to the explicit client, which must be set with SetExplicitClient before any
        /// notification arrives.
        /// </summary>
        public DeviceModelCommunicationClient GetDeviceModelCommunicationClient()
        {
            DeviceModelCommunicationClient client = new DeviceModelCommunicationClient();
            client.ReadMultipleProgressNotification += new DeviceModelCommunicationClient.ReadWriteMultipleProgressNotification(ReadMultipleProgressNotification);
            client.WriteMultipleProgressNotification += new DeviceModelCommunicationClient.ReadWriteMultipleProgressNotification(WriteMultipleProgressNotification);
            return client;
        }

        /// <summary>
        /// Returns a new client on each call whose value notifications go to
        /// DeviceParameterValueNotification, the entry point for all monitored values.
        /// </summary>
        public DeviceParameterMonitoringClient GetDeviceParameterMonitoringClient()
        {
            DeviceParameterMonitoringClient client = new DeviceParameterMonitoringClient();
            client.DeviceParameterValueNotification += new DeviceParameterMonitoringClient.DeviceParameterValueNotificationDelegate(DeviceParameterValueNotification);
            return client;
        }

        /// <summary>
        /// Target of the forwarded progress notifications. Every explicit request sequence requires
        /// it to be set.
        /// </summary>
        public void SetExplicitClient(IExplicitDataObjectCommunicationClient client)
        {
            _explicitClient = client;
        }

        public void SetMessagingServer(IMessagingServer messaging)
        {
            _messaging = messaging;
        }

		#region ImplicitDataObjectCommunicationServer Members

        /// <summary>
        /// Only stores the tree. Event subscription and monitoring begin in EnableCommunication. A
        /// second call without DisconnectFromTree in between fails the DbC check on _treeNode.
        /// </summary>
        public virtual void ConnectToTree(IDataObjectToplevelTreenode treeNode)
		{
			LogTrace.Method.Enter(this, "ConnectToTree", treeNode);
			DbC.RequireParameterNotNull(this, treeNode);
			DbC.Require(this, _treeNode == null, "already a treeNode set");
			DbC.Require(this, _explicitDmCommServer != null, "no server set");

			_treeNode = treeNode;
			// Checked after the tree is stored. A leftover entry would mean monitoring from an
			// earlier connection was never undone.
			DbC.Require(this, _monitoredParameters.Count == 0, "_monitoredParameters is not empty in Connect()");

			LogTrace.Method.TerminateNormally(this, "ConnectToTree");
		}

		/// <summary>
		/// Drops the tree and both servers without touching the caches or the tree event
		/// subscription. That subscription is removed in DisableCommunication, which needs both
		/// members and so cannot run after this method.
		/// </summary>
		public virtual void DisconnectFromTree()
		{
			LogTrace.Method.Enter(this, "DisconnectFromTree");
			DbC.RequireMemberNotNull(this, _explicitDmCommServer);
			DbC.RequireMemberNotNull(this, _treeNode);

			_treeNode = null;
            _explicitDmCommServer = null;
            _monitoringServer = null;
			LogTrace.Method.TerminateNormally(this, "DisconnectFromTree");
		}

		/// <summary>
		/// Subscribes to tree events and queues monitoring for every eligible device object.
		/// Monitor only fills _toBeMonitored, so nothing reaches the monitoring server until the
		/// next DatasetStable event or resume flushes the cache. Because Monitor requires that an
		/// object is not yet monitored, a second call without DisableCommunication in between fails
		/// its DbC check.
		/// </summary>
		public void EnableCommunication()
		{
			LogTrace.Method.Enter(this, "EnableCommunication");
			DbC.RequireMemberNotNull(this, _explicitDmCommServer);
			DbC.RequireMemberNotNull(this, _treeNode);

			// The subscription is made before the initial scan, so changes reported after this
			// point are handled by TreeElementEventNotification and not lost between the scan and
			// the subscription.
			_treeNode.TreeElementEvent += new DataObjectTreeElementEventDelegate(TreeElementEventNotification);
			DataObjectCollectorVisitor dataObjectCollector = new DataObjectCollectorVisitor(EDataObjectFlags.Device | EDataObjectFlags.StorageTargetDevice, EDataObjectFlags.None);
			_treeNode.VisitHierarchy(dataObjectCollector);
			foreach (IDataObjectBase dataObject in dataObjectCollector.GetDataObjects())
			{
				// Same eligibility rule that TreeElementEventNotification applies to
				// RefreshDesired and FlagsChanged: real (non-virtual) parameters with refresh
				// enabled and device access allowed.
				if (!dataObject.IsVirtualDeviceParameter && dataObject.RefreshEnabled && !dataObject.IsDeviceAccessDenied)
					Monitor(dataObject);
			}
			_communicationEnabled = true;
			LogTrace.Method.TerminateNormally(this, "EnableCommunication");
		}

		/// <summary>
		/// Undoes EnableCommunication. It stops listening to the tree, queues unmonitoring for
		/// every monitored object, sends those unmonitor requests at once, and finally resets
		/// SourceSynchronized on the collected device objects.
		/// </summary>
		public void DisableCommunication()
		{
			LogTrace.Method.Enter(this, "DisableCommunication");
			DbC.RequireMemberNotNull(this, _explicitDmCommServer);
			DbC.RequireMemberNotNull(this, _treeNode);

			_communicationEnabled = false;
            _treeNode.TreeElementEvent -= new DataObjectTreeElementEventDelegate(TreeElementEventNotification);
            // Copies the monitored objects first, because Unmonitor removes entries from
            // _monitoredParameters and that cache cannot change while it is being enumerated.
            List<IDataObjectBase> monitored = new List<IDataObjectBase>(_monitoredParameters.Count);
            foreach (DictionaryEntry de in _monitoredParameters) 
            {
                IDataObjectBase dataObject = de.Value as IDataObjectBase;
                monitored.Add(dataObject);
            }
            foreach(IDataObjectBase dataObject in monitored)
                Unmonitor(dataObject);
            // After the loop the monitored cache has to be empty; any entry left makes DbC fail
            // with the list of remaining objects.
            CheckMonitoredParametersCacheNotEmpty("Unmonitoring parameters did not work; _monitoredParameters", _monitoredParameters);
            // we do not get any notifications after comm is suspended, so we have to reset the SS flag
            _toBeMonitored.Clear();
            // Sends the queued unmonitors right away, since no DatasetStable event will arrive
            // after unsubscribing. If the adapter is not suspended, this also resets
            // SourceSynchronized on each unmonitored object.
            if (_toBeUnmonitored.Count > 0)
                ProcessMonitorCache();
            Dictionary<string, object> nonRefresh = new Dictionary<string, object>();
            nonRefresh.Add("RefreshType", CommunicationContext.RefreshType.NonRefresh);
            // The visitor is given the device flags, NotSourceSynchronized and a NonRefresh
            // RefreshType context. Every object it returns gets its SourceSynchronized state reset
            // by the loop below.
            DataObjectCollectorVisitor allDataObjects = new DataObjectCollectorVisitor(EDataObjectFlags.Device | EDataObjectFlags.StorageTargetDevice, EDataObjectFlags.NotSourceSynchronized, nonRefresh);
            _treeNode.VisitHierarchy(allDataObjects);
            foreach (IDataObjectBase dataObject in allDataObjects.GetDataObjects())
                ResetSourceSynchronized(dataObject);
			LogTrace.Method.TerminateNormally(this, "DisableCommunication");
		}

		/// <summary>
		/// Sends unmonitor requests for all refreshing monitored objects now and queues monitor
		/// requests for the same objects. Those queued monitors stay pending until
		/// ResumeImplicitCommunication flushes them, because DatasetStable no longer flushes while
		/// suspended.
		/// </summary>
		public void SuspendImplicitCommunication()
		{
			LogTrace.Method.Enter(this, "SuspendImplicitCommunication");

			// The counter is raised only from zero. A call while already suspended does nothing
			// apart from the trace calls.
			if (_implicitCommunicationSuspended == 0)
			{
                // _monitoredParameters includes all refreshing objects - diagnostics objects are not needed here
                List<IDataObjectBase> monitored = new List<IDataObjectBase>(_monitoredParameters.Count);
                // we need these to hold back an unwanted re-monitor after implicit communication has been disabled
                foreach (DictionaryEntry de in _monitoredParameters)
                {
                    IDataObjectBase dataObject = de.Value as IDataObjectBase;
                    IDictionary context = _monitoredParameters.GetContext(dataObject);
                    // The RefreshType stored in the monitored context decides: objects monitored
                    // with NonRefresh stay monitored through the suspension.
                    if (!CommunicationContext.RefreshType.NonRefresh.Equals(context["RefreshType"]))
                        monitored.Add(dataObject);
                }
                foreach (IDataObjectBase dataObject in monitored)
                    Unmonitor(dataObject);
				// Raised before the flush, so ProcessMonitorCache skips ResetSourceSynchronized
				// for these unmonitors and their values keep their synchronized state during the
				// suspension.
				_implicitCommunicationSuspended++;
                if (_toBeUnmonitored.Count > 0)
                    ProcessMonitorCache();
                // The unmonitors were already sent, so each object goes through the fresh-monitor
                // path and receives a new client id. The monitor request uses the object's current
                // context and stays in _toBeMonitored until resume.
                foreach (IDataObjectBase dataObject in monitored)
                    Monitor(dataObject);
			}
			LogTrace.Method.TerminateNormally(this, "SuspendImplicitCommunication");
		}

		/// <summary>
		/// Lowers the suspend counter. Only the call that brings it back to zero flushes the
		/// caches, sending the monitors queued by SuspendImplicitCommunication together with
		/// anything that piled up meanwhile.
		/// </summary>
		public void ResumeImplicitCommunication()
		{
			LogTrace.Method.Enter(this, "ResumeImplicitCommunication");

			DbC.Assert(this, _implicitCommunicationSuspended > 0, "ResumeImplicitCommunication() called without prior call to SuspendImplicitCommunication()!", null);
			_implicitCommunicationSuspended--;

			// Example: after one suspend the counter is 1; this call makes it 0 and flushes. A
			// call with the counter already 0 fails the DbC assertion first.
			if (_implicitCommunicationSuspended == 0)
				ProcessMonitorCache();

			LogTrace.Method.TerminateNormally(this, "ResumeImplicitCommunication");
		}

		#endregion

		#region internal helper functions for ImplicitDataObjectCommunicationServer

		/// <summary>
		/// Translates a tree event for one object into changes of the pending caches. DatasetStable
		/// is the only reason that sends anything, by flushing everything queued since the previous
		/// flush.
		/// </summary>
		private void TreeElementEventNotification(IAttribute obj, IPublishingReasons reason, object arg)
		{
			// DatasetStable is a flush signal only; the assertion expects it never to be combined
			// with RefreshDesired or NoRefreshDesired. While suspended the caches keep growing
			// until resume.
			if (reason.DatasetStable)
			{
                DbC.Assert(this, !reason.RefreshDesired && !reason.NoRefreshDesired, new LazyString("Reason has DatasetStable mixed with (No)RefreshDesired: ", reason));
				if (_implicitCommunicationSuspended == 0)
					ProcessMonitorCache();
				return;
			}

			// handle only additional reasons that DataObjectCommunicationAdapter doesn't care about
			if (!reason.RefreshDesired && !reason.NoRefreshDesired && !reason.ValueChanged && !reason.FlagsChanged && !reason.ContextChanged && !reason.UnsynchronizedWritten)
				return;

			IDataObjectBase dataObject = obj as IDataObjectBase;
			if (dataObject == null)
				DbC.Fail(this, "ImplicitDataObjectCommunicationAdapter only works with DataObjects that implement" + typeof(IDataObjectBase));
			// Attributes are never monitored or written. Only data objects with their own device
			// parameter continue.
			if (dataObject.IsAttribute)
				return;

			// Only real device parameters whose storage target is the device take part. Virtual
			// device parameters and non-device objects are ignored for every reason.
			if (dataObject.IsDeviceParameter && dataObject.StorageTargetIsDevice && !dataObject.IsVirtualDeviceParameter)
			{
				if (!dataObject.IsDeviceAccessDenied)
				{
					if (reason.RefreshDesired)
					{
						DbC.Assert(this, !reason.NoRefreshDesired && !reason.ValueChanged && !reason.FlagsChanged && !reason.UnsynchronizedWritten, "invalid reason mix: " + reason);

						// RefreshDesired was put into the data object -> start monitoring
						if (!_monitoredParameters.Contains(dataObject))
							Monitor(dataObject);
					}
					else if (reason.NoRefreshDesired)
					{
						DbC.Assert(this, !reason.RefreshDesired && !reason.ValueChanged && !reason.FlagsChanged && !reason.UnsynchronizedWritten, "invalid reason mix: " + reason);

						// NoRefreshDesired was put into the data object -> stop monitoring
						if (_monitoredParameters.Contains(dataObject))
							Unmonitor(dataObject);
					}
					else if (reason.FlagsChanged)
					{
						DbC.Assert(this, !reason.RefreshDesired && !reason.NoRefreshDesired, "invalid reason mix: " + reason);

						// A flags change can enable refresh, which starts monitoring here. A flags
						// change that disables refresh does not stop monitoring in this branch;
						// that happens through NoRefreshDesired.
						if (dataObject.RefreshEnabled)
						{
							if (!_monitoredParameters.Contains(dataObject))
								Monitor(dataObject);
						}
					}
					else if (reason.ContextChanged)
					{
						// Handled only if none of the earlier branches matched. The event argument
						// has to be the previous context as an IDictionary, which becomes the old
						// side of the later context-change request.
						if (_monitoredParameters.Contains(dataObject))
						{
							DbC.Require(this, arg != null, "reason.ContextChanged is missing an argument");
							IDictionary oldContext = arg as IDictionary;
							DbC.Require(this, oldContext != null, "reason.ContextChanged has a wrong argument (not IDictionary)");

							MonitorContextChanged(dataObject, oldContext);
						}
					}

					// check if parameter should be written now
					if ((reason.ValueChanged || reason.UnsynchronizedWritten) && dataObject.IsDeviceWritable)
					{
						// This write check is outside the else-if chain, so one event can both
						// change monitoring and queue a write, for example FlagsChanged together
						// with ValueChanged.
						DbC.Assert(this, !reason.RefreshDesired && !reason.NoRefreshDesired, "invalid reason mix: " + reason);
						// This object is writable and has been changed -> put them into the write cache
						ImplicitWriteObject(dataObject);
					}
				}
				else
				{
					// access denied -> don't send any activity to the device model, unmonitor (if monitored)
                    if (reason.FlagsChanged)
                    {
                        // With access denied, flag changes can only end monitoring. Values changed
                        // in this state are not queued for writing.
                        DbC.Assert(this, !reason.RefreshDesired && !reason.NoRefreshDesired, "invalid reason mix: " + reason);
                        if (_monitoredParameters.Contains(dataObject))
                            Unmonitor(dataObject);
                    }
				}
			}
		}
		
		/// <summary>
		/// Records have their own record-level flag, so they are cast to IRecordDataObjectBase. All
		/// other objects reset IsSourceSynchronized directly.
		/// </summary>
		private void ResetSourceSynchronized(IDataObjectBase dataObject)
		{
            LogTrace.Method.Enter(this, "ResetSourceSynchronized", dataObject);
			if (dataObject.IsRecord)
				((IRecordDataObjectBase)(object)dataObject).RecordIsSourceSynchronized = false;
			else
				dataObject.IsSourceSynchronized = false;
			LogTrace.Method.TerminateNormally(this, "ResetSourceSynchronized", dataObject);
		}

		/// <summary>
		/// Registers an object as monitored and queues its monitor request. If an unmonitor for the
		/// object with an equal context is still pending, the two cancel out instead and nothing is
		/// sent.
		/// </summary>
		private void Monitor(IDataObjectBase dataObject)
		{
			LogTrace.Method.Enter(this, "Monitor", dataObject);
			DbC.Require(this, !_monitoredParameters.Contains(dataObject), "Monitor: Data object is already monitored: " + dataObject.FullQualifiedName);

			IDictionary context = dataObject.Context;
			// Objects whose context has IgnoreImplicitCommunication set to true are skipped
			// entirely, including the DbC check result being recorded anywhere. Unmonitor and
			// ImplicitWriteObject skip them the same way.
			if (!Equals(context["IgnoreImplicitCommunication"], true))
			{
				// Add assigns the client id. Value notifications are later mapped back to this
				// object through that id.
				int clientId = _monitoredParameters.Add(dataObject);

				if (Log.IsEnabledFor.Trace(this))
					LogTrace.Trace(this, "Monitoring " + clientId + ": " + dataObject.FullQualifiedName);

				if (_toBeUnmonitored.Contains(dataObject))
				{
					// This object will soon be deleted from monitoring - but its parameter has been requested again before the monitoring has been stopped
					DeviceParameterDescription description = _toBeUnmonitored.GetDescription(dataObject);

					// Example: an object monitored with id 5 is unmonitored (queued with id 5) and
					// then monitored again with an equal context before a flush. Add gives it a
					// new id, ChangeId restores 5, the stored context is restored, and no request
					// is sent. With a different context the pending unmonitor stays and a new
					// monitor with the new id is queued; the flush sends unmonitors first.
					if (description.Context.Equals(context))
					{
						// we were about to unmonitor the object, but it is still valid to hold it monitored - copy it from the _toBeUnmonitored list
						_monitoredParameters.ChangeId(dataObject, _toBeUnmonitored.GetClientId(dataObject));

						IDictionary unmonitoringContext = _toBeUnmonitored.GetContext(dataObject);
						if (unmonitoringContext == null)
							DbC.Fail(this, "No context for object: " + dataObject, null);
						_monitoredParameters.SetContext(dataObject, unmonitoringContext);

						// Remove from the unmonitoring list
						_toBeUnmonitored.Remove(dataObject);
						return;
					}
				}

				// Add to the monitoring list
				DeviceParameterDescription deviceParameter = new DeviceParameterDescription(dataObject.DeviceParameterName, context, clientId);

				// Use local caching to bundle parameters in one request
				_toBeMonitored.Add(dataObject, clientId, deviceParameter);
			}
			LogTrace.Method.TerminateNormally(this, "Monitor");
		}

		/// <summary>
		/// Reverse of Monitor. The object leaves the monitored cache at once, while the device
		/// request is either cancelled (still pending monitor) or queued as a pending unmonitor.
		/// </summary>
		private void Unmonitor(IDataObjectBase dataObject)
		{
			LogTrace.Method.Enter(this, "Unmonitor", dataObject);

			if (!Equals(dataObject.Context["IgnoreImplicitCommunication"], true))
			{
				DbC.Require(this, _monitoredParameters.Contains(dataObject), "Unmonitor: Data object is not being monitored: " + dataObject.FullQualifiedName);

				// Read before Remove, because the stored context is the one the monitoring server
				// knows and has to be named in the unmonitor request.
				IDictionary context = _monitoredParameters.GetContext(dataObject);
				int clientId = _monitoredParameters.Remove(dataObject);
				if (Log.IsEnabledFor.Trace(this))
					LogTrace.Trace(this, "Unmonitoring " + clientId + ": " + dataObject.FullQualifiedName);

				// The monitor request was never sent, so dropping it is enough. Monitor followed
				// by Unmonitor before a flush leaves no trace in either pending cache.
				if (_toBeMonitored.Contains(dataObject))
				{
					//this object was added and should be removed from the monitoring request cache
					_toBeMonitored.Remove(dataObject);
					return;
				}
				else
				{
					// The context is stored when a monitor request is flushed or a pending
					// unmonitor is taken back. An object that got this far without a pending
					// monitor is therefore expected to have one.
					if (context == null)
						DbC.Fail(this, "No monitored context available for data object: " + dataObject);
					// unmonitoring should be done later
					DeviceParameterDescription description = new DeviceParameterDescription(dataObject.DeviceParameterName, context, clientId);
					// The description keeps the client id the device knows. The same context is
					// also stored separately so a later Monitor can restore it.
					_toBeUnmonitored.Add(dataObject, clientId, description);
					_toBeUnmonitored.SetContext(dataObject, context);
				}
			}

			LogTrace.Method.TerminateNormally(this, "Unmonitor");
		}

		/// <summary>
		/// Queues a context change for a monitored object. The request itself is built at flush
		/// time, from this old context and the object's then-current context.
		/// </summary>
		private void MonitorContextChanged(IDataObjectBase dataObject, IDictionary oldContext)
		{
			LogTrace.Method.Enter(this, "MonitorContextChanged", dataObject, oldContext);

			if (_monitoredParameters.Contains(dataObject))
			{
                // a data object may only occur once in _toBeContextChanged - important for overwriting entries in _toBeMonitored
                foreach (ContextChangedEntry entry in _toBeContextChanged)
                    if (entry.DataObject == dataObject)
                    {
                        LogTrace.Method.TerminateNormally(this, "MonitorContextChanged");
                        return;
                    }

                // Reached only on the first change since the last flush. Example: the context goes
                // from A to B and then to C before a flush. The entry keeps A, and
                // ProcessMonitorCache pairs A with C, which matches what the monitoring server
                // knows.
                _toBeContextChanged.Add(new ContextChangedEntry(dataObject, oldContext));
			}
			LogTrace.Method.TerminateNormally(this, "MonitorContextChanged");
		}

		/// <summary>
		/// Queues an object for the next implicit write batch unless the change came from device
		/// data being stored or the object opts out through IgnoreImplicitCommunication.
		/// </summary>
		private void ImplicitWriteObject(IDataObjectBase dataObject)
		{
			LogTrace.Method.Enter(this, "ImplicitWriteObject", dataObject);

			// Don't write if its currently written ("write at writing point in time")
			if (dataObject != _currentlyWritingDataObject)
			{
				// if this object is excluded from implicit communication, just exit this function
				if (!Equals(dataObject.Context["IgnoreImplicitCommunication"], true))
				{
					// An object changed several times before a flush is written once, with
					// whatever value it holds when the write sequence builds its request.
					if (!_writeObjects.Contains(dataObject))
						_writeObjects.Add(dataObject);
				}
			}
			LogTrace.Method.TerminateNormally(this, "ImplicitWriteObject");
		}

        /// <summary>
        /// Sends the scheduled unmonitor, context change, monitor and write requests for all cached data objects to the device model.
        /// </summary>
		private void ProcessMonitorCache()
		{
			// Turns the pending caches into device requests. First the context changes are
			// resolved against pending monitors, then both monitor caches are drained, and then
			// requests are sent in the order unmonitor, context change, monitor, write. Unmonitors
			// go first so a monitor with a new context never overlaps an old registration of the
			// same parameter. All caches are emptied before their sequence starts.
			LogTrace.Method.Enter(this, "ProcessMonitorCache");
			List<DeviceParameterDescription> toBeUnmonitored = null;
			List<DeviceParameterDescription> toBeMonitored = null;
			List<DeviceParameterDescription> contextChangedOldList = null;
			List<DeviceParameterDescription> contextChangedNewList = null;
			
			// Entries whose object was unmonitored since the change are skipped, since no context
			// change is needed for a registration that is being removed.
			if (_toBeContextChanged.Count > 0)
			{
				contextChangedOldList = new List<DeviceParameterDescription>();
				contextChangedNewList = new List<DeviceParameterDescription>();

				// we need to handle context changes in objects that were created, unchanged or changed but not in objects that will be deleted
                foreach (ContextChangedEntry ccEntry in _toBeContextChanged)
				{
                    IDataObjectBase dataObject = ccEntry.DataObject;
					if (_monitoredParameters.Contains(dataObject))
					{
						DeviceParameterDescription monitorDescription = _toBeMonitored.GetDescription(dataObject);
						// A monitor request not yet sent is rewritten with the current context and
						// the same client id, so it goes out once with the right context and no
						// separate change request is needed.
						if (monitorDescription != null)
						{
							// we are currently adding this object, but the context has been changed; just modify the info for the next monitor request
                            _toBeMonitored.SetDescription(dataObject, new DeviceParameterDescription(monitorDescription.DeviceParameterName, dataObject.Context, monitorDescription.ClientId));
						}
						else
						{
							// create a change entry for later device communication usage and return
                            string parameterName = dataObject.DeviceParameterName;
							// Old and new descriptions share the client id and sit at the same
							// index in both lists. The stored context is updated immediately so
							// later unmonitors name the new context.
							int clientId = _monitoredParameters.GetClientId(dataObject);
							contextChangedOldList.Add(new DeviceParameterDescription(parameterName, ccEntry.OldContext, clientId));
							IDictionary newContext = dataObject.Context;
							contextChangedNewList.Add(new DeviceParameterDescription(parameterName, newContext, clientId));

							// update monitoring cache
							_monitoredParameters.SetContext(dataObject, newContext);
						}
					}
				}
				_toBeContextChanged.Clear();
			}

			// Storing each description's context here makes _monitoredParameters hold the context
			// the monitoring server will know. Unmonitor and later context changes depend on it.
			if (_toBeMonitored.Count > 0)
			{
				toBeMonitored = new List<DeviceParameterDescription>();
				foreach (DictionaryEntry de in _toBeMonitored)
				{
					IDataObjectBase dataObject = de.Value as IDataObjectBase;
					DeviceParameterDescription description = _toBeMonitored.GetDescription(dataObject);
					toBeMonitored.Add(description);
					// add to protocol
					_monitoredParameters.SetContext(dataObject, description.Context);
				}
				_toBeMonitored.Clear();
			}
			
			// SourceSynchronized is reset only while not suspended. During
			// SuspendImplicitCommunication the objects are monitored again later and keep their
			// state.
			if (_toBeUnmonitored.Count > 0)
			{
				toBeUnmonitored = new List<DeviceParameterDescription>();
				foreach (DictionaryEntry de in _toBeUnmonitored)
				{
					IDataObjectBase dataObject = de.Value as IDataObjectBase;
					DeviceParameterDescription description = _toBeUnmonitored.GetDescription(dataObject);

					if (_implicitCommunicationSuspended == 0)
					{
						LogTrace.Method.Call(this, "ResetSourceSynchronized", dataObject);
						ResetSourceSynchronized(dataObject);
					}
					toBeUnmonitored.Add(description);
				}
				_toBeUnmonitored.Clear();
			}
			
			// Each batch is sent through its own sequence started with a fresh context from
			// CreateSequenceContext.
			if (toBeUnmonitored != null)
			{
				SequenceContext context = CreateSequenceContext();
				Sequence_UnmonitorDeviceParameters(context, toBeUnmonitored.ToArray());
			}

			// The assertion requires the old and new lists to be the same length, because the
			// monitoring server receives them as parallel arrays.
			if (contextChangedOldList != null && contextChangedOldList.Count > 0)
			{
				DbC.Assert(this, contextChangedNewList != null && contextChangedOldList.Count == contextChangedNewList.Count, "contextChangeOld / contextChangeNew size mismatch");

				SequenceContext context = CreateSequenceContext();
				Sequence_MonitoredDeviceParametersContextChanged(context, contextChangedOldList.ToArray(), contextChangedNewList.ToArray());
			}
			
			if (toBeMonitored != null)
			{
				SequenceContext context = CreateSequenceContext();
				Sequence_MonitorDeviceParameters(context, toBeMonitored.ToArray());
			}

			// Writes go last, after monitoring changes for the same flush were sent.
			if (_writeObjects.Count > 0)
			{
				IDataObjectBase[] writeObjects = _writeObjects.ToArray();
                if (Log.IsEnabledFor.Trace(this))
                {
                    foreach (IDataObjectBase dataObject in writeObjects)
                        LogTrace.Trace(this, "ProcessMonitorCache: writing " + dataObject.FullQualifiedName);
                }
				// Cleared before the write sequence starts, so objects changed while it runs are
				// collected into a new batch.
				_writeObjects.Clear();

				Sequence_ImplicitWriteDataObjects(CreateSequenceContext(), writeObjects);
			}
			LogTrace.Method.TerminateNormally(this, "ProcessMonitorCache");
		}

        /// <summary>
        /// Implicit write sequence. Case 0 builds and sends one write request for the batch in
        /// write-priority order. Case 1 checks the response and raises DataObjectsWritten. Case 2
        /// ends the write commands after the Sequence_DataObjectsWritten child has finished.
        /// </summary>
        [SequenceImplementationFound(SequenceSynchronizationType.Manual)]
		private void Sequence_ImplicitWriteDataObjects(SequenceContext context, IDataObjectBase[] dataObjects)
		{
			// The sequence is a resumable state machine keyed on ExecutionPosition. A negative
			// position means it was not started, and a position past the last case means it
			// already finished.
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			switch (context.ExecutionPosition)
			{
				case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

					LogTrace.Method.Enter(this, "Sequence_ImplicitWriteDataObjects", context, dataObjects);

					DeviceParameterValue[] deviceParameters = null;

					DbC.Require(this, _explicitDmCommServer != null, "Cannot operate without device model comm server");
					DbC.RequireMemberNotNull(this, _explicitConnectionHandle);

					// sort the dataObjects array by write priority
					dataObjects = SortByWritePriority(dataObjects);

					// Request entries follow the sorted order, and every later step reads
					// dataObjects in that same order, so index i keeps meaning the same object.
					deviceParameters = new DeviceParameterValue[dataObjects.Length];
					for (int i = 0; i < dataObjects.Length; i++)
					{
						IDataObjectBase dataObject = dataObjects[i];
						CoDIADeviceValue deviceValue = dataObject.CommunicationDeviceValue;

						// Objects that are not monitored are sent with client id 0. Monitored ones
						// use their monitoring id, which the response check in case 1 compares
						// against.
						int clientID = 0;
						if (_monitoredParameters.Contains(dataObject))
							clientID = _monitoredParameters.GetClientId(dataObject);

						DeviceParameterValue deviceParameterValue = new DeviceParameterValue(dataObject.DeviceParameterName, deviceValue.Context, clientID, deviceValue.Value);
						deviceParameters[i] = deviceParameterValue;

						// mark write command as active
						((IDataObjectManagement)dataObject).WriteCommandStarted();
					}

					// increment write counter
					_writeOperationsInProgress++;

					// The client reference 0 marks this as a request that no explicit client is
					// waiting for. Progress notifications for it are forwarded with that value.
					_explicitDmCommServer.WriteDeviceParametersRequest(context.RequestIdentifier, _explicitConnectionHandle, 0, deviceParameters);
					context.Yield();
					// Both branches move on to case 1; when WaitForResponse reports false,
					// BreakAfterYield is set first.
					if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
					goto case 1;
				case 1:
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                	{
						// mark write command as done
						_writeOperationsInProgress--;
						// The counter drops before the response is inspected, so a failed write
						// also stops counting as in progress.
						DbC.Assert(this, context.ExecutionResult.Result is DeviceModelCommunicationClientData.WriteDeviceParametersResponse, "WriteDeviceParametersRequest: Received wrong response class: " + context.ExecutionResult.Result);
						DeviceModelCommunicationClientData.WriteDeviceParametersResponse response = context.ExecutionResult.Result as DeviceModelCommunicationClientData.WriteDeviceParametersResponse;
						if (context.ExecutionResult.IsSuccessful())
						{
							DbC.Assert(this, deviceParameters.Length == response.DeviceParameters.Length, "wrong number of response values: " + response.DeviceParameters.Length + " instead of " + deviceParameters.Length);
                            // On success the response must have as many entries as the request,
                            // and each must echo the requested name, context and client id.
                            if (DataObjectsWritten != null)
                                DataObjectsWritten(this, new DataObjectsWrittenEventArgs(dataObjects));
							for (int i = 0; i < deviceParameters.Length; i++)
							{
								int clientID = deviceParameters[i].ClientId;
                                DbC.Assert(this, response.ResponseCode.IsSuccess(), "Sequence_WriteDataObjects: Global result is success but individual result is an exception!", response.ResponseCode);

								DeviceParameterDescription deviceParamReq = deviceParameters[i];
								DeviceParameterDescription deviceParamResp = response.DeviceParameters[i];
								DbC.Assert(this, deviceParamReq.DeviceParameterName == deviceParamResp.DeviceParameterName, "DeviceParameterName mismatch: " + deviceParamResp.DeviceParameterName + " instead of " + deviceParamReq.DeviceParameterName);
								DbC.Assert(this, deviceParamReq.Context.Equals(deviceParamResp.Context), "Communication context mismatch!");
								DbC.Assert(this, deviceParamResp.ClientId == clientID, "Client ID mismatch: " + deviceParamResp.ClientId + " instead of " + clientID);
							}
						}
                        else
                        {
                            if (DataObjectsWritten != null)
                                DataObjectsWritten(this, new DataObjectsWrittenEventArgs(new IDataObjectBase[] { }));
                        }
                	}
					// The response values are used only if present and as many as the objects.
					// Otherwise the request values go to Sequence_DataObjectsWritten so it still
					// has names and contexts to match.
					DeviceParameterValue[] deviceParametersResponse = deviceParameters;
					DeviceModelCommunicationClientData.WriteDeviceParametersResponse writeResponse = context.ExecutionResult.Result as DeviceModelCommunicationClientData.WriteDeviceParametersResponse;
					if (writeResponse.DeviceParameters != null && writeResponse.DeviceParameters.Length == dataObjects.Length)
						deviceParametersResponse = writeResponse.DeviceParameters;
					Sequence_DataObjectsWritten(context.NewChild(), dataObjects, deviceParametersResponse, true);
					context.Yield();
					if (!context.WaitForResponse(2)) context.BreakAfterYield = true; else goto case 2;
					goto case 2;
				case 2:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
					// Ends the write commands started in case 0 after the child sequence has
					// finished. Until then DeviceParameterValueNotification does not store
					// monitored values for these objects.
					foreach (IDataObjectBase dataObject in dataObjects)
					{
						// mark write command as done
						((IDataObjectManagement)dataObject).WriteCommandFinished();
					}

					LogTrace.Method.TerminateNormally(this, "Sequence_ImplicitWriteDataObjects");
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				default:
					throw new ExecutionFinishedException();
			}
		}

        /// <summary>
        /// Sends one monitor request for the whole batch and only checks the response type.
        /// Failures of individual parameters are not examined here.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_MonitorDeviceParameters(SequenceContext context, DeviceParameterDescription[] deviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_MonitorDeviceParameters", context, deviceParameters);

                    DbC.RequireMemberNotNull(this, _monitoringConnectionHandle);
					_monitoringServer.MonitorDeviceParametersRequest(context.RequestIdentifier, _monitoringConnectionHandle, deviceParameters);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    DbC.Assert(this, context.ExecutionResult.Result is DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse, "MonitorDeviceParametersRequest: Received wrong response class: " + context.ExecutionResult.Result);

                    LogTrace.Method.TerminateNormally(this, "Sequence_MonitorDeviceParameters");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Same shape as the monitor sequence. The descriptions carry the client ids and contexts
        /// the monitoring server knows for these registrations.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_UnmonitorDeviceParameters(SequenceContext context, DeviceParameterDescription[] deviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_UnmonitorDeviceParameters", context, deviceParameters);

                    DbC.RequireMemberNotNull(this, _monitoringConnectionHandle);
					_monitoringServer.UnmonitorDeviceParametersRequest(context.RequestIdentifier, _monitoringConnectionHandle, deviceParameters);
					context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    DbC.Assert(this, context.ExecutionResult.Result is DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse, "UnmonitorDeviceParametersRequest: Received wrong response class: " + context.ExecutionResult.Result);

                    LogTrace.Method.TerminateNormally(this, "Sequence_UnmonitorDeviceParameters");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// The old and new arrays are parallel. Index i describes the same parameter and client id
        /// with the context before and after the change.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_MonitoredDeviceParametersContextChanged(SequenceContext context, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_MonitoredDeviceParametersContextChanged", context, oldDeviceParameters, newDeviceParameters);

                    DbC.RequireMemberNotNull(this, _monitoringConnectionHandle);
					_monitoringServer.MonitoredDeviceParametersContextChangedRequest(context.RequestIdentifier, _monitoringConnectionHandle, oldDeviceParameters, newDeviceParameters);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    DbC.Assert(this, context.ExecutionResult.Result is DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse, "MonitoredDeviceParametersContextChangedRequest: Received wrong response class: " + context.ExecutionResult.Result);

                    LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredDeviceParametersContextChanged");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        #endregion

        #region functions for DeviceModelCommunicationClient

		/// <summary>
		/// Entry point for monitored values. Each value is mapped back to its data object by client
		/// id and stored unless a write is active for that object; a failed result resets
		/// SourceSynchronized.
		/// </summary>
		private void DeviceParameterValueNotification(ConnectionHandle handle, DeviceParameterValue[] deviceParameters)
        {
            LogTrace.Method.Enter(this, "DeviceParameterValueNotification", handle, deviceParameters);
            // After DisconnectFromTree values are ignored, since the tree they belong to is gone.
            if (_treeNode != null)
            {
                for (int i = 0; i < deviceParameters.Length; i++)
                {
                    DeviceParameterValue deviceParameter = deviceParameters[i];
                    IDataObjectBase dataObject = _monitoredParameters.GetDataObject(deviceParameter.ClientId);
                    // An id with no entry, for example a value that arrives after Unmonitor
                    // removed the object, is logged and skipped.
                    if (dataObject == null)
                    {
                        LogTrace.Trace(this, "Implicit read response for invalid client ID (" + deviceParameter.ClientId + "): " + deviceParameter.DeviceParameterName + "[" + deviceParameter.Context + "] -> " + deviceParameter.Data);
                        continue;
                    }

                    if (deviceParameter.Result.IsSuccess())
                    {
                        // device parameter name should always match data object parameter name
                        DbC.Assert(this, deviceParameter.DeviceParameterName == dataObject.DeviceParameterName, new LazyString("Response DeviceParameterName does not match the DataObject's DeviceParameterName, received: ", deviceParameter.DeviceParameterName, " instead of ", dataObject.DeviceParameterName));
                        // write implicitly received values into data object unless a write command is active for the same object
                        if (!dataObject.IsWriteCommandActive)
                            SetCommunicationDeviceValue(dataObject, new CoDIADeviceValue(deviceParameter.Data, deviceParameter.Context));
                        else
                        {
                            // an active write command prevents us from updating values
                            if (!CommunicationContext.RefreshType.Implicit.Equals(deviceParameter.Context["RefreshType"]))
                            {
                                // The value is not stored because a write is in progress. For a
                                // value without Implicit RefreshType, the monitoring server is
                                // told the parameter is invalid through its own sequence, and the
                                // value is dropped.
                                SequenceContext context = CreateSequenceContext();
                                Sequence_MonitoredParametersInvalid(context, new IDataObjectBase[] { dataObject });
                            }
                        }
                    }
                    else
                        // everything but success means that there is no valid value in the device - so reset the SourceSynchronized state
                        ResetSourceSynchronized(dataObject);
                }
            }
            
			LogTrace.Method.TerminateNormally(this, "DeviceParameterValueNotification");
        }

		/// <summary>
		/// Progress of explicit multi-reads is passed to the explicit client with the connection
		/// handle dropped.
		/// </summary>
		private void ReadMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions)
		{
			LogTrace.Method.Enter(this, "ReadMultipleProgressNotification", handle, clientRef, totalTransactions, finishedTransactions);
			_explicitClient.ReadMultipleProgressNotification(clientRef, totalTransactions, finishedTransactions);
			LogTrace.Method.TerminateNormally(this, "ReadMultipleProgressNotification");
		}

		/// <summary>
		/// Same forwarding for multi-writes, including implicit writes, which use client reference
		/// 0.
		/// </summary>
		private void WriteMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions)
		{
			LogTrace.Method.Enter(this, "WriteMultipleProgressNotification", handle, clientRef, totalTransactions, finishedTransactions);
			_explicitClient.WriteMultipleProgressNotification(clientRef, totalTransactions, finishedTransactions);
			LogTrace.Method.TerminateNormally(this, "WriteMultipleProgressNotification");
		}

        #endregion

        #region ExplicitDataObjectCommunicationServer Members

        /// <summary>
        /// Single read that stores the device value in the object. It validates the object and
        /// delegates to the explicit read sequence with multiple false, so the child answers with a
        /// ReadDataObjectResponse.
        /// </summary>
        [SequenceImplementationFound]
        void IExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                    LogTrace.Method.Enter(this, "Sequence_ReadDataObjectRequest", context, dataObject);

                    DbC.Require(this, _explicitClient != null, "Cannot operate without a client");

                    IDataObjectBase[] dataObjects;
                    dataObjects = new IDataObjectBase[1];
                    dataObjects[0] = dataObject;
					ExplicitCheckDataObjectsValid(dataObjects);

                    // The object is validated as a one-element array, and a second one-element
                    // array is then built for the child.
                    this.Sequence_ExplicitReadDataObjects(context.NewChild(), 0, new IDataObjectBase[] { dataObject }, false, true); context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.TerminateNormally(this, "Sequence_ReadDataObjectRequest");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Multi-read that stores the values into the objects. It delegates with multiple true and
        /// the caller's client reference, which is echoed in the response and in progress
        /// notifications.
        /// </summary>
        [SequenceImplementationFound]
        void IExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_ReadMultipleDataObjectsRequest", context, clientRef, dataObjects);

                    DbC.Require(this, _explicitClient != null, "Cannot operate without a client");

					ExplicitCheckDataObjectsValid(dataObjects);

                    Sequence_ExplicitReadDataObjects(context.NewChild(), clientRef, dataObjects, true, true);
                    context.Yield();
                    
					if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.TerminateNormally(this, "Sequence_ReadMultipleDataObjectsRequest");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Like the single read, but with storeReadValueIntoDataObject false, so the device value
        /// is returned to the caller and the object itself is left unchanged.
        /// </summary>
        [SequenceImplementationFound]
        void IExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectDeviceValueRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                    LogTrace.Method.Enter(this, "Sequence_ReadDataObjectDeviceValueRequest", context, dataObject);

                    DbC.Require(this, _explicitClient != null, "Cannot operate without a client");

                    IDataObjectBase[] dataObjects;
                    dataObjects = new IDataObjectBase[1];
                    dataObjects[0] = dataObject;
					ExplicitCheckDataObjectsValid(dataObjects);

                    // The false last argument selects the device-value response type and leaves
                    // the object's value and SourceSynchronized state untouched.
                    this.Sequence_ExplicitReadDataObjects(context.NewChild(), 0, new IDataObjectBase[] { dataObject }, false, false); context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.TerminateNormally(this, "Sequence_ReadDataObjectDeviceValueRequest");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Single write of the object's current value, with client reference 0 and no explicit
        /// values array.
        /// </summary>
        [SequenceImplementationFound]
        void IExplicitDataObjectCommunicationServer.Sequence_WriteDataObjectRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_WriteDataObjectRequest", context, dataObject);

                    DbC.Require(this, _explicitClient != null, "Cannot operate without a client");
					
					IDataObjectBase[] dataObjects;
					dataObjects = new IDataObjectBase[1];
					dataObjects[0] = dataObject;

					ExplicitCheckDataObjectsValid(dataObjects);

                    // The null values argument makes the child write each object's own
                    // CommunicationDeviceValue.
                    Sequence_ExplicitWriteDataObjects(context.NewChild(), 0, new IDataObjectBase[] { dataObject }, false, null);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.TerminateNormally(this, "Sequence_WriteDataObjectRequest");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Multi-write of the objects' current values after sorting them by write priority.
        /// </summary>
        [SequenceImplementationFound]
        void IExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectsRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_WriteMultipleDataObjectsRequest", context, clientRef, dataObjects);

                    DbC.Require(this, _explicitClient != null, "Cannot operate without a client");

					ExplicitCheckDataObjectsValid(dataObjects);

					// Sorting returns a new array when there is more than one object. The response
					// therefore lists the objects in write order, which can differ from the
					// caller's order.
					dataObjects = SortByWritePriority(dataObjects);

                    Sequence_ExplicitWriteDataObjects(context.NewChild(), clientRef, dataObjects, true, null);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.TerminateNormally(this, "Sequence_WriteMultipleDataObjectsRequest");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Writes the provided values instead of the data objects' current values.
        /// </summary>
        /// <param name="context">Provided automatically by the framework.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SequenceImplementationFound]
        void IExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectValuesRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, CoDIAValue[] values)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_WriteMultipleDataObjectsRequest", context, clientRef, dataObjects);

                    DbC.Require(this, _explicitClient != null, "Cannot operate without a client");

					ExplicitCheckDataObjectsValid(dataObjects);

                    // Not sorted by priority, unlike the plain multi-write, which keeps values[i]
                    // paired with dataObjects[i] as the child expects. Each value is sent with its
                    // object's current context.
                    Sequence_ExplicitWriteDataObjects(context.NewChild(), clientRef, dataObjects, true, values);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.TerminateNormally(this, "Sequence_WriteMultipleDataObjectsRequest");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Explicit entry to mark monitored parameters as invalid on the monitoring server.
        /// Validation is the same as for reads and writes.
        /// </summary>
        [SequenceImplementationFound]
        void IExplicitDataObjectCommunicationServer.Sequence_MonitoredParametersInvalidRequest(SequenceContext context, IDataObjectBase[] dataObjects)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_MonitoredParametersInvalidRequest", context, dataObjects);

                    DbC.Require(this, _explicitClient != null, "Cannot operate without a client");

					ExplicitCheckDataObjectsValid(dataObjects);

                    Sequence_MonitoredParametersInvalid(context.NewChild(), dataObjects);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredParametersInvalidRequest");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Multi-read returning raw device values, with an optional context per object. A null
        /// contexts array, or a null element in it, falls back to the object's own context.
        /// </summary>
        [SequenceImplementationFound]
        public void Sequence_ReadMultipleDataObjectDeviceValuesRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, IDictionary[] contexts)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_ReadMultipleDataObjectDeviceValuesRequest", context, dataObjects, contexts);

                    DbC.Require(this, _explicitClient != null, "Cannot operate without a client");
                    // When contexts are given they must line up one-to-one with dataObjects.
                    if (contexts != null)
                        DbC.Assert(this, dataObjects.Length == contexts.Length, "context length mismatch");

					ExplicitCheckDataObjectsValid(dataObjects);

                    Sequence_ExplicitReadDataObjects(context.NewChild(), clientRef, dataObjects, true, false, contexts);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.TerminateNormally(this, "Sequence_ReadMultipleDataObjectDeviceValuesRequest");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        #endregion

        #region internal functions for DataObjectCommunicationClient

        /// <summary>
        /// Overload without per-object contexts. It runs the full overload as a child with contexts
        /// null and finishes once that child has.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ExplicitReadDataObjects(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, bool storeReadValueIntoDataObject)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    Sequence_ExplicitReadDataObjects(context.NewChild(), clientRef, dataObjects, multiple, storeReadValueIntoDataObject, null);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Core explicit read. It reserves client ids, sends one read request, optionally stores
        /// the values into the objects, and always sets a response typed by multiple and
        /// storeReadValueIntoDataObject.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ExplicitReadDataObjects(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, bool storeReadValueIntoDataObject, IDictionary[] contexts)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_ExplicitReadDataObjects", context, clientRef, dataObjects, multiple);
                    
                    DataObjectValue[] dataObjectValues = new DataObjectValue[dataObjects.Length];
					CoDIAException clientResult = CoDIAException.Success;

					// Without a server or connection no request is sent. The jump to finish
					// returns ConnectionNotOpenException with an all-null value array; for a
					// single read, that means a null object and value.
					if (_explicitDmCommServer == null || _explicitConnectionHandle == null)
					{
						clientResult = new ConnectionNotOpenException();
						goto finish;
					}

                    // assemble array of DeviceParameterDescription
                    DeviceParameterDescription[] dataObjectDescriptions = new DeviceParameterDescription[dataObjects.Length];
                    // Example: _clientId is 10 and three objects are read. They get ids 10, 11 and
                    // 12 and _clientId becomes 13, and HandleReadResponse checks the response
                    // against those ids.
                    int firstRef = _clientId;
                    _clientId += dataObjects.Length;
                    for (int i = 0; i < dataObjects.Length; i++)
                    {
                        IDataObjectBase dataObject = dataObjects[i];

                        // retrieve device parameter name from DataObject
                        string name = dataObject.DeviceParameterName;
                        DbC.Assert(this, !String.IsNullOrEmpty(name), "Cannot read DataObject with empty name: " + dataObject.FullQualifiedName);

                        // set DataObject's request
                        IDictionary myContext;
						// A given context overrides the object's own. The assertions below require
						// the chosen context to be non-null with at least one key and value.
						if (contexts != null && contexts[i] != null)
						{
							myContext = contexts[i];
						}
						else
                        	myContext = dataObject.Context;
                        DbC.Assert(this, myContext != null, "Cannot read DataObject with empty context: " + dataObject.FullQualifiedName);
                        DbC.Assert(this, myContext.Keys.Count != 0 && myContext.Values.Count != 0, "Cannot read DataObject with empty context: " + dataObject.FullQualifiedName);

                        dataObjectDescriptions[i] = new DeviceParameterDescription(name, myContext, firstRef + i);
                    }

                    _explicitDmCommServer.ReadDeviceParametersRequest(context.RequestIdentifier, _explicitConnectionHandle, clientRef, dataObjectDescriptions); 
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    DbC.Assert(this, context.ExecutionResult.Result is DeviceModelCommunicationClientData.ReadDeviceParametersResponse, "ReadDeviceParametersRequest: Received wrong response class: " + context.ExecutionResult.Result);

                    clientResult = context.ExecutionResult.ResponseCode;
                    // When reading raw values, the response is examined even if it failed, so
                    // per-parameter results reach the caller. When storing into the objects, a
                    // failed response leaves dataObjectValues empty.
                    if (clientResult.IsSuccess() || !storeReadValueIntoDataObject)
                    {
                        // if this request had not succeeded, only the error code would be in response - so Devices[] would be empty!
                        DeviceParameterValue[] deviceValues = (context.ExecutionResult.Result as DeviceModelCommunicationClientData.ReadDeviceParametersResponse).DeviceParameters;
                        HandleReadResponse(dataObjects, dataObjectDescriptions, context.ExecutionResult.Result as DeviceModelCommunicationClientData.ReadDeviceParametersResponse, storeReadValueIntoDataObject);

                        CoDIAException individualResult = null;
                        for (int i = 0; i < dataObjects.Length; i++)
                        {
                            IDataObjectBase dataObject = dataObjects[i];

                            if (deviceValues != null)
                            {
                                individualResult = deviceValues[i].Result;

                                // transfer device value if it is available - e.g. if an internal exception occurs, no device value is present
                                CoDIAValue dataObjectValue;
                                // When storing, the returned value is the object's VariantValue
                                // after HandleReadResponse wrote the device data into it.
                                // Otherwise it is the raw data from the response.
                                if (storeReadValueIntoDataObject)
                                    dataObjectValue = dataObject.VariantValue;
                                else
                                    dataObjectValue = deviceValues[i].Data;
                                dataObjectValues[i] = new DataObjectValue(dataObject, dataObjectValue, individualResult);
                            }
                        }
                    }

                // Reached normally or straight from the connection check. clientResult is Success,
                // the response code or ConnectionNotOpenException.
                finish:
                    if (multiple)
                        if (storeReadValueIntoDataObject)
                            context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse(context.RequestIdentifier, clientResult, clientRef, dataObjectValues));
                        else
                            context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectDeviceValuesResponse(context.RequestIdentifier, clientResult, clientRef, dataObjectValues));
                    else
                    {
                        // retrieve first array element for the single data object response
                        IDataObjectBase dataObject = null;
                        CoDIAValue value = null;
                        // Single requests always use the first slot. It stays null if no value
                        // could be filled, and the response then carries null object and value.
                        DataObjectValue dataObjectValue = dataObjectValues[0];
                        if (dataObjectValue != null)
                        {
                            dataObject = dataObjectValue.DataObject;
                            value = dataObjectValue.Value;
                        }
                        if (storeReadValueIntoDataObject)
                            context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadDataObjectResponse(context.RequestIdentifier, clientResult, dataObject, value));
                        else
                            context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadDataObjectDeviceValueResponse(context.RequestIdentifier, clientResult, dataObject, value));
                    }

                    LogTrace.Method.TerminateNormally(this, "Sequence_ExplicitReadDataObjects");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Checks that the read response lines up with the request, then, when storing, writes each
        /// successful value into its object and adjusts SourceSynchronized.
        /// </summary>
        private void HandleReadResponse(IDataObjectBase[] dataObjects, DeviceParameterDescription[] deviceParametersReq, DeviceModelCommunicationClientData.ReadDeviceParametersResponse res, bool storeReadValueIntoDataObject)
        {
            LogTrace.Method.Enter(this, "HandleReadResponse", dataObjects, deviceParametersReq, res);

            // A failed response without parameters carries only the error code, so there is
            // nothing to match or store.
            if (!res.IsSuccessful() && res.DeviceParameters == null)
				return;

            DeviceParameterValue[] deviceParametersResp = res.DeviceParameters;

            DbC.Assert(this, deviceParametersResp.Length == dataObjects.Length, "wrong number of response values: " + deviceParametersResp.Length + " instead of " + dataObjects.Length);

            for (int i = 0; i < dataObjects.Length; i++)
            {
                int clientID = deviceParametersReq[i].ClientId;

                DeviceParameterValue deviceParamResp = deviceParametersResp[i];
                IDataObjectBase dataObject = dataObjects[i];
                DbC.Assert(this, deviceParamResp.DeviceParameterName == dataObject.DeviceParameterName, "DeviceParameterName mismatch, received: " + deviceParamResp.DeviceParameterName + " instead of " + dataObject.DeviceParameterName);
                // Compares with the context that was sent, which may override the object's own.
                DbC.Assert(this, deviceParamResp.Context.Equals(deviceParametersReq[i].Context), "Communication context mismatch!");
                DbC.Assert(this, deviceParamResp.ClientId == clientID, "Client ID mismatch: " + deviceParamResp.ClientId + " instead of " + clientID);
            }

            // When not storing, the values are only verified here and the caller builds the
            // response from them.
            if (storeReadValueIntoDataObject)
            {
                for (int i = 0; i < dataObjects.Length; i++)
                {
                    IDataObjectBase dataObject = dataObjects[i];
                    DeviceParameterValue deviceParameter = deviceParametersResp[i];

                    if (deviceParameter.Result.IsSuccess())
                    {
                        // Example: an object that was not source synchronized and has refresh
                        // disabled is read with an Implicit RefreshType context. The value is
                        // stored and SourceSynchronized reset, since nothing will keep it current.
                        // Read with a NonRefresh context, whatever state the assignment leaves is
                        // kept; without a tree the flag is reset in every case.
                        bool isSourceSynchronized = dataObject.IsSourceSynchronized;

                        SetCommunicationDeviceValue(dataObject, new CoDIADeviceValue(deviceParameter.Data, deviceParameter.Context));

                        // reset SourceSynchronized flag if a client read a value without monitoring it
                        if (_treeNode == null || (!isSourceSynchronized && !dataObject.RefreshEnabled && !CommunicationContext.RefreshType.NonRefresh.Equals(deviceParameter.Context["RefreshType"])))
                            ResetSourceSynchronized(dataObject);
                    }
                    else
                        ResetSourceSynchronized(dataObject);
                }
            }

            LogTrace.Method.TerminateNormally(this, "HandleReadResponse");
        }

        /// <summary>
        /// Core explicit write. It reserves client ids, takes the objects out of the pending
        /// implicit writes, marks write commands active, sends one request and reports per
        /// multiple.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ExplicitWriteDataObjects(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, bool multiple, CoDIAValue[] values)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_ExplicitWriteDataObjects", context, clientRef, dataObjects, multiple);

					CoDIAException clientResult = CoDIAException.Success;
					IDataObjectBase[] writeDataObjects = new IDataObjectBase[dataObjects.Length];

					// Without a server or connection no write command is started and the response
					// carries ConnectionNotOpenException with a null-filled object array.
					if (_explicitDmCommServer == null || _explicitConnectionHandle == null)
					{
						clientResult = new ConnectionNotOpenException();
						goto finish;
					}

                    // Ids are reserved the same way as for reads. Case 1 checks them as firstRef +
                    // i.
                    int firstRef = _clientId;
                    _clientId += dataObjects.Length;

                    // assemble array of DeviceParameterDescription
                    DeviceParameterValue[] deviceParameters = new DeviceParameterValue[dataObjects.Length];
                    for (int i = 0; i < dataObjects.Length; i++)
                    {
                        IDataObjectBase dataObject = dataObjects[i];

						writeDataObjects[i] = dataObject;

                        // mark write command as active
                        ((IDataObjectManagement)dataObject).WriteCommandStarted();

						// Once the object is part of this explicit request, a queued implicit
						// write for it would send the same value again, so it is removed from the
						// batch.
						ExplicitDontWriteImplicit(dataObject);

                        // if no specific values were set, write the current value in the data object, otherwise use the given array
                        CoDIADeviceValue deviceValue;

                        // values[i] supplies the value but the object's own context is used.
                        // Without values the object's current device value and context are sent.
                        if (values != null)
                            deviceValue = new CoDIADeviceValue(values[i], dataObject.Context);
                        else
                            deviceValue = dataObject.CommunicationDeviceValue;

                        DeviceParameterValue deviceParameterDescr = new DeviceParameterValue(dataObject.DeviceParameterName, deviceValue.Context, firstRef + i, deviceValue.Value);
                        deviceParameters[i] = deviceParameterDescr;
                    }

                    // increment write counter
                    _writeOperationsInProgress++;

                    _explicitDmCommServer.WriteDeviceParametersRequest(context.RequestIdentifier, _explicitConnectionHandle, clientRef, deviceParameters);
                    context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
					{
						// mark write command as done
						_writeOperationsInProgress--;

						DbC.Assert(this, context.ExecutionResult.Result is DeviceModelCommunicationClientData.WriteDeviceParametersResponse, "WriteDeviceParametersRequest: Received wrong response class: " + context.ExecutionResult.Result);
						DeviceModelCommunicationClientData.WriteDeviceParametersResponse response = context.ExecutionResult.Result as DeviceModelCommunicationClientData.WriteDeviceParametersResponse;
						// This checks ResponseCode, while the implicit write checks IsSuccessful;
						// either way, on failure the response code becomes the result returned to
						// the caller.
						if (context.ExecutionResult.ResponseCode.IsSuccess())
						{
							DbC.Assert(this, deviceParameters.Length == response.DeviceParameters.Length, "wrong number of response values: " + response.DeviceParameters.Length + " instead of " + deviceParameters.Length);
                            if (DataObjectsWritten != null)
                                DataObjectsWritten(this, new DataObjectsWrittenEventArgs(dataObjects));
							for (int i = 0; i < deviceParameters.Length; i++)
							{
								// Ids are recomputed from firstRef, which matches the block
								// reserved in case 0.
								int clientID = firstRef + i;
                                DbC.Assert(this, response.ResponseCode.IsSuccess(), "Sequence_WriteDataObjects: Global result is success but individual result is an exception!", response.ResponseCode);

								DeviceParameterDescription deviceParamReq = deviceParameters[i];
								DeviceParameterDescription deviceParamResp = response.DeviceParameters[i];
								DbC.Assert(this, deviceParamReq.DeviceParameterName == deviceParamResp.DeviceParameterName, "DeviceParameterName mismatch: " + deviceParamResp.DeviceParameterName + " instead of " + deviceParamReq.DeviceParameterName);
								DbC.Assert(this, deviceParamReq.Context.Equals(deviceParamResp.Context), "Communication context mismatch!");
								DbC.Assert(this, deviceParamResp.ClientId == clientID, "Client ID mismatch: " + deviceParamResp.ClientId + " instead of " + clientID);
							}
						}
                        else
                        {
                            // tell that all data objects have (possibly) been changed - HMI should be notified (in doubt) and local limit check results may have changed
                            if (DataObjectsWritten != null)
                                DataObjectsWritten(this, new DataObjectsWrittenEventArgs(new IDataObjectBase[] { }));
                            clientResult = context.ExecutionResult.ResponseCode;
                        }
					}

					// The request values are passed, not the response values, so
					// Sequence_DataObjectsWritten sees the contexts that were sent.
					Sequence_DataObjectsWritten(context.NewChild(), dataObjects, deviceParameters, false);
                    context.Yield();
                    if (!context.WaitForResponse(2)) context.BreakAfterYield = true; else goto case 2;
                    goto case 2;
                case 2:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                    // Ends the write commands started in case 0 once post-processing is done.
                    // Monitored values for these objects are stored again from then on.
                    foreach (IDataObjectBase dataObject in writeDataObjects)
                    {
                        // mark write command as done
                        ((IDataObjectManagement)dataObject).WriteCommandFinished();
					}

                    finish:
                    if (multiple)
                        context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse(context.RequestIdentifier, clientResult, clientRef, writeDataObjects));
                    else
                    {
                        // A single write returns its only object, or null when the connection was
                        // missing.
                        context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.WriteDataObjectResponse(context.RequestIdentifier, clientResult, writeDataObjects[0]));
                    }

                    LogTrace.Method.TerminateNormally(this, "Sequence_ExplicitWriteDataObjects");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Builds one invalidation request for the monitored objects and for each object's
        /// ReadParametersAfterWrite that is also monitored. Objects that are not monitored add
        /// nothing.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_MonitoredParametersInvalid(SequenceContext context, IDataObjectBase[] dataObjects)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    LogTrace.Method.Enter(this, "Sequence_MonitoredParametersInvalid", context, dataObjects);

                    List<DeviceParameterDescription> deviceParameters = new List<DeviceParameterDescription>();
                    foreach (IDataObjectBase dataObject in dataObjects)
                    {
                        if (_monitoredParameters.Contains(dataObject))
                        {
                            DeviceParameterDescription description = new DeviceParameterDescription(dataObject.DeviceParameterName, dataObject.Context, _monitoredParameters.GetClientId(dataObject));
                            // Duplicates are skipped with List.Contains, i.e. through the
                            // description's Equals, so a parameter named both directly and as a
                            // read-after-write parameter is listed once if the descriptions
                            // compare equal.
                            if (!deviceParameters.Contains(description))
                                deviceParameters.Add(description);
                        }
                        // also invalidate the ReadParametersAfterWrite
                        IDataObjectBase[] readParametersAfterWrite = dataObject.ReadParametersAfterWrite;
                        if (readParametersAfterWrite != null)
                            foreach (IDataObjectBase readParameter in readParametersAfterWrite)
                            {
                                if (_monitoredParameters.Contains(readParameter))
                                {
                                    DeviceParameterDescription description = new DeviceParameterDescription(readParameter.DeviceParameterName, readParameter.Context, _monitoredParameters.GetClientId(readParameter));
                                    if (!deviceParameters.Contains(description))
                                        deviceParameters.Add(description);
                                }
                            }
                    }

					// No DbC check on the monitoring handle here, unlike the other monitoring
					// sequences. The request can be sent with an empty list.
					_monitoringServer.MonitoredDeviceParametersInvalidRequest(context.RequestIdentifier, _monitoringConnectionHandle, deviceParameters.ToArray());
					context.Yield();
                    if (!context.WaitForResponse(1)) context.BreakAfterYield = true; else goto case 1;
                    goto case 1;
                case 1:
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                    DbC.Assert(this, context.ExecutionResult.Result is DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse, "MonitoredDeviceParametersInvalidRequest: Received wrong response class: " + context.ExecutionResult.Result);
                    // The sequence result carries only the response code, not per-parameter
                    // results.
                    context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.MonitoredParametersInvalidResponse(context.RequestIdentifier, context.ExecutionResult.ResponseCode));

                    LogTrace.Method.TerminateNormally(this, "Sequence_MonitoredParametersInvalid");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        // an explicitly written data object must not be written again by a pending implicit write command
        private void ExplicitDontWriteImplicit(IDataObjectBase dataObject)
        {
            LogTrace.Method.Enter(this, "ExplicitDontWriteImplicit", dataObject);

            // this is enough to prevent sending duplicate write commands
            // because if this object is still in _writeObjects, it will definitely be sent in an implicit write command
            if (_writeObjects.Contains(dataObject))
            {
                // Removes a single occurrence. The assertion relies on ImplicitWriteObject never
                // adding the same object twice.
                _writeObjects.Remove(dataObject);
                DbC.Assert(this, !_writeObjects.Contains(dataObject), "DataObject was in _writeObjects more than once!");
            }
            LogTrace.Method.TerminateNormally(this, "ExplicitDontWriteImplicit");
        }

        /// <summary>
        /// Every explicit request passes its objects through here first. Each must be non-null, not
        /// an attribute, a device parameter and not virtual, which is the same scope the implicit
        /// path handles.
        /// </summary>
        private void ExplicitCheckDataObjectsValid(params IDataObjectBase[] dataObjects)
        {
            LogTrace.Method.Enter(this, "ExplicitCheckDataObjectsValid", dataObjects);
            foreach (IDataObjectBase dataObject in dataObjects)
            {
                DbC.Assert(this, dataObject != null, "Unable to read or write because at least one passed DataObject reference is NULL!");

                DataObjectReferenceValue fqName = dataObject.FullQualifiedName;

                // reading values and contexts from attributes is not supported
                DbC.Assert(this, !dataObject.IsAttribute, "Cannot read Attributes from device: " + fqName);

                DbC.Assert(this, dataObject.IsDeviceParameter, "DataObject is no device parameter: " + fqName);
                DbC.Assert(this, !dataObject.IsVirtualDeviceParameter, "Cannot read VirtualDeviceParameter: " + fqName);
            }
            LogTrace.Method.TerminateNormally(this, "ExplicitCheckDataObjectsValid");
        }

        /// <summary>
        /// Post-processing after a write. Each written value is matched to its data object by
        /// parameter name, and objects written with Implicit RefreshType have SourceSynchronized
        /// reset.
        /// </summary>
        [SequenceImplementationFound]
		private void Sequence_DataObjectsWritten(SequenceContext context, IDataObjectBase[] dataObjects, DeviceParameterValue[] devParameterValues, bool implicitWrite)
		{
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			switch (context.ExecutionPosition)
			{
				case 0:
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
					LogTrace.Method.Enter(this, "Sequence_DataObjectsWritten", context, dataObjects);

					// attention: it CANNOT be assumed that dataObjects[i] corresponds to devParameterValues[i] here, because devParameterValues might be empty!
					foreach (DeviceParameterValue devParameterValue in devParameterValues)
					{
						// Matching is by name, not by index, because the values array may differ
						// from the objects array. The break takes the first object with that name,
						// so a name shared by two objects affects only the first.
						foreach (IDataObjectBase dataObject in dataObjects)
						{
							// compare device parameter names
							if (dataObject.DeviceParameterName == devParameterValue.DeviceParameterName)
							{
								// An Implicit RefreshType value is expected only from an implicit
								// write, and a NonRefresh value only from an explicit one; the
								// assertions check the implicitWrite flag against that.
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
								break;
							}
						}
					}

					// no actual return value, we just need to synchronize all data objects
					context.SetSequenceResult(ResultSetType.Synchronized);
					// Both paths continue into case 1; when WaitForResponse reports false,
					// BreakAfterYield is set first.
					context.Yield();
					if (!context.WaitForResponse(1)) context.BreakAfterYield = true;
					goto case 1;

				case 1:
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
					LogTrace.Method.TerminateNormally(this, "Sequence_DataObjectsWritten");
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;

				default:
					throw new ExecutionFinishedException();
			}
		}

        /// <summary>
        /// Stores device data into an object while recording it as the object being written. If the
        /// assignment raises tree events synchronously, ImplicitWriteObject sees the marker and
        /// does not queue the value for writing back.
        /// </summary>
        void SetCommunicationDeviceValue(IDataObjectBase obj, CoDIADeviceValue deviceValue)
        {
            LogTrace.Method.Enter(this, "SetCommunicationDeviceValue", obj, deviceValue);

            // when we arrive here, we must be sure that obj is not yet being written
            DbC.Assert(this, _currentlyWritingDataObject != obj, "loop in SetCommunicationDeviceValue: already writing this data object!");

            // The previous marker is kept and restored afterwards, so storing into another object
            // from inside this assignment leaves the outer marker intact.
            IDataObjectBase oldWritingObject = _currentlyWritingDataObject;

            // propagate values from the device model interface into data object
            _currentlyWritingDataObject = obj;
            obj.CommunicationDeviceValue = deviceValue;
            _currentlyWritingDataObject = oldWritingObject;

            LogTrace.Method.TerminateNormally(this, "SetCommunicationDeviceValue");
        }

        #endregion

		#region internal helper functions for DataObjectCommunicationClient

		/// <summary>
		/// Every sequence started from inside this class gets its context here, tied to the domain
		/// passed to the constructor; overriding it changes where all of them run.
		/// </summary>
		protected virtual SequenceContext CreateSequenceContext()
		{
			return new SequenceContext(_sequenceDomainName);
		}

		/// <summary>
		/// Returns the input unchanged for zero or one element. Otherwise it sorts a copy by
		/// ascending WritePriority and leaves the caller's array untouched.
		/// </summary>
		IDataObjectBase[] SortByWritePriority(IDataObjectBase[] dataObjects)
		{
			if (dataObjects.Length <= 1)
				return dataObjects; // nothing to sort here
			IDataObjectBase[] sorted = new IDataObjectBase[dataObjects.Length];
			Array.Copy(dataObjects, sorted, dataObjects.Length);
			// With this comparer, lower WritePriority values come first in the write request.
			InsertionSort.Sort(sorted, new WritePriorityComparer());
			return sorted;
		}

        /// <summary>
        /// Compares by WritePriority. Any argument that is not an IDataObjectBase, including null,
        /// compares as equal.
        /// </summary>
        class WritePriorityComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                IDataObjectBase dox = x as IDataObjectBase;
                IDataObjectBase doy = y as IDataObjectBase;
                if (dox != null && doy != null)
                    return dox.WritePriority.CompareTo(doy.WritePriority);
                return 0;
            }
        }

        #endregion

		#region IDisposable Members

		/// <summary>
		/// On explicit disposal, DbC fails if any object is still monitored or has a pending
		/// monitor or unmonitor, so communication is expected to be disabled and flushed before
		/// disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CheckMonitoredParametersCacheNotEmpty("_monitoredParameters", _monitoredParameters);
				CheckMonitoredParametersCacheNotEmpty("_toBeMonitored", _toBeMonitored);
				CheckMonitoredParametersCacheNotEmpty("_toBeUnmonitored", _toBeUnmonitored);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Also used by DisableCommunication. Reports through DbC.Fail with the count and the
		/// qualified name of each remaining object, and does nothing when the cache is empty.
		/// </summary>
		private void CheckMonitoredParametersCacheNotEmpty(string name, MonitoredParametersCache cache)
		{
			if (cache.Count > 0)
			{
				string error = name + " is not empty while disposing: " + cache.Count + "objects still active:\n";
				foreach (DictionaryEntry de in cache)
				{
					IDataObjectBase dataObject = de.Value as IDataObjectBase;
					error += dataObject.FullQualifiedName + "\n";
				}
				DbC.Fail(this, error);
			}
		}

		#endregion
        #region Implementation Classes

        /// <summary>
        /// Pairs an object with the context it had before its first unflushed context change.
        /// ProcessMonitorCache reads the object's current context separately when it builds the
        /// request.
        /// </summary>
        class ContextChangedEntry
        {
            public readonly IDataObjectBase DataObject;
            public readonly IDictionary OldContext;
            public ContextChangedEntry(IDataObjectBase dataObject, IDictionary oldContext)
            {
                this.DataObject = dataObject;
                this.OldContext = oldContext;
            }
        }

        #endregion
    }
}
