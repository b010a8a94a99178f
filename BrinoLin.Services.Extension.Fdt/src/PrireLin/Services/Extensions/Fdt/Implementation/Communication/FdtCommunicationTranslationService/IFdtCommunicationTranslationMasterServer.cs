/*
 * Declares the seven sequence-based counterparts of the IFdtCommunicationTranslationServer
 * requests. Each takes the same requestId and RequestData type as its plain request, plus a
 * SequenceContext from the asynchronous execution infrastructure. Unlike that interface, it does
 * not extend IAbstractServer and declares no response methods.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;

namespace PrireLin.Services.Extensions.Fdt.Implementation.Communication.FdtCommunicationTranslationService {
  public interface IFdtCommunicationTranslationMasterServer {
    /// <summary>
    /// Sequence_ConnectRequest
    /// </summary>
    void Sequence_ConnectRequestRequest(SequenceContext context, int requestId, ConnectRequestRequestData parameters);
    /// <summary>
    /// Sequence_DisconnectRequest
    /// </summary>
    void Sequence_DisconnectRequestRequest(SequenceContext context, int requestId, DisconnectRequestRequestData parameters);
    /// <summary>
    /// Sequence_TransactionRequest
    /// </summary>
    void Sequence_TransactionRequestRequest(SequenceContext context, int requestId, TransactionRequestRequestData parameters);
    /// <summary>
    /// Sequence_Abort
    /// </summary>
    void Sequence_AbortRequest(SequenceContext context, int requestId, AbortRequestData parameters);
    /// <summary>
    /// Sequence_OnConnectResponse
    /// </summary>
    void Sequence_OnConnectResponseRequest(SequenceContext context, int requestId, OnConnectResponseRequestData parameters);
    /// <summary>
    /// Sequence_OnDisconnectResponse
    /// </summary>
    void Sequence_OnDisconnectResponseRequest(SequenceContext context, int requestId, OnDisconnectResponseRequestData parameters);
    /// <summary>
    /// Sequence_OnTransactionResponse
    /// </summary>
    void Sequence_OnTransactionResponseRequest(SequenceContext context, int requestId, OnTransactionResponseRequestData parameters);
  }
}
