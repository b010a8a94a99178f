/*
 * Base for dynamic ports that serve data access and subscription servers straight from the
 * module's transactional dataset. Initialization only checks that the module dataset is a
 * TransactionalDataObjectContainerDatasetBase. After that, GetService hands the two data service
 * types to the dataset manager and passes every other request on to DynamicPortBase.
 */
using System;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;

using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public abstract class
        DirectDataAccessProviderPortBase : DynamicPortBase
    {
        protected DirectDataAccessProviderPortBase(bool supportLockDataset)
            : base(supportLockDataset)
        {
        }

        /// <summary>
        /// Sealed, and it does not call the base, so only the dataset-type check runs for these
        /// ports.
        /// </summary>
        protected sealed override void InitializeInternal()
        {
            DbC.Require(this, ModuleDataset != null, "DataAccessServerMainPortBase is designed to be used TransactionalDataObjectContainerDatasetBase module datasets");
        }

        protected sealed override void InitializeServicesInternal(RequiredServices requiredServices)
        {
            base.InitializeServicesInternal(requiredServices);
        }

        /// <summary>
        /// Hides the base property with a typed view. The as cast gives null for any other dataset
        /// type, which the initialization check rejects.
        /// </summary>
        public TransactionalDataObjectContainerDatasetBase ModuleDataset
        {
            get { return base.ModuleDataset as TransactionalDataObjectContainerDatasetBase; }
        }

        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            DbC.RequireNotDisposed(this, IsDisposed);

            // Service types are matched by exact Type equality, and each call asks the dataset
            // manager for a new server for the given client.
            if(serviceName == typeof(IDataAccessServer))
                return ModuleDataset.DatasetManager.CreateDataAccessServer(client as IDataAccessClient);
            if(serviceName == typeof(IBaseSubscriptionServer))
                return ModuleDataset.DatasetManager.CreateSubscriptionServer(client as IBaseSubscriptionClient);
            return base.GetService(serviceName, client);
        }
    }
}
