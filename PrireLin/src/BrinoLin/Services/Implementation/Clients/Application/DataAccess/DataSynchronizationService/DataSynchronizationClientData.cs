/*
 * Holds the responses to dataset lock and unlock requests, each carrying only a request id and
 * result code. Unlike the data access responses they have no FromResult helper, so callers cast
 * ExecutionResult.Result themselves.
 */
using BrinoLin.BasicDataTypes;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService
{
	public static class DataSynchronizationClientData
	{

        /// <summary>
        /// Response class
        /// </summary>
        public sealed class LockDatasetResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Passes no response data to the base, so ResponseParameters is empty and ToObject
            /// returns null.
            /// </summary>
            public LockDatasetResponse(int requestId, CoDIAException result):
                base(requestId,result)
            {
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Service result class
        /// </summary>
        public sealed class UnlockDatasetResponse : ServiceClientBaseData
        {
            public UnlockDatasetResponse(int requestId, CoDIAException result):
                base(requestId,result)
            {
            }
        }
    }
}
