/*
 * Pairs a dataset tree with a DataObjectPersistenceManager that the constructor builds over that
 * tree using the given encoding version. The caller's dirty-notification delegate is subscribed to
 * the manager's PersistenceDirtyChangeEvent for this object's lifetime. Dispose removes that
 * subscription, disposes the manager and blocks further access through the properties.
 */
#region Using Directives

using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects.Framework;

#endregion

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider {
    /// <summary>
    /// Maintains common used managers and the treenode to access the datasets. 
    /// Additional there is hold some logging support.
    /// </summary>
    public class DatasetManager : IDisposable, IInstanceInfo {
        private DataObjectPersistenceManager _persistenceManager;
        /// <summary>
        /// Kept so that Dispose can unsubscribe exactly the handler the constructor added.
        /// </summary>
        private readonly DataObjectPersistenceManager.PersistenceDirtyNotificationDelegate _persistenceDirtyDelegate;
        private bool _disposed;
        private readonly IDataObjectToplevelTreenode _tree;

        #region Construction and Destruction

        public DatasetManager(IDataObjectToplevelTreenode datasetTree, int encodingVersion, DataObjectPersistenceManager.PersistenceDirtyNotificationDelegate persistenceDirtyDelegate) {
            _tree = datasetTree;
            _persistenceManager = new DataObjectPersistenceManager(_tree, encodingVersion);
            _persistenceDirtyDelegate = persistenceDirtyDelegate;
            // From here on, the caller's delegate hears the manager's dirty-state changes until
            // Dispose removes it.
            _persistenceManager.PersistenceDirtyChangeEvent += _persistenceDirtyDelegate;
        }

        #endregion

        #region Manager an Tree

        public DataObjectPersistenceManager PersistenceManager {
            get {
                // Dispose sets the manager field to null, so this check keeps callers from
                // receiving a null manager afterwards.
                DbC.RequireNotDisposed(this, _disposed);
                return _persistenceManager;
            }
        }

        public IDataObjectToplevelTreenode Treenode {
            get {
                DbC.RequireNotDisposed(this, _disposed);
                return _tree;
            }
        }

        #endregion

        #region Transaction Public Methods

        public void TransactionFinished() {
            _tree.TransactionFinished();
        }

        #endregion

        #region Logging

        string IInstanceInfo.ContextInfo() {
            return null;
        }

        string IInstanceInfo.InstanceName() {
            // The tree's fully qualified name identifies this instance for the logging interface.
            return _tree.FullQualifiedName.ToString();
        }

        #endregion

        #region IDisposable Members

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing) {
            // The _disposed flag makes repeated Dispose calls do nothing, and a call with
            // disposing false releases nothing.
            if (disposing && !_disposed) {
                // The handler is removed before the manager is disposed, so the manager holds no
                // reference to the caller's delegate.
                _persistenceManager.PersistenceDirtyChangeEvent -= _persistenceDirtyDelegate;
                _persistenceManager.Dispose();
                _persistenceManager = null;
                _disposed = true;
            }
        }

        #endregion
    }
}
