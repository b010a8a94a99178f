/*
 * Client side of the module timer: it receives delay and synchronize responses, each keyed by
 * request id and carrying a CoDIAException result.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.AbstractService;


namespace PrireLin.Services.Infrastructure.ModuleTimerService {
	public interface IModuleTimerClient : IAbstractClient {
		void DelayResponse(int requestId, CoDIAException result);
		void SynchronizeResponse(int requestId, CoDIAException result);
	}

}
