using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.TimerService
{
    /// <summary>
    /// Client side of the timer service.
    /// </summary>
    public interface ITimerClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="ITimerServer.StartTimerRequest"/> with the id of the new timer.
        /// </summary>
        void StartTimerResponse(int requestId, CoDIAException result, int timerId);

        /// <summary>
        /// Answer to <see cref="ITimerServer.StopTimerRequest"/>.
        /// </summary>
        void StopTimerResponse(int requestId, CoDIAException result);

        /// <summary>
        /// A timer has elapsed; <paramref name="clientRef"/> is the pay load given when it was started.
        /// </summary>
        void TimerElapsedNotification(CoDIAException result, int clientRef, int timerId);

        /// <summary>
        /// Answer to <see cref="ITimerServer.DelayRequest"/>.
        /// </summary>
        void DelayResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="ITimerServer.SynchronizeRequest"/>.
        /// </summary>
        void SynchronizeResponse(int requestId, CoDIAException result);
    }
}
