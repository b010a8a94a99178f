using System;
using System.Runtime.Remoting.Messaging;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;

namespace BrinoLin.Infrastructure.Remoting
{
	/// <summary>
	/// Carries out the calls made on a service of another module (e.g. by queueing them for the
	/// thread of that module); a failing call is reported to the system failure client.
	/// </summary>
	public interface IRemoteServiceCallProvider
	{
		void Invoke(MarshalByRefObject targetObject, IMethodCallMessage methodCallMessage, string objectName, ISystemFailureClient sysFailClient);
	}
}
