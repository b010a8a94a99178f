/*
 * Declares the seven response callbacks that pair with the request methods of
 * IFdtCommunicationTranslationServer. Each callback takes the requestId of the originating
 * request, a CoDIAException result and a data object named after the call.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService {
  public interface IFdtCommunicationTranslationClient : IAbstractClient {
    void ConnectRequestResponse(int requestId, CoDIAException result, ConnectRequestResponseData parameters);
    void DisconnectRequestResponse(int requestId, CoDIAException result, DisconnectRequestResponseData parameters);
    void TransactionRequestResponse(int requestId, CoDIAException result, TransactionRequestResponseData parameters);
    void AbortResponse(int requestId, CoDIAException result, AbortResponseData parameters);
    void OnConnectResponseResponse(int requestId, CoDIAException result, OnConnectResponseResponseData parameters);
    void OnDisconnectResponseResponse(int requestId, CoDIAException result, OnDisconnectResponseResponseData parameters);
    void OnTransactionResponseResponse(int requestId, CoDIAException result, OnTransactionResponseResponseData parameters);
  }
}
