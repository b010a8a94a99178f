/*
 * Exposes the module's host-side port and hands out two services to clients. FDT adapter requests
 * are answered with the main port's proxy after the requesting client is attached to it.
 * Subscription requests are answered with a new subscription server created by the main port's
 * dataset manager. The port needs no services of its own, so its initialization request completes
 * at once.
 */
using System;

using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
    /// <summary>
    /// Implementation of a concrete device application module host side port.
    /// </summary>
    [ProvidedService(typeof(IBaseSubscriptionServer), typeof(IBaseSubscriptionClient))]
    [ProvidedService(typeof(IFdtAdapterServer), typeof(IFdtAdapterClient))]
    public sealed class HostPort : DynamicPortBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of class <see cref="T:HostPort"/>.
        /// </summary>
        public HostPort() :
            base(false)
        {
        }
        #endregion Constructors

        /// <summary>
        /// Get static main port.
        /// </summary>
        public new StaticMainPortBase MainPort
        {
            // The as-cast yields null when the base main port is not a StaticMainPortBase, and
            // GetService would then throw on its first use of MainPort.
            get { return base.MainPort as StaticMainPortBase; }
        }

        #region IPort implementation

        /// <summary>
        /// See interface documentation.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// See interface documentation.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // The required services are ignored, and the response is sent straight away so
            // initialization does not wait on anything.
            base.InitializeServicesResponse();
        }
        #endregion

        #region IService implementation - Client <=> Module

        /// <summary>
        /// See interface documentation.
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            // The service type is compared for exact equality, so a derived or related interface
            // type does not match here.
            if (serviceName == typeof(IFdtAdapterServer))
            {
                // The client is attached to the proxy before the proxy is returned, so the caller
                // gets a proxy already bound to it; a client that is not an IFdtAdapterClient is
                // passed on as null.
                MainPort.Proxy.SetClient(client as IFdtAdapterClient);
                return MainPort.Proxy;
            }
            // The dataset manager is cast directly to DatasetManagerBase, so a manager of any
            // other type throws InvalidCastException instead of returning null.
            if (serviceName == typeof(IBaseSubscriptionServer))
                return ((BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider.DatasetManagerBase)MainPort.ModuleDataset.DatasetManager).CreateSubscriptionServer(client as IBaseSubscriptionClient);
            // Any service type other than these two is left to the base port.
            return base.GetService(serviceName, client);
        }

        #endregion IService implementation - Client <=> Module
    }
}
