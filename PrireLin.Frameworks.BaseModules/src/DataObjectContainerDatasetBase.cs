using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.Framework;

// This is the Base Producer Module for all Producer Modules That Provide Dataset Producer Methods
namespace PrireLin.Frameworks.BaseModules
{
    public abstract class DataObjectContainerDatasetBase : IModuleDataset, IDisposable
    {
        private readonly IDataObjectContainer _dataObjectContainer;
        private string _moduleName;
        protected DatasetManager _datasetManager;
        protected int _encodingVersion;
        protected bool _disposed;

        // used to communicate with the H&R framework:
        // a module must report whether the data set is modified
        public event DatasetModificationStateChanged DatasetModificationStateChanged;

        #region life time

        protected DataObjectContainerDatasetBase(IDataObjectContainer dataObjectContainer, int encodingVersion)
        {
            DbC.RequireParameterNotNull(this, dataObjectContainer);

            _dataObjectContainer = dataObjectContainer;
            _encodingVersion = encodingVersion;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                LogTrace.Method.Disposing(this);

                // The manager is disposed before the container whose top-level tree node it was
                // built on.
                _datasetManager.Dispose();

                _dataObjectContainer.Dispose();
            }
            // Set even when disposing is false; a repeated call with disposing true does nothing.
            _disposed = true;
        }
        #endregion

        #region Properties

        public IDataObjectContainer DataObjectContainer
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _dataObjectContainer;
            }
        }

        public string ModuleName
        {
            get
            {
                // _moduleName is assigned only in Initialize.
                DbC.Require(this, _moduleName.Length!=0, "You can only use the module name after the initialize call");
                return _moduleName;
            }
        }

        public DatasetManager DatasetManager
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _datasetManager;
            }
        }
        #endregion

        #region protected helper functions

        protected void PersistenceDirtyNotification(bool dirty, string additionalInfo)
        {
            DbC.RequireNotDisposed(this, _disposed);

            // if anyone is listening, tell them we are modified or unmodified
            if (DatasetModificationStateChanged != null)
            {
                // Maps the dirty flag to Modified or Unmodified; the additional info is passed
                // through unchanged.
                if (dirty)
                    DatasetModificationStateChanged(DatasetModificationState.Modified, additionalInfo);
                else
                    DatasetModificationStateChanged(DatasetModificationState.Unmodified, additionalInfo);
            }
        }

        protected virtual void InitializationDone()
        {
        }
        #endregion

        #region required members by the H&R framework

        // this is used by the H&R framework to setup this object
        void IModuleDataset.Initialize(string moduleName, string instanceName, System.Collections.IDictionary moduleConfig)
        {
            // Must be set before BasicInitialization, because the container name is built through
            // the ModuleName getter. Example: instance "a.b" and module "m.n" give
            // "a_b-m_n-Dataset".
            _moduleName = moduleName;

            // setup and initialize the dataset container
            _dataObjectContainer.BasicInitialization(instanceName.Replace('.', '_') + "-"
                                                     + ModuleName.Replace('.', '_') + "-Dataset", false, false, moduleConfig);
            // The manager is built from the container's top-level tree node, so the container must
            // be initialized first; dirty changes reach PersistenceDirtyNotification through this
            // delegate.
            _datasetManager = new TransactionalDatasetManager(DataObjectContainer.ToplevelTreenode, _encodingVersion, new DataObjectPersistenceManager.PersistenceDirtyNotificationDelegate(PersistenceDirtyNotification));

            // Derived classes run here, after the container and manager both exist.
            InitializationDone();
        }

        // H&R has method of providing a dataset -- this returns the current dataset
        byte[] IModuleDataset.GetDataset(out int datasetId, out int encodingVersion, out int encodingFormat)
        {
            DbC.RequireNotDisposed(this, _disposed);

            // The dataset id is always reported as 0.
            datasetId = 0;
            return _datasetManager.PersistenceManager.GetPersistence(out encodingVersion, out encodingFormat);
        }

        // H&R has method of getting a dataset (e.g. setting the dataset) -- this sets the current dataset
        void IModuleDataset.SetDataset(byte[] Data, int encodingVersion, int encodingFormat, bool isPersistent)
        {
            DbC.RequireNotDisposed(this, _disposed);

            // Order: load the data, recalculate rules on the top-level node, then
            // TransactionFinished, so the rules work on the loaded values before the end of
            // loading is reported.
            _datasetManager.PersistenceManager.SetPersistence(Data, encodingVersion, encodingFormat, isPersistent);
            ((IDataObjectTreeNode)_dataObjectContainer.ToplevelTreenode).InitialCalculateRules();

            // notify the other framework parts that our initialisation is done
            _datasetManager.TransactionFinished();
        }

        // the passed value indicates whether the H&R coler has loaded the persistent data
        // NOTE: not used by H&R 2.0 - only for backward compability with H&R 1.3
        void IModuleDataset.SetPersistentState(int datasetId)
        {
            // The dataset id is ignored; only the disposed check runs.
            DbC.RequireNotDisposed(this, _disposed);
        }

        // sets builtin default
        void IModuleDataset.SetDefault(bool isPersistent)
        {
            DbC.RequireNotDisposed(this, _disposed);
            // Same order as SetDataset: defaults first, then rule recalculation, then
            // TransactionFinished.
            _datasetManager.PersistenceManager.SetDefault(isPersistent);
            ((IDataObjectTreeNode)_dataObjectContainer.ToplevelTreenode).InitialCalculateRules();

            // notify the other framework parts that our initialisation is done
            _datasetManager.TransactionFinished();
        }

        #endregion
    }
}
