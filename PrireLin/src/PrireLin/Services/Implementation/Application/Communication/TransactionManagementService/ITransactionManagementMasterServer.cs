/*
 * Contract for the transaction management master server, extending
 * ICommunicationManagementMasterServer with three sequence requests: execute a batch of
 * transaction requests on a connection, lock a connection, and unlock it. Each call carries a
 * SequenceContext, the requesting ITransactionManagementClient and the connection handle.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Licensing.LicensingService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;

using PrireLin.Services.Application.Communication.TransactionManagementService;

using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;


namespace PrireLin.Services.Implementation.Application.Communication.TransactionManagementService {
	public interface ITransactionManagementMasterServer :
		ICommunicationManagementMasterServer {

		/// <summary>
		/// Takes a lockKey alongside the transactions, while the lock request below takes no key
		/// and the unlock request takes a lockContext.
		/// </summary>
		void Sequence_ExecuteTransactionsRequest(SequenceContext context, ITransactionManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions);
		/// <summary>
		/// The handle type is written fully qualified, so which ConnectionHandle is meant does not
		/// depend on the using directives.
		/// </summary>
		void Sequence_LockConnectionRequest(SequenceContext context, ITransactionManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle);
		void Sequence_UnlockConnectionRequest(SequenceContext context, ITransactionManagementClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, string lockContext);

	}

}
