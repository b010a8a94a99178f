/*
 * Implements IFdtCommunicationTranslationClient by passing each call, with its request id, result
 * exception and response data, straight to another IFdtCommunicationTranslationClient supplied
 * when the proxy is built. No call is filtered, changed or reordered, and the proxy keeps no state
 * besides that target, so its behaviour is entirely that of the wrapped object.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
  public class FdtCommunicationTranslationClientProxy : ServiceBase, IFdtCommunicationTranslationClient
  {
    /// <summary>
    /// Assigned only in the constructor and never replaced, so every call made on this instance
    /// reaches the same target.
    /// </summary>
    private readonly IFdtCommunicationTranslationClient _realSubject;

    public FdtCommunicationTranslationClientProxy(IFdtCommunicationTranslationClient realSubject)
    {
      // The target is checked once here through the design-by-contract helper; the seven
      // forwarding methods rely on this and do not test it again.
      DbC.RequireParameterNotNull(this, realSubject);
      _realSubject = realSubject;
    }

    #region IFdtCommunicationTranslationClient Members

    public void ConnectRequestResponse(int requestId, CoDIAException result, ConnectRequestResponseData parameters)
    {
      _realSubject.ConnectRequestResponse(requestId, result, parameters);
    }

    public void DisconnectRequestResponse(int requestId, CoDIAException result, DisconnectRequestResponseData parameters)
    {
      _realSubject.DisconnectRequestResponse(requestId, result, parameters);
    }

    public void TransactionRequestResponse(int requestId, CoDIAException result, TransactionRequestResponseData parameters)
    {
      _realSubject.TransactionRequestResponse(requestId, result, parameters);
    }

    public void AbortResponse(int requestId, CoDIAException result, AbortResponseData parameters)
    {      
      _realSubject.AbortResponse(requestId, result, parameters);
    }

    public void OnConnectResponseResponse(int requestId, CoDIAException result, OnConnectResponseResponseData parameters)
    {
      _realSubject.OnConnectResponseResponse(requestId, result, parameters);   
    }


    public void OnDisconnectResponseResponse(int requestId, CoDIAException result, OnDisconnectResponseResponseData parameters)
    {
      _realSubject.OnDisconnectResponseResponse(requestId, result, parameters);
    }

    public void OnTransactionResponseResponse(int requestId, CoDIAException result, OnTransactionResponseResponseData parameters)
    {
      _realSubject.OnTransactionResponseResponse(requestId, result, parameters);   
    }

    #endregion
  }
}
