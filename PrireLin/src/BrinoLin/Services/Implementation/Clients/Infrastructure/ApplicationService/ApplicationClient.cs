/*
 * Receives asynchronous replies from the module-information, service-provider and timer services
 * and routes each one back to the coroutine sequence that issued the request. Every response
 * method traces its arguments, packs them into a matching data object and hands that object to
 * CoRoutine.ContinueSequence under the same request id. The requestId therefore has to be the one
 * from the original request. Timer-elapsed notifications carry no request id and are raised as a
 * .NET event instead.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Implementation.Clients.Infrastructure.Base;
using BrinoLin.Services.Infrastructure.Base.ModuleInformationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.TimerService;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationService
{
    /// <summary>
    /// Top-level interface presented to a client by a Framework Server.
    /// </summary>
    public class ApplicationClient : ServiceBase, BrinoLin.Services.Infrastructure.ApplicationService.IApplicationClient
    {
        /// <summary>
        /// The class keeps no fields other than the TimerElapsed event, so each response depends
        /// only on its arguments.
        /// </summary>
        public ApplicationClient()
        {
        }

        #region IModuleInformationClient implementation

        /// <summary>
        /// Plain-string variant that wraps the value in LookupAttributeResponse data; the overload
        /// below is chosen instead when the value is a LocalizedStringValue.
        /// </summary>
        public void LookupAttributeResponse(int requestId, CoDIAException result, string attributeValue)
        {
            // The entry trace records every argument, including result, before the sequence is
            // resumed.
            LogTrace.Method.Enter(this, "LookupAttributeResponse", requestId, result, attributeValue);

            ModuleInformationClientData.LookupAttributeResponse cmd = new ModuleInformationClientData.LookupAttributeResponse(requestId, result, attributeValue);
            // requestId goes both inside cmd and in as the key for ContinueSequence.
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        /// <summary>
        /// Follows the same path as the string overload, but packs the value as
        /// LookupLocalizedAttributeResponse, so the continuing sequence receives a different data
        /// type for localized values.
        /// </summary>
        public void LookupAttributeResponse(int requestId, CoDIAException result, BasicDataTypes.LocalizedStringValue attributeValue)
        {
            LogTrace.Method.Enter(this, "LookupAttributeResponse", requestId, result, attributeValue);

            ModuleInformationClientData.LookupLocalizedAttributeResponse cmd = new ModuleInformationClientData.LookupLocalizedAttributeResponse(requestId, result, attributeValue);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        #endregion // IModuleInformationClient implementation

        #region IServiceProviderClient implementation

        /// <summary>
        /// Like every response here, result is not inspected: a failure is forwarded the same way
        /// as a success, with portId alongside.
        /// </summary>
        public void OpenPortResponse(int requestId, CoDIAException result, int portId)
        {
            LogTrace.Method.Enter(this, "OpenPortResponse", requestId, result, portId);

            ServiceProviderClientData.OpenPortResponse cmd = new ServiceProviderClientData.OpenPortResponse(requestId, result, portId);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        public void ClosePortResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "ClosePortResponse", requestId, result);

            ServiceProviderClientData.ClosePortResponse cmd = new ServiceProviderClientData.ClosePortResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        /// <summary>
        /// The server reference is forwarded inside the data object without being checked for null.
        /// </summary>
        public void GetServiceResponse(int requestId, CoDIAException result, Services.AbstractService.IAbstractServer serviceServer)
        {
            LogTrace.Method.Enter(this, "GetServiceResponse", requestId, result, serviceServer);

            ServiceProviderClientData.GetServiceResponse cmd = new ServiceProviderClientData.GetServiceResponse(requestId, result, serviceServer);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        public void ReleaseServiceResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "ReleaseServiceResponse", requestId, result);

            ServiceProviderClientData.ReleaseServiceResponse cmd = new ServiceProviderClientData.ReleaseServiceResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        #endregion // IServiceProviderClient implementation

        #region ITimerClient implementation

        /// <summary>
        /// Forwards timerId together with result to the sequence waiting on requestId.
        /// </summary>
        public void StartTimerResponse(int requestId, CoDIAException result, int timerId)
        {
            LogTrace.Method.Enter(this, "StartTimerResponse", requestId, result, timerId);

            TimerClientData.StartTimerResponse cmd = new TimerClientData.StartTimerResponse(requestId, result, timerId);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        public void StopTimerResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "StopTimerResponse", requestId, result);

            TimerClientData.StopTimerResponse cmd = new TimerClientData.StopTimerResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        /// <summary>
        /// Invoked when a timer elapses.
        /// </summary>
        public delegate void TimerElapsedEventHandler(CoDIAException result, int clientRef, int timerId);

        /// <summary>
        /// Subscribers receive elapsed timers, which arrive without a request id and so are not
        /// routed through CoRoutine.
        /// </summary>
        public event TimerElapsedEventHandler TimerElapsed;

        /// <summary>
        /// With no subscriber attached the notification is dropped, and nothing is logged or
        /// queued.
        /// </summary>
        public void TimerElapsedNotification(CoDIAException result, int clientRef, int timerId)
        {
            if (TimerElapsed != null)
            {
                TimerElapsed(result, clientRef, timerId);
            }
        }

        /// <summary>
        /// Delay and synchronize replies carry only a result, so their data objects hold just the
        /// request id and result.
        /// </summary>
        public void DelayResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "DelayResponse", requestId, result);

            TimerClientData.DelayResponse cmd = new TimerClientData.DelayResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        public void SynchronizeResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "SynchronizeResponse", requestId, result);

            TimerClientData.SynchronizeResponse cmd = new TimerClientData.SynchronizeResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, cmd);
        }

        #endregion // ITimerClient implementation
    }
}
