/*
 * Tracks at most one pending function execution per instance. WaitRequest records a request id and
 * the awaited handle. FunctionFinished, when given a matching handle, clears that state and
 * resumes the request's sequence with a FunctionExecutionResultData. Calls must alternate, because
 * each method requires the state the other leaves behind.
 */
using System;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
	public class FunctionWaiter
	{
		public readonly int ClientReference;

		static int _lastClientReference = 0;
		static object _clientReferenceLock = new object();

		public FunctionWaiter()
		{
			lock (_clientReferenceLock)
			{
				// A shared counter read under a static lock gives each instance a distinct
				// ClientReference, starting at 0.
				ClientReference = _lastClientReference++;
			}
		}

		/// <summary>
		/// A value of -1 together with a null handle marks the idle state.
		/// </summary>
		private int _requestIdentifier = -1;
		private FunctionInstanceHandle _fnHandle = null;

		public void WaitRequest(int requestIdentifier, FunctionInstanceHandle fnHandle)
		{
			DbC.Require(this, _fnHandle == null && _requestIdentifier == -1, "Already waiting");

			_requestIdentifier = requestIdentifier;
			_fnHandle = fnHandle;
		}

		public void FunctionFinished(BrinoLinException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
		{
			DbC.Require(this, _fnHandle != null && _requestIdentifier != -1, "Not waiting");

			bool completed = false;
			// A finish report for any other handle is ignored, and the waiter keeps waiting.
			if (_fnHandle.Equals(functionHandle))
				completed = true;

			if (completed)
			{
				// State is cleared before resuming, so a new WaitRequest made from the resumed
				// code would not fail its "Already waiting" precondition.
				int requestIdentifier = _requestIdentifier;
				this._requestIdentifier = -1;
				this._fnHandle = null;

				CoRoutine.ContinueSequence(requestIdentifier, new FunctionExecutionResultData(requestIdentifier, result, functionHandle, functionResult));
			}
		}
	}
}
