/*
 * Declares the seven request entry points of the communication translation service. Each receives
 * a requestId and a RequestData object and returns nothing; the answer comes through the response
 * method of the same name on IFdtCommunicationTranslationClient.
 */
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService {
  public interface IFdtCommunicationTranslationServer : IAbstractServer {
    void ConnectRequestRequest(int requestId, ConnectRequestRequestData parameters);
    void DisconnectRequestRequest(int requestId, DisconnectRequestRequestData parameters);
    void TransactionRequestRequest(int requestId, TransactionRequestRequestData parameters);
    void AbortRequest(int requestId, AbortRequestData parameters);
    void OnConnectResponseRequest(int requestId, OnConnectResponseRequestData parameters);
    void OnDisconnectResponseRequest(int requestId, OnDisconnectResponseRequestData parameters);
    void OnTransactionResponseRequest(int requestId, OnTransactionResponseRequestData parameters);
  }
}
