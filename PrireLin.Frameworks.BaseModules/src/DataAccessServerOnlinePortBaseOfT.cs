using System;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Provides a base implementation for the OnlinePort of a device application module.
    /// </summary>
    public abstract class DataAccessServerOnlinePortBase<T> : DataAccessServerOnlinePortBase where T: OnlineSessionBase
    {
        /// <summary>
        /// Creates the session with T's public parameterless constructor, which T must have, and
        /// enables dataset locking.
        /// </summary>
        public DataAccessServerOnlinePortBase()
            : base(true, Activator.CreateInstance<T>())
        {

        }

        /// <summary>
        /// Initializes a new instance of the DataAccessServerOnlinePortBase class with specified settings.
        /// </summary>
        /// <param name="lockDataset">Define if locking of the session is to be automatically enabled after
        /// initialization.</param>
        /// <param name="session">The session used by the port.</param>
        protected DataAccessServerOnlinePortBase(bool lockDataset, T session)
            : base(lockDataset, session)
        {
        }

		#region overrides
        /// <summary>
        /// Called at the end of the InitializeInternal method.
        /// </summary>
        protected override void Initialize()
        {
        }


        /// <summary>
        /// No services are required, so the request is answered immediately.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            InitializeServicesResponse();
        }
        #endregion
    }
}
