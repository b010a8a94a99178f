/*
 * Server side of the module timer: a delay request takes a TimeSpan, while a synchronize request
 * takes only a request id.
 */
using System;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.AbstractService;



namespace PrireLin.Services.Infrastructure.ModuleTimerService {
	public interface IModuleTimerServer : IAbstractServer {
		void DelayRequest(int requestId, TimeSpan delay);
		void SynchronizeRequest(int requestId);
	}

}
