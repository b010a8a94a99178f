using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules {
    // Base persistence implementation for data modules. Provides access to dataset handling of
    // a basic data object container.
    // 
    // Modules which exchange basic data object containers, can inherit from this class. The derived class uses the
    // containers services and serialization functions to implement the persistence access functions.
    //
    public abstract class TransactionalDataObjectContainerDatasetBase : IModuleDataset, IDisposable {
        private readonly IBasicDataObjectContainer _dataObjectContainer;
        private string _moduleName;
        // Dataset manager instance.
        protected DatasetManager _datasetManager;

        // Encoding version used to store data.
        protected int _encodingVersion;

        protected bool _disposed = false;

        /// <summary>
        /// Creates an instance of the persistence manager.
        /// </summary>
        /// <param name="dataObjectContainer"></param>
        /// <param name="encodingVersion"></param>
        protected TransactionalDataObjectContainerDatasetBase(IBasicDataObjectContainer dataObjectContainer, int encodingVersion = 0) {
            _dataObjectContainer = dataObjectContainer;
            _encodingVersion = encodingVersion;
        }

        /// <summary>
        /// Frees all resources used by this class and its aggregated services.
        /// 
        /// See also: https://msdn.microsoft.com/library/b1yfkh5e%28v=vs.100%29.aspx
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Actual implementation of disposing the object.
        /// </summary>
        /// <param name="disposing">true if the Dispose is triggered explicit by the calling code.</param>
        //
        // For the explanations why and when to use 'Dispose' refer to https://msdn.microsoft.com/library/b1yfkh5e%28v=vs.100%29.aspx
        //
        protected virtual void Dispose(bool disposing) {
            // Only an explicit Dispose releases the manager and container, and only once. A second
            // call does nothing, because _disposed is then already true.
            if (disposing && !_disposed) {
                LogTrace.Method.Disposing(this);
                _datasetManager.Dispose();
                _dataObjectContainer.Dispose();
            }
            // The flag is set even when disposing is false, so later member access is rejected by
            // the not-disposed checks.
            _disposed = true;
        }

        public IBasicDataObjectContainer DataObjectContainer { get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _dataObjectContainer;
            } }

        public string ModuleName { get
            {
                // _moduleName is only set by Initialize, so this property fails when it is read
                // before Initialize or when Initialize was given a null or empty name.
                DbC.Require(this, !string.IsNullOrEmpty(_moduleName), "You can only use the module name after the initialize call");
                return _moduleName;
            } }

        /// <summary>
        /// Dataset manager instance.
        /// </summary>
        public DatasetManager DatasetManager { get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _datasetManager;
            } }

        /// <summary>
        /// This is passed to the DatasetManager as its dirty callback. It maps the flag to
        /// DatasetModified or DatasetNotModified for the listeners.
        /// </summary>
        protected virtual void PersistenceDirtyNotification(bool dirty, String additionalInfo) {
            DbC.RequireNotDisposed(this, _disposed);
            // The handler field is read straight off the field, so a listener removed on another
            // thread between the null check and the call can still be invoked.
            if (_handler != null) {
                if (dirty) {
                    _handler(DatasetModificationState.DatasetModified, additionalInfo);
                } else {
                    _handler(DatasetModificationState.DatasetNotModified, additionalInfo);
                }
            }
        }

        public virtual void Initialize(string moduleName, string instanceName, IDictionary moduleConfig) {
            _moduleName = moduleName;

            // Data Tree Structure set up
            _dataObjectContainer.InitializeFull(instanceName.Replace('.', '_') + "-" + ModuleName.Replace('.', '_') + "-Dataset");

            // Setup of storage service for proper dataset serialization/deserialization
            _datasetManager = new DatasetManager(_dataObjectContainer.ToplevelTreenode, _encodingVersion, PersistenceDirtyNotification);
        }

        /// <summary>
        /// Get the dataset from this module. This method implements the standard
        /// BrinoLin ModuleDataset interface. Because of this the syntax of this Method
        /// is less intuitive than expected, to be backward compatible with dataset handling
        /// in the BrinoLin framework.
        /// </summary>
        /// <param name="datasetId">Always set to 0.</param>
        /// <returns>The module dataset</returns>
        public virtual byte[] GetDataset(out int datasetId, out int encodingVersion, out int encodingFormat) {
            DbC.RequireNotDisposed(this, _disposed);

            // This module keeps a single dataset, so the identifier is always 0.
            datasetId = 0;
            
            return _datasetManager.PersistenceManager.GetPersistence(out encodingVersion, out encodingFormat);
        }

        /// <summary>
        /// Set the dataset from the given arguments. This method implements the standard
        /// BrinoLin ModuleDataset interface.
        /// </summary>
        /// <param name="Data">Data to be set as a new dataset</param>
        public virtual void SetDataset(byte[] Data, int encodingVersion, int encodingFormat, bool isPersistent) {
            DbC.RequireNotDisposed(this, _disposed);
            _datasetManager.PersistenceManager.SetPersistence(Data, encodingVersion, encodingFormat, isPersistent);

            // The new data is written first and the session transaction is closed afterwards, so
            // the transaction ends on the state that was just loaded.
            _datasetManager.SessionManager.Session.TransactionFinished();
        }

        /// <summary>
        /// Only the not-disposed check runs here. The datasetId is ignored.
        /// </summary>
        public virtual void SetPersistentState(int datasetId) { DbC.RequireNotDisposed(this, _disposed); }

        /// <summary>
        /// Set the persistence manager to default values.
        /// </summary>
        public virtual void SetDefault(bool isPersistent) {
            DbC.RequireNotDisposed(this, _disposed);
            _datasetManager.PersistenceManager.SetDefault(isPersistent);
            // As in SetDataset, the defaults are applied before the transaction is closed.
            _datasetManager.SessionManager.Session.TransactionFinished();
        }


        private DatasetModificationStateChanged _handler;
        public event DatasetModificationStateChanged DatasetModificationStateChanged
        {
            add
            {
                DatasetModificationStateChanged handler = _handler;
                DatasetModificationStateChanged comparedHandler;
                do
                {
                    comparedHandler = handler;
                    // Delegate.Combine returns a new delegate, so the handler list is never
                    // changed in place. If CompareExchange finds that another thread has replaced
                    // _handler, the loop combines again from the newer value, so a concurrent add
                    // or remove is not lost.
                    DatasetModificationStateChanged newHandler = (DatasetModificationStateChanged)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange<DatasetModificationStateChanged>(ref _handler, newHandler, comparedHandler);
                } while (handler != comparedHandler);
            }
            remove
            {
                DatasetModificationStateChanged handler = _handler;
                DatasetModificationStateChanged comparedHandler;
                do
                {
                    comparedHandler = handler;
                    // Delegate.Remove takes off the last matching occurrence and returns null when
                    // the list becomes empty, so PersistenceDirtyNotification then raises nothing.
                    DatasetModificationStateChanged newHandler = (DatasetModificationStateChanged)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange<DatasetModificationStateChanged>(ref _handler, newHandler, comparedHandler);
                } while (handler != comparedHandler);
            }
        }
    }
}
