using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using PrireLin.Services.Application.Communication.TransactionManagementService;


namespace BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService {
    /// <summary>
    /// Client data for services.
    /// Upon returning from each service, a class is created which contains the return value and the request id
    /// of this request. Also, which ever parameters are passed to the service.
    /// The object is then passed to the <see cref="AsyncResult.Data"/> member.
    /// </summary>
    public static class TransactionManagementClientData {
        #region  ExecuteTransactionsResponse 

        /// <summary>
        /// This class provides the client with the parameters of the ExecuteTransactionsResponse method.
        /// </summary>
        public sealed class ExecuteTransactionsResponse :
            BrinoLin.Services.Implementation.Clients.ServiceClientBaseData {
            #region  class member declarations 

            /// <summary>
            /// The handle to the server connection object.
            /// </summary>
            public readonly ConnectionHandle Handle;

            /// <summary>
            /// The results of the transaction.
            /// </summary>
            public readonly TransactionResponseBase[] TransactionResponses;

            #endregion

            #region  Constructors 

            /// <summary>
            /// Constructor
            /// </summary>
            public ExecuteTransactionsResponse(int requestId, CoDIAException result, ConnectionHandle handle,
                                               TransactionResponseBase[] transactionResponses)
                : base(requestId, result) {
                // The array is stored by reference, so later changes made by the caller to its
                // elements show through this object.
                Handle = handle;
                // May be null or empty; the constructor does not check either, and readers must
                // allow for both.
                TransactionResponses = transactionResponses;
            }

            #endregion
        }

        #endregion

        #region  LockConnectionResponse 

        /// <summary>
        /// This class provides the client with the parameters of the LockConnectionResponse method.
        /// </summary>
        public sealed class LockConnectionResponse : ServiceClientBaseData {
            #region  class member declarations 

            /// <summary>
            /// The handle to the server connection object.
            /// </summary>
            public readonly ConnectionHandle Handle;

            /// <summary>
            /// The lockReference.
            /// </summary>
            public readonly string LockReference;

            #endregion

            #region  Constructors 

            /// <summary>
            /// Constructor
            /// </summary>
            public LockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle,
                                          string lockReference)
                : base(requestId, result) {
                // Handle and lock reference are kept exactly as the callback passed them, so the
                // sequence sees what the service sent.
                Handle = handle;
                // Stored without checking; a failed lock may come with a null reference, so check
                // the base result before using it.
                LockReference = lockReference;
            }

            #endregion
        }

        #endregion

        #region  UnlockConnectionResponse 

        /// <summary>
        /// This class provides the client with the parameters of the UnlockConnectionResponse method.
        /// </summary>
        public sealed class UnlockConnectionResponse : ServiceClientBaseData {
            #region  class member declarations 

            /// <summary>
            /// The handle to the server connection object which has to be unlocked.
            /// </summary>
            public readonly ConnectionHandle Handle;

            #endregion

            #region  Constructors 

            /// <summary>
            /// Constructor
            /// </summary>
            public UnlockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle)
                : base(requestId, result) {
                // The handle is kept so a sequence can match the unlock reply to its connection
                // when several connections are open.
                Handle = handle;
            }

            #endregion
        }

        #endregion
    }
}
