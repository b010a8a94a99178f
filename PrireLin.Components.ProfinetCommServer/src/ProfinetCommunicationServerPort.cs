/*
 * Exposes one ProfinetTransactionManager as both the transaction management server and client
 * service of a dynamic port. Initialize builds the manager from a retry count and timeout, which
 * may be overridden from a current-user registry key named in the module configuration.
 * InitializeServicesRequest then hands the manager the parent server bound to the dummy alias
 * before answering the framework. Each GetService call attaches the requesting client to that same
 * manager, so Initialize must run before the other methods touch _transactionManager.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;

namespace PrireLin.Components.ProfinetCommServer
{
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    [OptionallyRequiredService("DummyParentCommunication", typeof(ITransactionManagementServer))]
    public class ProfinetCommunicationServerPort : DynamicPortBase
    {
        /// <summary>
        /// Must match the alias string in the OptionallyRequiredService attribute, or the parent
        /// lookup and client creation below will not find this binding.
        /// </summary>
        private const string DummyParentAlias = "DummyParentCommunication";

        private ProfinetTransactionManager _transactionManager;

        #region *** constructor/destructor ***

        public ProfinetCommunicationServerPort()
            : base(false)
        {
        }

        protected override void Initialize()
        {
            // registry modifiable values
            uint numRetries = 1;
            // Defaults of one retry and 6000 ms apply when the config has no override path or the
            // registry key does not exist.
            uint timeoutMs = 6000;
            if (this.ModuleConfig.Contains("RegistryOverridePath"))
            {
                string path = GetConfigAttribute("RegistryOverridePath");
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(path);
                if (rk != null)
                {
                    // A missing value falls back to the default as a string; text that is not a
                    // non-negative number makes Convert.ToUInt32 throw.
                    numRetries = Convert.ToUInt32(rk.GetValue("ProfinetNumRetries", numRetries.ToString(CultureInfo.InvariantCulture)));
                    timeoutMs = Convert.ToUInt32(rk.GetValue("ProfinetTimeoutMs", timeoutMs.ToString(CultureInfo.InvariantCulture)));
                    rk.Close();
                }
            }

            _transactionManager = new ProfinetTransactionManager(SequenceDomain, numRetries, timeoutMs);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // The as cast yields null when the returned object is not an
            // ITransactionManagementServer, and that null is passed on to the manager.
            ITransactionManagementServer dummyParent = requiredServices.GetService(DummyParentAlias, typeof(ITransactionManagementServer), true) as ITransactionManagementServer;
            _transactionManager.SetDummyParent(dummyParent);

            base.InitializeServicesResponse();
        }

        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            if (serviceName == typeof(ITransactionManagementServer))
            {
                // The manager instance is shared, so each request replaces the client set by an
                // earlier caller.
                _transactionManager.SetClient(client as ITransactionManagementClient);
                return _transactionManager;
            }
            return base.GetService(serviceName, client);
        }

        /// <summary>
        /// Gets the service client for the required aliasport name.
        /// </summary>
        /// <param name="portAliasName">Name of the port alias.</param>
        /// <param name="requestedService">The requested service.</param>
        /// <returns>An instance of an service client</returns>
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            if (portAliasName == DummyParentAlias && requestedService == typeof(ITransactionManagementServer))
                return new TransactionManagementClient();
            return base.GetServiceClient(portAliasName, requestedService);
        }

        protected override void Dispose(bool disposing)
        {
            // The manager is released only on explicit disposal, not from a finalizer path.
            if (disposing)
                ((IDisposable)_transactionManager).Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
