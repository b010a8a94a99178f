/*
 * Groups the response types that the data access client receives, one per request kind, each an
 * AsyncResult carrying the request id and result code. Read and write responses also carry their
 * payload: the objects read, or the client references written. Each FromResult casts the Result of
 * an ExecutionResult back to its own type and fails the DbC check when the sequence produced some
 * other kind. Callers therefore pick the FromResult that matches the request they made.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Application.DataAccess.DataAccessService;

using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService
{
	/// <summary>
    /// Class which summarizes all data structures received by the IDataAccesClient
    /// </summary>
	public static class DataAccessClientData
	{
        /// <summary>
        /// Response class
        /// </summary>
        public sealed class ReadDataObjectsResponse : ServiceClientBaseData 
        {
            /// <summary>
            /// DataObjects that have been read
            /// </summary>
            
            public readonly ReadResponseData[] DataObjects;

            /// <summary>
            /// Standard contructor
            /// </summary>
            public ReadDataObjectsResponse(int requestId, CoDIAException result, ReadResponseData[] dataObjects) :
                base(requestId,result)
            {
                // Stored as passed, not copied; a null array makes GetValue throw when it reads
                // Length.
                DataObjects = dataObjects;
            }
            public static DataAccessClientData.ReadDataObjectsResponse FromResult(ExecutionResult executionResult)
            {
                // The as-cast yields null when Result is null or is another response type, and the
                // Ensure check below reports that case.
                ReadDataObjectsResponse result = executionResult.Result as ReadDataObjectsResponse;
                // Ensure is given the type rather than an instance because this method is static.
                DbC.Ensure(typeof(ReadDataObjectsResponse),!(result == null),"unexpected async result");
                return result;
            }


			/// <summary>
			/// Linear search by ClientReference: with entries referenced 3 and 7, GetValue(7)
			/// returns the second entry's value. It returns null on an empty array or when nothing
			/// matches, which looks the same as a matching entry whose Value is null.
			/// </summary>
			public CoDIAValue GetValue(int dataReference)
			{
				CoDIAValue value = null; // default in case not found
				
				// lookup loop
				for (int i = 0; i < DataObjects.Length; i++)
				{
					if (DataObjects[i].ClientReference == dataReference)
					{
						value = DataObjects[i].Value;
						// Leaves at the first match, so with duplicate client references only the
						// earliest entry counts.
						break;
					}
				}
				return value;
			}
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Service result class
        /// </summary>
        public sealed class RollbackResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Carries only the request id and result code, so its ResponseParameters array is
            /// empty.
            /// </summary>
            public RollbackResponse(int requestId, CoDIAException result):
                base(requestId,result)
            {
            }
            public static DataAccessClientData.RollbackResponse FromResult(ExecutionResult executionResult)
            {
                RollbackResponse result = executionResult.Result as RollbackResponse;
                DbC.Ensure(typeof(RollbackResponse),!(result == null),"unexpected async result");
                return result;
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Service result class
        /// </summary>
        public sealed class SetAccessModeResponse : ServiceClientBaseData
        {
            public SetAccessModeResponse(int requestId, CoDIAException result):
                base(requestId,result)
            {
            }
            /// <summary>
            /// Fails when the ExecutionResult holds any other response, for instance a
            /// CommitResponse.
            /// </summary>
            public static DataAccessClientData.SetAccessModeResponse FromResult(ExecutionResult executionResult)
            {
                SetAccessModeResponse result = executionResult.Result as SetAccessModeResponse;
                DbC.Ensure(typeof(SetAccessModeResponse),!(result == null),"unexpected async result");
                return result;
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Response result class
        /// </summary>
        public sealed class WriteDataObjectsResponse : ServiceClientBaseData
        {
            /// <summary>
            /// References of DataObjects that have written
            /// </summary>
            public readonly int[] ClientRefIds;	
            /// <summary>
            ///  standard ctr
            /// </summary>
            public WriteDataObjectsResponse(int requestId, CoDIAException result, int[] clientReferences) :
                base(requestId,result)
            {
                // The array is kept by reference, so later changes by the caller show through
                // ClientRefIds.
                ClientRefIds = clientReferences;
            }
            public static DataAccessClientData.WriteDataObjectsResponse FromResult(ExecutionResult executionResult)
            {
                 WriteDataObjectsResponse result = executionResult.Result as WriteDataObjectsResponse;
                DbC.Ensure(typeof(WriteDataObjectsResponse),!(result == null),"unexpected async result");
                return result;
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Service result class
        /// </summary>
        public sealed class FreezeResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Like the rollback, access-mode and commit responses, this one has no payload beyond
            /// what ServiceClientBaseData stores.
            /// </summary>
            public FreezeResponse(int requestId, CoDIAException result):
                base(requestId,result)
            {
            }
            public static DataAccessClientData.FreezeResponse FromResult(ExecutionResult executionResult)
            {
                FreezeResponse result = executionResult.Result as FreezeResponse;
                DbC.Ensure(typeof(FreezeResponse),!(result == null),"unexpected async result");
                return result;
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Response class
        /// </summary>
        public sealed class CommitResponse : ServiceClientBaseData
        {
            public CommitResponse(int requestId, CoDIAException result):
                base(requestId,result)
            {
            }
            public static DataAccessClientData.CommitResponse FromResult(ExecutionResult executionResult)
            {
                CommitResponse result = executionResult.Result as CommitResponse;
                DbC.Ensure(typeof(CommitResponse),!(result == null),"unexpected async result");
                return result;
            }
        }
	}
}
