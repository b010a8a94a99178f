namespace BrinoLin.Components.DeviceApplicationServer.ComponentGlue
{
	using System;
	using System.Runtime.Remoting.Messaging;
	using BrinoLin.Services.Infrastructure.Base.SystemFailureService;

	/// <summary>
	/// used to by proxy to put linked list and also as interface to IMethodCallQueue
	/// </summary>
	public interface IMethodCallQueueInput
	{
		void Enqueue( MarshalByRefObject MBRObj, IMethodCallMessage CallMessage, string CalleeInfo, ISystemFailureClient sysFailClient);
	}
}
