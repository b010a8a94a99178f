using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Infrastructure.DesignByContract;
using Logging = BrinoLin.Infrastructure.Logging;
using System.Collections.Generic;
using System;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;


namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
    /// <summary>
    /// An instance of this class can be used to create data access service servers and to put
    /// a filter onto the data.
    /// </summary>
    public sealed class DatasetSessionManager : IDatasetSessionManager, IDisposable, Logging.IInstanceInfo
    {
        /// <summary>
        /// Set by Connect and cleared by Disconnect; null while no master is attached, which the
        /// session event handler checks before forwarding.
        /// </summary>
        private IDataObjectToplevelTreenode _master;
        private IDataObjectToplevelTreenode _session;
        private IDataObjectSession          _sessionManager;
        /// <summary>
        /// Shared by both event handlers, so a transaction finished on one tree and forwarded to
        /// the other is not bounced straight back to the first.
        /// </summary>
        private bool                        _preventRecursion;
        /// <summary>
        /// Every server handed out is kept here so Dispose can dispose it; the list is never
        /// pruned, so servers stay referenced until this manager is disposed.
        /// </summary>
        private List<IDisposable>           _servers = new List<IDisposable>();
        private IDataReferenceFilter        _filter;
        private bool                        _disposed;


        /// <summary>
        /// Standard constructor that initializes the session
        /// </summary>
        /// <param name="sessionType">The session type to create</param>
        /// <param name="session">
        /// The already created and initialized session in hierarchically organized element nodes
        /// </param>
        public DatasetSessionManager(DataObjectSession.SessionType                sessionType,
                                     IDataObjectToplevelTreenode session)
        {
            // The session is subscribed before the session manager is built, so transaction events
            // raised while DataObjectSession is set up already reach the master forwarding
            // handler, which ignores them while no master is connected.
            _session = session;
            _session.TreeElementEvent += _session_TreeElementEvent;
            _sessionManager = new DataObjectSession(sessionType, _session);
        }

        /// <summary>
        /// The current session top level tree element from the session manager passed to the constructor
        /// </summary>
        public IDataObjectToplevelTreenode Treenode
        {
            get
            {
                // Guards against use after Dispose, since _session is null by then and callers
                // would otherwise get a null tree instead of a contract failure.
                DbC.RequireNotDisposed(this, _disposed);

                return _session;
            }
        }

        /// <summary>
        /// Gets the wrapped session manager
        /// </summary>
        public IDataObjectSession SessionManager
        {
            get { return _sessionManager; }
        }

        /// <summary>
        /// Connects or disconnects to or from the master and adjusts the session.
        /// </summary>
        ///
        /// <remarks>
        /// This is used for lazy connecting of the client tree. E.g. the client tree could be
        /// already modified while the master structure is not connected yet to the OPC like
        /// structures or a device. Pointers in the master session can already point to
        /// subelements in the client tool. This has to be corrected if connecting occurs.
        /// </remarks>
        ///
        /// <param name="masterTree">
        /// The top level tree element that provides the master structure of the
        /// element tree. I.e. this structure provides the offline representation of the element
        /// tree for the client tool.
        /// </param>
        public void Connect(IDataObjectToplevelTreenode masterTree)
        {
            // Connecting a second time without Disconnect replaces _master but leaves the handler
            // attached to the previous master tree.
            _master = masterTree;
            _master.TreeElementEvent += _master_TreeElementEvent;
            // The handler is attached before SessionManager.Connect, so a transaction that
            // finishes on the master during connecting is already forwarded to the session.
            SessionManager.Connect(_master);
        }

        /// <summary>
        /// Does nothing when no master is connected, so it may be called repeatedly or before
        /// Connect.
        /// </summary>
        public void Disconnect()
        {
            // The master is detached from events before SessionManager.Disconnect, so teardown
            // events from the master are no longer forwarded into the session.
            if(_master!=null)
            {
                _master.TreeElementEvent -= _master_TreeElementEvent;
                SessionManager.Disconnect();
                _master = null;
            }
        }

        /// <summary>
        /// Adds a filter to the existing data reference resolver
        /// </summary>
        ///
        /// <param name="filter">The object that defines the resolver rules</param>
        public void SetDataReferenceFilter(IDataReferenceFilter filter)
        {
            // Only servers created after this call receive the new filter; servers already handed
            // out keep the one passed when they were built.
            _filter = filter;
        }

        /// <summary>
        /// The event delegation method of the master.
        /// </summary>
        ///
        /// <param name="sender">The element where the event originated</param>
        /// <param name="reason">The reasons for the event</param>
        /// <param name="argument">Optional event argument</param>
        void _master_TreeElementEvent(
                IAttribute sender,
                IPublishingReasons reason,
                object argument
        )
        {
            // Forward the publishing event that indicates a transaction finished from
            // the master to the session. The recursion prevention is adjusted to avoid
            // endless iterations due to other recalculation mechanisms.
            var recursionGuard = _preventRecursion;

            // Example: the session finishes a transaction, its handler sets the flag and calls the
            // master; the master raises TransactionFinished here, sees the flag set and does not
            // call back into the session.
            if(!_preventRecursion && reason.TransactionFinished)
            {
                _preventRecursion = true;
                Treenode.TransactionFinished();
                // The saved value is restored rather than clearing the flag, so a nested call made
                // while an outer forward is still running leaves the guard set. It is not restored
                // if TransactionFinished throws.
                _preventRecursion = recursionGuard;
            }
        }

        /// <summary>
        /// The event delegation method of the session.
        /// </summary>
        ///
        /// <param name="sender">The element where the event originated</param>
        /// <param name="reason">The reasons for the event</param>
        /// <param name="argument">Optional event argument</param>
        void _session_TreeElementEvent(
                IAttribute sender,
                IPublishingReasons reason,
                object argument
        )
        {
            // Forward the publishing event that indicates a transaction finished from
            // the session to the master. The recursion prevention is adjusted to avoid
            // endless iterations due to other recalculation mechanisms.
            var recursionGuard = _preventRecursion;

            // The null check on _master is needed because the session is subscribed from the
            // constructor on, while a master exists only between Connect and Disconnect.
            if(!_preventRecursion && reason.TransactionFinished && _master!=null)
            {
                _preventRecursion = true;
                _master.TransactionFinished();
                _preventRecursion = recursionGuard;
            }
        }

        /// <summary>
        /// Creates a subscription server for the given subscription client
        /// </summary>
        ///
        /// <param name="client">
        /// The subscription client that should be in the context of this new created server
        /// </param>
        ///
        /// <returns>The new created server</returns>
        public IBaseSubscriptionServer CreateSubscriptionServer(IBaseSubscriptionClient client)
        {
            Logging.LogTrace.Method.Enter(this, nameof(CreateSubscriptionServer), client);
            DbC.RequireNotDisposed(this, _disposed);
            // The subscription server works on the session tree, while the data access server
            // below works on the session manager; both share the current filter.
            var newServer = new SubscriptionServer(Treenode, _filter);
            newServer.SetClient(client);
            // Ownership of the server stays with this manager, which disposes it in Dispose.
            _servers.Add(newServer);

            return newServer;
        }

        /// <summary>
        /// Creates a subscription server for the given extended subscription client
        /// </summary>
        ///
        /// <param name="client">
        /// The extended subscription client that should be in the context of this new created server
        /// </param>
        ///
        /// <returns>The new created server</returns>
        public IExtendedBaseSubscriptionServer CreateSubscriptionServer(IExtendedBaseSubscriptionClient client)
        {
            Logging.LogTrace.Method.Enter(this, nameof(CreateSubscriptionServer), client);
            DbC.RequireNotDisposed(this, _disposed);
            var newServer = new SubscriptionServer(Treenode, _filter);
            newServer.SetExtendedClient(client);
            _servers.Add(newServer);

            return newServer;
        }

        /// <summary>
        /// Creates a data access server for the given data access client
        /// </summary>
        ///
        /// <param name="client">
        /// The data access client that should be in the context of this new created server
        /// </param>
        ///
        /// <returns>The new created server</returns>
        public IDataAccessServer CreateDataAccessServer(IDataAccessClient client)
        {
            Logging.LogTrace.Method.Enter(this, nameof(CreateDataAccessServer), client);
            DbC.RequireNotDisposed(this, _disposed);
            var newServer = new DataAccessServer(SessionManager, _filter);
            newServer.SetClient(client);
            _servers.Add(newServer);

            return newServer;
        }

        /// <summary>
        /// Disposes the cached objects and deregisters this instance from the master tree
        /// </summary>
        public void Dispose()
        {
            // The flag is set only after Dispose(true) has run, because that call skips all work
            // once _disposed is true; a second Dispose is therefore a no-op.
            Dispose(true);
            _disposed = true;
        }
        
        /// <summary>
        /// disposes
        /// </summary>
        /// <param name="disposing">disposing</param>
        void Dispose(bool disposing)
        {
            if(disposing && !_disposed)
            {
                Logging.LogTrace.Method.Disposing(this);
                // Treenode is read before _session is cleared and before _disposed is set, so its
                // not-disposed check still passes here.
                Treenode.TreeElementEvent -= _session_TreeElementEvent;
                if(_master!=null)
                    _master.TreeElementEvent -= _master_TreeElementEvent;
                _sessionManager.Dispose();

                // Disposing the servers after the session manager means they are torn down after
                // the session they read from is already disposed.
                foreach(var disposable in _servers)
                    disposable.Dispose();

                // The master handler was removed from the master tree above, so _master can be
                // cleared here.
                _master         = null;
                _session        = null;
                _sessionManager = null;
                _servers        = null;
                _filter         = null;
            }
        }

        #region IInstanceInfo implementation
        string Logging.IInstanceInfo.ContextInfo()
        {
            return null;
        }

        string Logging.IInstanceInfo.InstanceName()
        {
            // Checks _session directly instead of Treenode so it still works after Dispose, when
            // the property would fail its not-disposed check.
            if(_session != null)
                return _session.FullQualifiedName.ToString();

            return "<no session>";
        }
        #endregion
    }
}
