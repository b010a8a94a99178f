using System;
using System.Collections;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers
{
    /// <summary>
    /// Base class for each instance that implements a manager factory. Provides all basic functionality that is common
    /// to all manager factories.
    /// </summary>
    public abstract class ManagerFactoryBase : IDisposable
    {
        #region Private Fields

        private readonly DTMBusinessObjectFactory _managers;

        private readonly FdtOutgoingCallAdapterBase _fdtOutgoingCallAdapter;

        private readonly HostRuntimeInformation _hostRuntimeInformation;

        private RootDataObject _moduleDataset;

        private IDictionary _moduleAttributes;

        private IApplicationServer _applicationServer;

        private string _moduleName;

        // To detect redundent calls
        protected bool _disposed;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the parent factory (<see cref="DTMBusinessObjectFactory"/>) 
        /// that contains the instance of the current manager factory.
        /// </summary>
        /// <value>The managers.</value>
        protected DTMBusinessObjectFactory Managers
        {
            get { return _managers; }
        }

        /// <summary>
        /// Gets the outgoing call adapter which is needed to issue calls to the layer 4 (FDT) host FDT.
        /// </summary>
        /// <value>The outgoing call adapter.</value>
        protected FdtOutgoingCallAdapterBase FdtOutgoingCallAdapter
        {
            get { return _fdtOutgoingCallAdapter; }
        }

        protected HostRuntimeInformation HostRuntimeInformation
        {
            get { return _hostRuntimeInformation; }
        }

        protected RootDataObject ModuleDataset
        {
            get
            {
                return _moduleDataset;
            }
        }

        protected IDictionary ModuleAttributes
        {
            get
            {
                return _moduleAttributes;
            }
        }

        protected IApplicationServer ApplicationServer
        {
            get
            {
                return _applicationServer;
            }
        }

        protected String ModuleName
        {
            get
            {
                return _moduleName;
            }
        }

        #endregion

        #region DTM Manager Factory Methods

        /// <summary>
        /// Returns the client the factory itself uses to reach a service that some other module
        /// provides.
        /// </summary>
        protected internal abstract IAbstractClient GetRequiredClient(String portName, Type serviceType);

        protected internal abstract void InitializeRequiredClient(String portName, Type serviceType, IAbstractServer server);

        protected internal abstract void ReleaseRequiredClient(String portName, Type serviceType);

        protected internal abstract IAbstractServer GetProvidedServer(String portName, Type serviceType);

        /// <summary>
        /// Each call hands out a new serverId, which is the only key ReleaseProvidedServer accepts
        /// later.
        /// </summary>
        protected internal abstract void InitializeProvidedServer(String portName, Type serviceType, IAbstractServer server, IAbstractClient client, out int serverId);

        protected internal abstract void ReleaseProvidedServer(int serverId);

        protected internal abstract BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces.ISignalConnector GetSignalConnector();

        #endregion

        #region Initialization Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerFactoryBase"/> class.
        /// </summary>
        /// <param name="managers">The managers.</param>
        /// <param name="hostRuntimeInformation">The host runtime information.</param>
        /// <param name="outgoingCallAdapter">The outgoing call adapter.</param>
        protected ManagerFactoryBase(DTMBusinessObjectFactory managers, HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase outgoingCallAdapter)
        {
            // Only the outgoing call adapter is checked here; managers and hostRuntimeInformation
            // may be null and are stored as given.
            DbC.RequireParameterNotNull(this, outgoingCallAdapter);
            _managers = managers;
            _fdtOutgoingCallAdapter = outgoingCallAdapter;
            _hostRuntimeInformation = hostRuntimeInformation;
        }

        #endregion

        #region Dispose implementation to support GarbageCollector

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Locks on this instance, so any other code that locks the same factory object
            // contends with disposal.
            lock (this)
            {
                // Only the flag is set; derived classes release their own resources before calling
                // this base method.
                _disposed = true;
            }
        }


        /// <summary>
        /// Executes Releases unmanaged and - optionally - managed resources. 
        /// Supresses Finalization of this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared in this class, so this only matters for a derived class
            // that adds one.
            GC.SuppressFinalize(this);
        }

        #endregion

        internal delegate void DeactivatedHandler();

        internal event DeactivatedHandler Deactivated;

        internal delegate void ReleasedHandler();

        internal event ReleasedHandler Released;

        protected internal abstract void Activate();

        protected internal abstract void DeactivateRequest();

        protected internal abstract void Initialize();

        protected internal abstract void ReleaseRequest();

        /// <summary>
        /// Until this runs, ModuleDataset, ModuleAttributes, ApplicationServer and ModuleName are
        /// all null; overrides must call this base method to keep them filled.
        /// </summary>
        protected internal virtual void SetModuleData(RootDataObject moduleDataset, IDictionary moduleAttributes, IApplicationServer applicationServer, String moduleName)
        {
            _moduleAttributes = moduleAttributes;
            _moduleDataset = moduleDataset;
            _applicationServer = applicationServer;
            _moduleName = moduleName;
        }

        protected void RaiseDeactivatedEvent()
        {
            // The null check keeps a factory with no subscribers from throwing; with subscribers,
            // each one runs on the caller's thread.
            if (Deactivated != null)
            {
                Deactivated();
            }
        }

        protected void RaiseReleasedEvent()
        {
            if (Released != null)
            {
                Released();
            }
        }
    }
}
