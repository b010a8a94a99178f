using System;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.TimerService
{
    /// <summary>
    /// Timer service of the application: timers, delays and synchronization points for modules.
    /// Answers go to <see cref="ITimerClient"/> under the request id.
    /// </summary>
    public interface ITimerServer : IAbstractServer
    {
        /// <summary>
        /// Starts a timer that elapses first after <paramref name="dueDelay"/> and then every
        /// <paramref name="interval"/>; answered by <see cref="ITimerClient.StartTimerResponse"/>, every
        /// expiry by <see cref="ITimerClient.TimerElapsedNotification"/> carrying <paramref name="payLoad"/>.
        /// </summary>
        void StartTimerRequest(int requestId, string requesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad);

        /// <summary>
        /// Stops a timer; answered by <see cref="ITimerClient.StopTimerResponse"/>.
        /// </summary>
        void StopTimerRequest(int requestId, string requesterModuleId, int timerId);

        /// <summary>
        /// Answers with <see cref="ITimerClient.DelayResponse"/> after <paramref name="dueTime"/>.
        /// </summary>
        void DelayRequest(int requestId, string requesterModuleId, TimeSpan dueTime);

        /// <summary>
        /// Answers with <see cref="ITimerClient.SynchronizeResponse"/> once the requests queued before it are processed.
        /// </summary>
        void SynchronizeRequest(int requestId, string requesterModuleId);
    }
}
