/*
 * Serves as a module's application client by passing each response and notification on to one
 * ApplicationClient created in the constructor. Only GetServiceResponse changes what is passed on.
 * It wraps a non-null service server in a ModuleServiceProxy built with the system failure client
 * stored at construction. Every other method forwards its arguments unchanged and in the same
 * order.
 */
using System;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager
{
    /// <summary>
    /// Application client for a module. It forwards each response to a default ApplicationClient,
    /// except service handles, which it wraps first.
    /// </summary>
    internal class ModuleApplicationClient
    : BrinoLin.Services.Implementation.ServiceBase
    , BrinoLin.Services.Infrastructure.ApplicationService.IApplicationClient
    , BrinoLin.Services.Infrastructure.Base.ModuleInformationService.IModuleInformationClient
    , BrinoLin.Services.Infrastructure.Base.ServiceProvider.IServiceProviderClient
    , BrinoLin.Services.AbstractService.IAbstractClient
    , BrinoLin.Services.Infrastructure.Base.TimerService.ITimerClient
    {
        #region Constructor

        /// <summary>
        /// The sysFailClient is stored as given and is used only when a service server is wrapped
        /// in GetServiceResponse.
        /// </summary>
        internal ModuleApplicationClient(BrinoLin.Services.Infrastructure.Base.SystemFailureService.ISystemFailureClient sysFailClient)
        {
            // One default client receives every response this class forwards, and it is created
            // once per instance.
            _DefaultApplicationClient = new BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationService.ApplicationClient();
            // This is kept for the lifetime of the instance, so every wrapped service reports to
            // the same failure client.
            _SysFailClient = sysFailClient;
        }
        #endregion

        #region IApplicationClient

        /// <summary>
        /// This overload and the next differ only in the type of the attribute value, a plain
        /// string or a LocalizedStringValue. The compiler picks one from the argument type at the
        /// call site.
        /// </summary>
        public void LookupAttributeResponse(int requestId, CoDIAException result, string attributeValue)
        {
            _DefaultApplicationClient.LookupAttributeResponse(requestId, result, attributeValue);
        }

        public void LookupAttributeResponse(int requestId, CoDIAException result, LocalizedStringValue attributeValue)
        {
            _DefaultApplicationClient.LookupAttributeResponse(requestId, result, attributeValue);
        }

        /// <summary>
        /// The port id is forwarded as received. It is not wrapped, because only service servers
        /// are proxied.
        /// </summary>
        public void OpenPortResponse(int requestId, CoDIAException result, int portId)
        {
            _DefaultApplicationClient.OpenPortResponse(requestId, result, portId);
        }

        /// <summary>
        /// The server handed back by the framework is wrapped in a ModuleServiceProxy before the
        /// default client sees it, so later calls on that service go through failure reporting.
        /// </summary>
        public void GetServiceResponse(int requestId, CoDIAException result, IAbstractServer serviceServer)
        {
            // serviceServer is dereferenced through GetType here, so a null server is passed on
            // unwrapped together with the result.
            IAbstractServer transparentProxy = serviceServer == null ? null : (IAbstractServer)ModuleServiceProxy.GetTransparentProxy(
                serviceServer.GetType(), serviceServer as System.MarshalByRefObject, _SysFailClient);
            // The result is forwarded unchanged even when it reports a failure. Wrapping depends
            // only on whether the server is null, so a failed request with a non-null server still
            // yields a proxy.
            _DefaultApplicationClient.GetServiceResponse(requestId, result, transparentProxy);
        }

        /// <summary>
        /// Releasing a service passes through without touching any proxy that was created earlier
        /// for it.
        /// </summary>
        public void ReleaseServiceResponse(int requestId, CoDIAException result)
        {
            _DefaultApplicationClient.ReleaseServiceResponse(requestId, result);
        }

        public void ClosePortResponse(int requestId, CoDIAException result)
        {
            _DefaultApplicationClient.ClosePortResponse(requestId, result);
        }

        /// <summary>
        /// The timer responses and notifications below are also forwarded unchanged.
        /// </summary>
        public void StartTimerResponse(int requestId, CoDIAException result, Int32 timerId)
        {
            _DefaultApplicationClient.StartTimerResponse(requestId, result, timerId);
        }

        public void StopTimerResponse(int requestId, CoDIAException result)
        {
            _DefaultApplicationClient.StopTimerResponse(requestId, result);
        }

        /// <summary>
        /// This notification has no request id, and the default client receives the clientRef and
        /// timerId as they arrive.
        /// </summary>
        public void TimerElapsedNotification(CoDIAException result, Int32 clientRef, Int32 timerId)
        {
            _DefaultApplicationClient.TimerElapsedNotification(result, clientRef, timerId);
        }

        public void DelayResponse(int requestId, CoDIAException result)
        {
            _DefaultApplicationClient.DelayResponse(requestId, result);
        }

        public void SynchronizeResponse(int requestId, CoDIAException result)
        {
            _DefaultApplicationClient.SynchronizeResponse(requestId, result);
        }
        #endregion

        #region Local data
        /// <summary>
        /// This client is the single target for every forwarded call, and it sees wrapped proxies
        /// instead of raw service servers.
        /// </summary>
        private readonly BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationService.ApplicationClient _DefaultApplicationClient;
        /// <summary>
        /// This is read only in GetServiceResponse, where it is passed into each new
        /// ModuleServiceProxy.
        /// </summary>
        private readonly BrinoLin.Services.Infrastructure.Base.SystemFailureService.ISystemFailureClient _SysFailClient;
        #endregion
    }
}
