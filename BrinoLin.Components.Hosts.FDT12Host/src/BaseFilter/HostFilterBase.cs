/*
 * Provides the shared base for a filter in a call pipeline. It receives its neighbouring call
 * targets once through IHostFilterConfiguration.Initialize, which stores an exit point, a required
 * server and a provided client and then calls the OnInitialized hook. It also exposes the filter's
 * own entry point, server and client by delegating to three abstract factory methods. Derived
 * classes reach the stored neighbours through read-only protected properties. Those properties
 * stay null until Initialize has run, so derived code should check IsInitialized before using
 * them.
 */
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.BaseFilter
{
    public abstract class HostFilterBase : IHostFilterConfiguration
    {
        #region Members
        /// <summary>
        /// Shared runtime context handed in at construction and readable by derived filters; it is
        /// stored as given, without a null check.
        /// </summary>
        protected readonly HostRuntimeInformation RuntimeInformation;
        #endregion

        #region Fields
        private ISyncCallExecution _ExitPoint;
        private IAsyncCallExecutionClient _ProvidedClient;
        private IAsyncCallExecutionServer _RequiredServer;
        #endregion

        #region IHostFilterConfiguration - abstract
        /// <summary>
        /// Supplies the object returned by GetEntryPoint; each interface call invokes it again
        /// rather than caching the result.
        /// </summary>
        protected abstract ISyncCallExecution InternalGetEntryPoint();

        protected abstract IAsyncCallExecutionServer InternalGetServer();

        protected abstract IAsyncCallExecutionClient InternalGetClient();
        #endregion

        #region Properties
        /// <summary>
        /// Set once by Initialize and never reset, so a filter instance can be wired only once.
        /// </summary>
        private bool _IsInitialized;
        protected bool IsInitialized
        {
            get { return _IsInitialized; }
        }

        protected ISyncCallExecution ExitPoint
        {
            get { return _ExitPoint; }
        }

        protected IAsyncCallExecutionServer RequiredServer
        {
            get { return _RequiredServer; }
        }

        protected IAsyncCallExecutionClient ProvidedClient
        {
            get { return _ProvidedClient; }
        }
        #endregion

        #region Construction
        protected HostFilterBase(HostRuntimeInformation hostRuntimeInformation)
        {
            RuntimeInformation = hostRuntimeInformation;

            _ExitPoint = null;
            _ProvidedClient = null;
            _RequiredServer = null;

            _IsInitialized = false;
        }
        #endregion



        #region IHostFilterConfiguration
        /// <summary>
        /// A second call fails the contract check before any field is touched, and null neighbours
        /// are rejected before anything is stored. OnInitialized therefore always sees all three
        /// properties set.
        /// </summary>
        void IHostFilterConfiguration.Initialize(ISyncCallExecution exitPoint,
            IAsyncCallExecutionServer requiredServer, IAsyncCallExecutionClient providedClient)
        {
            DbC.Require(this, !_IsInitialized,
                            "Filter was initialized previously!");

            DbC.RequireParameterNotNull(this, exitPoint, requiredServer, providedClient);

            _ExitPoint = exitPoint;
            _RequiredServer = requiredServer;
            _ProvidedClient = providedClient;

            _IsInitialized = true;

            // Runs last, so overrides can rely on ExitPoint, RequiredServer and ProvidedClient
            // being non-null.
            OnInitialized();
        }

        ISyncCallExecution IHostFilterConfiguration.GetEntryPoint()
        {
            return InternalGetEntryPoint();
        }

        IAsyncCallExecutionServer IHostFilterConfiguration.GetProvidedServer()
        {
            return InternalGetServer();
        }

        IAsyncCallExecutionClient IHostFilterConfiguration.GetRequiredClient()
        {
            return InternalGetClient();
        }
        #endregion

        #region Methods for derived classes
        /// <summary>
        /// Empty by default; overrides add setup that needs the wired neighbours.
        /// </summary>
        protected virtual void OnInitialized()
        { }
        #endregion
    }
}
