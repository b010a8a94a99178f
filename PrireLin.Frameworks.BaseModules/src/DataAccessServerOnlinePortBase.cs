using System;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Provides a base implementation for the OnlinePort of a device application module.
    /// </summary>
    public abstract class DataAccessServerOnlinePortBase : OnlinePortBase
    {
        /// <summary>
        /// Initializes a new instance of the DataAccessServerOnlinePortBase class.
        /// </summary>
        protected DataAccessServerOnlinePortBase(OnlineSessionBase session) : this(false, session)
        {
        }
       
        /// <summary>
        /// Initializes a new instance of the DataAccessServerOnlinePortBase class with specified settings.
        /// </summary>
        /// <param name="lockDataset">Define if locking of the session is to be automatically enabled after
        /// initialization.</param>
        protected DataAccessServerOnlinePortBase(bool lockDataset, OnlineSessionBase session)
            : base(lockDataset, false, session)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the DataAccessServerOnlinePortBase class with specified settings.
        /// </summary>
        /// <param name="lockDataset">Define if locking of the session is to be automatically enabled after
        /// initialization.</param>
        /// <param name="suppressOnlineOfflineSync">Define if automatic offline to online synchronization is
        /// applied when the port is activated online.</param>
        /// <param name="session">The session used by the port.</param>
        protected DataAccessServerOnlinePortBase(bool lockDataset, bool suppressOnlineOfflineSync, OnlineSessionBase session)
            : base(lockDataset, suppressOnlineOfflineSync, session)
        {
        }

		#region overrides
        /// <summary>
        /// Returns an implementation of the requested service.
        /// </summary>
        /// <param name="serviceName">The type of the service interface to query.</param>
        /// <param name="client">The client using the service.</param>
        /// <returns>The service interface on success; otherwise null.</returns>
        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            DbC.RequireNotDisposed(this, IsDisposed);

            // Each request creates a new server from the SessionManager instead of sharing one
            // instance.
            if (serviceName == typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer))
                return SessionManager.CreateDataAccessServer(client as BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessClient);
            // The extended and base subscription interfaces are served by the same factory through
            // overloads. A client that does not implement the matching client interface is passed
            // as null.
            if (serviceName == typeof(IExtendedBaseSubscriptionServer))
                return SessionManager.CreateSubscriptionServer(client as IExtendedBaseSubscriptionClient);
            if (serviceName == typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))
                return SessionManager.CreateSubscriptionServer(client as BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient);
            // Any other service falls through to the base port.
            return base.GetService(serviceName, client);
        }
        #endregion
    }
}
