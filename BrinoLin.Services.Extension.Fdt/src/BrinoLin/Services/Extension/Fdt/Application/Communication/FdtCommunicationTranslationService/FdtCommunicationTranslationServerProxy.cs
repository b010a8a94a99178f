/*
 * Forwards each call of IFdtCommunicationTranslationServer unchanged to a wrapped implementation
 * given at construction. The only state is that wrapped instance. Each invoker passes its request
 * id and parameter object straight through and adds no behaviour of its own.
 */
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
	public class FdtCommunicationTranslationServerProxy : ServiceBase, IFdtCommunicationTranslationServer
	{
		#region Proxy implementation

		/// <summary>
		/// Assigned once in the constructor and never replaced, so every invoker reaches the same
		/// implementation for the proxy's whole lifetime.
		/// </summary>
		readonly IFdtCommunicationTranslationServer _realSubject;

		public FdtCommunicationTranslationServerProxy(IFdtCommunicationTranslationServer realSubject)
		{
			// The null requirement is checked once here, so the invokers below need no null checks
			// of their own.
			DbC.RequireParameterNotNull(this, realSubject);
			this._realSubject = realSubject; 
		}
    	
		#endregion
		

		#region Service Invokers
		/// <summary>
		/// Neither requestId nor parameters is validated. A null parameters object reaches the real
		/// subject as-is, and any exception it throws passes to the caller.
		/// </summary>
		public void ConnectRequestRequest(int requestId, ConnectRequestRequestData parameters)
		{
			_realSubject.ConnectRequestRequest(requestId, parameters);
		}
		
		public void DisconnectRequestRequest(int requestId, DisconnectRequestRequestData parameters)
		{
			_realSubject.DisconnectRequestRequest(requestId, parameters);
		}
		
		public void TransactionRequestRequest(int requestId, TransactionRequestRequestData parameters)
		{
			_realSubject.TransactionRequestRequest(requestId, parameters);
		}
		
		public void AbortRequest(int requestId, AbortRequestData parameters)
		{
			_realSubject.AbortRequest(requestId, parameters);
		}
		
		/// <summary>
		/// The response callbacks are forwarded exactly like the requests above, with no pairing or
		/// ordering enforced by the proxy.
		/// </summary>
		public void OnConnectResponseRequest(int requestId, OnConnectResponseRequestData parameters)
		{
			_realSubject.OnConnectResponseRequest(requestId, parameters);
		}
		
		public void OnDisconnectResponseRequest(int requestId, OnDisconnectResponseRequestData parameters)
		{
			_realSubject.OnDisconnectResponseRequest(requestId, parameters);
		}
		
		public void OnTransactionResponseRequest(int requestId, OnTransactionResponseRequestData parameters)
		{
			_realSubject.OnTransactionResponseRequest(requestId, parameters);
		}
		#endregion
	}
}
