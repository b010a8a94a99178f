/*
 * Receives the six data-access responses and hands each one back to the coroutine sequence that is
 * waiting for it. Every method follows the same three steps: it traces its entry with all
 * arguments, packs the arguments into the DataAccessClientData type named after the method and
 * passes that object with the requestId to CoRoutine.ContinueSequence, and then calls
 * StimulusFinished from StimulusServiceBase. The class keeps no fields of its own, so the
 * requestId is the only link between a response and its sequence.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;

namespace BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService
{
	public sealed class DataAccessClient: StimulusServiceBase, IDataAccessClient
	{
		// Auto-generated from service implementation model 'CoDIAServices'
		#region IDataAccessClient Members

		public void SetAccessModeResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "SetAccessModeResponse", requestId, result);

			// The requestId must be the one the waiting sequence was started under, since it is
			// the only key given to ContinueSequence; StimulusFinished runs only after
			// ContinueSequence has returned.
			DataAccessClientData.SetAccessModeResponse data = new DataAccessClientData.SetAccessModeResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, data);
			StimulusFinished();
		}

		public void ReadDataObjectsResponse(int requestId, CoDIAException result, ReadResponseData[] dataObjects)
		{
			LogTrace.Method.Enter(this, "ReadDataObjectsResponse", requestId, result, dataObjects);

			// The dataObjects array is handed to the response object with no check in this method,
			// so a null array reaches the sequence as null.
			DataAccessClientData.ReadDataObjectsResponse data = new DataAccessClientData.ReadDataObjectsResponse(requestId, result, dataObjects);
			CoRoutine.ContinueSequence(requestId, data);
			StimulusFinished();
		}

		public void WriteDataObjectsResponse(int requestId, CoDIAException result, int[] clientReferences)
		{
			LogTrace.Method.Enter(this, "WriteDataObjectsResponse", requestId, result, clientReferences);

			DataAccessClientData.WriteDataObjectsResponse data = new DataAccessClientData.WriteDataObjectsResponse(requestId, result, clientReferences);
			CoRoutine.ContinueSequence(requestId, data);
			StimulusFinished();
		}

		public void CommitResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "CommitResponse", requestId, result);
			
			DataAccessClientData.CommitResponse data = new DataAccessClientData.CommitResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, data);
			StimulusFinished();
		}

		public void RollbackResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "RollbackResponse", requestId, result);

			DataAccessClientData.RollbackResponse data = new DataAccessClientData.RollbackResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, data);
			StimulusFinished();
		}

		public void FreezeResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "FreezeResponse", requestId, result);

			DataAccessClientData.FreezeResponse data = new DataAccessClientData.FreezeResponse(requestId, result);
			CoRoutine.ContinueSequence(requestId, data);
			StimulusFinished();
		}

		#endregion
	}
}
