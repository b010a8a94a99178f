using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService
{
  /// <summary>
  /// Interface for the master communication server.
  /// </summary>
  public interface ICommunicationManagementMasterServer
  {
    /// <summary>
    /// Add a client object to the client list
    /// </summary>
    /// <param name="clientSequenceDomain">SequenceDomain of the client service object.</param>
    /// <param name="client">A communication client object.</param>
    void AddClient( string clientSequenceDomain, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client );

    /// <summary>
    /// Remove a client object from the client list.
    /// </summary>
    /// <param name="client">A communication client object.</param>
    void RemoveClient( BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client );
    
    /// <summary>
    /// Worker sequence to process the open connection request.
    /// </summary>
    [BrinoLin.Infrastructure.AsynchronousExecution.Sequence]
    void Sequence_OpenConnectionRequest( SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, int clientReference, string connectionName, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters );

    /// <summary>
    /// Worker sequence to process the close connection request.
    /// </summary>
    [BrinoLin.Infrastructure.AsynchronousExecution.Sequence]
    void Sequence_CloseConnectionRequest( SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters parameters );

    /// <summary>
    /// Worker sequence to process the abort connection request.
    /// </summary>
    [BrinoLin.Infrastructure.AsynchronousExecution.Sequence]
    void Sequence_AbortConnectionRequest( SequenceContext context, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters parameters );

  }
}
