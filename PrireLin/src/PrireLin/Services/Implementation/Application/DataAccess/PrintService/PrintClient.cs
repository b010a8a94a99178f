/*
 * Receives the print-data reply and wraps requestId, result and the root node in a
 * PrintClientData.GetPrintDataResponse. It then resumes the sequence waiting on requestId with
 * that response.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;

namespace PrireLin.Services.Implementation.Application.DataAccess.PrintService
{
	public class PrintClient : BrinoLin.Services.Implementation.StimulusServiceBase, PrireLin.Services.Application.DataAccess.PrintService.IPrintClient
	{
		#region PrintClient Members

		/// <summary>
		/// Explicitly implemented, so it is reachable only through an IPrintClient reference.
		/// </summary>
		void PrireLin.Services.Application.DataAccess.PrintService.IPrintClient.GetPrintDataResponse(int requestId, CoDIAException result, PrireLin.Services.Application.DataAccess.PrintService.PrintTreenode rootNode)
		{
			LogTrace.Method.Enter(this, "GetPrintDataResponse", requestId, result, rootNode);

			PrintClientData.GetPrintDataResponse serverResponse = new PrintClientData.GetPrintDataResponse(requestId, result, rootNode);
			CoRoutine.ContinueSequence(requestId, serverResponse);

			// Called only after the sequence has been continued, and ends the stimulus handled by
			// the base class.
			StimulusFinished();
		}

		#endregion
	}
}
