/*
 * Contract for receiving a fatal error as a CoDIAException.
 */
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.AbstractService;


namespace PrireLin.Services.Infrastructure {
	public interface IModuleFailureClient {
		void FatalErrorNotification(CoDIAException fatalError);
	}

}
