using System;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation.Clients.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.TimerService;
using PrireLin.Services.Implementation.Infrastructure.ModuleTimerService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using Xunit;

namespace PrireLin.Tests
{
    // A module asks its ModuleTimerServer for a delay. The server's sequence sends the request to the
    // application's timer service and waits; the timer service answers through the ApplicationClient,
    // which turns the answer into the continuation of that sequence, so the module gets its response.
    public class ServiceClientTests
    {
        private sealed class TimerService : ITimerServer
        {
            public int RequestId = -1;
            public void DelayRequest(int requestId, string requesterModuleId, TimeSpan dueTime) { RequestId = requestId; }
            public void StartTimerRequest(int requestId, string requesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad) { }
            public void StopTimerRequest(int requestId, string requesterModuleId, int timerId) { }
            public void SynchronizeRequest(int requestId, string requesterModuleId) { }
        }

        private sealed class Module : IModuleTimerClient
        {
            public int RequestId = -1;
            public CoDIAException Result;
            public void DelayResponse(int requestId, CoDIAException result) { RequestId = requestId; Result = result; }
            public void SynchronizeResponse(int requestId, CoDIAException result) { }
        }

        [Fact]
        public void ClientResponseResumesTheWaitingSequence()
        {
            var applicationClient = new ApplicationClient();
            var timerService = new TimerService();
            var module = new Module();
            var server = new ModuleTimerServer("ServiceClientTests", "Module", module, timerService);

            server.DelayRequest(7, TimeSpan.FromMilliseconds(10));

            Assert.NotEqual(-1, timerService.RequestId);
            Assert.Equal(-1, module.RequestId);

            applicationClient.DelayResponse(timerService.RequestId, CoDIAException.Success);

            Assert.Equal(7, module.RequestId);
            Assert.True(module.Result.IsSuccess());
        }
    }
}
