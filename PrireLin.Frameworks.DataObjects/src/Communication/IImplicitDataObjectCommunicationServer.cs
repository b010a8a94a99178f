/*
 * Server contract for suspending and resuming implicit communication and for asking whether it is
 * suspended.
 */
using BrinoLin.Services.AbstractService;

namespace PrireLin.Frameworks.DataObjects.Communication
{
	public interface IImplicitDataObjectCommunicationServer : IAbstractServer
	{
		bool ImplicitCommunicationSuspended { get; }
		void SuspendImplicitCommunication ();
		void ResumeImplicitCommunication ();
	}
}
